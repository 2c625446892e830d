using UnityEngine;

/// <summary>
/// The ten achievements: keeps the best value of each and reports the achieved ones to the signed-in
/// player.
/// </summary>
public class AchievementManager
{
	private static AchievementManager instance;
	private Achievements[] achievements;

	public static AchievementManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new AchievementManager();
			}
			return instance;
		}
	}

	private AchievementManager()
	{
		// 0 stars of a level, 1 levels of a gallery, 2 of a difficulty, 3 all levels, 4 all stars,
		// 5 fast big board, 6 big board without error, 7 a finished week, 8 finished weeks, 9 sardines
		achievements = new Achievements[] {
			new Achievements(0, Constants.NUMBER_OF_STARS_PER_LEVEL),
			new Achievements(1, Constants.NUMBER_OF_LEVEL_PER_GALLERY),
			new Achievements(2, Constants.NUMBER_OF_LEVEL_PER_GALLERY * Constants.NUMBER_OF_GALLERY_PER_DIFFICULTY),
			new Achievements(3, Constants.NUMBER_OF_LEVELS),
			new Achievements(4, Constants.NUMBER_OF_LEVELS * Constants.NUMBER_OF_STARS_PER_LEVEL),
			new Achievements(5, 1),
			new Achievements(6, 1),
			new Achievements(7, 1),
			new Achievements(8, 10),
			new Achievements(9, 100000)
		};
	}

	public void checkAndReplaceAchievement(int pId, int pValue)
	{
		Achievements lAchievement = achievements[pId];
		if (pValue > lAchievement.currentValue)
		{
			bool lWasAchieved = lAchievement.isAchieved();
			lAchievement.currentValue = pValue;
			PlayerInfo.Instance.setAchievementValue(pId, pValue);
			if (!lWasAchieved && lAchievement.isAchieved())
			{
				report(lAchievement);
			}
		}
	}

	public void ReportAllAchievement()
	{
		foreach (Achievements lAchievement in achievements)
		{
			if (lAchievement.isAchieved())
			{
				report(lAchievement);
			}
		}
	}

	private void report(Achievements pAchievement)
	{
		if (Social.localUser.authenticated)
		{
			Social.ReportProgress("YOUR_ACHIEVEMENT_ID_" + pAchievement.getId(), 100.0, (bool success) => {
			});
		}
	}
}
