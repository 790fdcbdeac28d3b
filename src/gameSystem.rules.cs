using System;
using System.Collections.Generic;

public partial class gameSystem {
	void Update_Counter(GameLib app, int idx, int add) { }
	int lv_base_data_get(GameLib app, int kind, int chr, int lv) => 0;
	int get_have_item_num(GameLib app, int item, int kind, int flag) => 0;
	int player_num_get(GameLib app) => 0;
	string get_chr_name(GameLib app, int id) => "";
	string get_job_name(GameLib app, int job, int lv) => "";
	int get_ply_job_lv(GameLib app, int chr, int job, int flag) => 0;
	void ply_job_chg(GameLib app, int chr, int job, int flag) { }
	void ply_job_add(GameLib app, int chr, int job) { }
	void soubi_list_set(GameLib app, int chr, int slot) { }
	void skill_soubi_chk(GameLib app, int chr) { }
	void item_soubi(GameLib app, int slot, int item, int chr, int a5, int a6) { }
	void saikyou_soubi_set(GameLib app, int chr, int flag) { }
	void ace_skill_reset(GameLib app, int chr) { }
}
public partial class gameSystem {
	void init_tables_job() { }
	static string[] ItemTextTable() => new string[0];
}
