/*
 * Drives the menu side of the game: it turns raw pointer input into taps and horizontal drags,
 * sends taps on buttons to actions chosen by the button's name, and swaps menu screens by
 * instantiating prefabs and restyling the HUD. Update records a press, passes per-frame drag
 * deltas to the current gallery and, on a quick release, hands the hit Button to
 * handleButtonDetection. Most actions write selection state into PlayerInfo.Instance and then call
 * changeScene, whose coroutine waits briefly before building the next screen or loading the game
 * scene. currentScreen and currentPopup are the shared state: the first decides which gallery
 * receives drags and where back leads, the second diverts taps to the popup branches and blocks
 * dragging and the Android back key while set.
 */
using UnityEngine;
using System.Collections;
using ex2D;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class ScreensManager : MonoBehaviour {
	public Transform titleScreenPrefab;
	public LevelSelection levelScreenPrefab;
	public TuesdayLevelSelection tuesdaylevelScreenPrefab;
	public TuesdaySeasonLevelSelectionGallery tuesdaySeasonlevelScreenPrefab;
	public Transform difficultySelection;
	public Transform optionsScreen;
	public Transform seasonSelection;
	public GallerySelection gallerySelection;
	public HUDMenu hud;
	public PopupManager popupManager;
	public Transform screenshotFeedBack;
	public AudioClip audioClipButton;
	/// <summary>
	/// A popup shown by this class itself, such as the tutorial speech bubble; while it is set,
	/// drags and the Android back key are ignored and taps only reach the popup branches of
	/// handleButtonDetection.
	/// </summary>
	private Transform currentPopup;
	/// <summary>
	/// The menu screen now on display; its name picks the back target and its components decide
	/// which gallery receives drags.
	/// </summary>
	private Transform currentScreen;
	/// <summary>
	/// World-space x of the last drag position; it advances every drag frame so moveGallery
	/// receives per-frame deltas rather than the total.
	/// </summary>
	private float xTouchInit = 0;
	/// <summary>
	/// True only for a press that began away from UI elements; dragging and the release hand-off
	/// both depend on it.
	/// </summary>
	private bool actionDown = false;
	/// <summary>
	/// Last result of the gallery's moveBy; while true, level and season-week buttons ignore taps,
	/// so a swipe that ends on a button does not open it.
	/// </summary>
	private bool galleryHaveMoved = false;
	MusicManager musicManager;
	AudioSource soundSource;
	/// <summary>
	/// Time of the last press, used for the 0.3 second tap limit and to skip dragging on the press
	/// frame itself.
	/// </summary>
	private float touchTimer;

	// Use this for initialization
	void Start () {
		// The audio source is added at runtime with playOnAwake off, so it stays silent until a
		// button plays its clip.
		soundSource = gameObject.AddComponent<AudioSource>();
		soundSource.playOnAwake = false;
		popupManager = PopupManager.instance;
		musicManager = Camera.main.GetComponent<TuesdayCamera>().musicManager;
		
		// Tutorial state 3 shows the next tutorial line in a speech bubble on arrival; the state
		// is then incremented so it appears once, and storing the bubble in currentPopup keeps
		// taps and drags off the screen beneath while it is up.
		if(PlayerInfo.Instance.getTutorialState() == 3){
			PlayerInfo.Instance.currentDifficulty = 0;
			PlayerInfo.Instance.currentGallery = 1;
			currentPopup = hud.topHeader.catavatar.speak(PlayerInfo.Instance.getCurrentTutorialString(),0,new Vector3(-230,hud.topHeader.catavatar.transform.position.y,-50)).transform;
			PlayerInfo.Instance.incrementeTutorialState();
		}
		
		// Add sardine added in other scene
		if(PlayerInfo.Instance.sardineToAddTmp > 0){
			// Sardines earned in another scene wait in a temporary counter; they are added to the
			// header and the counter is zeroed so a later Start does not add them again.
			hud.topHeader.addSardine(PlayerInfo.Instance.sardineToAddTmp);
			PlayerInfo.Instance.sardineToAddTmp = 0;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// A press counts only when it starts off the UI; it records the world x anchor and the
		// time for drag and tap detection.
		if(Input.GetButtonDown("Fire1") && !EventSystem.current.IsPointerOverGameObject()){
			actionDown = true;
			xTouchInit = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			touchTimer = Time.time;
		}
		
		// On release, a raycast of up to 100 units looks for a collider carrying a Button, and it
		// counts as a tap only within 0.3 s of the press. Tap handling runs before
		// galleryHaveMoved is cleared, so a drag that just happened still suppresses level
		// buttons.
		if(Input.GetButtonUp("Fire1")){
			if(!EventSystem.current.IsPointerOverGameObject()){ // release + not on a buttons
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if (Physics.Raycast(ray, out hit, 100)){
					Button button = hit.transform.GetComponent<Button>();
					
					if(button != null && Time.time - touchTimer < 0.3f){
						handleButtonDetection(button);
					}
				}
				
				
				// The release hands over only the distance since the last drag frame, because the
				// anchor has been advancing during the drag; a press that began over UI set no anchor.
				if(actionDown){
					releaseGallery(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - xTouchInit);
				}
				
				// The anchor and move flag are reset here for the next gesture, but only when the
				// release is off UI.
				xTouchInit = 0;
				galleryHaveMoved = false;
			}
			
			// actionDown is cleared on every release, even over UI, so dragging stops either way.
			actionDown = false;
		}
		
		// The Android back key acts like the back button only when no popup of this class is open.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape) && currentPopup == null)
    	{
    		changeToPreviousScene();
		}

		// Each frame the gallery gets the world x change since the previous frame, then the anchor
		// moves up. Example: anchor 2.0 and pointer now at 2.5 give moveGallery(0.5) and a new
		// anchor of 2.5.
		if(actionDown && currentPopup == null){
			float currentX = Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
			
			// On the press frame Time.time equals touchTimer, so the first move is sent one frame
			// later.
			if(Time.time > touchTimer){
				moveGallery(currentX - xTouchInit);
				xTouchInit = currentX;
			}
		}
	}
	
	public void setCurrentScreen(Transform pCurrentScreen){
		currentScreen = pCurrentScreen;
	}
	
	public Transform getCurrentScreen(){
		return currentScreen;
	}
	
	public void setCurrentPopup(Transform pCurrentPopup){
		currentPopup = pCurrentPopup;
	}
	
	/// <summary>
	/// The old screen is destroyed after 0.1 s and the coroutine waits the same 0.1 s before
	/// building the next one, so both swap at about the same moment.
	/// </summary>
	public void changeScene(string pSceneName){
		if(currentScreen != null){
			Destroy(currentScreen.gameObject,0.1f);
		}
		
		StartCoroutine(waitAndLoad(pSceneName));
	}
	
	/// <summary>
	/// Screens are matched with Contains in a fixed order: TuesdayLevelSelection and
	/// TuesdaySeasonLevelSelection are tested before LevelSelection because both names contain it.
	/// Each menu branch instantiates its prefab, stores it as currentScreen and sets HUD
	/// navigation, background, colour and texts.
	/// </summary>
	IEnumerator waitAndLoad(string pSceneName){
		yield return new WaitForSeconds(0.1f);
		
		if(pSceneName.Contains("TuesdayLevelSelection")){
			TuesdayLevelSelection levelScreen = (TuesdayLevelSelection)Instantiate(tuesdaylevelScreenPrefab);
			currentScreen = levelScreen.transform;
			// Hud
			hud.displayNavigation();
			hud.hideTopHeader();
			hud.setBackground(true);
			// Tuesday levels reached during a season use the old-season colour; the others use
			// white.
			if(PlayerInfo.Instance.isDuringTuesdaySeason()){
				hud.changeColor(Constants.COLOR_OLD_SEASON);
			}else{
				hud.changeColor(Color.white);
			}
		}else if(pSceneName.Contains("TuesdaySeasonLevelSelection")){
			// Coming back here from a redone season level ends that redo mode and clears the saved
			// season continue data.
			if(PlayerInfo.Instance.isDuringRedoneSeasonLevel){
				PlayerInfo.Instance.reinitDuringRedoneSeason();
				//reinit continuegin in title screen
				PlayerInfo.Instance.resetContinueTuesdaySeasonLevel();
			}
			TuesdaySeasonLevelSelectionGallery levelScreen = (TuesdaySeasonLevelSelectionGallery)Instantiate(tuesdaySeasonlevelScreenPrefab);
			currentScreen = levelScreen.transform;
			// Hud
			hud.displayNavigation();
			hud.setBackground(true);
			// Season numbers start at 1 while the array is 0-based: season 3 reads entry 2 of
			// season_year[].
			hud.setTexts(LanguageManager.Instance.getStringArray("season_year[]",PlayerInfo.Instance.getCurrentSeason()-1),string.Empty);
			hud.changeColor(Constants.COLOR_OLD_SEASON);
		}else if(pSceneName.Contains("LevelSelection")){
			LevelSelection levelScreen = (LevelSelection)Instantiate(levelScreenPrefab);
			currentScreen = levelScreen.transform;
			// Hud
			hud.displayNavigation();
			hud.setBackground(true);
			hud.changeColor(PlayerInfo.Instance.currentDifficulty);
			// The title is the difficulty name and the subtitle is the localized gallery word plus
			// currentGallery, e.g. gallery 4 for currentGallery 4.
			hud.setTexts(LanguageManager.Instance.getStringArray("title_difficulty[]",PlayerInfo.Instance.currentDifficulty),LanguageManager.Instance.getString("gallery")+" "+(PlayerInfo.Instance.currentGallery));
		}else if(pSceneName.Contains("GallerySelection")){
			GallerySelection screen = (GallerySelection)Instantiate(gallerySelection);
			currentScreen = screen.transform;
			// Hud
			hud.displayNavigation();
			hud.setBackground(true);
			hud.changeColor(PlayerInfo.Instance.currentDifficulty);
			hud.setTexts(LanguageManager.Instance.getStringArray("title_difficulty[]",PlayerInfo.Instance.currentDifficulty),string.Empty);
		}else if(pSceneName.Contains("DifficultySelection")){
			Transform screen = (Transform)Instantiate(difficultySelection);
			// The second page of the difficulty screen is placed two screen widths to the right of
			// the first; btNextDifficulty and btPreviousDifficulty slide between x = -2×width and
			// 0.
			screen.GetChild(1).position = screen.GetChild(0).position + new Vector3(Screen.width*2,0,0); 
			currentScreen = screen.transform;
			// Hud
			hud.displayNavigation();
			hud.setBackground(true);
			hud.changeColor(new Color(1,1,1));
			hud.setTexts(string.Empty,string.Empty);
		}else if(pSceneName.Contains("SeasonSelection")){
			Transform screen = (Transform)Instantiate(seasonSelection);
			currentScreen = screen.transform;
			// Hud
			hud.displayNavigation();
			hud.setBackground(true);
			hud.changeColor(Constants.COLOR_OLD_SEASON);
			hud.setTexts(string.Empty,string.Empty);
		}else if(pSceneName.Contains("OptionsScreen")){
			Transform screen = (Transform)Instantiate(optionsScreen);
			currentScreen = screen.transform;
			// Hud
			hud.displayNavigation();
			hud.setBackground(true);
			hud.changeColor(new Color(1,1,1));
			hud.setTexts(LanguageManager.Instance.getString("options"),string.Empty);
		}else if(pSceneName.Contains("GameScene")){
			// The game scene replaces the whole scene, so currentScreen is not set; music is
			// paused first when the main camera carries a TuesdayCamera.
			if(Camera.main.GetComponent<TuesdayCamera>() != null){
				Camera.main.GetComponent<TuesdayCamera>().musicManager.pauseMusic();
			}
			SceneManager.LoadScene("GameScene");
		}else if(pSceneName.Contains("TitleScene")){ // Title screen
			Transform screen = (Transform)Instantiate(titleScreenPrefab);
			currentScreen = screen;
			// Hud
			hud.hideNavigation();
			hud.setBackground(true);
			hud.changeColor(Color.white);
			// Leaving for the title resets the current season to -1.
			PlayerInfo.Instance.setCurrentSeason(-1);
		}
	}
	
	public void gotoPreviousScene(){
	}
	
	/** 	
		Handle buttons actions
		PARAMS
			pButton	: button
	*/
	private void handleButtonDetection(Button pButton){
		// Normal actions need no popup of this class, a true clickAction and no popup in the
		// PopupManager. Branch order matters because of Contains: the two season-level names are
		// tested before the generic Level match that would also catch them. When those conditions
		// fail, the outer else-if chain further down handles only the buttons that live in popups.
		if(currentPopup == null && pButton.clickAction() && popupManager != null && popupManager.getCurrentPopup() == null){
			// bt sound
			soundSource.clip = audioClipButton;
			soundSource.Play();

			// Seaon tuesday
			if(pButton.name.Contains("btTuesdaySeasonLevel") && !galleryHaveMoved){
				PlayerInfo.Instance.setCurrentSeasonWeek(pButton.GetComponent<ButtonTuesdaySeasonLevel>().idLevel);
				changeScene("TuesdayLevelSelection");	
			}else if(pButton.name.Contains("buttonRestartSeasonLevel")){ // Restart seasonlevel
				PlayerInfo.Instance.activeDuringRedoneSeason();
				changeScene("TuesdayLevelSelection");
			}else if(pButton.name.Contains("Level") && !galleryHaveMoved){ // Level
				// Picking a different level during a Tuesday season clears the saved slot string,
				// so it is not resumed with another level.
				if(PlayerInfo.Instance.isDuringTuesdaySeason() && PlayerInfo.Instance.currentLevel != pButton.GetComponent<Level>().levelId){
					PlayerInfo.Instance.setContinueTuesdaySeasonLevelSlots(string.Empty);
				}
				
				PlayerInfo.Instance.currentLevel = pButton.GetComponent<Level>().levelId;
				changeScene("GameScene");
			}else if(pButton.name.Contains("Play")){ // Play normal
				PlayerInfo.Instance.isCurrentLevelIsTuesday = false;
				
				PlayerInfo.Instance.isContinueTuesdaySeasonLevel = false;
				
				// Tutorial states 1 and 2 double as level ids: state 2 starts level 2 directly.
				if(PlayerInfo.Instance.getTutorialState() == 1 || PlayerInfo.Instance.getTutorialState() == 2){
					PlayerInfo.Instance.currentLevel = PlayerInfo.Instance.getTutorialState();
					changeScene("GameScene");
				}else if(PlayerInfo.Instance.getContinueLevelId() >= 0){ // last saved one
					PlayerInfo.Instance.isCurrentLevelIsTuesday = false;
					PlayerInfo.Instance.currentGallery = (short)PlayerInfo.Instance.getGalleryFromLevelId(PlayerInfo.Instance.getContinueLevelId());
					PlayerInfo.Instance.currentDifficulty = (short)PlayerInfo.Instance.getDifficultyFromLevelId(PlayerInfo.Instance.getContinueLevelId());
					PlayerInfo.Instance.isContinueLevel = true;
					changeScene("GameScene");
				}else{
					changeScene("DifficultySelection");
				}
			}else if(pButton.name.Contains("btEasy")){ // Easy
				PlayerInfo.Instance.currentDifficulty = 0;
				
				PlayerInfo.Instance.galleryColor = pButton.label.GetComponent<PaintMessage>().background.color;

				changeScene("GallerySelection");
			}else if(pButton.name.Contains("btMedium")){
				PlayerInfo.Instance.currentDifficulty = 1;
				
				PlayerInfo.Instance.galleryColor = pButton.label.GetComponent<PaintMessage>().background.color;

				changeScene("GallerySelection");
			}else if(pButton.name.Contains("btHard")){
				PlayerInfo.Instance.currentDifficulty = 2;
				
				PlayerInfo.Instance.galleryColor = pButton.label.GetComponent<PaintMessage>().background.color;

				changeScene("GallerySelection");
			}else if(pButton.name.Contains("btExtreme")){
				PlayerInfo.Instance.currentDifficulty = 3;
				
				PlayerInfo.Instance.galleryColor = pButton.label.GetComponent<PaintMessage>().background.color;

				changeScene("GallerySelection");
			}else if(pButton.name.Contains("btBonus1")){
				PlayerInfo.Instance.currentDifficulty = 4;
				
				PlayerInfo.Instance.galleryColor = pButton.label.GetComponent<PaintMessage>().background.color;

				changeScene("GallerySelection");
			}else if(pButton.name.Contains("btBonus2")){
				PlayerInfo.Instance.currentDifficulty = 5;
				
				PlayerInfo.Instance.galleryColor = pButton.label.GetComponent<PaintMessage>().background.color;

				changeScene("GallerySelection");
			}else if(pButton.name.Contains("btBonus3")){
				PlayerInfo.Instance.currentDifficulty = 6;
				
				PlayerInfo.Instance.galleryColor = pButton.label.GetComponent<PaintMessage>().background.color;

				changeScene("GallerySelection");
			}else if(pButton.name.Contains("btRandom")){ //RAndom launche one random level on the selected difficulty
				// Without a ButtonRandomLevel component the tap does nothing.
				ButtonRandomLevel btR = pButton.GetComponent<ButtonRandomLevel>();

				if(btR != null){
					launchRandomLevel(btR.difficulty);
				}
			} else if(pButton.name == "continueNormalRemoveBt"){  // Remove reset normal
				// These names must match exactly; the popup records which progress kind it was
				// opened for, and btRemoveProgressOk reads that back.
				popupManager.displayPopupRemoveProgressLevel(false);
			}else if(pButton.name == "continueTuesdayRemoveBt"){ // remove reset tuesday
				popupManager.displayPopupRemoveProgressLevel(true);
			
			}else if(pButton.name == "continueSeasonTuesdayRemoveBt"){ // remove all reset seasontuesday
				popupManager.displayPopupRemoveProgressLevelSeason();
				
			}else if(pButton.name.Contains("btGallery")){
				// allow to select gallery and go to the level 
				PlayerInfo.Instance.currentGallery = (short)pButton.GetComponent<ButtonGallery>().galleryId;

				changeScene("LevelSelection");
				
			}else if(pButton.name.Contains("btContinue")){
				PlayerInfo.Instance.isCurrentLevelIsTuesday = false;
				
				PlayerInfo.Instance.isContinueTuesdaySeasonLevel = false;
				
				PlayerInfo.Instance.currentGallery = (short)PlayerInfo.Instance.getGalleryFromLevelId(PlayerInfo.Instance.getContinueLevelId());
				PlayerInfo.Instance.currentDifficulty = (short)PlayerInfo.Instance.getDifficultyFromLevelId(PlayerInfo.Instance.getContinueLevelId());
				PlayerInfo.Instance.isContinueLevel = true;
				
				changeScene("GameScene");
			} else if(pButton.name == "btDeleteContinue"){
				// Clears the normal, Tuesday and Tuesday season saved progress together.
				PlayerInfo.Instance.resetContinueLevel();
				PlayerInfo.Instance.resetContinueTuesdaysLevel();
				PlayerInfo.Instance.resetContinueTuesdaySeasonLevel();
			}else if(pButton.name == "btTuesday"){
				// Entering the plain Tuesday list sets the season to -1 and drops season
				// continuation.
				PlayerInfo.Instance.setCurrentSeason(-1);
				PlayerInfo.Instance.isContinueTuesdaySeasonLevel = false;
				changeScene("TuesdayLevelSelection");
			}else if(pButton.name == "btTuesdaySeason"){ // Tuesday season view 

				// A saved season level (id of 0 or more) restores its season, week and level and
				// goes straight to the game; otherwise the season list opens.
				if(PlayerInfo.Instance.getContinueTuesdaySeasonLevelId() >= 0){
					PlayerInfo.Instance.isCurrentLevelIsTuesday = true;
					PlayerInfo.Instance.isContinueTuesdaySeasonLevel = true;
					PlayerInfo.Instance.setCurrentSeason(PlayerInfo.Instance.getContinueTuesdaySeasonSeason());
					PlayerInfo.Instance.setCurrentSeasonWeek(PlayerInfo.Instance.getContinueTuesdaySeasonWeek());
					
					PlayerInfo.Instance.currentLevel = (short)PlayerInfo.Instance.getContinueTuesdaySeasonLevelId();
					changeScene("GameScene");
				}else{
					changeScene("SeasonSelection");
				}
			}else if(pButton.name.Contains("btNextDifficulty")){
				// Slides the button's grandparent to x = -2×screen width over 0.5 s; when that
				// grandparent is the difficulty screen, its second page lands where the first was.
				GameObject tmpGo = (pButton.transform.parent.parent).gameObject;
				iTween.MoveTo(tmpGo,iTween.Hash("x",-(Screen.width*2),"time",0.5f));
			}else if(pButton.name.Contains("btPreviousDifficulty")){
				GameObject tmpGo = (pButton.transform.parent.parent).gameObject;
				iTween.MoveTo(tmpGo,iTween.Hash("x",0,"time",0.5f));
			}else if(pButton.name.Contains("btSeason")){
				PlayerInfo.Instance.setCurrentSeason(pButton.GetComponent<ButtonMenuTuesdaySeason>().year);
				changeScene("TuesdaySeasonLevelSelection");
			}else if(pButton.name.Contains("btBack")){
				// On the title screen the back button opens options; elsewhere it steps back one
				// screen.
				if(currentScreen != null && currentScreen.name.Contains("Title")){
					changeScene("OptionsScreen");
				}else{
					changeToPreviousScene();
				}
			}else if(pButton.name.Contains("btClosePopup")){
				popupManager.closePopup();
			}else if(pButton.name.Contains("btGooglePopup")){
				popupManager.displayPopupGooglePlay();
			}else if(pButton.name.Contains("btWebSite")){
				Application.OpenURL("http://www.calralor.example");
			}else if(pButton.name.Contains("btTwitter")){
				Application.OpenURL("https://twitter.com/CalraLor");
			}else if(pButton.name.Contains("btFacebook")){
				Application.OpenURL("https://www.facebook.com/calralor");
			}else if(pButton.name.Contains("btRestore")){ // restore purchase
			}else if(pButton.name.Contains("btCredit")){
				popupManager.displayPopupCredit();
			}else if(pButton.name.Contains("btTuto")){
				// Shows the full tutorial text; keeping the bubble in currentPopup routes later
				// taps to the popup branches.
				currentPopup = hud.topHeader.catavatar.speak(PlayerInfo.Instance.getAllTutorialString(),0,new Vector3(-230,100,-50)).transform;
			}else if(pButton.name.Contains("buttonPostFacebook")){
				// When not logged in, only a login attempt is made here and nothing is posted.
				if(!Facebook.Unity.FB.IsLoggedIn){
            		FacebookManager.instance.tryLogIn();
            	} else {
            		StartCoroutine(takeScreenshotToFacebook(LanguageManager.Instance.getString("facebook_tuesday_message")));
            	}
			}else if(pButton.name.Contains("btShare")){
				
				Debug.Log ("ha  ho");

				if(!Facebook.Unity.FB.IsLoggedIn){
            		FacebookManager.instance.tryLogIn();
            	} else {
            		shareToFacebook();
            	}
			}else if(pButton.name.Contains("btLoadCloudData")){
			}else if(pButton.name.Contains("btAchievement")){
				
					// The achievements view needs an authenticated local user; the callback shows
					// it on success and closes one popup whatever the result.
					if(!Social.localUser.authenticated){
						Social.localUser.Authenticate(delegate(bool success){
							if(success) {         
								Social.ShowAchievementsUI();    
							} 
							popupManager.closePopup(1);
						});
					}else{
						Social.ShowAchievementsUI();   
					}

			}else if(pButton.name.Contains("btHighscores")){
				// Same authentication flow as achievements, for the leaderboard view.
				if(!Social.localUser.authenticated){
					Social.localUser.Authenticate(delegate(bool success){
						if(success) {         
							Social.ShowLeaderboardUI();         
						} 
						popupManager.closePopup(1);
					});
				}else{
					Social.ShowLeaderboardUI();  
				}
			} 
			else if(pButton.name.Contains("btPremium")){ // unlock premium
				UnityIAP_PicrossAssets.instance.purchaseItem("com.calralor.logicart.no_ads");
			}
		}else if(pButton.name.Contains("btShare")){
				
				Debug.Log ("ha  ho");

				if(!Facebook.Unity.FB.IsLoggedIn){
            		FacebookManager.instance.tryLogIn();
            	}

if(currentPopup != null){
				Destroy(currentPopup.gameObject);
			}
				popupManager.closePopup();
			}else if(pButton.name.Contains("btClosePopup")){
			if(currentPopup != null){
				Destroy(currentPopup.gameObject);
			}
				popupManager.closePopup();
		}else if(pButton.name.Contains("btRemoveProgressOk")){ // ok to remove progress 
			// titleScreen is null when the current screen is not the title screen. The progress is
			// still reset, but no title widgets are updated.
			TitleScreen titleScreen = currentScreen.GetComponent<TitleScreen>();
			
			// The manager's flags tell which progress the confirmation was opened for: season is
			// checked before plain Tuesday, and neither means normal levels. On the title screen
			// the matching continue marker is hidden and its button text reset.
			if(popupManager.popupRemoveProgressLevelIsTuesdaySeason){
				PlayerInfo.Instance.resetContinueTuesdaySeasonLevel();
				
				if(titleScreen != null){
					titleScreen.seasontuesdayContinueSprite.GetComponent<Renderer>().enabled = false;
					titleScreen.btSeason.label.text = LanguageManager.Instance.getString("menu_season");
				}
			}else if(popupManager.popupRemoveProgressLevelIsTuesday){
				PlayerInfo.Instance.resetContinueTuesdaysLevel();
				
				if(titleScreen != null){
					titleScreen.tuesdayContinueSprite.GetComponent<Renderer>().enabled = false;
					titleScreen.btTuesday.label.text = LanguageManager.Instance.getString("menu_tuesday");
				}
			}else{
				PlayerInfo.Instance.resetContinueLevel();
				
				if(titleScreen != null){
					titleScreen.continueSprite.GetComponent<Renderer>().enabled = false;
					titleScreen.btPlay.label.text = LanguageManager.Instance.getString("menu_play");
				}
			}
			
			popupManager.closePopup();

		}else if(pButton.name.Contains("btGoogleOk")){
			// The wait popup is shown right after authentication starts; the callback closes it
			// whatever the outcome.
			popupManager.closePopup();
			
			if(!Social.localUser.authenticated){
				Social.localUser.Authenticate(delegate(bool success){
							popupManager.closePopup(1);
						});
				popupManager.displayPopupWait();
			}
		}else if(pButton.name.Contains("btSelectCloudSave")){
			// Choosing cloud or local save replaces the current popup with the matching
			// confirmation popup.
			if(currentPopup != null){
				Destroy(currentPopup.gameObject);
			}
			popupManager.closePopup();
			popupManager.displayPopupConfirmationCloud();
		}else if(pButton.name.Contains("btSelectLocalSave")){
			if(currentPopup != null){
				Destroy(currentPopup.gameObject);
			}
			popupManager.closePopup();
			popupManager.displayPopupConfirmationLocal();
		}
	}
	
	private void launchRandomLevel(int pDifficulty) {
		// Level ids are grouped by difficulty, each block NUMBER_OF_LEVEL_PER_DIFFICULTY long, so
		// this is the offset just before the chosen difficulty's first level.
		int difficultyStart = pDifficulty * Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY;
		// The int overload of Random.Range excludes its upper bound, so the +1 gives ids from
		// difficultyStart+1 to difficultyStart plus galleries×levels. E.g. if both products were
		// 40, difficulty 2 draws 80 to 119 and plays 81 to 120.
		int rd = Random.Range(difficultyStart, difficultyStart + (Constants.NUMBER_OF_GALLERY_PER_DIFFICULTY * Constants.NUMBER_OF_LEVEL_PER_GALLERY)) + 1;

		PlayerInfo.Instance.currentLevel = (short)rd;
		PlayerInfo.Instance.currentGallery = (short)PlayerInfo.Instance.getGalleryFromLevelId(rd);
		PlayerInfo.Instance.currentDifficulty = (short)PlayerInfo.Instance.getDifficultyFromLevelId(rd);

		changeScene("GameScene");
	}
	
	
	/// <summary>
	/// Starts the screenshot post once a login result arrives, whatever it says, provided it is not
	/// null.
	/// </summary>
	private void loginBeforeScreenShotsCallBack(Facebook.Unity.ILoginResult result) {
		if (result != null) {
			StartCoroutine(takeScreenshotToFacebook(LanguageManager.Instance.getString("facebook_tuesday_message")));
		}
	}
	
	/// <summary>
	/// Waits for the end of the frame so ReadPixels copies the fully rendered screen, encodes it as
	/// PNG, frees the texture, then posts it with a message and app link to the user's photos
	/// through the Facebook Graph API. The screenshot popup is shown at once, without waiting for
	/// the response.
	/// </summary>
	public IEnumerator takeScreenshotToFacebook(string pText) {
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		
		tex.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		tex.Apply();

		byte[] screenshot = tex.EncodeToPNG();
		Destroy(tex);

		var wwwForm = new WWWForm();
		string message  = pText;
		wwwForm.AddField("message", message);
		wwwForm.AddField("link", "http" + "://apps.facebook.com/" + Facebook.Unity.FB.AppId);
		wwwForm.AddBinaryData("image", screenshot, "HungryCatPicross.png");
		
		Facebook.Unity.FB.API("me/photos", Facebook.Unity.HttpMethod.POST, takeScreenshotToFacebookCallback, wwwForm);
		popupManager.displayScreenShot();
	}
	
	
	private void takeScreenshotToFacebookCallback (Facebook.Unity.IGraphResult result) {
		if (result != null) {
			// The raw response is parsed as JSON: a cancelled key shows the cancel message, an
			// error key the error message, and otherwise the feedback overlay collapses vertically
			// before the sent message appears.
			var dict = SimpleJSON.JSON.Parse(result.RawResult);
			if (dict["cancelled"] != null) {
				HUDManager.instance.messageView.display(LanguageManager.Instance.getString("cancel"));
			}else{
				if (dict["error"] != null) {
					HUDManager.instance.messageView.display(LanguageManager.Instance.getString("error"));
				} else {
					
					screenshotFeedBack.gameObject.SetActive(true);
					// iTween calls hideScreenshotFeedBack by name on this object when the 0.5 s
					// tween ends, so the method name must stay in step with this string.
					iTween.ScaleTo(screenshotFeedBack.gameObject,iTween.Hash("y",0f,"time",0.5f,"oncomplete","hideScreenshotFeedBack","oncompletetarget",gameObject));
					
					HUDManager.instance.messageView.display(LanguageManager.Instance.getString("photo_sent"));
					
				}
			}
		}
	}
	
	private void hideScreenshotFeedBack() {
		screenshotFeedBack.gameObject.SetActive(false);
		// Scale is restored so the next feedback starts at full size.
		screenshotFeedBack.localScale = Vector3.one;
	}
	
	public void shareToFacebook () {
		// Shares a fixed page link; ShareCallback only logs the outcome.
		Facebook.Unity.FB.ShareLink(new System.Uri("https://www.facebook.com/calralor/"), callback: ShareCallback);
	}
	
	private void ShareCallback (Facebook.Unity.IShareResult result) {
		if (result.Cancelled || !string.IsNullOrEmpty(result.Error)) {
			Debug.Log("ShareLink Error: "+result.Error);
		} else if (!string.IsNullOrEmpty(result.PostId)) {
			// Print post identifier of the shared content
			Debug.Log(result.PostId);
		} else {
			// Share succeeded without postID
			Debug.Log("ShareLink success!");
		}
	}
	
	/**
		Return to previous screen depending on the currentScreen
	*/
	private void changeToPreviousScene(){
		// Back targets are chosen by Contains on the current screen's name in this order;
		// TuesdaySeasonLevelSelection must come before LevelSelection because it contains it. The
		// Tuesday list clears the current level and returns to the season list during a season,
		// otherwise to the title; on the title screen the app quits.
		if(currentScreen.name.Contains("TuesdayLevelSelection")){ // Tuesday level view
			PlayerInfo.Instance.currentLevel = -1;
			if(PlayerInfo.Instance.isDuringTuesdaySeason()){
				changeScene("TuesdaySeasonLevelSelection");
			}else{
				changeScene("TitleScene");
			}
		}else if(currentScreen.name.Contains("TuesdaySeasonLevelSelection")){ // Tuesday season level view
			changeScene("SeasonSelection");
		}else if(currentScreen.name.Contains("SeasonSelection")){ // season selection
			changeScene("TitleScene");
		}else if(currentScreen.name.Contains("LevelSelection")){ // Level selection
			changeScene("GallerySelection");
		}else if(currentScreen.name.Contains("GallerySelection")){ // Gallery selection
			changeScene("DifficultySelection");
		}else if(currentScreen.name.Contains("DifficultySelection")){ // Mode selection
			changeScene("TitleScene");
		}else if(currentScreen.name.Contains("Option")){ 
			changeScene("TitleScene");
		}else if(currentScreen.name.Contains("Title")){ // Title screen
			Application.Quit();
		}
	}
	/**
		Move the gallery accordingly to the pX in parameter
	*/
	private void moveGallery(float pX){
		// Only LevelSelection and TuesdaySeasonLevelSelectionGallery screens take drags; other
		// screens ignore them. Each frame's moveBy result replaces galleryHaveMoved.
		if(currentScreen != null){
			LevelSelection levelSel = currentScreen.GetComponent<LevelSelection>();
			if(levelSel != null){
				galleryHaveMoved = levelSel.moveBy(pX);
			}else{
				TuesdaySeasonLevelSelectionGallery tuesdaySeasonLevel = currentScreen.GetComponent<TuesdaySeasonLevelSelectionGallery>();
				if(tuesdaySeasonLevel != null){
					galleryHaveMoved = tuesdaySeasonLevel.moveBy(pX);
				}
			}
		}
	}
	
	private void releaseGallery(float pX){
		// Hands the last partial delta to the same two screen types as moveGallery, via releaseBy.
		if(currentScreen != null){
			LevelSelection levelSel = currentScreen.GetComponent<LevelSelection>();
			if(levelSel != null){
				levelSel.releaseBy(pX);
			}else{
				TuesdaySeasonLevelSelectionGallery tuesdaySeasonLevel = currentScreen.GetComponent<TuesdaySeasonLevelSelectionGallery>();
				if(tuesdaySeasonLevel != null){
					tuesdaySeasonLevel.releaseBy(pX);
				}
			}
		}
	}
	
	public static float getCameraSize(){
		return Camera.main.orthographicSize;
	}
	
	public static float getXLeftBorder(){
		// Screen.width/2 is integer division done before conversion to float: a width of 1081
		// gives -540.
		return -Screen.width/2;
	}
	
	public static float getXRightBorder(){
		return Screen.width/2;
	}
	
	public static float getYTopBorder(){
		// Same value as getCameraSize: half the orthographic view height in world units.
		return Camera.main.orthographicSize;
	}
}
