/*
 * Start shows the rails and then calls StartRound, which spawns a paddle for each enabled slot and
 * one ball, hands them to the mode's rules and sets playing. Ball hits and player hits arrive
 * through EventManager and reach the rules only while playing is set. GameOver clears playing,
 * destroys every ball it tracks and then queues either the next StartRound or the fade back to
 * MainMenu. The tween for that pending step is kept so OnDestroy can kill it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the rounds: spawns the paddles and the ball, hands the hits to the rules of the chosen mode, and after
/// a game over starts the next round or goes back to the menu.
/// </summary>
public class GameManager : Singleton<GameManager> {
	public PlayerConfig playerConfig;
	public List<Paddle> currentPaddles = new List<Paddle>();

	[Header("Rules")]
	public BasicRules basicRules = new BasicRules();
	public DontTouchRules dontTouchRules = new DontTouchRules();

	[Header("Prefabs")]
	public Paddle paddlePrefab;
	public Ball ballPrefab;

	[Space]
	public Rails rails;
	public ColorPalette palette;
	public ScoreManager scoreManager;

	[Space]
	public float showStepDuration = 0.25f;
	public float nextRoundDelay = 2f;

	private List<Ball> balls = new List<Ball>();
	private bool playing;
	private Tween _roundTween;

	/// <summary>
	/// Read again on each access: Basic uses basicRules and every other mode uses dontTouchRules.
	/// </summary>
	public GameRules Rules {
		get { return playerConfig.gameMode == GameMode.Basic ? (GameRules)basicRules : dontTouchRules; }
	}

	private void Awake() {
		// Needs a GameConfigurator, which the Game scene creates when none was carried over. The
		// PlayerConfig object is shared rather than copied here, so colour assignments are made on
		// the configurator's own player data.
		playerConfig = GameConfigurator.Instance.playerConfig;

		EventManager.OnBallHitFull.AddListener(OnBallHitFull);
		EventManager.OnPlayerHitBall.AddListener(OnPlayerHitBall);
		EventManager.OnCloneBall.AddListener(OnCloneBall);
	}

	/// <summary>
	/// The events are static, so without this a destroyed manager would still receive hits in the
	/// next scene.
	/// </summary>
	private void OnDestroy() {
		EventManager.OnBallHitFull.RemoveListener(OnBallHitFull);
		EventManager.OnPlayerHitBall.RemoveListener(OnPlayerHitBall);
		EventManager.OnCloneBall.RemoveListener(OnCloneBall);
		if (_roundTween != null)
			_roundTween.Kill();
	}

	private void Start() {
		EventManager.OnNotifyGameMode.Invoke(playerConfig.gameMode);

		rails.colorChanger.color = palette.RailsColor;
		rails.colorChanger.ForceEnableColor();

		Sequence s = DOTween.Sequence();
		s.Append(rails.TweenShow(showStepDuration));
		s.AppendCallback(StartRound);
		_roundTween = s;
	}

	private void StartRound() {
		// A new list each round: the rules keep the one they are given.
		currentPaddles = new List<Paddle>();
		// Paddles are spaced by the number of enabled slots: with two players, t is 0.25 for the
		// first and 0.75 for the second.
		int count = playerConfig.AvailablePlayers();

		foreach (PlayerData player in playerConfig.playerConfiguration) {
			if (!player.enabled)
				continue;

			// The palette has an entry for each player ID, so an ID above 3 would fall outside it.
			player.color = palette.PlayerColor[player.playerID];
			Paddle paddle = Instantiate(paddlePrefab);
			paddle.player = player;
			// Spread evenly; a lone player starts at the bottom, where the ball heads first.
			paddle.t = (currentPaddles.Count + 0.5f) / count;
			if (player.inputMode == InputType.BotControlled)
				paddle.gameObject.AddComponent<BotInputController>();

			Rules.ProcessPlayer(paddle);
			currentPaddles.Add(paddle);
			EventManager.OnSpawnPaddle.Invoke(paddle);
		}

		Ball ball = Instantiate(ballPrefab, Vector3.zero, Quaternion.identity);
		ball.colorChanger.color = playerConfig.gameMode == GameMode.Basic ? palette.BallColorBasicMode : palette.BallColorDontTouchMode;
		balls.Add(ball);
		Rules.ProcessBall(ball);
		Rules.ProcessRails(rails);

		playing = true;
		// The rules receive this round's list, which is why StartRound builds a new one each time.
		Rules.StartGame(this, currentPaddles);
		EventManager.OnStartGame.Invoke();
	}

	public void GameOver(List<Paddle> winners) {
		// playing is cleared first, so hits that happen while the round is being torn down never
		// reach the rules.
		playing = false;
		EventManager.OnRoundGameOver.Invoke(winners);
		foreach (Paddle winner in winners)
			EventManager.OnPlayerWin.Invoke(winner.player);

		foreach (PlayerScoreData score in scoreManager.data) {
			// Only players who were in this round send analytics, using their latest round entry.
			if (currentPaddles.Exists(p => p.player == score.playerData))
				score.roundData[score.roundData.Count - 1].SendRoundAnalytics(playerConfig.gameMode);
		}

		foreach (Ball b in balls) {
			// Balls that were already destroyed compare equal to null and are skipped.
			if (b != null)
				b.DestroyBall(false);
		}
		balls.Clear();

		foreach (Paddle winner in winners)
			winner.QuitPlayer();

		Sequence s = DOTween.Sequence();
		s.AppendInterval(nextRoundDelay);
		// Depends on the rules, for example the three-round limit set in Scenes. When no more
		// rounds are allowed, the screen fades in, and the menu loads 1.25 seconds later.
		if (Rules.CanPlayAnotherRound) {
			s.AppendCallback(StartRound);
		} else {
			s.AppendCallback(FadeImage.Instance.DoFadeIn);
			s.AppendInterval(1.25f);
			s.AppendCallback(() => SceneManager.LoadScene("MainMenu"));
		}
		_roundTween = s;
	}

	/// <summary>
	/// The hits reach the rules only while a round plays.
	/// </summary>
	private void OnBallHitFull(BallHitData data) {
		if (!playing)
			return;

		if (data.IsPlayer)
			Rules.OnBallHitPlayer();
		else if (data.IsRails)
			Rules.OnBallHitRails();
	}

	private void OnPlayerHitBall(int playerID) {
		if (playing)
			Rules.OnPlayerHitBall(playerID);
	}

	private void OnCloneBall(Ball ball) {
		// Cloned balls are tracked as well, so GameOver destroys them too.
		balls.Add(ball);
	}
}
