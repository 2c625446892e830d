/*
 * Holds the player's progress and settings as one shared object and mirrors them in PlayerPrefs.
 * The constructor reads every key once, with a default for a fresh install, and most setters then
 * change the field, write its key and call Save at once. It tracks per-level star scores, nine
 * weekly Tuesday slots, season completion strings, saved in-progress puzzles, sardine currency,
 * brushes, tutorial flags and achievement values. giveSaveString turns most of this into one JSON
 * string under "data". analyseCloudData and overwriteLocalData copy such a string back field by
 * field, reload the scene and rewrite PlayerPrefs through saveAllLocalDataAfterMerge. The season
 * methods need setCurrentSeason to have loaded a season first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using admob;

public class PlayerInfo
{
	//SCORE
	private int currentSeason = -1;
	
	/// <summary>
	/// Built together with the type; the empty static constructor below makes this happen on first
	/// use of PlayerInfo, and that is when the constructor's PlayerPrefs reads run.
	/// </summary>
	private static readonly PlayerInfo instance = new PlayerInfo ();
	private bool autosaveOn = true;
	
	/// <summary>
	/// Nine slots for the current week's Tuesday levels, kept as the strings passed to
	/// setTuesdayXml; an empty string means the slot holds nothing.
	/// </summary>
	private string[] tuesdayLevels;
	private int currentTuesdayWeek;
	private int currentTuesdayScore;
	
	public short currentDifficulty;
	public short currentGallery;
	public short currentLevel = -1;
	public Color galleryColor;
	public Color activeBgColor = Color.black;
	public bool isCurrentLevelIsTuesday = false;
	public bool loadSelectionLevelFromGameScene = false;
	public List<string> requestSend;

	/// <summary>
	/// Best star count per level, indexed by level id minus 1. A value above 0 is what every
	/// "finished" test and count in this class checks.
	/// </summary>
	private int[] scoreLevels;
	/// <summary>
	/// Done flag for each of the nine Tuesday slots; reinitCurrentTuesdayScore clears them all
	/// together.
	/// </summary>
	private bool[] tuesdayLevelFinished;

	/// <summary>
	/// Number of weeks in which all nine Tuesday slots were done; only setTuesdayLevelFinished
	/// raises it.
	/// </summary>
	private int numberOfTuesdayLevelCompleted;

	private int sardines;

	/// <summary>
	/// One completion string per season, in the week_level- form that getSeasonLevelsForYear parses
	/// and saveSeasonLevelForCurrentYear writes.
	/// </summary>
	private string[] tuesdayLevelSeasonCompletedString;
	private int currentSeasonWeek = 0;
	/// <summary>
	/// Expanded view of the current season, 468 flags. It stays null until setCurrentSeason loads
	/// it, so the season getters and setters need that call first.
	/// </summary>
	private bool[] levelFinishedForCurrentSeason;

	/// <summary>
	/// Defaults for a fresh install: continue ids -1 (no saved game), tutorial state 1, three
	/// brushes, music, sound and autosave on, recolor off. The setters and
	/// saveAllLocalDataAfterMerge write back under these same key names.
	/// </summary>
	private PlayerInfo ()
	{
		requestSend = new List<string> ();
		scoreLevels = new int[Constants.NUMBER_OF_LEVELS_FOR_SAVE];
		tuesdayLevelSeasonCompletedString = new string[Constants.NUMBER_OF_TUESDAY_SEASONS];
		for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
		{
			scoreLevels [i] = PlayerPrefs.GetInt ("scoreLevels_" + i, 0);
		}
		// Read with no default, so a fresh install gets 0 and the loop below adds nothing.
		int requestCount = PlayerPrefs.GetInt ("requestCount");
		for (int i = 0; i < requestCount; i++)
		{
			requestSend.Add (PlayerPrefs.GetString ("request_" + i));
		}
		
		continueLevelId = PlayerPrefs.GetInt ("continueLevelId", -1);
		continueLevelTime = PlayerPrefs.GetInt ("continueLevelTime", -1);
		continueLevelSlots = PlayerPrefs.GetString ("continueLevelSlots", string.Empty);
		
		continueTuesdayLevelId = PlayerPrefs.GetInt ("continueTuesdayLevelId", -1);
		continueTuesdayLevelTime = PlayerPrefs.GetInt ("continueTuesdayLevelTime", -1);
		continueTuesdayLevelSlots = PlayerPrefs.GetString ("continueTuesdayLevelSlots", string.Empty);

		tuesdayLevels = new string[9];
		tuesdayLevelFinished = new bool[9];
		for (int i = 0; i < 9; i++)
		{
			tuesdayLevels [i] = PlayerPrefs.GetString ("tuesdayLevels_" + i, string.Empty);
			tuesdayLevelFinished [i] = PlayerPrefs.GetInt ("tuesdayLevelFinished_" + i, 0) == 1 ? true : false;
		}

		continueTuesdaySeasonLevelId = PlayerPrefs.GetInt ("continueTuesdaySeasonLevelId", -1);
		continueTuesdaySeasonLevelTime = PlayerPrefs.GetInt ("continueTuesdaySeasonLevelTime", -1);
		continueTuesdaySeasonLevelSlots = PlayerPrefs.GetString ("continueTuesdaySeasonLevelSlots", string.Empty);
		continueTuesdaySeasonSeason = PlayerPrefs.GetInt ("continueTuesdaySeasonSeason", -1);
		continueTuesdaySeasonWeek = PlayerPrefs.GetInt ("continueTuesdaySeasonWeek", -1);

		for (int i = 0; i < Constants.NUMBER_OF_TUESDAY_SEASONS; i++)
		{
			tuesdayLevelSeasonCompletedString[i] = PlayerPrefs.GetString ("tuesdaySeasonLevels_" + i, string.Empty);
		}

		currentTuesdayWeek = PlayerPrefs.GetInt ("currentTuesdayWeek", 0);
		currentTuesdayScore = PlayerPrefs.GetInt ("currentTuesdayScore", 0);

		numberOfTuesdayLevelCompleted = PlayerPrefs.GetInt ("numberOfTuesdayLevelCompleted", 0);

		sardines = PlayerPrefs.GetInt ("sardines", 0);

		tutoState = (short)PlayerPrefs.GetInt ("tutoState", 1);
		lastAdTimer = PlayerPrefs.GetInt("lastAdTimer", 0);
		playTime = PlayerPrefs.GetInt ("playTime", 0);

		musicOn = PlayerPrefs.GetInt ("music_on", 1) == 1 ? true : false;
		soundOn = PlayerPrefs.GetInt ("sound_on", 1) == 1 ? true : false;
		recolorOn = PlayerPrefs.GetInt ("recolor_on", 0) == 1 ? true : false;
		autosaveOn = PlayerPrefs.GetInt ("autosave_on", 1) == 1 ? true : false;

		hasShownTutoHelp = PlayerPrefs.GetInt ("hasShownTutoHelp", 0) == 1 ? true : false;
		hasShownTutoMagic = PlayerPrefs.GetInt ("hasShownTutoMagic", 0) == 1 ? true : false;
		hasShownFacebookTip = PlayerPrefs.GetInt ("hasShownFacebookTip", 0) == 1 ? true : false;

		haveBoughtRemoveAds = PlayerPrefs.GetInt ("haveBoughtRemoveAds", 0) == 1 ? true : false;

		hasGivenRewardFromVersion201609 = PlayerPrefs.GetInt ("hasGvReward", 0) == 1 ? true : false;

		magicPaintBrushNumber = PlayerPrefs.GetInt ("magicPaintBrushNumber", 3);
		achievementsValue = new int[Constants.ACHIEVEMENTS_NUMBER];
		for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
		{
			achievementsValue [i] = PlayerPrefs.GetInt ("achievementsValue_" + i, 0);
		}
	}


	/// <summary>
	/// An explicit static constructor, even an empty one, keeps C# from marking the type
	/// beforefieldinit, so the instance field is set when the type is first touched.
	/// </summary>
	static PlayerInfo ()
	{
	}

	/// <summary>
	/// SimpleJSON creates the nested "data" object and its arrays as each path is first assigned.
	/// The keys match those read by analyseCloudData, overwriteLocalData and getScoreFromData.
	/// Music, sound and autosave settings, season strings, the request list and the purchase flag
	/// are not written.
	/// </summary>
	public string giveSaveString ()
	{
		Debug.Log ("saveInTheCloud Start ");
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse ("{}");
		for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
		{
			data ["data"] ["scoreLevels"] [i].AsInt = scoreLevels [i];
		}
		data ["data"] ["continueLevelId"].AsInt = continueLevelId;
		data ["data"] ["continueLevelTime"].AsInt = continueLevelTime;
		// A null or empty slots string is left out, so the key is absent and the reader keeps its
		// own value.
		if (continueLevelSlots != null && continueLevelSlots != string.Empty)
		{
			data ["data"] ["continueLevelSlots"] = continueLevelSlots;
		}
		data ["data"] ["continueTuesdayLevelId"].AsInt = continueTuesdayLevelId;
		data ["data"] ["continueTuesdayLevelTime"].AsInt = continueTuesdayLevelTime;
		if (continueTuesdayLevelSlots != null && continueTuesdayLevelSlots != string.Empty)
		{
			data ["data"] ["continueTuesdayLevelSlots"] = continueTuesdayLevelSlots;
		}
		for (int i = 0; i < 9; i++)
		{
			if (tuesdayLevels [i] != null && tuesdayLevels [i] != string.Empty)
			{
				data ["data"] ["tuesdayLevels"] [i] = tuesdayLevels [i];
			}
			data ["data"] ["tuesdayLevelFinished"] [i].AsBool = tuesdayLevelFinished [i];
		}
		data ["data"] ["currentTuesdayWeek"].AsInt = currentTuesdayWeek;
		data ["data"] ["currentTuesdayScore"].AsInt = currentTuesdayScore;
		data ["data"] ["numberOfTuesdayLevelCompleted"].AsInt = numberOfTuesdayLevelCompleted;
		data ["data"] ["sardines"].AsInt = sardines;
		data ["data"] ["tutoState"].AsInt = tutoState;
		data ["data"] ["lastAdTimer"].AsInt = lastAdTimer;
		data ["data"] ["playTime"].AsInt = playTime;
		
		data ["data"] ["recolorOn"].AsBool = recolorOn;
		
		data ["data"] ["hasShownTutoHelp"].AsBool = hasShownTutoHelp;
		data ["data"] ["hasShownTutoMagic"].AsBool = hasShownTutoMagic;
		data ["data"] ["hasShownFacebookTip"].AsBool = hasShownFacebookTip;
		data ["data"] ["magicPaintBrushNumber"].AsInt = magicPaintBrushNumber;
		for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
		{
			data ["data"] ["achievements"] [i].AsInt = achievementsValue [i];
		}
		string mergedString = data.ToString ();
		Debug.Log (mergedString);
		return mergedString;
	}

	public void saveInTheCloud ()
	{
		Debug.Log ("saveInTheCloud Start ");
		SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse ("{}");
		for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
		{
			data ["data"] ["scoreLevels"] [i].AsInt = scoreLevels [i];
		}

		data ["data"] ["sardines"].AsInt = sardines;
		data ["data"] ["tutoState"].AsInt = tutoState;
		data ["data"] ["lastAdTimer"].AsInt = lastAdTimer;
		data ["data"] ["playTime"].AsInt = playTime;
		
		data ["data"] ["recolorOn"].AsBool = recolorOn;
		
		data ["data"] ["hasShownTutoHelp"].AsBool = hasShownTutoHelp;
		data ["data"] ["hasShownTutoMagic"].AsBool = hasShownTutoMagic;
		data ["data"] ["hasShownFacebookTip"].AsBool = hasShownFacebookTip;
		data ["data"] ["magicPaintBrushNumber"].AsInt = magicPaintBrushNumber;
		for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
		{
			data ["data"] ["achievements"] [i].AsInt = achievementsValue [i];
		}
		string mergedString = data.ToString ();
	}

	public void mergeLocalAndCloudData ()
	{
		string localData = string.Empty;
		if (localData != null && localData != string.Empty)
		{
			SimpleJSON.JSONNode localJson = SimpleJSON.JSON.Parse (localData);
			if (localJson != null)
			{
				// Counters keep the larger of the two copies, so progress in either one survives
				// the merge.
				sardines = Mathf.Max (sardines, localJson ["data"] ["sardines"].AsInt);
				tutoState = (short)Mathf.Max (tutoState, localJson ["data"] ["tutoState"].AsInt);
				for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
				{
					scoreLevels [i] = Mathf.Max (scoreLevels [i], localJson ["data"] ["scoreLevels"] [i].AsInt);
				}

				playTime = Mathf.Max (playTime, localJson ["data"] ["playTime"].AsInt);
				// recolorOn takes the other copy's value only when that value is off, while the
				// three tip flags below take it only when it is on.
				if (!localJson ["data"] ["recolorOn"].AsBool)
				{
					recolorOn = localJson ["data"] ["recolorOn"].AsBool;
				}
				magicPaintBrushNumber = Mathf.Max (magicPaintBrushNumber, localJson ["data"] ["magicPaintBrushNumber"].AsInt);

				for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
				{
					achievementsValue [i] = Mathf.Max (achievementsValue [i], localJson ["data"] ["achievements"] [i].AsInt);
				}
				if (localJson ["data"] ["hasShownTutoHelp"].AsBool)
				{
					
					hasShownTutoHelp = localJson ["data"] ["hasShownTutoHelp"].AsBool;
				}
				if (localJson ["data"] ["hasShownTutoMagic"].AsBool)
				{
					
					hasShownTutoMagic = localJson ["data"] ["hasShownTutoMagic"].AsBool;
				}
				if (localJson ["data"] ["hasShownFacebookTip"].AsBool)
				{
					
					hasShownFacebookTip = localJson ["data"] ["hasShownFacebookTip"].AsBool;
				}

				saveAllLocalDataAfterMerge ();
				
				saveInTheCloud ();
			}
		}
		else
		{
		}
	}
	/// <summary>
	/// Reads only the sardine count from a save string, so two copies can be compared without
	/// applying either; null or empty input gives 0.
	/// </summary>
	public int getScoreFromData (string data)
	{
		int sardinesCount = 0;
		if (data != null && data != string.Empty)
		{
			SimpleJSON.JSONNode localData = SimpleJSON.JSON.Parse (data);
			if (localData != null)
			{
				sardinesCount = localData ["data"] ["sardines"].AsInt;
				
			}
		}
		
		return sardinesCount;
	}



	/// <summary>
	/// The copy with more sardines wins as a whole. Only a strictly greater count replaces local
	/// fields and reloads the scene: local 120 against 150 replaces, against 120 keeps.
	/// saveAllLocalDataAfterMerge then writes memory to PlayerPrefs in every case, even when
	/// nothing was replaced.
	/// </summary>
	public void analyseCloudData (string data)
	{
		if (data != null && data != string.Empty)
		{
			SimpleJSON.JSONNode localData = SimpleJSON.JSON.Parse (data);
			if (localData != null)
			{
				int numberOfSardinesInCloud = localData ["data"] ["sardines"].AsInt;
				if (numberOfSardinesInCloud > getSardines ())
				{
					
					
					tutoState = (short)localData ["data"] ["tutoState"].AsInt;
					sardines = localData ["data"] ["sardines"].AsInt;
					for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
					{
						scoreLevels [i] = localData ["data"] ["scoreLevels"] [i].AsInt;
					}
					continueLevelId = localData ["data"] ["continueLevelId"].AsInt;
					continueLevelTime = localData ["data"] ["continueLevelTime"].AsInt;
					// Slots are taken only when the incoming copy has them, which matches
					// giveSaveString leaving out empty slots; otherwise the local slots string
					// stays.
					if (localData ["data"] ["continueLevelSlots"] != null && localData ["data"] ["continueLevelSlots"] != string.Empty)
					{
						continueLevelSlots = localData ["data"] ["continueLevelSlots"];
					}
					continueTuesdayLevelId = localData ["data"] ["continueTuesdayLevelId"].AsInt;
					continueTuesdayLevelTime = localData ["data"] ["continueTuesdayLevelTime"].AsInt;
					if (localData ["data"] ["continueTuesdayLevelSlots"] != null && localData ["data"] ["continueTuesdayLevelSlots"] != string.Empty)
					{
						continueTuesdayLevelSlots = localData ["data"] ["continueTuesdayLevelSlots"];
					}
					currentTuesdayWeek = localData ["data"] ["currentTuesdayWeek"].AsInt;
					currentTuesdayScore = localData ["data"] ["currentTuesdayScore"].AsInt;
					numberOfTuesdayLevelCompleted = localData ["data"] ["numberOfTuesdayLevelCompleted"].AsInt;
					lastAdTimer = localData ["data"] ["lastAdTimer"].AsInt;
					playTime = localData ["data"] ["playTime"].AsInt;
					
					recolorOn = localData ["data"] ["recolorOn"].AsBool;
					
					
					// A missing Tuesday slot keeps its local string, but the slot's finished flag
					// is always overwritten.
					for (int i = 0; i < 9; i++)
					{
						if (localData ["data"] ["tuesdayLevels"] [i] != null && localData ["data"] ["tuesdayLevels"] [i] != string.Empty)
						{
							tuesdayLevels [i] = localData ["data"] ["tuesdayLevels"] [i];
						}
						tuesdayLevelFinished [i] = localData ["data"] ["tuesdayLevelFinished"] [i].AsBool;
					}
					hasShownTutoHelp = localData ["data"] ["hasShownTutoHelp"].AsBool;
					hasShownTutoMagic = localData ["data"] ["hasShownTutoMagic"].AsBool;
					hasShownFacebookTip = localData ["data"] ["hasShownFacebookTip"].AsBool;
					magicPaintBrushNumber = localData ["data"] ["magicPaintBrushNumber"].AsInt;
					for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
					{
						achievementsValue [i] = localData ["data"] ["achievements"] [i].AsInt;
					}
					// Loading the active scene again in Single mode builds it from the replaced
					// values.
					SceneManager.LoadScene (SceneManager.GetActiveScene ().name, LoadSceneMode.Single);
				}
				else
				{
				}
			}
			else
			{
			}
		}
		else
		{
		}
		saveAllLocalDataAfterMerge ();
		
	}
	/// <summary>
	/// Performs the same field-by-field copy as analyseCloudData but skips the sardine comparison.
	/// Any parsable save string replaces the local state, reloads the scene and is then written to
	/// PlayerPrefs.
	/// </summary>
	public void overwriteLocalData (string data)
	{
		if (data != null && data != string.Empty)
		{
			SimpleJSON.JSONNode localData = SimpleJSON.JSON.Parse (data);
			if (localData != null)
			{
				int numberOfSardinesInCloud = localData ["data"] ["sardines"].AsInt;
				
				{
					
					
					tutoState = (short)localData ["data"] ["tutoState"].AsInt;
					sardines = localData ["data"] ["sardines"].AsInt;
					for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
					{
						scoreLevels [i] = localData ["data"] ["scoreLevels"] [i].AsInt;
					}
					continueLevelId = localData ["data"] ["continueLevelId"].AsInt;
					continueLevelTime = localData ["data"] ["continueLevelTime"].AsInt;
					if (localData ["data"] ["continueLevelSlots"] != null && localData ["data"] ["continueLevelSlots"] != string.Empty)
					{
						continueLevelSlots = localData ["data"] ["continueLevelSlots"];
					}
					continueTuesdayLevelId = localData ["data"] ["continueTuesdayLevelId"].AsInt;
					continueTuesdayLevelTime = localData ["data"] ["continueTuesdayLevelTime"].AsInt;
					if (localData ["data"] ["continueTuesdayLevelSlots"] != null && localData ["data"] ["continueTuesdayLevelSlots"] != string.Empty)
					{
						continueTuesdayLevelSlots = localData ["data"] ["continueTuesdayLevelSlots"];
					}
					currentTuesdayWeek = localData ["data"] ["currentTuesdayWeek"].AsInt;
					currentTuesdayScore = localData ["data"] ["currentTuesdayScore"].AsInt;
					numberOfTuesdayLevelCompleted = localData ["data"] ["numberOfTuesdayLevelCompleted"].AsInt;
					lastAdTimer = localData ["data"] ["lastAdTimer"].AsInt;
					playTime = localData ["data"] ["playTime"].AsInt;
					
					recolorOn = localData ["data"] ["recolorOn"].AsBool;
					
					
					for (int i = 0; i < 9; i++)
					{
						if (localData ["data"] ["tuesdayLevels"] [i] != null && localData ["data"] ["tuesdayLevels"] [i] != string.Empty)
						{
							tuesdayLevels [i] = localData ["data"] ["tuesdayLevels"] [i];
						}
						tuesdayLevelFinished [i] = localData ["data"] ["tuesdayLevelFinished"] [i].AsBool;
					}
					hasShownTutoHelp = localData ["data"] ["hasShownTutoHelp"].AsBool;
					hasShownTutoMagic = localData ["data"] ["hasShownTutoMagic"].AsBool;
					hasShownFacebookTip = localData ["data"] ["hasShownFacebookTip"].AsBool;
					magicPaintBrushNumber = localData ["data"] ["magicPaintBrushNumber"].AsInt;
					for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
					{
						achievementsValue [i] = localData ["data"] ["achievements"] [i].AsInt;
					}
					SceneManager.LoadScene (SceneManager.GetActiveScene ().name, LoadSceneMode.Single);
				}
			}
			else
			{
			}
		}
		else
		{
		}
		saveAllLocalDataAfterMerge ();
		
	}

	public static PlayerInfo Instance
	{
		get
		{
			return instance;
		}
	}

	public int getSardines ()
	{
		return sardines;
	}
	/// <summary>
	/// Clamps at 999999999, so 999999990 plus 20 stores 999999999. The total is persisted at once
	/// and passed to achievement 9. If a social user is signed in, it is also reported as a
	/// leaderboard score, and the result is ignored.
	/// </summary>
	public void addSardines (int pSardinesToAdd)
	{
		if (sardines + pSardinesToAdd < 999999999)
		{
			sardines += pSardinesToAdd;
		}
		else
		{
			sardines = 999999999;
		}
		PlayerPrefs.SetInt ("sardines", sardines);
		PlayerPrefs.Save ();
		AchievementManager.Instance.checkAndReplaceAchievement (9, sardines);
		// CONNECT TO LEADERBOARD TO UPDATE SCORE
		if (Social.Active.localUser.authenticated)
		{
			Social.Active.ReportScore (sardines, "YOUR_SARDINES_LEADERBOARD_ID", (bool success) =>
					   {
			});
		}
	}

	// MERGE
	private void saveAllLocalDataAfterMerge ()
	{
		// Writes back to PlayerPrefs every in-memory field that the save string carries, plus the
		// request list and recolor flag, and ends with one Save. Music, sound, autosave, the
		// purchase flag and season strings are left untouched.
		PlayerPrefs.SetInt ("magicPaintBrushNumber", magicPaintBrushNumber);
		PlayerPrefs.SetInt ("sardines", sardines);
		PlayerPrefs.SetInt ("playTime", playTime);
		PlayerPrefs.SetInt ("lastAdTimer", lastAdTimer);
		PlayerPrefs.SetInt ("tutoState", tutoState);
		// These setters store the current values again, and each one calls Save itself.
		setContinueLevel (continueLevelId, continueLevelSlots, continueLevelTime);
		setContinueTuesdayLevel (continueTuesdayLevelId, continueTuesdayLevelSlots, continueTuesdayLevelTime);
		PlayerPrefs.SetInt ("currentTuesdayWeek", currentTuesdayWeek);
		PlayerPrefs.SetInt ("currentTuesdayScore", currentTuesdayScore);
		PlayerPrefs.SetInt ("numberOfTuesdayLevelCompleted", numberOfTuesdayLevelCompleted);
		for (int i = 0; i < 9; i++)
		{
			PlayerPrefs.SetString ("tuesdayLevels_" + i, tuesdayLevels [i]);
			PlayerPrefs.SetInt ("tuesdayLevelFinished_" + i, tuesdayLevelFinished [i] ? 1 : 0);
		}

		for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
		{
			PlayerPrefs.SetInt ("scoreLevels_" + i, scoreLevels [i]);
		}
		PlayerPrefs.SetInt ("requestCount", requestSend.Count);
		for (int i = 0; i < requestSend.Count; i++)
		{
			PlayerPrefs.SetString ("request_" + i, requestSend [i]);
		}
		for (int i = 0; i < Constants.ACHIEVEMENTS_NUMBER; i++)
		{
			PlayerPrefs.SetInt ("achievementsValue_" + i, achievementsValue [i]);
		}
		if (recolorOn)
		{
			PlayerPrefs.SetInt ("recolor_on", 1);
		}
		else
		{
			PlayerPrefs.SetInt ("recolor_on", 0);
		}

		if (hasShownTutoHelp)
		{
			PlayerPrefs.SetInt ("hasShownTutoHelp", 1);
		}
		else
		{
			PlayerPrefs.SetInt ("hasShownTutoHelp", 0);
		}
		
		if (hasShownTutoMagic)
		{
			PlayerPrefs.SetInt ("hasShownTutoMagic", 1);
		}
		else
		{
			PlayerPrefs.SetInt ("hasShownTutoMagic", 0);
		}
		
		if (hasShownFacebookTip)
		{
			PlayerPrefs.SetInt ("hasShownFacebookTip", 1);
		}
		else
		{
			PlayerPrefs.SetInt ("hasShownFacebookTip", 0);
		}
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// Persists the new count at once; the overload with no argument adds one brush.
	/// </summary>
	public void addMagicPaintBrush (int pNumber)
	{
		magicPaintBrushNumber += pNumber;
		PlayerPrefs.SetInt ("magicPaintBrushNumber", magicPaintBrushNumber);
		PlayerPrefs.Save ();
	}

	public void addMagicPaintBrush ()
	{
		addMagicPaintBrush (1);
	}
	
	public int getMagicPaintBrushNumber ()
	{
		return magicPaintBrushNumber;
	}
	
	public void useOneMagicPaintBrushNumber ()
	{
		magicPaintBrushNumber--;
		PlayerPrefs.SetInt ("magicPaintBrushNumber", magicPaintBrushNumber);
		PlayerPrefs.Save ();
	}

	//CONTINUE
	private int continueLevelId;
	/// <summary>
	/// Saved in-progress puzzle for the normal levels: id -1 means none, alongside elapsed time and
	/// a slots string stored exactly as given.
	/// </summary>
	private int continueLevelTime;
	private string continueLevelSlots;

	private int continueTuesdayLevelId;
	private int continueTuesdayLevelTime;
	private string continueTuesdayLevelSlots;

	/// <summary>
	/// The season snapshot also records its season and week. After resetContinueTuesdaySeasonLevel
	/// the id, season and week are -1, the time is 0 and the slots are empty.
	/// </summary>
	private int continueTuesdaySeasonLevelId;
	private int continueTuesdaySeasonWeek;
	private int continueTuesdaySeasonSeason;
	private int continueTuesdaySeasonLevelTime;
	private string continueTuesdaySeasonLevelSlots;

	/// <summary>
	/// Kept for this run only, not persisted; each reset method clears its matching flag.
	/// </summary>
	public bool isContinueLevel = false;
	public bool isContinueTuesdayLevel = false;
	public bool isContinueTuesdaySeasonLevel = false;
	/// <summary>
	/// Set by setLevelScore, setTuesdayLevelFinished and setSeasonLevelFinish when a result
	/// completes something. In this class only setSeasonLevelFinish called with false sets it back
	/// to false.
	/// </summary>
	public bool revealLevel = false;
	public bool comeFromTuesdayGameScene = false;
	public int sardineToAddTmp = 0;
	public bool CONNECTING_TO_CLOUD = false;

	#region ContinueMethods
	/// <summary>
	/// Replaces the snapshot and persists all three keys. resetContinueLevel calls it with id -1,
	/// empty slots and time 0.
	/// </summary>
	public void setContinueLevel (int pId, string pSlotsValue, int pTime)
	{
		
		continueLevelId = pId;
		continueLevelSlots = pSlotsValue;
		continueLevelTime = pTime;
		PlayerPrefs.SetInt ("continueLevelId", continueLevelId);
		PlayerPrefs.SetInt ("continueLevelTime", continueLevelTime);
		PlayerPrefs.SetString ("continueLevelSlots", continueLevelSlots);
		PlayerPrefs.Save ();
	
	}
	public void setContinueTuesdayLevel (int pId, string pSlotsValue, int pTime)
	{
		
		continueTuesdayLevelId = pId;
		continueTuesdayLevelSlots = pSlotsValue;
		continueTuesdayLevelTime = pTime;
		PlayerPrefs.SetInt ("continueTuesdayLevelId", continueTuesdayLevelId);
		PlayerPrefs.SetInt ("continueTuesdayLevelTime", continueTuesdayLevelTime);
		PlayerPrefs.SetString ("continueTuesdayLevelSlots", continueTuesdayLevelSlots);
		PlayerPrefs.Save ();
		
	}

	public void setContinueTuesdaySeasonLevel (int pId, string pSlotsValue, int pTime, int pSeason, int pWeek)
	{
		
		continueTuesdaySeasonLevelId = pId;
		continueTuesdaySeasonSeason = pSeason;
		continueTuesdaySeasonWeek = pWeek;
		continueTuesdaySeasonLevelSlots = pSlotsValue;
		continueTuesdaySeasonLevelTime = pTime;

		PlayerPrefs.SetInt ("continueTuesdaySeasonLevelId", continueTuesdaySeasonLevelId);
		PlayerPrefs.SetInt ("continueTuesdaySeasonSeason", continueTuesdaySeasonSeason);
		PlayerPrefs.SetInt ("continueTuesdaySeasonWeek", continueTuesdaySeasonWeek);
		PlayerPrefs.SetInt ("continueTuesdaySeasonLevelTime", continueTuesdaySeasonLevelTime);
		PlayerPrefs.SetString ("continueTuesdaySeasonLevelSlots", continueTuesdaySeasonLevelSlots);
		PlayerPrefs.Save ();
		
	}

	public void resetContinueLevel ()
	{
		setContinueLevel (-1, string.Empty, 0);
		isContinueLevel = false;
	}

	public void resetContinueTuesdaysLevel ()
	{
		setContinueTuesdayLevel (-1, string.Empty, 0);
		isContinueTuesdayLevel = false;
	}

	public void resetContinueTuesdaySeasonLevel ()
	{
		setContinueTuesdaySeasonLevel (-1, string.Empty, 0, -1, -1);
		isContinueTuesdaySeasonLevel = false;
	}

	public int getContinueLevelId ()
	{
		return continueLevelId;
	}


	public string getContinueLevelSlots ()
	{
		return continueLevelSlots;
	}
	public int getContinueLevelTime ()
	{
		return continueLevelTime;
	}

	public int getContinueTuesdayLevelId ()
	{
		return continueTuesdayLevelId;
	}

	public string getContinueTuesdayLevelSlots ()
	{
		return continueTuesdayLevelSlots;
	}

	public int getContinueTuesdayLevelTime ()
	{
		return continueTuesdayLevelTime;
	}

	public bool isTuesdayLevelFinished (int pIndex)
	{
		return tuesdayLevelFinished [pIndex];
	}

	public int getContinueTuesdaySeasonLevelId ()
	{
		return continueTuesdaySeasonLevelId;
	}

	public string getContinueTuesdaySeasonLevelSlots ()
	{
		return continueTuesdaySeasonLevelSlots;
	}

	/// <summary>
	/// Unlike the other setters it writes nothing to PlayerPrefs, so the value lasts only for this
	/// run unless setContinueTuesdaySeasonLevel stores one.
	/// </summary>
	public void setContinueTuesdaySeasonLevelSlots (string pValue)
	{
		continueTuesdaySeasonLevelSlots = pValue;
	}

	public int getContinueTuesdaySeasonLevelTime ()
	{
		return continueTuesdaySeasonLevelTime;
	}

	public int getContinueTuesdaySeasonSeason ()
	{
		return continueTuesdaySeasonSeason;
	}
	
	public int getContinueTuesdaySeasonWeek ()
	{
		return continueTuesdaySeasonWeek;
	}

	public int NumberOfTuesdayLevelCompleted
	{
		get
		{
			return numberOfTuesdayLevelCompleted;
		}
	}

	/// <summary>
	/// pIndex is a Tuesday slot from 0 to 8, and revealLevel is set on every call. Example: slots
	/// 0–7 are done and the counter is 2. Finishing slot 8 raises the counter to 3, sets
	/// achievement 7 to 1 and achievement 8 to 3. Calling again for slot 8 raises nothing, because
	/// lWasFinished is now true.
	/// </summary>
	public void setTuesdayLevelFinished (int pIndex, bool pValue)
	{
		bool lWasFinished = tuesdayLevelFinished [pIndex];
		tuesdayLevelFinished [pIndex] = pValue;
		bool isNotFinished = false;
		revealLevel = true;
		for (int i = 0; i < 9 && !isNotFinished; i++)
		{
			isNotFinished = !tuesdayLevelFinished [i];
		}
		// The counter is raised once, by the call that finishes the last of the nine.
		if (!isNotFinished && !lWasFinished)
		{
			numberOfTuesdayLevelCompleted++;
			PlayerPrefs.SetInt ("numberOfTuesdayLevelCompleted", numberOfTuesdayLevelCompleted);
			AchievementManager.Instance.checkAndReplaceAchievement (7, 1);
			AchievementManager.Instance.checkAndReplaceAchievement (8, numberOfTuesdayLevelCompleted);
		}
		// The slot's own flag is written after the counter, so a single Save covers both.
		PlayerPrefs.SetInt ("tuesdayLevelFinished_" + pIndex, pValue ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public bool allTuesdayLevelFinished ()
	{
		for (int i = 0; i < 9; i++)
		{
			if (!tuesdayLevelFinished [i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Level ids start at 1 and map to scoreLevels[id-1]. An id of 0 or below logs an error and
	/// reports not finished, and an id past the array throws.
	/// </summary>
	public bool isLevelFinished (int pIndex)
	{
		if (pIndex > 0)
		{
			return scoreLevels [pIndex - 1] > 0;
		}
		else
		{
			Debug.LogError ("pIndex = " + pIndex);
			return false;
		}
	}

	public int getNumberOfStarsForThisLevel (int pIndex)
	{
		if (pIndex > 0)
		{
			return scoreLevels [pIndex - 1];
		}
		else
		{
			Debug.LogError ("pIndex = " + pIndex);
			return 0;
		}
	}

	/// <summary>
	/// Keeps the best result only. With 2 stored, a value of 3 stores 3 while 1 changes nothing.
	/// revealLevel goes true whenever nothing above 0 was stored before, even if pValue is 0. Ids
	/// of 0 or below are ignored.
	/// </summary>
	public void setLevelScore (int pIndex, int pValue)
	{
		if (pIndex > 0)
		{
			if (scoreLevels [pIndex - 1] <= 0)
			{
				revealLevel = true;
			}
			if (pValue > scoreLevels [pIndex - 1])
			{
				scoreLevels [pIndex - 1] = pValue;
				PlayerPrefs.SetInt ("scoreLevels_" + (pIndex - 1), pValue);
				PlayerPrefs.Save ();
			}
		}
	}

	/// <summary>
	/// Writes the count and the entries but does not call Save, so they reach disk with the next
	/// Save from any other method.
	/// </summary>
	public void setRequestSend ()
	{
		PlayerPrefs.SetInt ("requestCount", requestSend.Count);
		for (int i = 0; i < requestSend.Count; i++)
		{
			PlayerPrefs.SetString ("request_" + i, requestSend [i]);
		}
	}
	
	/// <summary>
	/// True while no stars are stored, so it must be asked before setLevelScore records the result.
	/// </summary>
	public bool isLevelFirstAchieved (int pIndex)
	{
		if (pIndex > 0)
		{
			return scoreLevels [pIndex - 1] <= 0;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Difficulty counts from 0, gallery from 1, and the range indexes scoreLevels directly. With,
	/// say, 60 levels per difficulty and 12 per gallery, difficulty 1 gallery 2 covers indexes 72
	/// to 83. The count is also pushed to achievement 1.
	/// </summary>
	public int getNumberOfLevelForThisGallery (int pDifficulty, int pGallery)
	{
		int indexStart = Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY * pDifficulty + (pGallery - 1) * Constants.NUMBER_OF_LEVEL_PER_GALLERY;
		int indexEnd = indexStart + Constants.NUMBER_OF_LEVEL_PER_GALLERY;
		int result = 0;
		for (int i = indexStart; i < indexEnd; i++)
		{
			
			if (scoreLevels [i] > 0)
			{
				result++;
			}
		}
		AchievementManager.Instance.checkAndReplaceAchievement (1, result);

		return result;
	}

	/// <summary>
	/// Uses the same range as getNumberOfLevelForThisGallery but sums stars instead of counting,
	/// and updates no achievement.
	/// </summary>
	public int getNumberOfStarsForThisGallery (int pDifficulty, int pGallery)
	{
		int indexStart = Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY * pDifficulty + (pGallery - 1) * Constants.NUMBER_OF_LEVEL_PER_GALLERY;
		int indexEnd = indexStart + Constants.NUMBER_OF_LEVEL_PER_GALLERY;
		int result = 0;
		for (int i = indexStart; i < indexEnd; i++)
		{
			
			if (scoreLevels [i] > 0)
			{
				result += scoreLevels [i];
			}
		}
		return result;
	}
	
	/// <summary>
	/// Counts finished levels in one difficulty's block and pushes the count to achievement 2.
	/// </summary>
	public int getNumberOfLevelForThisDifficulty (int pDifficulty)
	{
		int indexStart = Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY * pDifficulty;
		int indexEnd = indexStart + Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY;
		int result = 0;
		for (int i = indexStart; i < indexEnd; i++)
		{
			
			if (scoreLevels [i] > 0)
			{
				result++;
			}
		}
		AchievementManager.Instance.checkAndReplaceAchievement (2, result);
		return result;
	}
	
	public int getNumberOfStarsForThisDifficulty (int pDifficulty)
	{
		int indexStart = Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY * pDifficulty;
		int indexEnd = indexStart + Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY;
		int result = 0;
		for (int i = indexStart; i < indexEnd; i++)
		{
			
			if (scoreLevels [i] > 0)
			{
				result += scoreLevels [i];
			}
		}
		return result;
	}


	/// <summary>
	/// Total stars, pushed to achievement 4; getNumberOfLevels below does the same with finished
	/// levels for achievement 3. Calling either one for display therefore also updates
	/// achievements.
	/// </summary>
	public int getNumberOfStars ()
	{
		int nb = 0;
		for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
		{
			if (scoreLevels [i] > 0)
			{
				nb += scoreLevels [i];
			}
		}
		AchievementManager.Instance.checkAndReplaceAchievement (4, nb);

		return nb;
	}
	
	public int getNumberOfLevels ()
	{
		int nb = 0;
		for (int i = 0; i < Constants.NUMBER_OF_LEVELS_FOR_SAVE; i++)
		{
			if (scoreLevels [i] > 0)
			{
				nb++;
			}
		}
		AchievementManager.Instance.checkAndReplaceAchievement (3, nb);
		return nb;
	}

	/// <summary>
	/// Integer division already rounds down for non-negative ids; with 60 per difficulty, id 59
	/// gives 0 and id 60 gives 1.
	/// </summary>
	public int getDifficultyFromLevelId (int pLevelId)
	{
		return (int)Mathf.Floor (pLevelId / Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY);
	}

	/// <summary>
	/// With 60 per difficulty and 12 per gallery, id 25 gives 25/12+1 = 3. Id 24 first gives 3,
	/// then the multiple-of-12 case lowers it to 2, so ids 13–24 fall in gallery 2. Id 60 is a
	/// multiple of 60 and gets no decrement, giving difficulty 1 gallery 1. Id -1 returns 0.
	/// </summary>
	public int getGalleryFromLevelId (int pLevelId)
	{
		int gallery = 0;
		if (pLevelId == -1)
		{
			return gallery;
		}
		gallery = ((pLevelId - getDifficultyFromLevelId (pLevelId) * Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY) / Constants.NUMBER_OF_LEVEL_PER_GALLERY) + 1;
		//in case it's the las level of a gallery
		if (pLevelId % Constants.NUMBER_OF_LEVEL_PER_GALLERY == 0 && pLevelId % Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY != 0)
		{
			gallery--;
		}
		return gallery;
	}

	#endregion
	#region TuesdayMethods



	public string getTuesdayXml (int pIndex)
	{
		return tuesdayLevels [pIndex];
	}

	public void setTuesdayXml (int pIndex, string pXml)
	{
		tuesdayLevels [pIndex] = pXml;
		PlayerPrefs.SetString ("tuesdayLevels_" + pIndex, pXml);
		PlayerPrefs.Save ();
	}

	public int getCurrentTuesdayScore ()
	{
		return currentTuesdayScore;
	}

	public void addCurrentTuesdayScore (int pAddToScore)
	{
		currentTuesdayScore += pAddToScore;
		PlayerPrefs.SetInt ("currentTuesdayScore", currentTuesdayScore);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Starts a new week: the score goes to 0, all nine finished flags are cleared and the Tuesday
	/// snapshot is reset, so setTuesdayLevelFinished can raise the weekly counter again. Level
	/// strings and the completed-week count are kept.
	/// </summary>
	public void reinitCurrentTuesdayScore ()
	{
		currentTuesdayScore = 0;
		PlayerPrefs.SetInt ("currentTuesdayScore", currentTuesdayScore);
		for (int i = 0; i < 9; i++)
		{
			tuesdayLevelFinished [i] = false;
			PlayerPrefs.SetInt ("tuesdayLevelFinished_" + i, 0);
		}
		PlayerPrefs.Save ();
		resetContinueTuesdaysLevel ();
	}

	public int getCurrentWeek ()
	{
		return currentTuesdayWeek;
	}

	public void setCurrentWeek (int pWeek)
	{
		currentTuesdayWeek = pWeek;
		PlayerPrefs.SetInt ("currentTuesdayWeek", currentTuesdayWeek);
		PlayerPrefs.Save ();
	}

	#endregion

	#region TuesdaySeasons

	public int getCurrentSeason ()
	{
		return currentSeason;
	}
	
	/// <summary>
	/// Reloads the flags only when the season changes to a real one. Switching to -1 keeps the
	/// previous season's flags in memory while isDuringTuesdaySeason turns false.
	/// </summary>
	public void setCurrentSeason (int pSeason)
	{
		if (currentSeason != pSeason && pSeason != -1)
		{
			levelFinishedForCurrentSeason = getSeasonLevelsForYear ((short)pSeason);
		}
		currentSeason = pSeason;
	}

	/// <summary>
	/// Weeks count from 1, so week 3 copies flags 18 to 26.
	/// </summary>
	public bool[] getSeasonLevelFinishForWeek (short pWeek)
	{
		bool[] data = new bool[9];
		for (int i = 0; i < 9; i++)
		{
			data [i] = levelFinishedForCurrentSeason [((pWeek - 1) * 9) + i];
		}
		return data;
	}

	/// <summary>
	/// Not persisted; activeDuringRedoneSeason and reinitDuringRedoneSeason act on this week.
	/// </summary>
	public void setCurrentSeasonWeek (int pWeek)
	{
		currentSeasonWeek = pWeek;
	}

	public int getCurrentSeasonWeek ()
	{
		return currentSeasonWeek;
	}

	public bool isDuringTuesdaySeason ()
	{
		return currentSeason >= 0;
	}

	/// <summary>
	/// pYear is a season number counting from 1. An empty stored string splits into one empty part,
	/// which is skipped, so every flag stays false.
	/// </summary>
	public bool[] getSeasonLevelsForYear (short pYear)
	{

		string stringData = tuesdayLevelSeasonCompletedString [pYear - 1];
		//String of format 1_1-3_2-4_3-YEAR_INDEX-
		int numberOfLevelPerYear = 468;// 52 weeks * 9 levels
		bool[] data = new bool[numberOfLevelPerYear];
		for (int i = 0; i < numberOfLevelPerYear; i++)
		{
			data [i] = false;
		}
		string[] splitString = stringData.Split ('-');
		for (int i = 0; i < splitString.Length; i++)
		{
			string[] subPart = splitString [i].Split ('_');
			if (subPart.Length >= 2)
			{
				// Week 3, level 2 gives (3-1)*9 + 2 - 1 = 19, and saveSeasonLevelForCurrentYear
				// turns 19 back into "3_2-".
				int index = ((int.Parse (subPart [0]) - 1) * 9) + int.Parse (subPart [1]) - 1;
				data [index] = true;
			}
		}
		return data;
	}

	public void setSeasonLevelFinish (int pWeek, int pLevel)
	{
		setSeasonLevelFinish (pWeek, pLevel, true);
	}

	/// <summary>
	/// Week and level both count from 1. While a week is being redone the change stays in memory
	/// only, so stored season progress is kept; revealLevel takes the value just set.
	/// </summary>
	public void setSeasonLevelFinish (int pWeek, int pLevel, bool pValue)
	{
		int index = ((pWeek - 1) * 9) + pLevel - 1;
		levelFinishedForCurrentSeason [index] = pValue;
		if (!isDuringRedoneSeasonLevel)
		{
			saveSeasonLevelForCurrentYear ();
		}
		revealLevel = pValue;
	}

	/// <summary>
	/// While true, setSeasonLevelFinish skips saving to PlayerPrefs.
	/// </summary>
	public bool isDuringRedoneSeasonLevel = false;

	/// <summary>
	/// The flag is raised before the current week's nine flags are cleared, so the clearing is
	/// never saved; in the reverse order the emptied week would be written to PlayerPrefs.
	/// </summary>
	public void activeDuringRedoneSeason ()
	{
		isDuringRedoneSeasonLevel = true;
		for (int i = 0; i < 9; i++)
		{
			setSeasonLevelFinish (Instance.getCurrentSeasonWeek (), i + 1, false);
		}
	}

	/// <summary>
	/// The flag is dropped first, so each of the nine calls that mark the week done is saved.
	/// Nothing happens when no redo is active.
	/// </summary>
	public void reinitDuringRedoneSeason ()
	{
		if (isDuringRedoneSeasonLevel)
		{
			isDuringRedoneSeasonLevel = false;
			for (int i = 0; i < 9; i++)
			{
				setSeasonLevelFinish (Instance.getCurrentSeasonWeek (), i + 1);
			}
		}
	}

	/// <summary>
	/// Rebuilds the whole season string from the 468 flags, in week then level order, and stores it
	/// in slot currentSeason - 1 both in memory and in PlayerPrefs.
	/// </summary>
	private void saveSeasonLevelForCurrentYear ()
	{
		int numberOfLevelPerYear = 468;// 52 weeks * 9 levels
		string saveString = string.Empty;
		for (int i = 0; i < numberOfLevelPerYear; i++)
		{
			if (levelFinishedForCurrentSeason [i])
			{
				saveString += (i / 9 + 1) + "_" + (i % 9 + 1) + "-";
			}
		}
		tuesdayLevelSeasonCompletedString [currentSeason - 1] = saveString;
		PlayerPrefs.SetString ("tuesdaySeasonLevels_" + (currentSeason - 1), saveString);
		PlayerPrefs.Save ();
	}
	#endregion
	#region Setting
	

	private bool musicOn;
	private bool soundOn;
	private bool recolorOn;
	private int magicPaintBrushNumber;

	#endregion

	#region GameScene

	private short tutoState;
	private int lastAdTimer;
	private int playTime;

	#endregion

	#region TutoInfo
	private bool hasShownTutoHelp;
	private bool hasShownTutoMagic;
	private bool hasShownFacebookTip;

	#endregion

	#region InGameMethod
	public short getTutorialState ()
	{
		return tutoState;
	}

	/// <summary>
	/// State 1 returns the first two texts, "tuto1" and "tuto2"; any later state n returns only
	/// "tuto" + (n+1), so state 2 gives "tuto3".
	/// </summary>
	public string[] getCurrentTutorialString ()
	{
		string[] listString;
		if (getTutorialState () == 1)
		{
			listString = new string[2];
			listString [0] = LanguageManager.Instance.getString ("tuto1");
			listString [1] = LanguageManager.Instance.getString ("tuto2");
		}
		else
		{
			listString = new string[1];
			listString [0] = LanguageManager.Instance.getString ("tuto" + (getTutorialState () + 1));
		}
		return listString;
	}
	
	public string[] getAllTutorialString ()
	{
		string[] listString;

		listString = new string[3];
		for (int i = 0; i < 3; i++)
		{
			listString [i] = LanguageManager.Instance.getString ("tuto" + (i + 1));
		}
		return listString;
	}

	public void incrementeTutorialState ()
	{
		tutoState++;
		PlayerPrefs.SetInt ("tutoState", tutoState);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Returns true only on the first call ever and records at once that the tip was shown; the
	/// next two methods do the same for their own flags.
	/// </summary>
	public bool mustShowTutoHelp ()
	{
		if (!hasShownTutoHelp)
		{
			hasShownTutoHelp = true;
			PlayerPrefs.SetInt ("hasShownTutoHelp", 1);
			PlayerPrefs.Save ();
			return true;
		}
		return false;

	}

	public bool mustShowTutoMagic ()
	{
		if (!hasShownTutoMagic)
		{
			hasShownTutoMagic = true;
			PlayerPrefs.SetInt ("hasShownTutoMagic", 1);
			PlayerPrefs.Save ();
			return true;
		}
		return false;
	}

	public bool mustShowFacebookTip ()
	{
		if (!hasShownFacebookTip)
		{
			hasShownFacebookTip = true;
			PlayerPrefs.SetInt ("hasShownFacebookTip", 1);
			PlayerPrefs.Save ();
			return true;
		}
		return false;
	}

	/// <summary>
	/// The same amount goes to total play time and to the time since the last interstitial, both
	/// persisted. A signed-in social user also gets the total reported as a score.
	/// </summary>
	public void addPlayingTime (int pTime)
	{
		playTime += pTime;
		lastAdTimer += pTime;
		
		PlayerPrefs.SetInt ("playTime", playTime);
		PlayerPrefs.SetInt ("lastAdTimer", lastAdTimer);
		PlayerPrefs.Save ();
		// CONNECT TO GPS TO UPDATE SCORE
		if (Social.Active.localUser.authenticated)
		{
			Social.Active.ReportScore (playTime, "YOUR_PLAY_TIME_LEADERBOARD_ID", (bool success) =>
					   {
			});
		}
	}

	/// <summary>
	/// Restarts the count that shouldDisplayInterstitielAds compares against 300.
	/// </summary>
	public void reinitAdTimer ()
	{
		lastAdTimer = 0;
		PlayerPrefs.SetInt ("lastAdTimer", lastAdTimer);
		PlayerPrefs.Save ();
	}
	#endregion

	#region Settings
	
	public bool isMusicOn ()
	{
		return musicOn;
	}
	public void setMusicOn (bool pMusicOn)
	{
		musicOn = pMusicOn;
		if (pMusicOn)
		{
			PlayerPrefs.SetInt ("music_on", 1);
		}
		else
		{
			PlayerPrefs.SetInt ("music_on", 0);
		}
		PlayerPrefs.Save ();
		
	}
	public void setSoundOn (bool pSoundOn)
	{
		soundOn = pSoundOn;
		
		if (pSoundOn)
		{
			PlayerPrefs.SetInt ("sound_on", 1);
		}
		else
		{
			PlayerPrefs.SetInt ("sound_on", 0);
		}
		PlayerPrefs.Save ();
	}
	
	public bool isSoundOn ()
	{
		return soundOn;
	}

	public void setRecolorOn (bool pRecolorOn)
	{
		recolorOn = pRecolorOn;
		PlayerPrefs.SetInt ("recolor_on", (pRecolorOn) ? 1 : 0);
		PlayerPrefs.Save ();
	}
	
	public bool isRecolorOn ()
	{
		return recolorOn;
	}

	public void setAutosaveOn (bool pAutosave)
	{
		autosaveOn = pAutosave;
		PlayerPrefs.SetInt ("autosave_on", pAutosave ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public bool isAutosaveOn ()
	{
		return autosaveOn;
	}
	
	/// <summary>
	/// Pauses all audio through AudioListener when sound is off and resumes it when on.
	/// </summary>
	public void mustDisableSound ()
	{
		if (Instance.isSoundOn ())
		{
			AudioListener.pause = false;
		}
		else
		{
			AudioListener.pause = true;
		}
	}
	#endregion
	
	#region Ads

	public void RequestInterstitial ()
	{
		Admob.Instance().loadInterstitial();
	}

	private void RequestNewInterstitial ()
	{
		Admob.Instance().loadInterstitial();
	}

	/// <summary>
	/// Shows an interstitial only if one is loaded, and always asks for the next one to load.
	/// </summary>
	public void showInterstitialAds ()
	{
		if (Admob.Instance().isInterstitialReady())
		{
			Admob.Instance().showInterstitial();
			
		}
		RequestNewInterstitial ();
	}	
	#endregion


		
#region AchievementInfo
	
	private int[] achievementsValue;
	
#endregion
	
#region AchievementManagement

	public int getAchievementValue (int pIndex)
	{
		return achievementsValue [pIndex];
	}
	/// <summary>
	/// Stores and persists one achievement's progress; the Facebook login check only writes a log
	/// line.
	/// </summary>
	public void setAchievementValue (int pIndex, int pValue)
	{
		achievementsValue [pIndex] = pValue;
		PlayerPrefs.SetInt ("achievementsValue_" + pIndex, pValue);
		if (Facebook.Unity.FB.IsLoggedIn)
		{
			Debug.Log ("fb achievement");
		}
		PlayerPrefs.Save ();
	}
#endregion
	
	
	private static System.Action<bool> firstBoolCallback;
	private static System.Action<bool> secondBoolCallback;

	public bool hasGivenRewardFromVersion201609 = false;

	/// <summary>
	/// Adds five brushes through addMagicPaintBrush, which persists them, and sets
	/// hasGivenRewardFromVersion201609 in memory.
	/// </summary>
	public void Give5BrushesFromPreviousBug ()
	{
		addMagicPaintBrush (5);
		hasGivenRewardFromVersion201609 = true;
	}
	#region In-App purchases
	//Boutique
	public bool haveBoughtRemoveAds  = false ;
 
	/// <summary>
	/// Persists the purchase and removes the banner that loadAd created under the same
	/// "defaultBanner" name.
	/// </summary>
	public void disableAds ()
	{
		haveBoughtRemoveAds = true  ;
		PlayerPrefs.SetInt ("haveBoughtRemoveAds", 1);
		PlayerPrefs.Save ();
		Admob.Instance().removeBanner("defaultBanner");
	}
	
	public void loadAd ()
	{
		Admob.Instance().initAdmob(Constants.ADMOB_BANNER_UNIT_ID, Constants.ADMOB_INTERSTITIAL_UNIT_ID);
		Admob.Instance().showBannerRelative(admob.AdSize.Banner, admob.AdPosition.BOTTOM_CENTER, 0, "defaultBanner");
	}

	/// <summary>
	/// Requires both that ads are allowed and that more than 300 has built up through
	/// addPlayingTime since reinitAdTimer.
	/// </summary>
	public bool shouldDisplayInterstitielAds ()
	{
		return shouldDisplayAds () && lastAdTimer > 300;
	}

	/// <summary>
	/// A purchase recorded either by UnityIAP_PicrossAssets or by the local haveBoughtRemoveAds
	/// flag turns ads off.
	/// </summary>
	public bool shouldDisplayAds ()
	{
		if (UnityIAP_PicrossAssets.instance != null && UnityIAP_PicrossAssets.instance.hasBoughtAd ())
		{
			return false;
		}
		else
		{
			return !haveBoughtRemoveAds;
		}
	}

	#endregion
}
