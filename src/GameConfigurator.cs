using UnityEngine;

/// <summary>
/// Carries the players and the mode chosen in the menu over to the game scene.
/// </summary>
public class GameConfigurator : Singleton<GameConfigurator> {
	public PlayerConfig playerConfig = new PlayerConfig();

	private void Awake() {
		// The first one is kept across scene changes; one made when the menu loads again removes itself.
		if( Instance != this ) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
}

[System.Serializable]
public class PlayerConfig {
	public PlayerData[] playerConfiguration = new PlayerData[4];
	public GameMode gameMode;

	public int AvailablePlayers() {
		int count = 0;
		foreach( PlayerData player in playerConfiguration ) {
			if( player.enabled ) {
				count++;
			}
		}
		return count;
	}

	public bool IsAvailablePlayer(int playerID) {
		foreach( PlayerData player in playerConfiguration ) {
			if( player.playerID == playerID ) {
				return player.enabled;
			}
		}
		return false;
	}
}
