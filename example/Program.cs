// The host's part: starts the game on the engine stand-in's player (stubs/Engine) at the first
// scene, Title, and feeds it one command a line from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityStub;

class Program
{
	static void Main(string[] args)
	{
		// The data folder is the first argument, or playerdata under the working directory;
		// CreateDirectory leaves an existing folder and its saved data in place.
		string dataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "playerdata");
		Directory.CreateDirectory(dataPath);
		Player player = new Player(dataPath);
		player.LoadScene("Title");
		// One frame runs before any input is read, so the Title scene is set up and drawn before
		// the first command.
		player.Frame();
		string line;
		while (!player.HasQuit && (line = Console.ReadLine()) != null)
		{
			// A split count of 2 keeps everything after the first space as the argument, so touch
			// and click names may contain spaces.
			string[] parts = line.Trim().Split(' ', 2);
			string arg = parts.Length > 1 ? parts[1].Trim() : string.Empty;
			switch (parts[0])
			{
				case "tap":
					player.Tap();
					break;
				case "touch":
					if (!player.Touch(arg))
					{
						Console.WriteLine("no touchable object " + arg);
					}
					break;
				case "click":
					if (!player.Click(arg))
					{
						Console.WriteLine("no active button " + arg);
					}
					break;
				case "wait":
					// The invariant culture makes a dot the decimal mark on every locale; text
					// that is not a number throws and ends the run.
					player.Wait(float.Parse(arg, CultureInfo.InvariantCulture));
					break;
				case "back":
					player.Back();
					break;
				case "pause":
					player.Pause();
					break;
				case "resume":
					player.Resume();
					break;
				case "show":
					Console.Write(player.Screen());
					break;
				case "quit":
					player.Quit();
					break;
				case "":
					break;
				default:
					Console.WriteLine("unknown command: " + parts[0]);
					break;
			}
		}
		if (!player.HasQuit)
		{
			player.Quit();
		}
	}
}
