using UnityEngine;

/// <summary>
/// Component with no members; only the type identifies the looping object.
/// </summary>
public class Looping : MonoBehaviour {

}
