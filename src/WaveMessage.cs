/*
 * The payload of OnWave and OnFlashWave: where a wave starts, its colour and its force.
 */
using UnityEngine;

public class WaveMessage {
	public Vector3 position;
	public Color color;
	public float force;

	public WaveMessage(Vector3 position, Color color, float force) {
		this.position = position;
		this.color = color;
		this.force = force;
	}
}
