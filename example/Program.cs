// The start: does Unity's part for the game (builds the scenes, runs frames, delivers taps) and nothing more.
// dotnet run --project example -- [--prefs FILE] [--debug] [--screen WxH] [SCRIPT]
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string script = null;
		bool bDebug = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--prefs":
					Host.PrefsFile = args[++i];
					break;
				case "--debug":
					bDebug = true;
					break;
				case "--screen":
					string[] size = args[++i].Split('x');
					Screen.width = int.Parse(size[0]);
					Screen.height = int.Parse(size[1]);
					break;
				default:
					script = args[i];
					break;
			}
		}

		Host.Log = Console.Out;
		Scenes.Register(bDebug);
		Host.LoadScene("Load");

		Shell shell = new Shell(Console.Out);
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!shell.Run(line))
			{
				return 0;
			}
		}
		shell.Run("quit");
		return 0;
	}
}
