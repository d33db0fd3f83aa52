/*
 * Holds a speed multiplier and a duration for a boost, with no logic.
 */
using UnityEngine;

public class SpeedBoost : MonoBehaviour {

	public float speedFactor = 2f;
	public float duration = 2f;

}
