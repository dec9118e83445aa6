using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example host afresh at the main menu and drives it with its typed commands.
public abstract class Host {
	static StringWriter output;

	protected Host() {
		output = new StringWriter();
		Console.SetOut(output);
		Program.Start();
	}

	// All that the host printed in this test.
	protected static string Log => output.ToString();

	// Runs the commands and returns what the host printed meanwhile.
	protected static string Run(params string[] commands) {
		int start = Log.Length;
		foreach (string command in commands)
			Program.Run(command);
		return Log.Substring(start);
	}

	// Joins the first `players` players, picks the mode and waits for the first round to start.
	protected static GameManager Play(int players, GameMode mode = GameMode.Basic) {
		Run("click Play");
		for (int i = 1; i <= players; i++)
			Run("click Join" + i);
		if (mode == GameMode.DontTouchTheBall)
			Run("click Mode");
		Run("click Start", "wait 2.5");
		return GameManager.Instance;
	}

	protected static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

	protected static Paddle PaddleOf(string name) => All<Paddle>().Single(p => p.player.name == name);
}
