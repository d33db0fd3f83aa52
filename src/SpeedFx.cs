/*
 * Scrolls its own material's texture every frame, by uSpeed per second in x and by minus vSpeed
 * per second in y.
 */
using UnityEngine;

public class SpeedFx : MonoBehaviour {
	
	public float uSpeed = 0.5f;
	public float vSpeed = 5f;
	
	void Update () {
		Vector2 o = renderer.material.mainTextureOffset;
		o.x += Time.deltaTime*uSpeed;
		o.y -= Time.deltaTime*vSpeed;
		renderer.material.mainTextureOffset = o;
	}
}
