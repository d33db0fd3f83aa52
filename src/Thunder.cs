using UnityEngine;

public class Thunder : VerticalQuad {

	public Transform target;
	public float blowForce = 250;

	private int cntr;

	public static int instanceCount = 0;

	public override void Start () {
		instanceCount++;

		base.Start ();
		Vector2 sc;
		// The texture is a strip of six frames, and one sixth shows at a time.
		sc.x = 1f/6f; sc.y = 1;
		renderer.material.mainTextureScale = sc;
		sc.x = 0; sc.y = 0;
		renderer.material.mainTextureOffset = sc;
	}
	
	void  FixedUpdate () {
		
		cntr++;

		// Faces the camera and follows the target on the water plane at y = 0.
		transform.LookAt(PlayerCamera.instance.transform.position);

		if(target != null) {
			Vector3 v = target.position;
			v.y = 0;
			transform.position = v;
		}

		// Advances one frame on every third physics step. At an offset of 1 the bolt decrements the
		// count and removes itself.
		if(cntr % 3 == 0) {
			Vector2 o = renderer.material.mainTextureOffset;
			o.x += 1f/6f;
			renderer.material.mainTextureOffset = o;

			if(o.x >= 1) {
				instanceCount--;
				Destroy(gameObject);
			}
		}
	}
}
