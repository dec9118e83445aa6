/*
 * Holds one player's stats for one round and sends them as analytics events chosen by game mode.
 * Basic mode sends ball touches and time playing, DontTouchTheBall sends only time playing, and
 * any other mode sends nothing.
 */
using UnityEngine;

[System.Serializable]
public class PlayerScoreRoundData
{
    public PlayerScoreRoundData() {
        ballTouches = 0;
        timePlaying = 0;
        isWinner = false;
        isDead = false;
    }

    public int ballTouches;
    public float timePlaying;
    public bool isWinner;
    public bool isDead;

    public void SendRoundAnalytics(GameMode mode) {
        switch( mode ) {
            case GameMode.Basic:
            SendAnalyticsBasic();
            break;

            case GameMode.DontTouchTheBall:
            SendAnalyticsDontTouchTheBall();
            break;
        }
    }

    void SendAnalyticsBasic() {
        AnalyticsUtils.CustomEvent(AnalyticsIntEvents.basic_mode_player_ball_touches, ballTouches);
        AnalyticsUtils.CustomEvent(AnalyticsFloatEvents.basic_mode_time_playing, timePlaying);
    }

    void SendAnalyticsDontTouchTheBall() {
        AnalyticsUtils.CustomEvent(AnalyticsFloatEvents.dont_touch_player_time_playing, timePlaying);
    }
}
