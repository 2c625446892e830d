/*
 * One friend row in a list: init fills the picture, name and score from the friend data, then adds
 * a LayoutElement whose minimum height is the row's current height, so a layout group keeps each
 * row at that size.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class challenge : MonoBehaviour {
    FacebookManager.FriendData friendData;
    public Image friendPicture;
    public TextMeshProUGUI scoreLabel;
    public TextMeshProUGUI nameLabel;

    public RectTransform challengeButton;

    public float heightOfACell;

    public void init(FacebookManager.FriendData fdata)
    {
        friendData = fdata;

        // Uses the whole picture with a centred pivot and one pixel per unit.
        friendPicture.sprite = Sprite.Create(friendData.pic, new Rect(0, 0, friendData.pic.width, friendData.pic.height), new Vector2(0.5f, 0.5f), 1);
        nameLabel.text = friendData.name;
        scoreLabel.text = friendData.score.ToString();
        gameObject.AddComponent<LayoutElement>();
        heightOfACell = gameObject.GetComponent<RectTransform>().rect.height;
        gameObject.GetComponent<LayoutElement>().minHeight = heightOfACell;
    }

    public void tryToChallenge()
    {
    }
}
