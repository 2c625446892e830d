using UnityEngine;
using System.Collections;

/// <summary>
/// Asks the server for the seconds left until the next weekly set, counts them down and shows the
/// time left in its font.
/// </summary>
public class TuesdayTimeLeft : MonoBehaviour
{
	private float secondsLeft = -1;
	private bool counting;
	private bool mustRecall;

	void Start()
	{
		StartCoroutine(getTimeLeft());
	}

	private IEnumerator getTimeLeft()
	{
		WWW lWww = new WWW(Constants.URL_NEXT_TUESDAY);
		yield return lWww;
		int lSeconds;
		if (lWww.error == null && int.TryParse(lWww.text.Trim(), out lSeconds) && lSeconds > 0)
		{
			secondsLeft = lSeconds;
			counting = true;
		}
	}

	void Update()
	{
		if (!counting)
		{
			return;
		}
		secondsLeft -= Time.deltaTime;
		if (secondsLeft <= 0)
		{
			secondsLeft = 0;
			counting = false;
			mustRecall = true;
		}
		int lSeconds = Mathf.CeilToInt(secondsLeft);
		int lDays = lSeconds / 86400;
		GetComponent<exSpriteFont>().text = (lDays > 0 ? lDays + LanguageManager.Instance.getString("day_short") + " " : string.Empty)
			+ (lSeconds % 86400 / 3600).ToString("00") + ":" + TextUtilsTQ.getStringTimer(lSeconds % 3600);
	}

	// Whole days left, -1 while the time is not known.
	public int getDayLeft()
	{
		return secondsLeft < 0 ? -1 : (int)(secondsLeft / 86400);
	}

	// True once, when the count reaches zero.
	public bool mustRecallTimer()
	{
		if (mustRecall)
		{
			mustRecall = false;
			return true;
		}
		return false;
	}
}
