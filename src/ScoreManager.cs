/*
 * Keeps per-player records and round-wide counts from EventManager events, subscribing in Awake
 * and unsubscribing in OnDestroy. Ball hits arrive as BallHitData and count as paddle or rails
 * hits. Round time runs between OnStartGame and OnRoundGameOver, and each playing record's time
 * runs every frame. After each change the whole list is broadcast through
 * OnScoreManagerNotifyScore.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used to manage things like winner counts, hit counts, round time, etc.
/// </summary>
public class ScoreManager : MonoBehaviour {
    public int playerHits = 0;
    public int railsHits = 0;
    public float roundTime = 0f;
    private bool isPlaying = false;
    public List<PlayerScoreData> data = new List<PlayerScoreData>();

    private void Awake() {
        EventManager.OnPlayerHitBall.AddListener(OnPlayerHitBall);
        EventManager.OnPlayerWin.AddListener(OnPlayerWin);
        EventManager.OnPlayerDeath.AddListener(OnPlayerGameOver);

        EventManager.OnBallHitFull.AddListener(OnBallHitFull);
        EventManager.OnStartGame.AddListener(OnStartGame);
        EventManager.OnRoundGameOver.AddListener(OnRoundGameOver);
        EventManager.OnSpawnPaddle.AddListener(OnSpawnPaddle);

    }

    private void OnDestroy() {
        EventManager.OnPlayerHitBall.RemoveListener(OnPlayerHitBall);
        EventManager.OnPlayerWin.RemoveListener(OnPlayerWin);
        EventManager.OnPlayerDeath.RemoveListener(OnPlayerGameOver);

        EventManager.OnBallHitFull.RemoveListener(OnBallHitFull);
        EventManager.OnStartGame.RemoveListener(OnStartGame);
        EventManager.OnRoundGameOver.RemoveListener(OnRoundGameOver);
        EventManager.OnSpawnPaddle.RemoveListener(OnSpawnPaddle);
    }

    private void Update() {
        // Fields are updated through the foreach variable, which compiles only because
        // PlayerScoreData is a reference type.
        foreach (var playerData in data) {
            if (playerData.isPlaying)
                playerData.timePlaying += Time.deltaTime;
        }

        if (isPlaying)
            roundTime += Time.deltaTime;
    }

    private void OnPlayerHitBall(int playerID) {
        PlayerScoreData score = GetScore(playerID);
        score.OnHitBall();

        ScoreManagerChanged();
    }

    private void OnPlayerWin(PlayerData player) {
        PlayerScoreData score = GetScore(player);
        score.OnWin();

        ScoreManagerChanged();
    }

    private void OnPlayerGameOver(int playerID) {
        PlayerScoreData score = GetScore(playerID);
        score.OnDie();

        ScoreManagerChanged();
    }

    private void OnStartGame() {
        // Counts and round time restart at each game start; player records stay and are reset by
        // their own OnStartGame.
        playerHits = 0;
        railsHits = 0;
        roundTime = 0;

        isPlaying = true;

        foreach (var playerData in data) {
            playerData.OnStartGame();
        }

        ScoreManagerChanged();
    }

    private void OnRoundGameOver(List<Paddle> winners) {
        // Only stops the round timer; counts stay until the next OnStartGame.
        isPlaying = false;

        ScoreManagerChanged();
    }

    private void OnSpawnPaddle(Paddle paddle) {
        if (paddle != null) {
            // Spawning or winning creates a record through the PlayerData overload when none
            // exists; the playerID overload used by hit and death events only searches.
            PlayerScoreData score = GetScore(paddle.player);
            score.OnSpawn();
        }
    }

    /// <summary>
    /// Signaling hits
    /// </summary>
    private void OnBallHitPlayer() {
        playerHits++;
        ScoreManagerChanged();
    }

    private void OnBallHitRails() {
        railsHits++;
        ScoreManagerChanged();
    }

    private void OnBallHitFull(BallHitData data) {
        // Ball-on-ball and Other hits are not counted.
        if (!data.IsValid)
            return;

        if (data.IsPlayer) {
            OnBallHitPlayer();
        } else if (data.IsRails) {
            OnBallHitRails();
        }
    }

    private PlayerScoreData GetScore(int playerID) {
        // Find returns null when no record has this ID.
        return data.Find(x => x.playerData.playerID == playerID);
    }

    private PlayerScoreData GetScore(PlayerData playerData) {
        PlayerScoreData result = data.Find(x => x.playerData == playerData);

        if (result == null) {
            result = new PlayerScoreData(playerData);
            data.Add(result);
        }

        return result;
    }

    private void ScoreManagerChanged() {
        EventManager.OnScoreManagerNotifyScore.Invoke(data);
    }
}
