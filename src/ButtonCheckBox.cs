/*
 * Shows a check mark by animating its sprite's vertical scale to match a stored flag, which
 * Button.setActive supplies.
 */
using UnityEngine;

public class ButtonCheckBox : MonoBehaviour {

	public exSprite checkSprite;
	
	private bool boxChecked;

	// Use this for initialization
	void Start () {
	
	}
	
	public void setChecked(bool pValue) {
		boxChecked = pValue;
		if (boxChecked) {
			// Checking springs the y scale to 1 over 0.4 seconds with elastic easing, while
			// unchecking collapses it to 0 almost at once.
			iTween.ScaleTo( checkSprite.gameObject, iTween.Hash("y", 1f, "time", 0.4f, "easeType", "easeOutElastic"));
		}
		else {
			iTween.ScaleTo( checkSprite.gameObject, iTween.Hash("y", 0f, "time", 0.01f));
		}
	}
	
	public bool isChecked() {
		return boxChecked;
	}
}
