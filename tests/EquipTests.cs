using System.IO;
using Xunit;

public partial class gameSystem {
	public class EquipTests {
		static void Frame(gameSystem gs, GameLib app, long keys) { TestUtil.Press(app, keys); gs.menu_exec(app, 0); }
		static void Draw(gameSystem gs, GameLib app) { gs.renderer.Clear(); gs.menu_exec(app, 1); }

		static (gameSystem, GameLib) Party() {
			var gs = new gameSystem();
			var app = new GameLib();
			app.player_max = 2;
			app.scr_hensu[269] = 0;
			app.scr_hensu[270] = 1;
			app.sys_save[KEY_DIR_17] = 1;
			return (gs, app);
		}

		[Fact]
		public void Equip_slots_characters_list_unlock_skill_and_back() {
			var (gs, app) = Party();
			string dir = Path.Combine(Path.GetTempPath(), "equip" + System.Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			gs.storage.Folder = dir;
			gs.SetSkill(app, 2, 0);
			app.scr_hensu[5300] = 1;	// one 力の指輪 held (accessory band 300..399)
			gs.menu_skill_soubi_init(app);
			Assert.Equal("装備", app.menu_title);
			Draw(gs, app);
			Assert.True(gs.renderer.HasText("スロット１") && gs.renderer.HasText("ミア"));

			// Down over slots 3..8, past 8 into the tabs, right to the second character, up back to slot 8.
			for (int s = 4; s <= 8; s++) { Frame(gs, app, 8); Assert.Equal(s, app.selEqu); }
			Frame(gs, app, 8);
			Assert.Equal((3, 0), (app.selEqu, app.selOptSta));
			Frame(gs, app, 64);
			Assert.Equal(1, app.show_chr);
			Frame(gs, app, 1);
			Assert.Equal((8, 1), (app.selEqu, app.selOptSta));
			Frame(gs, app, 1L << 24);	// tab of the first character
			Assert.Equal(0, app.show_chr);

			// Slot 3 (touch 14 twice) opens the list; select equips the first candidate.
			Frame(gs, app, 1L << 14);
			Frame(gs, app, 1L << 14);
			Assert.Equal(1, app.selUse);
			Draw(gs, app);
			Assert.True(gs.renderer.HasText("装備を外します"));
			Assert.Equal((2, 9999, 300), (app.have_item_list_max, (int)app.have_item_list[0], (int)app.have_item_list[1]));
			Frame(gs, app, 8);
			Frame(gs, app, _KEY_DIR_SELECT);
			Assert.Equal((0, 300), (app.selUse, (int)app.scr_hensu[gs.soubi_idx_tbl[3]]));
			Draw(gs, app);
			Assert.True(gs.renderer.HasText("力の指輪"));

			// Locked slot 8: too few points, then 150 points unlock it for 100.
			Assert.Equal(2, app.shop_item_list[5]);
			Frame(gs, app, 1L << 19);
			Frame(gs, app, 1L << 19);
			Assert.Equal("所持しているＡＮＰが足りません！", app.dialog_msg);
			app.dialogFlg = 0;
			gs.sint_add(app, app.kakin_hensu, 0, 150);
			Frame(gs, app, 1L << 19);
			Assert.Equal((1, 1 << 17), (app.selAsk, app.mnuFlg & 0xa0000));
			Draw(gs, app);
			Assert.True(gs.renderer.HasText("解放しますか"));
			Frame(gs, app, 1L << 23);	// moves to "yes"
			Frame(gs, app, 1L << 23);	// and confirms it
			Assert.Equal((2, 50, 1, 0), (app.selAsk, gs.sint_get(app, app.kakin_hensu, 0), (int)app.sys_save[143], (int)app.shop_item_list[5]));
			Assert.True(File.Exists(Path.Combine(dir, "block0.dat")) && File.Exists(Path.Combine(dir, "block6.dat")));
			var sys = new sbyte[256]; var kakin = new short[8];
			gs.data_idx_load(app, sys, 0); gs.data_idx_load_short(app, kakin, 6);
			Assert.Equal((1, 50), ((int)sys[143], gs.sint_get(app, kakin, 0)));
			Frame(gs, app, _KEY_DIR_9);
			Assert.Equal((0, 0), (app.mnuFlg & 0xa0000, app.selAsk));

			// The skill button opens the skill list; back returns, back again leaves.
			Frame(gs, app, _KEY_DIR_15);
			Assert.Equal(("スキル", 1), (app.menu_title, app.skill_equ_flg));
			Draw(gs, app);
			Assert.True(gs.renderer.HasText(gs.GetSkillName(2)));
			Frame(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal(("装備", 0), (app.menu_title, app.skill_equ_flg));
			Frame(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal(("メニュー", 0, 0, 0), (app.menu_title, app.show_chr_sel, app.sub_cock_draw_cancel_flg, gs.menu_stack.Count));
			Directory.Delete(dir, true);
		}

		// A model set up at init is released on a switch away, and built anew on the way back.
		[Fact]
		public void Switching_back_rebuilds_a_model_set_up_at_init() {
			var (gs, app) = Party();
			gs.menu_skill_soubi_init(app);
			app.btl_model_load_flg = 1;
			app.selOptSta = 0;
			Frame(gs, app, 64);
			Frame(gs, app, 128);
			for (int i = 0; i < 5; i++) Frame(gs, app, 0);
			Assert.StartsWith("img_get 0 ", gs.models.Requests[^1]);
		}

		// Back closes the unlock dialog, then the item list, then leaves, releasing the shown character's model the
		// way it was built (set up at init: g3d_del_req; else the preview's soubi_chr_img_del).
		[Theory]
		[InlineData(2, "del ")]
		[InlineData(0, "img_del 1")]
		public void Back_unwinds_dialog_then_list_then_leaves(int loaded, string release) {
			var (gs, app) = Party();
			gs.menu_skill_soubi_init(app);
			app.show_chr = 1;
			app.btl_model_load_flg = loaded;
			app.selUse = 1;
			app.selAsk = 1;
			app.mnuFlg |= 1 << 17;
			Frame(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal((0, 1, 1), (app.mnuFlg & 0xa0000, app.selUse, gs.menu_stack.Count));
			Frame(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal((0, 1), (app.selUse, gs.menu_stack.Count));
			Frame(gs, app, _KEY_DIR_SOFT1);
			Assert.Equal((0, 0, "メニュー"), (gs.menu_stack.Count, app.btl_model_load_flg, app.menu_title));
			Assert.Equal(release, gs.models.Requests[^1]);
		}
	}
}
