/*
 * Full-screen overlay that fades its Image between fadeColor at alpha 1 and alpha 0. Start
 * destroys duplicate instances, sets the first alpha from startFadedIn and can schedule a fade out
 * after startFadeDelay. DoFadeIn and DoFadeOut share m_tween and kill the running fade, so the
 * last call wins.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class FadeImage : Singleton<FadeImage>
{
    private Image m_image;
    private Tween m_tween;

    public bool startFadedIn = true;
    public bool doFadeOutAtStart = true;
    public float startFadeDelay = 0;
    public float fadeDuration = 0.5f;
    public Color fadeColor;

    void Awake() {
        m_image = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        // Duplicates destroy their own GameObject and stop here.
        if( FadeImage.Instance != null && FadeImage.Instance != this ) {
            Destroy(this.gameObject);
            return;
        }

        if( startFadedIn ) {
            SetFadeInColor();
        } else {
            SetFadeOutColor();
        }

        if( doFadeOutAtStart ) {
            Sequence seq = DOTween.Sequence();
            // The delayed sequence isn't stored in m_tween, so a DoFadeIn call during the delay
            // doesn't cancel it, and DoFadeOut still runs when the delay ends.
            seq.AppendInterval(startFadeDelay);
            seq.AppendCallback(DoFadeOut);
        }
    }

    void SetFadeInColor() {
        // Only the RGB of fadeColor is used; the inspector alpha is replaced by 1 here and by 0 in
        // SetFadeOutColor.
        m_image.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 1);
    }

    void SetFadeOutColor() {
        m_image.color = new Color(fadeColor.r, fadeColor.g, fadeColor.b, 0);
    }

    [ContextMenu("Fade In")]
    public void DoFadeIn() {
        if( m_tween != null ) {
            m_tween.Kill();
        }
        // SetUpdate(true) runs the fade on unscaled time, so it still plays while Time.timeScale
        // is 0.
        m_tween = m_image.DOFade(1, fadeDuration).SetUpdate(true);
    }

    [ContextMenu("Fade Out")]
    public void DoFadeOut() {
        if( m_tween != null ) {
            m_tween.Kill();
        }
        m_tween = m_image.DOFade(0, fadeDuration).SetUpdate(true);
    }
}
