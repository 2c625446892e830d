/*
 * Keeps the retry and next buttons invisible until showRecapButtons slides this object to Y 0 over
 * half a second and shows them.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigationButtons : MonoBehaviour {
	public Button btRetry;
	public Button btNext;
	
	
	// Use this for initialization
	void Start () {
		setRender(btRetry,false);
		setRender(btNext,false);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void showRecapButtons() {
		iTween.MoveTo(gameObject,iTween.Hash("Y",0,"time",0.5f,"easeType","easeOutSine"));
		setRender(btRetry,true);
		setRender(btNext,true);
	}
	
	/// <summary>
	/// Touches only direct children, and each of them must carry a Renderer.
	/// </summary>
	private void setRender(Button pButton, bool pEnable) {
		pButton.GetComponent<Renderer>().enabled = pEnable;
		
		foreach (Transform temp in pButton.transform) {
			temp.GetComponent<Renderer>().enabled = pEnable;
		}
	}
}
