// Stand-in for TextMeshPro (TMPro): a text label and an input field, as plain data.
using UnityEngine;

namespace TMPro {
	public class TextMeshProUGUI : MonoBehaviour {
		public string text = "";
		public Color color = Color.white;
	}

	public class TMP_InputField : MonoBehaviour {
		public string text = "";
	}
}
