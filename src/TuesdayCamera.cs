using UnityEngine;

/// <summary>
/// On the main camera: screen borders in world units and popups that slide in.
/// </summary>
public class TuesdayCamera : MonoBehaviour
{
	public MusicManager musicManager;
	public ScreensManager screenManager;

	// Height of the screen the layouts are made for (640 x 1136).
	private const float LAYOUT_HEIGHT = 1136f;

	public float getYBottomBorder()
	{
		return -GetComponent<Camera>().orthographicSize;
	}

	// How far the real bottom border lies from the layout's bottom border.
	public float getYBottomDecal()
	{
		return getYBottomBorder() + LAYOUT_HEIGHT / 2;
	}

	public static float getXLeftBorder()
	{
		return -Screen.width / 2;
	}

	public Transform displayPopup(Transform pPopup, int pDelay)
	{
		Transform lPopup = (Transform)Instantiate(pPopup, new Vector3(-1000, 0, -40), Quaternion.identity);
		iTween.MoveTo(lPopup.gameObject, iTween.Hash("x", 0, "time", 0.5f, "delay", pDelay));
		return lPopup;
	}
}
