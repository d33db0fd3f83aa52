using UnityEngine;

/// <summary>
/// The tornado power: every item it touches is blown away from it, and each enemy blown gives the
/// player its points.
/// </summary>
public class Tornado : MonoBehaviour {

	public float speedFactor = 2;
	public float duration = 5;
	public float blowForce = 500;
	
	void OnTriggerEnter(Collider other){
		Item item = other.GetComponent<Item>();
		if(item == null || item.blown){
			return;
		}
		
		item.Blow(transform.position, blowForce);
		if(item is Enemy){
			Player.instance.BlowEnemy();
		}
	}
}
