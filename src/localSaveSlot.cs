/*
 * Labels a local save slot Now, in French for fr-FR, and shows the player's current sardine count.
 */
using UnityEngine;

public class localSaveSlot : MonoBehaviour {

	public exSpriteFont saveDate;
	public exSpriteFont saveScore;

	public localSaveSlot()
	{

	}

	void Start()
	{
		if (SplashScene.CultureInfo_id == "fr-FR")
		{
			saveDate.text = "Maintenant";
		}
		else
		{
			saveDate.text = "Now";
			}
		saveScore.text = PlayerInfo.Instance.getSardines().ToString();
	}

	void Update()
	{
		
	}
}
