/*
 * Debug helper: one key punches the assigned paddle with playerMultiplier, and another calls
 * map.Deforme with mapPosition, a rail position from 0 to 1, and mapMultiplier.
 */
using UnityEngine;

public class TestHit : MonoBehaviour {
	public Paddle player;
	public Rails map;

	public float playerMultiplier = 1;
	public KeyCode playerHit = KeyCode.Space;

	[Space]
	[Range(0, 1)]
	public float mapPosition = 0.5f;
	public float mapMultiplier = 1f;
	public KeyCode mapHit = KeyCode.KeypadEnter;

	void Update () {
		if( Input.GetKeyDown(playerHit) ) {
			player.Punch(playerMultiplier);
		}

		if( Input.GetKeyDown(mapHit) ) {
			map.Deforme(mapPosition, mapMultiplier);
		}
	}
}
