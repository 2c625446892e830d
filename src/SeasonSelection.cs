using UnityEngine;
using TMPro;


public class SeasonSelection : MonoBehaviour
{
		/// <summary>
		/// One entry per season button, assigned in the inspector; nothing here reads them.
		/// </summary>
		public ButtonMenuTuesdaySeason[] buttonsSeason;
	
		// Use this for initialization
		void Start ()
		{
		}
		// Update is called once per frame
		void Update ()
		{
	
		}
}
