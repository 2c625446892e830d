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
		lManager.PopupHypothese = popup(lPrefabs, "PopupHypothese", "hypothese_title", "btHypoOk", "btHypoCancel");
		lManager.PopupHypotheseTuto = popup(lPrefabs, "PopupHypotheseTuto", "hypothese_tuto", "btResumeHypo");
		lManager.PopupMagicTuto = popup(lPrefabs, "PopupMagicTuto", "magic_tuto", "btResume");
		lManager.PopupMagicBuy = popup(lPrefabs, "PopupMagicBuy", "magic_shop", "btBuyMagic", "btBuyMagic2", "btBuyMagic3", "btResume");
		lManager.PopupCredit = popup(lPrefabs, "PopupCredit", "credits_text", "btClosePopup");
		lManager.PopupGooglePlay = popup(lPrefabs, "PopupGooglePlay", "google_play", "btGoogleOk", "btClosePopup");
		lManager.popupRemoveProgressLevel = popup(lPrefabs, "PopupRemoveProgressLevel", "remove_progress", "btRemoveProgressOk", "btClosePopup");
		Transform lWait = popup(lPrefabs, "PopupWait", "authentication");
		lWait.gameObject.AddComponent<PopupWait>().decription = lWait.GetChild(0).GetComponent<exSpriteFont>();
		Transform lInfo = popup(lPrefabs, "PopupInfo", "", "btClosePopup");
		PopupInfo lPopupInfo = lInfo.gameObject.AddComponent<PopupInfo>();
		lPopupInfo.title = lInfo.GetChild(0).GetComponent<exSpriteFont>();
		lPopupInfo.description = Build.font("description", lInfo, 0, 0);
		lPopupInfo.description.gameObject.AddComponent<MultiLangText>();
		lManager.PopupWait = lWait;
		lManager.PopupInfo = lInfo;
	}

	// A popup whose label carries MultiLangText with the string key pKey, and its buttons.
	static Transform popup(Transform pParent, string pName, string pKey, params string[] pButtons) {
		exSpriteBorder lBg = Build.obj(pName, pParent).AddComponent<exSpriteBorder>();
		lBg.width = 560;
		lBg.height = 500;
		Build.font("label", lBg.transform, 0, 150, pKey).gameObject.AddComponent<MultiLangText>();
		for (int i = 0; i < pButtons.Length; i++) {
			Build.button<Button>(pButtons[i], lBg.transform, (i % 2 == 0 ? -130 : 130), -50 - 120 * (i / 2), 200, 100);
		}
		return lBg.transform;
	}

	static Transform pause(Transform pParent) {
		Transform lPause = popup(pParent, "PopupPause", "pause", "btResume", "btRestart", "btQuit");
		PopupPause lPopup = lPause.gameObject.AddComponent<PopupPause>();
		Build.button<Button>("btBgLight", lPause, -100, 180, 80, 80).GetComponent<exSprite>().color = new Color(0.9f, 0.9f, 0.85f);
		lPopup.activeColorButton = Build.button<Button>("btBgDark", lPause, 100, 180, 80, 80).transform;
		lPopup.activeColorButton.GetComponent<exSprite>().color = new Color(0.2f, 0.2f, 0.2f);
		lPopup.checkSprite = Build.sprite("checkMark", lPause, -100, 180, 40, 40).transform;
		lPopup.checkSprite.localPosition = new Vector3(-100, 180, -1);
		return lPause;
	}
}
