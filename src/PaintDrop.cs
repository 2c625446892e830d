/*
 * A short-lived paint splash: init tints it slightly lighter than the given colour, colours its
 * particles, scales it randomly and destroys it after one second.
 */
using UnityEngine;

public class PaintDrop : MonoBehaviour 
{
	exSprite sprite;

	float delay;

	public ParticleSystem particle;

	// Use this for initialization
	void Start () 
	{
		sprite = GetComponent<exSprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		delay += Time.deltaTime;
		// After half a second, alpha drops by 0.02 each frame rather than each second.
		if(delay>0.5f)sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, sprite.color.a - 0.02f );
	}

	public void init(Color pColor)
	{
		// init can run before Start, so the sprite is fetched here as well.
		sprite = GetComponent<exSprite>();
		sprite.color = new Color(pColor.r + 0.1f, pColor.g + 0.1f, pColor.b + 0.1f, 0.9f); 
	
		particle.startColor = pColor; 
		float aRand = Random.Range(0.5f, 1.5f);
		sprite.scale = new Vector2(aRand, aRand);

		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.08f, "y", 1.08f, "time", 1f));
		Destroy(gameObject, 1f);
	}
}
