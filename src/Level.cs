/*
 * Drives one level thumbnail tile, made of a PaintThumbnail picture and a star sprite showing the
 * player's stars for that level. The init methods fill the picture from a level number or XML, and
 * the Tuesday variants hide the stars. animThumbnailImage hides both renderers, and iTween's
 * onstart callback calls display to show them when the spin begins.
 */
using UnityEngine;
using System.Xml;

public class Level : MonoBehaviour {


	private short numberOfStars = 0;
	private short _levelId;

	public exSprite stars;

	public PaintThumbnail thumbnailImage;

	public	short levelId
	{
		get
		{
			return _levelId;
		}
		set
		{
			_levelId = value;
		}
	}

	public void hide()
	{
		thumbnailImage.GetComponent<Renderer>().enabled = false;
		stars.GetComponent<Renderer>().enabled = false;
	}

	public void initThumbnailImage(int pValue)
	{
		thumbnailImage.init (pValue);
		short numberOfStars =(short)(PlayerInfo.Instance.getNumberOfStarsForThisLevel (pValue));
		// With two stars the atlas sprite "stars2" is chosen. With no stars the current sprite
		// stays, but it is still enabled below.
		if(numberOfStars>=1)
			stars.SetSprite(stars.atlas,stars.atlas.GetIndexByName("stars" + numberOfStars),false);

		stars.GetComponent<Renderer>().enabled = true;

	}

	public void initThumbnailTuesdayImage(string pXml)
	{
		stars.GetComponent<Renderer>().enabled = false;
		thumbnailImage.setDensity (15);
		thumbnailImage.init(pXml);
	}

	public void initThumbnailTuesdayImage(XmlDocument pXmlDoc)
	{
		stars.GetComponent<Renderer>().enabled = false;
		thumbnailImage.setDensity (15);
		thumbnailImage.init (pXmlDoc);
	}

	public void initThumbnailImage(string pXml)
	{
		thumbnailImage.init(pXml);
	}


	

	public void animThumbnailImage()
	{
		if(thumbnailImage!=null)
		{
			hide();
			// The "onstart" callback reaches display by its name as a string, so renaming display
			// would leave the tile hidden.
			iTween.PunchRotation(gameObject,iTween.Hash("y",720f,"time",1.5f,"delay",.5f,"easeType", "easeOutCirc","onstart","display","onstartTarget",gameObject));
			iTween.ScaleFrom(thumbnailImage.gameObject,iTween.Hash("x",0f ,"y",0f ,"time",0.5f,"delay",0.7f));
		}

	}

	public void display()
	{
		thumbnailImage.GetComponent<Renderer>().enabled = true;
		stars.GetComponent<Renderer>().enabled = true;
	}


	public int getLineNumber()
	{
		return (thumbnailImage.getLineNumber ());
	}

	public int getColumnNumer()
	{
		return (thumbnailImage.getColumnNumber ());
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
