using UnityEngine;
using UnityEngine.SceneManagement;


public class SplashScene : MonoBehaviour
{
		public static string CultureInfo_id ;
		/// <summary>
		/// Seconds the splash stays up before switching to the menu.
		/// </summary>
		private float waitTime=1;
		// Use this for initialization
		void Awake ()
		{
				loadLanguages ();
				PlayerInfo.Instance.getCurrentTuesdayScore();

		}
		void Start ()
		{

				// mode verbeux
				GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

				// activation de la plateforme de Play Games
				GooglePlayGames.PlayGamesPlatform.Activate ();
				
		}
		
		// Update is called once per frame
	
		void FixedUpdate ()
		{
				if (waitTime > 0.0f) {
						// Counted down in FixedUpdate with deltaTime, which Unity reports as the
						// fixed step there; LoadScene is then called once, as the splash stops.
						waitTime -= Time.deltaTime;
				} else {
						SceneManager.LoadScene ("MenuScene");
						enabled = false;
				}


		}
	
		/// <summary>
		/// Maps the Android default locale to a culture id and CSV column: 1 for English, 2 for
		/// French, any other language falls back to English.
		/// </summary>
		private void loadLanguages ()
		{
				// Calls into Java directly, so this only works on an Android device; in the editor
				// or on other platforms the call fails.
				AndroidJavaObject obj_Locale = new AndroidJavaClass("java/util/Locale").CallStatic<AndroidJavaObject>("getDefault");
				// getLanguage returns an ISO code such as "en" or "fr"; the full-name comparisons
				// are kept alongside it.
				string currentLanguage = obj_Locale.Call<string>("getLanguage");
				if (currentLanguage == "English" || currentLanguage == "en") {
					CultureInfo_id = "en-US";
					LanguageManager.Instance.loadLangugagesViaCSV (1);
				} else if (currentLanguage == "French" || currentLanguage == "fr") {
					CultureInfo_id = "fr-FR";
					LanguageManager.Instance.loadLangugagesViaCSV (2);
				} else {
					CultureInfo_id = "en-US";
					LanguageManager.Instance.loadLangugagesViaCSV (1);
				}

		}
}
