using UnityEngine;

public class LevelScore 
{
	public int medal;
	public int score;
	public int level;
	public int posted;
	
	public LevelScore()
	{
		Reset();
	}
	
	void Reset()
	{
		medal = -1;		// -1 -> not read / nothing stored 
		score = 0;
		posted = 0;
	}
	
	public void Read(int levelNumber)
	{
		Reset();
		level = levelNumber;
		// For level 3 the key is "level3medal".
		medal = PlayerPrefs.GetInt("level"+level+"medal", -1);
		score = PlayerPrefs.GetInt("level"+level+"score", 0);
		posted = PlayerPrefs.GetInt("level"+level+"scorePosted", 0);
	}	
	
	public void Write()
	{
		PlayerPrefs.SetInt("level"+level+"medal", medal);
		PlayerPrefs.SetInt("level"+level+"score", score);
		PlayerPrefs.SetInt("level"+level+"scorePosted", posted);
	}			
			
	public static void SetCurrentLevel(int levelNumber)
	{
		MonoBehaviour.print("unlocked level = " + levelNumber);
		PlayerPrefs.SetInt("level", levelNumber);
		UnlockLevel(levelNumber);
	}
	
	public static void UnlockLevel(int levelNumber)
	{
		int m = PlayerPrefs.GetInt("level"+levelNumber+"medal", -1);
		// Only a locked level is set to 0, so an earned medal is never lowered.
		if(m == -1) // -1 -> level is locked
		{
			// Level is unlocked but not even attempted
			PlayerPrefs.SetInt("level"+levelNumber+"medal", 0);
		}
	}
		
	public static int GetUnlockedLevel()
	{
		MonoBehaviour.print("unlocked level = " + PlayerPrefs.GetInt("level"));
		// Gives 0 when no level was ever set.
		return PlayerPrefs.GetInt("level");
	}
	
	public static int GetTotalScore()
	{
		int ls = 0;
		// Sums levels 0 to 42; levels with nothing stored add 0.
		for(int i=0; i < 43;i++)
		{
			LevelScore l = new LevelScore();
			l.Read(i);
			ls += l.score;
		}
		return ls;
	}
	
	public static int GetLevelScore(int level, out bool alreadyPosted)
	{
		LevelScore l = new LevelScore();
		l.Read(level);
		alreadyPosted = (l.posted != 0);
		return l.score;
	}

	public static int SetLevelScore(int level, int score)
	{
		LevelScore l = new LevelScore();
		l.Read(level);
		int best = l.score;
		// A higher score than the stored one is stored and clears the posted flag so it gets submitted again.
		// The return value is the score stored before this call.
		if(score > best)
		{
			l.score = score;
			l.posted = 0;
		}
		l.Write();
		return best;
	}
	
	public static void PostedLevelScore(int level)
	{
		LevelScore l = new LevelScore();
		l.Read(level);
		l.posted = 1;
		l.Write();
	}
	
}
