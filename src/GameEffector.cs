using DG.Tweening;
using UnityEngine;

/// <summary>
/// Screen effects: a wall hit kicks the main camera briefly along the ball's direction.
/// </summary>
public class GameEffector : Singleton<GameEffector> {
	public float kickAmplitude = 0.1f;
	public float kickDuration = 0.2f;
	public int kickVibrato = 5;

	private Vector3 restPosition;
	private Tween _kickTween;

	private void Start() {
		restPosition = Camera.main.transform.position;
	}

	private void OnDestroy() {
		if (_kickTween != null)
			_kickTween.Kill();
	}

	public void BallHitRails(Vector3 direction) {
		Transform cam = Camera.main.transform;
		// A new kick starts from rest, so kicks close together never drift the camera.
		if (_kickTween != null)
			_kickTween.Kill();
		cam.position = restPosition;
		_kickTween = DOTween.Punch(() => cam.position, x => cam.position = x, direction.normalized * kickAmplitude, kickDuration, kickVibrato, 1);
	}
}
