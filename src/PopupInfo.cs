/*
 * Holds references to a popup's title and description text fields.
 */
using UnityEngine;
using TMPro;

public class PopupInfo : MonoBehaviour {

    public exSpriteFont title;

    public exSpriteFont description;
}
