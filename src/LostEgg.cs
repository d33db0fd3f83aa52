using UnityEngine;

/// <summary>
/// An egg knocked off on a hit: flies by its rigidbody and removes itself.
/// </summary>
public class LostEgg : MonoBehaviour {

	public float lifeTime = 3;
	
	void Start(){
		Destroy(gameObject, lifeTime);
	}
}
