using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// The hit-count popup: shows data, shrinks away and destroys itself.
/// </summary>
public class RailsText : MonoBehaviour {
	public TextMeshProUGUI text;
	public string data;
	public float duration = 1f;

	void Start() {
		text.text = data;
		transform.DOScale(0, duration)
			.SetEase(Ease.OutSine)
			.OnComplete(() => {
				Destroy(gameObject);
			});
	}
}
