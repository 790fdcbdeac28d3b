using System;
using System.Collections.Generic;

public partial class gameSystem {
	// The uGUI equipment menu reads its own input; this menu only waits for it to close.
	void menu_uGUIMenu_ctrl(GameLib app) {
		if(!uGUIMenu.IsOpen) {
			menu_uGUIMenu_ret(app);
		}
	}

	void menu_uGUIMenu_draw(GameLib app) { }

	void menu_uGUIMenu_ret(GameLib app) {
		uGUIMenu.Close();
		app.menu_title = "メニュー";
		sel_ctrl_sub_init(app, 2, app.selMnu, 12, 3, 1);
		kill_menu();
	}

	// Records: selGrp is the page, selUse the page count, genCnt the treasure box total.
	const int RIREKI_PAGE = 11;

	void menu_rireki_ctrl(GameLib app) {
		int trg = menu_flick_chk(app, app.selGrp, app.selUse - 1);
		if(trg == 2) {
			menu_flick_set(app, 0, app.selGrp, 1, 1);
		} else if(trg == 3) {
			menu_flick_set(app, app.selUse - 1, app.selGrp, 1, 1);
		}

		if(trg == 0 && app.selUse > 1) {
			if((app.joyCnt & 0x0080) != 0 || (app.joyTrg & _KEY_DIR_SC_UP) != 0) {
				snd_req_sub(app, 0x0016, 1);
				if(app.selGrp > 0) {
					app.menu_pos_add_x = 0;
					app.menu_pos_spd_x = 1;
				} else {
					menu_flick_set(app, app.selUse - 1, app.selGrp, 1, 1);
				}
			} else if((app.joyCnt & 0x0040) != 0 || (app.joyTrg & _KEY_DIR_SC_DN) != 0) {
				snd_req_sub(app, 0x0016, 1);
				if(app.selGrp < app.selUse - 1) {
					app.menu_pos_add_x = 0;
					app.menu_pos_spd_x = -1;
				} else {
					menu_flick_set(app, 0, app.selGrp, 1, 1);
				}
			}
		}

		if(menu_flick_ctrl(app, ref app.selGrp, 1) != 0 && app.menu_flick_jump_idx >= 0) {
			app.selGrp = app.menu_flick_jump_idx;
			app.menu_flick_jump_idx = -1;
		}
	}

	void menu_rireki_draw(GameLib app) {
		int ofy = 288;
		int _x = 12, _y = ofy, otm = 1;

		menu_title_draw(app, 88, 238);
		window_draw(app, 12, ofy, 616, 518, 1, 0, 100);

		draw_kazu_ptn(app, app.selGrp + 1, 1, 310, ofy + 486, 1, 0, 0, 0x00FFFFFF);
		draw_ptn(app, 392, 322, ofy + 486);
		draw_kazu_ptn(app, app.selUse, 1, 346, ofy + 486, 1, 0, 0, 0x00FFFFFF);

		if(app.menu_pos_add_x != 0) {
			// While sliding, the page and its neighbour are drawn into the clipped list window.
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer], 12 + screen_ofx, ofy - screen_ofy, 616, 500, 308, 250);
			clip_enable_flg = false;
			_x -= 12 + screen_ofx;
			_y -= ofy + screen_ofy;
			otm = 2;
		}

		setFont(0, 24);
		setShadowColor(app, 0);
		for(int j = 0; j < otm; j++) {
			int dir = (j != 0 && app.menu_pos_add_x > 0) ? -1 : 1;
			int page = app.selGrp + j * dir;
			if(j > 0 && app.menu_flick_jump_idx >= 0) {
				page = app.menu_flick_jump_idx;
			}
			page = (page + app.selUse) % app.selUse;
			int ofx = _x + app.menu_pos_add_x + 640 * j * dir;

			__setColor(app, 0x00FFB000);
			drawString_sub(app, "宝箱の総数", ofx + 40, _y + 30, 8);
			__setColor(app, 0x00FFFFFF);
			drawString_sub(app, get_str_large_num(app, app.genCnt, 1), ofx + 560, _y + 30, 8);

			for(int i = 0; i < RIREKI_PAGE && page * RIREKI_PAGE + i < rireki_str_tbl.Length; i++) {
				int k = page * RIREKI_PAGE + i;
				drawString_sub(app, rireki_str_tbl[k], ofx + 40, _y + 80 + i * 34, 8);
				drawString_sub(app, get_str_large_num(app, app.scr_hensu[RIREKI_CELL_TOP + k], 1), ofx + 560, _y + 80 + i * 34, 8);
			}
		}

		if(app.menu_pos_add_x != 0) {
			req_flush(1);
			g2d_req_init(layer_zoom[cam_layer]);
			clip_enable_flg = true;
		}

		if(app.selUse > 1) {
			drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
			draw_ptn_sub2(app, 244, 20 - app.sysTim / 4 % 4, ofy + 292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_UP, 20, ofy + 292 + 2, 50, 60, 1, 2);
			draw_ptn_sub2(app, 245, 20 + 532 + app.sysTim / 4 % 4, ofy + 292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
			sys_key_req(KEY_DIR_SC_DN, 20 + 527, ofy + 292 + 2, 50, 60, 1, 2);
		}
	}

	void menu_rireki_ret(GameLib app) {
		app.genCnt = 0;
		app.menu_title = "メニュー";
		sel_ctrl_sub_init(app, 2, app.selMnu, 12, 3, 1);
		kill_menu();
	}

	// Quests of the type (0 main, 1 sub) that are shown (flag non-zero), in list order.
	void set_quest_list(GameLib app, int type) {
		int n = 0;
		foreach(short id in quest_narabi_tbl[type]) {
			if(app.scr_flg[400 + id] != 0) {
				app.have_item_list[n++] = id;
			}
		}
		app.have_item_list_max = n;
	}

	bool quest_active(GameLib app, int idx) {
		int id = app.have_item_list[idx];
		return id >= 9000 || app.scr_flg[400 + id] == 1;
	}

	// List index of the quest in progress: the newest main quest, the first active sub quest; -1 if none.
	int get_top_quest_no(GameLib app) {
		if(app.show_quest == 0) {
			return app.have_item_list_max - 1;
		}
		for(int i = 0; i < app.have_item_list_max; i++) {
			if(quest_active(app, i)) return i;
		}
		return -1;
	}

	// Where the jump button goes: the newest main quest, or the next active sub quest after cur.
	int get_quest_no_end_num(GameLib app, int a, int cur, int dir) {
		if(app.show_quest == 0) {
			return app.have_item_list_max - 1;
		}
		for(int k = 1; k <= app.have_item_list_max; k++) {
			int i = (cur + k) % app.have_item_list_max;
			if(quest_active(app, i)) return i;
		}
		return -1;
	}

	// Treasure boxes per map (a map with none is -1).
	static readonly int[] map_box_num_tbl = { 3, 2, -1, 4, 5, 1 };

	void get_map_item_init(GameLib app) {
		map_item_max_tbl = (int[])map_box_num_tbl.Clone();
	}

	// The box total: every map's boxes, less those of areas whose cell is still 0.
	int get_box_data_cnt(GameLib app) {
		int cnt = 0;
		foreach(int n in map_item_max_tbl) {
			if(n > 0) cnt += n;
		}
		for(int i = 0; i < takara_sousuu_minus_chk.Length / 2; i++) {
			if(app.scr_hensu[takara_sousuu_minus_chk[i * 2]] == 0) {
				cnt -= takara_sousuu_minus_chk[i * 2 + 1];
			}
		}
		return cnt;
	}
}
public partial class gameSystem {
	// Record values: scr_hensu[RIREKI_CELL_TOP + record] (3450 is the job change counter).
	const int RIREKI_CELL_TOP = 3450;

	void init_tables_quest() {
		layer_zoom = new float[] { 1f };
		// Job j's passive skill: rank-1 id j * 3, stored times 3.
		job_passive_skill_tbl = new short[12];
		for(int j = 0; j < 12; j++) job_passive_skill_tbl[j] = (short)(j * 3 * 3);

		// Quest ids 0-2 main, 3-5 sub.
		quest_name_tbl = new[] { "旅立ち", "森の異変", "王都へ", "スライム退治", "薬草集め", "オオカミ討伐" };
		quest_setumei_tbl = new[] {
			new[] { "%Pは村を出て", "東の森を目指すことにした。" },
			new[] { "森の魔物が増えている。", "原因を突き止めよう。" },
			new[] { "王に森のことを", "報告しに行こう。" },
			new[] { "村の畑を荒らす", "スライムを退治してほしい。", "", "村長", "始まりの村", "100ゴールド", "薬草×3", "" },
			new[] { "薬草を集めてきてほしい。", "", "", "薬師", "東の森", "50ゴールド", "", "" },
			new[] { "街道に出るオオカミを", "退治してほしい。", "", "衛兵", "王都街道", "300ゴールド", "鉄の剣", "" },
		};
		quest_narabi_tbl = new[] { new short[] { 0, 1, 2 }, new short[] { 3, 4, 5 } };
		// {quest id, its flag cell, kills needed, progress cell, -, -, 0 progress in scr_hensu / else scr_flg}
		sub_quest_mon_cnt = new short[,] {
			{ 3, 403, 10, 3470, 0, 0, 0 },
			{ 5, 405, 5, 1800, 0, 0, 1 },
		};
		// {cell, boxes}: the boxes of an area are not counted while its cell is 0.
		takara_sousuu_minus_chk = new short[] { 3480, 5 };
		get_map_item_init(null);
		rireki_str_tbl = new[] {
			"転職回数", "戦闘回数", "逃走回数", "全滅回数", "倒した敵の数", "獲得ゴールド", "使ったアイテム",
			"開けた宝箱", "クリアしたクエスト", "習得したスキル", "最大ダメージ", "闘技場の勝利数", "ガチャを引いた回数",
		};
	}
}
