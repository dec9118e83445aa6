/*
 * Keeps one player's score across rounds. Wins and deaths add up over the whole game, while
 * ballTouches, timePlaying, isWinner and isDead read and write the current round's record. OnSpawn
 * opens a new round record and sets preparedToPlay. OnStartGame swaps that for isPlaying, and
 * OnWin or OnDie clears isPlaying and marks the round result.
 */
using System.Collections.Generic;

[System.Serializable]
public class PlayerScoreData
{
    public PlayerScoreData(PlayerData playerData) {
        this.playerData = playerData;
    }

    public PlayerData playerData;
    public int wins;
    public int deaths;
    public bool preparedToPlay;
    public bool isPlaying;

    /// <summary>
    /// Values written before the first OnSpawn go to this initial record, which is never added to
    /// roundData, so they don't appear in the per-round history.
    /// </summary>
    private PlayerScoreRoundData currentRound = new PlayerScoreRoundData();

    public List<PlayerScoreRoundData> roundData = new List<PlayerScoreRoundData>();

    public int ballTouches {
        get { return currentRound.ballTouches; }
        set { currentRound.ballTouches = value; }
    }

    public float timePlaying {
        get { return currentRound.timePlaying; }
        set { currentRound.timePlaying = value; }
    }

    public bool isWinner {
        get { return currentRound.isWinner; }
        set { currentRound.isWinner = value; }
    }

    public bool isDead {
        get { return currentRound.isDead; }
        set { currentRound.isDead = value; }
    }

    /// <summary>
    /// Equals the number of OnSpawn calls, since each call adds one record.
    /// </summary>
    public int roundsPlayed {
        get { return roundData.Count; }
    }

    private void NewRound() {
        PlayerScoreRoundData round = new PlayerScoreRoundData();
        currentRound = round;
        roundData.Add(round);
    }

    public void OnSpawn() {
        NewRound();
        preparedToPlay = true;
    }

    public void OnStartGame() {
        preparedToPlay = false;
        isPlaying = true;
    }

    public void OnWin() {
        isPlaying = false;
        wins++;
        isWinner = true;
    }

    public void OnDie() {
        isPlaying = false;
        deaths++;
        isDead = true;
    }

    public void OnHitBall() {
        ballTouches++;
    }
}
