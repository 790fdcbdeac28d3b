using System;
using System.Collections.Generic;

public partial class gameSystem {
	int chr_para_get(GameLib app, int chr, int kind) => 0;
	void add_chr_sp(GameLib app, int chr, int add) { }
	void stat_add_set(GameLib app, int chr, int kind, int add, int flag) { }
	int get_equ_wep_atk(GameLib app, int chr, int kind) => 0;
	void job_lv_master_chk(GameLib app, int chr, int job) { }
	void use_skill_list_set(GameLib app, int kind, int chr, int a4) { }
	int get_item_icon(int item) => 0x1C0;
	int get_skill_icon(int skill) => 0x1C0;
	string skl_setumei_chk(GameLib app, int chr, string s, int skill) => s;
	string get_pname_chg(GameLib app, string s) => s;
	string get_quest_setumei_chg(GameLib app, string s) => s;
	int GetEnergy(GameLib app, int chr) => 0;
	static string[] SkillNameTable() => new string[0];
	static string[] SkillTextTable() => new string[0];
}
