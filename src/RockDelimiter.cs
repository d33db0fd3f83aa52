/*
 * Jitters each rock's yaw and scale at start, then raises it by offsetRange.y.
 */
using UnityEngine;

public class RockDelimiter : Delimiter {

	void Start() {
		float s = Random.Range(-0.1f, 0.1f);
		transform.Rotate(0, Random.Range(-3f, 3), 0);
		transform.localScale = transform.localScale + new Vector3(s, s*1.5f, s);
		transform.Translate(0, offsetRange.y, 0);
	}
}
