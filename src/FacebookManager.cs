using UnityEngine;
using System.Collections;
using System.Collections.Generic; // needed for Lists
using SimpleJSON;
using Facebook.Unity;
using UnityEngine.UI;

/// <summary>
/// For future ?
/// </summary>
public class FacebookManager : MonoBehaviour
{

    #region tutorial test message
    public static int FriendAddedToData = 0; //Allows to know if we currently have friend which was added in their information only
    #endregion


    #region members

    public GameObject friendPrefab;
    public GameObject friendPanel;
    public static int friendDataRequested;
    private bool gotMyPersonnalFriendData;
    public Scrollbar friendbar;

    #endregion

    #region singleton

    private static FacebookManager _instance;
    public static FacebookManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (FacebookManager)FindObjectOfType(typeof(FacebookManager));
           }

            return _instance;
        }
    }

    #endregion

    #region Unity methods

    private string LastResponse;

    void Awake()
    {
        DontDestroyOnLoad(gameObject); //make the object persist across levels
        _instance = this; // Set the instance to this object, so all external calls can refer to it.
        FacebookInit();
	}



	public void FacebookInit() {
		if (Constants.SOCIAL_SHARE_ACTIVE) {
			if (!FB.IsInitialized) {
				// Initialize the Facebook SDK
				FB.Init (SetFBInit, OnHideUnity);
			} else {
				// Already initialized, signal an app activation App Event
				FB.ActivateApp ();
			}
		}
	}
	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

    void SetFBInit()
    { // Once the SDK is initialized, activate the App Event
        enabled = true; // "enabled" is a builtin property of FacebookManager = component
        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }      
    }


    #endregion




    #region Connection methods

    /// <summary>
    /// Used to connect to the API without posting
    /// </summary>
    public void tryLogIn()
    {
		List<string> perms = new List<string>(){"user_friends", "public_profile", "email"};
		FB.LogInWithReadPermissions(perms, loginCallBack);

    }

	private IEnumerator addMeAsAFriendData(JSONNode N) {
		Debug.Log("start of coroutine for " + (string) N["name"]);
		if (N["scores"]["data"][0]["score"] != null) {

			me.score = int.Parse((string) N["scores"]["data"][0]["score"]);

		} else {
			me.score = 0;
		}

		me.name = (string) N["name"];
		me.pic = new Texture2D (4, 4, TextureFormat.DXT1, false);
		me.id = (string) N ["id"];

		WWW www = new WWW((string)N["picture"]["data"]["url"]);
		yield return www; //Ensures that all pictures have been served

		me.pic = www.texture;
		me.friendCell = null;
		Debug.Log ("I, " + me.name + ", got a score of " + me.score + "in coroutine addMeAsAFriendData");

	}

	private void loginCallBack(ILoginResult result) {
		Debug.Log(result.RawResult);
		if (FB.IsLoggedIn) {
		} else if (result.Error != null) {
			HUDManager.instance.messageView.display(LanguageManager.Instance.getString("error_facebook"));
		}
	}



    #endregion



    #region action methods

    public void addFriendCells()
    {

		HUDManager.instance.showFriendButton.gameObject.SetActive(true);
        HUDManager.instance.showFriendpanel();
    }

    #endregion

    #region data


    public class FriendData
    {
        public Texture2D pic;
        public string name;
        public int score;
        public string id;
        public challenge friendCell;
    }

    public List<FriendData> friends;

    public FriendData me;

    #endregion
}
