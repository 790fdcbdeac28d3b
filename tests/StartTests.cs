using System.IO;
using Xunit;

// The start: GSYS resumes a save and its main menu opens each menu and comes back.
public partial class gameSystem {
	public class StartTests {
		static void Frame(GSYS g, long keys = 0, int tx = -1, int ty = -1) {
			g.Keys = keys; g.TouchDown = tx >= 0; g.TouchX = tx; g.TouchY = ty;
			g.Update();
		}

		[Fact]
		public void ResumesAndMainMenuOpensEachMenu() {
			string dir = Path.Combine(Path.GetTempPath(), "frame_start_" + System.Guid.NewGuid().ToString("N"));
			var g1 = new GSYS { SaveFolder = dir };
			g1.Start();
			var a1 = g1.app;
			// A new game's slots are empty.
			Assert.Equal((-1, "装備なし"), (g1.gs.GetEquipIndex(a1, 0, 0), g1.gs.GetEquipName(a1, 3)[3]));
			a1.sys_save[5] = 3; a1.scr_hensu[300] = 77; a1.scr_flg[7] = 2; a1.kakin_hensu[0] = 9;
			g1.gs.data_idx_save(a1, a1.sys_save, 0, 0, a1.sys_save.Length);
			g1.gs.data_idx_save_short(a1, a1.scr_hensu, 1, 0, a1.scr_hensu.Length);
			g1.gs.data_idx_save(a1, a1.scr_flg, 2, 0, a1.scr_flg.Length);
			g1.gs.data_idx_save_short(a1, a1.kakin_hensu, 6, 0, a1.kakin_hensu.Length);

			var g = new GSYS { SaveFolder = dir };
			g.Start();
			var app = g.app;
			Assert.Equal(3, app.sys_save[5]); Assert.Equal(77, app.scr_hensu[300]);
			Assert.Equal(2, app.scr_flg[7]); Assert.Equal(9, app.kakin_hensu[0]);
			Assert.Equal(new short[] { 0, 1, 2, 3 }, app.scr_hensu[269..273]);
			Frame(g);
			Assert.Equal(32 | 1, g.LayerRet);
			Assert.True(g.gs.renderer.HasText("メニュー") && g.gs.renderer.HasText("転職"));
			string[] titles = { "転職", "装備", null, "クエスト", "実績" };
			for (int i = 0; i < 5; i++) {
				// A touch on place i opens its menu, drawn over the main menu's background.
				Frame(g, 0, 24 + i % 3 * 200 + 96, 304 + i / 3 * 124 + 54);
				Assert.NotEqual(0, app.mnuFlg & 1);
				Frame(g);
				Assert.Equal(16, g.LayerRet & (16 | 32));
				if (titles[i] != null) Assert.Equal(titles[i], app.menu_title);
				for (int n = 0; n < 4 && (app.mnuFlg & 1) != 0; n++) { Frame(g, _KEY_DIR_SOFT1); Frame(g); }
				Assert.Equal(0, app.mnuFlg & 1);
				Assert.Equal(i, app.selMnu);
				Assert.Equal(32 | 1, g.LayerRet);
				Assert.True(g.gs.renderer.HasText("実績"));
			}
			// A place without an entry opens nothing; back closes the main menu.
			Frame(g, 0, 24 + 96, 304 + 3 * 124 + 54);
			Assert.Equal(0, app.mnuFlg & 1);
			Frame(g, _KEY_DIR_SOFT1);
			Assert.Equal(0, app.mnuFlg & 2);
			Assert.Equal(1, g.LayerRet);
			Directory.Delete(dir, true);
		}
	}
}
