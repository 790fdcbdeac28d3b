using System;
using System.Collections.Generic;

public partial class gameSystem {
	// Stat kinds: 2 STR, 3 VIT, 4 INT, 5 SPD (base + bonus + third share), 6 current HP, 7 current MP,
	// 8 max HP (base + bonus, two cells each), 9 max MP.
	int chr_para_get(GameLib app, int chr, int kind) {
		short[] h = app.scr_hensu;
		switch(kind) {
		case 2: return h[474 + chr] + h[562 + chr] + h[936 + chr];
		case 3: return h[490 + chr] + h[570 + chr] + h[944 + chr];
		case 4: return h[498 + chr] + h[586 + chr] + h[960 + chr];
		case 5: return h[506 + chr] + h[578 + chr] + h[952 + chr];
		case 6: return sint_get2(app, h, 394 + chr, 1115 + chr);
		case 7: return h[410 + chr];
		case 8: return sint_get2(app, h, 402 + chr, 1123 + chr) + sint_get2(app, h, 546 + chr, 1131 + chr);
		case 9: return h[418 + chr] + h[554 + chr] + h[730 + chr];
		}
		return 0;
	}

	// SP is the current MP, kept within 0..max MP.
	void add_chr_sp(GameLib app, int chr, int add) {
		int sp = app.scr_hensu[410 + chr] + add;
		int max = chr_para_get(app, chr, 9);
		if(sp > max) sp = max;
		if(sp < 0) sp = 0;
		app.scr_hensu[410 + chr] = (short)sp;
	}

	// Adds to the bonus cells (kept across jobs): 0 max HP, 1 max MP, 2 STR, 3 VIT, 4 INT, 5 SPD.
	void stat_add_set(GameLib app, int chr, int kind, int add, int flag) {
		switch(kind) {
		case 0: sint_add2(app, app.scr_hensu, 546 + chr, 1131 + chr, add); break;
		case 1: app.scr_hensu[554 + chr] += (short)add; break;
		case 2: app.scr_hensu[562 + chr] += (short)add; break;
		case 3: app.scr_hensu[570 + chr] += (short)add; break;
		case 4: app.scr_hensu[586 + chr] += (short)add; break;
		case 5: app.scr_hensu[578 + chr] += (short)add; break;
		}
	}

	// Attack of the equipped weapon (ids from 100); none equipped gives 0.
	int get_equ_wep_atk(GameLib app, int chr, int kind) {
		int id = app.scr_hensu[514 + chr];
		return id >= 100 ? wep_str_tbl[id - 100] : 0;
	}

	// Job levels stop at the top of the third rank band.
	void job_lv_master_chk(GameLib app, int chr, int job) {
		if(app.scr_hensu[0x0D48 + chr * 0x000C + job] > JOB_LV_MAX) {
			app.scr_hensu[0x0D48 + chr * 0x000C + job] = JOB_LV_MAX;
		}
	}
	const short JOB_LV_MAX = 14;

	// The skills chr knows, ascending, into have_item_list.
	void use_skill_list_set(GameLib app, int kind, int chr, int a4) {
		int n = 0;
		for(int id = 0; id < skill_name_tbl.Length; id++) {
			if(GetSkillLevel(app, chr, id) >= 1) {
				app.have_item_list[n++] = (short)id;
			}
		}
		app.have_item_list_max = n;
	}

	// Icon patterns from 0x1C0: weapon, armour, accessory/head, tool, active skill, passive skill.
	int get_item_icon(int item) {
		if(item >= 100 && item < 200) return 0x1C0;
		if(item >= 200 && item < 280) return 0x1C1;
		if(item >= 280 && item < 400) return 0x1C2;
		return 0x1C3;
	}

	int get_skill_icon(int skill) => skill < SKILL_ACTIVE_TOP ? 0x1C5 : 0x1C4;

	string skl_setumei_chk(GameLib app, int chr, string s, int skill) => s;

	// "%P" in a text stands for the player's name (character 0).
	string get_pname_chg(GameLib app, string s) => s.Replace("%P", get_chr_name(app, 0));

	string get_quest_setumei_chg(GameLib app, string s) => get_pname_chg(app, s);

	// Mana held: the two-cell value of GetParam's slot 12.
	int GetEnergy(GameLib app, int chr) => sint_get(app, app.scr_hensu, 746 + chr * 2);

	// Skills 0-35 are the jobs' passive skills, three ranks each (job j: 3j..3j+2, and
	// job_passive_skill_tbl[j] / 3 == 3j); 36-79 battle techniques in four tiers; 80-94 magic of five
	// elements in three ranks. 94 is the last id the 18-cell skill bits hold.
	const int SKILL_ACTIVE_TOP = 36;
	static readonly string[] skill_passive_names = { "ＨＰアップ", "ＭＰアップ", "ＳＴＲアップ", "ＶＩＴアップ", "ＩＮＴアップ", "ＳＰＤアップ",
		"会心率アップ", "回避率アップ", "魔法防御アップ", "回復量アップ", "獲得ＥＸＰアップ", "獲得ゴールドアップ" };
	static readonly string[] skill_waza_names = { "斬撃", "突き", "連続攻撃", "強撃", "ガード", "挑発", "盗む", "狙い撃ち", "回し蹴り", "癒しの歌", "影縫い" };
	static readonly string[] skill_magic_names = { "炎", "氷", "雷", "風", "光" };
	static readonly string[] rank_str = { "Ⅰ", "Ⅱ", "Ⅲ", "Ⅳ" };

	static string[] SkillNameTable() {
		var t = new List<string>();
		foreach(var s in skill_passive_names) for(int r = 0; r < 3; r++) t.Add(s + rank_str[r]);
		foreach(var s in skill_waza_names) for(int r = 0; r < 4; r++) t.Add(s + rank_str[r]);
		foreach(var s in skill_magic_names) for(int r = 0; r < 3; r++) t.Add(s + "の魔法" + rank_str[r]);
		return t.ToArray();
	}

	static string[] SkillTextTable() {
		var t = new List<string>();
		foreach(var s in skill_passive_names) for(int r = 0; r < 3; r++) { t.Add(s + "の効果を得る"); t.Add("（常時発動・ランク" + (r + 1) + "）"); }
		foreach(var s in skill_waza_names) for(int r = 0; r < 4; r++) { t.Add(s + rank_str[r] + "を使う"); t.Add("（戦闘中に使用）"); }
		foreach(var s in skill_magic_names) for(int r = 0; r < 3; r++) { t.Add(s + "の力で敵を攻撃する"); t.Add("（戦闘中に使用）"); }
		return t.ToArray();
	}
}
