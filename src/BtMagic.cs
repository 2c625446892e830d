/*
 * Magic paint brush button. Its label shows the player's brush count, read in Start and again on
 * each active-state change. When that count reads "0", the label is hidden and a plus sprite is
 * shown instead; the plus sprite starts hidden in Awake.
 */
using UnityEngine;

public class BtMagic : Button 
{
	public string spriteName;

	private float yLabelPosInit;

	public SpriteRenderer plusSprite;

	private void Awake()
	{
		this.plusSprite.gameObject.SetActive(false);
	}

	private void Start()
	{
		this.label.text = PlayerInfo.Instance.getMagicPaintBrushNumber().ToString();
		this.yLabelPosInit = this.label.transform.position.y;
		this.updatePlusDisplay();
	}

	protected override void changeActiveColor()
	{
		exSprite component = base.GetComponent<exSprite>();
		this.label.text = PlayerInfo.Instance.getMagicPaintBrushNumber().ToString();
		if (this.isActive)
		{
			component.SetSprite(component.atlas, component.atlas.GetIndexByName(this.spriteName + "On"), false);
		}
		else
		{
			component.SetSprite(component.atlas, component.atlas.GetIndexByName(this.spriteName), false);
		}
		this.updatePlusDisplay();
	}

	public void updatePlusDisplay()
	{
		// This tests the label's text, not the count, so the label must be refreshed before this
		// method runs.
		if (this.label.text == "0")
		{
			this.plusSprite.gameObject.SetActive(true);
			this.label.gameObject.SetActive(false);
		}
		else
		{
			this.plusSprite.gameObject.SetActive(false);
			this.label.gameObject.SetActive(true);
		}
	}
}
