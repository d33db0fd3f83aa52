/*
 * Spawns the optional bonus at this object's position and spaces the obstacles evenly in a ring
 * around it at the given radius, all parented here; a null slot leaves a gap.
 */
using UnityEngine;

public class SurroundedBonus : MonoBehaviour {

	public float startAngle;
	public float radius = 1.5f;
	public GameObject bonus;
	public GameObject[] obstacles;

	void Start () {

		GameObject go;

		if(bonus != null) {
			go = Instantiate(bonus, Vector3.zero, Quaternion.identity) as GameObject;
			go.transform.position = transform.position;
			go.transform.parent = transform;
		}

		Vector3 position;

		for(int i = 0; i < obstacles.Length; i++) {

			// Angles are in radians, so four obstacles sit 90 degrees apart on the x-z plane,
			// starting at startAngle.
			float a = startAngle+2*Mathf.PI/obstacles.Length*i;

			position.x = Mathf.Cos(a)*radius;
			position.y = 0;
			position.z = Mathf.Sin(a)*radius;

			if(obstacles[i] != null) {
				go = Instantiate(obstacles[i], transform.position+position, Quaternion.identity) as GameObject;
				go.transform.parent = transform;
			}
		}
	}
}
