using System;
using System.Collections.Generic;

public partial class gameSystem {
	int party_stat_draw_disable;
	short[][] item_dat_tbl;
	int[] item_price_tbl;
	int[,] kakin_item_para;
	string[][] pre_response_tbl;
	void menu_main_draw(GameLib app, int mode, int flg) { }
	void btl_skill_item_menu(GameLib app) { }
	void name_input_draw(GameLib app, int mode) { }
	void mini_map_draw(GameLib app) { }
	void msg_bup_draw(GameLib app, int x, int y, int chr, int img, int face, int mouth, int tere, int cnt, int alpha) { }
	void menu_bup_draw_sub(GameLib app, int x, int y, int chr, int img, int face, int mouth, int tere, int cnt) { }
	void msg_window_draw(GameLib app, int x, int y, int mode) { }
	void scr_msg_code_set(GameLib app) { }
	void scr_msg_draw(GameLib app) { }
	void scr_name_draw(GameLib app) { }
	int scr_window_chk(GameLib app) => 0;
	bool Scr_lock_chk(GameLib app) => false;
	bool isHideMessageWindow(GameLib app) => false;
	void ply_stat_one_draw_sub(GameLib app, int x, int y, int mode) { }
	void soubi_para_draw(GameLib app, int chr, int item, int x, int y, int slot) { }
}
public partial class gameSystem {
	void init_tables_layers() { }
}
