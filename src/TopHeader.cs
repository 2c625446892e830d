/*
 * Drives the header that shows sardine, magic brush, star and painting counts read from
 * PlayerInfo. It starts hidden; display refreshes the counts and reveals every renderer in the
 * hierarchy, and hide conceals them. addSardine credits the player and flashes the added amount,
 * and a coroutine updates the total two seconds later. Meanwhile Update shows the added amount
 * only while it is above zero.
 */
using UnityEngine;
using System.Collections;

public class TopHeader : MonoBehaviour {

	public exSpriteFont title;
	public exSpriteFont subtitle;
	public exSpriteFont stars;
	public exSpriteFont painting;
	public IncrementalText sardines;
	public IncrementalText sardinesAdded;
	public IncrementalText magicBrush;
	public CatAvatar catavatar;

	// Use this for initialization
	void Start () {
		hide();
		sardinesAdded.transform.GetComponent<Renderer>().enabled = false;
		sardinesAdded.displayPlus = true;

		sardines.setTextDirect(PlayerInfo.Instance.getSardines());

	}
	
	// Update is called once per frame
	void Update () {

		// Checked every frame, so setting sardinesAdded to 0 hides it once isSuperiorToZero
		// reports false.
		if (sardinesAdded.isSuperiorToZero()) {
			sardinesAdded.transform.GetComponent<Renderer>().enabled = true;
		} else {
			sardinesAdded.transform.GetComponent<Renderer>().enabled = false;
		}

		

	}

	public void changeColor(Color pColor) {
	}

	public void setTexts(string pTitle, string pSubTitle, string pStarsTxt, string pPaintingTxt) {
		title.text = pTitle;
		subtitle.text = pSubTitle;
		stars.text = pStarsTxt;
		painting.text = pPaintingTxt;
	}

	public void setTexts(string pTitle, string pSubTitle) {
		title.text = pTitle;
		subtitle.text = pSubTitle;
	}

	public void hide() {
		this.display(this.transform, false);
	}

	/// <summary>
	/// Sets the node's own renderer, then each child's, and recurses into children that have
	/// children of their own; every node must carry a Renderer.
	/// </summary>
	public void display(Transform pTransform, bool pDisplay) {
		pTransform.GetComponent<Renderer>().enabled = pDisplay;

		foreach (Transform temp in pTransform) {
			temp.GetComponent<Renderer>().enabled = pDisplay;
			if (temp.childCount > 0) {
				this.display(temp, pDisplay);
			}
		}
	}

	public void updateTexts() {
		sardines.setTextDirect(PlayerInfo.Instance.getSardines());

		magicBrush.setTextDirect(PlayerInfo.Instance.getMagicPaintBrushNumber());

		// The star total is 560 levels times 3 stars, so the text reads count/1680.
		stars.text = PlayerInfo.Instance.getNumberOfStars().ToString() + "/" + (Constants.NUMBER_OF_LEVELS * Constants.NUMBER_OF_STARS_PER_LEVEL).ToString();
		painting.text = PlayerInfo.Instance.getNumberOfLevels().ToString() + "/" + Constants.NUMBER_OF_LEVELS.ToString();
	}

	public void display() {
	

		magicBrush.setTextDirect(PlayerInfo.Instance.getMagicPaintBrushNumber());
		
		stars.text = PlayerInfo.Instance.getNumberOfStars().ToString() + "/" + (Constants.NUMBER_OF_LEVELS * Constants.NUMBER_OF_STARS_PER_LEVEL).ToString();
		painting.text = PlayerInfo.Instance.getNumberOfLevels().ToString() + "/" + Constants.NUMBER_OF_LEVELS.ToString();

		this.display(this.transform, true);

		// The recursive pass above also enabled the added-sardines text, so it is hidden again
		// here.
		sardinesAdded.transform.GetComponent<Renderer>().enabled = false;
	}

	public void addSardine(int pSardineToAdd) {
		PlayerInfo.Instance.addSardines(pSardineToAdd);
		magicBrush.setTextDirect(PlayerInfo.Instance.getMagicPaintBrushNumber());
		sardinesAdded.setTextDirect(pSardineToAdd);
		iTween.PunchScale(sardinesAdded.gameObject,new Vector3(-1,-1,0),0.5f);
		sardinesAdded.transform.GetComponent<Renderer>().enabled = true;

		// The shown sardine total is not refreshed here; waitAndIncreaseSardine does that after
		// two seconds.
		StartCoroutine(waitAndIncreaseSardine(pSardineToAdd));

		// A cloud save runs only when something was added and the new total is not zero.
		if (pSardineToAdd != 0 && PlayerInfo.Instance.getSardines() != 0) {
			PlayerInfo.Instance.saveInTheCloud();
		}
	}

	private IEnumerator waitAndIncreaseSardine(int pSardineToAdd) {
		yield return new WaitForSeconds(2.0f);
		sardines.setText(PlayerInfo.Instance.getSardines());
		sardinesAdded.setText(0);
	}
}
