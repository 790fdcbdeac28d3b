using System.Linq;
using Xunit;

// cock_wrt's layers, one group of layers per test.
public partial class gameSystem {
	public class FrameTests {
		static (gameSystem, GameLib) Party() {
			var gs = new gameSystem();
			var app = new GameLib { player_max = 4, btl_ply_max = 4 };
			for (int i = 0; i < 4; i++) app.scr_hensu[269 + i] = (short)i;
			return (gs, app);
		}
		static Prim Num(gameSystem gs, string n) => gs.renderer.Prims.FirstOrDefault(p => p.Kind == "number" && p.Text == n);

		[Fact]
		public void BattleAndStateLayers() {
			var (gs, app) = Party();
			// Battle bar: a row per member, low HP red; with 16 the message window (8) is hidden yet reported.
			app.gamPha = KEY_DIR_20;
			app.btl_chr_hp[1] = 3; app.btl_chr_hp_max[1] = 100; app.btl_chr_hp[0] = 80; app.btl_chr_hp_max[0] = 100;
			app.draw_stat_str_chg_tim = 2;
			int ret = gs.cock_wrt(app, 2 | 16 | 8);
			Assert.Equal(2 | 16 | 8, ret);
			Assert.Equal(0xff432e, Num(gs, "3").Color);
			Assert.Equal(538 + 32, Num(gs, "3").Y);
			Assert.Equal(1, app.draw_stat_str_chg_tim);
			Assert.True(gs.renderer.HasText(gs.get_chr_name(app, 3)));
			// Skill or item menu of the acting member.
			app.item_use_mode = 1; app.have_item_list_max = 2; app.have_item_list[0] = 1; app.have_item_list[1] = 2;
			gs.renderer.Clear();
			Assert.Equal(4, gs.cock_wrt(app, 4));
			Assert.True(gs.renderer.HasText(gs.item_nam_tbl[2]) && gs.renderer.HasText(gs.item_nam_tbl[1]));
			// Result screen.
			app.btl_ply_max = 0;
			gs.renderer.Clear();
			Assert.Equal(2048, gs.cock_wrt(app, 2048));
			Assert.True(gs.renderer.HasText("戦いに勝利しました！"));
			// Tint at 50 % then a black cover, then the minimap on a field phase; none with a menu open.
			app.gamPha = KEY_DIR_26;
			app.scr_flg[KEY_DIR_MAX] = 1; app.scr_flg[USER_KEY_BUTTON_MAX] = 50; app.scr_hensu[262] = 0x20;
			app.scr_flg[59] = 2;
			gs.renderer.Clear();
			gs.cock_wrt(app, 1);
			var rects = gs.renderer.Prims.Where(p => p.Kind == "rect").ToList();
			Assert.Equal(2, rects.Count);
			Assert.Equal(0x7f000020, rects[0].Color);
			Assert.Equal(unchecked((int)0xff000000), rects[1].Color);
			Assert.Contains(gs.renderer.Prims, p => p.Kind == "window" && p.X == 472 && p.W == 160);
			app.mnuFlg = 2;
			gs.renderer.Clear();
			gs.cock_wrt(app, 1);
			Assert.Empty(gs.renderer.Prims);
			// Name entry hides the script message and its window.
			app.scr_msg_line[0] = "x"; app.scr_msg_pos = 1;
			gs.renderer.Clear();
			Assert.Equal(65536 | 1024, gs.cock_wrt(app, 65536 | 1024 | 8));
			Assert.True(gs.renderer.HasText("名前を入力してください") && gs.renderer.HasText(gs.get_chr_name(app, 0)));
			Assert.False(gs.renderer.HasText("x"));
		}

		[Fact]
		public void ItemAndSkillUseDialogs() {
			var (gs, app) = Party();
			app.item_use_mode = 1; app.use_item_num = 5; app.use_item_wait_cnt = 3;
			Assert.Equal(268443776, gs.cock_wrt(app, 128));
			Assert.True(gs.renderer.HasText(gs.item_nam_tbl[5] + "を使い切りました"));
			// Max-use question: the kind in item_dat_tbl column 2 picks the question.
			app.use_item_wait_cnt = 0; app.item_use_mode = 2; app.use_item_num = 21;
			gs.renderer.Clear(); gs.cock_wrt(app, 128);
			Assert.True(gs.renderer.HasText("まとめて使いますか？"));
			app.use_item_num = 5;
			gs.renderer.Clear(); gs.cock_wrt(app, 128);
			Assert.True(gs.renderer.HasText("全員に使いますか？"));
			// Reply gauge: stored 95 + 10 shows 100, and the character's reply lines.
			app.item_use_mode = 0; app.genFlg = 2; app.genCnt = 10; app.selOptSta = 1; app.scr_hensu[KEY_DIR_25 + 1] = 95;
			gs.renderer.Clear(); gs.cock_wrt(app, 268435456);
			Assert.True(gs.renderer.HasText(gs.pre_response_tbl[1][2]) && gs.renderer.HasText(gs.pre_response_tbl[1][3]));
			Assert.True(gs.renderer.HasText(gs.get_chr_name(app, 2)));
			Assert.Contains(gs.renderer.Prims, p => p.Text == "100");
			// Target list with the target's stats.
			app.genFlg = 0; app.item_use_mode = 1; app.have_item_list[0] = 3; app.selUse = 1;
			app.scr_hensu[410 + 1] = 7; app.scr_hensu[474 + 1] = 11;
			gs.renderer.Clear(); gs.cock_wrt(app, 8192);
			Assert.True(gs.renderer.HasText("誰に使いますか？") && gs.renderer.HasText(gs.item_nam_tbl[3]));
			Assert.NotNull(Num(gs, "7")); Assert.NotNull(Num(gs, "11"));
			Assert.True(gs.renderer.HasText("所持マナ数"));
			TestUtil.Readable(gs, "ＳＴＲ", "所持マナ数");
		}

		[Fact]
		public void ShopLayer() {
			var (gs, app) = Party();
			// Buy: the quantity dialog asks for one when one more is not affordable, else for a count.
			app.shop_mode = 0; app.mnuMax = 1; app.shop_item_list[0] = 5; app.shop_price_list[0] = 50; app.shop_sel_flg = 1;
			Assert.Equal(4096, gs.cock_wrt(app, 4096));
			Assert.True(gs.renderer.HasText("1つ購入しますか？"));
			Assert.Equal(1, gs.party_stat_draw_disable);
			gs.sint_add(app, app.scr_hensu, 308, 1000);
			gs.renderer.Clear(); gs.cock_wrt(app, 4096);
			Assert.True(gs.renderer.HasText("いくつ購入しますか？"));
			// Sell and exchange use their own words.
			app.shop_mode = 1;
			gs.renderer.Clear(); gs.cock_wrt(app, 4096);
			Assert.True(gs.renderer.HasText("1つ売却しますか？"));
			app.shop_mode = 4; app.shop_sel_flg = 11;
			gs.renderer.Clear(); gs.cock_wrt(app, 4096);
			Assert.True(gs.renderer.HasText("交換しますか？") && gs.renderer.HasText("合計枚数"));
			TestUtil.Readable(gs, "合計枚数");
			// Paid goods in bundles of 5: no points asks for one bundle; enough points for a count.
			app.shop_mode = 8; app.menu_csr = 1; app.shop_item_list[1] = 402; app.shop_price_list[1] = 300; app.shop_sel_flg = 1;
			gs.renderer.Clear(); gs.cock_wrt(app, 4096);
			Assert.True(gs.renderer.HasText("5個購入しますか？") && gs.renderer.HasText(gs.item_nam_tbl[402]) && gs.item_nam_tbl[402] != "");
			gs.sint_add(app, app.kakin_hensu, 0, 1000);
			gs.renderer.Clear(); gs.cock_wrt(app, 4096);
			Assert.True(gs.renderer.HasText("いくつ購入しますか？"));
			// Done notice.
			app.shop_sel_flg = KEY_DIR_7;
			gs.renderer.Clear(); gs.cock_wrt(app, 4096);
			Assert.True(gs.renderer.HasText("購入しました。"));
			// Party panel with the equipment preview: gain and loss against what each member wears.
			app.shop_mode = 0; app.shop_sel_flg = 0; app.menu_csr = 0; app.shop_item_list[0] = 101; app.scr_hensu[0x0202 + 1] = 102;
			gs.renderer.Clear(); gs.cock_wrt(app, 4096);
			Assert.True(gs.renderer.HasText(gs.get_chr_name(app, 3)) && gs.renderer.HasText("▲") && gs.renderer.HasText("▼"));
			int up = gs.GetItemParam(101, 0), down = gs.GetItemParam(102, 0) - up;
			Assert.Equal(0x66ff66, gs.renderer.Prims.First(p => p.Kind == "number" && p.Text == up.ToString() && p.X == 40).Color);
			Assert.Equal(0xff432e, gs.renderer.Prims.First(p => p.Kind == "number" && p.Text == down.ToString() && p.X == 200).Color);
		}

		[Fact]
		public void ScriptPortraitsAndBits() {
			var (gs, app) = Party();
			// Portraits: slot 1 is the speaker at full alpha, slot 0 faded; the face overlay follows.
			app.bupNum[0] = 1; app.bupNum[1] = 2; app.bupChr[1] = 1; app.face_type[1] = 3; app.bup_active_pos = 1;
			app.scr_msg_str = "こんにちは\n元気？";
			int ret = 0;
			for (int i = 0; i < 6; i++) { gs.renderer.Clear(); ret = gs.cock_wrt(app, 512 | 1024 | 8); }
			Assert.Equal(1024 | 8, ret & ~512);	// the portrait block never reports 512 (gameSystem.cs:722)
			var spr = gs.renderer.Prims.Where(p => p.Kind == "sprite" && p.Ptn >= 600).ToList();
			Assert.Equal(new[] { 651, 672, 600 }, spr.Select(p => p.Ptn));
			Assert.Equal(new[] { 100, 100, KEY_DIR_ANA_ALL }, spr.Select(p => p.Alpha));
			// The message shows one more character a frame; the window and the speaker's name plate.
			Assert.True(gs.renderer.HasText("こんにちは") && gs.renderer.HasText("元"));
			Assert.False(gs.renderer.HasText("元気"));
			Assert.True(app.draw_name_flg && gs.renderer.HasText(gs.get_chr_name(app, 1)));
			Assert.Contains(gs.renderer.Prims, p => p.Kind == "window" && p.W == 640 && p.Y == KEY_DIR_10);
			// In the text box mode the message lies inside the box.
			app.scr_tbox_msg_flg = 1;
			gs.renderer.Clear(); gs.cock_wrt(app, 1024 | 8);
			Assert.InRange(gs.renderer.Prims.First(p => p.Text == "こんにちは").Y, 360, 602 - 30);
			app.scr_tbox_msg_flg = 0;
			// Hidden window: 8 is still reported. any_str lines.
			app.msg_window_hide_flg = true; app.any_str[0] = "お知らせ";
			gs.renderer.Clear();
			Assert.Equal(8 | 32768, gs.cock_wrt(app, 8 | 32768));
			Assert.DoesNotContain(gs.renderer.Prims, p => p.Kind == "window");
			Assert.True(gs.renderer.HasText("お知らせ"));
			// The paid menu hides the window, the main menu and the script text; 1024 stays reported.
			gs.renderer.Clear();
			Assert.Equal(67108864 | 1024, gs.cock_wrt(app, 67108864 | 1024 | 32 | 8));
			Assert.False(gs.renderer.HasText("こんにちは"));
			// The main menu bit only without the menu layer; the grid only without it too.
			app.sys_save[KEY_DIR_17] = 1; app.selMnu = 3;
			gs.renderer.Clear();
			Assert.Equal(32, gs.cock_wrt(app, 32));
			Assert.True(gs.renderer.HasText("転職") && gs.renderer.HasText("実績"));
			Assert.Equal(0xffff00, gs.renderer.Prims.First(p => p.Text == "クエスト").Color);
			gs.renderer.Clear();
			Assert.Equal(16, gs.cock_wrt(app, 32 | 16));
			Assert.False(gs.renderer.HasText("転職"));
		}
	}
}
