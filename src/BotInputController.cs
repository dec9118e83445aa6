using UnityEngine;

/// <summary>
/// Steers a BotControlled paddle along the rails: toward where the ball will hit in Basic, away from it in
/// DontTouchTheBall.
/// </summary>
[RequireComponent(typeof(Paddle))]
public class BotInputController : BaseInputController {
	public float steering = 20f;

	private Paddle paddle;

	private void Awake() {
		paddle = GetComponent<Paddle>();
	}

	private void Update() {
		paddle.externalMove = GetInput();
	}

	protected override float DoGetInput() {
		Ball ball = FindObjectOfType<Ball>();
		if( ball == null || GameManager.Instance == null ) {
			return 0;
		}

		BallData data = ball.GetBallData();
		// The shortest way round from the paddle to the hit point, in (-0.5, 0.5].
		float diff = data.targetAngle - paddle.t;
		if( diff > 0.5f ) {
			diff -= 1;
		}
		if( diff <= -0.5f ) {
			diff += 1;
		}

		// Paddle.t falls as the input rises.
		if( GameManager.Instance.playerConfig.gameMode == GameMode.Basic ) {
			return -diff * steering;
		}
		return Mathf.Sign(diff);
	}
}
