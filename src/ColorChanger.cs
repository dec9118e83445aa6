/*
 * Each colour change kills the running tween first, so only one tween writes to the material at a
 * time. target records where the colour is heading, so a flash falls back to the last destination
 * rather than to color. Awake caches the material, and Start snaps it to color, so a color set
 * before Start is the one shown.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Tints the Renderer's material: full colour while enabled, dimmed while disabled, brighter for a flash.
/// </summary>
public class ColorChanger : MonoBehaviour {
	public Color color = Color.white;
	[Range(0, 1)]
	public float disabledMultiplier = 0.25f;
	public float changeDuration = 0.25f;

	private Material material;
	private Color target;
	private Tween _tween;

	private void Awake() {
		material = GetComponent<Renderer>().material;
	}

	private void Start() {
		ForceEnableColor();
	}

	private void OnDestroy() {
		if (_tween != null)
			_tween.Kill();
	}

	public void FlashOn(float multiplier, float duration) {
		// Multiplying a Color by a number scales alpha as well, so a multiplier of 0.5 also halves
		// the opacity.
		material.color = target * multiplier;
		TweenTo(target, duration);
	}

	public void EnableColor() {
		TweenTo(color, changeDuration);
	}

	public void DisableColor() {
		TweenTo(Dimmed(), changeDuration);
	}

	public void ForceEnableColor() {
		SetColor(color);
	}

	public void ForceDisableColor() {
		SetColor(Dimmed());
	}

	/// <summary>
	/// Keeps alpha: white with 0.25 gives (0.25, 0.25, 0.25, 1).
	/// </summary>
	private Color Dimmed() {
		return new Color(color.r * disabledMultiplier, color.g * disabledMultiplier, color.b * disabledMultiplier, color.a);
	}

	private void SetColor(Color c) {
		if (_tween != null)
			_tween.Kill();
		target = c;
		material.color = c;
	}

	private void TweenTo(Color c, float duration) {
		if (_tween != null)
			_tween.Kill();
		target = c;
		_tween = DOTween.To(() => material.color, x => material.color = x, c, duration);
	}
}
