/*
 * Tests the job and equipment rules on the two-member party that NewGame builds, with a fresh
 * gameSystem and GameLib in each test. JobChangeMenu and TouchedMemberStaysChosenAfterBack drive
 * the job-change menu one step at a time. Each TestUtil.Press is followed by menu_exec(app, 0),
 * which acts on it, and menu_exec(app, 1) draws into the renderer that the asserts read. The other
 * tests call the job, board, stat and equipment methods directly and check the cells of scr_hensu
 * they write.
 */
using Xunit;

public partial class gameSystem {
	public class JobTests {
		// Party: chr 0 in slot 0, chr 1 in slot 1.
		static (gameSystem, GameLib) NewGame() {
			var gs = new gameSystem();
			var app = new GameLib();
			app.scr_hensu[269] = 0; app.scr_hensu[270] = 1; app.player_max = 2;
			return (gs, app);
		}

		[Fact]
		public void JobChangeMenu() {
			var (gs, app) = NewGame();
			app.scr_hensu[3390 + 1] = 0b1011;		// chr 1 may be job 0, 1 or 3; holds job 0
			app.scr_hensu[738 + 1] = 4;
			app.scr_hensu[3400 + 12 + 1] = 6;		// job 1 at level 6: its second name
			gs.menu_job_init(app);

			TestUtil.Press(app, 1L << 15);			// touch party row 1
			gs.menu_exec(app, 0);
			Assert.Equal("ミアの転職", app.menu_title);
			// The three set bits of 0b1011 give three entries, and shop_item_list holds the job
			// numbers 0, 1 and 3 in bit order.
			Assert.Equal(3, app.mnuMax);
			Assert.Equal(new short[] { 0, 1, 3 }, app.shop_item_list[..3]);
			gs.menu_exec(app, 1);
			Assert.True(gs.renderer.HasText("剣で戦う前衛の職業") && gs.renderer.HasText("見習い盗賊"));
			Assert.Contains("108", gs.renderer.Texts);	// job 0's HP at level 4: 60 + 12 * 4

			TestUtil.Press(app, _KEY_DIR_SELECT);		// the job held
			gs.menu_exec(app, 0);
			// Choosing the job already held (cell 3394 + 1 is still 0) gives a dialog in place of
			// the confirm, so selEqu stays 0.
			Assert.Equal(0, app.selEqu);
			Assert.Equal("現在の職業と同じです", app.dialog_msg);
			TestUtil.Press(app, _KEY_DIR_SELECT);
			gs.dialog_ctrl(app);
			Assert.Equal(0, app.dialogFlg);

			TestUtil.Press(app, 8);
			gs.menu_exec(app, 0);
			// Key bit 8 moves the cursor from job 0 to the next entry, job 1.
			Assert.Equal(1, app.itemIdx);
			gs.renderer.Clear();
			gs.menu_exec(app, 1);
			Assert.True(gs.renderer.HasText("攻撃魔法を使う職業"));
			Assert.Contains("72", gs.renderer.Texts);	// job 1's HP: 40 + 8 * 4
			Assert.Equal(0, app.scr_hensu[3394 + 1]);	// the preview put the job back

			TestUtil.Press(app, _KEY_DIR_SELECT);
			gs.menu_exec(app, 0);
			Assert.Equal(1, app.selEqu);
			gs.menu_exec(app, 1);
			Assert.True(gs.renderer.HasText("魔法使いに転職しますか？"));
			TestUtil.Press(app, _KEY_DIR_SOFT1);		// back unwinds the confirm
			gs.menu_exec(app, 0);
			// Back leaves the confirm (selEqu 0) but keeps the job list open (selSys 1).
			Assert.Equal((0, 1), (app.selEqu, app.selSys));

			TestUtil.Press(app, _KEY_DIR_SELECT);
			gs.menu_exec(app, 0);
			TestUtil.Press(app, _KEY_DIR_SELECT);		// "yes"
			gs.menu_exec(app, 0);
			// "Yes" stores job 1, sets cell 3450 to 1, and rewrites stat 418 + 1 for level 4: 30 +
			// 6 * 4 = 54.
			Assert.Equal(1, app.scr_hensu[3394 + 1]);
			Assert.Equal(1, app.scr_hensu[3450]);
			Assert.Equal(30 + 6 * 4, app.scr_hensu[418 + 1]);
			gs.renderer.Clear();
			gs.menu_exec(app, 1);
			Assert.True(gs.renderer.HasText("魔法使いに転職しました"));
			TestUtil.Press(app, _KEY_DIR_SELECT);
			gs.menu_exec(app, 0);
			Assert.Equal(0, app.selEqu);

			TestUtil.Press(app, _KEY_DIR_SOFT1);		// back: the list, then the menu
			gs.menu_exec(app, 0);
			Assert.Equal((0, "転職"), (app.selSys, app.menu_title));
			gs.menu_exec(app, 0);
			Assert.Equal("メニュー", app.menu_title);
			// The second back pops the menu off the stack, clearing mnuFlg.
			Assert.Equal(0, app.mnuFlg);
		}

		// The member touched stays chosen after back.
		[Fact]
		public void TouchedMemberStaysChosenAfterBack() {
			var (gs, app) = NewGame();
			gs.menu_job_init(app);
			TestUtil.Press(app, 1L << 15);			// touch ミア
			gs.menu_exec(app, 0);
			TestUtil.Press(app, _KEY_DIR_SOFT1);
			gs.menu_exec(app, 0);
			// A frame with no key held separates the back from the following select.
			TestUtil.Press(app, 0);
			gs.menu_exec(app, 0);
			TestUtil.Press(app, _KEY_DIR_SELECT);
			gs.menu_exec(app, 0);
			Assert.Equal("ミアの転職", app.menu_title);
		}

		[Fact]
		public void JobRules() {
			var (gs, app) = NewGame();
			// Slot 0 now holds chr 1, and btl_ply_max 1 makes it the only battler.
			app.scr_hensu[269] = 1; app.btl_ply_max = 1;
			app.scr_hensu[3400 + 12 + 2] = 7;		// chr 1, head 2 at level 7 (band 1)
			// Only passive 6 is on while head 2 is merely levelled to 7.
			Assert.Equal(new[] { 1, 0, 0 }, new[] { gs.job_passive_chk(app, 0, 6), gs.job_passive_chk(app, 0, 7), gs.job_passive_chk(app, 0, 8) });
			app.scr_hensu[3394 + 1] = 2;			// holding head 2 opens band 1 below level 8
			Assert.Equal(1, gs.job_passive_chk(app, 0, 7));
			// Passives 6 and 7 give 15 and 20, and passive 8 gives 0.
			Assert.Equal(new[] { 15, 20, 0 }, new[] { gs.job_passive_num(app, 0, 6), gs.job_passive_num(app, 0, 7), gs.job_passive_num(app, 0, 8) });
			app.scr_hensu[270] = -1;
			Assert.Equal(0, gs.job_passive_num(app, 1, 6));	// an empty slot past the battlers

			// Board 99 grants nothing and leaves flag 1712 at 0.
			gs.spe_job_get(app, 99);
			Assert.Equal(0, app.scr_flg[1712]);
			gs.spe_job_get(app, 30);
			// Each of the four characters gets bit 11 of its job mask and level 5 in job 11, with
			// 12 level cells per character (c = 2 reads 3400 + 24 + 11).
			for (int c = 0; c < 4; c++) {
				Assert.NotEqual(0, app.scr_hensu[3390 + c] & (1 << 11));
				Assert.Equal(5, app.scr_hensu[3400 + 12 * c + 11]);
			}
			app.scr_hensu[3400 + 11] = 9;
			gs.spe_job_get(app, 30);			// once per board set
			Assert.Equal(9, app.scr_hensu[3400 + 11]);
			// The notice value is returned once as 2 and then reads 0 until another board grants a
			// job.
			Assert.Equal(2, gs.chk_spe_job_get_disp(app));
			Assert.Equal(0, gs.chk_spe_job_get_disp(app));
			gs.spe_job_get(app, 21);
			Assert.Equal(1, gs.chk_spe_job_get_disp(app));
			Assert.Equal((1, 1, 0), (gs.spe_board_chk(app, 20), gs.spe_board_chk(app, 30), gs.spe_board_chk(app, 99)));
		}

		[Fact]
		public void JobChangeRewritesBaseStats() {
			var (gs, app) = NewGame();
			app.scr_hensu[738] = 10;
			app.scr_hensu[562] = 7;				// a bonus stays
			gs.sint_add2(app, app.scr_hensu, 394, 1115, 999); app.scr_hensu[410] = 500;
			// Chr 0 is at level 10 (cell 738) when it changes to job 4.
			gs.ply_job_chg(app, 0, 4, 0);
			Assert.Equal(4, app.scr_hensu[3394]);
			// Each stat is its job base plus a per-level gain; at level 10 the gains are 1, 2, 4,
			// 1 and 1.
			Assert.Equal(new short[] { 8 + 10, 11 + 20, 14 + 40, 4 + 10, 5 + 10 },
				new[] { app.scr_hensu[418], app.scr_hensu[474], app.scr_hensu[490], app.scr_hensu[498], app.scr_hensu[506] });
			// Max HP is 70 + 14 * 10 = 210, split over cells 402 and 1123.
			Assert.Equal(70 + 140, gs.sint_get2(app, app.scr_hensu, 402, 1123));
			Assert.Equal(7, app.scr_hensu[562]);
			Assert.Equal((210, 18), (gs.sint_get2(app, app.scr_hensu, 394, 1115), (int)app.scr_hensu[410]));	// clamped to the new maxima
		}

		[Fact]
		public void EquipmentRules() {
			var (gs, app) = NewGame();
			// Held counts live at ITEM_NUM_BASE plus the item id.
			app.scr_hensu[ITEM_NUM_BASE + 100] = 1; app.scr_hensu[ITEM_NUM_BASE + 102] = 2;	// swords
			app.scr_hensu[ITEM_NUM_BASE + 151] = 1;						// a staff
			app.scr_hensu[ITEM_NUM_BASE + 201] = 1; app.scr_hensu[ITEM_NUM_BASE + 300] = 1;
			// Slot 514 starts empty (-1), and slot 522 already wears 203.
			app.scr_hensu[514] = -1; app.scr_hensu[522] = 203;

			gs.soubi_list_set(app, 0, 0);			// job 0 holds swords only
			// Every list starts with 9999, the entry that unequips the slot, as the later
			// item_soubi call shows.
			Assert.Equal(new short[] { 9999, 100, 102 }, app.have_item_list[..app.have_item_list_max]);
			app.scr_hensu[3394 + 1] = 1;
			gs.soubi_list_set(app, 1, 0);
			Assert.Equal(new short[] { 9999, 151 }, app.have_item_list[..app.have_item_list_max]);
			gs.soubi_list_set(app, 0, 6);
			Assert.Equal(new short[] { 9999, 300 }, app.have_item_list[..app.have_item_list_max]);

			gs.item_soubi(app, 0, 100, 0, -1, 0);
			gs.item_soubi(app, 0, 102, 0, -1, 0);	// the sword worn goes back
			Assert.Equal((102, 1, 1), (app.scr_hensu[514], app.scr_hensu[ITEM_NUM_BASE + 100], app.scr_hensu[ITEM_NUM_BASE + 102]));
			// Mode 0 counts the worn sword with the one in stock, while mode 1 counts only the
			// stock.
			Assert.Equal((2, 1), (gs.get_have_item_num(app, 102, 0, 0), gs.get_have_item_num(app, 102, 1, 0)));
			gs.item_soubi(app, 0, 9999, 0, -1, 0);
			Assert.Equal((-1, 2), (app.scr_hensu[514], app.scr_hensu[ITEM_NUM_BASE + 102]));

			gs.saikyou_soubi_set(app, 0, 0);		// strongest sword; armour 203 beats 201
			Assert.Equal((102, 203), (app.scr_hensu[514], app.scr_hensu[522]));
			// Wearing 102 takes one from stock; 201 stays in stock because 203 is kept.
			Assert.Equal((1, 1), (app.scr_hensu[ITEM_NUM_BASE + 102], app.scr_hensu[ITEM_NUM_BASE + 201]));

			app.sys_save[143 + 1] = 1;				// chr 1 bought slot 8, not slot 7
			gs.skill_soubi_chk(app, 1);
			Assert.Equal(new short[] { 0, 0, 0, 0, 2, 0 }, app.shop_item_list[..6]);
		}
	}
}
