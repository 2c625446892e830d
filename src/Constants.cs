/*
 * Static settings shared by the whole game: feature switches, level, gallery and difficulty
 * counts, colors, server endpoints, ad identifiers and timing tables. getTimeForStar2 and
 * getTimeForStar3 map a grid size to a time value, and getScore builds a score from a difficulty
 * base, a no-magic bonus and a speed bonus measured against the private getTimeForScore table.
 */
using UnityEngine;

public static class Constants {

	public static bool 	SOCIAL_SHARE_ACTIVE = true;
	public static bool  CLOUD_SAVE_ACTIVE = false;
	public static bool  DEBUG_ALL_LEVELS_VISIBLE = false;
	public static bool 	DEBUG_ALL_GALLERIES_UNLOCKED = false;
	
	public static short NUMBER_OF_GALLERY_PER_DIFFICULTY = 4;
	public static short NUMBER_OF_LEVEL_PER_GALLERY = 20;
	public static short NUMBER_OF_DIFFICULTY = 7;
	public static short NUMBER_OF_STARS_PER_LEVEL = 3;
	/// <summary>
	/// Static initializers run in textual order, so this product relies on the counts above being
	/// set first; moved above them, it would read zeros. With the current values it is 20 * 4 * 7 =
	/// 560.
	/// </summary>
	public static int NUMBER_OF_LEVELS = NUMBER_OF_LEVEL_PER_GALLERY * NUMBER_OF_GALLERY_PER_DIFFICULTY * NUMBER_OF_DIFFICULTY;	
	public static short NUMBER_OF_LEVEL_PER_DIFFICULTY = 100;
	/// <summary>
	/// A separate save total: 100 * 7 = 700, which is more than the 560 levels above.
	/// </summary>
	public static int NUMBER_OF_LEVELS_FOR_SAVE = NUMBER_OF_LEVEL_PER_DIFFICULTY * NUMBER_OF_DIFFICULTY;

	public static int ACHIEVEMENTS_NUMBER = 10;

	public static int NUMBER_OF_TUESDAY_SEASONS = 3;

	public static Color COLOR_OLD_SEASON = new Color(118/255f,96/255f,67/255f);

	public static string URL_TUESDAY = "https://games.example/picross/tuesdaycross.php";
	public static string URL_TUESDAY_BY_WEEK = "https://games.example/picross/tuesdaycrossbyweek.php";
	public static string URL_NEXT_TUESDAY = "https://games.example/nextTuesday.php";
	public static string URL_TUESDAY_GAMES_ANDROID = "https://games.example//games/getAndroidGames.php";
	public static string URL_TUESDAY_GAMES_IOS = "https://games.example/games/getIOSGames.php";
	public static string URL_TUESDAY_WEEK = "https://games.example/getTuesdayWeek.php";

	public static string GAME_NAME = "Hungry Cat Picross";
	

	private static short TIME_FOR_5X5_3 = 60;
	private static short TIME_FOR_10X5_3 = 120;
	private static short TIME_FOR_10X10_3 = 240;
	private static short TIME_FOR_15X10_3 = 360;
	
	private static short TIME_FOR_5X5_2 = 120;
	private static short TIME_FOR_10X5_2 = 180;
	private static short TIME_FOR_10X10_2 = 300;
	private static short TIME_FOR_15X10_2 = 600;
	
	
	public static Color[] DIFFICULTY_COLOR = {new Color(108/255f, 195/255f, 84/255f),new Color(77/255f, 172/255f, 220/255f),new Color(223/255f, 108/255f, 108/255f),new Color(161/255f, 105/255f, 184/255f),new Color(1.0f, 184/255f, 0.0f),new Color(203/255f, 138/255f, 202/255f),new Color(87/255f, 138/255f, 1.0f)};

	public static int sizeOfAFriendCell = 30;
	public static int nbOfEmptyCellsWhenScrollIsDown = 0;
	public static int nbmaxOfFriendInFriendlist = 50;

	public static string ADMOB_BANNER_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";
	public static string ADMOB_BANNER_UNIT_ID_IOS = "ca-app-pub-0000000000000000/0000000001";
	public static string ADMOB_INTERSTITIAL_UNIT_ID = "ca-app-pub-0000000000000000/0000000002";
	public static string ADMOB_INTERSTITIAL_UNIT_ID_IOS = "ca-app-pub-0000000000000000/0000000003";

	/// <summary>
	/// Only exact 5x5, 10x5 and 10x10 grids match; any other size, even 5x10 with rows and columns
	/// swapped, gets the 15x10 value, 600.
	/// </summary>
	public static short getTimeForStar2(int pLine, int pColumn) {
		if (pLine == 5 && pColumn == 5) {
			return Constants.TIME_FOR_5X5_2;
		} else if (pLine == 10 && pColumn == 5) {
			return Constants.TIME_FOR_10X5_2;
		} else if (pLine == 10 && pColumn == 10) {
			return Constants.TIME_FOR_10X10_2;
		} else {
			return Constants.TIME_FOR_15X10_2;
		}
	}
	
	/// <summary>
	/// Same matching with lower values, for example 60 instead of 120 for a 5x5 grid.
	/// </summary>
	public static short getTimeForStar3(int pLine, int pColumn) {
		if (pLine == 5 && pColumn == 5) {
			return Constants.TIME_FOR_5X5_3;
		} else if (pLine == 10 && pColumn == 5) {
			return Constants.TIME_FOR_10X5_3;
		} else if (pLine == 10 && pColumn == 10) {
			return Constants.TIME_FOR_10X10_3;
		} else {
			return Constants.TIME_FOR_15X10_3;
		}
	}

	/// <summary>
	/// A first clear earns a base of 100, 200 or 500, or 1000 for difficulty 3 and every other
	/// value. It adds 100 without magic and the time left under getTimeForScore. Example:
	/// difficulty 1, time 450, no magic gives 200 + 100 + (600 - 450) = 450. A replay earns only
	/// 50, 100, 200 or 300 and ignores time and magic.
	/// </summary>
	public static int getScore(int pDifficulty, bool pFirstTime, int pTime, bool pUseMagic) {
		int tempScore = 0;
		// Bonus pour gal
		if (pFirstTime) {
			switch (pDifficulty) {   
			case 0:
				tempScore += 100;
				break;
			case 1:
				tempScore += 200;
				break;
			case 2:
				tempScore += 500;
				break;
			case 3:
				tempScore += 1000;
				break;
			default:
				tempScore += 1000;
				break;	
			} 

			if (!pUseMagic) {
				tempScore += 100;
			}

			// Plus on passe rapidement plus on a de points
			int comparaison = Constants.getTimeForScore(pDifficulty) - pTime;
			// A time at or over the limit adds nothing, so the speed bonus is never negative.
			if (comparaison > 0) {
				tempScore += comparaison;
			}

		} else {
			switch (pDifficulty) {   
			case 0:
				tempScore += 50;
				break;
			case 1:
				tempScore += 100;
				break;
			case 2:
				tempScore += 200;
				break;
			case 3:
				tempScore += 300;
				break;
			default:
				tempScore += 300;
				break;	
			} 
		}
	
		return tempScore;
	}

	private static int getTimeForScore(int pDifficulty) {
		switch (pDifficulty) {   
		case 0:
			return 300;
		case 1:
			return 600;
		case 2:
			return 1200;
		case 3:
			return 2400;
		default:
			return 2400;
		} 
	}

}
