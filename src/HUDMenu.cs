/*
 * Menu HUD overlay. It places the back button at the screen's left border and switches its sprite
 * between a back arrow and an options icon through displayNavigation and hideNavigation, which
 * also show or hide the top header. Start hides the premium button when ads are off, lowers the
 * bottom button row by the camera's bottom offset, scales that row in and sets up the Google Play
 * buttons. changeColor tints the header and sets a lighter background target, which Update eases
 * toward each frame. checkBottomBackground runs on enable and on navigation changes and toggles a
 * sepia bottom strip.
 */
using DarkTonic.MasterAudio;
using System.Linq;
using UnityEngine;

public class HUDMenu : MonoBehaviour 
{
	public Button buttonBack;

	public Button premiumButton;

	public TopHeader topHeader;

	public exSprite backgrounnd;

    public Transform bottomButtons;

    private Color backgroundTargetColor;

	public Button googlePlayButton;

	public Button shareButton;

	public Button achievementButton;

	public Button highscoreButton;

	public exSprite bottomBackground;

	public exSprite bottomBackgroundSepia;

	private void Awake()
	{
		// Until changeColor sets a tint, Update fades the background toward white.
		this.backgroundTargetColor = new Color(1f, 1f, 1f);
	}

	private void Start()
	{
		if (!PlayerInfo.Instance.shouldDisplayAds())
		{
			this.hidePremiumButton();
		}

		// hideNavigation, called just below, replaces this x with one computed from the sprite
		// width.
		this.buttonBack.transform.position = new Vector3(TuesdayCamera.getXLeftBorder() + 50, this.buttonBack.transform.position.y, this.buttonBack.transform.position.z);

		this.hideNavigation();

		// Resets the target again, so a changeColor made between Awake and Start is overridden
		// back to white.
		this.backgroundTargetColor = new Color(1f, 1f, 1f);

        this.bottomButtons.position = new Vector3(0, this.bottomButtons.position.y + Camera.main.GetComponent<TuesdayCamera>().getYBottomDecal(), this.bottomButtons.position.z);
        // ScaleFrom starts the row at zero width and grows it back over 0.5 s after a 1 s delay.
        iTween.ScaleFrom(bottomButtons.gameObject, iTween.Hash("x", 0, "time", 0.5f,"delay",1f));

		

		this.checkDisplayGooglPlay();
	}

	public void OnEnable()
	{
		this.checkBottomBackground();
	}

	/// <summary>
	/// Once the player is signed in, or cloud save is off, the connect button is destroyed and the
	/// achievement and highscore buttons are shown with their colliders on. Otherwise those two
	/// buttons are hidden and their colliders turned off so they cannot be tapped.
	/// </summary>
	public void checkDisplayGooglPlay()
	{
		//mode afficher cloud active
		if (Social.localUser.authenticated || !Constants.CLOUD_SAVE_ACTIVE)
		{
			//supprimer le bouton pour connecter
			Object.Destroy(this.googlePlayButton.gameObject);
			//afficher les boutons de succes / achievemments
			TransformUtils.setDisplay(this.achievementButton.transform, true);
			this.achievementButton.GetComponent<Collider>().enabled = true;
			//afficher les boutons de highscores
			TransformUtils.setDisplay(this.highscoreButton.transform, true);
			this.highscoreButton.GetComponent<Collider>().enabled = true;
		}
		else
		{
			//sinon cacher les boutons achievemnt et score
			TransformUtils.setDisplay(this.achievementButton.transform, false);
			this.achievementButton.GetComponent<Collider>().enabled = false;
			TransformUtils.setDisplay(this.highscoreButton.transform, false);
			this.highscoreButton.GetComponent<Collider>().enabled = false;
		}
	}

	private void hidePremiumButton()
	{
		if (this.premiumButton != null)
		{
			this.premiumButton.gameObject.SetActive(false);
		}
	}

	private void hideShareButton()
	{
		if (this.shareButton != null)
		{
			this.shareButton.gameObject.SetActive(false);
		}
	}

    public void removeAdJustBought()
    {
        hidePremiumButton();
        // Adds the camera's bottom offset to the row's y again, the same shift Start applied,
        // after the premium button disappears.
        this.bottomButtons.position = new Vector3(0, this.bottomButtons.position.y + Camera.main.GetComponent<TuesdayCamera>().getYBottomDecal(), this.bottomButtons.position.z);

    }

	public void displayNavigation()
	{
		exSprite component = this.buttonBack.GetComponent<exSprite>();
		component.SetSprite(component.atlas, component.atlas.GetIndexByName("buttonBack"), false);
		this.topHeader.display();

        
		this.checkBottomBackground();
	}

	private void checkBottomBackground()
	{
		// The sepia strip shows when a season is selected (getCurrentSeason above 0) or the
		// current screen's name contains "Season". A null current screen only skips the name test.
		if (PlayerInfo.Instance.getCurrentSeason() > 0 || (Camera.main.GetComponent<TuesdayCamera>().screenManager.getCurrentScreen() != null && Camera.main.GetComponent<TuesdayCamera>().screenManager.getCurrentScreen().name.Contains("Season")))
		{
			this.bottomBackgroundSepia.gameObject.SetActive(true);
		}
		else
		{
			this.bottomBackgroundSepia.gameObject.SetActive(false);
		}
	}

	public void hideNavigation()
	{
		exSprite component = this.buttonBack.GetComponent<exSprite>();
		component.SetSprite(component.atlas, component.atlas.GetIndexByName("buttonOption"), false);

		this.topHeader.hide();
		// Puts the options button's left edge on the screen border: x is the left border plus half
		// the sprite width.
		this.buttonBack.transform.position = new Vector3(TuesdayCamera.getXLeftBorder() + component.width / 2f, this.buttonBack.transform.position.y, this.buttonBack.transform.position.z);

		this.checkBottomBackground();
	}

	public void hideTopHeader()
	{
		this.topHeader.hide();
		this.checkBottomBackground();
	}

	public void setBackground(bool pDisplayValue)
	{
		this.backgrounnd.GetComponent<Renderer>().enabled = pDisplayValue;
	}

	public void changeColor(Color pColor)
	{
		this.topHeader.changeColor(pColor);
		// The background target is the header color lightened by 0.2 per channel; e.g. (0.5, 0.3,
		// 0.1) gives (0.7, 0.5, 0.3). The sum is not clamped here.
		this.backgroundTargetColor = new Color(pColor.r + 0.2f, pColor.g + 0.2f, pColor.b + 0.2f);
	}

	/// <summary>
	/// Same as the Color overload, but takes an index into Constants.DIFFICULTY_COLOR.
	/// </summary>
	public void changeColor(int pColorId)
	{
		this.topHeader.changeColor(Constants.DIFFICULTY_COLOR[pColorId]);
		this.backgroundTargetColor = new Color(Constants.DIFFICULTY_COLOR[pColorId].r + 0.2f, Constants.DIFFICULTY_COLOR[pColorId].g + 0.2f, Constants.DIFFICULTY_COLOR[pColorId].b + 0.2f);
	}

	public void setTexts(string pTitle, string pSubTitle, string pStarsTxt, string pPaintingTxt)
	{
		this.topHeader.setTexts(pTitle, pSubTitle, pStarsTxt, pPaintingTxt);
	}

	public void setTexts(string pTitle, string pSubTitle)
	{
		this.topHeader.setTexts(pTitle, pSubTitle);
	}

	private void Update()
	{
		if (this.backgroundTargetColor != this.backgrounnd.color)
		{
			// Each frame covers half the remaining distance. For example, a channel starting at
			// 0.4 moves 0.7, 0.85, 0.925 toward 1.0.
			this.backgrounnd.color = Color.Lerp(this.backgrounnd.color, this.backgroundTargetColor, 0.5f);
		}
	}
}
