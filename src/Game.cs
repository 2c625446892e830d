/*
 * Runs one puzzle-painting session in the game scene. Start restores a saved board or loads a
 * level. Update and FixedUpdate turn pointer input into button presses and slot paints, which pass
 * through the board's check methods, and a win leads through waitForVictory to the victory screen,
 * scoring and achievements. One pause flag gates painting, the timer and which click handler runs,
 * so popups and tutorials set it and their buttons clear it. The painting mode lives in a current
 * color index (-1 for the eraser) plus hypothesis and magic-brush flags, while a shared undo queue
 * on Slot is rewound on undo and on cancelled hypotheses. On quit or destruction, saveCurrentBoard
 * either stores the board for continuing or clears the continue record if the puzzle was finished.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Stores;
using System.Xml.Serialization;
using System;
using SimpleJSON;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class Game : MonoBehaviour
{
    #region attributes

    public exSpriteFont timerTxt;
    public Board board;

    public Transform victoryPrefab;
    public PopupManager popupManager;
    public PaintDrop paintDropPrefab;
    public CatAvatar catAvatar;

    public Transform buttonsBg;
    
    public exSpriteBorder paintingFrame;
    public Transform ui;

    public Button buttonContinue;
    public BtHypothese buttonHypothese;
    public Button buttonMagic;

    public StarRecap starRecapPrefab;
    public SardineRecap sardineRecapPrefab;

    //End Game display :
    public exSprite catPaw;

    public exSpriteBorder bgButton2;

    public Button btFacebook;
    public Button btUndo;

    //ScreenshotFeedBack
    public Transform screenshotFeedBack;

    /// <summary>
    /// True between a press and a release of Fire1. FixedUpdate paints only while it is set, so
    /// dragging paints each slot the pointer passes over.
    /// </summary>
    private bool touchAction = false;
    /// <summary>
    /// Last slot handled during the current drag. FixedUpdate skips a slot equal to it, so a
    /// pointer held on one slot acts once rather than every fixed step. It is cleared on release.
    /// </summary>
    private Slot currentSlot = null;
    private Slot firstSlot = null;
    private bool actionDown = false;
    /// <summary>
    /// Button currently shown as selected. The color, eraser and magic handlers deactivate it
    /// before highlighting another, so only one stays lit.
    /// </summary>
    private Button oldBtColor = null;
    private bool editorMode = false;
    /// <summary>
    /// Index into board.matColors of the paint in use. -1 means the eraser, and Update, FixedUpdate
    /// and handleSlotTouch check for it before indexing the palette.
    /// </summary>
    private int currentColorIndex = 0;
    /// <summary>
    /// While set, it blocks painting, paint drops and the timer, and it sends clicks to
    /// buttonDownDetectionDuringPause instead of buttonDownDetection.
    /// </summary>
    private bool pause = false;
    /// <summary>
    /// Seconds played, restored from continue saves; it feeds the timer text, the star limits and
    /// the score.
    /// </summary>
    private float timeFromStart = 0.0f;
    /// <summary>
    /// Set on victory or on a failed restore. It stops slot painting and game buttons, and it makes
    /// saveCurrentBoard clear the continue record instead of writing one.
    /// </summary>
    private bool gameIsOver = false;
    private bool isInHypotheseMode = false;
    //magic paintBrush
    private float idleTime = 0;
    /// <summary>
    /// One-shot flag: the next touched slot gets the magic pencil, then the flag clears.
    /// </summary>
    private bool isInMagicMode = false;
    /// <summary>
    /// Kept for the whole attempt and passed to Constants.getScore at victory; only reinitGame
    /// clears it.
    /// </summary>
    private bool hasUsedMagicMode = false;
    /// <summary>
    /// True from entering hypothesis mode until the first paint or erase in it. That first slot is
    /// marked as the first hypothesis slot, and leaving the mode while this is still true cancels
    /// without asking.
    /// </summary>
    private bool firstHypotheseMode = false;
    /// <summary>
    /// When set, FixedUpdate forces the eraser toggle on and processes slots under the pointer even
    /// without a press.
    /// </summary>
    public bool isEraserTempSelected = false;

    public RectTransform oldToggleSelected;

    private AudioSource soundSource;
    public PopupManager popupManagerPrefab;
    private MessageView messageView;

    //sounds
    public AudioClip audioPlitch;
    public AudioClip audioErase;
    public AudioClip audioMagic;
    public AudioClip audioJingle;
    #endregion

    #region init()

    private void Start()
    {
        messageView = FindObjectOfType(typeof(MessageView)) as MessageView;

        popupManager = PopupManager.instance;


        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //add the speaker component for sounds
        soundSource = gameObject.AddComponent<AudioSource>();
        soundSource.playOnAwake = false;

        init();

        if (!Constants.SOCIAL_SHARE_ACTIVE)
        {
            btFacebook.gameObject.SetActive(false);
        }

		btUndo.gameObject.SetActive(false);

        // Restore order: a season continue is checked first, then a regular continue for
        // non-Tuesday levels only, then a Tuesday continue for Tuesday levels only. Each branch
        // resets its record after use, so a save is consumed once. With no save, the stored
        // current level is loaded, or level 1 when it is not positive.
        if (PlayerInfo.Instance.isContinueTuesdaySeasonLevel && PlayerInfo.Instance.getContinueTuesdaySeasonLevelId() >= 0 && PlayerInfo.Instance.isContinueTuesdaySeasonLevel)
        {
            PlayerInfo.Instance.setCurrentSeason(PlayerInfo.Instance.getContinueTuesdaySeasonSeason());
            PlayerInfo.Instance.setCurrentSeasonWeek(PlayerInfo.Instance.getContinueTuesdaySeasonWeek());
            
            board.loadBoard(PlayerInfo.Instance.getContinueTuesdaySeasonLevelId());
            board.fillSlotsWithString(PlayerInfo.Instance.getContinueTuesdaySeasonLevelSlots());
            board.checkNumbersAndErrors();
            timeFromStart = PlayerInfo.Instance.getContinueTuesdaySeasonLevelTime();
            PlayerInfo.Instance.currentLevel = (short)PlayerInfo.Instance.getContinueTuesdaySeasonLevelId();
            PlayerInfo.Instance.resetContinueTuesdaySeasonLevel();
        }
        else if (PlayerInfo.Instance.isContinueLevel && PlayerInfo.Instance.getContinueLevelId() >= 0 && !PlayerInfo.Instance.isCurrentLevelIsTuesday)
        {
            try
            {
                // The slots are read before resetContinueLevel clears the record, because they are
                // applied only after the board dimensions are checked below.
                string lSlotsString = PlayerInfo.Instance.getContinueLevelSlots();
                board.loadBoard(PlayerInfo.Instance.getContinueLevelId());
                timeFromStart = PlayerInfo.Instance.getContinueLevelTime();
                PlayerInfo.Instance.currentLevel = (short)PlayerInfo.Instance.getContinueLevelId();
                PlayerInfo.Instance.resetContinueLevel();
                // A board with no lines or columns means the saved level did not load. gameIsOver
                // is set so that the save path clears the continue record rather than writing it
                // again.
                if (board.numberOfLines <= 0 || board.numberOfColumns <= 0)
                {
                    gameIsOver = true;
                    board.backToMenuAndClearContinueSave();
                } else
                {
                    board.fillSlotsWithString(lSlotsString);
                    board.checkNumbersAndErrors();
                }
            } catch(UnityEngine.UnityException)
            {
                gameIsOver = true;
                board.backToMenuAndClearContinueSave();
            }
        }
        else if (PlayerInfo.Instance.isContinueTuesdayLevel && PlayerInfo.Instance.getContinueTuesdayLevelId() >= 0 && PlayerInfo.Instance.isCurrentLevelIsTuesday)
        {
            board.loadBoard(PlayerInfo.Instance.getContinueTuesdayLevelId());
            board.fillSlotsWithString(PlayerInfo.Instance.getContinueTuesdayLevelSlots());
            board.checkNumbersAndErrors();
            timeFromStart = PlayerInfo.Instance.getContinueTuesdayLevelTime();
            PlayerInfo.Instance.currentLevel = (short)PlayerInfo.Instance.getContinueTuesdayLevelId();
            PlayerInfo.Instance.resetContinueTuesdaysLevel();
        }
        else if (PlayerInfo.Instance.currentLevel > 0)
        {
            board.loadBoard(PlayerInfo.Instance.currentLevel);
        }
        else
        {
            board.loadBoard(1); //default board
        }

        // Tutorial steps 1 and 2 talk on any board, step 4 needs at least 10 lines and step 5 at
        // least 10 columns. The cat speaks, the game pauses, and the button being taught pulses in
        // a loop that resume() pauses.
        if (PlayerInfo.Instance.getTutorialState() == 1 || PlayerInfo.Instance.getTutorialState() == 2
            || (PlayerInfo.Instance.getTutorialState() == 4 && board.numberOfLines >= 10) 
            || (PlayerInfo.Instance.getTutorialState() == 5 && board.numberOfColumns >= 10))
        {
            catAvatar.speak(PlayerInfo.Instance.getCurrentTutorialString(), 0);
            pause = true;
            if (PlayerInfo.Instance.getTutorialState() == 4)
            {
                iTween.PunchScale(buttonHypothese.gameObject, iTween.Hash("x", -0.8f, "y", -0.8f, "time", 0.5f, "delay", 0.5f, "loopType", "loop"));
            } else if (PlayerInfo.Instance.getTutorialState() == 5)
            {
                iTween.PunchScale(buttonMagic.gameObject, iTween.Hash("x", -0.8f, "y", -0.8f, "time", 0.5f, "delay", 0.5f, "loopType", "loop"));
            }
        }

        // Below tutorial step 6 the magic button is hidden unless the step is 5 and the board has
        // at least 10 columns. Inside that case the hypothesis button is also hidden unless the
        // step is at least 4 with at least 10 lines. For example, step 4 on a 12-line, 8-column
        // board hides magic but shows hypothesis. A hidden renderer also makes the click handlers
        // ignore that button.
        if (PlayerInfo.Instance.getTutorialState() < 6)
        {
            if (PlayerInfo.Instance.getTutorialState() < 5 || board.numberOfColumns < 10)
            {
                TransformUtils.setDisplay(buttonMagic.transform, false);

                if (PlayerInfo.Instance.getTutorialState() < 4 || board.numberOfLines < 10)
                {
                    buttonHypothese.GetComponent<Renderer>().enabled = false;
                }
            }
        }

        //Set the background color of the color panel.
        board.btColors[0].transform.parent.GetComponent<exSprite>().color = board.matColors[0];

        //Generating the background paws
        {
            for (int i = 0; i < board.numberOfLines; i++)
            {
                exSprite lPaw = (exSprite)Instantiate(catPaw);
                float x;
                if (i % 2 == 0) //one line out of 2 will be for left
                {
                    x = UnityEngine.Random.Range(-Screen.width, board.transform.position.x - (board.gradientPrefab.GetComponent<exSprite>().height * board.transform.localScale.x));
                }
                else   //and the other for right
                {
                    x = UnityEngine.Random.Range((board.transform.position.x + (board.getWidth() * board.transform.localScale.x)), Screen.width);
                }
                if (i % 3 == 0)
                {
                    lPaw.SetSprite(lPaw.atlas, lPaw.atlas.GetIndexByName("colorSpot"), false);
                }
                lPaw.transform.position = new Vector3(x, UnityEngine.Random.Range(-Camera.main.orthographicSize, Camera.main.orthographicSize), 50);
                int randomColor = UnityEngine.Random.Range(0, board.numberOfColorMax);
                lPaw.color = new Color(board.matColors[randomColor].r, board.matColors[randomColor].g, board.matColors[randomColor].b, 0.1f);
                iTween.RotateTo(lPaw.gameObject, iTween.Hash("z", UnityEngine.Random.Range(-90f, 90f), "time", 0.1f));
                float rand = UnityEngine.Random.Range(0.5f, 1.5f);
                iTween.ScaleTo(lPaw.gameObject, iTween.Hash("x", rand, "y", rand, "time", 0.1f));
            }
        }

    }

    /// <summary>
    /// Clears the temporary sardine reward and selects the first color button with every other one
    /// off. It then sets the button bar so its bottom edge sits on the camera's bottom border
    /// (centre at border plus half height) and hides the victory frame until displayVictory.
    /// </summary>
    private void init()
    {
        PlayerInfo.Instance.sardineToAddTmp = 0;
        
        for (int i = 1; i < board.btColors.Length; i++)
        {
            if (board.btColors[i] != null)
                board.btColors[i].setActive(false);
        }
        board.btColors[0].setActive(true);
        oldBtColor = board.btColors[0];
        changeColor(board.btColors[0].color);

        //Hack to position the button
        buttonsBg.transform.position = new Vector3(0, Camera.main.GetComponent<TuesdayCamera>().getYBottomBorder() + buttonsBg.GetComponent<exSprite>().height / 2, 0);

        paintingFrame.GetComponent<Renderer>().enabled = false;
    }

    #endregion

    /// <summary>
    /// Clicks act on release. A press wakes the cat and resets idle time. On release the drag state
    /// clears, and if no UI element is under the pointer, a raycast of up to 100 units either hits
    /// an object tagged "button", handled by the paused or unpaused handler, or misses, which
    /// splashes paint at the pointer unless the eraser is active.
    /// </summary>
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            touchAction = true;
            catAvatar.awake();
            idleTime = 0;
        }

        if (Input.GetButtonUp("Fire1"))
        {
            touchAction = false;
            currentSlot = null;
            firstSlot = null;
            if (!EventSystem.current.IsPointerOverGameObject())
            {
                RaycastHit hit;

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100.0f))
                {
                    if (hit.transform.tag == "button")
                    {
                        if (pause)
                        {
                            buttonDownDetectionDuringPause(hit.transform.GetComponent<Button>());
                        }
                        else
                        {
                            buttonDownDetection(hit.transform.GetComponent<Button>());
                        }
                    }
                }
                else
                {
                    if (currentColorIndex != -1)
                    {
                        Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        createDrops(temp.x, temp.y, board.matColors[currentColorIndex]);

                    }
                }
            }
        }
        if (idleTime > 20)
        {
            //Set the cat to it's sleeping position
            catAvatar.sleep();
        }
        else
        {
            idleTime += Time.deltaTime;
        }

        //On android, pressing the back button will allow go back to the menu scene, in a certain state
        if (Input.GetKeyUp(KeyCode.Escape) && !pause)
        {
            quitGame();
        }
        
    }

    /// <summary>
    /// Painting runs in fixed steps while the pointer is held. Each step raycasts from the pointer,
    /// and on reaching a slot other than currentSlot it splashes paint (unless erasing) and passes
    /// the slot to handleSlotTouch. Game over stops slot handling, while the timer depends on pause
    /// alone.
    /// </summary>
    void FixedUpdate()
    {
        if (!pause)
        {
            if (timeFromStart + 1 >= timeFromStart + Time.fixedDeltaTime)
            {
                // Time accumulates only while unpaused, so popups, tutorials and the victory
                // screen freeze it. The text shows whole seconds.
                timeFromStart += Time.fixedDeltaTime;

                timerTxt.text = TextUtilsTQ.getStringTimer((int)timeFromStart);
            }

        }
        if (touchAction || (isEraserTempSelected == true))
        {
            if (isEraserTempSelected == true)
            {
                board.erasertoggle.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            }

            if (!EventSystem.current.IsPointerOverGameObject())
            {
                RaycastHit hit;

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit, 100.0f))
                {
                    if (hit.transform.tag == "slot" && gameIsOver == false)
                    {

                        Slot hitSlot = hit.transform.GetComponent<Slot>();
                        if (firstSlot == null)
                        {
                            firstSlot = hitSlot;
                        }
                        if (currentSlot == null || currentSlot != hitSlot)
                        {
                            if (currentColorIndex >= 0)
                            {
                                // For the orthographic camera used here, the ray origin carries
                                // the pointer's world x and y.
                                createDrops(ray.origin.x, ray.origin.y, board.matColors[currentColorIndex]);
                            }
                            handleSlotTouch(hitSlot);
                            currentSlot = hitSlot;
                        }


                    }
                }
            }
        }

    }

    #region touch
    /// <summary>
    /// Spawns one paint splash at z -15, tilted by a random whole angle from -45 to 44 degrees, and
    /// does nothing while paused.
    /// </summary>
    private void createDrops(float pX, float pY, Color pColor)
    {
        if (!pause)
        {
            PaintDrop paintDrop = (PaintDrop)Instantiate(paintDropPrefab, new Vector3(pX, pY, -15), Quaternion.Euler(0, 0, UnityEngine.Random.Range(-45, 45)));
            paintDrop.init(pColor);
        }
    }
    #endregion

    private void handleSlotTouch(Slot pSlot)
    {
        if (!pause)
        {
            catAvatar.distract();
            // The magic brush is applied once with the current hypothesis flag. One brush is
            // consumed, the mode switches off and the current color button is reselected, and the
            // score will count magic as used.
            if (isInMagicMode)
            {
                hasUsedMagicMode = true;
                board.useMagicPencil(pSlot, isInHypotheseMode);
                PlayerInfo.Instance.useOneMagicPaintBrushNumber();
                isInMagicMode = false;
                oldBtColor.setActive(false);
                selectCurrentButtonFromCurrentColor();
                soundSource.clip = audioMagic;
                soundSource.Play();
                soundSource.pitch = 1;
            }
            else
            {
                if (currentColorIndex != -1)
                {
                    //if the slot contains no colour
                    if (PlayerInfo.Instance.isRecolorOn() == true || pSlot.getColorIndex() == -1)
                    {
                        if (pSlot.getColorIndex() != currentColorIndex)
                        {
                            pSlot.toggle(board.matColors[currentColorIndex], currentColorIndex, isInHypotheseMode);
                        }
                        if (isInHypotheseMode && firstHypotheseMode)
                        {
                            pSlot.setFirstHypothese();
                            firstHypotheseMode = false;
                        }
                        soundSource.clip = audioPlitch;
                        soundSource.Play();
                        soundSource.pitch = UnityEngine.Random.Range(0.5f, 3);
                    }
                }
                else
                {
                    // The eraser clears only colored slots and never the slot marked as the first
                    // hypothesis slot.
                    if (pSlot.getColorIndex() != -1 && !pSlot.getFirstHypothese())
                    {
                        if (isInHypotheseMode && firstHypotheseMode)
                        {
                            pSlot.setFirstHypothese();
                            firstHypotheseMode = false;
                        }
                        pSlot.delete();
                        soundSource.clip = audioErase;
                        soundSource.Play();
                        soundSource.pitch = UnityEngine.Random.Range(0.5f, 3);
                    }
                }
            }
            // The board rechecks every touched slot, even when nothing changed.
            board.checkThisSlot(pSlot);
        }
    }

    #region game manager

    /// <summary>
    /// Saves or clears the continue record first, then leaves. A finished board at tutorial step 2
    /// reloads the game scene with the level set to 2. Otherwise the menu opens, set to show level
    /// selection except during tutorial steps 1 and 2.
    /// </summary>
    public void quitGame()
    {
        saveCurrentBoard();
		if (gameIsOver && PlayerInfo.Instance.getTutorialState() == 2) {
			PlayerInfo.Instance.currentLevel = PlayerInfo.Instance.getTutorialState();
			SceneManager.LoadScene ("GameScene");
		} else {
			if (PlayerInfo.Instance.getTutorialState() != 1 && PlayerInfo.Instance.getTutorialState() != 2) {
				PlayerInfo.Instance.loadSelectionLevelFromGameScene = true;
			}
			SceneManager.LoadScene ("MenuScene");
		}
    }

    /// <summary>
    /// Click handler while paused. Only buttons whose clickAction returns true and whose renderer
    /// is visible act, and each is matched by its object name.
    /// </summary>
    private void buttonDownDetectionDuringPause(Button pButton)
    {
        if (pButton.clickAction() == true)
        {
            if (pButton.transform.GetComponent<Renderer>().enabled == true)
            {
                if (pButton.transform.name == "btQuit")
                {
                    quitGame();
                }
				// Sharing first logs in with publish permissions when needed, and the login
				// callback then takes the screenshot. Otherwise the shot is taken directly, with
				// the message followed by the elapsed time.
				if (pButton.transform.name == "btFacebook") {
					if (!FB.IsLoggedIn) {
						List<string> permissions = new List<string>() { "user_friends", "public_profile", "email", "publish_actions" };
						FB.LogInWithPublishPermissions (permissions, loginBeforeScreenShotsCallBack);
					} else {
						StartCoroutine (takeScreenshotToFacebook (LanguageManager.Instance.getString ("facebook_screen_message") + TextUtilsTQ.getStringTimer ((int)timeFromStart)));
					}
				} else if (pButton.transform.name == "btResume") {

                    pause = false;
                    popupManager.closePopup();
                }
                else if (pButton.transform.name == "btRestart")
                {
                    // Playing time is credited before the restart zeroes the timer.
                    PlayerInfo.Instance.addPlayingTime((int)timeFromStart);
                    popupManager.closePopup();

                    reinitGame();
                }
                else if (pButton.transform.name.Contains("btBg"))
                {
                    //Set the game background in light mode or dark mode
                    Camera.main.backgroundColor = pButton.GetComponent<exSprite>().color;
                    // Moves the popup's check mark onto the chosen swatch and stores the color in
                    // the player info.
                    pButton.transform.parent.GetComponent<PopupPause>().moveCheckMark(pButton.transform.position.x, pButton.transform.position.y);
                    PlayerInfo.Instance.activeBgColor = Camera.main.backgroundColor;
                }
                else if (pButton.transform.name.Contains("btHypoOk"))
                {
                    // The hypothesis button already switched isInHypotheseMode off before this
                    // popup opened, so waitForVictory is not held back by hypothesis mode here.
                    board.acceptHypothese();
                    popupManager.closePopup();
                    pause = false;
                    if (board.checkWin())
                    {
                        StartCoroutine(waitForVictory(1.0f));
                    }


                }
                else if (pButton.transform.name.Contains("btHypoCancel"))
                {
                    popupManager.closePopup();
                    board.cancelHypothese();

                    // Cuts the undo queue back to its state before the hypothesis. With the mark
                    // at 5 and 9 entries, RemoveRange(6, 3) leaves indices 0 to 5. Entry 5, the
                    // first hypothesis action, is reverted with reverseFirstHypothese and removed,
                    // which leaves 5 entries. With one entry or none, the queue is just cleared.
                    if (Slot.slotQueue.Count > 1)
                    {
                        Slot.slotQueue.RemoveRange(Slot.indexOfLastActionQueueElementBeforeHypothese + 1, Slot.slotQueue.Count - Slot.indexOfLastActionQueueElementBeforeHypothese - 1);
                        Slot.actionQueueElement lActionToCancel = Slot.slotQueue[Slot.slotQueue.Count - 1];
                        lActionToCancel.slot.reverseFirstHypothese(lActionToCancel.color, lActionToCancel.state, lActionToCancel.colorIndex);
                        Slot.slotQueue.RemoveAt(Slot.slotQueue.Count - 1);
                    }
                    else
                    {
                        Slot.slotQueue.Clear();
                    }

                    pause = false;

                }
                else if (pButton.transform.name == "btBuyMagic")
                {
                    // Each of the three buy buttons requests a different product from the store
                    // helper.
                    UnityIAP_PicrossAssets.instance.purchaseItem("com.calralor.logicart.stars_3");

                }
                else if (pButton.transform.name == "btBuyMagic2")
                {
                    UnityIAP_PicrossAssets.instance.purchaseItem("com.calralor.logicart.stars_10");

                }
                else if (pButton.transform.name == "btBuyMagic3")
                {
                    UnityIAP_PicrossAssets.instance.purchaseItem("com.calralor.logicart.stars_25");

                }
                else if (pButton.transform.name == "btResumeHypo")
                {
                    // Declining to end the hypothesis returns to hypothesis mode and re-highlights
                    // its button.
                    pause = false;
                    popupManager.closePopup();
                    catAvatar.beThinking();
                    isInHypotheseMode = true;
                    buttonHypothese.setActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Posts the sardine count as the player's score when logged in; the reply is only logged.
    /// </summary>
    private void newFaceBookScore()
    {
        //Update facebook score
        if (FB.IsLoggedIn)
        {

            var queryParams = new Dictionary<string, string>();
            queryParams["score"] = PlayerInfo.Instance.getSardines().ToString();
            FB.API("/me/scores", HttpMethod.POST, delegate (IGraphResult r) {
                Debug.Log("Result: " + r.RawResult);
            },
                queryParams);
        }
    }


    #region screenShot
    /// <summary>
    /// Takes the screenshot only when the login returned a result and left the user logged in.
    /// </summary>
    private void loginBeforeScreenShotsCallBack(ILoginResult result)
    {
        if (result != null && FB.IsLoggedIn)
        {
			StartCoroutine (takeScreenshotToFacebook (LanguageManager.Instance.getString ("facebook_screen_message") + TextUtilsTQ.getStringTimer ((int)timeFromStart)));
        }
    }

    IEnumerator TakeScreenshot()
    {
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();

        var wwwForm = new WWWForm();
        string message = LanguageManager.Instance.getString("facebook_screen_message") + timerTxt.text;
        wwwForm.AddField("message", message);
        wwwForm.AddBinaryData("image", screenshot, "HungryCatPicross.png");
        FB.API("me/photos", Facebook.Unity.HttpMethod.POST, null, wwwForm);

        iTween.Stop(btFacebook.gameObject);
        iTween.PunchScale(btFacebook.gameObject, iTween.Hash("x", 2f, "y", 2f, "time", 0.5f));
        Destroy(btFacebook.gameObject, 0.5f);
    }

    /// <summary>
    /// Waits for the end of the frame so ReadPixels copies the fully rendered screen, encodes it to
    /// PNG and frees the texture. It then posts the image with the message and an app link, sends
    /// the reply to takeScreenshotToFacebookCallback, and has the popup manager show the shot.
    /// </summary>
    public IEnumerator takeScreenshotToFacebook(string pText)
    {
        yield return new WaitForEndOfFrame();

        var width = Screen.width;
        var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        tex.Apply();
        byte[] screenshot = tex.EncodeToPNG();
        Destroy(tex);

        var wwwForm = new WWWForm();
        string message = pText;
        wwwForm.AddField("message", message);
        wwwForm.AddField("link", "http://apps.facebook.com/" + FB.AppId);
        
        wwwForm.AddBinaryData("image", screenshot, "HungryCatPicross.png");


        FB.API("me/photos", Facebook.Unity.HttpMethod.POST, takeScreenshotToFacebookCallback, wwwForm);

        popupManager.displayScreenShot();
    }

    /// <summary>
    /// Parses the raw reply as JSON. A "cancelled" key shows the cancel message and an "error" key
    /// shows the error message. Anything else counts as sent: the feedback plays and the share
    /// button shrinks away.
    /// </summary>
    private void takeScreenshotToFacebookCallback(IGraphResult result)
    {
        if (result != null)
        {
            JSONNode node = JSON.Parse(result.RawResult);
            if (node["cancelled"] != null)
            {
                messageView.display(LanguageManager.Instance.getString("cancel"));
            }
            else if (node["error"] != null)
            {
                messageView.display(LanguageManager.Instance.getString("error"));
            }
            else
            {
                screenshotFeedBack.gameObject.SetActive(true);
                iTween.ScaleTo(screenshotFeedBack.gameObject, iTween.Hash("y", 0f, "time", 0.5f, "oncomplete", "hideScreenshotFeedBack", "oncompletetarget", gameObject));

                iTween.ScaleTo(btFacebook.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.3f, "delay", .5f, "easeType", "easeInElastic"));

                messageView.display(LanguageManager.Instance.getString("photo_sent"));
            }
        }
    }

    /// <summary>
    /// iTween calls this when the feedback's vertical scale reaches 0. Restoring scale one lets the
    /// next share animate from full size.
    /// </summary>
    private void hideScreenshotFeedBack()
    {
        screenshotFeedBack.gameObject.SetActive(false);
        screenshotFeedBack.localScale = Vector3.one;
    }
    #endregion screenShot

    public bool isGamOver()
    {
        return gameIsOver;
    }

    /// <summary>
    /// Outside hypothesis mode it ends the game at once, so there is no input or timing during the
    /// delay, plays the jingle, and shows the victory after pDelay seconds. In hypothesis mode it
    /// only waits briefly.
    /// </summary>
    public IEnumerator waitForVictory(float pDelay)
    {
        if (isInHypotheseMode == false)
        {
            gameIsOver = true;
            pause = true;
            soundSource.clip = audioJingle;
            soundSource.Play();
            soundSource.pitch = 1;
            yield return new WaitForSeconds(pDelay);
            displayVictory();
        } else
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Restarts the same board: clears slots, zeroes the timer, resets hypothesis, magic and idle
    /// state, then reselects the first color as init does.
    /// </summary>
    public void reinitGame()
    {
        board.clearAll();
        board.reinitAllSlotsSize(true);
        catAvatar.distract();
        timeFromStart = 0;
        pause = false;
        isInHypotheseMode = false;
        idleTime = 0;
        isInMagicMode = false;
        buttonMagic.setActive(false);
        hasUsedMagicMode = false;
        firstHypotheseMode = false;
        buttonHypothese.setActive(false);

        for (int i = 1; i < board.btColors.Length; i++)
        {
            if (board.btColors[i] != null)
                board.btColors[i].setActive(false);
        }
        board.btColors[0].setActive(true);
        oldBtColor = board.btColors[0];
        changeColor(board.btColors[0].color);
    }

    /// <summary>
    /// Click handler during play. Like the paused handler, it needs clickAction to return true and
    /// a visible renderer. After game over only the pause button still acts.
    /// </summary>
    private void buttonDownDetection(Button pButton)
    {
        if (pButton.clickAction() == true)
        {
            if (pButton.transform.GetComponent<Renderer>().enabled == true)
            {

                if (pButton.transform.name == "btPause")
                {

                    pause = true;
					popupManager.displayPopupPause();

                }
                //Handle Hypothese
                else if (!gameIsOver && pButton.transform.name.Contains("btHypothese"))
                {
                    if (isInMagicMode)
                    {
                        pButton.setActive(false);
                    }
                    else
                    {


                        // Entering records the undo queue length so a cancel can trim back to it,
                        // saves the board in hypothesis form, and waits for a first move. The help
                        // popup may pause the game.
                        isInHypotheseMode = !isInHypotheseMode;
                        if (isInHypotheseMode == true)
                        {
                            Slot.indexOfLastActionQueueElementBeforeHypothese = Slot.slotQueue.Count;
                            catAvatar.beThinking();
                            board.saveBoard(true);
                            firstHypotheseMode = true;

                            if (PlayerInfo.Instance.mustShowTutoHelp()) {
                                pause = true;
                                popupManager.displayPopupHypotheseTuto();
                            }
                        }
                        else
                        {
                            // Leaving with no move made cancels quietly. After moves, the game
                            // pauses and the hypothesis popup asks whether to keep it (btHypoOk),
                            // drop it (btHypoCancel) or go back (btResumeHypo).
                            if (firstHypotheseMode) //we cancel the hypothese by our own will
                            {
                                board.cancelHypothese();
                                catAvatar.cancelThinking();
                                pause = false;
                            }
                            else // we ask to the player what he wants
                            {
                                pause = true;
                                if (popupManager == null)
                                {
                                    popupManager = Instantiate(popupManagerPrefab);
                                }
                                popupManager.displayPopupHypothese();
                                catAvatar.cancelThinking();
                            }
                        }
                    }
                }
                else if (!gameIsOver && pButton.transform.name.Contains("btUndo"))
                {
                    // Undo pops the newest action. If it is the slot that opened a hypothesis, the
                    // whole mode is exited and that slot restored. Otherwise the slot is reversed
                    // with its recorded hypothesis flag and the current one. The slot is then
                    // rechecked.
                    if (Slot.slotQueue.Count != 0)
                    {
                        Debug.Log("slotqueue not null");
                        Slot.actionQueueElement action = Slot.slotQueue[Slot.slotQueue.Count - 1];
                        if (action.slot.getFirstHypothese())
                        {
                            board.reinitAllSlotsSize(false);
                            isInHypotheseMode = false;
                            buttonHypothese.setActive(false);
                            catAvatar.cancelThinking();
                            action.slot.reverseFirstHypothese(action.color, action.state, action.colorIndex);

                        }
                        else
                        {

                            Debug.Log("actionreverse is hypothese : " + action.isHypothese);
                            action.slot.reverse(action.color, action.state, action.colorIndex, action.isHypothese, isInHypotheseMode);
                        }

                        Slot.slotQueue.RemoveAt(Slot.slotQueue.Count - 1);
                        board.checkThisSlot(action.slot, true);
                    }

                }
                else if (!gameIsOver && pButton.transform.name.Contains("btColor"))
                {
                    BtColor lBt = pButton.GetComponent<BtColor>();
                    // to deactivate the previous selected button
                    if (oldBtColor != null && lBt != null && lBt.GetComponent<Button>() != oldBtColor && oldBtColor.isActivated())
                    {
                        oldBtColor.setActive(false);
                        isInMagicMode = false;
                    }
                    //if the button is already selected
                    if (lBt.GetComponent<Button>() == oldBtColor)
                    {
                        lBt.setActive(true);
                    }
                    else //we change the color
                    {
                        changeColor(lBt.color);
                        oldBtColor = lBt.GetComponent<Button>();
                    }

                }
                else if (!gameIsOver && pButton.transform.name.Contains("btMagic"))
                {
                    // Magic is refused in hypothesis mode. Tapping toggles it: turning it on needs
                    // at least one brush or else opens the shop, and turning it off reselects the
                    // current color button (nothing when the eraser is current). The button's
                    // highlight ends up matching the mode.
                    if (isInHypotheseMode)
                    {
                        pButton.setActive(false);
                    }
                    else
                    {
                        if (!isInMagicMode)
                        {
                            //if the player has a paintBrush
                            if (PlayerInfo.Instance.getMagicPaintBrushNumber() > 0)
                            {
                                isInMagicMode = true;
                                if (oldBtColor != null && oldBtColor != pButton)
                                {
                                    oldBtColor.setActive(false);
                                }
                                oldBtColor = pButton;
                                if (PlayerInfo.Instance.mustShowTutoMagic())
                                {
                                    pause = true;
                                    popupManager.displayPopupMagicTuto();
                                }
                            }
                            else //popup to buy magicPaintBrush
                            {
                                isInMagicMode = false;
                                pause = true;
                                popupManager.displayPopupMagicShop();
                            }
                        }
                        else
                        {
                            isInMagicMode = false;
                            selectCurrentButtonFromCurrentColor();
                        }

                        pButton.setActive(isInMagicMode);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Reselects the button for currentColorIndex. With the eraser (-1) nothing changes, so
    /// oldBtColor keeps its previous value.
    /// </summary>
    private void selectCurrentButtonFromCurrentColor()
    {
        if (currentColorIndex >= 0)
        {
            board.btColors[currentColorIndex].setActive(true);
            changeColor(board.btColors[currentColorIndex].color);
            oldBtColor = board.btColors[currentColorIndex];
        }
    }

    public void setEditorMode(bool pEditorMode)
    {
        editorMode = pEditorMode;
    }

    /// <summary>
    /// Selects pColorIndex and replaces that palette entry, so later drops and paints with this
    /// index use pColor.
    /// </summary>
    public void changeColor(Color pColor, int pColorIndex)
    {
        currentColorIndex = pColorIndex;

        board.matColors[pColorIndex] = pColor;
    }

    public void changeColor(int pColorIndex)
    {
        currentColorIndex = pColorIndex;
    }

    /// <summary>
    /// Switches to the eraser: -1 suppresses paint drops and makes touches erase.
    /// </summary>
    public void selectCross()
    {
        currentColorIndex = -1;
    }
    #endregion

    #region game urgence or victory

    public void displayAngryCat()
    {
        if (!isInHypotheseMode)
        {
            catAvatar.beAngry();
        }
    }

    /// <summary>
    /// Ends the game and builds the win screen. The board image is revealed and moved, the buttons
    /// and UI slide off, and the continue button slides in with a pulse after 2 seconds. Tuesday
    /// levels record completion and a score with difficulty 3. Other levels also show a title and
    /// stars and store the level score.
    /// </summary>
    public void displayVictory()
    {
        if (!isInHypotheseMode)
        {
            gameIsOver = true;
            pause = true;
            catAvatar.beHappy();
            catAvatar.speak(LanguageManager.Instance.getString("congratulation"), 2, new Vector3(-230, ScreensManager.getYTopBorder() - 200, -50));

            board.displayFinalImage();

            iTween.MoveTo(buttonsBg.gameObject, iTween.Hash("y", Camera.main.GetComponent<TuesdayCamera>().getYBottomBorder() - 400, "time", 1f));
            iTween.MoveTo(ui.gameObject, iTween.Hash("y", ScreensManager.getYTopBorder() + 400, "time", 1f));

            Camera.main.backgroundColor = new Color(0.3f, 0.3f, 0.3f);
            // Moves the board by half its scaled size. For example, a width of 10 at scale 20 puts
            // x at -100.
            iTween.MoveTo(board.gameObject, iTween.Hash("x", -board.getWidth() / 2 * board.transform.localScale.x, "y", board.getHeight() / 2 * board.transform.localScale.y, "time", 0.1f));

            paintingFrame.GetComponent<Renderer>().enabled = true;

            iTween.MoveTo(buttonContinue.gameObject, iTween.Hash("y", (Camera.main.GetComponent<TuesdayCamera>().getYBottomBorder() + 20), "time", 0.5f, "delay", 2f, "easeType", "easeOutElastic"));
            iTween.PunchScale(buttonContinue.gameObject, iTween.Hash("x", 0.6f, "time", 0.5f, "delay", 2f, "loopType", "loop", "easeType", "easeOutElastic"));
            PlayerInfo.Instance.addPlayingTime((int)timeFromStart);
            if (PlayerInfo.Instance.isCurrentLevelIsTuesday)
            {
                if (PlayerInfo.Instance.isDuringTuesdaySeason())
                {
                    PlayerInfo.Instance.setSeasonLevelFinish(PlayerInfo.Instance.getCurrentSeasonWeek(), PlayerInfo.Instance.currentLevel);
                    // Season levels count as a first completion unless they are being redone.
                    PlayerInfo.Instance.sardineToAddTmp = Constants.getScore(3, !PlayerInfo.Instance.isDuringRedoneSeasonLevel, (int)timeFromStart, hasUsedMagicMode);
                }
                else
                {
                    // The Tuesday completion is stored under currentLevel - 1, as the title lookup
                    // below also subtracts one.
                    PlayerInfo.Instance.setTuesdayLevelFinished(PlayerInfo.Instance.currentLevel - 1, true);
                    PlayerInfo.Instance.sardineToAddTmp = Constants.getScore(3, true, (int)timeFromStart, hasUsedMagicMode);
                }
            }
            else
            {
                if (Constants.SOCIAL_SHARE_ACTIVE)
                {
                    iTween.MoveTo(btFacebook.gameObject, iTween.Hash("y", (Camera.main.GetComponent<TuesdayCamera>().getYBottomBorder() + 20), "time", 0.5f, "delay", 2f, "easeType", "easeOutElastic"));
                    iTween.PunchRotation(btFacebook.gameObject, iTween.Hash("z", 10f, "time", 0.5f, "delay", 2f, "loopType", "loop", "easeType", "easeOutElastic"));
                }

                //Better repnse from a lot of player, gotta keep it, even if the numbers are not visible anymore
                Transform lVictory = (Transform)Instantiate(victoryPrefab, new Vector3(0, paintingFrame.transform.position.y - paintingFrame.height / 2 + 70, -20), Quaternion.identity);
                
                {
                    lVictory.GetComponent<exSpriteFont>().text = "\"" + LanguageManager.Instance.getStringArray("level_title[]", PlayerInfo.Instance.currentLevel - 1) + "\"";
                }
                iTween.ScaleFrom(lVictory.gameObject, iTween.Hash("x", 0, "time", 0.5f, "delay", 0f));

                // One star for clearing, plus one each when the time is within the star-2 and
                // star-3 limits. With limits of 120 and 60 seconds, a 90-second finish gives 2.
                short lNumberOfStarGained = 1;

                if (timeFromStart <= Constants.getTimeForStar2(board.numberOfLines, board.numberOfColumns))
                {
                    lNumberOfStarGained++;
                }
                if (timeFromStart <= Constants.getTimeForStar3(board.numberOfLines, board.numberOfColumns))
                {
                    lNumberOfStarGained++;
                }

                //Display stars
                StarRecap lRecap1 = (StarRecap)Instantiate(starRecapPrefab);
                // The three recaps sit 157 units apart to the right of the cat. The timed ones
                // show the elapsed time over their limit.
                lRecap1.transform.position = new Vector3(catAvatar.transform.position.x + 170, ScreensManager.getYTopBorder() - 100, -30);
                lRecap1.display(true, 1, LanguageManager.Instance.getString("recap_cleared"));

                StarRecap lRecap2 = (StarRecap)Instantiate(starRecapPrefab);
                lRecap2.transform.position = new Vector3(lRecap1.transform.position.x + 157, lRecap1.transform.position.y, -30);
                lRecap2.display(lNumberOfStarGained >= 2, 1.5f, timerTxt.text + "/" + TextUtilsTQ.getStringTimer(Constants.getTimeForStar2(board.numberOfLines, board.numberOfColumns)));

                StarRecap lRecap3 = (StarRecap)Instantiate(starRecapPrefab);
                lRecap3.transform.position = new Vector3(lRecap2.transform.position.x + 157, lRecap1.transform.position.y, -30);
                lRecap3.display(lNumberOfStarGained >= 3, 2, timerTxt.text + "/" + TextUtilsTQ.getStringTimer(Constants.getTimeForStar3(board.numberOfLines, board.numberOfColumns)));

                // Regular levels score with the player's chosen difficulty and with whether this
                // level counts as a first completion.
                int lSardinesToAdd = Constants.getScore(PlayerInfo.Instance.currentDifficulty, PlayerInfo.Instance.isLevelFirstAchieved(PlayerInfo.Instance.currentLevel), (int)timeFromStart, hasUsedMagicMode);
                PlayerInfo.Instance.sardineToAddTmp = lSardinesToAdd;

                //Updating Achievement
                AchievementManager.Instance.checkAndReplaceAchievement(0, lNumberOfStarGained);

                {
                    PlayerInfo.Instance.setLevelScore(PlayerInfo.Instance.currentLevel, lNumberOfStarGained);
                }
            }
            // Achievements 5 and 6 apply only to boards of at least 15 lines and 10 columns: one
            // for finishing within 60 seconds, the other when the board recorded no error.
            if (board.numberOfLines >= 15 && board.numberOfColumns >= 10)
            {
                if (timeFromStart <= 60)
                {
                    AchievementManager.Instance.checkAndReplaceAchievement(5, 1);
                }
                if (!board.hasDoneOneError)
                {
                    AchievementManager.Instance.checkAndReplaceAchievement(6, 1);
                }
            }
            // Same tutorial conditions as in Start; meeting them advances the tutorial by one
            // step.
            if (PlayerInfo.Instance.getTutorialState() == 1 || PlayerInfo.Instance.getTutorialState() == 2
                || (PlayerInfo.Instance.getTutorialState() == 4 && board.numberOfLines >= 10) 
                || (PlayerInfo.Instance.getTutorialState() == 5 && board.numberOfColumns >= 10))
            {
                PlayerInfo.Instance.incrementeTutorialState();
            }
        }
    }


    #endregion


    /// <summary>
    /// Unpauses and pauses the looping tutorial pulses started in Start.
    /// </summary>
    public void resume()
    {
        pause = false;
        catAvatar.reinitPosition();
        iTween.Pause(buttonMagic.gameObject);
        iTween.Pause(buttonHypothese.gameObject);
    }

    #region Game events

    public bool getIsInHypotheseMode()
    {
        return isInHypotheseMode;
    }

    /// <summary>
    /// Saves the board on any scene exit, so after quitGame the save runs again here, then merges
    /// local and cloud data.
    /// </summary>
    private void OnDestroy()
    {
        saveCurrentBoard();

        PlayerInfo.Instance.mergeLocalAndCloudData();
    }

    /// <summary>
    /// Season levels are checked before plain Tuesday levels. An unfinished board is stored with
    /// its slot string and whole seconds, while a finished one clears the matching record so it is
    /// not offered again. comeFromTuesdayGameScene is set only for plain Tuesday saves.
    /// </summary>
    private void saveCurrentBoard()
    {
        if (!gameIsOver)
        {
            if (PlayerInfo.Instance.isDuringTuesdaySeason())
            {
                PlayerInfo.Instance.setContinueTuesdaySeasonLevel(PlayerInfo.Instance.currentLevel, board.getSlotsInStrings(), (int)timeFromStart, PlayerInfo.Instance.getCurrentSeason(), PlayerInfo.Instance.getCurrentSeasonWeek());
            }
            else if (PlayerInfo.Instance.isCurrentLevelIsTuesday)
            {
                PlayerInfo.Instance.setContinueTuesdayLevel(PlayerInfo.Instance.currentLevel, board.getSlotsInStrings(), (int)timeFromStart);
                PlayerInfo.Instance.comeFromTuesdayGameScene = true;
            }
            else
            {
                PlayerInfo.Instance.setContinueLevel(PlayerInfo.Instance.currentLevel, board.getSlotsInStrings(), (int)timeFromStart);
            }
        }
        else
        {
            if (PlayerInfo.Instance.isDuringTuesdaySeason())
            {
                PlayerInfo.Instance.resetContinueTuesdaySeasonLevel();
            }
            else if (PlayerInfo.Instance.isCurrentLevelIsTuesday)
            {
                PlayerInfo.Instance.resetContinueTuesdaysLevel();
            }
            else
            {
                PlayerInfo.Instance.resetContinueLevel();
            }
        }
    }
    #endregion
    /// <summary>
    /// Lets other components set the pause flag without the cat and tween changes that resume()
    /// makes.
    /// </summary>
    public void setPause(bool pValue)
	{
		pause = pValue;
	}
}
