/*
 * Holds a jump force value as a component, with no behaviour of its own.
 */
using UnityEngine;

public class JumpBoost : MonoBehaviour {

	public float force = 50;
}
