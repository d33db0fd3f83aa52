/*
 * Spawns one random rock model as a child and turns the obstacle to a random heading. From
 * Level.instance.birdLevel on, Random.Range(0, 2) gives 0 or 1, so half the rocks get a bird 0.85
 * above them. Blowing the obstacle swaps it for a fragmented rock under the same parent.
 */
using UnityEngine;

public class RockObstacle : Item {

	public GameObject[] models;

	public Bird birdPrefab;
	public FragmentedRock fragmentedRockPrefab;

	private GameObject rock;

	protected override void Start () {

		rock = Instantiate(
			models[Random.Range(0, models.Length)], 
			transform.position, 
			Quaternion.identity) as GameObject;
		rock.transform.parent = transform;

		transform.Rotate(0, Random.Range(0, 360), 0);

		if(Level.levelNumber >= Level.instance.birdLevel 
		   && Random.Range(0, 2) == 0) {

			Vector3 o = transform.position + Vector3.up*0.85f;
			Instantiate(birdPrefab, o, Quaternion.identity);
		}
	}

	public override void Blow(Vector3 origin, float force, float delay = 0) {
		var go = Instantiate(fragmentedRockPrefab, transform.position, transform.rotation) as FragmentedRock;
		go.transform.parent = transform.parent;
		Destroy(gameObject);
	}
}
