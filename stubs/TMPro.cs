// Stands in for TextMesh Pro's UI label: keeps its text.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : MonoBehaviour
	{
		public string text = "";
	}
}
