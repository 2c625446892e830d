using UnityEngine;

public class MultiLangText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		exSpriteFont label = GetComponent<exSpriteFont>();
		// The label's initial text is the lookup key, and '#' becomes a line break.
		string id = label.text;
		label.text = LanguageManager.Instance.getString(id);
		label.text = label.text.Replace('#', '\n');

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
