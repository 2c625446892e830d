/*
 * Start pops the button in from zero scale with an elastic tween delayed 0.1 s per difficulty
 * step, e.g. 0.2 s for difficulty 2.
 */
using UnityEngine;

public class ButtonRandomLevel : MonoBehaviour 
{
	public int difficulty;

	private void Start()
	{
		base.transform.localScale = new Vector3(0f, 0f, 1f);
		iTween.Stop(base.gameObject);
		iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.6f, "delay", difficulty * 0.1f, "easeType", "easeOutElastic"));
		// The button stays visible only once every level of this difficulty is finished.
		base.gameObject.SetActive(PlayerInfo.Instance.getNumberOfLevelForThisDifficulty(this.difficulty) >= Constants.NUMBER_OF_LEVEL_PER_GALLERY * Constants.NUMBER_OF_GALLERY_PER_DIFFICULTY);
	}

	public void displayTouchAnim()
	{
	}
}
