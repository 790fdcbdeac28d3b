/*
 * Drives gameSystem's battle-result screen, background-layer drawing and a few battle rules
 * through GameLib state, one step per btl_draw_result or btl_map_draw call, and reads the outcome
 * from the recording renderer and the GameLib arrays. Each fact builds its own gameSystem and
 * GameLib, mostly through Party, so nothing carries from one fact to the next. Frame clears the
 * renderer before it draws, so each assertion sees only the latest frame's primitives. The
 * animations move one step per call, which is why the loops count their frames exactly.
 */
using System.Linq;
using Xunit;

public partial class gameSystem {
	public class BattleTests {
		// A two-member party (characters 0 and 1) at full health after a won battle.
		static (gameSystem gs, GameLib app) Party() {
			var gs = new gameSystem();
			var app = new GameLib();
			app.btl_ply_max = 2;
			for (int s = 0; s < 2; s++) {
				app.scr_hensu[269 + s] = (short)s;
				app.btl_chr_hp[s] = app.btl_chr_hp_max[s] = app.scr_hensu[394 + s] = 100;
				for (int i = 0; i < 4; i++) app.scr_hensu[864 + s * 4 + i] = -1;
			}
			return (gs, app);
		}

		/// <summary>
		/// Matches the whole text, unlike HasText, and returns the first such primitive or null.
		/// Numbers drawn with digit sprites carry their digits in Text, so figures can be found
		/// this way too.
		/// </summary>
		static Prim Find(gameSystem gs, string text) => gs.renderer.Prims.FirstOrDefault(p => p.Text == text);

		static void Frame(gameSystem gs, GameLib app) { gs.renderer.Clear(); gs.btl_draw_result(app); }

		[Fact]
		public void ResultShowsFiguresAndPartyRows() {
			var (gs, app) = Party();
			app.btl_get_exp = 1234; app.btl_get_gold = 567; app.btl_get_exp_bonus = 89; app.btl_get_gold_bonus = 12;
			app.btl_chr_hp[1] = 10;								// below a fifth of the maximum: red
			app.scr_hensu[3394 + 0] = 3; app.scr_hensu[3400 + 0 * 12 + 3] = 6;
			app.scr_hensu[3394 + 1] = 1;						// no job learnt: a dash
			Frame(gs, app);
			Assert.True(gs.renderer.HasText("戦いに勝利しました！"));
			foreach (var n in new[] { "1234", "567", "89", "12" }) Assert.NotNull(Find(gs, n));
			Assert.True(gs.renderer.HasText(gs.get_chr_name(app, 0)) && gs.renderer.HasText(gs.get_chr_name(app, 1)));
			// The red 0xff432e marks member 1's low HP, while member 0's full 100 stays white.
			Assert.Equal(0xff432e, Find(gs, "10").Color);
			Assert.Equal(0xffffff, gs.renderer.Prims.First(p => p.Text == "100").Color);
			// Character 0 is on job 3 at level 6 (3400 + slot * 12 + job). The name's second index
			// comes from get_ply_job_lv with last argument 0, minus one, and the shown figure
			// comes from the same call with last argument 1.
			Assert.True(gs.renderer.HasText(gs.get_job_name(app, 3, gs.get_ply_job_lv(app, 0, 3, 0) - 1)));
			Assert.NotNull(Find(gs, gs.get_ply_job_lv(app, 0, 3, 1).ToString()));
			Assert.NotNull(Find(gs, "--"));
			app.btl_chr_hp[1] = 0;
			Frame(gs, app);
			// At 0 HP the figure is drawn in grey 0x949494 rather than red.
			Assert.Contains(gs.renderer.Prims, p => p.Text == "0" && p.Color == 0x949494);
		}

		[Fact]
		public void LevelUpSlidesInThenRaisesLevelLearnsSkillAndCapsAt98() {
			var (gs, app) = Party();
			app.scr_hensu[738] = 1;								// shown level 2; character 0 learns skill 36 at 3
			app.lvup_cnt[0][0] = 1;
			// The level-up window starts at x 622 (12 + 226 + 384) and moves 43 left each frame,
			// reaching 321 on the eighth. The level is raised only on the ninth frame.
			for (int k = 0; k < 8; k++) {
				Frame(gs, app);
				Assert.Contains(gs.renderer.Prims, p => p.Kind == "window" && p.X == 12 + 226 + 384 - k * 43 && p.Y == 12 + 184 + 100 + 68);
			}
			Assert.Equal(1, app.scr_hensu[738]);
			Frame(gs, app);
			Assert.Equal(2, app.scr_hensu[738]);
			Assert.Equal(0, app.lvup_cnt[0][0]);
			// HP gains the level table's increase on top of the current 100, while the maximum
			// comes from chr_para_get.
			Assert.Equal(100 + gs.lv_base_data_get(app, 0, 0, 2), app.btl_chr_hp[0]);
			Assert.Equal(gs.chr_para_get(app, 0, 8), app.btl_chr_hp_max[0]);
			Assert.Equal(gs.lv_base_data_get(app, 1, 0, 2), app.btl_chr_sp_max[0]);
			// The result list stores the skill id plus one (37 for skill 36) and is ended by -1.
			Assert.Equal(new[] { 37, -1 }, app.btl_get_skill[0].Take(2));
			Assert.Equal(1, gs.GetSkillLevel(app, 0, 36));
			Frame(gs, app);
			Assert.True(gs.renderer.HasText("レベルアップ！"));

			// The learnt skill slides in over the result phase 4 and stays.
			app.result_phase = 4;
			// Eight frames of phase 4 set bit 0x400 on member 0, and the ninth draws the
			// learnt-skill text.
			for (int k = 0; k < 8; k++) Frame(gs, app);
			Assert.Equal(0x400, app.btl_chr_flg[0] & 0x400);
			Frame(gs, app);
			Assert.True(gs.renderer.HasText(skill_name_tbl[36] + "を習得！"));

			// At 98 the next level is mana instead; the skill due at 99 is not granted twice.
			app.scr_hensu[738] = 98; app.lvup_cnt[0][0] = 1; app.lvup_ani[0][0] = 0; app.result_phase = 0;
			for (int k = 0; k < 9; k++) Frame(gs, app);
			Assert.Equal(98, app.scr_hensu[738]);
			Assert.Equal(1, app.btl_lv_up_max_flg);
			Frame(gs, app);
			Assert.True(gs.renderer.HasText("マナを入手！"));
			// The list holds four entries, 37 to 40, and bskill_master_chk adds nothing after
			// them, so slot 4 stays -1.
			Assert.Equal(new[] { 37, 38, 39, 40 }, app.btl_get_skill[0].Take(4));
			gs.bskill_master_chk(app, 0, 0);
			Assert.Equal(-1, app.btl_get_skill[0][4]);
		}

		[Fact]
		public void ElementRanksRiseOneAtATimeAndTeachMagic() {
			var (gs, app) = Party();
			// Both element cells belong to member 0 (864 and 865), so its two rank-ups play in
			// turn: thunder waits until fire's nine frames are done.
			app.scr_hensu[864 + 0] = 0; app.scr_hensu[864 + 1] = 2;		// fire and thunder
			app.lvup_cnt[0][0] = 1; app.lvup_cnt[1][0] = 1;
			app.result_phase = 1;
			Frame(gs, app);
			Assert.True(gs.renderer.HasText("炎ランクＵＰ！"));
			Assert.False(gs.renderer.HasText("雷ランクＵＰ！"));
			for (int k = 1; k < 9; k++) Frame(gs, app);
			// Ranks are kept at 896 + element * 8 + slot. Within the mask 0x1380, each rank-up
			// leaves only its own bit (0x80 for fire, 0x100 for thunder) and appends its magic, 81
			// or 87.
			Assert.Equal(1, app.scr_hensu[896 + 0 + 0 * 8]);
			Assert.Equal(0x80, app.btl_chr_flg[0] & 0x1380);
			Assert.Equal(81, app.btl_get_skill[0][0]);
			Frame(gs, app);
			Assert.True(gs.renderer.HasText("雷ランクＵＰ！"));
			for (int k = 1; k < 9; k++) Frame(gs, app);
			Assert.Equal(1, app.scr_hensu[896 + 2 * 8]);
			Assert.Equal(0x100, app.btl_chr_flg[0] & 0x1380);
			Assert.Equal(87, app.btl_get_skill[0][1]);
		}

		[Fact]
		public void ItemsBonusMissionAndArenaOverlays() {
			var (gs, app) = Party();
			app.result_phase = 2; app.get_item_cnt = 3;
			app.getItem[0] = 5;
			app.getItem[1] = 481; app.getWepSetIdx[1] = 2;
			// Items 481 and 482 take their job from getWepSetIdx (2 and 3). The 0x8000 bit on 482
			// marks the board that could not be carried.
			app.getItem[2] = 482; app.getWepSetIdx[2] = 0x8000 | 3;
			for (int t = 0; t < 4; t++) {
				Frame(gs, app);
				// The window grows over four frames to a height of 142 - 30 * (4 - t), using
				// integer 122 / 4 = 30. For example, it is 52 at t = 1 and 112 at t = 3.
				if (t > 0) Assert.Contains(gs.renderer.Prims, p => p.Kind == "window" && p.Y == 378 && p.H == 70 + 72 - (50 + 72) / 4 * (4 - t));
			}
			Frame(gs, app);
			Assert.True(gs.renderer.HasText(gs.item_nam_tbl[5]));
			Assert.True(gs.renderer.HasText("魔法使いの成長盤"));
			Assert.True(gs.renderer.HasText("僧侶の成長盤は持ちきれない"));

			// A negative btl_metal_bonus is shown by its magnitude, 300, after six frames.
			app.result_phase = 512; app.btlaniTime = 0; app.btl_metal_bonus = -300;
			for (int t = 0; t < 6; t++) Frame(gs, app);
			Assert.True(gs.renderer.HasText("300マナ取得"));

			app.result_phase = 256; app.btl_mission_type = 9; app.btl_mission_sub_idx = 1;
			Frame(gs, app);
			Assert.True(gs.renderer.HasText(gs.btl_mission_point[9][1] + "マナ取得"));
			// With no mission (type 0, sub index -1), the shown award is 1.
			app.btl_mission_type = 0; app.btl_mission_sub_idx = -1;
			Frame(gs, app);
			Assert.True(gs.renderer.HasText("1マナ取得"));

			// tougijyou_next_flg brings up the next-match question from row 58.
			app.result_phase = 0; app.tougijyou_next_flg = 1;
			Frame(gs, app);
			Assert.True(gs.renderer.HasText(menu_sel_str_tbl[58][0]));
		}

		[Fact]
		public void BackgroundLayersMoveCycleAndShake() {
			var gs = new gameSystem();
			var app = new GameLib();
			// all_idx 610 to 613 hold 1 to 4, the texture ids that the animated layer cycles
			// through.
			for (int k = 0; k < 4; k++) app.all_idx[610 + k] = k + 1;
			gs.renderer.Clear();
			gs.btl_map_draw(app, 0, 0, 0);
			var q = gs.renderer.Prims.Where(p => p.Kind == "quad").ToList();
			Assert.Single(q);
			Assert.Equal((0, 0), (q[0].X, q[0].Y));
			Assert.Equal(0, app.btbg_act_koma[1]);

			// Animated layer: 8 frames from (0,100) to (80,140), 3 copies, 4 texture frames of 2 ticks.
			for (int f = 0; f < 9; f++) {
				gs.renderer.Clear();
				gs.btl_map_draw(app, 0, 0, 1);
				q = gs.renderer.Prims.Where(p => p.Kind == "quad").ToList();
				Assert.Equal(3, q.Count);
				// Step k moves x by 10 and y by 5, but k = 7 jumps to (80, 140). The ninth call (f
				// = 8) starts again at k = 0, and the texture changes every two ticks, so k = 5
				// gives 5 / 2 % 4 + 1 = 3.
				int k = f % 8, x = k >= 7 ? 80 : k * 10, y = k >= 7 ? 140 : 100 + k * 5;
				Assert.Equal(new[] { x, x + 64, x + 128 }, q.Select(p => p.X));
				Assert.Equal(y, q[0].Y);
				Assert.Equal(k / 2 % 4 + 1, q[0].Ptn);
			}
			Assert.Equal(1, app.btbg_act_koma[1]);

			gs.cam_shake_flg = true;
			gs.renderer.Clear();
			gs.btl_map_draw(app, 0, 0, 0);
			// With cam_shake_flg set, layer 0 is drawn 5 pixels to the right.
			Assert.Equal(5, gs.renderer.Prims.First(p => p.Kind == "quad").X);
		}

		[Fact]
		public void DefendAppliesAwakeningsOnceAndClearsTheDefenceMission() {
			var (gs, app) = Party();
			app.scr_hensu[0x0212 + 0] = 300;						// STR awakening
			app.scr_hensu[0x01D2 + 0] = 302;						// MND awakening, already raised
			app.btl_chr_add_mnd[0] = 25;
			app.btl_mission_type = 9; app.btl_chr_hp[1] = 0;			// a fallen member need not defend
			gs.def_action_set(app);
			Assert.Equal(1, app.btl_chr_flg[0] & 1);
			// Only STR rises by 25; MND's add was already 25, so the 302 awakening is not added a
			// second time.
			Assert.Equal((25, 0, 0), (app.btl_chr_add_str[0], app.btl_chr_add_def[0], app.btl_chr_add_agl[0]));
			Assert.Equal(new[] { 1, 5, 8, 12, 25, 1 }, gs.para_chg_dat.Take(6));
			Assert.Equal(gs.item_nam_tbl[300] + "の効果が発動！", app.any_str[0]);
			// With the fallen member excused, member 0's defence clears mission type 9.
			Assert.Equal(1, app.btl_mission_success_flg);

			// An all-stats awakening raises the rest; the second member still has to defend.
			(gs, app) = Party();
			app.scr_hensu[0x0202 + 1] = 304;
			// Slot 0 now holds character 1, whose cell 0x0202 + 1 holds the all-stats item 304.
			app.scr_hensu[269 + 0] = 1;
			app.btl_mission_type = 9;
			gs.def_action_set(app);
			Assert.Equal((25, 25, 25, 25), (app.btl_chr_add_str[0], app.btl_chr_add_def[0], app.btl_chr_add_mnd[0], app.btl_chr_add_agl[0]));
			Assert.Equal(gs.item_nam_tbl[304] + "の効果が発動！", app.any_str[0]);
			// The mission is still open because member 1 has not defended. The second call posts
			// no message, showing that the awakening fires only once.
			Assert.Equal(0, app.btl_mission_success_flg);
			app.any_str[0] = null;
			gs.def_action_set(app);
			Assert.Null(app.any_str[0]);
		}

		[Fact]
		public void BattleCommandPowerUpAndRepeatRules() {
			var (gs, app) = Party();
			var com = new[] { 0, 59, 60, 452, 453, 454, 455, 456, 457, 458, 459, 460 }.Select(s => gs.btl_com_dat_get(app, s));
			Assert.Equal(new[] { 2, 2, 9, 9, 2, 9, 2, 2, 9, 9, 2, 9 }, com);
			// Of these items, exp_up_item_use_chk accepts only 63 and 5, and scr_flg[142] turns 63
			// off. Of skills 70 to 72, only 72 is flagged as non-repeatable.
			Assert.Equal(new[] { 0, 0, 0, 1, 1 }, new[] { 60, 61, 62, 63, 5 }.Select(i => gs.exp_up_item_use_chk(app, i)));
			app.scr_flg[142] = 1;
			Assert.Equal(0, gs.exp_up_item_use_chk(app, 63));
			Assert.Equal(new[] { 0, 0, 1 }, new[] { 70, 71, 72 }.Select(s => gs.non_repeat_skill_chk(app, s)));
		}
	}
}
