using UnityEngine;

/// <summary>
/// On the web player, asks the page for a text; the page sends its answer back with SendMessage to
/// the object "WebPlayerPrompt".
/// </summary>
public class WebPlayerPrompt : MonoBehaviour {

	public static string text = string.Empty;
	public static bool done = false;
	
	public static void Open(string prompt, string defaultText){
		text = defaultText;
		done = false;
		
		if(GameObject.Find("WebPlayerPrompt") == null){
			new GameObject("WebPlayerPrompt").AddComponent<WebPlayerPrompt>();
		}
		Application.ExternalEval("u.getUnity().SendMessage('WebPlayerPrompt', 'OnPrompt', prompt('" + prompt + "', '" + defaultText + "') || '');");
	}
	
	void OnPrompt(string answer){
		text = answer;
		done = true;
	}
}
