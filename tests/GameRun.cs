// Runs the game as example/ joins it: the same scenes, frames and commands, with the log kept for the asserts.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun
{
	public readonly StringWriter Log = new StringWriter();
	public readonly Shell Shell;

	// saved: the save data a player already has (set before the game starts)
	public GameRun(Action saved = null, bool debug = false, string prefsFile = null)
	{
		// The Host state is static and shared, so each run clears it first. That shared state is
		// also why test parallelization is disabled for the assembly.
		Host.Reset();
		Host.Log = Log;
		Host.PrefsFile = prefsFile;
		// A fixed seed makes the random picks (seals, voices, backgrounds) repeat the same way on
		// every run.
		UnityEngine.Random.InitState(7);
		// The save data is written before the scenes are registered and loaded, so the game reads
		// it at start.
		saved?.Invoke();
		Scenes.Register(debug);
		Host.LoadScene("Load");
		// The shell is made after the Load scene, so it sees the objects that scene creates.
		Shell = new Shell(Log);
	}

	// A player who has finished the tutorial, past the title.
	public static GameRun Playing(Action saved = null)
	{
		GameRun run = new GameRun(() => { PlayerPrefs.SetInt("iTutorialEndFlg", 1); PlayerPrefs.SetInt("iItem0Break", 1); saved?.Invoke(); });
		return run.Do("wait 6");
	}

	public GameRun Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Shell.Run(command);
		}
		// A batch of commands fails as soon as any exception has reached the log, even one caught
		// inside the game.
		Assert.DoesNotContain("Exception in", Log.ToString());
		return this;
	}

	public string Show()
	{
		return Shell.Show();
	}

	public static GameObject Find(string name)
	{
		return Shell.Find(name);
	}

	public GameManager Game
	{
		get { return GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>(); }
	}
}
