/*
 * A number label drawn with an exSpriteFont. setText parses and stores the value, and
 * checkIsAGroup turns values above 100 into a grouped display with a group sprite. setCheck
 * animates the number away when it is checked (shrink and spin, then hide after 0.5 s) and back
 * when it is unchecked. It does nothing when the state is unchanged.
 */
using UnityEngine;

public class Number : MonoBehaviour 
{
	private bool check;

	private short number;

	private exSpriteFont font;

	public exSprite groupSprite;

	private bool isGrouped;

	private void Awake()
	{
		this.check = false;
		this.font = base.GetComponent<exSpriteFont>();
	}

	public void setCheck(bool pIsChecked)
	{
		if (this.check != pIsChecked)
		{
			this.check = pIsChecked;
			// Stops running tweens and resets scale and rotation, so each animation starts from
			// the same pose.
			iTween.Stop(base.gameObject);
			base.transform.localScale = new Vector3(1f, 1f, 1f);
			base.transform.rotation = Quaternion.identity;
			if (pIsChecked)
			{
				iTween.ScaleTo(base.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "easeType", "easeInBack"));
				iTween.PunchRotation(base.gameObject, iTween.Hash("y", 640f, "time", 0.4f, "easeType", "easeOutCirc"));
				// hide only acts if the number is still checked, so unchecking within the 0.5 s
				// keeps it visible.
				base.Invoke("hide", 0.5f);
			}
			else
			{
				iTween.ScaleTo(base.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easeType", "easeInBack"));

				base.transform.GetComponent<Renderer>().enabled = true;
			}
			// Unchecking a grouped number brings its group sprite back.
			if (!this.check && this.isGrouped)
			{
				this.groupSprite.GetComponent<Renderer>().enabled = true;
			}
		}
	}

	public bool isChecked()
	{
		return this.check;
	}

	public void setText(string pText)
	{
		// int.Parse throws on text that is not an integer.
		this.number = (short)(int.Parse(pText));
		if (this.font == null)
		{
			// Covers a call that arrives before Awake has set the font.
			this.font = base.GetComponent<exSpriteFont>();
		}
		this.groupSprite.GetComponent<Renderer>().enabled = false;
		this.isGrouped = false;
		this.font.text = pText;
	}

	public void checkIsAGroup()
	{
		// Values over 100 mark a group: 105 displays as 5 with the group sprite shown.
		if (this.number > 100)
		{
			this.font.text = (this.number - 100).ToString();
			this.groupSprite.GetComponent<Renderer>().enabled = true;
			this.isGrouped = true;
		}
	}

	public bool isAGroup()
	{
		return this.isGrouped;
	}

	public void hide()
	{
		if (this.isChecked())
		{
			this.font.transform.GetComponent<Renderer>().enabled = false;
			this.groupSprite.GetComponent<Renderer>().enabled = false;
		}
	}

	public int getNumber()
	{
		return this.number;
	}

	/// <summary>
	/// Uses the same offset as checkIsAGroup, applied to the stored value whether or not
	/// checkIsAGroup has run.
	/// </summary>
	public int getDisplayValue()
	{
		if (this.number > 100)
		{
			return this.number - 100;
		}
		return this.number;
	}

	public void setColor(Color pColor)
	{
		this.font.botColor = pColor;
		this.font.topColor = pColor;
	}

	public string getText()
	{
		return this.font.text;
	}
}
