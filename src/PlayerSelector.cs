using TMPro;
using UnityEngine;

public class PlayerSelector : MonoBehaviour {
	public TMP_InputField nameField;
	public string defaultName = "Player";
	public bool enabledToPlay;

	/// <summary>
	/// The typed name, or the default one while the field is empty.
	/// </summary>
	public string PlayerName {
		get { return string.IsNullOrEmpty(nameField.text) ? defaultName : nameField.text; }
	}

	public void TogglePlayer() {
		enabledToPlay = !enabledToPlay;
		EventManager.OnPressButton.Invoke();
	}
}
