/*
 * Spinning pickup that knocks away sharks it passes through, sending them Die first, and trunks it
 * collides with. Blow adds a rigidbody if the target lacks one, frees all its constraints and
 * pushes it away and upward with a force of 1000. It then spins the target randomly and destroys
 * it after 30 seconds.
 */
using UnityEngine;

public class SuperPowerBoost : MonoBehaviour {

	public float speedFactor = 3f;
	public float duration = 5f;

	void Start () {
		transform.Rotate(270, 0, 0);
	}

	void FixedUpdate () {
		transform.Rotate(0, 0, 10);
	}

	void Blow(GameObject go) {
		Vector3 f;
		Rigidbody rb;

		if(go.rigidbody == null) {
			rb = go.AddComponent<Rigidbody>();
		}
		else {
			rb = go.GetComponent<Rigidbody>();
		}
		print("blow " + go.tag);
		
		f = go.transform.position - transform.position;
		// Setting y to 2 before normalizing tilts the push upward; a target 2 units straight ahead
		// gets the direction (0, 0.71, 0.71).
		f.y = 2;
		f.Normalize();
		
		rb.useGravity = true;
		rb.mass = 1;
		rb.drag = 0;
		rb.angularDrag = 0;
		rb.constraints = RigidbodyConstraints.None;
		
		rb.AddForce(f*1000);
		rb.angularVelocity = new Vector3(Random.Range(-30f, 30f), 
		                                 Random.Range(-30f, 30f), 
		                                 Random.Range(-30f, 30f));
		
		Destroy(go, 30);
	}

	void OnTriggerEnter( Collider other ) {

		if(other.gameObject.tag == "shark") {
			other.gameObject.SendMessage("Die");
			Blow(other.gameObject);
		}
	}
	
	void OnCollisionEnter( Collision collision ) {
		if(collision.gameObject.tag == "trunk") {
			Blow(collision.gameObject);
		}
	}
}
