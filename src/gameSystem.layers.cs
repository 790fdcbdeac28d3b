using System;
using System.Collections.Generic;

public partial class gameSystem {
	public partial class GameLib {
		// Layers whose opening code this program lacks (paid menu 1<<26, shop 4096, name entry 65536): the
		// frame asks cock_wrt for each bit set here.
		public int layer_open;
		// The script message: the text pending (lines split by '\n', null = none), the lines prepared for
		// this frame and the count of characters shown so far.
		public string scr_msg_str;
		public string[] scr_msg_line = new string[4];
		public int scr_msg_pos;
		// Set by a script's "hide window" action: layer 8 then draws no window.
		public bool msg_window_hide_flg;
	}

	int party_stat_draw_disable;
	short[][] item_dat_tbl;
	int[] item_price_tbl;
	int[,] kakin_item_para;
	string[][] pre_response_tbl;

	// Main menu labels, by place (3 columns, 4 rows); an empty place opens nothing.
	static readonly string[] menu_main_str = { "転職", "装備", "装備一覧", "クエスト", "実績", "", "", "", "", "", "", "" };
	// Portrait patterns by character: body (+ picture number - 1), face, mouth, blush (+ type - 1).
	static readonly int[,] bup_ptn_tbl = { { 600, 620, 630, 640 }, { 650, 670, 680, 690 }, { 700, 720, 730, 740 }, { 750, 770, 780, 790 } };

	void menu_main_init(GameLib app) {
		app.mnuFlg |= 2;
		app.menu_title = "メニュー";
		sel_ctrl_sub_init(app, 2, app.selMnu, 12, 3, 1);
	}

	void menu_main_ctrl(GameLib app) {
		int chk = 0;
		if ((app.joyTrg & _KEY_DIR_SOFT1) != 0) {
			app.mnuFlg &= ~2;
			return;
		}
		if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & (0xFFFL << 14)) != 0) {
			app.selMnu = get_sc_key_idx(app.joyTrg & (0xFFFL << 14));
			chk = 1;
		}
		if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || chk != 0) {
			Action<GameLib>[] open = { menu_job_init, menu_skill_soubi_init, menu_soubi_init, menu_memo_init, menu_rireki_init };
			if (app.selMnu >= 0 && app.selMnu < open.Length) {
				snd_req_sub(app, KEY_DIR_9, 1);
				open[app.selMnu](app);
			}
		} else {
			app.selMnu = sel_ctrl(app);
		}
	}

	void menu_main_draw(GameLib app, int mode, int flg) {
		draw_menu_back(app);
		time_gold_draw(app, 0, 0);
		party_stat_draw(app, -1, -1, 0, 0, 0, 1);
		if ((flg & KEY_DIR_2) != 0) {
			return;
		}
		window_draw(app, 88, 238, 464, 58, 1, 0, 100);
		setFont(0, KEY_DIR_18);
		__setColor(app, 0xffffff);
		drawString_sub(app, "メニュー", 320, 250, 9);
		window_draw(app, 12, 288, 616, 518, 1, 0, 100);
		setFont(0, KEY_DIR_10);
		for (int i = 0; i < 12; i++) {
			int x = 24 + i % 3 * 200;
			int y = 304 + i / 3 * 124;
			soubi_focus(app, i == app.selMnu, out int type, out int sel);
			window_draw(app, x, y, 192, 108, type, sel, 100);
			if (menu_main_str[i] != "") {
				drawString_sub(app, menu_main_str[i], x + 96, y + 42, 9);
			}
			sys_key_req(14 + i, x, y, 192, 108, 1, 2);
		}
	}

	// The acting member's skills (or items, item_use_mode 1) over the battle status area.
	void btl_skill_item_menu(GameLib app) {
		int per = 4;
		int chr = app.scr_hensu[269 + app.btl_act_que_tbl[0]];
		string[] names = new string[per];
		for (int i = 0; i < per && app.itemIdxSta + i < app.have_item_list_max; i++) {
			int id = app.have_item_list[app.itemIdxSta + i];
			names[i] = app.item_use_mode == 1 ? item_nam_tbl[id] : skill_name_tbl[id];
		}
		window_draw(app, 0, 536, 640, 424, 1, 0, 100);
		setFont(0, KEY_DIR_10);
		__setColor(app, 0xffffff);
		drawString_sub(app, get_chr_name(app, chr), 20, 548, 8);
		item_list_draw2(app, 20, 584, 600, 64, 0, 72, app.have_item_list, names, app.itemIdxSta, per, app.have_item_list_max, 1, app.itemIdx, 0, 6, 0, 14, 0);
		if (app.have_item_list_max > 0) {
			int id = app.have_item_list[app.itemIdx];
			for (int ix = 0; ix < 2; ix++) {
				string s = app.item_use_mode == 1 ? get_quest_setumei_chg(app, item_setumei_tbl[(id << 1) + ix]) : skl_setumei_chk(app, chr, skill_setumei_tbl[id * 2 + ix], id);
				drawString_sub(app, s, 20, 880 + ix * KEY_DIR_22, 8);
			}
		}
	}

	void name_input_draw(GameLib app, int mode) {
		window_draw(app, 0, 300, 640, 300, 1, 0, 100);
		setFont(0, KEY_DIR_18);
		__setColor(app, 0xffffff);
		drawString_sub(app, "名前を入力してください", 320, 330, 9);
		window_draw(app, 120, 420, 400, 72, 8, 0, 100);
		drawString_sub(app, get_chr_name(app, 0), 320, 438, 9);
		setFont(0, KEY_DIR_10);
	}

	void mini_map_draw(GameLib app) {
		if (app.mini_map_wait > 0) {
			return;
		}
		window_draw(app, 472 - screen_ofx, 56 - screen_ofy, 160, 160, 1, 0, 100);
	}

	void msg_bup_draw(GameLib app, int x, int y, int chr, int img, int face, int mouth, int tere, int cnt, int alpha) {
		int row = chr & 3;
		draw_ptn_sub2(app, bup_ptn_tbl[row, 0] + img - 1, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
		int[] over = { face, mouth, tere };
		for (int k = 0; k < 3; k++) {
			if (over[k] > 0) {
				draw_ptn_sub2(app, bup_ptn_tbl[row, k + 1] + over[k] - 1, x, y, 100, 100, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
			}
		}
	}

	void menu_bup_draw_sub(GameLib app, int x, int y, int chr, int img, int face, int mouth, int tere, int cnt) {
		msg_bup_draw(app, x, y, chr, img, face, mouth, tere, cnt, 100);
	}

	void msg_window_draw(GameLib app, int x, int y, int mode) {
		window_draw(app, x, y, screen_width, 170, 1, 0, 100);
	}

	// Prepares the script message's lines and shows one more character each frame.
	void scr_msg_code_set(GameLib app) {
		string[] src = app.scr_msg_str == null ? new string[0] : app.scr_msg_str.Split('\n');
		string old = string.Join("\n", app.scr_msg_line);
		int len = 0;
		for (int i = 0; i < app.scr_msg_line.Length; i++) {
			app.scr_msg_line[i] = i < src.Length ? src[i] : null;
			len += app.scr_msg_line[i] == null ? 0 : app.scr_msg_line[i].Length;
		}
		if (string.Join("\n", app.scr_msg_line) != old) {
			app.scr_msg_pos = 0;
		}
		if (app.scr_msg_pos < len) {
			app.scr_msg_pos++;
		}
	}

	void scr_msg_draw(GameLib app) {
		int rest = app.scr_msg_pos;
		for (int ix = 0; ix < app.scr_msg_line.Length; ix++) {
			string s = app.scr_msg_line[ix];
			if (s == null || rest <= 0) {
				continue;
			}
			int n = Math.Min(s.Length, rest);
			rest -= n;
			// In the window at the top, or in the text box (y 360) that cock_wrt draws with scr_tbox_msg_flg.
			int top = app.scr_tbox_msg_flg != 0 ? 360 : KEY_DIR_10;
			_code_drawString(app, s.Substring(0, n), 0, 0xffff, 40 - screen_ofx, top - screen_ofy + 40 + ix * app.fontHeight, 0, 0xffff, 0, 0, 0);
		}
	}

	void scr_name_draw(GameLib app) {
		if (app.bupNum[app.bup_active_pos] == 0) {
			return;
		}
		window_draw(app, 12 - screen_ofx, 4 - screen_ofy, 200, 44, 8, 0, 100);
		setFont(0, KEY_DIR_10);
		__setColor(app, 0xffffff);
		drawString_sub(app, get_chr_name(app, app.bupChr[app.bup_active_pos]), 112 - screen_ofx, 12 - screen_ofy, 9);
		app.draw_name_flg = true;
	}

	int scr_window_chk(GameLib app) {
		foreach (string s in app.scr_msg_line) {
			if (!string.IsNullOrEmpty(s)) {
				return 1;
			}
		}
		return 0;
	}

	bool Scr_lock_chk(GameLib app) => scr_window_chk(app) != 0;

	bool isHideMessageWindow(GameLib app) => app.msg_window_hide_flg;

	// The party's status: mode 1 the battle bar (a row per member, 32 px apart), else one 160-px
	// column per member (the shop's top panel).
	void ply_stat_one_draw_sub(GameLib app, int x, int y, int mode) {
		setFont(0, KEY_DIR_10);
		for (int slot = 0; slot < app.player_max; slot++) {
			int chr = app.scr_hensu[269 + slot];
			int hp, hpMax, mp, mpMax;
			if (mode == 1) {
				hp = app.btl_chr_hp[slot];
				hpMax = app.btl_chr_hp_max[slot];
				mp = app.btl_chr_sp[slot];
				mpMax = app.btl_chr_sp_max[slot];
			} else {
				hp = sint_get2(app, app.scr_hensu, 394 + chr, 1115 + chr);
				hpMax = chr_para_get(app, chr, 8);
				mp = app.scr_hensu[410 + chr];
				mpMax = app.scr_hensu[418 + chr] + app.scr_hensu[554 + chr] + app.scr_hensu[730 + chr];
			}
			int col = 0xffffff;
			if (hp <= 0) {
				col = 0x808080;
			} else if (hpMax / 5 > hp) {
				col = 0xff432e;
			} else if (app.draw_stat_str_chg_tim != 0) {
				col = 0xffff00;
			}
			int px = x, py = y;
			if (mode == 1) {
				py = y + slot * 32;
			} else {
				px = x + slot * 160;
				window_draw(app, px, py + 12, 156, 172, 1, 0, 100);
				py += 20;
			}
			__setColor(app, 0xffffff);
			drawString_sub(app, get_chr_name(app, chr), px + 10, py, 8);
			int hx = mode == 1 ? px + 220 : px + 10;
			int hy = mode == 1 ? py : py + 40;
			drawString_sub(app, "ＨＰ", hx, hy, 8);
			draw_kazu_ptn(app, hp, 1, hx + 104, hy, 0, KEY_DIR_SC_UP, 0, col);
			drawString_sub(app, "/", hx + 106, hy, 8);
			draw_kazu_ptn(app, hpMax, 1, hx + 150, hy, 0, KEY_DIR_SC_UP, 0, 0xffffff);
			int mx = mode == 1 ? px + 420 : px + 10;
			int my = mode == 1 ? py : py + 76;
			drawString_sub(app, "ＭＰ", mx, my, 8);
			draw_kazu_ptn(app, mp, 1, mx + 104, my, 0, KEY_DIR_SC_UP, 0, app.draw_stat_str_chg_tim != 0 ? 0xffff00 : 0xffffff);
			drawString_sub(app, "/", mx + 106, my, 8);
			draw_kazu_ptn(app, mpMax, 1, mx + 150, my, 0, KEY_DIR_SC_UP, 0, 0xffffff);
		}
	}

	// The attack (weapons) or defence change if chr wore item in slot, in the member's column.
	void soubi_para_draw(GameLib app, int chr, int item, int x, int y, int slot) {
		int diff = soubi_para_val(item) - soubi_para_val(GetEquipIndex(app, chr, slot));
		if (diff == 0) {
			return;
		}
		int col = diff > 0 ? 0x66ff66 : 0xff432e;
		__setColor(app, col);
		drawString_sub(app, diff > 0 ? "▲" : "▼", x + 10, y + 136, 8);
		draw_kazu_ptn(app, Math.Abs(diff), 1, x + 40, y + 136, 1, KEY_DIR_SC_UP, 0, col);
		__setColor(app, 0xffffff);
	}

	// GetItemParam's value: attack for weapons (100..199), defence for armour (from 200, as far as the table goes).
	int soubi_para_val(int id) {
		if (id < 100) return 0;
		if (id < 200) return GetItemParam(id, 0);
		return id - 200 < amr_def_tbl.Length ? GetItemParam(id, 1) : 0;
	}
}
public partial class gameSystem {
	void init_tables_layers() {
		// Column 0: type flags (bits 0-3 weapon kinds, 0x100 other equipment), column 2: use kind.
		item_dat_tbl = new short[481][];
		item_price_tbl = new int[481];
		for (int id = 0; id < 481; id++) {
			item_dat_tbl[id] = new short[3];
			if (id >= 100 && id < 200) {
				item_dat_tbl[id][0] = (short)(1 << ((id - 100) / 25));
			} else if (id >= 200 && id < 400) {
				item_dat_tbl[id][0] = 0x100;
			}
			item_price_tbl[id] = id < 400 ? (id + 1) * 10 : -1;
		}
		for (int id = 20; id < 30; id++) {
			item_dat_tbl[id][2] = (short)(id < 25 ? KEY_DIR_ASTER : 85);
		}
		// Paid goods, by shop entry: item id, price, -, bundle size, owned cap.
		kakin_item_para = new int[,] { { 401, 100, 0, 1, 99 }, { 402, 300, 0, 5, 10 }, { 403, 500, 0, 10, 20 } };
		// Replies of characters 1.., two lines per option.
		pre_response_tbl = new string[][] {
			new[] { "ありがとう！", "大事に使うね。", "まあまあかな。", "次に期待してる。", "いらないよ……", "持って帰って。" },
			new[] { "うれしいです！", "一生の宝物です。", "ありがとうございます。", "使わせてもらいます。", "困ります……", "ほかの人にどうぞ。" },
			new[] { "気が利くな！", "恩に着る。", "悪くない。", "もらっておこう。", "興味ないな。", "しまっておけ。" },
		};
	}
}
