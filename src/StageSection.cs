using UnityEngine;

public class StageSection : MonoBehaviour {

	public const float length = 35;

	public int id;
	public StageSection nextSection;

	private static int instanceCount = 0;

	/// <summary>
	/// Ids follow creation order across all sections, because the counter is static and never
	/// reset.
	/// </summary>
	void Start () {
		id = instanceCount;
		instanceCount++;
	}
}
