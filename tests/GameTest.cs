// The tests drive the game as a user would: the player's scene with BlankEngine started, and the
// player's own commands (taps, drags, waits, the back key) through the engine stand-in's host side.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public abstract class GameTest : IDisposable
	{
		protected readonly List<string> Lines = new List<string>();
		protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "blank-tests", Guid.NewGuid().ToString("N"));

		// Offline unless a test points the proxy at a server of its own.
		protected GameTest()
		{
			Environment.SetEnvironmentVariable("BLANK_DATA", Path.Combine(DataDir, "PersistentData"));
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:9");
			EngineHost.Reset();
			EngineHost.Output = Lines.Add;
			// A fresh launch: no new character left unsaved by an earlier test.
			BlankFramework.EditGameState.CharacterFile = "";
			BlankFramework.EditGameState.LastSavedTemp = false;
		}

		// The player's scene, started: the main menu is open and its buttons listen.
		protected void Start()
		{
			Scene.Build();
			Do("wait 5");
		}

		protected void Do(params string[] commands)
		{
			foreach (var c in commands)
				Commands.Run(c);
		}

		// The lines printed since the mark, so a test can ask what one step did.
		protected int Mark() => Lines.Count;
		protected List<string> Since(int mark) => Lines.Skip(mark).ToList();

		protected string SaveDir => Path.Combine(DataDir, "PersistentData", "cytera", "Saved");

		public void Dispose()
		{
			EngineHost.Reset();
			EngineHost.Output = Console.WriteLine;
			try { Directory.Delete(DataDir, true); } catch (IOException) { }
		}
	}
}
