using System;
using System.Collections.Generic;

public partial class gameSystem {
	// Inventory: scr_hensu[ITEM_NUM_BASE + id] = count of item id (0..480) held and not equipped.
	// Cells 5000..5480 are used by nothing else, and they are saved with the script variables.
	const int ITEM_NUM_BASE = 5000;
	const int ITEM_NUM_MAX = 481;
	// Equip slots 5..8 (selEqu) hold their item per character in four 8-cell blocks from here (5488..5519).
	const int SOUBI_EXT_BASE = 5488;

	// Base stats by job at level 0, and their growth per level: [job, stat] (0 HP, 1 MP, 2 STR, 3 VIT, 4 INT, 5 SPD).
	static readonly short[,] lv_base_tbl = {
		{ 60, 10, 12, 10,  5,  8 }, { 40, 30,  5,  6, 14,  8 }, { 45, 25,  6,  8, 12,  7 }, { 48, 12,  9,  7,  6, 14 },
		{ 70,  8, 11, 14,  4,  5 }, { 50, 12, 10,  8,  6, 12 }, { 62,  6, 14,  9,  4, 10 }, { 44, 20,  6,  6, 11, 10 },
		{ 42, 18,  7,  6, 10, 13 }, { 38, 34,  4,  5, 15,  7 }, { 58, 10, 15, 10,  6, 11 }, { 50, 14, 11,  7,  8, 15 },
	};
	static readonly short[,] lv_growth_tbl = {
		{ 12, 2, 3, 2, 1, 2 }, {  8, 6, 1, 1, 4, 2 }, {  9, 5, 1, 2, 3, 2 }, { 10, 2, 2, 1, 1, 4 },
		{ 14, 1, 2, 4, 1, 1 }, { 10, 2, 2, 2, 1, 3 }, { 13, 1, 4, 2, 1, 2 }, {  9, 4, 1, 1, 3, 3 },
		{  9, 3, 2, 1, 2, 4 }, {  8, 7, 1, 1, 4, 1 }, { 12, 2, 4, 2, 1, 3 }, { 10, 3, 3, 1, 2, 4 },
	};

	void Update_Counter(GameLib app, int idx, int add) {
		app.scr_hensu[idx] = (short)Math.Min(app.scr_hensu[idx] + add, short.MaxValue);
	}

	// Base stat `kind` at level lv for the job held in scr_hensu[3394 + chr] (the job menu puts its candidate there).
	int lv_base_data_get(GameLib app, int kind, int chr, int lv) {
		int job = app.scr_hensu[3394 + chr];
		return lv_base_tbl[job, kind] + lv_growth_tbl[job, kind] * lv;
	}

	// kind 0: all held, equipped ones included (the buy limit); kind 1: held and not equipped (what can be sold).
	int get_have_item_num(GameLib app, int item, int kind, int flag) {
		if (item < 0 || item >= ITEM_NUM_MAX) return 0;
		int n = app.scr_hensu[ITEM_NUM_BASE + item];
		if (kind == 0 && item >= 100) {
			for (int chr = 0; chr < 8; chr++) {
				for (int slot = 0; slot < soubi_idx_tbl.Length; slot++) {
					if (app.scr_hensu[soubi_idx_tbl[slot] + chr] == item) n++;
				}
			}
		}
		return n;
	}

	int player_num_get(GameLib app) {
		int n = 0;
		for (int k = 0; k < 4; k++) {
			if (app.scr_hensu[269 + k] >= 0) n++;
		}
		return n;
	}

	string get_chr_name(GameLib app, int id) {
		return (id >= 0 && id < chr_name_tbl.Length) ? chr_name_tbl[id] : "";
	}

	string get_job_name(GameLib app, int job, int lv) {
		return GetJobName(lv, job);
	}

	// The job level as shown (stored level + 1), for both flags.
	int get_ply_job_lv(GameLib app, int chr, int job, int flag) {
		return app.scr_hensu[3400 + chr * 12 + job] + 1;
	}

	// Changes chr's job and rewrites the base stats for it at chr's level, so the stats equal the job menu's preview.
	void ply_job_chg(GameLib app, int chr, int job, int flag) {
		app.scr_hensu[3394 + chr] = (short)job;
		lv_base_set(app, chr);

		int hp = sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr), max = chr_para_get(app, chr, 8);
		if (hp > max) sint_add2(app, app.scr_hensu, 394 + chr, 1115 + chr, max - hp);
		max = chr_para_get(app, chr, 9);
		if (app.scr_hensu[410 + chr] > max) app.scr_hensu[410 + chr] = (short)max;
	}

	// Writes chr's base stats for the job held at chr's level: HP (two cells 402/1123), MP, STR, VIT, INT, SPD.
	void lv_base_set(GameLib app, int chr) {
		int lv = app.scr_hensu[738 + chr];
		sint_add2(app, app.scr_hensu, 402 + chr, 1123 + chr, lv_base_data_get(app, 0, chr, lv) - sint_get2(app, app.scr_hensu, 402 + chr, 1123 + chr));
		app.scr_hensu[418 + chr] = (short)lv_base_data_get(app, 1, chr, lv);
		app.scr_hensu[474 + chr] = (short)lv_base_data_get(app, 2, chr, lv);
		app.scr_hensu[490 + chr] = (short)lv_base_data_get(app, 3, chr, lv);
		app.scr_hensu[498 + chr] = (short)lv_base_data_get(app, 4, chr, lv);
		app.scr_hensu[506 + chr] = (short)lv_base_data_get(app, 5, chr, lv);
	}

	void ply_job_add(GameLib app, int chr, int job) {
		app.scr_hensu[3390 + chr] |= (short)(1 << job);
	}

	// Item id band that fits an equip slot (soubi_idx_tbl index): 0 weapon, 1 armour, 2 head, 3..8 accessories.
	static void soubi_band(int slot, out int lo, out int hi) {
		switch (slot) {
		case 0: lo = 100; hi = 200; break;
		case 1: lo = 200; hi = 280; break;
		case 2: lo = 280; hi = 300; break;
		default: lo = 300; hi = 400; break;
		}
	}

	// Weapon kind bit of a weapon id: 25 ids a kind (100 swords 1, 125 bows 2, 150 staves 4, 175 daggers 8),
	// matched against chr_soubi_job_tbl[job, 0].
	static int wep_kind_get(int item) {
		return 1 << ((item - 100) / 25);
	}

	// have_item_list = 9999 (unequip), then the held items that fit the slot and, for weapons, chr's job.
	void soubi_list_set(GameLib app, int chr, int slot) {
		int lo, hi, n = 0;
		soubi_band(slot, out lo, out hi);
		app.have_item_list[n++] = 9999;
		for (int id = lo; id < hi; id++) {
			if (app.scr_hensu[ITEM_NUM_BASE + id] <= 0) continue;
			if (slot == 0 && (chr_soubi_job_tbl[app.scr_hensu[3394 + chr], 0] & wep_kind_get(id)) == 0) continue;
			app.have_item_list[n++] = (short)id;
		}
		app.have_item_list_max = n;
	}

	// shop_item_list[0..5] = state of slots 3..8: 0 open, 2 paid slot still locked (7: sys_save[133+chr], 8: [143+chr]).
	void skill_soubi_chk(GameLib app, int chr) {
		for (int i = 0; i < 6; i++) app.shop_item_list[i] = 0;
		if (app.sys_save[133 + chr] == 0) app.shop_item_list[7 - 3] = 2;
		if (app.sys_save[143 + chr] == 0) app.shop_item_list[8 - 3] = 2;
	}

	// Puts item in chr's slot (9999 empties it: -1); the old item goes back to the inventory and the new one leaves it,
	// and the old item's raises come off chr's stats while the new one's go on.
	void item_soubi(GameLib app, int slot, int item, int chr, int a5, int a6) {
		int cell = soubi_idx_tbl[slot] + chr;
		int old = app.scr_hensu[cell];
		if (old >= 100) {
			app.scr_hensu[ITEM_NUM_BASE + old]++;
			equ_up_stat_add(app, chr, old, -1);
		}
		if (item == 9999) {
			app.scr_hensu[cell] = -1;
		}
		else {
			app.scr_hensu[ITEM_NUM_BASE + item]--;
			app.scr_hensu[cell] = (short)item;
			equ_up_stat_add(app, chr, item, 1);
		}
	}

	// Equipment's share of each stat, by equ_up_stat_tbl's columns: 1 MP, 2 STR, 3 VIT, 4 INT, 5 SPD. Max HP
	// (column 0) has no such cell: it goes on the bonus cells.
	static readonly int[] equ_up_cell_tbl = { 0, 730, 936, 944, 960, 952 };
	void equ_up_stat_add(GameLib app, int chr, int item, int sign) {
		short[] up = equ_up_stat_tbl[item - 100];
		stat_add_set(app, chr, 0, up[0] * sign, 1);
		for (int k = 1; k < up.Length; k++) app.scr_hensu[equ_up_cell_tbl[k] + chr] += (short)(up[k] * sign);
	}

	// Weapon and armour (the slots with a value table): equips the strongest item held when it beats the one worn.
	void saikyou_soubi_set(GameLib app, int chr, int flag) {
		for (int slot = 0; slot < 2; slot++) {
			int cur = app.scr_hensu[soubi_idx_tbl[slot] + chr];
			int best = -1, bestVal = cur >= 100 ? soubi_value_get(slot, cur) : -1;
			soubi_list_set(app, chr, slot);
			for (int i = 0; i < app.have_item_list_max; i++) {
				int id = app.have_item_list[i];
				if (id == 9999) continue;
				if (soubi_value_get(slot, id) > bestVal) {
					bestVal = soubi_value_get(slot, id);
					best = id;
				}
			}
			if (best >= 0) item_soubi(app, slot, best, chr, -1, 0);
		}
	}

	int soubi_value_get(int slot, int id) {
		return slot == 0 ? wep_str_tbl[id - 100] : amr_def_tbl[id - 200];
	}

	// No table links skill items to skills, so there is nothing to re-derive.
	void ace_skill_reset(GameLib app, int chr) { }
}

public partial class gameSystem {
	void init_tables_job() {
		job_str_tbl = new[] {
			"見習い剣士", "剣士", "剣聖",  "見習い魔法使い", "魔法使い", "大魔導士",  "見習い僧侶", "僧侶", "大司教",
			"見習い盗賊", "盗賊", "怪盗",  "見習い騎士", "騎士", "聖騎士",  "見習い狩人", "狩人", "弓聖",
			"見習い武闘家", "武闘家", "拳聖",  "見習い詩人", "吟遊詩人", "楽聖",  "見習い踊り子", "踊り子", "舞姫",
			"見習い召喚士", "召喚士", "幻獣王",  "見習い侍", "侍", "剣豪",  "見習い忍者", "忍者", "影忍",
		};
		job_setumei_tbl = new[] {
			"剣で戦う前衛の職業", "力と体力が伸びやすい",  "攻撃魔法を使う職業", "知力と魔力が伸びやすい",
			"回復魔法を使う職業", "魔力と体力が伸びやすい",  "素早さに優れた職業", "敵から物を盗む",
			"仲間を守る職業", "体力が大きく伸びる",  "弓で戦う職業", "素早さと力が伸びやすい",
			"素手で戦う職業", "力が大きく伸びる",  "歌で仲間を助ける職業", "魔力と素早さが伸びやすい",
			"踊りで敵を惑わす職業", "素早さが伸びやすい",  "幻獣を呼ぶ職業", "魔力が大きく伸びる",
			"刀で戦う特別な職業", "力と素早さが伸びやすい",  "影に生きる特別な職業", "素早さが大きく伸びる",
		};
		// [head * 3 + tier, level within the tier's band (0..2)]: the passive's amount.
		job_passive_data_tbl = new short[18, 3];
		for (int p = 0; p < 18; p++) {
			for (int l = 0; l < 3; l++) job_passive_data_tbl[p, l] = (short)((p % 3 + 1) * 5 + l * 5);
		}
		// {job granted, board ids that grant it}
		spe_job_get_board_tbl = new[] { new[] { 10, 20, 21 }, new[] { 11, 30 } };
		soubi_idx_tbl = new[] { 514, 522, 3192, 530, 466, SOUBI_EXT_BASE, SOUBI_EXT_BASE + 8, SOUBI_EXT_BASE + 16, SOUBI_EXT_BASE + 24 };
		zukan_cam_tbl = new float[,] { { 0f, 1.5f, -6f, 10f, 0f, 0f, 30f } };

		item_nam_tbl = new string[ITEM_NUM_MAX];
		Array.Fill(item_nam_tbl, "");
		wep_str_tbl = new short[100];
		amr_def_tbl = new short[80];
		equ_up_stat_tbl = new short[300][];
		for (int i = 0; i < equ_up_stat_tbl.Length; i++) equ_up_stat_tbl[i] = new short[6];
		foreach (var (id, name) in new[] {
			(1, "薬草"), (2, "上薬草"), (3, "魔法の水"), (4, "毒消し草"), (5, "気付け薬"),
			(100, "ブロンズソード"), (101, "アイアンソード"), (102, "ミスリルソード"), (125, "ショートボウ"), (126, "ロングボウ"),
			(150, "樫の杖"), (151, "魔導の杖"), (175, "ナイフ"), (176, "ダガー"),
			(200, "布の服"), (201, "革の鎧"), (202, "鎖かたびら"), (203, "プレートメイル"), (280, "布の帽子"), (281, "鉄兜"),
			(300, "力の指輪"), (301, "守りの腕輪"), (302, "疾風のブーツ"), (303, "知恵の首飾り"), (304, "命の護符"),
			(401, "エリクサー"), (402, "女神の涙"), (403, "聖水"), (479, "ふくびき券") }) item_nam_tbl[id] = name;
		foreach (var (id, v) in new[] { (100, 5), (101, 12), (102, 25), (125, 8), (126, 16), (150, 4), (151, 10), (175, 6), (176, 11) }) wep_str_tbl[id - 100] = (short)v;
		foreach (var (id, v) in new[] { (200, 2), (201, 6), (202, 10), (203, 18) }) amr_def_tbl[id - 200] = (short)v;
		// Columns as stat_add_set's codes: 0 max HP, 1 max MP, 2 STR, 3 VIT, 4 INT, 5 SPD.
		foreach (var (id, k, v) in new[] { (300, 2, 3), (301, 3, 3), (302, 5, 3), (303, 4, 3), (304, 0, 20) }) equ_up_stat_tbl[id - 100][k] = (short)v;

		// [job, 0]: weapon kind bits the job can hold (1 sword, 2 bow, 4 staff, 8 dagger).
		chr_soubi_job_tbl = new sbyte[,] { { 1 }, { 4 }, { 4 }, { 8 }, { 1 }, { 2 }, { 8 }, { 2 }, { 8 }, { 4 }, { 1 }, { 8 } };
	}

	// Two description lines per item id: [id * 2 + 0..1].
	static string[] ItemTextTable() {
		var t = new string[ITEM_NUM_MAX * 2];
		Array.Fill(t, "");
		foreach (var (id, a, b) in new[] {
			(1, "ＨＰを５０回復する", ""), (2, "ＨＰを２００回復する", ""), (3, "ＭＰを３０回復する", ""),
			(4, "毒を治す", ""), (5, "戦闘不能から復活させる", ""),
			(100, "青銅の剣", "攻撃力＋５"), (101, "鉄の剣", "攻撃力＋１２"), (102, "ミスリルの剣", "攻撃力＋２５"),
			(125, "小さな弓", "攻撃力＋８"), (126, "大きな弓", "攻撃力＋１６"), (150, "樫の木の杖", "攻撃力＋４"),
			(151, "魔力を込めた杖", "攻撃力＋１０"), (175, "小さな刃物", "攻撃力＋６"), (176, "短剣", "攻撃力＋１１"),
			(200, "ただの服", "防御力＋２"), (201, "革の鎧", "防御力＋６"), (202, "鎖で編んだ鎧", "防御力＋１０"),
			(203, "鉄板の鎧", "防御力＋１８"), (280, "布の帽子", ""), (281, "鉄の兜", ""),
			(300, "力が上がる指輪", "ＳＴＲ＋３"), (301, "体力が上がる腕輪", "ＶＩＴ＋３"), (302, "素早さが上がる靴", "ＳＰＤ＋３"),
			(303, "知力が上がる首飾り", "ＩＮＴ＋３"), (304, "最大ＨＰが上がる護符", "ＨＰ＋２０"),
			(401, "ＨＰとＭＰを全回復する", "（ＬＰＰで買える品）"), (402, "戦闘不能から全回復で復活させる", "（ＬＰＰで買える品）"),
			(403, "しばらく弱い敵が出なくなる", "（ＬＰＰで買える品）"), (479, "ふくびきを一回引ける", "") }) { t[id * 2] = a; t[id * 2 + 1] = b; }
		return t;
	}
}
