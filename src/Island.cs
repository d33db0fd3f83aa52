/*
 * Gives each island a child model, cycling through the models across instances, and a random yaw.
 */
using UnityEngine;

public class Island: ManagedObject {
	
	public GameObject[] models;
	
	// Use this for initialization
	void Start () {
		
		// With three models, successive islands get models 0, 1, 2, 0.
		GameObject go = Instantiate(models[instanceCount%models.Length], transform.position, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		instanceCount++;
		
		transform.Rotate(0,Random.Range(0,360),0);
	}
	
	private static int instanceCount = 0;
	public static void Reset()
	{
		instanceCount = 0;
	}
}
