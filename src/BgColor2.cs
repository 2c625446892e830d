using UnityEngine;



public class BgColor2 : MonoBehaviour {
	
	exSprite sprite;

	public exSpriteBorder spriteBorder;

	public CatAvatar catAvatar; 

	// Use this for initialization
	void Start () 
	{
		sprite = this.GetComponent<exSprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    /// <summary>
    /// Applies one color to the sprite, its border and the cat's hat; Start must run first so
    /// sprite is set.
    /// </summary>
    public void changeColor(Color pColor)
    {
        sprite.color = pColor;
        spriteBorder.color = pColor;
        catAvatar.changeHatColor(ref pColor);
    }
}
