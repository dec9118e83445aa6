/*
 * Spawns a floating RailsText with the current player-hit count where the ball struck, for
 * OnBallHitFull events flagged as player hits.
 */
using UnityEngine;

public class BallHitPlayer : MonoBehaviour {
	public ScoreManager scoreManager;
	public RailsText prefab;

	private int lastHit;

	void Start () {
		EventManager.OnBallHitFull.AddListener(OnBallHitFull);
	}

	private void OnDestroy() {
		EventManager.OnBallHitFull.RemoveListener(OnBallHitFull);
	}

	private void OnBallHitPosition(Vector3 position, bool isPlayer) {
		// Text spawns only when playerHits differs from the value at the last spawn, so an event
		// that leaves the count unchanged adds no text.
		if( scoreManager != null && scoreManager.playerHits != lastHit && isPlayer) {
			lastHit = scoreManager.playerHits;
			RailsText instance = Instantiate(prefab, position, prefab.transform.rotation);
			instance.data = scoreManager.playerHits.ToString();
		}
	}
     
	private void OnBallHitFull(BallHitData data) {
		OnBallHitPosition(data.position, data.IsPlayer);
	}
}
