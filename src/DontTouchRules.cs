/*
 * Runs a mode where touching the ball eliminates a paddle. Rail hits are counted, and at growing
 * thresholds the most recently processed ball is cloned. CheckGameOver ends the game with the same
 * survivor rule as the basic mode.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DontTouchRules : GameRules
{
    public int railsTouches;

    int nextClone;

    int ballCount = 0;
    Ball currentBall;
    public int hitsPerBall = 25;
    public DontTouchRules() : base() {}
    public override bool IsGameOver()
    {
        return (activePlayers.Count == 0) || ((currentPlayers.Count > 1) && (activePlayers.Count < 2));
    }

    public override void StartGame(GameManager manager, List<Paddle> currentPlayers)
    {
        base.StartGame(manager, currentPlayers);
        railsTouches = 0;
        // The first clone happens after hitsPerBall rail hits.
        nextClone = hitsPerBall;
    }

    public override void DoGameOver()
    {
        base.DoGameOver();
        ballCount = 0;
    }

    public override void ProcessBall(Ball ball)
    {
        base.ProcessBall(ball);
        // Counts processed balls plus clones, and is cleared only in DoGameOver, not in StartGame.
        ballCount++;
        currentBall = ball;
    }

    public override void OnBallHitPlayer()
    {
        
    }
    public override void OnBallHitRails()
    {
        railsTouches++;
        // Example with hitsPerBall 25 and one ball: the clone fires at 25 and ballCount becomes 2,
        // so the next threshold is 75; then ballCount is 3 and the threshold after that is 150.
        if(railsTouches == nextClone)
        {
            if(currentBall != null)
            {
                currentBall.Clone();
                ballCount++;
                nextClone += (ballCount * hitsPerBall);
            }
            else
            {
                // Only logs here; nextClone is not advanced.
                Debug.Log("Ball null!");
            }
        }
    }
    public override void OnPlayerHitBall(int playerID)
    {
        // An unknown ID skips removal, but the game-over check still runs.
        Paddle p = FindPlayer(playerID);
        if (p != null)
        {
            activePlayers.Remove(p);
            removedPlayers.Add(p);
            p.DestroyPlayer();

        }
        CheckGameOver();
    }
}
