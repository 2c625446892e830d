using UnityEngine;

/// <summary>
/// The levels of the current difficulty and gallery, in columns scrolled by swiping. Finished ones
/// show their picture and stars; one just finished is revealed.
/// </summary>
public class LevelSelection : MonoBehaviour
{
	public Level levelPrefab;
	public Transform popupNewGallery;

	private const int ROWS = 4;
	private const float X_START = -200f;
	private const float X_STEP = 200f;
	private const float Y_START = 300f;
	private const float Y_STEP = 200f;
	private const int VISIBLE_COLUMNS = 3;

	private float xDirection;

	void Start()
	{
		int lFirstId = Constants.NUMBER_OF_LEVEL_PER_DIFFICULTY * PlayerInfo.Instance.currentDifficulty + Constants.NUMBER_OF_LEVEL_PER_GALLERY * (PlayerInfo.Instance.currentGallery - 1) + 1;
		bool lReveal = false;
		for (int i = 0; i < Constants.NUMBER_OF_LEVEL_PER_GALLERY; i++)
		{
			int lId = lFirstId + i;
			Level lLevel = (Level)Instantiate(levelPrefab);
			lLevel.name = "Level";
			lLevel.levelId = (short)lId;
			lLevel.transform.parent = transform;
			lLevel.transform.localPosition = new Vector3(X_START + i / ROWS * X_STEP, Y_START - i % ROWS * Y_STEP, -i);
			if (!PlayerInfo.Instance.isLevelFinished(lId) && !Constants.DEBUG_ALL_LEVELS_VISIBLE)
			{
				lLevel.hide();
				continue;
			}
			lLevel.thumbnailImage.setDensity(8);
			lLevel.initThumbnailImage(lId);
			if (PlayerInfo.Instance.revealLevel && PlayerInfo.Instance.currentLevel == lId)
			{
				PlayerInfo.Instance.revealLevel = false;
				lReveal = true;
				lLevel.animThumbnailImage();
				float lX = Mathf.Min(0, Mathf.Max(-getWidth(), -lLevel.transform.localPosition.x));
				transform.position = new Vector3(lX, transform.position.y, transform.position.z);
			}
		}
		// A reveal that completes the gallery unlocks the next one, when there is a next one.
		if (lReveal && PlayerInfo.Instance.currentGallery < Constants.NUMBER_OF_GALLERY_PER_DIFFICULTY && PlayerInfo.Instance.getNumberOfLevelForThisGallery(PlayerInfo.Instance.currentDifficulty, PlayerInfo.Instance.currentGallery) == Constants.NUMBER_OF_LEVEL_PER_GALLERY)
		{
			TuesdayCamera lCamera = Camera.main.GetComponent<TuesdayCamera>();
			lCamera.screenManager.setCurrentPopup(lCamera.displayPopup(popupNewGallery, 2));
		}
	}

	private float getWidth()
	{
		int lColumns = (Constants.NUMBER_OF_LEVEL_PER_GALLERY + ROWS - 1) / ROWS;
		return Mathf.Max(0, lColumns - VISIBLE_COLUMNS) * X_STEP;
	}

	// Follows the finger; true for a drag over 10 units, so callers can tell a drag from a tap.
	public bool moveBy(float pX)
	{
		if (pX != 0)
		{
			xDirection = pX;
			iTween.Stop(gameObject);
			transform.position = new Vector3(transform.position.x + pX, transform.position.y, transform.position.z);
		}
		return Mathf.Abs(pX) > 10;
	}

	// Flings on in the last direction, kept between the first and the last column.
	public void releaseBy(float pX)
	{
		float lX = Mathf.Min(0, Mathf.Max(-getWidth(), transform.position.x + pX + xDirection * 3));
		xDirection = 0;
		iTween.MoveTo(gameObject, iTween.Hash("x", lX, "time", 0.5f, "easeType", "easeOutQuint"));
	}
}
