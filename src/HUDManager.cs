/*
 * Chooses which HUD panels to show when the game mode is announced. The player HUD appears only
 * with more than one available player, the player-hit counter only in Basic mode and the rails-hit
 * counter only in DontTouchTheBall. The player count is read once in Awake from the
 * GameConfigurator found in the scene.
 */
using UnityEngine;
using TMPro;

public class HUDManager : MonoBehaviour {
	public GameObject playerHUD;
	public GameObject playerHitHUD;
	public GameObject railsHitHUD;

	private GameConfigurator configurator;

	public int numberOfPlayers = 1;
	
	private void Awake() {
		EventManager.OnNotifyGameMode.AddListener(OnNotifyGameMode);
		
		configurator = FindObjectOfType<GameConfigurator>();
		numberOfPlayers = configurator.playerConfig.AvailablePlayers();
	}

	private void OnDestroy() {
		EventManager.OnNotifyGameMode.RemoveListener(OnNotifyGameMode);
	}

	private void OnNotifyGameMode(GameMode gamemode) {
		playerHUD.SetActive(numberOfPlayers > 1);
		// Both counters are switched off first, so any other mode shows neither and a repeated
		// notification never leaves both on.
		playerHitHUD.SetActive(false);
		railsHitHUD.SetActive(false);
		switch( gamemode ) {
			case GameMode.Basic:
				playerHitHUD.SetActive(true);
				break;

			case GameMode.DontTouchTheBall:
				railsHitHUD.SetActive(true);
				break;
		}
	}
}
