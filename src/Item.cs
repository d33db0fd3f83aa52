/*
 * Gives a floating item its optional foam quad and proximity trigger, and two ways to knock it out
 * of play. Start creates the foam as a child and the trigger as a sibling object that holds a
 * reference back to this item. Blow detaches the item, turns it into a free rigidbody thrown away
 * from an origin, and destroys it after ten seconds. Electrocute lifts and spins the item, stops
 * player collisions, then calls Blow with a half-second delay while flashing its material.
 * DisableCollision and EnableCollision toggle ignored collisions between the player and both the
 * item and its trigger.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Item : MonoBehaviour {
	
	public int damage = 0;							// damage done on player at contact
	public bool blown = false;						// is this item blown and in-air?
	public Vector3 foamScale = Vector3.one;			// size of the foam quad below
	public float foamOpacity = 1;
	
	public bool foamEnabled = true;
	public FoamQuad foamPrefab;
	
	public float proximityTriggerRadius;
	public GameObject proximityObject;
	
	public AudioSource blowSoundSource;
	public AudioClip[] blowClips;
	
	/// <summary>
	/// Null unless Start spawned it, which is why Blow checks it before destroying.
	/// </summary>
	protected FoamQuad foam;
	ProximityTrigger proximityTrigger;
	
	protected virtual void Start (){
		
		// create foam under the item
		if(foamEnabled){
			foam = Instantiate(foamPrefab, transform.position, Quaternion.identity) as FoamQuad;
			foam.transform.localScale = foamScale;
			foam.transform.parent = transform;
		}
		
		// create trigger for proximity collision control
		if(proximityTriggerRadius > 0){
			GameObject go = new GameObject();
			go.name = gameObject.name + " prox trigger";
			go.transform.position = transform.position;
			// Parented beside the item rather than under it, so the trigger stays in place after
			// Blow detaches the item.
			go.transform.parent = transform.parent;
			
			ProximityTrigger trigger = go.AddComponent<ProximityTrigger>();
			trigger.radius = proximityTriggerRadius;
			trigger.parentItem = this;
			proximityTrigger = trigger;
		}
	}

	public virtual void Blow(Vector3 origin, float force, float delay = 0){
		StartCoroutine(BlowCoroutine(origin, force, delay));
	}
	
	IEnumerator BlowCoroutine(Vector3 origin, float force, float delay){
		
		// delayed
		if(delay > 0){
			yield return new WaitForSeconds(delay);
		}
		
		// choose random sound
		if(blowSoundSource && blowClips != null && blowClips.Length > 0){
			blowSoundSource.clip = blowClips[Random.Range(0, blowClips.Length)];
		}
		
		// play sound if any
		if(blowSoundSource){
			blowSoundSource.Play();
		}
		
		// remove from parent
		transform.parent = null;
		
		// add rigid body if necessary
		Rigidbody rb;
		if(rigidbody == null){
			rb = gameObject.AddComponent<Rigidbody>();
		}else{
			rb = rigidbody;
		}
		
		// set blow factor
		Vector3 blowDir = transform.position - origin;
		// Forcing y before normalizing adds lift: an item 1 unit east of the origin gets (1, 0.75,
		// 0), which normalizes to (0.8, 0.6, 0).
		blowDir.y = 0.75f;
		blowDir.Normalize();
		
		// set rigid body factors
		rb.isKinematic = false;
		rb.useGravity = true;
		rb.mass = 1;
		rb.drag = 0;
		rb.angularDrag = 0;
		rb.constraints = RigidbodyConstraints.None;
		rb.detectCollisions = false;
		rb.AddForce(blowDir*force);
		rb.angularVelocity = new Vector3(Random.Range(-30.0f,30.0f),Random.Range(-30.0f,30.0f),Random.Range(-30.0f,30.0f));
		
		// destroy if far off
		Destroy(gameObject,10.0f);
		
		// make sure the foam is removed
		if(foam != null){
			Destroy(foam.gameObject);
		}
		
		// flag the blow
		blown = true;
	}
	
	public void Electrocute(Vector3 origin, float force, float delay = 0){
		StartCoroutine(ElectrocuteCoroutine(origin, force, delay));
	}
	
	IEnumerator ElectrocuteCoroutine(Vector3 origin, float force, float delay){
		
		// delayed
		if(delay > 0){
			yield return new WaitForSeconds(delay);
		}
		
		Renderer r = renderer;
		if(r == null){
			r = GetComponentInChildren<SkinnedMeshRenderer>();
		}
		
		Material originalMaterial;
		if(r){
			originalMaterial = r.material;
		}else{
			// With no renderer the coroutine stops here, so the item is neither blown nor made
			// non-colliding.
			yield break;
		}
	
		blown = true;
		// A zero duration schedules no EnableCollision, so the player stays unable to hit the
		// item.
		DisableCollision(0);
		
		// stop the random rotation of the items
		if(animation){
			animation.Stop();
		}
		
		// change rigidbody properties
		if(rigidbody){
			rigidbody.isKinematic = false;
			rigidbody.detectCollisions = false;
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = false;
		}
		
		// move the item up
		transform.Rotate(Random.Range(0,360), Random.Range(0,360), Random.Range(0,360));
		transform.position += Vector3.up/2;
		
		// Blow waits 0.5 seconds on its own coroutine, so the lift and spin above show first.
		Blow(origin, force, 0.5f);
		
		// blink the material
		while(gameObject){
			// Time.time*20 changes parity every 0.05 seconds, which swaps the materials until the
			// object is destroyed.
			r.material = (int) (Time.time*20) % 2 == 0 ? originalMaterial : Player.instance.electricityMaterial;
			yield return new WaitForFixedUpdate();
		}
	}
	
	public void DisableCollision(float duration = 0){
		
		ProximityTrigger triggerObject = proximityTrigger;
		if(triggerObject != null){
			Physics.IgnoreCollision(triggerObject.collider, Player.instance.collider);
		}
		
		Physics.IgnoreCollision(collider, Player.instance.collider);
		
		if(duration > 0){
			Invoke("EnableCollision", duration);
		}
	}
	
	public void EnableCollision(){
		
		ProximityTrigger triggerObject = proximityTrigger;
		if(triggerObject != null){
			Physics.IgnoreCollision(triggerObject.collider, Player.instance.collider, false);
		}
		
		Physics.IgnoreCollision(collider, Player.instance.collider, false);
	}
	
	/// <summary>
	/// Empty virtual hooks that subclasses may override.
	/// </summary>
	public virtual void OnProximityTriggerEnter(GameObject other){
		
	}
	
	public virtual void OnProximityTriggerExit(GameObject other){
		
	}
}
