/*
 * Spawns a floating RailsText with the current rails-hit count where the ball struck, for
 * OnBallHitFull events not flagged as player hits.
 */
using UnityEngine;

public class BallHitRails : MonoBehaviour {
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
		// Text spawns only when railsHits differs from the value at the last spawn, so an event
		// that leaves the count unchanged adds no text.
		if( scoreManager != null && scoreManager.railsHits != lastHit && !isPlayer) {
			lastHit = scoreManager.railsHits;
			RailsText instance = Instantiate(prefab, position, prefab.transform.rotation);
			instance.data = scoreManager.railsHits.ToString();
		}
	}

	private void OnBallHitFull(BallHitData data) {
		OnBallHitPosition(data.position, data.IsPlayer);
	}
}
