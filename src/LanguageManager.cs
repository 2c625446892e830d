using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Strings of the game, read from Resources/strings.csv (key, English, French); '#' is a line break.
/// </summary>
public class LanguageManager
{
	private static LanguageManager instance;
	private Dictionary<string, string> strings;

	public static LanguageManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LanguageManager();
			}
			return instance;
		}
	}

	public void loadLangugagesViaCSV(int pColumn)
	{
		strings = new Dictionary<string, string>();
		TextAsset lAsset = (TextAsset)Resources.Load("strings", typeof(TextAsset));
		if (lAsset == null)
		{
			Debug.LogError("strings.csv not found");
			return;
		}
		foreach (string lLine in lAsset.text.Split('\n'))
		{
			List<string> lFields = splitLine(lLine.TrimEnd('\r'));
			if (lFields.Count > pColumn && lFields[0] != string.Empty)
			{
				strings[lFields[0]] = lFields[pColumn].Replace('#', '\n');
			}
		}
	}

	// CSV fields, with "quoted" fields that may hold commas and "" for a quote
	private List<string> splitLine(string pLine)
	{
		List<string> lFields = new List<string>();
		string lField = string.Empty;
		bool lQuoted = false;
		for (int i = 0; i < pLine.Length; i++)
		{
			char lChar = pLine[i];
			if (lQuoted)
			{
				if (lChar != '"')
				{
					lField += lChar;
				}
				else if (i + 1 < pLine.Length && pLine[i + 1] == '"')
				{
					lField += '"';
					i++;
				}
				else
				{
					lQuoted = false;
				}
			}
			else if (lChar == '"')
			{
				lQuoted = true;
			}
			else if (lChar == ',')
			{
				lFields.Add(lField);
				lField = string.Empty;
			}
			else
			{
				lField += lChar;
			}
		}
		lFields.Add(lField);
		return lFields;
	}

	public string getString(string pKey)
	{
		if (strings == null)
		{
			loadLangugagesViaCSV(1);
		}
		string lValue;
		if (pKey != null && strings.TryGetValue(pKey, out lValue))
		{
			return lValue;
		}
		return pKey;
	}

	// pKey is "name[]"; the entry at pIndex has the key "name[pIndex]"
	public string getStringArray(string pKey, int pIndex)
	{
		return getString(pKey.Replace("[]", "[" + pIndex + "]"));
	}
}
