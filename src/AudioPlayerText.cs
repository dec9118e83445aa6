/*
 * Slides a song-title banner into view when a song changes, keeps it there for showDuration
 * seconds, then slides it back out. OnChangeSong writes the clip name and builds a DOTween
 * sequence that calls Show, waits, then calls Hide. That sequence is stored in _tween, so a later
 * song change or OnDestroy can kill it before it reaches Hide.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class AudioPlayerText : MonoBehaviour {
	public RectTransform rectTransform;
	public TextMeshProUGUI textMesh;
	
	[Space]
	public float tweenDuration = 1;
	public float showDuration = 5;

	public Ease showEasing = Ease.OutSine;
	public Ease hideEasing = Ease.OutSine;

	private Tween _tween;

	private void Awake() {
		EventManager.OnChangeSong.AddListener(OnChangeSong);
	}

	private void OnDestroy() {
		EventManager.OnChangeSong.RemoveListener(OnChangeSong);
		if (_tween != null)
			_tween.Kill();
	}

	public void Start() {
		// y -465 is the hidden position and y -335 is the shown one, so the banner starts out of
		// view.
		rectTransform.localPosition = new Vector3(0, -465);
	}

	public void Show() {
		// Killing any slide still running and snapping to the start position makes every show
		// travel the full 130 units from -465 up to -335, even when it interrupts a hide.
		rectTransform.DOKill();
		rectTransform.localPosition = new Vector3(0, -465);
		rectTransform.DOLocalMove(new Vector3(0, -335), tweenDuration)
			.SetEase(showEasing);
	}

	public void Hide() {
		rectTransform.DOKill();
		rectTransform.localPosition = new Vector3(0, -335);
		rectTransform.DOLocalMove(new Vector3(0, -465), tweenDuration)
			.SetEase(hideEasing);
	}

	void OnChangeSong(AudioClip clip) {
		if( _tween != null ) {
			// A song change within the display window restarts the banner timing; Show and Hide
			// kill the running slide themselves.
			_tween.Kill();
		}

		textMesh.text = clip.name;
		
		Sequence seq = DOTween.Sequence();
		seq.AppendCallback(Show);
		seq.AppendInterval(showDuration);
		seq.AppendCallback(Hide);
		_tween = seq;
	}
}
