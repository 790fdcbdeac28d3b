/*
 * Checks gameSystem's character facade (stats, jobs, skills, items, equipping and best equipment)
 * against scr_hensu cells set by hand, and checks that the equipment menu opens and closes through
 * uGUIMenu. Each fact makes a fresh gameSystem and GameLib. uGUIMenu's static state is per thread,
 * so the last fact reads it straight after menu_soubi_init and menu_exec.
 */
using System.Linq;
using Xunit;

public partial class gameSystem {
	public class CharaTests {
		[Fact]
		public void Params_and_AddCharaParam_raise_stats_with_current_hp_mp() {
			var gs = new gameSystem(); var app = new GameLib(); var h = app.scr_hensu;
			int c = 1;
			h[738 + c] = 4;
			// Character 1's cells sit at base + 1. The 70000 and 80000 do not fit in a short cell,
			// so sint_add2 splits each across two cells (394/1115 and 402/1123).
			gs.sint_add2(app, h, 394 + c, 1115 + c, 70000);
			gs.sint_add2(app, h, 402 + c, 1123 + c, 80000);
			h[410 + c] = 5; h[418 + c] = 20; h[474 + c] = 10; h[936 + c] = 2; h[490 + c] = 8; h[498 + c] = 7; h[506 + c] = 6;
			h[514 + c] = 101; h[522 + c] = 203;
			gs.sint_add(app, h, 746 + c * 2, 123456);
			// The level cell shows one higher (4 gives 5). The last value is the energy that
			// sint_add spread over the two cells from 746 + c * 2, and GetEnergy reads that same
			// figure.
			Assert.Equal(new[] { 5, 70000, 80000, 5, 20, 12, 26, 12, 8, 6, 7, 0, 123456 }, gs.GetParam(app, c));
			Assert.Equal(123456, gs.GetEnergy(app, c));
			Assert.Equal("ミア", gs.GetName(app, c));

			gs.AddCharaParam(app, new CharaParam(c) { STR = 3, VIT = 4, MND = 5, SPD = 6, MaxHP = 100, MaxMP = 30 });
			// The raises show up in several results; for example, both the 70000 and the 80000 end
			// 100 higher.
			Assert.Equal(new[] { 5, 70100, 80100, 35, 50, 12, 30, 15, 12, 12, 12, 0, 123456 }, gs.GetParam(app, c));
			// The current MP stays within the new maximum.
			gs.AddCharaParam(app, new CharaParam(c) { MaxMP = 40 });
			Assert.Equal(75, gs.GetParam(app, c)[3]);
			h[410 + c] = 95;
			gs.AddCharaParam(app, new CharaParam(c) { MaxMP = 1 });
			// Worked case: with 95 stored and a MaxMP raise of 1, slot 3 reports 91, not 96.
			Assert.Equal(91, gs.GetParam(app, c)[3]);
		}

		[Fact]
		public void Jobs_passive_skills_and_skill_levels() {
			var gs = new gameSystem(); var app = new GameLib(); var h = app.scr_hensu;
			int c = 1;
			h[3394 + c] = 2;
			// Bit 3 of cell 3390 + c is set, so JobFlag is true for job 3 and false for job 2.
			h[3390 + c] = 1 << 3;
			gs.SetJobLevel(app, c, 2, 7);
			Assert.Equal(7, gs.GetJobLevel(app, c));
			Assert.Equal(7, gs.GetJobLevel(app, c, 2));
			// Job 2 at level 7 is rank 2; GetJobName(20, 0) names a job by id alone.
			Assert.Equal(2, gs.GetJobRank(app, c, 2));
			Assert.Equal("僧侶", gs.GetJobName(app, c));
			Assert.Equal("剣聖", gs.GetJobName(20, 0));
			Assert.True(gs.JobFlag(app, c, 3));
			Assert.False(gs.JobFlag(app, c, 2));
			Assert.Equal(18, gs.GetPassiveSkillID(2));

			// Level 10: the third-band passive of job 2 (skill 6 + 2) is learnt.
			gs.AddJobLevel(app, c, 2, 3);
			Assert.Equal(3, gs.GetJobRank(app, c, 2));
			Assert.Equal(1, gs.GetSkillLevel(app, c, 8));
			Assert.Equal(0, gs.GetSkillLevel(app, c, 7));
			// Past the top level: clamped to 14, the passive goes up one level.
			gs.AddJobLevel(app, c, 2, 10);
			Assert.Equal(14, gs.GetJobLevel(app, c, 2));
			Assert.Equal(2, gs.GetSkillLevel(app, c, 8));
			// Two further SetSkill calls leave the skill at level 3. Skills are per character and
			// per id, so skill 9 and character 0 stay at 0.
			gs.SetSkill(app, 8, c);
			gs.SetSkill(app, 8, c);
			Assert.Equal(3, gs.GetSkillLevel(app, c, 8));
			Assert.Equal(0, gs.GetSkillLevel(app, c, 9));
			Assert.Equal(0, gs.GetSkillLevel(app, 0, 8));
			// Slot 5 of GetItemList lists the character's learnt skill, 8.
			Assert.Equal(new short[] { 8 }, gs.GetItemList(app, c, 5));

			Assert.Equal("ＳＴＲアップⅢ", gs.GetSkillName(8));
			Assert.Equal("炎の魔法Ⅰ", gs.GetSkillName(80));
			// Ids outside the name and text tables (95, -1, 190) give empty strings.
			Assert.Equal("", gs.GetSkillName(95));
			Assert.Equal("ＳＴＲアップの効果を得る\n（常時発動・ランク3）", gs.GetSkillText(8));
			Assert.Equal("", gs.GetSkillText(-1));
			Assert.Equal("", gs.GetSkillText(190));
			Assert.Equal(6, gs.GetSKillIconID(8));
			Assert.Equal(5, gs.GetSKillIconID(80));
			Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { 101, 203, 300, 1 }.Select(gs.GetItemIconID));
			// Job 2 holds staves: the staff icon.
			Assert.Equal(0x1EA - 0x1BF, gs.GetItemIconID(app, c, 0));
			Assert.Equal(new[] { 2, 3, 3, 1 }, new[] { 1, 2, 3, 4 }.Select(t => gs.GetItemIconID(app, c, t)));
		}

		[Fact]
		public void Items_equipment_lists_and_best_equipment() {
			var gs = new gameSystem(); var app = new GameLib(); var h = app.scr_hensu;
			// All these cells start at -1, which GetEquipName shows as 装備なし.
			foreach (int b in new[] { 514, 522, 530, 466 }) { h[b] = -1; h[b + 1] = -1; }
			h[3394 + 1] = 1;
			// Held counts live at ITEM_NUM_BASE + item id.
			foreach (var (id, n) in new[] { (1, 7), (101, 1), (102, 2), (125, 1), (151, 1), (203, 1), (300, 1) }) h[ITEM_NUM_BASE + id] = (short)n;
			Assert.Equal(7, gs.GetItemNum(app, 1));
			Assert.Equal(new[] { 12, 18, -1 }, new[] { gs.GetItemParam(101, 0), gs.GetItemParam(203, 1), gs.GetItemParam(101, 3) });
			Assert.Equal(new[] { 2 }, gs.GetItemIcon(300, 0));
			Assert.Equal("装備を外します", gs.GetItemText(9999));
			Assert.Equal("鉄の剣\n攻撃力＋１２", gs.GetItemText(101));
			Assert.Equal("アイアンソード", gs.GetItemName(101));
			Assert.Equal("", gs.GetItemName(481));

			// Menu slots 0-3 are the weapon, armour, accessory and head cells, for lists and equipping alike.
			Assert.Equal(new short[] { 9999, 101, 102 }, gs.GetItemList(app, 0, 0));
			Assert.Equal(new short[] { 9999, 300 }, gs.GetItemList(app, 0, 2));
			int[] stats = gs.GetParam(app, 0);
			gs.SetEquip(app, 0, 2, 300);
			Assert.Equal(300, gs.GetEquipIndex(app, 0, 2));
			Assert.Equal(stats[7] + 3, gs.GetParam(app, 0)[7]);		// 力の指輪: STR + 3
			gs.SetEquip(app, 0, 0, 101);
			Assert.Equal(new[] { "アイアンソード", "装備なし", "力の指輪", "装備なし" }, gs.GetEquipName(app, 0));
			h[ITEM_NUM_BASE + 304] = 1;
			gs.SetEquip(app, 0, 2, 304);				// the ring's raise comes off, the charm's max HP + 20 goes on
			Assert.Equal((stats[7], stats[2] + 20), (gs.GetParam(app, 0)[7], gs.GetParam(app, 0)[2]));
			gs.SetEquip(app, 0, 2, 9999);
			Assert.Equal(-1, gs.GetEquipIndex(app, 0, 2));
			Assert.Equal(stats[2], gs.GetParam(app, 0)[2]);

			gs.SaikyouSoubi(app, (short)0);
			// SaikyouSoubi picks 102 over 101, and armour 203; the array overload takes character
			// ids.
			Assert.Equal(new[] { 102, 203 }, new[] { gs.GetEquipIndex(app, 0, 0), gs.GetEquipIndex(app, 0, 1) });
			gs.SaikyouSoubi(app, new short[] { 1 });
			Assert.Equal(151, gs.GetEquipIndex(app, 1, 0));
		}

		[Fact]
		public void Soubi_menu_opens_uGUI_menu_and_back_closes_it() {
			var gs = new gameSystem(); var app = new GameLib();
			gs.gameLibWork = app;
			// Slots hold characters 2 and 0, which reach uGUIMenu.CharaParam in that order.
			// sys_save[0x1F] is still 0, so KeyMode is on.
			app.scr_hensu[269] = 2; app.scr_hensu[270] = 0;
			app.selMnu = 4;
			gs.menu_soubi_init(app);
			Assert.True(uGUIMenu.IsOpen);
			Assert.Equal(MenuMode.Soubi_Main, uGUIMenu.Mode);
			Assert.Equal(new[] { 2, 0 }, uGUIMenu.CharaParam.Select(p => p.ID));
			Assert.True(uGUIMenu.KeyMode);
			Assert.Equal(1, app.mnuFlg & 1);

			TestUtil.Press(app, _KEY_DIR_SOFT1);
			// Soft key 1 closes the menu, restores the title メニュー and clears mnuFlg bit 0.
			gs.menu_exec(app, 0);
			Assert.False(uGUIMenu.IsOpen);
			Assert.Equal("メニュー", app.menu_title);
			Assert.Equal(0, app.mnuFlg & 1);

			// Closed from the engine side, the menu leaves the stack on its next step.
			app.sys_save[0x1F] = 1;
			gs.menu_soubi_init(app);
			Assert.False(uGUIMenu.KeyMode);
			uGUIMenu.Close();
			// With no key pressed, the next menu_exec still removes the screen and clears bit 0.
			TestUtil.Press(app, 0);
			gs.menu_exec(app, 0);
			Assert.Equal(0, app.mnuFlg & 1);
		}
	}
}
