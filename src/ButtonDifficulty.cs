/*
 * Difficulty selector button that, on Start, fills its optional star and painting labels with the
 * player's totals for difficultyId.
 */
using UnityEngine;

public class ButtonDifficulty : Button 
{
	public exSpriteFont starsTxt;

	public exSpriteFont paintingTxt;

	public int difficultyId;

	private void Start()
	{
		if (this.starsTxt != null)
		{
			this.starsTxt.text = PlayerInfo.Instance.getNumberOfStarsForThisDifficulty(this.difficultyId).ToString();
		}
		if (this.paintingTxt != null)
		{
			this.paintingTxt.text = PlayerInfo.Instance.getNumberOfLevelForThisDifficulty(this.difficultyId).ToString();
		}
	}
}
