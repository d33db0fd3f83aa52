/*
 * Adds a trigger sphere of the given radius at start and follows parentItem's position every
 * physics step. It passes trigger and collision enter and exit events to that item as proximity
 * calls, and destroys its own object once the item is gone.
 */
using UnityEngine;

public class ProximityTrigger : MonoBehaviour {

	public float radius;
	public Item parentItem;

	void Start() 
	{
		SphereCollider c = gameObject.AddComponent( "SphereCollider" ) as SphereCollider;
		c.isTrigger = true;
		c.radius = radius;
	}

	private void EnterCollision( GameObject go )
	{
		parentItem.OnProximityTriggerEnter(go);
	}
	
	private void ExitCollision( GameObject go )
	{
		parentItem.OnProximityTriggerExit(go);
	}

	private void OnTriggerEnter( Collider other )
	{
		EnterCollision(other.gameObject);
	}

	private void OnCollisionEnter( Collision other )
	{
		EnterCollision(other.gameObject);
	}

	private void OnTriggerExit( Collider other )
	{
		ExitCollision( other.gameObject );
	}

	private void OnCollisionExit( Collision other )
	{
		ExitCollision(other.gameObject);
	}

	void FixedUpdate () {
		if(parentItem) {
			transform.position = parentItem.transform.position;
		}
		else {
			Destroy(gameObject);
		}
	}
}
