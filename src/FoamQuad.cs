using UnityEngine;

/// <summary>
/// The foam quad under an item: stays flat on the water surface below it.
/// </summary>
public class FoamQuad : MonoBehaviour {

	void FixedUpdate(){
		Vector3 p = transform.position;
		p.y = 0;
		transform.position = p;
		transform.rotation = Quaternion.identity;
	}
}
