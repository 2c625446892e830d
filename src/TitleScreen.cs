/*
 * Sets up the title menu from the player's saved progress and routes back to a level-selection
 * screen after a game. Start hides the Tuesday and season buttons and all indicator sprites, then
 * either redirects through ScreensManager when PlayerInfo asks to return to level selection, or
 * slides the screen into view and shows a continue marker for each mode with a saved level id of 0
 * or more. checkTuesdayWeek runs alongside as a coroutine and decides the check sprite, which
 * Update then reads to start a one-time warning animation. All progress state is read from and
 * written to the PlayerInfo singleton.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;
using Facebook.Unity;
#pragma warning disable 0649


public class TitleScreen : MonoBehaviour
{
		public Button btTuesday;
		public Button btPlay;
		public Button btSeason;
		public MoreGames moreGames;
		public exSprite tuesdayCheckSprite;
		public exSprite tuesdayContinueSprite;
		public exSprite seasontuesdayContinueSprite;
		public exSprite continueSprite;
		public TuesdayTimeLeft tuesdayTimeLeft;
		public CatAvatar catAvatar;
		public exSpriteFont timeLeft;
		public TextMeshProUGUI versionTxt;
		private ScreensManager screenManager;
		/// <summary>
		/// Latches once the looping warning punch starts, so Update adds that tween only once and
		/// not on every frame while the condition holds.
		/// </summary>
		private bool warningEnabled;


		void Awake ()
		{
				PlayerInfo.Instance.mustDisableSound ();
				AchievementManager.Instance.ReportAllAchievement();


				// The label may be left unassigned in the scene; the version text is then skipped.
				if (versionTxt != null) {
					
					versionTxt.text = "v "+Application.version;
				}
		}

	/// <summary>
	/// Only the Play and Tuesday buttons are toggled here; the season button keeps its current
	/// state.
	/// </summary>
	public void hideButtons(){
		TransformUtils.setDisplay(btTuesday.transform,false);
		TransformUtils.setDisplay(btPlay.transform,false);

	}
	public void showButtons(){
		TransformUtils.setDisplay(btTuesday.transform,true);
		TransformUtils.setDisplay(btPlay.transform,true);
		
	}


	/// <summary>
	/// Waiting for the end of the frame makes ReadPixels copy the fully rendered screen; the PNG
	/// bytes go into a form under the field "image" next to a text message.
	/// </summary>
	IEnumerator  TakeScreenshot(){
		yield return new WaitForEndOfFrame ();
		
		
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		
		// Encode texture into PNG
		byte[] screenshot = tex.EncodeToPNG ();
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("message", "Message de test");
		wwwForm.AddBinaryData("image", screenshot, "HungryCatPicross.png");
		}

		

		private void onChallengeClicked ()
		{

				

		}
		 
		// Use this for initialization
		void Start ()
		{
				// Both buttons stay hidden below tutorial state 6; in that case Play takes the
				// Tuesday button's position so the single button fills the first slot.
				btTuesday.gameObject.SetActive (false);
				btSeason.gameObject.SetActive (false);


				if (PlayerInfo.Instance.getTutorialState () >= 6) {
						btTuesday.gameObject.SetActive (true);
						btSeason.gameObject.SetActive (true);


				} else {
						btPlay.transform.position = btTuesday.transform.position;
				}

				tuesdayCheckSprite.GetComponent<Renderer> ().enabled = false;
				continueSprite.GetComponent<Renderer> ().enabled = false;

				tuesdayContinueSprite.GetComponent<Renderer> ().enabled = false;
				seasontuesdayContinueSprite.GetComponent<Renderer> ().enabled = false;
		

				// x = 1000 keeps the screen out of view; it stays there only in the redirect
				// branch, and the other branch puts it back at x = 0.
				transform.position = new Vector3 (1000, transform.position.y, 0);

				screenManager = (ScreensManager)FindObjectOfType (typeof(ScreensManager));
				screenManager.setCurrentScreen (transform);
				screenManager.hud.setBackground (false);
				if (PlayerInfo.Instance.loadSelectionLevelFromGameScene) {
						// The flag is cleared before changing scene, so the next visit to this
						// screen shows the menu instead of redirecting again.
						PlayerInfo.Instance.loadSelectionLevelFromGameScene = false;
			
						if (PlayerInfo.Instance.isCurrentLevelIsTuesday) {
								screenManager.changeScene ("TuesdayLevelSelection");
						} else {
								screenManager.changeScene ("LevelSelection");
						}
			
				} else {

						catAvatar.distract ();
						transform.position = new Vector3 (0, transform.position.y, 0);

						screenManager.hud.setBackground (true);
						// An id below 0 means no level is in progress; an id of 0 already counts
						// as a level to continue.
						if (PlayerInfo.Instance.getContinueLevelId () >= 0) {

					
								continueSprite.GetComponent<Renderer> ().enabled = true;
								btPlay.label.text = LanguageManager.Instance.getString ("continue");
						}
						if (PlayerInfo.Instance.getContinueTuesdayLevelId () >= 0) {


								tuesdayContinueSprite.GetComponent<Renderer> ().enabled = true;
								btTuesday.label.text = LanguageManager.Instance.getString ("continue_tuesday");
						}
						if (PlayerInfo.Instance.getContinueTuesdaySeasonLevelId () >= 0) {
								
								
								seasontuesdayContinueSprite.GetComponent<Renderer> ().enabled = true;
								btSeason.label.text = LanguageManager.Instance.getString ("continue");
						}
			
						// The check sprite stays hidden until the server answers with the current
						// week and every Tuesday level is finished.
						StartCoroutine (checkTuesdayWeek ());

						if (moreGames.gameObject.activeSelf) {
								StartCoroutine (moreGames.getTuesdayGames ());
						}
						// The time label grows from zero width over 0.5 s after a 1 s delay.
						iTween.ScaleFrom (timeLeft.gameObject, iTween.Hash ("x", 0f, "time", 0.5f, "delay", 1f));
						timeLeft.GetComponent<Renderer> ().enabled = true;
			
						if (PlayerInfo.Instance.shouldDisplayAds ()) {
								PlayerInfo.Instance.loadAd ();
						}

						if (!FB.IsLoggedIn && PlayerInfo.Instance.mustShowFacebookTip()) {
						}

			}
	
				// The brush gift needs a positive sardine count and the flag still unset; the flag
				// is then set and saved under "hasGvReward" whether or not the gift was given.
				if (PlayerInfo.Instance.getSardines () > 0 && !PlayerInfo.Instance.hasGivenRewardFromVersion201609) {
						
						PopupManager.instance.displayPopupInfo ("free_brushes", "free_brushes_desc");
						PlayerInfo.Instance.Give5BrushesFromPreviousBug ();
				}
				
				PlayerInfo.Instance.hasGivenRewardFromVersion201609 = true;
				PlayerPrefs.SetInt("hasGvReward",1);
				PlayerPrefs.Save();
				

		}
		
		
		private void SetInit ()
		{ 
				Debug.Log ("SetInit");
				enabled = true;
				// SetInit re-enables this component; the login check only writes a log line.
				if (FB.IsLoggedIn) {
						Debug.Log ("Already logged in");
				}
	
		}
		
		/// <summary>
		/// The body must parse as an int; a different week hides the check sprite, and the same
		/// week shows it only when all Tuesday levels are finished; on a request error or a
		/// non-numeric body the sprite keeps its state.
		/// </summary>
		public IEnumerator  checkTuesdayWeek ()
		{
				bool error = false;
				WWW www = new WWW (Constants.URL_TUESDAY_WEEK);
				yield return www;
		
				if (www.error != null) {
				error = true;
			} else {
						int weekNumber;
						if (int.TryParse (www.text, out weekNumber)) {
								if (weekNumber != PlayerInfo.Instance.getCurrentWeek ()) {
										tuesdayCheckSprite.GetComponent<Renderer> ().enabled = false;
							
								} else {
										if (PlayerInfo.Instance.allTuesdayLevelFinished ()) {
												tuesdayCheckSprite.GetComponent<Renderer> ().enabled = true;
										}
								}
						} else {
								error = true;
						}
				}
				www.Dispose ();
		}

		void Update ()
		{
				// Starts only when the check sprite is hidden and no days are left; the punch
				// scales y by 2 over 0.5 s, looping, after a 2 s delay.
				if (!warningEnabled && !tuesdayCheckSprite.GetComponent<Renderer> ().enabled && tuesdayTimeLeft.getDayLeft () == 0) {
						warningEnabled = true;
					iTween.PunchScale (tuesdayTimeLeft.gameObject, iTween.Hash ("y", 2f, "time", 0.5f, "delay", 2f, "loopType", "loop"));
				}	
		}
}
