// Starts the game as a phone would and reads typed commands, one a line (see README).
using System;

namespace Player {

	public static class Program {
		public static int Main(string[] args) {
			string dataDir = args.Length > 0 ? args[0] : "PlayerData";
			using (KotodamaPlayer player = new KotodamaPlayer(dataDir, args.Length > 1 ? args[1] : null)) {
				player.Start();
				Console.WriteLine("scene: " + player.Scene);
				while (!UnityEngine.PlayerLoop.quitRequested) {
					Console.Write("> ");
					string line = Console.ReadLine();
					if (line == null) break;
					string output = player.Execute(line);
					if (output.Length > 0) Console.WriteLine(output);
				}
			}
			return 0;
		}
	}
}
