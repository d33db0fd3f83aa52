using UnityEngine;

/// <summary>
/// Puts the course's eggs and counts them into Level.instance.eggTotalCount.
/// </summary>
public class EggSpawner {

	public static void Reset(){
		Level.instance.eggTotalCount = 0;
	}
	
	public static void Spawn(GameObject egg, Vector3 position, Transform parent){
		GameObject go = Object.Instantiate(egg, position, Quaternion.identity) as GameObject;
		go.transform.parent = parent;
		Level.instance.eggTotalCount++;
	}
}
