/*
 * Downloads an XML list of games from a fixed URL and builds one button per entry, skipping the
 * entry whose name matches Constants.GAME_NAME. It lays the buttons out in a grid, animates them
 * in, and opens a game's url when its button is clicked. getTuesdayGames runs as a coroutine and
 * fills buttonsMoreGames, which loadImage and toggleDisplay read by the same slot numbers. Each
 * icon downloads in its own loadImage coroutine, and its button shows only once the texture is
 * applied.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml;
using System.IO;

public class MoreGames : MonoBehaviour
{

    /// <summary>
    /// Prefab cloned once per listed game; each clone is cast to ButtonMoreGame.
    /// </summary>
    public Button btOtherGame;
    /// <summary>
    /// Hidden at start, then shown and slid in and back out only after the game list downloads
    /// without error.
    /// </summary>
    public exSpriteFont label;

    /// <summary>
    /// Indexed by grid slot, not by XML position, once the own game has been skipped.
    /// </summary>
    ButtonMoreGame[] buttonsMoreGames;

    void Start ()
    {
        label.transform.GetComponent<Renderer> ().enabled = false;
    }

    void Update ()
    {

        // Only a release away from UI elements counts; the ray reaches 100 units and must hit an
        // object whose name contains BtMoreGame.
        if (Input.GetButtonUp ("Fire1")) {               
            if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ()) {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                if (Physics.Raycast (ray, out hit, 100.0f)) {                    
                    Button currentButton = hit.transform.GetComponent<Button> ();
                    if (currentButton != null && currentButton.name.Contains ("BtMoreGame")) {
                        // The url is opened only when clickAction returns true.
                        if (currentButton.clickAction ()) {
                            Application.OpenURL (currentButton.GetComponent<ButtonMoreGame> ().url);
                        }
                    }
                }
            }
        }
    }

    public IEnumerator getTuesdayGames ()
    {

        WWW www = null;

        www = new WWW (Constants.URL_TUESDAY_GAMES_ANDROID);        
        yield return www;
        // On a download error nothing is built and the label stays hidden.
        if (www != null && www.error == null) {
    
            // The label enters from x -1000 over half a second, then after 4 seconds moves back to
            // x -1000.
            iTween.MoveFrom (label.gameObject,
                             iTween.Hash ("x", -1000f, "time", 0.5f, "easeType", "easeOutBack"));
            iTween.MoveTo (label.gameObject,
                           iTween.Hash ("x", -1000f, "time", 0.5f, "delay", 4.0f));
            label.transform.GetComponent<Renderer> ().enabled = true;
            
            XmlDocument xmlDoc = new XmlDocument ();
            
            StringReader stream = new StringReader (www.text);
            
            // Drops the first character of the response so LoadXml parses from the second one
            // onward.
            stream.Read ();
            
            xmlDoc.LoadXml (stream.ReadToEnd ());            
            XmlNodeList games = xmlDoc.SelectNodes ("//game");
            
            
            int numberOfGames = games.Count;
            
            buttonsMoreGames = new ButtonMoreGame[numberOfGames];
            

            int index = 0;
            bool thisIsMyGame = false;
            int numberOfGamePerLine = 5;
            foreach (XmlNode gamesValue in games) {                
                XmlNamedNodeMap map = gamesValue.Attributes;

                thisIsMyGame = false;

                // Each clone starts hidden and off-screen at y -1000 until its name attribute
                // places it.
                ButtonMoreGame btMoreGamesNew = (ButtonMoreGame)Instantiate (btOtherGame);
                displayButton (btMoreGamesNew.transform, false);
                btMoreGamesNew.transform.localPosition = new Vector3 (0, -1000, -20);

                foreach (XmlNode attrnode in map) {
                    if (!thisIsMyGame) {
                        if (attrnode.Name == "name") {
                            if (attrnode.Value == Constants.GAME_NAME) {
                                // Decrementing here cancels the index++ below, so the next game
                                // takes this free slot.
                                index--;
                                numberOfGames--;
                                thisIsMyGame = true;
                                Destroy (btMoreGamesNew.gameObject);
                                break;
                            }

                            btMoreGamesNew.transform.parent = transform;
                            // Five buttons per row, 100 units apart; e.g. index 7 gives x 210, y
                            // -140, z -27.
                            btMoreGamesNew.transform.localPosition = new Vector3 (
                                100 * (index % numberOfGamePerLine) + 10, -40 - 100 * (index / numberOfGamePerLine), -20 - index);
                            buttonsMoreGames [index] = btMoreGamesNew;
                        } else if (attrnode.Name == "icon") {
                            // The icon loads asynchronously into the slot that is current at this
                            // point.
                            StartCoroutine (loadImage (attrnode.Value, index));
                        } else if (attrnode.Name == "url") {
                            if (btMoreGamesNew != null) {
                                btMoreGamesNew.url = attrnode.Value;
                            }
                        }
                    }
                }
                if (!thisIsMyGame) {
                    // Buttons drop from 200 below the camera's bottom border, staggered half a
                    // second per slot, then spin in a looping punch from 5 seconds plus the same
                    // stagger.
                    iTween.MoveFrom (btMoreGamesNew.gameObject, iTween.Hash ("y", Camera.main.GetComponent<TuesdayCamera> ().getYBottomBorder () - 200f, "delay", 1f + index * 0.5f, "time", 1.0f, "easeType", "easeOutBounce"));
                    iTween.PunchRotation (btMoreGamesNew.gameObject,
                                          iTween.Hash ("y", 720f,
                                                       "time", 1.5f,
                                                       "delay", 5f + index * 0.5f,
                                                       "easeType", "easeOutCirc",
                                                       "LoopType", "loop"));
                    btMoreGamesNew.transform.Rotate (new Vector3 (0, 0, Random.Range (-3.0f, 3.0f)));

                }

                index++;              

            }
            
        }
    }

    private void displayButton (Transform pTransform, bool pValue)
    {
        TransformUtils.setDisplay (pTransform, pValue);


    }

    void toggleDisplay (int pId)
    {
        // Flips slot pId's visibility based on whether its renderer is currently enabled.
        TransformUtils.setDisplay (buttonsMoreGames [pId].transform, !buttonsMoreGames [pId].transform.GetComponent<Renderer> ().enabled);
    }

    IEnumerator loadImage (string pUrl, int pId)
    {

        WWW wwwImage = new WWW (pUrl);

        yield return wwwImage;

        if (wwwImage.error == null) {

            // LoadImageIntoTexture replaces this texture's size and contents with the downloaded
            // image.
            Texture2D texture = new Texture2D (128, 128, TextureFormat.RGBA32, false);
            wwwImage.LoadImageIntoTexture (texture);            
            buttonsMoreGames [pId].GetComponent<Renderer> ().material.mainTexture = texture;

            // The button becomes visible only here, after its icon is applied.
            displayButton (buttonsMoreGames [pId].transform, true);
        } else {
            // On failure the button stays hidden.
            Debug.Log ("Erreur lors de l'appel de l'image : " + pUrl + " Error : " + wwwImage.error);
        }
    }
    
}
