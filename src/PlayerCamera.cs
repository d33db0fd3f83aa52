/*
 * Moves the camera every physics step according to Level.instance.gameStatus. During the race it
 * eases toward a point behind the player, or toward cameraView when one is set, and eases its
 * look-at point toward the player plus targetOffset. When Player.accelControl is on it rolls with
 * the player's smoothed acceleration. At level start it sits directly on a shrinking, swaying
 * approach path, and on a win or a loss it only hides the speed effect.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour {

	public Vector3 positionOffset;
	public Vector3 targetOffset;

	public float minFov = 55;
	public float maxFov = 70;

	public Transform cameraView;

	public SpeedFx speedFx;

	public static PlayerCamera instance;

	private Vector3 target;

	public float rollFactor;

	void Awake ()
	{
		instance = this;
		target = Vector3.zero;
	}
	 
	void FixedUpdate ()
	{
		switch(Level.instance.gameStatus) {

		case Level.GameStatus.RaceStarted:

			Vector3 targetPosition;

			if(cameraView == null) {
				Vector3 o = positionOffset;
				// Offset z runs along the player's facing and x is added in world space, while y
				// is measured from the player's height.
				targetPosition = 
					Player.instance.transform.position + Player.instance.transform.forward*o.z;
				targetPosition.x += o.x;
				targetPosition.y = Player.instance.transform.position.y + o.y;
				
				// Above a speed factor of 1 the field of view eases toward 75 and the speed effect
				// shows; otherwise it eases back toward 60.
				if(Player.instance.speedFactor > 1) {
					speedFx.gameObject.active = true;
					camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, 75, Time.deltaTime*2);
				} else {
					speedFx.gameObject.active = false;
					camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, 60, Time.deltaTime*2);
				}
			}
			else {
				speedFx.gameObject.active = false;

				targetPosition = cameraView.position;
				camera.fieldOfView = 60;
			}

			transform.position = Vector3.Lerp (transform.position, 
                             targetPosition, Time.deltaTime*12);

			target = Vector3.Lerp (target, 
				                   Player.instance.transform.position 
				                   + targetOffset, Time.deltaTime*12);
			transform.LookAt(target);

			if (!Player.accelControl) {
				return;
			}

			Quaternion q = transform.rotation;
			Vector3 v = q.eulerAngles;
			v.z = Player.instance.smoothedAccel.y*rollFactor;
			q.eulerAngles = v;
			transform.rotation = q;

			break;

		case Level.GameStatus.LevelStarted:
			Vector3 o2 = positionOffset;

			// delta is 1 when the status changes and falls by 1 per second, so the forward offset
			// shrinks from the full o2.z toward zero and the sine sway starts at 0.
			float delta = 1 + Level.instance.tGameStatusChange - Time.timeSinceLevelLoad;

			targetPosition = Player.instance.transform.position + Player.instance.transform.forward*o2.z*delta;
			targetPosition.x += Mathf.Sin(delta-1);
			targetPosition.y += o2.y + Mathf.Sin(delta-1)/2;

			transform.position = targetPosition;

			target = Player.instance.transform.position 
				+ targetOffset;
			transform.LookAt(target);
			break;

		case Level.GameStatus.RaceWin:
		case Level.GameStatus.RaceLoose:
            speedFx.gameObject.active = false;
			break;
		}
	}
}
