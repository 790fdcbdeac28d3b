using System;
using System.Collections.Generic;

public partial class gameSystem {
	void menu_uGUIMenu_ctrl(GameLib app) { }
	void menu_uGUIMenu_draw(GameLib app) { }
	void menu_uGUIMenu_ret(GameLib app) { }
	void menu_rireki_ctrl(GameLib app) { }
	void menu_rireki_draw(GameLib app) { }
	void menu_rireki_ret(GameLib app) { }
	void set_quest_list(GameLib app, int type) { }
	int get_top_quest_no(GameLib app) => -1;
	int get_quest_no_end_num(GameLib app, int a, int cur, int dir) => -1;
	void get_map_item_init(GameLib app) { }
	int get_box_data_cnt(GameLib app) => 0;
}
public partial class gameSystem {
	void init_tables_quest() { }
}
