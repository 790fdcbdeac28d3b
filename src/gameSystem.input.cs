using System;
using System.Collections.Generic;

public partial class gameSystem {
	public partial class GameLib {
		public string dialog_msg;	// the text dialog() shows
	}

	void sys_key_req(int id, int x, int y, int w, int h, int a6, int a7) { }
	void drag_area_set(int id, int x, int y, int w, int h, int a6, int a7, int a8, int a9, int a10, int a11, int a12, int a13) { }
	int get_sc_key_idx(long bits) => 0;
	void add_menu(Action<GameLib> ctrl, Action<GameLib> draw, Action<GameLib> ret) { }
	void kill_menu() { }
	void menu_exec(GameLib app, int mode) { }
	void dialog(GameLib app, string msg) { }
	// The frame runs these while dialogFlg != 0 (instead of the menus), and draws the dialog after cock_wrt.
	void dialog_ctrl(GameLib app) { }
	void dialog_draw(GameLib app) { }
	// The host's input for one frame: keys held (bit masks as in joy) and the touch, if any. Sets joy, joyTrg
	// and joyCnt (a touch inside an area that sys_key_req registered last frame sets 1L << id in joyTrg),
	// then clears the registered areas for the new frame.
	public void key_input_set(GameLib app, long held, bool touchDown, int tx, int ty) { }
	void sel_ctrl_sub_init(GameLib app, int kind, int cur, int count, int cols, int wrap) { }
	void sel_ctrl_init(GameLib app, int kind, int cur, int count) { }
	int sel_ctrl(GameLib app) => 0;
	void menu_flick_init(GameLib app) { }
	int menu_flick_chk(GameLib app, int start, int lastStart) => 0;
	void menu_flick_set(GameLib app, int page, int start, int perPage, int a5) { }
	int menu_flick_ctrl(GameLib app, ref int start, int perPage) => 0;
	void page_window_touch_init(GameLib app) { }
	void item_csr_ctrl3(GameLib app, int perPage, int count, int cols, ref int idx, ref int start) { }
	void item_csr_ctrl(GameLib app, int rows, int count, int cols) { }
	int item_list_ctrl(GameLib app, int idx, int start, int a4, int rows, int a6) => idx;
	void drag_button_init(int id, int kind, int a3, int a4, int count, int rows, int cols, int start) { }
	int drag_button_stat_chk(int id) => 0;
	void drag_button_idx_chk(int id, int start) { }
	void analog_item_start_idx_move(GameLib app, int kind, int a3, int a4, int rowH, int a6, int count, int rows, int cols, ref int start) { }
}
