/*
 * Gives the sandbank a random heading and destroys it once the player is 50 units past it.
 */
using UnityEngine;

public class Sandbank : MonoBehaviour {

	public Transform player;

	void Start () {
		transform.Rotate(0, Random.Range(0, 360), 0);
	}
	
	void FixedUpdate()
	{
		if(transform.position.z + 50 < player.position.z)
			Destroy(gameObject);
	}
}
