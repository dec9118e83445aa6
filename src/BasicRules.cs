/*
 * Runs an elimination mode where one randomly chosen paddle at a time is responsible for the ball.
 * Each rail hit adds to that paddle's count, and a paddle hitting the ball clears the count and
 * passes responsibility to another active paddle. Once the count exceeds maxWallTouches, the
 * paddle is eliminated and a new one is chosen.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BasicRules : GameRules
{
    [Header("Basic Rules")]
    public int maxWallTouches = 2;
    public int currentBallTouches = 0;

    public BasicRules() : base()
    {

    }
    public override bool IsGameOver()
    {
        // With four starters, one survivor ends the game. A solo game runs until its only paddle
        // is removed.
        return (activePlayers.Count == 0) || ((currentPlayers.Count > 1) && (activePlayers.Count < 2));
    }

    public bool PlayerIsGameOver()
    {
        // Strictly greater, so with maxWallTouches 2 the third rail hit eliminates.
        return currentBallTouches > maxWallTouches;
    }
    public override void StartGame(GameManager manager, List<Paddle> currentPlayers)
    {
        base.StartGame(manager, currentPlayers);
        SelectRandomPlayer();
    }

    protected override void ResetData()
    {
        base.ResetData();
        currentBallTouches = 0;
    }

    public override void OnBallHitPlayer()
    {
        currentBallTouches = 0;
        SelectRandomPlayerNoActive();
    }
    public override void OnBallHitRails()
    {
        currentBallTouches++;
        if (PlayerIsGameOver())
        {

            // The paddle leaves activePlayers before reselection, so it cannot be picked again.
            activePlayers.Remove(SelectedPlayer);
            removedPlayers.Add(SelectedPlayer);

            SelectedPlayer.DestroyPlayer();
            // With nobody left, SelectedPlayer keeps pointing at the destroyed paddle.
            if(activePlayers.Count > 0)
            {
                currentBallTouches = 0;
                SelectRandomPlayerNoActive();
            }
            
        }

        CheckGameOver();


    }

    public override void OnPlayerHitBall(int playerID)
    {

    }


}
