/*
 * Opens and closes the game's popups from prefab references set in the inspector. Each display
 * method instantiates a prefab at x -1000, z -40 and stores it in currentPopup, and most then
 * slide it to x 0 over half a second through displayPopup. closePopup slides the stored popup off
 * the right edge and destroys it. Only the most recent popup is tracked, so closing affects that
 * one alone. The manager survives scene loads and is reached through the instance property. Two
 * bool flags tell the remove-progress popup which kind of progress it concerns.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {

	public Transform PopupHypothese;
	public Transform PopupPause;
	public Transform PopupInfo;
	public Transform PopupMagicTuto;
	public Transform PopupMagicBuy;
	public Transform PopupCredit;
	public Transform PopupHypotheseTuto;
	public Transform PopupGooglePlay;
	public Transform PopupWait;
	public Transform popupRemoveProgressLevel;
	public Transform PopupSynchroError;
	public Transform PopupSynchroOK;
	public Transform PopupSaveManagement;
	public Transform PopupConfirmationCloud;
	public Transform PopupConfirmationLocal;
	public Transform PopupInaccessibleServer;
	public Transform PopupFacebookFirstLog;

	public Animator screenshortAnimator;
	private Transform currentPopup;
	public bool popupRemoveProgressLevelIsTuesday;

	public bool popupRemoveProgressLevelIsTuesdaySeason;

	/// <summary>
	/// Cached manager, set by Awake or by the lazy lookup in instance.
	/// </summary>
	private static PopupManager _instance;
	public static PopupManager instance
	{
		get
		{
			// Before any manager has run Awake, the scene's own manager is looked up.
			if(_instance == null)
				_instance = (PopupManager)FindObjectOfType(typeof(PopupManager));
			return _instance;
		}
	}

	// Use this for initialization
	void Awake () {
		// Kept across scene loads so that the same popup references and currentPopup stay
		// reachable after a scene change.
		DontDestroyOnLoad(gameObject);
		_instance = this;
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void displayPopupSaveManagement() {
		currentPopup = (Transform)Instantiate(PopupSaveManagement, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupFacebookFirstLog() {
		currentPopup = (Transform)Instantiate(PopupFacebookFirstLog, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupInaccessibleServer() {
		currentPopup = (Transform)Instantiate(PopupInaccessibleServer, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupConfirmationCloud(){
		currentPopup = (Transform)Instantiate(PopupConfirmationCloud, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupConfirmationLocal(){
		currentPopup = (Transform)Instantiate(PopupConfirmationLocal, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupSynchroError(){
		currentPopup = (Transform)Instantiate(PopupSynchroError, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupSynchroOK(){

	}

	public void displayPopupHypothese() {
		currentPopup = (Transform)Instantiate(PopupHypothese, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupInfo(string pTitle, string pDescription) {
		// Unity's overloaded null check also treats a destroyed popup as none; while any popup is
		// tracked, this request is ignored rather than stacking a second one.
		if (currentPopup == null) {
		currentPopup = (Transform)Instantiate(PopupInfo, new Vector3(-1000,0,-40), Quaternion.identity);
		// The texts are set before the slide starts, so the popup never appears with the prefab's
		// own text.
		currentPopup.GetComponent<PopupInfo>().title.text = pTitle;
		currentPopup.GetComponent<PopupInfo>().description.text = pDescription;
		iTween.MoveTo(currentPopup.gameObject, iTween.Hash("x",0,"time",0.5f));
		}
	}
	
	public void displayPopupMagicTuto() {
		currentPopup = (Transform)Instantiate(PopupMagicTuto, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupHypotheseTuto() {
		currentPopup = (Transform)Instantiate(PopupHypotheseTuto, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupMagicShop() {
		Debug.Log ("Entree dans la fonction displaypopupmagicshop");
		currentPopup = (Transform)Instantiate(PopupMagicBuy, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupCredit() {
		currentPopup = (Transform)Instantiate(PopupCredit, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public void displayPopupGooglePlay() {
		currentPopup = (Transform)Instantiate(PopupGooglePlay, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}
	
	public void displayPopupRemoveProgressLevel(bool isTuesday) {
		// Reset here because displayPopupRemoveProgressLevelSeason sets it to true and leaves it
		// set.
		popupRemoveProgressLevelIsTuesdaySeason = false;
		currentPopup = (Transform)Instantiate(popupRemoveProgressLevel, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
		popupRemoveProgressLevelIsTuesday = isTuesday;
	}

	/// <summary>
	/// Leaves popupRemoveProgressLevelIsTuesday at whatever value the last call set.
	/// </summary>
	public void displayPopupRemoveProgressLevelSeason() {
		currentPopup = (Transform)Instantiate(popupRemoveProgressLevel, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
		popupRemoveProgressLevelIsTuesdaySeason = true;
	}

	public void displayPopupWait() {
		currentPopup = (Transform)Instantiate(PopupWait, new Vector3(-1000,0,-40), Quaternion.identity);
		// The text comes from the language table under the key authentication and is set before
		// the popup slides in.
		currentPopup.GetComponent<PopupWait>().setText(LanguageManager.Instance.getString("authentication"));
		displayPopup(currentPopup);
	}

	public void closePopup() {
		closePopup(0);
	}

	public void closePopup(float pDelay) {
		if (currentPopup != null) {
			// The target x is the screen width plus the popup's exSpriteBorder width, so every
			// popup must carry that component. Destruction waits 1 + pDelay seconds, so the
			// 0.5-second slide finishes first.
			iTween.MoveTo(currentPopup.gameObject, iTween.Hash("x",Screen.width + currentPopup.GetComponent< exSpriteBorder >().width,"time",0.5f,"delay",pDelay));
			Destroy(currentPopup.gameObject, 1.0f + pDelay);
			// Cleared at once rather than after destruction, so another popup can open during the
			// slide-out.
			currentPopup = null;
		}
	}

	public void displayPopupPause() {
		currentPopup = (Transform)Instantiate(PopupPause, new Vector3(-1000,0,-40), Quaternion.identity);
		displayPopup(currentPopup);
	}

	public Transform getCurrentPopup() {
		return currentPopup;
	}

	
	private void displayPopup(Transform pPopup) {
		iTween.MoveTo(pPopup.gameObject, iTween.Hash("x",0,"time",0.5f));
	}

	public void displayScreenShot(){
		screenshortAnimator.SetTrigger ("display");
	}
}
