using UnityEngine;

/// <summary>
/// Base of the coloured game pieces: Ball, Paddle and Rails declare their own Awake and Start.
/// </summary>
public class PongMonoBehaviour : MonoBehaviour {
	private ColorChanger m_colorChanger;

	public ColorChanger colorChanger {
		get {
			if( m_colorChanger == null ) {
				m_colorChanger = GetComponent<ColorChanger>();
			}
			return m_colorChanger;
		}
	}

	public Color CurrentColor {
		get { return colorChanger != null ? colorChanger.color : Color.white; }
	}
}
