/*
 * Reveals a painted banner after a delay. Start hides the text, the background and the listed
 * transforms. Once time passes delay, Update widens the background from zero to full width over
 * apparitionTime seconds, then shows the text and the extra transforms. HFlip mirrors the wipe by
 * using a negative x scale.
 */
using UnityEngine;

public class PaintMessage : MonoBehaviour 
{
	float time;

    public exSprite background;

    /// <summary>
    /// -1 keeps the message alive; any other value schedules its destruction in Start.
    /// </summary>
    public float duration = -1f;

    public float delay;

    public Color color = Color.white;

	private float apparitionTime = 0.1f;

    public PaintDrop paintDropPrefab;

	public bool mustBeDisplayed = true;

	public bool HFlip;

	float hFlipMultiplicator = 1f;

    public Transform[] transformToDisplay;

    // Use this for initialization
    void Start () 
	{

        GetComponent<Renderer>().enabled = false;
        background.GetComponent<Renderer>().enabled = false;
        background.color = color;
        GetComponent<exSpriteFont>().outlineColor = new Color(color.r - 0.1f, color.g - 0.1f, color.b - 0.1f);
        background.scale = new Vector2(0f, 1f);



		if(duration != -1) 
		{
            // For example, a delay of 1 and a duration of 2 destroy it after 1 + 2 + 0.1 + 0.5 =
            // 3.6 seconds.
            Destroy(gameObject, delay + duration + apparitionTime + 0.5f); 
		}

        if (HFlip)hFlipMultiplicator = -1f;

        setTransformToDisplay(false);

	}

    private void setTransformToDisplay(bool pValue)
    {
        if(transformToDisplay != null && transformToDisplay.Length >0)
        {
            int aNbTransform = transformToDisplay.Length;
            for (int i = 0; i < aNbTransform;++i )
            {
                transformToDisplay[i].GetComponent<Renderer>().enabled = pValue;
            }
        }
    }
	// Update is called once per frame
	void Update () 
	{
        if (mustBeDisplayed && time > delay)
        {
            background.GetComponent<Renderer>().enabled = true;
            if (time < apparitionTime + delay)
            {
                // At time = delay + 0.05 the width is 0.5, or -0.5 when flipped.
                background.scale = new Vector2(hFlipMultiplicator*((time - delay) / apparitionTime), 1f);
            }
            else if (background.scale.x != 1f && !HFlip || background.scale.x != -1f && HFlip) {
                background.scale = new Vector2(hFlipMultiplicator*1f, 1f);
                GetComponent<Renderer>().enabled = true;
                setTransformToDisplay(true);
            }
        }
		time+=Time.deltaTime;
	}
}
