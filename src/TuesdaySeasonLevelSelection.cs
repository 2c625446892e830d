/*
 * Prepares the season level selection: Awake may show an interstitial and resets the ad timer, and
 * Start loads the level sprites, sets the grid padding, marks Tuesday mode and shows the sardine
 * total with the added-sardines counter hidden.
 */
using UnityEngine;
using ChartboostSDK;
#pragma warning disable 0649


public class TuesdaySeasonLevelSelection : MonoBehaviour
{
		public Button levelButtonPrefab;
		public IncrementalText sardines;
		public IncrementalText sardinesAdded;
		private float paddingX;
		private float paddingY;
		private ScreensManager screenManager;
		public Sprite[] levelSprites;


		void Awake(){
				if (PlayerInfo.Instance.shouldDisplayInterstitielAds ()) {
						PlayerInfo.Instance.reinitAdTimer ();

						Chartboost.showInterstitial(CBLocation.Default);
				}
		}

		// Use this for initialization
		void Start ()
		{
			// season is fixed at 1, so sprites always come from "Sprites/TuesdayLevel/Season1".
			int season = 1;
			levelSprites = Resources.LoadAll<Sprite>("Sprites/TuesdayLevel/Season"+season);
				paddingX = -200;
				paddingY = 370;
				PlayerInfo.Instance.isCurrentLevelIsTuesday = true;
				sardinesAdded.transform.GetComponent<Renderer> ().enabled = false;
				sardinesAdded.displayPlus = true;
				sardines.setTextDirect (PlayerInfo.Instance.getSardines ());
				
				 

			}

		/// <summary>
		/// Cached on first use; needs a ScreensManager on the parent.
		/// </summary>
		private ScreensManager getScreenManager() {
				if (screenManager == null) {
						screenManager = transform.parent.GetComponent<ScreensManager>();
				}
				return screenManager;
		}
			
		

}
