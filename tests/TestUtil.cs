// Helpers the tests share: one frame of keys, and lines clear of the buttons.
using System.Linq;
using Xunit;

public partial class gameSystem {
	internal static class TestUtil {
		// Presses `keys` for one frame: held, pressed and repeating alike.
		public static void Press(GameLib app, long keys) { app.joy = keys; app.joyTrg = keys; app.joyCnt = keys; }
		// Asserts that no button (a window of type 16) lies across the text lines that start with each of `lines`.
		public static void Readable(gameSystem gs, params string[] lines) {
			foreach (string s in lines) {
				var t = gs.renderer.Prims.First(p => p.Kind == "text" && p.Text.StartsWith(s));
				Assert.DoesNotContain(gs.renderer.Prims, b => b.Kind == "window" && (b.Flags & 16) != 0 && b.Y < t.Y + t.Size && t.Y < b.Y + b.H);
			}
		}
	}
}
