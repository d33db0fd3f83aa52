using UnityEngine;

public class StageSection : MonoBehaviour {

	public const float length = 35;

	public int id;
	public StageSection nextSection;

	public static int instanceCount = 0;

	/// <summary>
	/// Ids follow creation order across all sections; Stage resets the static counter when it
	/// starts.
	/// </summary>
	void Start () {
		id = instanceCount;
		instanceCount++;
	}
}
