/*
 * Sets the message text and fires the animator's "display" trigger so the view animates in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageView : MonoBehaviour {

	public Animator animator;
    public Text msgText;

	// Use this for initialization
	void Awake () 
	{
		
	}

    public void display(string pString)
    {
        animator.SetTrigger("display");
        msgText.text = pString;
    }
}
