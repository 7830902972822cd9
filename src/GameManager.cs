/*
 * Holds gold and level progress in static fields, loads them from PlayerPrefs on the first Awake,
 * and writes them back on the Update after SaveGame is set.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	public static bool SaveGame;
	public static int GoldScore=100, ProgressLevel;

	public static int CurrentLevel;

	private static GameManager Instance;

	void Awake()
	{
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}

		Instance = this;

		if(PlayerPrefs.HasKey("GoldScore"))
		{
			int Score =  PlayerPrefs.GetInt("GoldScore");
			// Stored values of zero or less are ignored, so the defaults remain.
			if(Score > 0) 
				GoldScore = Score;
		}

		if(PlayerPrefs.HasKey("ProgressLevel"))
		{
			int Progress =  PlayerPrefs.GetInt("ProgressLevel");
			if(Progress > 0) 
				ProgressLevel = Progress;
		}
	}

	void Update()
	{
		if (SaveGame) {
			SaveGame = false;
			PlayerPrefs.SetInt("GoldScore", GoldScore);
			PlayerPrefs.SetInt("ProgressLevel", ProgressLevel);

		}
	}

	public static void SetProgressLevel(int levelId)
	{
		// Progress only increases, and saving happens only on a change.
		if (ProgressLevel < levelId) {
			ProgressLevel = levelId;
			SaveGame = true;
		}
	}

}
