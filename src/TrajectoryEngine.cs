using UnityEngine;

/// <summary>
/// Keeps the running course point and heading (radians about y, 0 = +z). The course bends left and
/// right but always runs toward +z and is pulled back toward x = 0.
/// </summary>
public static class TrajectoryEngine {

	public static Vector3 point;
	public static float trajectoryAngle;
	
	const float maxAngle = 0.5f;
	
	public static void Reset(Vector3 start){
		point = start;
		trajectoryAngle = 0;
	}
	
	public static Vector3 Advance(float distance){
		trajectoryAngle += Random.Range(-0.05f, 0.05f) - point.x*0.01f;
		trajectoryAngle = Mathf.Clamp(trajectoryAngle, -maxAngle, maxAngle);
		point += CreateRotation(trajectoryAngle)*Vector3.forward*distance;
		return point;
	}
	
	public static Quaternion CreateRotation(float angle){
		return Quaternion.Euler(0, angle*180/Mathf.PI, 0);
	}
}
