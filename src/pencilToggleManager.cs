/*
 * One colour pencil in the palette. Selecting it plays the HUD sound, records this toggle unless
 * the eraser is temporarily selected, and passes its colour to the cat's hat, the cursor and the
 * game by index. An eraser pencil is forced to black in Awake.
 */
using UnityEngine;

using UnityEngine.UI;



public class pencilToggleManager : MonoBehaviour {
	
	public GameObject brush;

    public GameObject checkmark;

    public bool isEraser;

    public CatAvatar catAvatar; 

	public Color color;

    public Game game;
    public int index;

    void Awake()
    {
        if (isEraser)
        {
            checkmark.GetComponent<Image>().color = Color.black;
            color = Color.black;
        }
    }

	public void setColor(Color pColor)
    {
        checkmark.GetComponent<Image>().color = pColor;
        brush.GetComponent<Image>().color = pColor;
        this.color = pColor;
    }

    public void switchPencil(bool isActiv)
    {        
        HUDManager.instance.gameObject.GetComponent<AudioSource>().Play();

        if (!game.isEraserTempSelected)
        {
            // Skipped while the eraser is temporarily selected, so the previously recorded pencil
            // stays.
            game.oldToggleSelected = this.GetComponent<RectTransform>();
        }
        catAvatar.changeHatColor(ref color);
        HUDManager.instance.setCursorColor(color);
        game.changeColor(index);
    }
}
