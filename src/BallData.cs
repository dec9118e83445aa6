using UnityEngine;

/// <summary>
/// Where the ball will hit the rails, as Ball.GetBallData predicts it.
/// </summary>
public struct BallData {
	public Vector3 position;
	public float ballSpeed;
	public float targetAngle;
	public float distanceToHit;
	public bool isValid;
}
