/*
 * A palette button for one paint color. Awake hides it when its color field is not -1, and init
 * assigns the color index and tint and shows the renderers again. When the base Button toggles it,
 * changeActiveColor swaps to the spriteName+"On" frame and sets targetColor. While the button is
 * active, each Update applies targetColor to the sprite and forwards it to the parent's BgColor2.
 * The button is also disabled on every frame in which PopupManager reports an open popup.
 */
using UnityEngine;

public class BtColor : Button 
{
	public int color;

	public string spriteName;

	public exSprite colorSprite;

	public exSprite pencil;

	private exSprite sprite;

	public bool isWebgl;

	private Color targetColor;

	private Color defaultColor;

	public void init(Color pColor, int pColorIndex)
	{
		this.color = pColorIndex;
		this.defaultColor = pColor;
		base.transform.GetComponent<Renderer>().enabled = true;
		if (this.colorSprite != null)
		{
			this.colorSprite.transform.GetComponent<Renderer>().enabled = true;
			this.colorSprite.color = pColor;
		}
		else
		{
			// Without a separate color sprite, the button's own sprite shows the state, starting
			// black.
			this.sprite.color = Color.black;
		}
		if (this.sprite != null)
		{
			this.targetColor = Color.white;
			// Index 0 takes its target from the color sprite at once, so the first palette entry
			// pushes its color on its first active frame.
			if (pColorIndex == 0)
			{
				this.colorize();
			}
		}
		if (this.pencil != null)
		{
			this.pencil.transform.GetComponent<Renderer>().enabled = true;
		}
	}

	private void Awake()
	{
		this.sprite = base.GetComponent<exSprite>();
		if (this.color != -1)
		{
			base.transform.GetComponent<Renderer>().enabled = false;
			if (this.colorSprite != null)
			{
				this.colorSprite.transform.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	private void Start()
	{
	}

	public void hide()
	{
		base.transform.GetComponent<Renderer>().enabled = false;
		if (this.colorSprite != null)
		{
			this.colorSprite.transform.GetComponent<Renderer>().enabled = false;
		}
		if (this.pencil != null)
		{
			this.pencil.transform.GetComponent<Renderer>().enabled = false;
		}
	}

	private void colorize()
	{
		if (this.colorSprite != null)
		{
			this.targetColor = this.colorSprite.color;
		}
	}

	protected override void changeActiveColor()
	{
		if (this.isActive)
		{
			this.sprite.SetSprite(this.sprite.atlas, this.sprite.atlas.GetIndexByName(this.spriteName + "On"), false);
			if (this.colorSprite != null)
			{
				this.colorize();
			}
			else
			{
				this.targetColor = Color.black;
			}
		}
		else
		{
			this.sprite.SetSprite(this.sprite.atlas, this.sprite.atlas.GetIndexByName(this.spriteName), false);
			this.sprite.color = Color.white;
			this.targetColor = this.sprite.color;
		}
	}

	private void Update()
	{
		if (PopupManager.instance.getCurrentPopup() != null)
		{
			this.isEnable = false;
		}
		else
		{
			this.isEnable = true;
		}

		if (!this.isActive)
		{
			return;
		}

		// Lerp with t = 1 returns targetColor outright, so this jumps rather than fades. A white
		// defaultColor re-sends the color on every active frame, even when nothing changed.
		if (this.targetColor != this.sprite.color || this.defaultColor == Color.white)
		{
			exSprite component = base.transform.parent.GetComponent<exSprite>();
			this.sprite.color = Color.Lerp(this.sprite.color, this.targetColor, 1f);
			component.GetComponent<BgColor2>().changeColor(this.sprite.color);
		}
	}
}
