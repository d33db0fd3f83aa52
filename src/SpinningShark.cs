/*
 * Shark that circles its spawn point at the given radius until it attacks or is blown, then runs
 * Shark's logic every step. Random start angles build on a static running total, so each new shark
 * starts 0 to 134 degrees past the one before.
 */
using UnityEngine;
using System;

public class SpinningShark : Shark {


	public Vector3 center;
	
	public float radius = 2;
	
	public bool useRandomStartAngle = true;
	public float manualStartAngle = 0;
	
	private float angle;
	private static float previousInstanceAngle = 0;
	
	protected override void Start () {
		center = transform.position;
		if(useRandomStartAngle) {
			previousInstanceAngle += UnityEngine.Random.Range(0, 135);
			if(previousInstanceAngle >= 360) {
				previousInstanceAngle -= 360;
			}
			angle = previousInstanceAngle;
		}
		else {
			angle = manualStartAngle;
		}

		base.Start();
	}
	
	protected override void FixedUpdate () {
		if(!blown && !attacking) {
			// At 50 degrees per second, one lap takes 7.2 seconds.
			angle += Time.deltaTime*50;
			if(angle >= 360) {
				angle = 0;
			}
			
			Vector3 v;
			v.x = center.x + Mathf.Sin(angle/180*Mathf.PI) * radius;
			v.y = -0.12f;
			v.z = center.z + Mathf.Cos(angle/180*Mathf.PI) * radius;
			transform.position = v;

			Vector3 e = transform.eulerAngles;
			// Adding 90 degrees to the angle points the shark along the circle's tangent in its
			// direction of travel.
			e.y = angle + 90;
			transform.eulerAngles = e;
		}

		base.FixedUpdate();
	}
}
