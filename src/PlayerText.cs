/*
 * Name tag that pops out by scaling its RectTransform's Y from 0 to 5 while moving to local y -2,
 * then collapses back after showTotalDuration seconds. DoShow runs the timed show-wait-hide
 * sequence. Show and Hide each keep their own tween so DoShow and OnDestroy can kill them. The
 * name and colour are copied to the text once in Start, so later changes to playerName or
 * playerColor don't reach it.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class PlayerText : MonoBehaviour {
	[Header("Easings")]
	public Ease showEase = Ease.OutBack;
	public float showDuration = 1f;

	[Space]
	public Ease hideEase = Ease.OutSine;
	public float hideDuration = 0.5f;

	[Space]
	public float showTotalDuration = 5;

	public string playerName = string.Empty;
	public Color playerColor = Color.white;

	private TextMeshProUGUI text;
	private RectTransform rectTransform;
	private Tween _seqTween;
	private Tween _showTween;
	private Tween _hideTween;

	void Awake() {
		text = transform.GetComponentInChildren<TextMeshProUGUI>();
		rectTransform = GetComponent<RectTransform>();
		// Starts collapsed at the local origin, the same state Hide ends in, so the first Show
		// grows from nothing.
		ForceHide();
	}

	void Start() {
		UpdateText();
	}

	void Update () {
		// Keypad Enter replays the tag on every PlayerText in the scene.
		if( Input.GetKeyDown(KeyCode.KeypadEnter) ) {
			DoShow();
		}
	}

	private void OnDestroy() {
		if (_seqTween != null)
			_seqTween.Kill();
		if (_showTween != null)
			_showTween.Kill();
		if (_hideTween != null)
			_hideTween.Kill();
	}

	/// <summary>
	/// Calling this again kills the old sequence and a running hide first, so an earlier Hide can't
	/// cut a newer show short.
	/// </summary>
	public void DoShow() {
		if (_seqTween != null)
			_seqTween.Kill();
		if (_hideTween != null)
			_hideTween.Kill();
		Sequence seq = DOTween.Sequence();
		seq.AppendCallback(Show);
		seq.AppendInterval(showTotalDuration);
		seq.AppendCallback(Hide);
		_seqTween = seq;
	}

	public void Show() {
		Sequence seq = DOTween.Sequence();
		// Y scale and Y position animate together with the same ease, so the tag stretches and
		// lifts in one motion.
		seq.Append(rectTransform.DOScaleY(5, showDuration).SetEase(showEase));
		seq.Join(rectTransform.DOLocalMoveY(-2, showDuration).SetEase(showEase));
		_showTween = seq;
	}

	public void Hide() {
		Sequence seq = DOTween.Sequence();
		seq.Append(rectTransform.DOScaleY(0, hideDuration).SetEase(hideEase));
		seq.Join(rectTransform.DOLocalMoveY(0, hideDuration).SetEase(hideEase));
		_hideTween = seq;
	}

	public void ForceHide() {
		rectTransform.localScale = new Vector3(rectTransform.localScale.x, 0, rectTransform.localScale.z);
		rectTransform.localPosition = Vector3.zero;
	}

	void Setup(string playerName, Color playerColor) {
		this.playerName = playerName;
		this.playerColor = playerColor;
	}

	void UpdateText() {
		text.text = playerName;
		text.color = playerColor;
	}
}
