/*
 * Gallery selector button. Start titles the paint message with the localized "gallery" word plus
 * galleryId and fills the optional star and painting counts for the current difficulty. It locks
 * the button unless the previous gallery is complete or a debug flag is set.
 */
using UnityEngine;

public class ButtonGallery : Button 
{
	public int galleryId;

	public PaintMessage paintMessage;

	public exSpriteFont starsTxt;

	public exSpriteFont paintingTxt;

	private void Start()
	{
		if (this.label != null)
		{
			this.label.GetComponent<Renderer>().enabled = false;
		}
		this.paintMessage.GetComponent<exSpriteFont>().text = LanguageManager.Instance.getString("gallery") + " " + this.galleryId.ToString();
		if (this.starsTxt != null)
		{
			this.starsTxt.text = PlayerInfo.Instance.getNumberOfStarsForThisGallery(PlayerInfo.Instance.currentDifficulty, this.galleryId).ToString();
		}
		if (this.paintingTxt != null)
		{
			this.paintingTxt.text = PlayerInfo.Instance.getNumberOfLevelForThisGallery(PlayerInfo.Instance.currentDifficulty, this.galleryId).ToString();
		}
		// Gallery 1 is never locked. Gallery n stays locked unless gallery n-1 has exactly
		// NUMBER_OF_LEVEL_PER_GALLERY finished levels.
		if (this.galleryId > 1 && !Constants.DEBUG_ALL_LEVELS_VISIBLE && !Constants.DEBUG_ALL_GALLERIES_UNLOCKED && PlayerInfo.Instance.getNumberOfLevelForThisGallery(PlayerInfo.Instance.currentDifficulty, this.galleryId - 1) != Constants.NUMBER_OF_LEVEL_PER_GALLERY)
		{
			this.paintMessage.mustBeDisplayed = false;
			this.paintMessage.color = Color.black;
			this.paintMessage.background.color = Color.black;
			this.isEnable = false;
			if (this.label != null)
			{
				this.label.text = LanguageManager.Instance.getString("gallery_locked");
				this.label.GetComponent<Renderer>().enabled = true;
			}
		}
		if (this.isEnable)
		{
			// An unlocked gallery removes its exSprite component and enables the object's
			// renderer.
			UnityEngine.Object.Destroy(base.GetComponent<exSprite>());
			base.transform.GetComponent<Renderer>().enabled = true;
		}
	}
}
