/*
 * The start: plays Unity's part for the game on this machine. It starts at the Title scene, as a
 * phone does, and reads one command a line from standard input (see README). The screen goes to
 * standard output; the game's log goes to standard error.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".trapgame");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else
				{
					Console.Error.WriteLine("usage: Host [--data DIR]");
					return 2;
				}
			}
			Session session = new Session(data);
			session.Frame();
			string line;
			while (!session.Quit && (line = Console.ReadLine()) != null)
			{
				string error = Run(session, line.Trim(), Console.Out);
				if (error != null) Console.WriteLine(error);
			}
			return 0;
		}

		// Runs one command; returns a message when the command can't be run.
		public static string Run(Session session, string line, TextWriter output)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return null;
			try
			{
				switch (w[0])
				{
					case "wait":
						session.Wait(Number(w[1]));
						return null;
					case "tap":
					case "down":
					case "up":
						GameObject target = Session.Find(w[1]);
						if (target == null) return "no active object at " + w[1];
						if (w[0] == "tap") session.Tap(target);
						else if (w[0] == "down") session.Down(target);
						else session.Up(target);
						return null;
					case "drag":
						session.Drag(Number(w[1]), Number(w[2]), w.Length > 3 ? Number(w[3]) : 0.3f);
						return null;
					case "back":
						session.Back();
						return null;
					case "pause":
						session.Pause();
						return null;
					case "resume":
						session.Resume();
						return null;
					case "show":
						output.Write(session.Show());
						return null;
					case "quit":
						Application.Quit();
						return null;
					default:
						return "unknown command: " + w[0] + " (wait S, tap PATH, down PATH, up PATH, drag DX DY [S], back, pause, resume, show, quit)";
				}
			}
			catch (IndexOutOfRangeException)
			{
				return "missing argument: " + line;
			}
			catch (FormatException)
			{
				return "not a number: " + line;
			}
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}
