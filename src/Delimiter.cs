using UnityEngine;

/// <summary>
/// A course-border piece, pooled by the level's delimiter manager.
/// </summary>
public class Delimiter : ManagedObject {

	/// <summary>
	/// How far the placement may be jittered on x and z; RockDelimiter lifts itself by y.
	/// </summary>
	public Vector3 offsetRange;
}
