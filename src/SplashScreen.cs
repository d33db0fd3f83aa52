/*
 * Draws a splash image scaled to fit the screen at its own aspect ratio, and blinks a centred text
 * image on even seconds. An invisible button covers the whole screen. A click starts loading the
 * main menu asynchronously and switches to a ring of ten eggs, where the lit egg moves on ten
 * times a second.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour {

	public Texture2D splashTexture;
	public Texture2D textTexture;

	public Texture2D eggSmall;
	public Texture2D eggSmallDisabled;

	private bool loading = false;

	void OnGUI()
	{
		if(loading) {
			LoadingScreen();
			return;
		}

		float f;

		Rect r = new Rect();
		
		r.width = Screen.width;
		// Example: a 1024x512 texture on an 800x600 screen draws at 800x400. On an 800x300 screen
		// the height 400 is too tall, so f = 0.75 and the image becomes 600x300.
		r.height = r.width * splashTexture.height / splashTexture.width;
		
		if(r.height > Screen.height) {
			f = (float) Screen.height / r.height;

			r.width *= f;
			r.height *= f;
		}
		
		r.x = (Screen.width - r.width)/2;
		r.y = (Screen.height - r.height)/2;

		GUI.DrawTexture(r, splashTexture);

		// The text scales with screen width over 800, clamped to 0.2 to 1, so it is never drawn
		// larger than its native size.
		f = Mathf.Clamp(Screen.width / 800f, 0.2f, 1f);

		if((int)(Time.time)%2 == 0) {
			r.width = textTexture.width*f;
			r.height = 
				r.width * textTexture.height / textTexture.width;
			r.x = (Screen.width - r.width)/2;
			r.y = (Screen.height - r.height)/2;
			
			GUI.DrawTexture(r, textTexture);
		}

		r.x = 0; r.y = 0; 
		r.width = Screen.width; r.height = Screen.height;

		if(GUI.Button(r, string.Empty, string.Empty)) {
			loading = true;
			Application.LoadLevelAsync("mainMenu");
		}
	}

	private void LoadingScreen() {
		Rect r = new Rect();
		int i;
		float d, a, b;
		int s = ((int)(Time.time*10))%10;

		b = Mathf.Min(Screen.width, Screen.height)*0.25f;

		r.width = eggSmall.width;
		r.height = eggSmall.height;

		for(i = 0; i < 10; i++) {

			d = 360f * Mathf.Deg2Rad / 10 * i;


			r.x = Screen.width/2 + Mathf.Cos(d)*b-eggSmall.width/2;
			r.y = Screen.height/2 + Mathf.Sin(d)*b-eggSmall.height/2;
			if(i != s) {
				GUI.DrawTexture(r, eggSmallDisabled);
			}
			else {
				GUI.DrawTexture(r, eggSmall);
			}
		}
	}
}
