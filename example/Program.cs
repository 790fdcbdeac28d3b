// Plays Unity's part: a save folder, then one Update per line of a key file; prints the marked frames.
using System;
using System.IO;

class Program {
	static int Main(string[] args) {
		if (args.Length < 2) {
			Console.Error.WriteLine("usage: dotnet run --project example -- <save folder> <key file>");
			return 1;
		}
		// Set before Start, since Start is where gsys_start loads the saved blocks.
		Storage.DefaultFolder = args[0];
		var sys = new GSYS();
		sys.Start();
		int frame = 0;
		foreach (string raw in File.ReadAllLines(args[1])) {
			string[] w = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			bool print = false;
			// Input is rebuilt from scratch for each line, so a key held over several frames must
			// appear on each of those lines.
			sys.Keys = 0;
			sys.TouchDown = false;
			for (int i = 0; i < w.Length; i++) {
				switch (w[i]) {
					case "up": sys.Keys |= 1; break;
					case "down": sys.Keys |= 8; break;
					case "right": sys.Keys |= 64; break;
					case "left": sys.Keys |= 128; break;
					case "select": sys.Keys |= gameSystem._KEY_DIR_SELECT; break;
					case "back": sys.Keys |= gameSystem._KEY_DIR_SOFT1; break;
					case "print": print = true; break;
					case "touch":
						sys.TouchDown = true;
						// touch takes the next two words as X and Y; a missing or non-numeric word
						// throws.
						sys.TouchX = int.Parse(w[++i]);
						sys.TouchY = int.Parse(w[++i]);
						break;
					default: Console.Error.WriteLine($"unknown key '{w[i]}'"); return 1;
				}
			}
			sys.Update();
			if (print) {
				// Printed after Update, which clears the renderer first, so only this frame's
				// prims show.
				Console.WriteLine($"== frame {frame} ({raw.Trim()}): layers {sys.LayerRet}");
				foreach (Prim p in sys.gs.renderer.Prims) Console.WriteLine(p);
			}
			frame++;
		}
		return 0;
	}
}
