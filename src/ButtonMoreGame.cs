/*
 * Button holding a url field; its own Start does nothing.
 */
using UnityEngine;

public class ButtonMoreGame : Button 
{
	public string url;

	private void Start()
	{
	}
}
