/*
 * Scene-wide HUD singleton. Awake registers it as the instance and hides the sound and rewrite
 * toggles. setCursorColor rebuilds the mouse cursor from cursorTexture, tinting its gray pixels by
 * the given color. showFriendpanel slides the desktop panel by the friend panel container's width,
 * switching direction on each call.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDManager : MonoBehaviour
{
    public GameObject soundtoggle;

    private bool soundIsON;

    public GameObject rewritetoggle;

    private bool rewriteIsON;

    public RectTransform friendScrollbar;



    private static HUDManager _instance;


    public RectTransform desktopPanel;

    public RectTransform friendPanel;

    public RectTransform friendpanelContener;

    public RectTransform showFriendButton;

    public RectTransform addFriendsButton;

    public Texture2D cursorTexture;

    private Texture2D currentCursortexture;

    public Canvas canvas;

    private bool friendPanelIsShown = true;

    public GameObject friendsPanelSet;

    public MessageView messageView;

    public OptionsScene optionScript;

    public GameObject optionScreen;

    public static HUDManager instance
    {
        get
        {
            if (_instance == null)
            {
                // Used only before Awake runs: the scene's own manager is looked up.
                _instance = (HUDManager)FindObjectOfType(typeof(HUDManager));
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        rewritetoggle.SetActive(false);
        soundtoggle.SetActive(false);
    }

    void Start()
    {

    }

    public void setCursorColor(Color pcolor)
    {
        // Frees the previously tinted texture before making a new one, so repeated color changes
        // do not pile up textures.
        Destroy(currentCursortexture);
        currentCursortexture = new Texture2D(cursorTexture.width, cursorTexture.height);
        for (int i = 0; i < currentCursortexture.height; i++)
        {
            for (int j = 0; j < currentCursortexture.width; j++)
            {
                Color c;
                // Only pure gray pixels (r == g == b) are tinted, and they keep their alpha. The
                // gray level scales the color: gray 0.5 with red (1,0,0) gives (0.5,0,0). Colored
                // pixels are copied unchanged.
                if (cursorTexture.GetPixel(j, i).g == cursorTexture.GetPixel(j, i).b && cursorTexture.GetPixel(j, i).g == cursorTexture.GetPixel(j, i).r)
                {
                    float f = cursorTexture.GetPixel(j, i).g;
                    c.g = pcolor.g * f;
                    c.r = pcolor.r * f;
                    c.b = pcolor.b * f;
                    c.a = cursorTexture.GetPixel(j, i).a;
                }
                else
                {
                    c = cursorTexture.GetPixel(j, i);
                }

                currentCursortexture.SetPixel(j, i, c);

            }
        }
        // Apply uploads the SetPixel changes; without it the cursor would use the texture's old
        // contents.
        currentCursortexture.Apply();


        // The hotspot sits 5 pixels in from the left on the top row.
        Cursor.SetCursor(currentCursortexture, new Vector2(5, 0), CursorMode.Auto);
    }
    public void showFriendpanel()
    {
        // friendPanelIsShown starts true, so the first call shifts the desktop panel right by the
        // container width and marks the panel hidden. The next call shifts it back.
        if (friendPanelIsShown)
        {
            desktopPanel.anchoredPosition += new Vector2(friendpanelContener.GetComponent<RectTransform>().rect.width, 0);
        }
        else
        {
            desktopPanel.anchoredPosition -= new Vector2(friendpanelContener.GetComponent<RectTransform>().rect.width, 0);
        }


        friendPanelIsShown = !friendPanelIsShown;
    }
}
