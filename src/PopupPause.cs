/*
 * Places the check mark over the button whose colour matches the saved background colour and
 * applies that colour to the camera; black counts as no saved choice.
 */
using UnityEngine;

public class PopupPause : MonoBehaviour {

	public Transform activeColorButton;
	public Transform checkSprite;
	// Use this for initialization
	void Start () {
		if(PlayerInfo.Instance.activeBgColor!=Color.black)
		{
			foreach (Transform item in transform)
			{
				if(item.name.Contains("btBg"))
				{
					if(item.GetComponent<exSprite>().color == PlayerInfo.Instance.activeBgColor)
					{
						checkSprite.position = new Vector3(item.position.x, item.position.y, checkSprite.position.z); 

						Camera.main.backgroundColor = PlayerInfo.Instance.activeBgColor;
					}
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Keeps the mark's depth and moves only x and y.
	/// </summary>
	public void moveCheckMark(float pX, float pY)
	{
		checkSprite.position = new Vector3(pX, pY, checkSprite.position.z); 
	}
}
