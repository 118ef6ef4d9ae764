// The start: a console host playing Unity's part. It builds the scenes, runs the frames at a fixed step and reads
// commands from standard input, one a line (see README.md).
using System;
using System.IO;

namespace KittySwipeHost
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			var options = new Options ();
			for (int i = 0; i < args.Length; i++) {
				switch (args[i]) {
				case "--scene": options.Scene = args[++i]; break;
				case "--data": options.Data = args[++i]; break;
				case "--philippines": options.Philippines = true; break;
				case "--online": options.Online = true; break;
				case "--carrier": options.Carrier = args[++i]; break;
				default: Console.Error.WriteLine ("unknown option " + args[i]); return 2;
				}
			}
			using (var game = new Game (options)) {
				game.Start ();
				string line;
				while (!game.Quit && (line = Console.ReadLine ()) != null) {
					line = line.Trim ();
					if (line.Length == 0 || line.StartsWith ("#")) continue;
					Console.WriteLine ("> " + line);
					try { game.Command (line); } catch (Exception ex) { Console.WriteLine ("! " + ex.Message); }
				}
			}
			return 0;
		}
	}
}
