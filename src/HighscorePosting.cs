/*
 * Decides whether a finished level's result should go to the global total-score board and to a
 * per-level board, asks the player for a short name, and sends the scores through
 * Highscores.PostScore. The constructor takes a snapshot of the stored best level score, its
 * posted flag, the last posted total and the saved owner name, and only then writes the new level
 * score. Post is a coroutine: it opens a prompt, polls until the prompt finishes, saves the
 * trimmed name and starts one or both requests.
 */
using UnityEngine;
using System.Collections;

public class HighscorePosting {
  // Highscore scoreboard
  const string globalScoreBoard = "turtlesurf";
  /// <summary>
  /// The format pads the number to two digits, so a levelNumber of 0 becomes 1 in Post and gives
  /// "turtlesurf01".
  /// </summary>
  const string levelScoreBoard = "turtlesurf{0,2:00}";

  // iPhone popup prompt
  const string textPrompt = "Enter 3 letters for highscore name";

  MonoBehaviour monoBehaviour;

  int levelNumber;
  int levelScore;
  int totalScore;
  int oldLevelScore;
  bool oldLevelScorePosted;
  int oldTotalScore;
  string scoreOwner;

  // Keyboard to enter score name
  iPhoneKeyboard keyboard;

  // WebPlayer hack
  bool gotWebPlayerOwner;

  public HighscorePosting(MonoBehaviour behaviour, int level, int score) {
    monoBehaviour = behaviour;
    levelNumber = level;
    
    oldLevelScore = LevelScore.GetLevelScore(levelNumber, out oldLevelScorePosted);
    levelScore = Mathf.Max(score, oldLevelScore);
    // Swaps the old level score for the better one; for example, a stored total of 500, an old
    // score of 120 and a new score of 150 give 530.
    totalScore = LevelScore.GetTotalScore() - oldLevelScore + levelScore;
    oldTotalScore = PlayerPrefs.GetInt("TopScorePosted", 0);
    scoreOwner = PlayerPrefs.GetString("TopScoreOwner", string.Empty);
    scoreOwner = scoreOwner.Trim();
    
    LevelScore.SetLevelScore(levelNumber, Player.instance.score);
  }

  public bool postingPlatform {
    get { return Application.platform == RuntimePlatform.Android
        || Application.platform == RuntimePlatform.IPhonePlayer
        || Application.isWebPlayer; }
  }

  public bool newLevelPost {
    // A score that is not higher is still posted if the earlier best was never confirmed as
    // posted.
    get { return levelScore > oldLevelScore || !oldLevelScorePosted; }
  }

  public bool newGlobalPost {
    get { return totalScore > oldTotalScore; }
  }

  public bool newPost {
    get { return postingPlatform && (newGlobalPost || newLevelPost); }
  }

	void GetScoreOwner() {
    gotWebPlayerOwner = false;
    
    if (Application.isWebPlayer) {
      WebPlayerPrompt.Open(textPrompt, scoreOwner);
    } else {
      keyboard = iPhoneKeyboard.Open(scoreOwner, iPhoneKeyboardType.Default, false, false, false, false, textPrompt);
    }
	}
  
  bool ScoreOwnerAvailable() {
    // keyboard is only assigned in GetScoreOwner, so GetScoreOwner must be called first on non-web
    // platforms.
    return Application.isWebPlayer ? WebPlayerPrompt.done : keyboard.done;
  }
  
  string GetScoreOwnerName(int maxLength) {
    string result = string.Empty;
    
    result = Application.isWebPlayer ? WebPlayerPrompt.text : keyboard.text;
    result = result.Trim();
    // The padding keeps Substring from throwing on short input: "Al" becomes "Al   ", is cut to
    // "Al " and is trimmed back to "Al".
    for (int i = 0; i < maxLength; i++) {
      result += " ";
    }
    result = result.Substring(0, maxLength).TrimEnd();
    
    return result;
  }

  public IEnumerator Post(System.Action onDone) {
    if (newPost) {
      GetScoreOwner();
      while (!ScoreOwnerAvailable()) {
        yield return new WaitForSeconds(0.5f);
      }
      scoreOwner = GetScoreOwnerName(3);
      PlayerPrefs.SetString("TopScoreOwner", scoreOwner);

      Debug.Log("Posting with owner: '" + scoreOwner + "'");
      
      if (newGlobalPost) {
        Highscores.PostScore(scoreOwner, string.Empty, string.Empty, string.Empty, totalScore.ToString(), globalScoreBoard,
          delegate (WWW request) { SaveLastPostedScore(request, totalScore); });
      }

      if (newLevelPost) {
        string levelBoard = string.Format(levelScoreBoard, levelNumber + 1);
        
        Highscores.PostScore(scoreOwner, string.Empty, string.Empty, string.Empty, levelScore.ToString(), levelBoard,
          delegate (WWW request) { NotifyPostedLevelScore(request, levelScore, levelNumber); });
      }
    }
    
    // This runs as soon as the requests have started, not when they finish.
    onDone();
    
    yield return null;
  }

  /// <summary>
  /// The total is stored only after a request with no error, so a failed post is tried again next
  /// time.
  /// </summary>
  void SaveLastPostedScore(WWW request, int score) {
    if (request.error == null) {
      PlayerPrefs.SetInt("TopScorePosted", score);
    }
  }

  void NotifyPostedLevelScore(WWW request, int score, int level) {
    if (request.error == null) {
      LevelScore.PostedLevelScore(level);
    }
  }
}
