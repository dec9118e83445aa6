/*
 * Static events that connect senders to listeners: a sender Invokes an event, and each listener
 * added to it gets the argument. The fields last for the whole process, across scene loads, so a
 * scene object that adds a listener has to remove it when it is destroyed, as GameManager does.
 * The host hooks each event once in order to print it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public static class EventManager {
	public static UnityEvent<AudioClip> OnChangeSong = new UnityEvent<AudioClip>();
	public static UnityEvent<WaveMessage> OnWave = new UnityEvent<WaveMessage>();
	public static UnityEvent<WaveMessage> OnFlashWave = new UnityEvent<WaveMessage>();

	public static UnityEvent<Ball> OnCloneBall = new UnityEvent<Ball>();
	public static UnityEvent OnBallDestroyed = new UnityEvent();
	public static UnityEvent<Ball> OnBallOutOfBounds = new UnityEvent<Ball>();
	public static UnityEvent<BallHitData> OnBallHitFull = new UnityEvent<BallHitData>();

	public static UnityEvent<Paddle> OnSelectedPaddle = new UnityEvent<Paddle>();
	/// <summary>
	/// The int is a player ID, as GameManager's OnPlayerHitBall passes it on to the rules.
	/// </summary>
	public static UnityEvent<int> OnPlayerDeath = new UnityEvent<int>();
	public static UnityEvent<int> OnPlayerHitBall = new UnityEvent<int>();
	public static UnityEvent<PlayerData> OnPlayerWin = new UnityEvent<PlayerData>();

	public static UnityEvent OnStartGame = new UnityEvent();
	public static UnityEvent<List<Paddle>> OnRoundGameOver = new UnityEvent<List<Paddle>>();
	public static UnityEvent<Paddle> OnSpawnPaddle = new UnityEvent<Paddle>();
	public static UnityEvent<List<PlayerScoreData>> OnScoreManagerNotifyScore = new UnityEvent<List<PlayerScoreData>>();

	public static UnityEvent OnPressButton = new UnityEvent();
	public static UnityEvent<GameMode> OnNotifyGameMode = new UnityEvent<GameMode>();
}
