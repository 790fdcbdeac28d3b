// Helpers the tests share: a new game state and one frame of keys.
public partial class gameSystem {
	internal static class TestUtil {
		// Presses `keys` for one frame: held, pressed and repeating alike.
		public static void Press(GameLib app, long keys) { app.joy = keys; app.joyTrg = keys; app.joyCnt = keys; }
	}
}
