/*
 * Drives a cat character's face and pose. Each mood method records a STATES value, cross-fades a
 * named clip on the Animation component, and swaps the mouth and eye sprites to frames looked up
 * by name in the mouth's atlas. The stored state decides which changes are allowed: sleep is
 * refused while happy or angry, and distract falls back to idle after three seconds only if the
 * state is still distract. The speak overloads tween the parent object and spawn a BubbleText. The
 * hat tint is set from outside through changeHatColor.
 */
using UnityEngine;
using System.Collections;

public class CatAvatar : MonoBehaviour 
{
	//Sprite partie:
	public exSprite catMouth;
	public exSprite catEyeRight;
	public exSprite catEyeLeft;
	public exSprite catHat;

	//Text
	public BubbleText bubblePrefab;

	public ParticleSystem particuleHypothese;
	public ParticleSystem particuleZZZZ;

	/// <summary>
	/// The current mood; distract, sleep, waitForIdle and awake compare against it before acting.
	/// </summary>
	enum STATES
	{
		idle,
		sleep,
		happy,
		angry,
		distract
	}
	
	STATES state;
	/// <summary>
	/// When set, idle shows the sleepy mouth with the "hypothese" clip instead of the plain idle
	/// pose; only beThinking and cancelThinking change it.
	/// </summary>
	bool hypothese;

	public float defaultDistance;

    exAtlas atlas;

	Animation animation;
	
	Vector3 initialPosition;

	// Use this for initialization
	void Start () 
	{
        initialPosition = transform.parent.position;
	}

    /// <summary>
    /// Awake runs before Start, so atlas and animation are ready even if a mood method is called
    /// before the first frame; both particle systems begin stopped.
    /// </summary>
    void Awake()
    {
        atlas = catMouth.atlas;
		animation = GetComponent<Animation>();
        
		if(particuleHypothese != null)particuleHypothese.Stop();
		if(particuleZZZZ != null)particuleZZZZ.Stop();
    }

	private void setState(STATES pState)
	{
		state = pState;
	}

	private void playAnimation(string pAnim)
	{
		animation.CrossFade(pAnim);
	}

    public void reinitPosition()
    {
        iTween.MoveTo(transform.parent.gameObject, iTween.Hash("x", initialPosition.x, "y", initialPosition.y, "z", initialPosition.z, "time", 0.5f, "delay", 0.25f)); 
    }

    /// <summary>
    /// Must be run through StartCoroutine; it waits pDelay seconds and then tweens the parent back
    /// to the position captured in Start.
    /// </summary>
    public IEnumerator reinitPosition(float pDelay)
    {
        yield return new WaitForSeconds(pDelay);
        reinitPosition();
    }

    public BubbleText speak(string[] pString, float pDuration)
    {
        // A zero duration sends the cat to a fixed spot at (-230, 300, -50); any other duration
        // keeps it where its parent already is.
        if (pDuration == 0)return speak(pString, pDuration, new Vector3(-230f, 300f, -50f));
        else return speak(pString, pDuration, transform.parent.position);
    }

	public BubbleText speak(string[] pString, float pDuration, Vector3 pPosition)
	{
		iTween.MoveTo(transform.parent.gameObject, pPosition, 0.5f);
        BubbleText aBubble = GameObject.Instantiate(bubblePrefab) as BubbleText;
        // The bubble keeps its prefab x and z but sits 90 units below the target y, so a target y
        // of 300 puts it at 210.
        aBubble.transform.position = new Vector3(aBubble.transform.position.x, pPosition.y - 90f, aBubble.transform.position.z);


        aBubble.init(pString, pDuration);
        return aBubble;
	}

    public BubbleText speak(string pString, float pDuration, Vector3 pPosition)
    {
        return speak(new string[] { pString }, pDuration, pPosition);
    }

    public BubbleText speak(string pString, float pDuration)
    {
        return speak(new string[] { pString }, pDuration);
    }

    public void changeHatColor(ref Color pColor)
    {
		// An unchanged colour is skipped so the punch does not replay; stopping running tweens
		// first keeps punches from stacking on the hat's scale.
		if(catHat != null && catHat.color != pColor)
		{
			catHat.color = pColor;
			iTween.Stop(catHat.gameObject);
			iTween.PunchScale(catHat.gameObject, iTween.Hash("x", -0.2f, "y", -0.2f, "time", 0.4f));
		}
    }

	public void distract()
	{
		if(state!=STATES.distract)
        {
            setState(STATES.distract);

			playAnimation("CatAnimation distract1");
			
			catMouth.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catMouth_happy"), false);
			catEyeLeft.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye_happy"),  false);
			catEyeRight.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye_happy"), false);

            StartCoroutine(waitForIdle(3f));
        }
	}

	public void hit()
	{
	}

	public void sleep()
	{
		// Re-entering sleep is skipped so the particles and the clip do not restart.
		if(state != STATES.happy && state != STATES.angry && state!=STATES.sleep)
		{
			particuleZZZZ.Play();
            setState(STATES.sleep);
			
			playAnimation("CatAnimation sleep");
			catMouth.SetSprite(atlas, atlas.GetIndexByName("catMouth_sleep"),  false);
			catEyeLeft.SetSprite(atlas, atlas.GetIndexByName("catEye_sleep"),  false);
			catEyeRight.SetSprite(atlas, atlas.GetIndexByName("catEye_sleep"), false);
		}
	}

    private IEnumerator waitForIdle(float pTime)
    {
		
        yield return new WaitForSeconds(pTime);
		

		if(state==STATES.distract)
		{
			idle();
		}
		
	}

    public void idle()
    {
        setState(STATES.idle);

		if(!hypothese)
		{
            playAnimation("CatAnimation test");
			
			catMouth.SetSprite(atlas, atlas.GetIndexByName("catMouth"), false);
			catEyeLeft.SetSprite(atlas, atlas.GetIndexByName("catEye"), false);
			catEyeRight.SetSprite(atlas, atlas.GetIndexByName("catEye"), false);
		}
		else
		{
			playAnimation("CatAnimation hypothese");
			
			catMouth.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catMouth_sleep"), false);
			catEyeLeft.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye"), false);
			catEyeRight.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye"), false);
		}

    }

    public void beHappy()
    {
        setState(STATES.happy);
		playAnimation("CatAnimation happy");
		
        catMouth.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catMouth_happy"),  false);
        catEyeLeft.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye"), false);
        catEyeRight.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye"), false);
    }

    public void beAngry()
    {
        setState(STATES.angry);

		playAnimation("CatAnimation unhappy");
       
        catMouth.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catMouth_angry"), false);
        catEyeLeft.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye"),  false);
        catEyeRight.SetSprite(catMouth.atlas, catMouth.atlas.GetIndexByName("catEye"), false);
    }

	public void beThinking()
	{
		hypothese = true;
		particuleHypothese.Play();
		idle();
	}
	
	public void cancelThinking()
	{
		hypothese = false;
		particuleHypothese.Stop();
		idle();
	}

	/// <summary>
	/// Only wakes from sleep; other states ignore the call. With hypothese set it goes through
	/// beThinking, which replays the thinking particles before idling.
	/// </summary>
	public void awake()
	{
		if(state==STATES.sleep)
		{
			particuleZZZZ.Stop();
			if(hypothese)beThinking();
			else idle();
		}
	}

    /// <summary>
    /// Uses integer division of the bubble font's line height, so a line height of 40 gives 13.
    /// </summary>
    public int getBubbleTextCharacSize()
    {
        //return int to allow multiplication
        return bubblePrefab.textInBubble.GetComponent<exSpriteFont>().fontInfo.lineHeight / 3;
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
