using UnityEngine;

/// <summary>
/// An egg on the course. One that falls behind the player uncaught tells the player once, which
/// breaks the egg streak.
/// </summary>
public class Egg : MonoBehaviour {

	public int subTrajectory = 0;
	
	const float missedDistance = 3;
	private bool missed = false;
	
	void FixedUpdate(){
		if(!missed && transform.position.z < Player.instance.transform.position.z - missedDistance){
			missed = true;
			Player.instance.OnEggMissed(this);
		}
	}
	
	public void Dissapear(){
		Destroy(gameObject);
	}
}
