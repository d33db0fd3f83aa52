/*
 * Tilts each torch at start by a random amount of up to 10 degrees on x and on z.
 */
using UnityEngine;

public class Torch : Delimiter {

	void Start() {
		transform.Rotate(Random.Range(-10f, 10), 0f, Random.Range(-10f, 10));
	}
}
