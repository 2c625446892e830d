/*
 * Shows or hides its object by toggling its Renderer, starting hidden from Awake; display also
 * punches the scale, and isDisplayed reports the renderer flag.
 */
using UnityEngine;

public class ErrorSprite : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
        hide();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void hide()
    {
        this.transform.GetComponent<Renderer>().enabled = false;
    }

    public void display()
    {
        this.transform.GetComponent<Renderer>().enabled = true;
        iTween.PunchScale(gameObject, new Vector3(1.0f, 1.0f, 0.0f), 0.3f);
    }

    public bool isDisplayed()
    {
        return this.transform.GetComponent<Renderer>().enabled;
    }


}
