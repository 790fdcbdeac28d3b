using System;
using System.Collections.Generic;

public partial class gameSystem {
	// Camera shake read by btl_map_draw: strong shake while the flag is set, weak while time2 != 0.
	bool cam_shake_flg;
	int cam_shake_time, cam_shake_time2;

	// Skills learnt by level, per character: pairs {shown level (stored level + 1), skill id}. Skill ids as the
	// chara tables number them: 36-79 battle techniques in four tiers, 80-94 magic (element e, rank r: 80 + 3e + r - 1).
	int[][] lv_skill_tbl;
	// Magic learnt by element rank: [element][rank] = skill id, -1 = none.
	int[][] zoku_magic_tbl;
	// Growth board names by board number (GetBoardName).
	Dictionary<int, string> board_name_tbl;
	// Parameter change data of the acting battler: 4 records of 6 (para, a, b, msg, value, flag).
	int[] para_chg_dat = new int[24];

	// Column of item_effect_no_tbl holding the equipment's awakening effect (31 STR .. 35 all).
	const int ITEM_EFFECT_AWAKE = 4;

	// Lists a learnt skill in the slot's result row (id + 1 at the first free cell).
	void btl_get_skill_add(GameLib app, int slot, int skill) {
		int[] row = app.btl_get_skill[slot];
		for (int i = 0; i < row.Length; i++) {
			if (row[i] == -1) {
				row[i] = skill + 1;
				return;
			}
		}
	}

	// Gives the character the skills due at its level that it does not own yet.
	void bskill_master_chk(GameLib app, int slot, int mode) {
		int chr = app.scr_hensu[269 + slot];
		int lv = app.scr_hensu[738 + chr] + 1;
		if (chr >= lv_skill_tbl.Length) {
			return;
		}
		int[] tbl = lv_skill_tbl[chr];
		for (int i = 0; i + 1 < tbl.Length; i += 2) {
			if (tbl[i] <= lv && GetSkillLevel(app, chr, tbl[i + 1]) == 0) {
				SetSkill(app, tbl[i + 1], chr);
				btl_get_skill_add(app, slot, tbl[i + 1]);
			}
		}
	}

	// Writes the level's base stats into the base cells; mode 1 also adds the max HP/MP gains to the current values.
	void lvup_dat_set(GameLib app, int chr, int mode) {
		int old_hp = sint_get2(app, app.scr_hensu, 402 + chr, 1123 + chr);
		int old_mp = app.scr_hensu[418 + chr];
		lv_base_set(app, chr);

		if (mode == 1) {
			sint_add2(app, app.scr_hensu, 394 + chr, 1115 + chr, sint_get2(app, app.scr_hensu, 402 + chr, 1123 + chr) - old_hp);
			app.scr_hensu[410 + chr] += (short)(app.scr_hensu[418 + chr] - old_mp);
		}
	}

	// Gives the magic learnt at the element's new rank (896 + chr + element * 8).
	void magic_master_chk(GameLib app, int slot, int element) {
		int chr = app.scr_hensu[269 + slot];
		int rank = app.scr_hensu[896 + chr + element * 8];
		if (rank >= zoku_magic_tbl[element].Length) {
			return;
		}
		int skill = zoku_magic_tbl[element][rank];
		if (skill >= 0 && GetSkillLevel(app, chr, skill) == 0) {
			SetSkill(app, skill, chr);
			btl_get_skill_add(app, slot, skill);
		}
	}

	// Number of skills listed in the slot's result row.
	int now_get_skill_max(GameLib app, int slot) {
		int[] row = app.btl_get_skill[slot];
		for (int i = 0; i < row.Length; i++) {
			if (row[i] == -1) {
				return i;
			}
		}
		return row.Length;
	}

	// Item id of the slot's equipment carrying the awakening effect, 0 for none.
	int soubi_kouka_chk(GameLib app, int slot, int effect) {
		int chr = app.scr_hensu[269 + slot];
		int[] cells = { 0x0202, 0x020A, 0x0212, 0x01D2 };
		foreach (int c in cells) {
			int item = app.scr_hensu[c + chr];
			if (item > 0 && item < item_effect_no_tbl.Length && item_effect_no_tbl[item][ITEM_EFFECT_AWAKE] == effect) {
				return item;
			}
		}
		return 0;
	}

	// One stat boost: record (para, a, b, msg, value, flag) at ofs, the battler's boost state = value.
	void para_chg_dat_set(GameLib app, int slot, int item, int ofs, int para, int a, int b, int msg, int value, int flag) {
		para_chg_dat[ofs + 0] = para;
		para_chg_dat[ofs + 1] = a;
		para_chg_dat[ofs + 2] = b;
		para_chg_dat[ofs + 3] = msg;
		para_chg_dat[ofs + 4] = value;
		para_chg_dat[ofs + 5] = flag;
		switch (para) {
		case 0: app.btl_chr_add_agl[slot] = value; break;
		case 1: app.btl_chr_add_str[slot] = value; break;
		case 2: app.btl_chr_add_def[slot] = value; break;
		case 3: app.btl_chr_add_mnd[slot] = value; break;
		}
		app.kouka_hatudou_soubi = item;
	}

	// All four stats boosted at once: STR, DEF, MND, AGL records from ofs.
	void para_all_up_set(GameLib app, int slot, int item, int ofs) {
		int[] paras = { 1, 2, 3, 0 };
		for (int i = 0; i < paras.Length; i++) {
			para_chg_dat_set(app, slot, item, ofs + i * 6, paras[i], 5, 8, 11 + paras[i], 25, 1);
		}
	}

	// Queues the "equipment effect triggered" line in the message lines.
	void item_kouka_msg_set(GameLib app, int item, int mode) {
		app.any_str[0] = item_nam_tbl[item] + "の効果が発動！";
	}

	// Non-zero when the battle's mission is `type` and is met (9: every living member has defended).
	int btl_mission_end_chk(GameLib app, int type, int arg) {
		if (app.btl_mission_type != type) {
			return 0;
		}
		if (type == 9) {
			for (int i = 0; i < app.btl_ply_max; i++) {
				if (app.btl_chr_hp[i] > 0 && (app.btl_mission_defence_flg & (1 << i)) == 0) {
					return 0;
				}
			}
			return 1;
		}
		return 0;
	}

	// Rows of the won-items window.
	int get_item_draw_height(GameLib app) => Math.Max(1, app.get_item_cnt);

	// Number of status icons drawn for the status bits.
	int st_icon_draw_num_get(GameLib app, int stat, int mode) {
		int n = 0;
		foreach (int bit in stat_darw_list) {
			if ((stat & bit) != 0) {
				n++;
			}
		}
		return n;
	}

	// Name of the character's job at its job level; -1 = the current job.
	string get_ply_job(GameLib app, int chr, int job, int mode) {
		if (job == -1) {
			job = app.scr_hensu[3394 + chr];
		}
		return get_job_name(app, job, get_ply_job_lv(app, chr, job, 0) - 1);
	}

	// Growth board name; an unknown board throws (the result screen falls back to item_nam_tbl[0]).
	string GetBoardName(int board, int mode = 0) => board_name_tbl[board];

	int abs(int v) => Math.Abs(v);
}
public partial class gameSystem {
	void init_tables_battle() {
		// Mana reward [mission type][sub index]; type 0 has no entry.
		btl_mission_point = new int[10][];
		btl_mission_point[0] = new int[0];
		for (int i = 1; i < 10; i++) btl_mission_point[i] = new[] { i * 10, i * 20 };

		// Status bits shown as icons (within 0x4600) and their patterns.
		stat_darw_list = new[] { 0x0200, 0x0400, 0x4000 };
		stat_darw_icon_tbl = new short[] { 450, 451, 452 };

		// Background sets: [0] layer count, then per layer: frames (< 0 animated), pattern, start x,y,
		// end x,y, copies, pattern frames, ticks per frame, unused.
		bt_map_kousei_dat = new short[][] {
			new short[] { 2,
				1, 600, 0, 0, 0, 0, 1, 1, 0, 0,
				-8, 610, 0, 100, 80, 140, 3, 4, 2, 0 },
		};

		zoku_name_tbl = new[] { "炎", "氷", "雷", "風", "光" };

		// Items 0..480: [2] flags (2048 power-up), [3] power-up kind, [4] awakening effect (31..35).
		item_effect_no_tbl = new int[481][];
		for (int i = 0; i < item_effect_no_tbl.Length; i++) item_effect_no_tbl[i] = new int[5];
		for (int k = 0; k < 4; k++) {
			item_effect_no_tbl[60 + k][2] = 2048;
			item_effect_no_tbl[60 + k][3] = k;
		}
		for (int k = 0; k < 5; k++) item_effect_no_tbl[300 + k][ITEM_EFFECT_AWAKE] = 31 + k;

		// Skills: [0] MP cost, [1] equipment kind, [2] type (1 recovery, 2 attack, 4, 9/11 equipment change),
		// [8], [9] effect numbers, [12] extra effect.
		skill_data_tbl = new short[466][];
		for (int i = 0; i < skill_data_tbl.Length; i++) {
			skill_data_tbl[i] = new short[13];
			if (i >= 36 && i < 95) {
				skill_data_tbl[i][0] = (short)(4 + i % 8);
				skill_data_tbl[i][2] = 2;
			}
		}
		skill_data_tbl[70][8] = 84;			// a weakening skill: loses effect when repeated
		skill_data_tbl[71][9] = 273;
		short[][] items = {
			new short[] { 453, 1, 0, 0 },		// recovery item
			new short[] { 454, 2, 0, 0 },		// attack item
			new short[] { 455, 2, 118, 0 },		// attack item with effect 118: not battle only
			new short[] { 456, 4, 0, -109 },
			new short[] { 457, 9, 0, 0 },		// equipment change, kind 0
			new short[] { 458, 11, 119, 0 },
			new short[] { 459, 9, 0, 0 },
			new short[] { 460, 0, 119, 0 },
		};
		foreach (var r in items) {
			skill_data_tbl[r[0]][2] = r[1];
			skill_data_tbl[r[0]][9] = r[2];
			skill_data_tbl[r[0]][12] = r[3];
		}
		skill_data_tbl[458][1] = 1;
		skill_data_tbl[459][1] = 1;

		lv_skill_tbl = new int[][] {
			new[] { 3, 36, 8, 37, 15, 38, 99, 39 },
			new[] { 4, 40, 10, 41 },
			new[] { 5, 44, 12, 45 },
			new[] { 6, 72, 14, 73 },
		};
		zoku_magic_tbl = new int[][] {
			new[] { -1, 80, 81, 82 },
			new[] { -1, 83, 84, 85 },
			new[] { -1, 86, 87, 88 },
			new[] { -1, 89, 90, 91 },
			new[] { -1, 92, 93, 94 },
		};
		// The job boards 0-5 and the special boards of spe_job_get_board_tbl.
		board_name_tbl = new Dictionary<int, string> {
			[0] = "剣士", [1] = "戦士", [2] = "魔法使い", [3] = "僧侶", [4] = "盗賊", [5] = "狩人", [20] = "侍", [21] = "剣豪", [30] = "忍者",
		};
	}
}
