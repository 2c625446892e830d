using UnityEngine;

public class PopupWait : MonoBehaviour {

    public exSpriteFont decription;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}


    /// <summary>
    /// Replaces the wait text; decription must be assigned in the inspector.
    /// </summary>
    public void setText(string pText)
    {
        decription.text = pText;
    }
}
