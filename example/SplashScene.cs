/*
 * Builds the splash scene in code: a camera, an object carrying the SplashScene script and a 400
 * by 400 logo sprite, followed by the shared objects. persistent creates the Facebook and store
 * managers and the popup manager only when no PopupManager exists yet. popupManager creates the
 * popups under a prefabs parent and stores them in the manager's fields. pause adds two
 * background-colour buttons and a check mark to the pause popup.
 */
using UnityEngine;

// SplashScene: the splash script and the objects that live through scene loads (popups, Facebook, store).
public static class Splash {
	public static void build() {
		Build.camera();
		Build.obj("SplashScene").AddComponent<SplashScene>();
		Build.sprite("splashLogo", null, 0, 0, 400, 400);
		persistent();
	}

	public static void persistent() {
		// One PopupManager check covers all three objects, so the Facebook and store managers are
		// only ever created together with it.
		if (Object.FindObjectOfType(typeof(PopupManager)) == null) {
			Build.obj("FacebookManager").AddComponent<FacebookManager>();
			Build.obj("UnityIAP_PicrossAssets").AddComponent<UnityIAP_PicrossAssets>();
			popupManager();
		}
	}

	static void popupManager() {
		PopupManager lManager = Build.obj("PopupManager").AddComponent<PopupManager>();
		Transform lPrefabs = Build.prefabs("PopupPrefabs", true);
		lManager.screenshortAnimator = Build.obj("screenshotFeedBack", lManager.transform).AddComponent<Animator>();
		lManager.PopupPause = pause(lPrefabs);
		lManager.PopupHypothese = Build.popup(lPrefabs, "PopupHypothese", "hypothese_title", "btHypoOk", "btHypoCancel");
		lManager.PopupHypotheseTuto = Build.popup(lPrefabs, "PopupHypotheseTuto", "hypothese_tuto", "btResumeHypo");
		lManager.PopupMagicTuto = Build.popup(lPrefabs, "PopupMagicTuto", "magic_tuto", "btResume");
		lManager.PopupMagicBuy = Build.popup(lPrefabs, "PopupMagicBuy", "magic_shop", "btBuyMagic", "btBuyMagic2", "btBuyMagic3", "btResume");
		lManager.PopupCredit = Build.popup(lPrefabs, "PopupCredit", "credits_text", "btClosePopup");
		lManager.PopupGooglePlay = Build.popup(lPrefabs, "PopupGooglePlay", "google_play", "btGoogleOk", "btClosePopup");
		lManager.popupRemoveProgressLevel = Build.popup(lPrefabs, "PopupRemoveProgressLevel", "remove_progress", "btRemoveProgressOk", "btClosePopup");
		Transform lWait = Build.popup(lPrefabs, "PopupWait", "authentication");
		// PopupWait, and PopupInfo below, expect the popup's first child to carry an exSpriteFont
		// for their text.
		lWait.gameObject.AddComponent<PopupWait>().decription = lWait.GetChild(0).GetComponent<exSpriteFont>();
		Transform lInfo = Build.popup(lPrefabs, "PopupInfo", "", "btClosePopup");
		PopupInfo lPopupInfo = lInfo.gameObject.AddComponent<PopupInfo>();
		lPopupInfo.title = lInfo.GetChild(0).GetComponent<exSpriteFont>();
		lPopupInfo.description = Build.font("description", lInfo, 0, 0);
		lPopupInfo.description.gameObject.AddComponent<MultiLangText>();
		lManager.PopupWait = lWait;
		lManager.PopupInfo = lInfo;
	}

	static Transform pause(Transform pParent) {
		Transform lPause = Build.popup(pParent, "PopupPause", "pause", "btResume", "btRestart", "btQuit");
		PopupPause lPopup = lPause.gameObject.AddComponent<PopupPause>();
		// Only the dark button at x 100 is kept as activeColorButton, and the check mark starts at
		// x -100 over the light one.
		Build.button<Button>("btBgLight", lPause, -100, 180, 80, 80).GetComponent<exSprite>().color = new Color(0.9f, 0.9f, 0.85f);
		lPopup.activeColorButton = Build.button<Button>("btBgDark", lPause, 100, 180, 80, 80).transform;
		lPopup.activeColorButton.GetComponent<exSprite>().color = new Color(0.2f, 0.2f, 0.2f);
		lPopup.checkSprite = Build.sprite("checkMark", lPause, -100, 180, 40, 40).transform;
		// Resets the mark's position with z -1, placing it in front of anything at z 0.
		lPopup.checkSprite.localPosition = new Vector3(-100, 180, -1);
		return lPause;
	}
}
