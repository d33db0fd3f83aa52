/*
 * Empty component that serves only as a type, such as for a prefab field.
 */
using UnityEngine;

public class JumpBoost3 : MonoBehaviour {
}
