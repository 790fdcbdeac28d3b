using System;
using Xunit;

public partial class gameSystem {
	public class InputTests {
		// One frame as the host runs it: the areas the last draw registered, then the input, then the top menu.
		static void Frame(gameSystem gs, GameLib app, long held, bool touch = false, int x = 0, int y = 0) {
			gs.drag_area_set(0, 0, 0, 640, 960, 0, 0, 0, 0, 0, 0, 0, 0);
			gs.key_input_set(app, held, touch, x, y);
			gs.menu_exec(app, 0);
		}

		[Fact]
		public void SintValuesCrossTheCellBoundaryAndGoNegative() {
			var gs = new gameSystem(); var app = new GameLib();
			gs.sint_add(app, app.kakin_hensu, 0, 65535);
			gs.sint_add(app, app.kakin_hensu, 0, 1);
			Assert.Equal(65536, gs.sint_get(app, app.kakin_hensu, 0));
			Assert.Equal(new short[] { 0, 1 }, app.kakin_hensu[0..2]);
			gs.sint_add(app, app.kakin_hensu, 0, -65636);
			Assert.Equal(-100, gs.sint_get(app, app.kakin_hensu, 0));
			Assert.Equal(-1, gs.sint_cmp(app, app.kakin_hensu, 0, 5));
			// Split over two named cells (current HP of character 1).
			gs.sint_add2(app, app.scr_hensu, 395, 1116, 100000);
			Assert.Equal(100000, gs.sint_get2(app, app.scr_hensu, 395, 1116));
			Assert.Equal(0, gs.sint_cmp2(app, app.scr_hensu, 395, 1116, 100000));
			Assert.Equal(1, gs.sint_cmp2(app, app.scr_hensu, 395, 1116, 99999));
			Assert.Equal("1,234,567", gs.get_str_large_num(app, 1234567, 1));
			Assert.Equal(1, gs.kazu_keta_get(app, 0));
			Assert.Equal(5, gs.kazu_keta_get(app, 10000));
		}

		[Fact]
		public void SintBitsAddressCellsSixteenBitsEach() {
			var gs = new gameSystem(); var app = new GameLib();
			int b = 0x0C9D + 18;
			gs.sint_bit_set(app, app.scr_hensu, b, 18, 15, 1);
			gs.sint_bit_set(app, app.scr_hensu, b, 18, 17, 1);
			Assert.Equal(unchecked((short)0x8000), app.scr_hensu[b]);
			Assert.Equal(2, app.scr_hensu[b + 1]);
			Assert.Equal(1, gs.sint_bit_get(app, app.scr_hensu, b, 18, 17));
			Assert.Equal(0, gs.sint_bit_get(app, app.scr_hensu, b, 18, 16));
			gs.sint_bit_set(app, app.scr_hensu, b, 18, 15, 0);
			Assert.Equal(0, app.scr_hensu[b]);
			Assert.Equal(1, gs.sint_bit_get(app, app.scr_hensu, b, 18, 17));
		}

		[Fact]
		public void MenuStackRunsCtrlOrRetAndKeepsMnuFlgBit() {
			var gs = new gameSystem(); var app = new GameLib();
			app.player_max = 4;
			app.mnuFlg = 2;	// the main menu's bit
			gs.menu_job_init(app);
			Assert.Equal(3, app.mnuFlg);
			TestUtil.Press(app, 64);
			gs.menu_exec(app, 0);
			Assert.Equal(1, app.selUse);
			Assert.Contains((KEY_DIR_8, 1), gs.sound.Requests);
			// Back from the job list returns to the party choice and stays on the stack.
			app.selSys = 1;
			TestUtil.Press(app, _KEY_DIR_SOFT1);
			gs.menu_exec(app, 0);
			Assert.Equal(0, app.selSys);
			Assert.Equal(3, app.mnuFlg);
			gs.menu_exec(app, 0);
			Assert.Equal(2, app.mnuFlg);
			Assert.Equal("メニュー", app.menu_title);
			gs.menu_exec(app, 0);	// empty stack: nothing
			Assert.Equal(2, app.mnuFlg);
		}

		[Fact]
		public void TouchInsideLastFramesAreaBecomesItsKeyBit() {
			var gs = new gameSystem(); var app = new GameLib();
			gs.menu_memo_init(app);
			gs.menu_exec(app, 1);	// registers the two buttons as touch 15 and 16
			gs.key_input_set(app, 0, true, 350, 600);
			Assert.Equal(1L << 16, app.joyTrg);
			gs.menu_exec(app, 0);
			Assert.Equal(1, app.selSys);
			Assert.Equal(1, app.show_quest);
			// Areas last one frame; a held touch is no new press.
			gs.key_input_set(app, 0, true, 350, 600);
			Assert.Equal(0, app.joyTrg);
			gs.key_input_set(app, 0, false, 0, 0);
			// The area registered last is on top.
			gs.sys_key_req(14, 0, 0, 640, 960, 1, 2);
			gs.sys_key_req(20, 300, 500, 100, 100, 1, 2);
			gs.key_input_set(app, 0, true, 350, 550);
			Assert.Equal(1L << 20, app.joyTrg);
		}

		[Fact]
		public void HeldDirectionRepeatsAndDialogClosesOnTouch() {
			var gs = new gameSystem(); var app = new GameLib();
			int hits = 0;
			for (int f = 0; f <= 16; f++) {
				gs.key_input_set(app, 8, false, 0, 0);
				if ((app.joyCnt & 8) != 0) hits++;
				Assert.Equal(f == 0 ? 8 : 0, app.joyTrg);
			}
			Assert.Equal(3, hits);	// frames 0, 12 and 16
			app.dialogFlg = 2;
			gs.dialog(app, "現在の職業と同じです");
			gs.key_input_set(app, 0, true, 10, 10);
			gs.dialog_ctrl(app);
			Assert.Equal(0, app.dialogFlg);
		}

		[Fact]
		public void FlickTurnsJobPagesAndWrapsPastTheLast() {
			var gs = new gameSystem(); var app = new GameLib();
			app.player_max = 4;
			gs.menu_job_init(app);
			app.selSys = 1; app.mnuMax = 9; app.itemIdx = 1;
			Frame(gs, app, 0, true, 500, 500);
			Frame(gs, app, 0, true, 300, 500);
			Assert.Equal(-200, app.menu_pos_add_x);
			for (int f = 0; f < 12; f++) Frame(gs, app, 0);
			Assert.Equal(4, app.itemIdxSta);
			Assert.Equal(5, app.itemIdx);
			Assert.Equal(0, app.menu_pos_add_x);
			// A short drag springs back.
			Frame(gs, app, 0, true, 500, 500);
			Frame(gs, app, 0, true, 460, 500);
			for (int f = 0; f < 4; f++) Frame(gs, app, 0);
			Assert.Equal(4, app.itemIdxSta);
			Assert.Equal(0, app.menu_pos_add_x);
			// Right key to the last page, then a flick past it jumps to the first.
			TestUtil.Press(app, 64);
			gs.menu_exec(app, 0);
			for (int f = 0; f < 12; f++) Frame(gs, app, 0);
			Assert.Equal(8, app.itemIdxSta);
			Frame(gs, app, 0, true, 500, 500);
			Frame(gs, app, 0, true, 200, 500);
			for (int f = 0; f < 12; f++) Frame(gs, app, 0);
			Assert.Equal(0, app.itemIdxSta);
			Assert.Equal(0, app.itemIdx);
		}
	}
}
