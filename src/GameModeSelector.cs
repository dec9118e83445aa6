/*
 * Cycles the mode shown on the mode button, wrapping from the last member back to Basic, and
 * raises OnPressButton on each press.
 */
using TMPro;
using UnityEngine;

public class GameModeSelector : MonoBehaviour {
	public GameMode gameMode;
	public TextMeshProUGUI modeText;

	void Start() {
		modeText.text = gameMode.ToString();
	}

	public void NextMode() {
		gameMode = (GameMode)(((int)gameMode + 1) % System.Enum.GetValues(typeof(GameMode)).Length);
		modeText.text = gameMode.ToString();
		EventManager.OnPressButton.Invoke();
	}
}
