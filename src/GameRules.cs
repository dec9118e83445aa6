/*
 * Holds the shared settings and player bookkeeping for a game mode. StartGame stores the manager,
 * keeps the given player list, counts the round and refills activePlayers from it. Subclasses
 * react to collision callbacks by moving paddles from activePlayers to removedPlayers and calling
 * CheckGameOver. When the game ends, the remaining active paddles go to the manager as winners.
 * ProcessBall pushes the speed and randomization settings onto a ball, and the selection helpers
 * announce picks through EventManager.OnSelectedPaddle.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GameRules
{
    [Header("Ball speed")]
    public bool changeBallSpeed = false;
    public float ballSpeed = 10f;
    public float maxBallSpeed = 25f;
    [Space]
    public bool changeRandomizeBall = false;
    [Range(0,1)]  public float randomizeBallIntensity = 0.5f;

    [Header("Round limit")]
    public bool useRoundLimit = false;
    public int roundLimit = 9;
    public int roundsPlayed = 0;

    protected GameManager manager;

    private Paddle m_selectedPlayer;

    public Paddle SelectedPlayer { get
        { return m_selectedPlayer; }
        // Each assignment shifts the old value into LastSelectedPlayer, even when the same paddle
        // is set again.
        protected set { LastSelectedPlayer = m_selectedPlayer; m_selectedPlayer = value; } }
    public Paddle LastSelectedPlayer { get; protected set; }

    public List<Paddle> Winner { get; protected set; }
    protected List<Paddle> currentPlayers = new List<Paddle>();
    protected List<Paddle> activePlayers = new List<Paddle>();
    protected List<Paddle> removedPlayers = new List<Paddle>();

    public GameRules()
    {
        Winner = new List<Paddle>(); 
    }

    public virtual bool CanPlayAnotherRound
    {
        get
        {
            // With roundLimit 9, roundsPlayed reaches 9 at the ninth StartGame, after which this
            // returns false.
            if (useRoundLimit)
                return roundsPlayed < roundLimit;
            return true;
        }
    }
    public virtual void StartGame(GameManager manager, List<Paddle> currentPlayers)
    {
        this.manager = manager;
        // The caller's list is kept as given; activePlayers is filled separately in ResetData.
        this.currentPlayers = currentPlayers;
        roundsPlayed++;
        ResetData();
    }

    protected virtual void ResetData()
    {
        activePlayers.Clear();
        removedPlayers.Clear();
        foreach (var p in currentPlayers)
            activePlayers.Add(p);
    }
    public virtual void ProcessBall(Ball ball)
    {
        // When the flag is off, the ball keeps its own values.
        if(changeBallSpeed)
        {
            ball.speed = ballSpeed;
            ball.maxSpeed = maxBallSpeed;
        }
        
        if(changeRandomizeBall)
        {
            ball.randomizeDirection = true;
            ball.randomizeVectorRatio = randomizeBallIntensity;
        }
        
    }
    public virtual void ProcessPlayer(Paddle player)
    {
        
    }
    public virtual void ProcessRails(Rails map)
    {
        
    }
    public abstract void OnBallHitPlayer();
    public abstract void OnBallHitRails();
    public abstract bool IsGameOver();
    public abstract void OnPlayerHitBall(int playerID);

    public virtual void DoGameOver()
    {
        // Winner is the activePlayers list itself, which is empty if every paddle was removed.
        Winner = activePlayers;
        manager.GameOver(Winner);
    }

    protected void SelectRandomPlayerNoActive()
    {
        // With one active paddle it is reselected, and with none nothing is selected.
        if (activePlayers.Count <= 1) { SelectRandomPlayer(); return; }

        Paddle p = activePlayers[Random.Range(0, activePlayers.Count)];
        if(SelectedPlayer != p)
        {
            SelectedPlayer = p;
            EventManager.OnSelectedPaddle.Invoke(SelectedPlayer);
            return;
        }
        // Retries until the pick differs from the current selection, which needs at least two
        // active paddles.
        SelectRandomPlayerNoActive();

    }

    protected void SelectRandomPlayer()
    {
        // With no active paddles, nothing is selected and no event fires.
        if(activePlayers != null && activePlayers.Count > 0)
        {
            SelectedPlayer = activePlayers[Random.Range(0, activePlayers.Count)];
            EventManager.OnSelectedPaddle.Invoke(SelectedPlayer);
        }
    }
    public Paddle FindPlayer(int playerID)
    {
        // Returns the first paddle whose player.playerID matches, or null if none does.
        return currentPlayers.Find(x => x.player.playerID == playerID);
    }

    protected void CheckGameOver()
    {
        if (IsGameOver())
        {
            DoGameOver();
        }
    }
}
