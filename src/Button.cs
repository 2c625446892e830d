/*
 * Runs a clickable sprite button. clickAction responds only when isEnable is set and the Renderer
 * is visible. A toggle button flips its state; any other button plays a punch-scale, then plays an
 * attached AudioSource if there is one. setActive stores the state, whitens or greys the exSprite
 * and forwards the state to a ButtonCheckBox if one is present.
 */
using UnityEngine;
using System.Collections;

public class Button : MonoBehaviour {

	public bool isToggle;

	public exSpriteFont label;

	public bool isActive = true;

	public bool isEnable = true;

	private bool canToggle = true;


	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}

	public bool clickAction() {
		if (isEnable && GetComponent<Renderer>().enabled) {
			// While toggleDelay runs, canToggle is false, so a toggle button clicked again within
			// 0.2 seconds gets the punch-scale instead of flipping.
			if (isToggle && canToggle) {
				setActive(!isActive);
				StartCoroutine(toggleDelay());
			}
			else {
				iTween.PunchScale( gameObject, iTween.Hash("amount", new Vector3(0.1f,0.1f,0), "time", 0.3f));
			}
			if (GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
			}
			return true; //There was an action
		}
		return false;
	}

	public void setActive(bool pIsActive) {
		isActive = pIsActive;
		changeActiveColor();
		ButtonCheckBox checkBox = GetComponent<ButtonCheckBox>();
		if (checkBox != null) {
			checkBox.setChecked(isActive);
		}
	}

	public bool isActivated() {
		return isActive;
	}

	protected virtual void changeActiveColor() {
		exSprite sprite = GetComponent<exSprite>();
		if (sprite != null) {
			if (isActive) {
				sprite.color = new Color(1,1,1);
			}
			else {
				sprite.color = new Color(0.5f, 0.5f, 0.5f);
			}
		}
	}

	IEnumerator toggleDelay() {
		canToggle = false;
		yield return new WaitForSeconds(0.2f);
		canToggle = true;
	}

}
