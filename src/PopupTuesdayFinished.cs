/*
 * Spins the sardine sprite with a delayed punch rotation when the popup appears.
 */
using UnityEngine;

public class PopupTuesdayFinished : MonoBehaviour {

    public exSprite sardineSprite;

    void Start()
    {
        iTween.PunchRotation(sardineSprite.gameObject, iTween.Hash("y", 720f, "time", 1.5f, "delay", 1.5f, "easeType", "easeOutCirc"));
    }
}
