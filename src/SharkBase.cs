/// <summary>
/// Steers a physics-driven shark around an ellipse centred on center while keeping it afloat. Each
/// physics step applies buoyancy below y = 0 and damps sideways drift. Unless blown, it then faces
/// a moving target point and pushes forward.
/// </summary>
public class SharkBase : Enemy {
	public UnityEngine.Vector3 center;
	
	public float startAngle;
	public float speed = 0.1f;
	public float radius = 0.5f;
	public float trajectoryLength = 10;
	
	UnityEngine.Vector3 target;
	
	void FixedUpdate () {
		if (transform.position.y < 0)
		{
			// The deeper below the water, the more force we apply
			// Ensures that we are fully above water at all times
			var heightDifference = 1 - (transform.position.y + 0.25f);
			// The velocity term damps vertical bobbing. At y = -0.25 and rest, the push equals one
			// gravity.
			rigidbody.AddForce(-UnityEngine.Physics.gravity * ( heightDifference - rigidbody.velocity.y * 1.25f));
		}
		
		// Damping
		var localRelativeVelocity = transform.InverseTransformDirection (rigidbody.velocity);
		// Keeps 90% of sideways speed per step, so turns don't skid.
		localRelativeVelocity.x *= 0.9f;
		rigidbody.velocity = transform.TransformDirection(localRelativeVelocity);
		
		// This stretches the z axis. For example, 10 / 0.5 / 2 = 10, so the path spans 1 unit in x
		// and 10 in z.
		var distanceRatio = trajectoryLength / radius / 2;
		
		if (!blown) {
			var helixRadius = radius;
			var angle = UnityEngine.Time.timeSinceLevelLoad * speed + startAngle;
			target.x = center.x + UnityEngine.Mathf.Cos(angle) * helixRadius;
			target.z = center.z + UnityEngine.Mathf.Sin(angle) * helixRadius * distanceRatio;
			target.y = 0;
			
			transform.LookAt (target);
			
			rigidbody.AddForce (transform.forward * speed * 5);
		}
	}
}
