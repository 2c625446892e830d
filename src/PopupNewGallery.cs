/*
 * When the popup appears, it grants 5000 sardines through the HUD header and one magic paint
 * brush, then spins both reward sprites with a delayed punch rotation.
 */
using UnityEngine;

public class PopupNewGallery : MonoBehaviour {

	public exSprite magicBrushSprite;
	public exSprite sardineSprite;
    // Use this for initialization
	void Start () 
	{
		Camera.main.GetComponent<TuesdayCamera>().screenManager.hud.topHeader.addSardine(5000);
		PlayerInfo.Instance.addMagicPaintBrush();
        iTween.PunchRotation(magicBrushSprite.gameObject, iTween.Hash("y", 720f, "time", 1.5f, "delay", 1.5f, "easeType", "easeOutCirc"));
        iTween.PunchRotation(sardineSprite.gameObject, iTween.Hash("y", 720f, "time", 1.5f, "delay", 1.5f, "easeType", "easeOutCirc"));
	}


}
