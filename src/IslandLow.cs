/*
 * Attaches a child model chosen by a shared static index, then gives the island a random yaw.
 */
using UnityEngine;

public class IslandLow : MonoBehaviour {

	public GameObject[] models;
	
	// Use this for initialization
	void Start () {
		
		GameObject go = Instantiate(models[islandIndex], transform.position, Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		islandIndex++;
		// Wrapping at Length keeps the next array lookup in range.
		if(islandIndex==models.Length){
			islandIndex = 0;
		}
		
		transform.Rotate(0,Random.Range(0,360),0);
	}
	
	private static int islandIndex = 0;
	
	void FixedUpdate () {
	
	}
}
