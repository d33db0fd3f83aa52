/*
 * Spawns one randomly picked, randomly rotated model at this position, without parenting it.
 */
using UnityEngine;

public class IslandObstacle : MonoBehaviour {

	public GameObject[] models;
	
	// Use this for initialization
	void Start () {
		
		GameObject go = Instantiate(models[Random.Range(0,models.Length)]) as GameObject;
		go.transform.Rotate(0,Random.Range(0,360),0);
		go.transform.position = transform.position;
	}
	
}
