// Stand-in for Rewired: players, one virtual joystick, and the layouts (maps) that the Input Manager would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired {
	public enum ControllerType { Keyboard, Mouse, Joystick }

	public class Joystick { }

	public static class ReInput {
		internal static readonly Dictionary<string, Func<float>> layouts = new Dictionary<string, Func<float>>();
		public static readonly PlayerHelper players = new PlayerHelper();
		public static readonly ControllerHelper controllers = new ControllerHelper();

		// Stand-in-only: the Input Manager's maps, a key pair or an input axis for the action "Move".
		public static void AddMap(string layout, KeyCode negative, KeyCode positive) {
			layouts[layout] = () => (Input.GetKey(positive) ? 1 : 0) - (Input.GetKey(negative) ? 1 : 0);
		}
		public static void AddMap(string layout, string axis) { layouts[layout] = () => Input.GetAxis(axis); }

		public class PlayerHelper {
			readonly Dictionary<int, Player> players = new Dictionary<int, Player>();
			public Player GetPlayer(int id) => players.TryGetValue(id, out Player p) ? p : players[id] = new Player();
			internal IEnumerable<Player> All => players.Values;
		}

		public class ControllerHelper {
			public readonly IList<Joystick> Joysticks = new List<Joystick> { new Joystick() };
		}
	}

	public class Player {
		public readonly ControllerHelper controllers = new ControllerHelper();

		public float GetAxis(string action) =>
			action == "Move" ? Mathf.Clamp(controllers.maps.loaded.Where(m => controllers.Has(m.type)).Sum(m => ReInput.layouts[m.layout]()), -1, 1) : 0;

		public class ControllerHelper {
			public bool hasKeyboard, hasMouse;
			internal readonly List<Joystick> joysticks = new List<Joystick>();
			public readonly MapHelper maps = new MapHelper();
			// A map gives input only while its controller is assigned to the player.
			internal bool Has(ControllerType type) => type == ControllerType.Keyboard ? hasKeyboard : type == ControllerType.Mouse ? hasMouse : joysticks.Count > 0;
			public void AddController(Joystick joystick, bool removeFromOtherPlayers) {
				if (removeFromOtherPlayers)
					foreach (Player other in ReInput.players.All) other.controllers.joysticks.Remove(joystick);
				if (!joysticks.Contains(joystick)) joysticks.Add(joystick);
			}
		}

		public class MapHelper {
			internal readonly List<(ControllerType type, string layout)> loaded = new List<(ControllerType, string)>();
			public void ClearAllMaps() { loaded.Clear(); }
			public void LoadMap(ControllerType type, int controllerId, string category, string layout, bool startEnabled) {
				if (ReInput.layouts.ContainsKey(layout)) loaded.Add((type, layout));
			}
		}
	}
}
