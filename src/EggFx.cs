using UnityEngine;

/// <summary>
/// The catch effect: moves by velocity each step and removes itself after a second.
/// </summary>
public class EggFx : MonoBehaviour {

	public Vector3 velocity;
	
	void Start(){
		Destroy(gameObject, 1);
	}
	
	void FixedUpdate(){
		transform.position += velocity;
	}
}
