using System;
using System.Collections.Generic;
using System.Numerics;

public partial class gameSystem {
	public partial class GameLib {
		public string dialog_msg;	// the text dialog() shows
	}

	class MenuEntry { public Action<GameLib> ctrl, draw, ret; }
	struct TouchArea { public int id, x, y, w, h; }

	// The menu stack (top = last) and the touch and drag areas registered this frame.
	readonly List<MenuEntry> menu_stack = new List<MenuEntry>();
	readonly List<TouchArea> key_areas = new List<TouchArea>(), drag_areas = new List<TouchArea>();
	// Key and touch state between frames.
	long key_held_prev;
	int key_rep_cnt;
	bool touch_prev, touch_new;
	int touch_x, touch_y;
	// Drag: started by a new touch, "moved" once it leaves DRAG_MIN, released for one frame.
	bool drag_on, drag_moved, drag_released, drag_in_area, flick_back;
	int drag_sx, drag_sy, analog_base = -1;
	const int DRAG_MIN = 16, FLICK_MIN = 100, FLICK_STEP = 80, KEY_REP_WAIT = 12, KEY_REP_STEP = 4;
	const long KEY_DIRS = 1 | 8 | 64 | 128;
	// The generic cursor of sel_ctrl.
	int sel_kind, sel_cur, sel_count, sel_cols = 1, sel_wrap;
	// Scroll position of each drag button (list).
	readonly int[] drag_btn_start = new int[8];

	void sys_key_req(int id, int x, int y, int w, int h, int a6, int a7) {
		key_areas.Add(new TouchArea { id = id, x = x, y = y, w = w, h = h });
	}
	void drag_area_set(int id, int x, int y, int w, int h, int a6, int a7, int a8, int a9, int a10, int a11, int a12, int a13) {
		drag_areas.Add(new TouchArea { id = id, x = x, y = y, w = w, h = h });
	}
	int get_sc_key_idx(long bits) => BitOperations.TrailingZeroCount(bits) - 14;

	// add_menu/kill_menu take no GameLib: they keep mnuFlg bit 0 on the state in play (the last one handed to
	// an input call, else gameLibWork), and menu_exec resyncs it after each step.
	GameLib cur_app;
	void add_menu(Action<GameLib> ctrl, Action<GameLib> draw, Action<GameLib> ret) {
		menu_stack.Add(new MenuEntry { ctrl = ctrl, draw = draw, ret = ret });
		sync_mnu_flg(cur_app ?? gameLibWork);
	}
	void kill_menu() {
		if (menu_stack.Count == 0) return;
		menu_stack.RemoveAt(menu_stack.Count - 1);
		sync_mnu_flg(cur_app ?? gameLibWork);
	}
	void sync_mnu_flg(GameLib app) {
		if (app == null) return;
		if (menu_stack.Count != 0) app.mnuFlg |= 1; else app.mnuFlg &= ~1;
	}
	// mode 0: the top menu's ctrl (its ret on the back key); mode 1: its draw.
	void menu_exec(GameLib app, int mode) {
		cur_app = app;
		if (menu_stack.Count == 0) return;
		var top = menu_stack[menu_stack.Count - 1];
		if (mode == 0) {
			if ((app.joyTrg & _KEY_DIR_SOFT1) != 0) top.ret(app); else top.ctrl(app);
		}
		else top.draw(app);
		sync_mnu_flg(app);
	}

	void dialog(GameLib app, string msg) {
		cur_app = app;
		app.dialog_msg = msg;
	}
	// The frame runs these while dialogFlg != 0 (instead of the menus), and draws the dialog after cock_wrt.
	void dialog_ctrl(GameLib app) {
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || touch_new) app.dialogFlg = 0;
	}
	void dialog_draw(GameLib app) {
		window_draw(app, 0, 380, 640, 200, 1, 0, 100);
		__setColor(app, 0x00ffffff);
		setShadowColor(app, 0x00000000);
		drawString_sub(app, app.dialog_msg ?? "", 320, 468, 9);
		sys_key_req(KEY_DIR_1, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
	}

	// The host's input for one frame: keys held (bit masks as in joy) and the touch, if any. Sets joy, joyTrg
	// and joyCnt (a touch inside an area that sys_key_req registered last frame sets 1L << id in joyTrg),
	// then clears the registered areas for the new frame.
	public void key_input_set(GameLib app, long held, bool touchDown, int tx, int ty) {
		cur_app = app;
		long touchBits = 0;
		if (touchDown) {
			// The topmost area is the one registered last.
			for (int i = key_areas.Count - 1; i >= 0; i--) {
				var a = key_areas[i];
				if (tx >= a.x && tx < a.x + a.w && ty >= a.y && ty < a.y + a.h) { touchBits = 1L << a.id; break; }
			}
		}
		touch_new = touchDown && !touch_prev;
		drag_released = false;
		if (touch_new) {
			drag_on = true;
			drag_moved = false;
			drag_sx = tx;
			drag_sy = ty;
			analog_base = -1;
			drag_in_area = false;
			foreach (var a in drag_areas)
				if (tx >= a.x && tx < a.x + a.w && ty >= a.y && ty < a.y + a.h) drag_in_area = true;
		}
		else if (!touchDown && drag_on) {
			drag_on = false;
			drag_released = drag_moved;
		}
		if (touchDown) {
			touch_x = tx;
			touch_y = ty;
			if (Math.Abs(tx - drag_sx) > DRAG_MIN || Math.Abs(ty - drag_sy) > DRAG_MIN) drag_moved = true;
		}
		touch_prev = touchDown;

		app.joy = held | touchBits;
		if (drag_on && drag_moved) app.joy |= _KEY_DIR_ANA_ALL3;
		app.joyTrg = (held & ~key_held_prev) | (touch_new ? touchBits : 0);
		app.joyCnt = app.joyTrg;
		long dirs = held & KEY_DIRS;
		if (dirs != 0 && dirs == (key_held_prev & KEY_DIRS)) {
			key_rep_cnt++;
			if (key_rep_cnt >= KEY_REP_WAIT && (key_rep_cnt - KEY_REP_WAIT) % KEY_REP_STEP == 0) app.joyCnt |= dirs;
		}
		else key_rep_cnt = 0;
		key_held_prev = held;
		key_areas.Clear();
		drag_areas.Clear();
	}

	// The generic cursor: kind 1 = one row moved by left/right, kind 2 = a grid of `cols` columns; wrap 1 =
	// wrap at the ends.
	void sel_ctrl_sub_init(GameLib app, int kind, int cur, int count, int cols, int wrap) {
		cur_app = app;
		sel_kind = kind;
		sel_cur = cur;
		sel_count = count;
		sel_cols = cols < 1 ? 1 : cols;
		sel_wrap = wrap;
	}
	void sel_ctrl_init(GameLib app, int kind, int cur, int count) { sel_ctrl_sub_init(app, kind, cur, count, 1, 1); }
	int sel_ctrl(GameLib app) {
		int old = sel_cur, n = sel_count, c = sel_cols;
		if (n <= 0) return sel_cur;
		if ((app.joyCnt & 128L) != 0) {
			if (sel_cur > 0) sel_cur--; else if (sel_wrap != 0) sel_cur = n - 1;
		}
		else if ((app.joyCnt & 64L) != 0) {
			if (sel_cur < n - 1) sel_cur++; else if (sel_wrap != 0) sel_cur = 0;
		}
		else if (sel_kind == 2 && (app.joyCnt & 1L) != 0) {
			if (sel_cur - c >= 0) sel_cur -= c;
			else if (sel_wrap != 0) {
				// To the last row of the same column.
				int col = sel_cur % c;
				if (col < n) sel_cur = col + (n - 1 - col) / c * c;
			}
		}
		else if (sel_kind == 2 && (app.joyCnt & 8L) != 0) {
			if (sel_cur + c < n) sel_cur += c;
			else if (sel_wrap != 0) sel_cur %= c;
		}
		if (sel_cur != old) snd_req_sub(app, KEY_DIR_8, 1);
		return sel_cur;
	}

	// Page flicks: a horizontal drag in drag area 0 moves the page with the finger (menu_pos_add_x); on release
	// past FLICK_MIN it slides to the neighbour page (menu_pos_spd_x -1 next, +1 previous), else springs back.
	void menu_flick_init(GameLib app) {
		cur_app = app;
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = 0;
		app.menu_flick_jump_idx = -1;
		app.menu_flick_jump_csr = -1;
		drag_state_clear();
	}
	void drag_state_clear() {
		drag_on = drag_moved = drag_released = drag_in_area = flick_back = false;
		analog_base = -1;
	}
	// 0 = nothing going on; 1 = a drag or slide in progress; 2 = flicked past the last page (start >=
	// lastStart); 3 = flicked before the first. The page follows the finger only toward a neighbour
	// page: on the first or last page the release's wrap (menu_flick_set) shows the other end.
	int menu_flick_chk(GameLib app, int start, int lastStart) {
		if (app.menu_pos_spd_x != 0 || flick_back) return 1;
		if (!drag_in_area || !drag_moved) return 0;
		int dx = touch_x - drag_sx;
		if (drag_on) {
			app.menu_pos_add_x = Math.Clamp(dx, start >= lastStart ? 0 : -640, start <= 0 ? 0 : 640);
			return 1;
		}
		if (!drag_released) return 0;
		drag_released = false;
		drag_in_area = false;
		if (dx <= -FLICK_MIN) {
			if (start >= lastStart) return 2;
			app.menu_pos_spd_x = -1;
		}
		else if (dx >= FLICK_MIN) {
			if (start <= 0) return 3;
			app.menu_pos_spd_x = 1;
		}
		else flick_back = app.menu_pos_add_x != 0;
		return 1;
	}
	void menu_flick_set(GameLib app, int page, int start, int perPage, int a5) {
		app.menu_flick_jump_idx = page * perPage;
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = app.menu_flick_jump_idx < start ? 1 : -1;
		flick_back = false;
	}
	// One slide step; 1 when a slide ends (start moved by a page unless a jump is pending).
	int menu_flick_ctrl(GameLib app, ref int start, int perPage) {
		if (flick_back) {
			int d = Math.Min(Math.Abs(app.menu_pos_add_x), FLICK_STEP);
			app.menu_pos_add_x -= Math.Sign(app.menu_pos_add_x) * d;
			if (app.menu_pos_add_x == 0) flick_back = false;
			return 0;
		}
		if (app.menu_pos_spd_x == 0) return 0;
		app.menu_pos_add_x += app.menu_pos_spd_x * FLICK_STEP;
		if (Math.Abs(app.menu_pos_add_x) < 640) return 0;
		if (app.menu_flick_jump_idx < 0) start -= app.menu_pos_spd_x * perPage;
		app.menu_pos_add_x = 0;
		app.menu_pos_spd_x = 0;
		return 1;
	}
	// Clears the touch state of the page indicator (its drag).
	void page_window_touch_init(GameLib app) {
		cur_app = app;
		drag_state_clear();
	}

	// Up/down within the current page (the caller wraps when idx did not move); left/right or the page arrows
	// (touch 12/13) slide to the neighbour page, wrapping round at the ends.
	void item_csr_ctrl3(GameLib app, int perPage, int count, int cols, ref int idx, ref int start) {
		if ((app.joyCnt & 1L) != 0) {
			if (idx - cols >= start) { idx -= cols; snd_req_sub(app, KEY_DIR_8, 1); }
		}
		else if ((app.joyCnt & 8L) != 0) {
			if (idx + cols < start + perPage && idx + cols < count) { idx += cols; snd_req_sub(app, KEY_DIR_8, 1); }
		}
		else if (count > perPage && ((app.joyCnt & 128L) != 0 || (app.joyTrg & _KEY_DIR_SC_UP) != 0)) {
			snd_req_sub(app, KEY_DIR_8, 1);
			if (start > 0) { app.menu_pos_add_x = 0; app.menu_pos_spd_x = 1; }
			else menu_flick_set(app, (count - 1) / perPage, start, perPage, 1);
		}
		else if (count > perPage && ((app.joyCnt & 64L) != 0 || (app.joyTrg & _KEY_DIR_SC_DN) != 0)) {
			snd_req_sub(app, KEY_DIR_8, 1);
			if (start + perPage < count) { app.menu_pos_add_x = 0; app.menu_pos_spd_x = -1; }
			else menu_flick_set(app, 0, start, perPage, 1);
		}
	}
	// Up/down through the whole list on itemIdx, wrapping at the ends; itemIdxSta scrolls so the cursor stays
	// within the `rows` rows shown.
	void item_csr_ctrl(GameLib app, int rows, int count, int cols) {
		if (count <= 0) return;
		int old = app.itemIdx;
		if ((app.joyCnt & 1L) != 0) {
			app.itemIdx -= cols;
			if (app.itemIdx < 0) app.itemIdx = count - 1;
		}
		else if ((app.joyCnt & 8L) != 0) {
			app.itemIdx += cols;
			if (app.itemIdx >= count) app.itemIdx = 0;
		}
		if (app.itemIdx == old) return;
		snd_req_sub(app, KEY_DIR_8, 1);
		if (app.itemIdx < app.itemIdxSta) app.itemIdxSta = app.itemIdx / cols * cols;
		else if (app.itemIdx >= app.itemIdxSta + rows * cols) app.itemIdxSta = (app.itemIdx / cols - rows + 1) * cols;
	}
	// A touch on row r (touch id 14 + r) picks start + r; touching the selected row confirms it (select key).
	int item_list_ctrl(GameLib app, int idx, int start, int a4, int rows, int a6) {
		for (int r = 0; r < rows; r++) {
			if ((app.joyTrg & (1L << (14 + r))) == 0) continue;
			if (start + r == idx) app.joyTrg |= _KEY_DIR_SELECT;
			else snd_req_sub(app, KEY_DIR_8, 1);
			return start + r;
		}
		return idx;
	}
	// Drag buttons: a list's scroll position. Lists scroll by the analog drag (_KEY_DIR_ANA_ALL3 and
	// analog_item_start_idx_move), so no button is dragged on its own here.
	void drag_button_init(int id, int kind, int a3, int a4, int count, int rows, int cols, int start) { drag_btn_start[id] = start; }
	int drag_button_stat_chk(int id) => 0;
	void drag_button_idx_chk(int id, int start) { drag_btn_start[id] = start; }
	// While a touch drag is held: start follows the finger, one row per rowH pixels (up = later rows).
	void analog_item_start_idx_move(GameLib app, int kind, int a3, int a4, int rowH, int a6, int count, int rows, int cols, ref int start) {
		if (!drag_on || rowH <= 0) return;
		if (analog_base < 0) analog_base = start;
		int s = analog_base + (drag_sy - touch_y) / rowH * cols;
		start = Math.Clamp(s, 0, Math.Max(count - rows * cols, 0));
	}
}
