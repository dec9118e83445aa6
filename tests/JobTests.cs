using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// One test a job, from the host's start, by its typed commands.
public class JobTests : Host {
	[Fact]
	public void MenuButtonsSwitchTheScreens() {
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();
		Assert.True(menu.mainMenu.activeSelf && !menu.playerSelector.activeSelf && !menu.creditMenu.activeSelf);
		Run("click Play");
		Assert.True(menu.playerSelector.activeSelf && !menu.mainMenu.activeSelf);
		Run("click PlayersBack", "click Credits");
		Assert.True(menu.creditMenu.activeSelf && !menu.mainMenu.activeSelf && !menu.playerSelector.activeSelf);
		Run("click CreditsBack");
		Assert.True(menu.mainMenu.activeSelf && !menu.creditMenu.activeSelf);
	}

	[Fact]
	public void JoinedPlayersBringTheirNamesAndTheModeStepsRound() {
		Run("click Play");
		GameModeSelector mode = Object.FindObjectOfType<GameModeSelector>();
		// Join2 is clicked twice, and only "Ann" and "Player 3" take part at the end, so the
		// second click drops player 2. Name1 renames player 1 to Ann, and two Mode clicks step the
		// mode round and back to Basic.
		Run("click Join1", "click Join2", "click Join2", "click Join3", "type Name1 Ann", "click Mode");
		Assert.Equal(GameMode.DontTouchTheBall, mode.gameMode);
		Run("click Mode");
		Assert.Equal(GameMode.Basic, mode.gameMode);
		Run("click Start", "wait 2.5");
		Assert.Equal(new[] { "Ann", "Player 3" }, All<Paddle>().Select(p => p.player.name).OrderBy(n => n));
	}

	[Fact]
	public void PlayFadesIntoTheGameWithTheConfigurationAndItsHud() {
		Run("wait 1", "click Play", "click Join1", "click Join2", "click Mode", "click Start", "wait 1.2");
		// At 1.2 s after Start the fade is fully opaque but the scene is still the menu; 0.2 s
		// later it is Game, so the switch lies between those two points.
		Assert.Equal("MainMenu", Engine.Scene);
		Assert.Equal(1f, FadeImage.Instance.GetComponent<Image>().color.a, 2);
		Run("wait 0.2");
		Assert.Equal("Game", Engine.Scene);
		// Exactly one configurator exists in the game scene, and it holds the two joined players
		// and the mode chosen in the menu.
		GameConfigurator carried = Assert.Single(All<GameConfigurator>());
		Assert.Equal(GameMode.DontTouchTheBall, carried.playerConfig.gameMode);
		Assert.Equal(2, carried.playerConfig.AvailablePlayers());
		HUDManager hud = Object.FindObjectOfType<HUDManager>();
		Assert.True(hud.playerHUD.activeSelf && hud.railsHitHUD.activeSelf && !hud.playerHitHUD.activeSelf);
	}

	[Fact]
	public void QuitFadesAndThenEndsTheHost() {
		Run("wait 1", "click Quit", "wait 1");
		Assert.Equal(1f, FadeImage.Instance.GetComponent<Image>().color.a, 2);
		// The fade has finished at 1 s, yet quitting waits until the next 0.3 s have passed.
		Assert.False(Engine.QuitRequested);
		Run("wait 0.3");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void BasicRoundSaveHandsDefenceOnAndTheThirdWallHitKnocksTheDefenderOut() {
		GameManager game = Play(2);
		Paddle defender = game.basicRules.SelectedPlayer;
		// Only the selected defender's collider is on, so no other paddle can touch the ball in
		// this round.
		Assert.Equal(new[] { defender }, All<Paddle>().Where(p => p.GetComponent<Collider2D>().enabled));
		// The defender is placed at t 0.5, where the log below expects it to meet the ball within
		// the next second.
		defender.t = 0.5f;
		string log = Run("wait 1");
		Assert.Contains("OnPlayerHitBall " + defender.player.playerID, log);
		Paddle next = game.basicRules.SelectedPlayer;
		Assert.NotEqual(defender, next);
		log = Run("wait 3.5");
		// After the save, 3.5 s bring two wall hits against the new defender, which is still
		// alive; the third hit in the next 1.5 s destroys it.
		Assert.Equal(2, game.basicRules.currentBallTouches);
		Assert.True(next != null);
		log = Run("wait 1.5");
		Assert.True(next == null);
		// The round ends with the first defender as the winner.
		Assert.Contains("OnRoundGameOver " + defender.player.name, log);
		Assert.Contains("OnPlayerWin " + defender.player.name, log);
	}

	[Fact]
	public void DontTouchTheBallTouchKnocksThePlayerOut() {
		GameManager game = Play(2, GameMode.DontTouchTheBall);
		Ball ball = Object.FindObjectOfType<Ball>();
		ball.Clone();
		// The two balls start at x -1 and x 1 heading toward each other, so they meet near the
		// origin within 0.4 s. The ball-on-ball hit is logged but does not count as a player hit.
		Ball clone = All<Ball>().Single(b => b != ball);
		(ball.transform.position, ball.direction, clone.transform.position, clone.direction) = (-Vector3.right, Vector3.right, Vector3.right, -Vector3.right);
		Assert.Contains("OnBallHitFull Ball at", Run("wait 0.4"));
		Assert.Equal(0, game.scoreManager.playerHits);
		clone.DestroyBall(false);
		(ball.transform.position, ball.direction) = (Vector3.zero, Vector3.down);
		// With the clone gone, the ball falls from the origin onto Player 1 at t 0.5. That touch
		// kills player id 0 and leaves Player 2 as the winner.
		PaddleOf("Player 1").t = 0.5f;
		string log = Run("wait 1");
		Assert.Contains("OnPlayerDeath 0", log);
		Assert.Contains("OnPlayerWin Player 2", log);
	}

	/// <summary>
	/// Index i holds the i-th paddle by player id; this is empty when no paddle exists.
	/// </summary>
	static float[] Positions() => All<Paddle>().OrderBy(p => p.player.playerID).Select(p => p.t).ToArray();

	[Fact]
	public void KeyLayoutsAndTheMouseMoveTheirPaddles() {
		Play(4);
		Run("wait 0.7");
		float[] before = Positions();
		Run("press RightArrow", "press A", "press X", "axis Mouse X 1", "wait 0.5", "release RightArrow", "release A", "release X", "axis Mouse X 0", "wait 0.5");
		// Worked number: a hold of 0.5 s at 25/360 of t per second gives about 0.0347. The second
		// 0.5 s wait after release must add nothing, so each paddle moves by exactly one step.
		float step = 25f / 360 * 0.5f;
		// The arrow key and X lower players 1 and 3, A raises player 2 and the mouse lowers player
		// 4, all within 0.002.
		Assert.Equal(new[] { before[0] - step, before[1] + step, before[2] - step, before[3] - step }, Positions(), (a, b) => Mathf.Abs(a - b) < 0.002f);
	}

	[Fact]
	public void JoysticksMoveTheirPaddlesAndABotMovesByItself() {
		Run("click Play", "click Join1", "click Join2", "click Join3", "slot 1 LeftJoyLayout", "slot 2 RightJoyLayout", "slot 3 BotControlled", "click Start", "wait 3.2");
		float[] before = Positions();
		Run("axis Left Stick X 1", "axis Right Stick X -1", "wait 0.5");
		float[] after = Positions();
		// A left stick X of 1 lowers player 1's t and a right stick X of -1 raises player 2's, so
		// the sign of the axis and the direction of the paddle are opposite.
		Assert.True(after[0] < before[0] && after[1] > before[1]);
		// No input reaches slot 3, so any change above 0.01 comes from the bot itself.
		Assert.True(Mathf.Abs(after[2] - before[2]) > 0.01f, "the bot steers by itself");
	}

	[Fact]
	public void ScoresCountHitsTouchesWinsAndDeathsAndShowPopups() {
		GameManager game = Play(2, GameMode.DontTouchTheBall);
		Run("wait 1");
		Assert.Equal(1, game.scoreManager.railsHits);
		// The first wall hit inside the second after the round starts shows as a single rails
		// popup reading 1.
		Assert.Equal("1", Assert.Single(All<RailsText>()).data);
		// At t 0, Player 1 is expected to be in the ball's path, so within 2 s it touches the ball
		// once and dies, and Player 2 gets the win.
		PaddleOf("Player 1").t = 0;
		string log = Run("wait 2");
		Assert.Equal(1, game.scoreManager.playerHits);
		Assert.Contains(All<RailsText>(), r => r.text.text == "1");
		PlayerScoreData[] data = game.scoreManager.data.OrderBy(d => d.playerData.playerID).ToArray();
		// The tuples are (touches, wins, deaths) for Player 1, then Player 2.
		Assert.Equal((1, 0, 1), (data[0].ballTouches, data[0].wins, data[0].deaths));
		Assert.Equal((0, 1, 0), (data[1].ballTouches, data[1].wins, data[1].deaths));
		Assert.True(data[0].timePlaying > 1);
		Assert.Contains("OnScoreManagerNotifyScore Player 1: touches 1 wins 0 deaths 1", log);
		Assert.Contains("Analytics dont_touch_player_time_playing", log);
	}

	[Fact]
	public void SoundsPlayOnTheirEventsAndTheSongBannerSlides() {
		Run("click Play", "click Join1");
		// Clicking Join plays the button sound at once.
		Assert.True(Object.FindObjectOfType<SoundManager>().audioPressButton.isPlaying);
		Run("click Join2", "click Mode", "click Start", "wait 2.5");
		SoundManager sounds = Object.FindObjectOfType<SoundManager>();
		Transform banner = Object.FindObjectOfType<AudioPlayerText>().transform;
		Assert.Equal("Song One", banner.GetComponent<TextMeshProUGUI>().text);
		Assert.Equal(-335, banner.localPosition.y, 1);
		GameManager game = GameManager.Instance;
		// The 24 direct calls leave the wall count one short of 25, the first clone point. The
		// real wall hit in the next second makes it 25, so the clone sound plays and two balls
		// exist.
		for (int i = 0; i < 24; i++)
			game.dontTouchRules.OnBallHitRails();
		Run("wait 1");
		Assert.True(sounds.audioBallHitRails.isPlaying && sounds.audioOnCloneBall.isPlaying);
		Assert.Equal(2, All<Ball>().Length);
		// Raising the event directly with a Player hit type is enough to start the hit-player
		// sound.
		EventManager.OnBallHitFull.Invoke(new BallHitData { hitType = BallHitData.HitType.Player });
		Assert.True(sounds.audioBallHitPlayer.isPlaying);
		Run("wait 5");
		// Over the next 5 s the banner slides from y -335 down to -465.
		Assert.Equal(-465, banner.localPosition.y, 1);
		Object.FindObjectOfType<AudioPlayer>().audioSource.Stop();
		// Stopping the current song is followed within 0.017 s by the change to the next one.
		Assert.Contains("OnChangeSong Song Two", Run("wait 0.017"));
	}

	[Fact]
	public void ArenaGrowsInTakesKeypadSidesAndReactsToBallHits() {
		Run("click Play", "click Join1", "click Start", "wait 1.5");
		LineRenderer line = Object.FindObjectOfType<Rails>().GetComponent<LineRenderer>();
		// At 1.5 s the arena is still growing in; by 2.5 s point 10 has reached x 2.38.
		Assert.True(line.GetPosition(10).x < 1, "still growing in");
		Run("wait 1");
		Assert.Equal(2.38f, line.GetPosition(10).x, 1);
		GameManager game = GameManager.Instance;
		Vector3 rest = line.GetPosition(50), cameraRest = Camera.main.transform.position;
		// With the lone paddle at t 0.25, the test then waits frame by frame until the ball hits
		// the wall.
		Object.FindObjectOfType<Paddle>().t = 0.25f;
		while (game.scoreManager.railsHits == 0)
			Run("wait 0.017");
		// The flash pushes the red channel above 1, and within 0.05 s both the rails and the
		// camera have moved off their rest heights.
		Assert.True(game.rails.GetComponent<Renderer>().material.color.r > 1);
		Run("wait 0.05");
		Assert.NotEqual(rest.y, line.GetPosition(50).y, 2);
		Assert.NotEqual(cameraRest.y, Camera.main.transform.position.y, 3);
		Run("tap KeypadPlus", "wait 1.2");
		Assert.Equal(6, game.rails.sides);
		// KeypadPlus makes six sides, which moves point 10 out to x 2.6.
		Assert.Equal(2.6f, line.GetPosition(10).x, 1);
		Run("tap KeypadMinus", "wait 0.3");
		// The KeypadMinus tween is stopped midway. The side count is already 5, but point 10 stays
		// where it was for the next 0.8 s.
		game.rails.StopTweens();
		Run("wait 0.1");
		float stopped = line.GetPosition(10).x;
		Run("wait 0.8");
		Assert.Equal(5, game.rails.sides);
		Assert.Equal(stopped, line.GetPosition(10).x, 3);
	}

	[Fact]
	public void NameLabelsShowAtSpawnAndAgainOnKeypadEnter() {
		Run("load TestHit", "wait 1");
		PlayerText label = Object.FindObjectOfType<PlayerText>();
		Assert.Equal("Test", label.GetComponent<TextMeshProUGUI>().text);
		Assert.Equal(5, label.transform.localScale.y, 1);
		Run("wait 5");
		// The label grows to scale 5 at spawn, shrinks to 0 within 5 s, and KeypadEnter brings it
		// back.
		Assert.Equal(0, label.transform.localScale.y, 1);
		Run("tap KeypadEnter", "wait 1");
		Assert.Equal(5, label.transform.localScale.y, 1);
	}

	[Fact]
	public void TestHitSpacePunchesThePaddleAndKeypadEnterDeformsTheRails() {
		Run("load TestHit", "wait 1");
		Paddle paddle = Object.FindObjectOfType<Paddle>();
		LineRenderer line = Object.FindObjectOfType<Rails>().GetComponent<LineRenderer>();
		Vector3 paddleRest = paddle.transform.position, railsRest = line.GetPosition(50);
		Run("tap Space", "wait 0.05");
		Assert.NotEqual(paddleRest.y, paddle.transform.position.y, 3);
		// In this scene KeypadEnter also deforms the rails within 0.05 s, besides showing the
		// labels again.
		Run("tap KeypadEnter", "wait 0.05");
		Assert.NotEqual(railsRest.y, line.GetPosition(50).y, 3);
	}

	[Fact]
	public void ForceFieldPushesTheBallOutAndAnEscapedBallComesBack() {
		Play(1);
		Run("wait 0.5");
		Ball ball = Object.FindObjectOfType<Ball>();
		ball.transform.position = new Vector3(1, 0);
		ball.direction = Vector3.down;
		Run("wait 0.2");
		// A ball at x 1 heading down is bent toward +x within 0.2 s.
		Assert.True(ball.direction.x > 0.05f);
		ball.transform.position = new Vector3(20, 0);
		Assert.Contains("OnBallOutOfBounds", Run("wait 0.017"));
		// A ball moved out to x 20 is reported out of bounds on the next frame and placed back
		// near the centre.
		Assert.True(ball.transform.position.x < 1);
	}

	[Fact]
	public void ButtonsWithAnalyticsOnWriteTheirEventAndNoneWritesNothing() {
		Assert.Contains("Analytics main_menu_play", Run("click Play"));
		// Join1 has no analytics event, so it writes no Analytics line.
		Assert.DoesNotContain("Analytics", Run("click Join1"));
	}

	[Fact]
	public void CanvasFollowsTheCameraAspectAndFadesAtSceneChanges() {
		RectTransform canvas = (RectTransform)GameObject.Find("Canvas").transform;
		// The canvas width is 800 times the camera aspect: 1422.2 at 16/9, and 1066.7 at 4/3 after
		// 0.6 s.
		Assert.Equal(800 * 16f / 9, canvas.sizeDelta.x, 1);
		Camera.main.aspect = 4f / 3;
		Run("wait 0.6");
		Assert.Equal(800 * 4f / 3, canvas.sizeDelta.x, 1);
		Assert.Equal(0, FadeImage.Instance.GetComponent<Image>().color.a, 2);
		// The fade is at full alpha 1.2 s after Start. It is still above half just after the Game
		// scene loads, and clear 0.6 s later.
		Run("click Play", "click Start", "wait 1.2");
		Assert.Equal(1, FadeImage.Instance.GetComponent<Image>().color.a, 2);
		Run("wait 0.1");
		Assert.Equal("Game", Engine.Scene);
		Assert.True(FadeImage.Instance.GetComponent<Image>().color.a > 0.5f);
		Run("wait 0.6");
		Assert.Equal(0, FadeImage.Instance.GetComponent<Image>().color.a, 2);
	}
}
