/*
 * Shows or hides a transform and its direct children by toggling their Renderers, copying the flag
 * into any child PaintMessage.
 */
using UnityEngine;

public class TransformUtils
{
	public TransformUtils ()
	{
	}
	
	public static void setDisplay(Transform pTransform, bool pValue) {
		pTransform.GetComponent<Renderer>().enabled = pValue;
		// Grandchildren are not visited, and each child needs a Renderer.
		foreach (Transform child in pTransform) {
			child.GetComponent<Renderer>().enabled = pValue;
			if (child.GetComponent<PaintMessage>() != null) {
				child.GetComponent<PaintMessage>().mustBeDisplayed = pValue;
			}
		}
	}
}
