using UnityEngine;

/// <summary>
/// All behaviour comes from TrajectoryObject; the empty methods add nothing.
/// </summary>
public class JumpRock : TrajectoryObject {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
