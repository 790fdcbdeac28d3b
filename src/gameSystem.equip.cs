/*
 * Draws the equipment screen and runs it together with the two menus it opens: the skill list and
 * the skill-item detail. Each frame the draw code finds the shown character at scr_hensu[269 +
 * show_chr] and registers touch areas with sys_key_req. On the next input frame, a touch on one of
 * those areas comes back as a joyTrg bit with that area's id. While a dialog bit (mask 0xa0000 of
 * mnuFlg) is set, the screen's own areas are not registered. The two sub-menus are pushed with
 * add_menu, and menu_exec calls their ret handlers on the back key; each ret handler ends with
 * kill_menu, which pops that menu.
 */
using System;
using System.Collections.Generic;

// The equipment screen (menu_skill_soubi_init / _ctrl in gameSystem_menu_main_job.cs), its skill list and its
// skill-item detail.
public partial class gameSystem {
	// Labels of the equip slots selEqu 3..8.
	static readonly string[] soubi_slot_str_tbl = { "スロット１", "スロット２", "スロット３", "スロット４", "スロット５", "スロット６" };

	// Highlight of a focused row or button, only while keys drive the menu (sys_save[31]); the main menu's grid too.
	bool soubi_focus(GameLib app, bool on, out int type, out int sel) {
		// These are the unfocused defaults: type 16, sel 2 and white, which the caller also gets
		// whenever this returns false.
		type = 16;
		sel = 2;
		__setColor(app, 0x00ffffff);
		if(!on || app.sys_save[KEY_DIR_17] == 0) return false;
		// Bit 0x4000 on type, sel 3 and yellow together give the focused look.
		type |= 0x4000;
		sel = 3;
		__setColor(app, 0x00ffff00);
		return true;
	}

	void menu_skill_soubi_draw(GameLib app) {
		int i, id, type, sel;
		int chr = app.scr_hensu[269 + app.show_chr];
		int yy = 288;
		// Bits 17 and 19 of mnuFlg mark the open dialogs; while either is set, the screen
		// registers no row or button areas, so only the dialog's own areas take touches.
		bool keys = (app.mnuFlg & 0xa0000) == 0;

		menu_title_draw(app, 88, 238);

		// Option row: the paid points and the skill button.
		window_draw(app, KEY_DIR_SC_UP, yy, 616, 64, 1, 0, 100);
		__setColor(app, 0x00ffffff);
		setShadowColor(app, 0x00000000);
		drawString_sub(app, "ＡＮＰ", 32, yy + 20, 8, 24);
		draw_kazu_ptn(app, sint_get(app, app.kakin_hensu, 0), 1, 120, yy + 24, 0, 12, 0, 0x00ffffff);
		soubi_focus(app, app.selOptSta == 2, out type, out sel);
		window_draw(app, 448, yy + 6, 168, 52, type, sel, 100);
		drawString_sub(app, "スキル", 532, yy + 20, 9, 24);
		// Touch id 29 becomes bit 1L << 29 of joyTrg in the next key_input_set.
		if(keys) sys_key_req(29, 448, yy + 6, 168, 52, 1, 2);

		// Slots selEqu 3..8, or the candidate list while choosing.
		yy = 366;
		if(app.selUse == 0) {
			for(i = 0; i < 6; i++) {
				soubi_focus(app, app.selOptSta == 1 && app.selEqu == i + 3, out type, out sel);
				window_draw(app, KEY_DIR_SC_UP, yy + i * 62, 616, 58, type, sel, 100);
				drawString_sub(app, soubi_slot_str_tbl[i], 32, yy + i * 62 + 17, 8, 24);
				// A value of 2 shows the slot as locked, offering it at 100 points instead of
				// naming an item.
				if(app.shop_item_list[i] == 2) {
					drawString_sub(app, "ロック中", 200, yy + i * 62 + 17, 8, 24);
					drawString_sub(app, "100ＡＮＰ", 470, yy + i * 62 + 17, 8, 24);
				}
				else {
					id = app.scr_hensu[soubi_idx_tbl[i + 3] + chr];
					// Below 100 (a new game's 0) is empty, as item_soubi counts it.
					drawString_sub(app, id < 100 ? "なし" : item_nam_tbl[id], 200, yy + i * 62 + 17, 8, 24);
				}
				// Slot i gets touch id 14 + i, so the six slots use ids 14..19.
				if(keys) sys_key_req(14 + i, KEY_DIR_SC_UP, yy + i * 62, 616, 58, 1, 2);
			}
		}
		else {
			// Names of the rows on the page; 9999 is the unequip entry.
			for(i = 0; i < 6 && app.itemIdxSta + i < app.have_item_list_max; i++) {
				id = app.have_item_list[app.itemIdxSta + i];
				app.menu_one_page_data[i] = id == 9999 ? GetItemText(9999) : id < 0 ? "" : item_nam_tbl[id];
			}
			window_draw(app, KEY_DIR_SC_UP, yy, 616, 372, 1, 0, 100);
			__setColor(app, 0x00ffffff);
			// The whole screen becomes drag area 0, so a touch starting anywhere sets drag_in_area
			// in the next frame's input.
			drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
			item_list_draw2(app, 40, 373, 560, 56, 0, 61, app.have_item_list, app.menu_one_page_data, app.itemIdxSta, 6, app.have_item_list_max, 1, app.itemIdx, 0, 6, 0, 14, 0);
		}

		// Stats of the shown character.
		int[] p = GetParam(app, chr);
		string[] lbl = { "ＬＶ", "攻撃", "防御", "素早", "知力" };
		// Each entry of idx picks the GetParam column for the label at the same position, for
		// example 攻撃 is p[5].
		int[] idx = { 0, 5, 6, 9, 10 };
		__setColor(app, 0x00ffffff);
		for(i = 0; i < 5; i++) {
			drawString_sub(app, lbl[i], 24 + i * 122, 746, 8, 24);
			draw_kazu_ptn(app, p[idx[i]], 1, 84 + i * 122, 750, 0, 12, 0, 0x00ffffff);
		}

		// Character tabs, one per party slot.
		for(i = 0; i < app.player_max; i++) {
			// The shown character's tab keeps sel 3 even without key focus, so it stays marked
			// when touch drives the menu.
			if(!soubi_focus(app, app.selOptSta == 0 && app.show_chr == i, out type, out sel) && app.show_chr == i) {
				sel = 3;
			}
			window_draw(app, KEY_DIR_SC_UP + i * 124, 800, 120, 72, type, sel, 100);
			drawString_sub(app, get_chr_name(app, app.scr_hensu[269 + i]), KEY_DIR_SC_UP + i * 124 + 60, 824, 9, 24);
			if(keys) sys_key_req(24 + i, KEY_DIR_SC_UP + i * 124, 800, 120, 72, 1, 2);
		}

		if(!keys) {
			// Alpha 0x7f darkens the whole 640x960 screen under the dialog.
			fillRectRGB(0, 0, 640, 960, 0x7f << 24, 0, 1);
			window_draw(app, 0, gameSystem.SYS_KEY_BUTTON_ON, 640, 284, 1, 0, 100);
			__setColor(app, 0x00ffffff);
			setShadowColor(app, 0x00000000);
			bool unlock = (app.mnuFlg & (1 << 17)) != 0;
			// With selAsk 1 the dialog asks a question with two buttons (touch ids 22 and 23); any
			// other value shows the result message.
			if(app.selAsk == 1) {
				drawString_sub(app, unlock ? "このスロットを100ＡＮＰで解放しますか？" : "最強装備にしますか？", 320, 300, 9);
				for(i = 0; i < 2; i++) {
					soubi_focus(app, app.selOdr == i, out type, out sel);
					window_draw(app, 96 + i * 240, 400, 208, 80, type, sel, 100);
					drawString_sub(app, ask_str[i], 200 + i * 240, 428, 9, 24);
					sys_key_req(22 + i, 96 + i * 240, 400, 208, 80, 1, 2);
				}
			}
			else {
				drawString_sub(app, unlock ? "スロットを解放しました" : "最強装備にしました", 320, 385, 9);
				// sysTim / 4 % 5 cycles the patterns 510..514, one step every four frames.
				draw_ptn(app, 204, 600, 510 + ((app.sysTim / 4) % 5));
				// The whole screen is one area, so any touch sets the KEY_DIR_9 bit.
				sys_key_req(KEY_DIR_9, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
			}
		}
	}

	void menu_skill_soubi_ret(GameLib app) {
		// Back unwinds one layer at a time: the dialog, then the item list, then the menu.
		if((app.mnuFlg & 0xa0000) != 0) {
			// One clear closes whichever dialog is open, the unlock one or the best-equipment one.
			app.mnuFlg &= ~0xa0000;
		}
		else if(app.selUse == 1) {
			app.selUse = 0;
		}
		else {
			int chr = app.scr_hensu[269 + app.show_chr];
			// With the character's bit of btl_model_load_flg clear, the preview image is deleted;
			// with it set, the 3D object is deleted instead.
			if((app.btl_model_load_flg & (1 << chr)) == 0) {
				soubi_chr_img_del(app, chr);
			}
			else {
				g3d_del_req(GSYS.cobj_data_obj[chr]);
			}
			app.btl_model_load_flg = 0;
			app.show_chr_sel = 0;
			app.sub_cock_draw_cancel_flg = 0;
			app.menu_title = "メニュー";
			// Restores the main menu's 3-column wrapping grid cursor at selMnu before this screen
			// is popped.
			sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 3, 1);
			kill_menu();
		}
	}

	// The skill list of the shown character.
	void menu_skill_init(GameLib app) {
		// This fills have_item_list; the cursor and the page start then restart at the top.
		use_skill_list_set(app, 0, app.scr_hensu[269 + app.show_chr], 17);
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		app.menu_title = "スキル";
		add_menu(menu_skill_ctrl, menu_skill_draw, menu_skill_ret);
	}

	void menu_skill_ctrl(GameLib app) {
		int cnt = app.itemIdx;
		// A touch on a row comes first; only when it leaves itemIdx unchanged do the up/down keys
		// move the cursor.
		app.itemIdx = item_list_ctrl(app, app.itemIdx, app.itemIdxSta, 0, 6, 0);
		if(cnt == app.itemIdx) {
			item_csr_ctrl(app, 6, app.have_item_list_max, 1);
		}
	}

	void menu_skill_draw(GameLib app) {
		int i, id;
		int chr = app.scr_hensu[269 + app.show_chr];

		menu_title_draw(app, 88, 238);
		window_draw(app, KEY_DIR_SC_UP, 288, 616, 518, 1, 0, 100);
		__setColor(app, 0x00ffffff);
		setShadowColor(app, 0x00000000);
		// Returning here on an empty list keeps the description lookup below from reading
		// have_item_list[itemIdx].
		if(app.have_item_list_max == 0) {
			drawString_sub(app, "覚えているスキルがありません", 320, 400, 9);
			return;
		}
		for(i = 0; i < 6 && app.itemIdxSta + i < app.have_item_list_max; i++) {
			app.menu_one_page_data[i] = GetSkillName(app.have_item_list[app.itemIdxSta + i]);
		}
		item_list_draw2(app, 40, 300, 560, 56, 0, 61, app.have_item_list, app.menu_one_page_data, app.itemIdxSta, 6, app.have_item_list_max, 1, app.itemIdx, 0, 6, 0, 14, 0);
		// The two description lines of the skill under the cursor.
		id = app.have_item_list[app.itemIdx];
		for(i = 0; i < 2; i++) {
			// Each skill owns two description entries, at id * 2 and id * 2 + 1.
			drawString_sub(app, skl_setumei_chk(app, chr, skill_setumei_tbl[id * 2 + i], id), 32, 690 + i * KEY_DIR_16, 8, 24);
		}
	}

	void menu_skill_ret(GameLib app) {
		app.skill_equ_flg = 0;
		// Restores the equipment screen's title and sets sub_cock_draw_cancel_flg to 1 on leaving
		// the skill list.
		app.sub_cock_draw_cancel_flg = 1;
		app.menu_title = "装備";
		kill_menu();
	}

	// The detail of the skill item in have_item_list[0].
	void menu_stat_skill_init(GameLib app) {
		// The empty ctrl means only the back key acts here: it reaches menu_stat_skill_ret through
		// menu_exec.
		add_menu(a => { }, menu_stat_skill_draw, menu_stat_skill_ret);
	}

	void menu_stat_skill_draw(GameLib app) {
		int id = app.have_item_list[0];
		menu_title_draw(app, 88, 238);
		window_draw(app, KEY_DIR_SC_UP, 288, 616, 300, 1, 0, 100);
		__setColor(app, 0x00ffffff);
		setShadowColor(app, 0x00000000);
		drawString_sub(app, item_nam_tbl[id], 320, 320, 9, 32);
		// Each '\n'-separated line of the item text is drawn KEY_DIR_16 pixels below the one
		// before.
		string[] s = GetItemText(id).Split('\n');
		for(int i = 0; i < s.Length; i++) {
			drawString_sub(app, s[i], 40, 400 + i * KEY_DIR_16, 8, 24);
		}
	}

	void menu_stat_skill_ret(GameLib app) {
		app.selSys = 0;
		kill_menu();
	}

	// The equipment screen's camera and 3D preview.
	UnityEngine.Vector3 _cam;
	UnityEngine.Quaternion _rot;
	float field_of_view;
}
