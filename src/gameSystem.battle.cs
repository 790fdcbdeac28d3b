using System;
using System.Collections.Generic;

public partial class gameSystem {
	bool cam_shake_flg;
	int cam_shake_time, cam_shake_time2;
	void bskill_master_chk(GameLib app, int slot, int mode) { }
	void lvup_dat_set(GameLib app, int chr, int mode) { }
	void magic_master_chk(GameLib app, int slot, int element) { }
	int now_get_skill_max(GameLib app, int slot) => 0;
	int soubi_kouka_chk(GameLib app, int slot, int effect) => 0;
	void para_chg_dat_set(GameLib app, int slot, int item, int ofs, int para, int a, int b, int msg, int value, int flag) { }
	void para_all_up_set(GameLib app, int slot, int item, int ofs) { }
	void item_kouka_msg_set(GameLib app, int item, int mode) { }
	int btl_mission_end_chk(GameLib app, int type, int arg) => 0;
	int get_item_draw_height(GameLib app) => 1;
	int st_icon_draw_num_get(GameLib app, int stat, int mode) => 0;
	string get_ply_job(GameLib app, int chr, int job, int mode) => "";
	string GetBoardName(int board, int mode = 0) => "";
	int abs(int v) => Math.Abs(v);
}
public partial class gameSystem {
	void init_tables_battle() { }
}
