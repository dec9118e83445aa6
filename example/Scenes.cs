// What the scene files would hold: MainMenu, Game and TestHit with their objects, inspector values and prefabs,
// built in code. Art is blank and sound silent placeholders.
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {
	/// <summary>
	/// The maps are named after the InputType members. BotControlled has no map, because StartRound
	/// gives those paddles a BotInputController instead.
	/// </summary>
	public static void Register() {
		ReInput.AddMap("ArrowLayout", KeyCode.LeftArrow, KeyCode.RightArrow);
		ReInput.AddMap("ADLayout", KeyCode.A, KeyCode.D);
		ReInput.AddMap("ZXLayout", KeyCode.Z, KeyCode.X);
		ReInput.AddMap("MouseLayout", "Mouse X");
		ReInput.AddMap("LeftJoyLayout", "Left Stick X");
		ReInput.AddMap("RightJoyLayout", "Right Stick X");
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Game", Game);
		Engine.AddScene("TestHit", TestHit);
	}

	/// <summary>
	/// With rect set, the object gets a RectTransform so it can sit under the canvas. A null parent
	/// leaves it at the scene root.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool rect = false) {
		GameObject go = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// Any object given a parent gets a RectTransform, so this also applies to the Label under a
	/// paddle. Root objects get a plain Transform.
	/// </summary>
	static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent, parent != null).AddComponent<T>();

	/// <summary>
	/// A silent mono clip at 44100 samples a second, so 0.2 seconds gives 8820 samples.
	/// </summary>
	static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

	static AudioSource Sound(GameObject go, string clip, float seconds) {
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = Clip(clip, seconds);
		return source;
	}

	/// <summary>
	/// Analytics are switched on only when an event other than None is passed. The join buttons and
	/// the mode button pass none.
	/// </summary>
	static void Button(GameObject go, UnityAction onClick, AnalyticsSimpleEvents analyticsEvent = AnalyticsSimpleEvents.None) {
		go.AddComponent<Button>().onClick.AddListener(onClick);
		UIAnalytics analytics = go.AddComponent<UIAnalytics>();
		analytics.useAnalytics = analyticsEvent != AnalyticsSimpleEvents.None;
		analytics.analyticEvent = analyticsEvent;
	}

	/// <summary>
	/// Every scene gets a camera tagged MainCamera, which Camera.main returns for GameEffector, and
	/// a canvas holding the black FadeImage.
	/// </summary>
	static Transform CameraAndCanvas() {
		Camera camera = Add<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		GameObject canvas = Make("Canvas", null, true);
		canvas.AddComponent<CanvasAdjuster>();
		Add<FadeImage>("Fade", canvas.transform).fadeColor = Color.black;
		return canvas.transform;
	}

	/// <summary>
	/// The object names here are the ones the host's click and type commands take, for example
	/// "click Play" or "type Name1 Ann".
	/// </summary>
	static void MainMenu() {
		Transform canvas = CameraAndCanvas();
		MainMenuManager menu = Add<MainMenuManager>("MainMenuManager");
		menu.mainMenu = Make("MainScreen", canvas, true);
		menu.playerSelector = Make("PlayersScreen", canvas, true);
		menu.creditMenu = Make("CreditsScreen", canvas, true);
		Button(Make("Play", menu.mainMenu.transform, true), menu.MainMenuToPlayerSelector, AnalyticsSimpleEvents.main_menu_play);
		Button(Make("Credits", menu.mainMenu.transform, true), menu.MainMenuToCredits, AnalyticsSimpleEvents.main_menu_credits);
		Button(Make("Quit", menu.mainMenu.transform, true), menu.Quit, AnalyticsSimpleEvents.main_menu_quit);
		Button(Make("CreditsBack", menu.creditMenu.transform, true), menu.CreditsToMainMenu, AnalyticsSimpleEvents.credits_back);

		Transform players = menu.playerSelector.transform;
		PlayerSelector[] selectors = new PlayerSelector[4];
		// Builds Player1 to Player4, each with a NameN field and a JoinN button. For i = 1 the
		// default name is "Player 2".
		for (int i = 0; i < 4; i++) {
			PlayerSelector selector = selectors[i] = Add<PlayerSelector>("Player" + (i + 1), players);
			selector.defaultName = "Player " + (i + 1);
			selector.nameField = Add<TMP_InputField>("Name" + (i + 1), selector.transform);
			Button(Make("Join" + (i + 1), selector.transform, true), selector.TogglePlayer);
		}
		menu.player1 = selectors[0];
		menu.player2 = selectors[1];
		menu.player3 = selectors[2];
		menu.player4 = selectors[3];
		menu.modeSelector = Add<GameModeSelector>("Mode", players);
		menu.modeSelector.modeText = menu.modeSelector.gameObject.AddComponent<TextMeshProUGUI>();
		// The mode selector is its own button, so "click Mode" cycles the mode.
		Button(menu.modeSelector.gameObject, menu.modeSelector.NextMode);
		Button(Make("Start", players, true), menu.PlayGame, AnalyticsSimpleEvents.player_selector_play);
		Button(Make("PlayersBack", players, true), menu.PlayerSelectorToMainMenu, AnalyticsSimpleEvents.player_selector_back);

		// All four slots start disabled. When the menu is loaded again, the configurator kept from
		// before stays, and this new one removes itself in its Awake.
		Add<GameConfigurator>("GameConfigurator").playerConfig.playerConfiguration = Slots(0);
		GameObject sounds = Make("SoundManager");
		sounds.AddComponent<SoundManager>().audioPressButton = Sound(sounds, "Button", 0.2f);
	}

	// The configurator's four slots, as set in the inspector; the first enabledCount are enabled.
	static PlayerData[] Slots(int enabledCount) {
		InputType[] modes = { InputType.ArrowLayout, InputType.ADLayout, InputType.ZXLayout, InputType.MouseLayout };
		PlayerData[] slots = new PlayerData[4];
		for (int i = 0; i < 4; i++)
			slots[i] = new PlayerData { playerID = i, inputMode = modes[i], enabled = i < enabledCount, name = "Player " + (i + 1) };
		return slots;
	}

	static GameObject Particles(string name) {
		GameObject fx = Make(name);
		fx.AddComponent<ParticleSystem>();
		Engine.MakePrefab(fx);
		return fx;
	}

	/// <summary>
	/// A five-sided arena of radius 5, tagged Map and placed on the Rails layer.
	/// </summary>
	static Rails Rails() {
		GameObject go = Make("Rails");
		go.tag = "Map";
		go.layer = LayerMask.NameToLayer("Rails");
		go.AddComponent<LineRenderer>();
		go.AddComponent<EdgeCollider2D>();
		go.AddComponent<ColorChanger>();
		Rails rails = go.AddComponent<Rails>();
		rails.sides = 5;
		rails.radius = 5;
		return rails;
	}

	/// <summary>
	/// A template that GameManager instantiates each round. Each copy receives its own PlayerData
	/// and t in StartRound.
	/// </summary>
	static Paddle Paddle() {
		GameObject go = Make("Paddle");
		go.tag = "Player";
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<ColorChanger>();
		Paddle paddle = go.AddComponent<Paddle>();
		paddle.destroyedPlayer = Particles("PaddleDestroyedFX");
		Add<PlayerText>("Label", go.transform).gameObject.AddComponent<TextMeshProUGUI>();
		return paddle;
	}

	static void Game() {
		Transform canvas = CameraAndCanvas();
		HUDManager hud = Add<HUDManager>("HUDManager");
		hud.playerHUD = Make("PlayerHUD", canvas, true);
		hud.playerHitHUD = Make("PlayerHitHUD", canvas, true);
		hud.railsHitHUD = Make("RailsHitHUD", canvas, true);
		AudioPlayerText banner = Add<AudioPlayerText>("SongBanner", canvas);
		banner.rectTransform = (RectTransform)banner.transform;
		banner.textMesh = banner.gameObject.AddComponent<TextMeshProUGUI>();

		Rails rails = Rails();
		GameObject field = Make("ForceField");
		field.AddComponent<CircleCollider2D>().isTrigger = true;
		field.AddComponent<ForceField>();

		// When Game is loaded straight away, with no configurator carried from the menu, a
		// two-player default from Slots(2) is used.
		if (Object.FindObjectOfType<GameConfigurator>() == null)
			Add<GameConfigurator>("GameConfigurator").playerConfig.playerConfiguration = Slots(2);

		ScoreManager score = Add<ScoreManager>("ScoreManager");
		GameManager manager = Add<GameManager>("GameManager");
		// Both rule sets are limited to three rounds.
		manager.basicRules.useRoundLimit = manager.dontTouchRules.useRoundLimit = true;
		manager.basicRules.roundLimit = manager.dontTouchRules.roundLimit = 3;
		manager.rails = rails;
		manager.scoreManager = score;
		manager.palette = ScriptableObject.CreateInstance<ColorPalette>();
		manager.palette.RailsColor = Color.white;
		manager.palette.BallColorBasicMode = Color.yellow;
		manager.palette.BallColorDontTouchMode = Color.red;
		// StartRound indexes this array by playerID, so it covers IDs 0 to 3.
		manager.palette.PlayerColor = new[] { Color.cyan, Color.magenta, Color.green, new Color(1, 0.5f, 0) };
		Add<GameEffector>("GameEffector");

		GameObject sounds = Make("SoundManager");
		SoundManager soundManager = sounds.AddComponent<SoundManager>();
		soundManager.audioBallHitRails = Sound(sounds, "HitRails", 0.2f);
		soundManager.audioBallHitPlayer = Sound(sounds, "HitPlayer", 0.2f);
		soundManager.audioOnCloneBall = Sound(sounds, "CloneBall", 0.5f);
		soundManager.audioPressButton = Sound(sounds, "Button", 0.2f);

		GameObject ballPrefab = Make("Ball");
		ballPrefab.tag = "Ball";
		ballPrefab.AddComponent<CircleCollider2D>();
		ballPrefab.AddComponent<MeshRenderer>();
		ballPrefab.AddComponent<ColorChanger>();
		manager.ballPrefab = ballPrefab.AddComponent<Ball>();
		manager.ballPrefab.maxSpeed = 15;
		manager.ballPrefab.hitPrefab = Particles("BallHitFX");
		manager.ballPrefab.destroyedPrefab = Particles("BallDestroyedFX");
		Engine.MakePrefab(ballPrefab);
		manager.paddlePrefab = Paddle();
		Engine.MakePrefab(manager.paddlePrefab.gameObject);

		// One popup prefab is shared by the player-hit and the rails-hit counters.
		RailsText popup = Make("RailsText", null, true).AddComponent<RailsText>();
		popup.text = popup.gameObject.AddComponent<TextMeshProUGUI>();
		Engine.MakePrefab(popup.gameObject);
		BallHitPlayer playerHits = Add<BallHitPlayer>("BallHitPlayer");
		playerHits.scoreManager = score;
		playerHits.prefab = popup;
		BallHitRails railsHits = Add<BallHitRails>("BallHitRails");
		railsHits.scoreManager = score;
		railsHits.prefab = popup;

		AudioPlayer player = Add<AudioPlayer>("AudioPlayer");
		player.audioSource = player.gameObject.AddComponent<AudioSource>();
		// Two silent 30-second clips that AudioPlayer plays in turn.
		player.songs = new[] { Clip("Song One", 30), Clip("Song Two", 30) };
	}

	/// <summary>
	/// A bare scene with no GameManager or configurator: a single paddle is placed directly, with a
	/// player named "Test", next to the rails.
	/// </summary>
	static void TestHit() {
		CameraAndCanvas();
		Rails rails = Rails();
		Paddle paddle = Paddle();
		paddle.player = new PlayerData { name = "Test" };
		TestHit test = Add<TestHit>("TestHit");
		test.player = paddle;
		test.map = rails;
	}
}
