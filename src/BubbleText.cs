using UnityEngine;

/// <summary>
/// The cat's speech bubble: shows the texts one after the other, a tap shows the next, and it ends
/// after the last one or, with a duration above 0, after that time.
/// </summary>
public class BubbleText : MonoBehaviour
{
	public exSpriteFont textInBubble;

	private string[] texts;
	private int index;
	private float startTime;
	private float duration;

	public void init(string[] pTexts, float pDuration)
	{
		texts = pTexts;
		index = 0;
		startTime = Time.time;
		duration = pDuration;
		textInBubble.text = texts[0];
	}

	void Update()
	{
		if (texts == null)
		{
			return;
		}
		// The release that made the bubble is not a tap on it.
		if (Input.GetButtonUp("Fire1") && Time.time > startTime)
		{
			index++;
			if (index < texts.Length)
			{
				textInBubble.text = texts[index];
			}
			else
			{
				end();
			}
		}
		else if (duration > 0 && Time.time - startTime >= duration)
		{
			end();
		}
	}

	private void end()
	{
		texts = null;
		Destroy(gameObject);
		Game lGame = FindObjectOfType(typeof(Game)) as Game;
		if (lGame != null && !lGame.isGamOver())
		{
			lGame.resume();
		}
	}
}
