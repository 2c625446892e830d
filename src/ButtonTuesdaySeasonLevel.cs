/*
 * Level tile. init sets its id and sprite, and display shows one levelParts cover per unfinished
 * level. Awake hides all covers until display runs.
 */
using UnityEngine;

public class ButtonTuesdaySeasonLevel : MonoBehaviour 
{
	public int idLevel;

	public Transform[] levelParts;

	private void Awake()
	{
		for (int i = 0; i < this.levelParts.Length; i++)
		{
			this.levelParts[i].gameObject.SetActive(false);
		}
	}

	public void init(int pId, Sprite pSprite)
	{
		this.idLevel = pId;
		base.GetComponent<SpriteRenderer>().sprite = pSprite;
	}

	public void init(int pId, Sprite pSprite, bool[] pFinish)
	{
		this.init(pId, pSprite);
		this.display(pFinish);
	}

	public void display(bool[] pLevelsFinish)
	{
		for (int i = 0; i < this.levelParts.Length; i++)
		{
			// pLevelsFinish needs at least as many entries as levelParts. The debug flag hides
			// every cover.
			this.levelParts[i].gameObject.SetActive(!pLevelsFinish[i] && !Constants.DEBUG_ALL_LEVELS_VISIBLE);
		}
	}
}
