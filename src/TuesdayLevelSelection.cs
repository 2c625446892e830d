/*
 * Builds a 3×3 grid of nine Tuesday level buttons, either from XML resources of the current season
 * or from XML cached in PlayerInfo after a download. Outside a season, Start runs getTuesdayWeek,
 * which asks the server for the week number; for a new week it downloads all nine levels through
 * getAllLevels before displayLevels runs, and otherwise it resumes a saved level or shows the
 * cached grid. During a season, displayLevels runs at once. displayLevels also plays the reveal
 * and sardine reward for the level just completed and grants a bonus once all nine pictures are
 * shown. Update reloads the scene when the timer asks and shows the added-sardines counter only
 * while it is above zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using ChartboostSDK;
#pragma warning disable 0649


public class TuesdayLevelSelection : MonoBehaviour
{
		public Button levelButtonPrefab;
		public exSpriteBorder paintedBorder;
		public exSpriteFont titleLabel;
		public exSpriteFont tuesdayTimeLabel;
		public TuesdayTimeLeft tuesdayTimeLeft;
		public Transform popupTuesdayFinished;
		public Transform popupNewTuesday;
		public IncrementalText sardines;
		public IncrementalText sardinesAdded;
		public Button buttonFacebook;
		public Button buttonRestartSeasonLevel;
		public Transform screenshotFeedBack;
		private float paintFrameWidth;
		private float paintFrameHeight;
		private ScreensManager screenManager;
		private float paddingX;
		private float paddingY;

		// Use this for initialization
		void Start ()
		{
				// Grid origin in local units; the first button's centre is at paddingX plus half a
				// frame width, at height paddingY.
				paddingX = -200;
				paddingY = 370;
				// TitleScreen reads this flag after a game to choose TuesdayLevelSelection over
				// LevelSelection.
				PlayerInfo.Instance.isCurrentLevelIsTuesday = true;
				if (!PlayerInfo.Instance.isDuringTuesdaySeason ()) {
						StartCoroutine (getTuesdayWeek ());
				} else {
						tuesdayTimeLabel.GetComponent<Renderer> ().enabled = false;
						tuesdayTimeLeft.GetComponent<Renderer> ().enabled = false;
						titleLabel.text = LanguageManager.Instance.getString ("week") + " " + PlayerInfo.Instance.getCurrentSeasonWeek ();
						displayLevels ();
				}

				sardinesAdded.transform.GetComponent<Renderer> ().enabled = false;
				sardinesAdded.displayPlus = true;
				sardines.setTextDirect (PlayerInfo.Instance.getSardines ());

				// Achievements 7 and 8 are both fed the same count of completed Tuesday levels.
				AchievementManager.Instance.checkAndReplaceAchievement(7,PlayerInfo.Instance.NumberOfTuesdayLevelCompleted);
				AchievementManager.Instance.checkAndReplaceAchievement(8,PlayerInfo.Instance.NumberOfTuesdayLevelCompleted);
		}
		
		void Awake(){
				// Both buttons start hidden; displayLevels shows one of them only when all nine
				// levels are finished.
				buttonFacebook.gameObject.SetActive (false);
				buttonRestartSeasonLevel.gameObject.SetActive (false);
				// Awake runs before Start, so the interstitial and the ad timer reset happen
				// before any grid is built.
				if (PlayerInfo.Instance.shouldDisplayInterstitielAds ()) {
						PlayerInfo.Instance.reinitAdTimer ();
						Chartboost.showInterstitial(CBLocation.Default);
				}
		}

	private ScreensManager getScreenManager() {
		// Cached on first use; the object must be parented under an object holding a
		// ScreensManager.
		if (screenManager == null) {
			screenManager = transform.parent.GetComponent<ScreensManager>();
		}
		return screenManager;
		}

		private void displayLevels ()
		{
				int nbLevelFound = 0;
				string tmpXmlString;
				bool mustOpenLevel=false;
				string path;
				bool[] tmpSeasonTab =null;
				if(PlayerInfo.Instance.isDuringTuesdaySeason()){
					// Filled only during a season, and read only in the season branch below,
					// indexed by levelID 0 to 8.
					tmpSeasonTab = PlayerInfo.Instance.getSeasonLevelFinishForWeek((short)PlayerInfo.Instance.getCurrentSeasonWeek());
				}
				for (int levelID=0; levelID<9; levelID++) {
						
						Button instance = (Button)Instantiate (levelButtonPrefab);
						instance.name = "TuesdayLevel";
						// Buttons are indexed 0 to 8 here, while the Level component holds a
						// 1-based id from 1 to 9.
						instance.GetComponent<Level> ().levelId = (short)(levelID + 1);
						instance.transform.parent = gameObject.transform;
					if(PlayerInfo.Instance.isDuringTuesdaySeason()){
						// Example: season 2, week 5, levelID 0 gives "Levels/Season2/Tlevel_05_1";
						// weeks of 10 or more get no leading zero.
						path ="Levels/Season"+PlayerInfo.Instance.getCurrentSeason().ToString()+"/Tlevel_"+(PlayerInfo.Instance.getCurrentSeasonWeek()<10?"0":string.Empty) +PlayerInfo.Instance.getCurrentSeasonWeek().ToString()+"_"+(levelID+1).ToString();
						TextAsset txt = 	(TextAsset)Resources.Load(path,typeof(TextAsset));
						
						XmlDocument xmlDoc = new XmlDocument ();
						if(txt != null){
							xmlDoc.LoadXml (txt.text);
							instance.GetComponent<Level> ().initThumbnailTuesdayImage (xmlDoc);	
						}else{
							// A missing resource ends the method at once, leaving the buttons
							// built so far and skipping the border layout and the bonus.
							return;
						}
						
					}else{
						tmpXmlString = PlayerInfo.Instance.getTuesdayXml (levelID);
						// "Error" is the marker getAllLevels writes before each download;
						// resetting the week to 0 makes getTuesdayWeek treat the cache as stale
						// for any nonzero server week.
						if (tmpXmlString!=null && tmpXmlString.Contains ("Error")) {
							PlayerInfo.Instance.setCurrentWeek(0);
						titleLabel.text = LanguageManager.Instance.getString ("error_connection_tuesday");
					
						return;
				} 
						instance.GetComponent<Level> ().initThumbnailTuesdayImage (tmpXmlString);
					}
						exSprite mFixedFrame = instance.GetComponent<Level> ().GetComponent<exSprite> ();
						
						mFixedFrame.SetSprite (mFixedFrame.atlas, mFixedFrame.atlas.GetIndexByName ("tuesdayFrame"), false);
						
						// Cell pitch is the frame size plus 16 horizontally and 44 vertically.
						paintFrameWidth = mFixedFrame.width + 16;
						paintFrameHeight = mFixedFrame.height + 44;
						
						// For levelID 5: column 5 % 3 = 2 and row (-5) / 3 = -1 (C# truncates
						// toward zero), so x = 2·pitchW - 200 + w/2 and y = 370 - pitchH; z = -5
						// puts later buttons nearer the camera.
						instance.transform.localPosition = new Vector3 (levelID % 3 * paintFrameWidth + paddingX + mFixedFrame.width / 2, -levelID / 3 * paintFrameHeight + paddingY, -levelID);

					// Finished levels show their picture; unfinished ones are hidden and raised by
					// 20 units.
					bool mustShowPicture =false;
					if(PlayerInfo.Instance.isDuringTuesdaySeason()){
						if(tmpSeasonTab[levelID]){
							mustShowPicture = true;
						}
					} else if (PlayerInfo.Instance.isTuesdayLevelFinished (levelID)) {
						mustShowPicture = true;
					}
					if(!mustShowPicture){
						instance.GetComponent<Level> ().hide ();
							instance.transform.localPosition = new Vector3 (instance.transform.localPosition.x, instance.transform.localPosition.y + 20, instance.transform.localPosition.z);
					} else {
							instance.GetComponent<Renderer> ().enabled = false;
							// Animation d'apparition
								if(PlayerInfo.Instance.revealLevel && PlayerInfo.Instance.currentLevel-1 ==levelID){
										mustOpenLevel=true;
										PlayerInfo.Instance.revealLevel =false;
										iTween.PunchRotation (instance.gameObject, iTween.Hash ("y", 720f, "time", 1.5f, "easeType","easeOutCirc"));
										// A replayed season level gives no sardines, but
										// sardineToAddTmp is cleared in both cases.
										if(!PlayerInfo.Instance.isDuringRedoneSeasonLevel){
											sardinesAdded.setTextDirect (PlayerInfo.Instance.sardineToAddTmp);
											iTween.PunchScale (sardinesAdded.gameObject, new Vector3 (-1, -1, 0), 0.5f);
											sardinesAdded.transform.GetComponent<Renderer> ().enabled = true;
											PlayerInfo.Instance.addSardines (PlayerInfo.Instance.sardineToAddTmp);
											StartCoroutine(waitAndIncreaseSardine());
										}
									PlayerInfo.Instance.sardineToAddTmp=0;
							}
							
						// Counts only shown pictures, so 9 means every level of the week is
						// finished.
						nbLevelFound++;
					

						
					}
				}

				// The border is sized from the last button's cell pitch: three cells plus margins
				// of 44 by 70.
				paintedBorder.transform.position = new Vector3 (paddingX - 26, paddingY + 56, 1);
				paintedBorder.width = paintFrameWidth * 3 + 44;
				paintedBorder.height = paintFrameHeight * 3 + 70;
				
				// All nine finished: outside a season the title switches to the week-over text;
				// during a season the restart button goes 42 units below the border.
				if (nbLevelFound == 9) {
						if(Constants.SOCIAL_SHARE_ACTIVE){
							// Share line
							buttonFacebook.gameObject.SetActive(true);
					buttonFacebook.transform.position = new Vector3 (paintedBorder.transform.position.x + paintedBorder.width, paintedBorder.transform.position.y - paintedBorder.height-42, 0);
						}
					if(!PlayerInfo.Instance.isDuringTuesdaySeason()){

					titleLabel.text = LanguageManager.Instance.getString ("tuesday_over");
					tuesdayTimeLabel.text = LanguageManager.Instance.getString ("time_next_picture");
							
					}else{
						buttonRestartSeasonLevel.gameObject.SetActive(true);
						buttonRestartSeasonLevel.transform.position = new Vector3 (0f, paintedBorder.transform.position.y - paintedBorder.height-42, 0);
						
					}

						// True only when the ninth level was revealed in this call; its bonus of
						// 3000 in a season or 10000 otherwise comes on top of that level's own
						// sardines.
						if (mustOpenLevel) {
								PlayerInfo.Instance.revealLevel = false;
								if (PlayerInfo.Instance.isDuringTuesdaySeason ()) {
										sardinesAdded.setTextDirect (3000);
										iTween.PunchScale (sardinesAdded.gameObject, new Vector3 (-1, -1, 0), 0.5f);
										sardinesAdded.transform.GetComponent<Renderer> ().enabled = true;
										PlayerInfo.Instance.addSardines (3000);
										StartCoroutine (waitAndIncreaseSardine ());
								} else {
										sardinesAdded.setTextDirect (10000);
										iTween.PunchScale (sardinesAdded.gameObject, new Vector3 (-1, -1, 0), 0.5f);
										sardinesAdded.transform.GetComponent<Renderer> ().enabled = true;
										PlayerInfo.Instance.addSardines (10000);
										StartCoroutine (waitAndIncreaseSardine ());
										TuesdayCamera camera = Camera.main.GetComponent<TuesdayCamera> ();
										if (camera != null) {
												// The finished-week popup appears only outside a
												// season and only if the main camera carries a
												// TuesdayCamera.
												camera.screenManager.setCurrentPopup (camera.displayPopup (popupTuesdayFinished.transform, 1));
										}
								}
						}
				}
		}

		/// <summary>
		/// After 2 s the total counts up to the stored amount and the added counter counts down to
		/// 0, at which point Update hides it.
		/// </summary>
		private IEnumerator waitAndIncreaseSardine ()
		{
				yield return new WaitForSeconds (2);
				sardines.setText (PlayerInfo.Instance.getSardines ());
				sardinesAdded.setText (0);
		}

		

		void Update ()
		{
				// Reloading the scene runs Start again, and with it the week check.
				if (tuesdayTimeLeft.mustRecallTimer ()) {
						ScreensManager screensManager = (ScreensManager)FindObjectOfType (typeof(ScreensManager));
						screensManager.changeScene ("TuesdayLevelSelection");
				}
			
				if (sardinesAdded.isSuperiorToZero ()) {
						sardinesAdded.transform.GetComponent<Renderer> ().enabled = true;
				} else {
						sardinesAdded.transform.GetComponent<Renderer> ().enabled = false;
				}
		}

		/// <summary>
		/// Downloads levels 1 to 9 of the given week and stops at the first failure, including a
		/// body containing "Error"; levels cached before the failure stay cached, and the week is
		/// reset to 0.
		/// </summary>
		public IEnumerator getAllLevels (int pWeek)
		{
				bool error = false;
				for (int i=0; i<9 && !error; i++) {
						
						
						WWW www = new WWW (Constants.URL_TUESDAY_BY_WEEK + "?id=" + (i + 1) + "&weekid=" + pWeek);
						yield return www;
						if (www.error != null) {
								error = true;
						} else if (www.text != null && www.text.Contains ("Error")) {
               error = true;
						} else {
                PlayerInfo.Instance.setTuesdayXml (i, www.text);
               
						}
				}
				if (!error) {
						displayLevels ();
				} else {
						titleLabel.text = LanguageManager.Instance.getString ("error_connection_tuesday");
						PlayerInfo.Instance.setCurrentWeek (0);
				}
		}

		/// <summary>
		/// Each slot is first set to "Error", so a failed download leaves the marker that
		/// displayLevels detects; unlike the week version, the loop keeps going after a failure,
		/// and the grid is built only if none failed.
		/// </summary>
		public IEnumerator getAllLevels ()
		{
				bool error = false;
				for (int i=0; i<9; i++) {
						PlayerInfo.Instance.setTuesdayXml (i, "Error");
				
						WWW www = new WWW (Constants.URL_TUESDAY + "?id=" + (i + 1));
						
						yield return www;
						if (www.error != null) {
								error = true;
						} else {
                PlayerInfo.Instance.setTuesdayXml (i, www.text);
                
                
            
						}
				}
				if (!error) {
						displayLevels ();
				}
      
		
		}
			
		public IEnumerator  getTuesdayWeek ()
		{
				bool error = false;
				WWW www = new WWW (Constants.URL_TUESDAY_WEEK);
				yield return www;
		
				// On a request error or a non-numeric body the grid is built from whatever XML is
				// already cached.
				if (www.error != null) {
						error = true;
						displayLevels ();
				} else {
						int weekNumber;
						if (int.TryParse (www.text, out weekNumber)) {
								if (weekNumber != PlayerInfo.Instance.getCurrentWeek ()) {
										TuesdayCamera camera = Camera.main.GetComponent<TuesdayCamera> ();
										if (camera != null) {
												camera.screenManager.setCurrentPopup (camera.displayPopup (popupNewTuesday.transform, 0));
										}
									
										// The coroutine yields at its first request, so the new
										// week and score reset are stored before any level
										// arrives.
										StartCoroutine (getAllLevels ());
										PlayerInfo.Instance.setCurrentWeek (weekNumber);
										PlayerInfo.Instance.reinitCurrentTuesdayScore();
						
								} else {
										// Same week: a saved level with id 0 or more resumes
										// straight into GameScene unless the player just came from
										// it; otherwise the flag is cleared and the grid is shown.
										if (PlayerInfo.Instance.getContinueTuesdayLevelId () >= 0 && !PlayerInfo.Instance.comeFromTuesdayGameScene) {
												PlayerInfo.Instance.comeFromTuesdayGameScene = false;
												PlayerInfo.Instance.isCurrentLevelIsTuesday = true;
												PlayerInfo.Instance.isContinueTuesdayLevel = true;
												TuesdayCamera camera = Camera.main.GetComponent<TuesdayCamera> ();
												if (camera != null) {
														camera.screenManager.changeScene ("GameScene");
												}
										} else {
												PlayerInfo.Instance.comeFromTuesdayGameScene = false;
												displayLevels ();
										}
									 
								}
						} else {
								error = true;
								displayLevels ();
						}

				
				}
		}
}
