using System;
using System.Collections;
using UnityEngine;

public class Highscores : MonoBehaviour {
  // Singleton instance
  static Highscores instance;

  // public stuff
  public string secretKey;    // Edit this value and make sure it's the same as the one stored on the server  
  public string addScoreUrl;  // URL of the .php script
  public string displayScoreUrl;  // URL of .htm to display scores

  /// <summary>
  /// The static methods use this instance, so a Highscores object must have run Start before any
  /// call.
  /// </summary>
  void Start() {
    instance = this;
  }

  /// <summary>
  /// Fields are separated by semicolons, with a trailing one after the last field.
  /// </summary>
  static string GetDetailsOS() {
    string result = string.Empty;
  
    result = SystemInfo.deviceName.ToString() + ";"
        + SystemInfo.deviceModel.ToString() + ";"
          + SystemInfo.operatingSystem.ToString() + ";"
            + SystemInfo.processorType.ToString() + ";"
              + SystemInfo.processorCount.ToString() + ";"
                + SystemInfo.systemMemorySize.ToString() + ";"
                  + SystemInfo.graphicsMemorySize.ToString() + ";"
                    + SystemInfo.graphicsDeviceName.ToString() + ";"
                      + SystemInfo.graphicsDeviceVendor.ToString() + ";"
                        + SystemInfo.graphicsDeviceVersion.ToString() + ";";
  
    return result;
  }

  /// <summary>
  /// A GUID is made once per install and kept in PlayerPrefs. With the dashes removed it is 32 hex
  /// characters.
  /// </summary>
  static string GetGUID() {
    string guid = PlayerPrefs.GetString("GUID", string.Empty);
    if (guid == string.Empty) {
      guid = System.Guid.NewGuid().ToString().Replace("-", string.Empty);
      PlayerPrefs.SetString("GUID", guid);
    }
    return guid;
  }

  // This script will connect to the server script and send it the new score variables
  public static void PostScore(string name, string email, string city, string country, string score, string scoreboard, Action<WWW> onDone) {

    //This connects to a server side php script that will add the name and score to a MySQL DB.
    // Supply it with a string representing the players name and the players score.  
    string hash = Md5.Md5Sum(name + score + instance.secretKey);

    // The hash covers only name, score and secretKey, in that order, and the server must rebuild
    // it the same way.
    string guid = GetGUID();
  
    // addScoreUrl must already end in "?" or "&", since "name=" is appended directly.
    string post_url = instance.addScoreUrl + "name=" + WWW.EscapeURL(name) + "&email=" + WWW.EscapeURL(email) + "&guid=" + WWW.EscapeURL(guid) + "&city=" + WWW.EscapeURL(city) + "&country=" + WWW.EscapeURL(country) + "&score=" + WWW.EscapeURL(score) + "&scoreboard=" + WWW.EscapeURL(scoreboard) + "&os=" + WWW.EscapeURL(Application.platform.ToString()) + "&osdetails=" + WWW.EscapeURL(GetDetailsOS()) + "&hash=" + WWW.EscapeURL(hash);
    Debug.Log(post_url);

    // Post the URL to the site and create a download object to get the result.
    WWW hs_post = new WWW(post_url);
    
    instance.StartCoroutine(WaitForRequest(hs_post, onDone));
  }

  /// <summary>
  /// onDone is always called, even after an error, so callers must check request.error.
  /// </summary>
  private static IEnumerator WaitForRequest(WWW request, Action<WWW> onDone) {
    yield return request; // Wait until the download is done

    if (request.error != null) {
      MonoBehaviour.print("There was an error with the web request: " + request.error);
    }

    onDone(request);
  }

  public static void OpenHighscorePage() {
    string guid = GetGUID();
    // displayScoreUrl must already contain a query string, because "&guid=" is appended.
    string scoreUrl = instance.displayScoreUrl + "&guid=" + WWW.EscapeURL(guid) + "&os=" + WWW.EscapeURL(Application.platform.ToString());
    
    Debug.Log("Navigating to: " + scoreUrl);

    if (Application.isWebPlayer) {
      // The hosting page needs an element with id "scores".
      Application.ExternalEval("document.getElementById('scores').src = \"" + scoreUrl + "\";");
    } else {
      Application.OpenURL(scoreUrl);
    }
  }
}
