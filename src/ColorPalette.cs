/*
 * Asset holding the rails colour, the ball colour for each game mode and a list of player colours.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ColorPalette", menuName = "Pong/ColorPalette")]
public class ColorPalette : ScriptableObject {
	public Color RailsColor;
	public Color BallColorBasicMode;
	public Color BallColorDontTouchMode;
	public Color[] PlayerColor;
}
