using UnityEngine;
/// <summary>
/// This camera script is attached to the camera that is used in the main game menu. Its purpose is to orbit the character by cycling positions in a circle.
/// </summary>
public class MenuCamera : MonoBehaviour
{
	public MainMenuGUI gui;
	
	Vector3 pos;
	public float radius = 10.0f;
	public float height = 3;
	public float speed = 1.0f;

	void Start()
	{
	}
	/// <summary>
	/// Simple "Orbit" script to spin the camera in a circle.
	/// </summary>
	void FixedUpdate()
	{
		// The orbit is centred on the world origin, not on the character; one full circle takes
		// 2π/speed seconds, so speed 1 gives about 6.3 seconds.
		pos.x = Mathf.Cos(Time.time * speed) * radius;
		pos.y = height;		//sets constant height
		pos.z = Mathf.Sin(Time.time * speed) * radius;
		// Looking at the new position before moving there keeps the camera facing along its path
		// around the circle.
		transform.LookAt(pos); //looks at loc specified
		transform.position = pos; //moves the camera here
	}
}
