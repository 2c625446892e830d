using UnityEngine;
using System.Collections;

/// <summary>
/// One star of the victory recap, full ("star") or empty ("starEmpty"), shown after a delay with its text.
/// </summary>
public class StarRecap : MonoBehaviour
{
	public exSprite star;
	public exSpriteFont label;

	public void display(bool pGained, float pDelay, string pText)
	{
		star.SetSprite(star.atlas, star.atlas.GetIndexByName(pGained ? "star" : "starEmpty"), false);
		label.text = pText;
		star.enabled = false;
		label.enabled = false;
		StartCoroutine(show(pDelay));
	}

	private IEnumerator show(float pDelay)
	{
		yield return new WaitForSeconds(pDelay);
		star.enabled = true;
		label.enabled = true;
		iTween.ScaleFrom(star.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "easeType", "easeOutElastic"));
	}
}
