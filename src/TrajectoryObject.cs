using UnityEngine;

/// <summary>
/// Component with no members; only the type identifies an object laid on the course.
/// </summary>
public class TrajectoryObject : MonoBehaviour {

}
