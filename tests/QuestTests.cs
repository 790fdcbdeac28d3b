using Xunit;

public partial class gameSystem {
	public class QuestTests {
		// One frame as the start runs it: input, the top menu's ctrl, then its draw.
		static void Frame(gameSystem gs, GameLib app, long held = 0, bool touch = false, int x = 0, int y = 0) {
			gs.key_input_set(app, held, touch, x, y);
			gs.menu_exec(app, 0);
			gs.renderer.Clear();
			gs.menu_exec(app, 1);
		}

		// A key or touch for one frame, then frames until the page slide is over.
		static void Tap(gameSystem gs, GameLib app, long held, bool touch = false, int x = 0, int y = 0) {
			Frame(gs, app, held, touch, x, y);
			for (int i = 0; i < 10; i++) Frame(gs, app);
		}

		static (gameSystem, GameLib) NewGame() {
			var gs = new gameSystem(); var app = new GameLib();
			gs.gameLibWork = app;
			return (gs, app);
		}

		[Fact]
		public void Quest_menu_lists_pages_and_jumps_to_the_quest_in_progress() {
			var (gs, app) = NewGame();
			gs.menu_memo_init(app);
			Tap(gs, app, _KEY_DIR_SELECT);
			Assert.Equal("メインクエスト", app.menu_title);
			Assert.True(gs.renderer.HasText("受注しているクエストがありません。"));
			Tap(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal("クエスト", app.menu_title);

			var f = app.scr_flg;
			f[400] = f[401] = f[402] = 1;
			f[403] = 1; f[404] = 2; f[405] = 3;
			app.scr_hensu[3470] = 3; f[1800] = 2;
			// Main: placed on the newest quest.
			Tap(gs, app, _KEY_DIR_SELECT);
			Assert.Equal(new short[] { 0, 1, 2 }, app.have_item_list[..app.have_item_list_max]);
			Assert.Equal(2, app.itemIdx);
			Assert.True(gs.renderer.HasText("王都へ"));
			Tap(gs, app, 128);
			Tap(gs, app, 128);
			Assert.Equal(0, app.itemIdx);
			Assert.True(gs.renderer.HasText("レイは村を出て"));
			// The jump button (bottom right) goes to the quest in progress.
			Tap(gs, app, 0, true, 600, 800);
			Assert.Equal(2, app.itemIdx);
			// A flick to the left past the last page wraps to the first, then turns to the next page.
			for (int want = 0; want < 2; want++) {
				Frame(gs, app, 0, true, 400, 400); Frame(gs, app, 0, true, 100, 400); Tap(gs, app, 0);
				Assert.Equal(want, app.itemIdx);
			}
			Tap(gs, app, _KEY_DIR_SOFT1);

			// Sub (the right button): the active quest with its kills left, then solved and re-acceptable ones.
			Tap(gs, app, 0, true, 400, 600);
			Assert.Equal("サブクエスト", app.menu_title);
			Assert.Equal(1, app.genCnt);
			Assert.Equal(0, app.itemIdx);
			Assert.True(gs.renderer.HasText("スライム退治") && gs.renderer.HasText("村長") && gs.renderer.HasText("残り討伐数：7"));
			Tap(gs, app, 64);
			Assert.True(gs.renderer.HasText("解決済み"));
			Tap(gs, app, 64);
			Assert.True(gs.renderer.HasText("再受付可能") && gs.renderer.HasText("残り討伐数：3"));
			Tap(gs, app, 0, true, 600, 800);
			Assert.Equal(0, app.itemIdx);
			Tap(gs, app, _KEY_DIR_SOFT1);
			Tap(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal(0, app.mnuFlg & 1);

			Assert.Equal(1, gs.get_quest_type(app, 4));
			Assert.Equal(0, gs.get_quest_type(app, 1));
		}

		// The title keeps its colour after a frame that ends on a highlight. A right drag on the first page moves
		// no page in (none lies before it); its release wraps to the last.
		[Fact]
		public void Title_colour_and_a_right_drag_on_the_first_page() {
			var (gs, app) = NewGame();
			app.scr_flg[400] = app.scr_flg[401] = app.scr_flg[402] = 1;
			app.sys_save[KEY_DIR_17] = 1;
			gs.menu_memo_init(app);
			Tap(gs, app, 64);				// サブ, drawn last, in yellow
			Assert.Equal(0xffffff, gs.renderer.Prims.Find(p => p.Text == "クエスト").Color);
			Tap(gs, app, 128);
			Tap(gs, app, _KEY_DIR_SELECT);
			Tap(gs, app, 128); Tap(gs, app, 128);
			Assert.Equal(0, app.itemIdxSta);
			Frame(gs, app, 0, true, 250, 500); Frame(gs, app, 0, true, 400, 500);
			Assert.Equal(0, app.menu_pos_add_x);
			Assert.True(gs.renderer.HasText("レイは村を出て"));
			Tap(gs, app, 0);
			Assert.Equal((2, 2), (app.itemIdxSta, app.itemIdx));
		}

		[Fact]
		public void Records_show_pages_of_eleven_and_the_treasure_count() {
			var (gs, app) = NewGame();
			app.scr_hensu[3450] = 4;
			gs.menu_rireki_init(app);
			Frame(gs, app);
			Assert.Equal(2, app.selUse);
			// All maps' boxes (15) less the 5 of the area whose cell is still 0.
			Assert.Equal(10, app.genCnt);
			Assert.True(gs.renderer.HasText("転職回数") && gs.renderer.HasText("宝箱の総数") && gs.renderer.HasText("10"));
			Assert.False(gs.renderer.HasText("ガチャを引いた回数"));
			// The right arrow, then the right key wraps round to page 1.
			Tap(gs, app, 0, true, 560, 600);
			Assert.Equal(1, app.selGrp);
			Assert.True(gs.renderer.HasText("ガチャを引いた回数"));
			Assert.False(gs.renderer.HasText("転職回数"));
			Tap(gs, app, 64);
			Assert.Equal(0, app.selGrp);
			Tap(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal("メニュー", app.menu_title);
			Assert.Equal(0, app.mnuFlg & 1);
		}
	}
}
