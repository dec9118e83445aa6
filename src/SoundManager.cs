/*
 * Plays a sound for rails hits, paddle hits, ball clones and button presses by listening to
 * EventManager from Start until OnDestroy; ball-on-ball and Other hits stay silent because they
 * fail IsValid.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public AudioSource audioBallHitRails;
    public AudioSource audioBallHitPlayer;
    [Space]
    public AudioSource audioOnCloneBall;

    [Space]
    public AudioSource audioPressButton;

    private void Start() {
        // Subscribing in Start means events raised before this object's Start are not heard.
        EventManager.OnBallHitFull.AddListener(OnBallHitFull);
        EventManager.OnCloneBall.AddListener(OnCloneBall);
        EventManager.OnPressButton.AddListener(OnPressButton);
    }

    private void OnDestroy() {
        EventManager.OnBallHitFull.RemoveListener(OnBallHitFull);
        EventManager.OnCloneBall.RemoveListener(OnCloneBall);
        EventManager.OnPressButton.RemoveListener(OnPressButton);
    }

    private void OnCloneBall(Ball b) {
        PlayAudioSource(audioOnCloneBall);
    }

    /// <summary>
    /// Generic method to play audiosource
    /// </summary>
    private void PlayAudioSource(AudioSource asource) {
        // Unassigned sources are skipped; stopping first makes each event restart the clip from
        // its beginning.
        if (asource != null) {
            asource.Stop();
            asource.Play();
        }
    }

    #region Specific methods
    /// <summary>
    /// Specific methods
    /// </summary>
    private void OnBallHitPlayer() {
        PlayAudioSource(audioBallHitPlayer);
    }

    private void OnBallHitRails() {
        PlayAudioSource(audioBallHitRails);
    }

    private void OnPressButton() {
        PlayAudioSource(audioPressButton);
    }

    /// <summary>
    /// Signaling hits
    /// </summary>
    private void OnBallHitFull(BallHitData data) {
        if (!data.IsValid)
            return;

        if (data.IsPlayer) {
            OnBallHitPlayer();
        } else if (data.IsRails) {
            OnBallHitRails();
        }
    }
    #endregion
}
