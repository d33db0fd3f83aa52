/*
 * Shark enemy that tracks the player or a bird reported by its proximity trigger and leaps at it.
 * Each physics step, unless blown, it attacks when the target is between 0.2 and 1.5 high, within
 * 3 units, and heading toward the shark. While attacking it faces along its velocity.
 */
using UnityEngine;

public class Shark : Enemy {

	protected bool attacking = false;

	protected override void Start () {
		base.Start ();
	}
	
	protected virtual void FixedUpdate () {
		if(blown)
			return;

		if(proximityObject) {
			if(proximityObject.transform.position.y > 0.2f 
			   && !attacking) {

				// The dot product of the target's forward with the vector from the shark to the
				// target is negative only when the shark lies ahead of the target.
				if(proximityObject.transform.position.y < 1.5f
				   && Vector3.Dot(proximityObject.transform.forward, proximityObject.transform.position 
				               - transform.position) < 0
				   && Vector3.Distance(
					   proximityObject.transform.position, 
					   transform.position) < 3) {
					Attack();
				}
			}
		}

		if(attacking) {
			transform.LookAt(transform.position + rigidbody.velocity);
		}
	}

	public override void Attack () {
		// The leap is skipped whenever the player is more than 10 units away, even if a bird set
		// it off.
		if(Vector3.Distance(transform.position, Player.instance.transform.position) > 10) {
			return;
		}

		base.Attack();
		attacking = true;
		animation.CrossFade("attack", 0.2f);

		Rigidbody rb;
		// Leads the target by 0.2 s of its velocity, then fixes y at 2 so the leap arcs upward.
		// The force applied is this vector times 100.
		Vector3 f = proximityObject.transform.position - transform.position;
		
		if(proximityObject.rigidbody) {
			f += proximityObject.rigidbody.velocity*0.2f;
		}
		
		f.y = 2;
		
		transform.LookAt(transform.position + f);		
		
		if(rigidbody == null) {
			rb = gameObject.AddComponent<Rigidbody>();
		}
		else {
			rb = rigidbody;
		}
		
		rb.useGravity = true;
		rb.mass = 1;
		rb.drag = 0;
		rb.angularDrag = 0;
		rb.constraints = RigidbodyConstraints.None;
		
		rb.AddForce(f*100);
	}

	/// <summary>
	/// After a hit, collision is turned off through DisableCollision(1) and the target is dropped.
	/// </summary>
	public override void OnPlayerHit (GameObject player) {
		DisableCollision(1);
		proximityObject = null;
	}

	public override void OnProximityTriggerEnter( GameObject other ) {
		switch(other.tag) {
		case "Player":
		case "bird":
			this.proximityObject = other;
			break;
		}
	}

	public override void OnProximityTriggerExit( GameObject other ) {
		if(other == proximityObject) {
			proximityObject = null;
		}
	}
}
