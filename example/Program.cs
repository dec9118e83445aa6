// The host: opens MainMenu and runs the frames as the engine would, driven by commands typed one a line.
// Each EventManager event and each Debug.Log line is printed with the game time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// The EventManager events are static and outlive Engine.Reset, so listeners are added only on
	/// the first Start; otherwise a second Start would print every event twice.
	/// </summary>
	static bool hooked;

	public static void Main() {
		Start();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
			try { Run(line); }
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
			}
		}
	}

	public static void Start() {
		Engine.Reset();
		Scenes.Register();
		if (!hooked) {
			hooked = true;
			// Every public static field of EventManager is an event. A plain UnityEvent logs its
			// field name. A UnityEvent<T> needs a listener typed UnityAction<T>, and T is only
			// known at run time, so Printer is closed over the event's own type argument by
			// reflection and passed to that event's AddListener.
			foreach (FieldInfo f in typeof(EventManager).GetFields()) {
				object e = f.GetValue(null);
				if (e is UnityEvent plain) {
					plain.AddListener(() => Debug.Log(f.Name));
				} else {
					MethodInfo printer = typeof(Program).GetMethod(nameof(Printer), BindingFlags.NonPublic | BindingFlags.Static);
					object listener = printer.MakeGenericMethod(e.GetType().GetGenericArguments()).Invoke(null, new object[] { f.Name });
					// A bad number, an unknown key or mode name, or a slot outside 1 to 4 (for
					// example "slot 5 ADLayout") is reported and the next line is read; any other
					// exception ends Main.
					e.GetType().GetMethod("AddListener").Invoke(e, new[] { listener });
				}
			}
		}
		Run("load MainMenu");
	}

	/// <summary>
	/// Builds a listener of the event's own argument type that logs the field name followed by the
	/// argument.
	/// </summary>
	static UnityAction<T> Printer<T>(string name) => arg => Debug.Log(name + " " + Describe(arg));

	/// <summary>
	/// Types with no case here, such as the int player IDs and GameMode, fall back to ToString, so
	/// OnPlayerDeath raised with 2 logs "OnPlayerDeath 2".
	/// </summary>
	static string Describe(object arg) {
		switch (arg) {
			case Paddle p: return p.player.name;
			case PlayerData d: return d.name;
			case List<Paddle> l: return string.Join(", ", l.Select(p => p.player.name));
			case Ball b: return b.transform.position.ToString();
			case BallHitData h: return h.hitType + " at " + h.position;
			case AudioClip c: return c.name;
			case WaveMessage w: return w.position + " force " + w.force;
			case List<PlayerScoreData> s: return string.Join(", ", s.Select(d => $"{d.playerData.name}: touches {d.ballTouches} wins {d.wins} deaths {d.deaths}"));
			default: return arg.ToString();
		}
	}

	/// <summary>
	/// Words are split on single spaces. arg is the second word, or empty when there is none, and
	/// the object named by it is looked up before the switch. GameObject.Find only finds active
	/// objects, so a button on a hidden screen reports "no active object".
	/// </summary>
	public static void Run(string line) {
		string[] w = line.Trim().Split(' ');
		string arg = w.Length > 1 ? w[1] : "";
		GameObject target = GameObject.Find(arg);
		switch (w[0]) {
			case "click":
			case "type":
				// "type Name1 Ann Lee" puts "Ann Lee" in the field, taking every word after the
				// object name. "click" calls OnPointerClick on every component of the object that
				// handles it.
				if (target == null)
					Console.WriteLine("no active object " + arg);
				else if (w[0] == "type")
					target.GetComponent<TMP_InputField>().text = string.Join(" ", w.Skip(2));
				else
					foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
						handler.OnPointerClick(new PointerEventData());
				break;
			case "press": Engine.Press(Enum.Parse<KeyCode>(arg)); break;
			case "release": Engine.Release(Enum.Parse<KeyCode>(arg)); break;
			// The key is down for exactly one frame, so code that polls it sees both the press and
			// the release.
			case "tap":
				Engine.Press(Enum.Parse<KeyCode>(arg));
				Engine.Frame();
				Engine.Release(Enum.Parse<KeyCode>(arg));
				break;
			// The axis name is every word between the command and the last word, and the last word
			// is the value: "axis Left Stick X -1" sets "Left Stick X" to -1.
			case "axis": Engine.SetAxis(string.Join(" ", w.Skip(1).SkipLast(1)), float.Parse(w.Last(), CultureInfo.InvariantCulture)); break;
			// The slot number is 1-based: "slot 2 BotControlled" changes playerConfiguration[1].
			case "slot": GameConfigurator.Instance.playerConfig.playerConfiguration[int.Parse(arg) - 1].inputMode = Enum.Parse<InputType>(w[2]); break;
			case "wait":
				// The time is in seconds at 60 frames each, rounded, so "wait 0.5" runs 30 frames.
				// A quit request ends the wait early.
				for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0 && !Engine.QuitRequested; i--)
					Engine.Frame();
				break;
			case "load":
				SceneManager.LoadScene(arg);
				Engine.Frame();
				Engine.Frame();
				break;
			case "show": Show(); break;
			case "": break;
			default: Console.WriteLine("unknown command: " + line); break;
		}
	}

	/// <summary>
	/// Prints the state of whichever of these objects the current scene holds, and skips each
	/// section whose object is absent.
	/// </summary>
	static void Show() {
		Console.WriteLine("scene " + Engine.Scene);
		MainMenuManager menu = Object.FindObjectOfType<MainMenuManager>();
		if (menu != null) {
			GameObject[] screens = { menu.mainMenu, menu.playerSelector, menu.creditMenu };
			Console.WriteLine("screens " + string.Join(" ", screens.Where(s => s.activeSelf).Select(s => s.name)));
			foreach (PlayerSelector p in new[] { menu.player1, menu.player2, menu.player3, menu.player4 })
				Console.WriteLine($"{p.name}: {p.PlayerName} joined {p.enabledToPlay}");
			Console.WriteLine("mode " + menu.modeSelector.gameMode);
		}
		foreach (Paddle p in Object.FindObjectsOfType<Paddle>())
			Console.WriteLine($"paddle {p.player.name} t {p.t:0.000} collidable {p.GetComponent<Collider2D>().enabled}");
		foreach (Ball b in Object.FindObjectsOfType<Ball>())
			Console.WriteLine($"ball {b.transform.position} speed {b.speed:0.00}");
		ScoreManager score = Object.FindObjectOfType<ScoreManager>();
		if (score != null) {
			Console.WriteLine($"hits player {score.playerHits} rails {score.railsHits} round time {score.roundTime:0.0}");
			foreach (PlayerScoreData d in score.data)
				Console.WriteLine($"{d.playerData.name}: touches {d.ballTouches} wins {d.wins} deaths {d.deaths} time {d.timePlaying:0.0} rounds {d.roundsPlayed}");
		}
		HUDManager hud = Object.FindObjectOfType<HUDManager>();
		if (hud != null)
			Console.WriteLine("hud " + string.Join(" ", new[] { hud.playerHUD, hud.playerHitHUD, hud.railsHitHUD }.Where(h => h.activeSelf).Select(h => h.name)));
		Rails rails = Object.FindObjectOfType<Rails>();
		if (rails != null)
			Console.WriteLine("rails sides " + rails.sides);
		FadeImage fade = FadeImage.Instance;
		if (fade != null)
			Console.WriteLine($"fade {fade.GetComponent<Image>().color.a:0.00}");
	}
}
