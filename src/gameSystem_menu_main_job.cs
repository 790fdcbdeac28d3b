/*
 * Runs the job-change menu and the equipment menu for the party, along with the job-level checks
 * behind passive skills and special job unlocks. Each menu registers a ctrl, draw and ret method
 * through add_menu. The ctrl method reads input and advances a state machine kept in app fields
 * such as selSys, selEqu, selAsk and selOptSta, and the draw method renders from those same
 * fields. Job data lives in app.scr_hensu: 269+n holds the character in party slot n, 3394+chr
 * that character's current job, 3400+chr*KEY_DIR_SC_UP+job the level of that job, and 3390+chr a
 * bitmask of the jobs offered for change. Special jobs are tied to board ids through
 * spe_job_get_board_tbl; spe_job_get records each unlock in scr_flg[1712], and
 * chk_spe_job_get_disp later reports each unlock once.
 */
using UnityEngine;

public partial class gameSystem {
	/// <summary>
	/// When nonzero, tapping the yes/no option that is not yet chosen in the equipment dialog
	/// confirms it at once, instead of only moving the choice.
	/// </summary>
	byte touch_mode;
	/// <summary>
	/// Indexed as [passive_idx, step 0..2]; job_passive_num derives the step from the job level.
	/// </summary>
	short[,] job_passive_data_tbl;
	/// <summary>
	/// Each row holds a camera position (0-2), Euler angles (3-5) and a field of view (6); the
	/// equipment menu uses row 0.
	/// </summary>
	float[,] zukan_cam_tbl;
	/// <summary>
	/// Maps an equipment slot number (selEqu) to the scr_hensu base that, plus the character
	/// number, holds what is equipped there.
	/// </summary>
	int[] soubi_idx_tbl;
	/// <summary>
	/// Each row starts with a job number at [0], followed by the board ids that unlock it; the row
	/// index also selects two flag bits in scr_flg[1712].
	/// </summary>
	int[][] spe_job_get_board_tbl;
	static string[][] menu_sel_str_tbl;
	static string[][] menu_sel_ans_str_tbl;
	/// <summary>
	/// Holds two description lines per job, at job*2 and job*2+1.
	/// </summary>
	string[] job_setumei_tbl;
	
	/// <summary>
　/// 転職リスト作成
　/// </summary>
　/// <param name="app">App.</param>
　/// <param name="chr">Chr.</param>
	void job_list_set(GameLib app, int chr) {
		// Lists every job whose bit is set in scr_hensu[3390+chr], testing bits 0 to
		// KEY_DIR_SC_UP-1, and stores the two get_ply_job_lv values for each job alongside it;
		// mnuMax ends as the entry count. Example: mask 0b101 lists jobs 0 and 2, so mnuMax is 2.
		app.mnuMax = 0;
		for (int i = 0; i < KEY_DIR_SC_UP; i++) {
			if ((app.scr_hensu[3390 + chr] & (1 << i)) != 0) {
				app.shop_item_list[app.mnuMax] = (short)i;
				app.shop_buy_num_list[app.mnuMax] = (short)get_ply_job_lv(app, chr, i, 1);
				app.shop_price_list[app.mnuMax++] = (short)get_ply_job_lv(app, chr, i, 0);
			}
		}
	}

	
	/// <summary>
　/// パッシブスキル効果確認
　/// 
　/// idx = 確認する戦闘者ID
　/// passive_idx = パッシブスキル番号（３種類Ｘ６個
　/// 戻値： 効果有無
　/// </summary>
	int job_passive_chk(GameLib app, int idx, int passive_idx) {
		// passive_idx packs a job as passive_idx/3 and a tier t as passive_idx%3. With L the
		// character's level in that job, the tier is open when L/5 >= t, and the skill counts when
		// L >= 3+5t or the job is the current one. Example: passive_idx 4 gives job 1, tier 1; L 8
		// gives 8/5=1 and 8>=8, so 1. L 6 passes the tier test but returns 1 only while job 1 is
		// current.
		int ret = 0;
		int job_idx, pass_lv1;
		// The slot value is used as the character number, the same key that the 3394 and 3400
		// areas use.
		int job_id = app.scr_hensu[269 + idx];
		int head_idx = passive_idx / 3;

		// Returns 0 early only for idx at or beyond btl_ply_max, and then only in battle or for a
		// negative slot; any other idx goes on to the lookups.
		if ((app.battle_flg == true || job_id < 0) && idx >= app.btl_ply_max) return ret;

		// ジョブIDからシリーズインデックスを取得
		job_idx = app.scr_hensu[3400 + job_id * KEY_DIR_SC_UP + head_idx] / 5;

		// ジョブに設定されてるパッシブスキルのLvを取得
		pass_lv1 = app.scr_hensu[3400 + job_id * KEY_DIR_SC_UP + head_idx];
		if(job_idx >= passive_idx % 3){				// パッシブ開放Lvの判定
			if((pass_lv1 >= 3 + (passive_idx % 3) * 5)||(app.scr_hensu[3394 + job_id] == head_idx)){
				ret = 1;
			}
		}
		return	ret;
	}
	
	
	/// <summary>
	/// Uses the same decoding as job_passive_chk but returns a table value: step = L-5t capped at
	/// 2, read from job_passive_data_tbl[passive_idx, step], or 0 while the tier is closed.
	/// Example: t 1 and L 8 give step 3, capped to 2; L 6 gives step 1. The tier test requires L
	/// &gt;= 5t, so the step read is never negative. The current job plays no part here.
	/// </summary>
	int	job_passive_num(GameLib app, int idx, int passive_idx)		{
		int job_idx;
		int head_idx, pass_lv;
		int job_id = app.scr_hensu[269 + idx];
		int pn = 0;
		
		if ((app.battle_flg == true || job_id < 0) && idx >= app.btl_ply_max) return pn;

		// ジョブIDからシリーズインデックスを取得
		job_idx = app.scr_hensu[3400 + job_id * KEY_DIR_SC_UP + passive_idx / 3] / 5; 
		// The cap does not affect the comparison below, since passive_idx%3 is at most 2.
		if(job_idx > 2) job_idx = 2;						// シリーズインデックス値の調整
		
		head_idx = passive_idx / 3;

		// ジョブに設定されてるパッシブスキルのLvを取得
		pass_lv = app.scr_hensu[3400 + job_id * KEY_DIR_SC_UP + head_idx];
		pass_lv -= (passive_idx % 3) * 5;
		if(pass_lv > 2) pass_lv = 2;

		if(job_idx >= passive_idx % 3){				// パッシブ開放Lvの判定
			pn = job_passive_data_tbl[passive_idx, pass_lv];
		}
		return	pn;
	}

	/// <summary>
	/// 特殊な転職を取得
	/// </summary>
	/// <param name="app"></param>
	/// <param name="board_id"></param>
	void	spe_job_get	(GameLib app, int board_id)		{
		int i, j;
		int board_idx = -1;

		// 対象職業を取得
		for (i = 0; i < spe_job_get_board_tbl.Length; i++){
			for (j = 1; j < spe_job_get_board_tbl[i].Length; j++) {
				if (spe_job_get_board_tbl[i][j] == board_id) {
					board_idx = i;
					break;
				}
			}
			if (board_idx >= 0) {
				break;
			}
		}
		// A board id that is in no row leaves all state unchanged.
		if(board_idx < 0) return;

		// 未確認なら
		if ((app.scr_flg[1712] & (1 << (board_idx * 2))) == 0) {
			// 条件確認
			app.scr_flg[1712] |= (sbyte)(1 << (board_idx * 2));

			// 対象職業を解放する
			for (i = 0; i < 4; i++){
				ply_job_add(app, i, spe_job_get_board_tbl[board_idx][0]);
				app.scr_hensu[ 3400 + ( i * KEY_DIR_SC_UP) + spe_job_get_board_tbl[board_idx][0]] =	5;
			}
		}
	}

	/// <summary>
	/// 特殊な転職を取得のタイミングでダイアログを出す為、情報を取得
	/// </summary>
	/// <param name="app"></param>
	/// <returns></returns>
	int chk_spe_job_get_disp(GameLib app) {
		int i;
		int ret = 0;
		for (i = 0; i < spe_job_get_board_tbl.Length; i++)
		{
			// Selects rows granted by spe_job_get but not yet reported, then sets the report bit
			// so each unlock appears in the returned mask only once. Example: rows 0 and 2 newly
			// granted give 0b101.
			if ((app.scr_flg[1712] & (1 << (i * 2))) != 0 && (app.scr_flg[1712] & (1 << ((i * 2) + 1))) == 0)
			{
				// 未確認なら
				app.scr_flg[1712] |= (sbyte)(1 << ((i * 2) + 1));
				ret |= (1 << i);
			}
		}
		return ret;
	}

	/// <summary>
	/// Returns 1 when board_no appears after index 0 in any row of spe_job_get_board_tbl; no flags
	/// are touched.
	/// </summary>
	int spe_board_chk(GameLib app , int board_no)		{
		int i, j;
		int rt = 0;
		for (i = 0; i < spe_job_get_board_tbl.Length; i++) {
			for (j = 1; j < spe_job_get_board_tbl[i].Length; j++) {
				if (spe_job_get_board_tbl[i][j] == board_no) {
					rt = 1;
					break;
				}
			}
			if (rt != 0) {
				break;
			}
		}
		return rt;
	}
	
	/// <summary>
	/// Opens the job menu at the character chooser (selSys 0, selEqu 0) and registers ctrl, draw
	/// and ret so later frames run them.
	/// </summary>
	void menu_job_init(GameLib app) {
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		
		app.show_equ_sel = 0;
		app.selEqu = 0;
		app.selAsk = 0;
		
		app.genCnt = 0;
		app.selSys = 0;
		app.selUse = 0;
		app.selOptSta = 0;

		sel_ctrl_sub_init(app, 2, app.selUse, app.player_max, 2, 1);
		
		menu_flick_init(app);
		
		app.menu_title = "転職";
		add_menu(menu_job_ctrl, menu_job_draw, menu_job_ret);
	}
	
	void menu_job_ctrl(GameLib app) {
		int cnt, tmp;
		int chk;
		
		chk = 0;
		
		// Input is ignored here while a dialog is up (dialogFlg nonzero).
		if(app.dialogFlg == 0) {
			// selEqu 1 is the yes/no confirmation, where selAsk 0 means yes.
			if(app.selEqu == 1) {
				// A tap in mask 49152 picks an answer and confirms it in the same frame; taps are
				// ignored while any 1225 bit is held in joyCnt.
				if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 49152L) != 0) {
					app.selAsk = get_sc_key_idx(app.joyTrg & 49152L);
					chk = 1;
				}
				if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || chk != 0) {
					snd_req_sub(app, KEY_DIR_9, 1);
					if (app.selAsk == 0) {
						// Changes the character to the highlighted job; selEqu 2 then shows the
						// result message until it is dismissed.
						ply_job_chg(app, app.scr_hensu[269 + app.selUse], app.shop_item_list[app.itemIdx], 0);
						Update_Counter(app, 3450, 1);
						// 表示用情報更新
						app.selEqu = 2;
						analytics_send_idx(app, 84, 1);
					}
					else {
						app.selEqu = 0;
					}
				}
				else if ((app.joyCnt & 9L) != 0){
					snd_req_sub(app, KEY_DIR_8, 1);
					// Key bits 1 and 8 both flip between the two answers.
					app.selAsk = (app.selAsk + 1) & 1;
				}
			}
			else if(app.selEqu == 2) {
				// selEqu 2 waits for a key in mask 17408, then returns to the list.
				if ((app.joyTrg & 17408L) != 0) {
					snd_req_sub(app, KEY_DIR_9, 1);
					app.selEqu = 0;
				}
			}
			else if(app.selSys == 0) {
				// In the character chooser, a tap picks a character and opens it in the same
				// frame.
				if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 245760L) != 0) {
					app.selUse = get_sc_key_idx(app.joyTrg & 245760L);
					sel_ctrl_sub_init(app, 2, app.selUse, app.player_max, 2, 1);
					chk = 1;
				}
				if (((app.joyTrg & gameSystem._KEY_DIR_SELECT) != 0) || chk != 0) {
					snd_req_sub(app, KEY_DIR_9, 1);
					app.selSys = 1;
					app.itemIdx = 0;
					app.itemIdxSta = 0;
					
					// Builds the job list for the chosen character, with the cursor reset to the
					// first page.
					job_list_set(app, app.scr_hensu[ 269 + app.selUse ]);
					
					app.menu_title = string.Format("{0}の転職", get_chr_name(app, app.scr_hensu[ 269 + app.selUse ]));
				}
				else {
					app.selUse = sel_ctrl(app);
				}
			}
			else {
				// cnt becomes the first index of the last page of 4, used for flick checks. mnuMax
				// 9 gives 8; mnuMax 8 gives 8 and then 4.
				cnt = app.mnuMax / 4 * 4;
				if (cnt == app.mnuMax) cnt -= 4;
				
				tmp = menu_flick_chk(app, app.itemIdxSta, cnt);
				// Flick results 2 and 3 jump to the first and last page.
				if(tmp == 2){
					menu_flick_set(app, 0, app.itemIdxSta, 4, 1);
				}
				else if(tmp == 3){
					menu_flick_set(app, cnt / 4, app.itemIdxSta, 4, 1);
				}
				
				if(tmp == 0) {
					if ((app.joyCnt & 1225L) == 0 && (app.joyTrg & 245760L) != 0) {
						// Tapping a different entry moves the cursor there; tapping the entry
						// already under the cursor confirms it.
						cnt = get_sc_key_idx(app.joyTrg & 245760L) + app.itemIdxSta;
						if (app.itemIdx != cnt) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.itemIdx = cnt;
						}
						else {
							chk = 1;
						}
					}
					if (((app.joyTrg & _KEY_DIR_SELECT) != 0) || chk != 0) {
						snd_req_sub(app, KEY_DIR_9, 1);
						// Choosing the character's current job shows a dialog instead of the
						// confirmation.
						if (app.scr_hensu[3394 + app.scr_hensu[ 269 + app.selUse]] == app.shop_item_list[app.itemIdx]) {
							app.sftKeyChg = 0;
							app.dialogFlg = 2;
							dialog(app, "現在の職業と同じです");
						} else {
							app.selEqu = 1;
							app.selAsk = 0;
						}
					}
					else {
						cnt = app.itemIdx;
						item_csr_ctrl3(app, 4, app.mnuMax, 1, ref app.itemIdx, ref app.itemIdxSta);
						// When item_csr_ctrl3 left the cursor in place, bit 1 sends it to the
						// page's last entry (start+3, stepped back below mnuMax) and bit 8 to the
						// page's first entry. Example: start 4 and mnuMax 6 give 4+3=7, stepped
						// down to 5.
						if ((cnt == app.itemIdx)) {
							if ((app.joyCnt & 1L) != 0) {
								snd_req_sub(app, KEY_DIR_8, 1);
								app.itemIdx = app.itemIdx + 4 - 1;
								while (app.itemIdx >= app.mnuMax) {
									app.itemIdx--;
								}
							}
							else if ((app.joyCnt & 8L) != 0) {
								snd_req_sub(app, KEY_DIR_8, 1);
								app.itemIdx = app.itemIdxSta;
							}
						}
					}
				}
				
				cnt = app.itemIdxSta;
				// After a flick scroll, the cursor either takes the requested jump position or
				// moves by as much as the page start did, then is clamped to mnuMax-1.
				tmp = menu_flick_ctrl(app, ref app.itemIdxSta, 4);
				if(tmp != 0) {
					if (app.menu_flick_jump_idx >= 0) {
						app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
						if (app.menu_flick_jump_csr >= 0) {
							app.itemIdx = app.menu_flick_jump_csr;
						}
						app.menu_flick_jump_idx = -1;
						app.menu_flick_jump_csr = -1;
					}
					else {
						app.itemIdx += (app.itemIdxSta - cnt);
					}
					if (app.itemIdx >= app.mnuMax) {
						app.itemIdx = app.mnuMax - 1;
					}
				}
			}
		}
	}

	void menu_job_draw(GameLib app) {
		int i, j, k;
		int yy = 288;
		
		menu_title_draw(app, 88, 238);

		window_draw(app, KEY_DIR_SC_UP, yy, 616, 518, 1, 0, 100);
		draw_ptn_sub2f(app, 310, KEY_DIR_2, yy+154, (606.0f / get_ptn_width(app, 310)), 1.0f, 0, 100, 100, 0, 0, 0, 0, 0, 0);
		
		if (app.selSys == 0) {
			sel_window_draw_sub(app, KEY_DIR_SC_UP, yy, menu_sel_str_tbl[70], menu_sel_ans_str_tbl[70], null, app.player_max, app.selUse, 14, 0, 0, 4, 0);
		}
		else {
			// Writes the highlighted job as the character's current job for a moment, so the stat
			// lookups below show values for that job. The real job k is written back after the six
			// stats; skipping that would leave the previewed job in place.
			j = app.scr_hensu[ 269 + app.selUse ];
			k = app.scr_hensu[3394 + j];
			app.scr_hensu[3394 + j] = app.shop_item_list[app.itemIdx];
			
			__setColor(app, 0x00ffffff);
			for(i = 0; i < 2; i++) {
				drawString_sub(app, job_setumei_tbl[(app.shop_item_list[app.itemIdx] * 2) + i], 320, yy +KEY_DIR_12 + KEY_DIR_17 * i, 9);
			}
			
			drawString_sub(app, "ＨＰ", 58, yy + 98, 8, 24);
			// Each stat is the level-based value for the job plus the character's own bonus. HP is
			// capped at 99999 and the other stats at 9999 before drawing.
			i = lv_base_data_get(app, 0, j, app.scr_hensu[738 + j]) + sint_get2(app, app.scr_hensu, 546 + j, 1131 + j);
			if(i > 99999) i = 99999;
			draw_kazu_ptn(app, i, 1, 164, yy + 102, 0, 12, 0, 0x00ffffff);
			
			drawString_sub(app, "ＭＰ",	58, yy + 98 + 30, 8, 24);
			i = lv_base_data_get(app, 1, j, app.scr_hensu[738 + j]) + app.scr_hensu[554 + j];
			if(i > 9999) i = 9999;
			draw_kazu_ptn(app, i, 1, 164, yy + 102 + 30, 0, 12, 0, 0x00ffffff);

			drawString_sub(app, "ＳＴＲ", 248, yy + 98, 8, 24);
			i = lv_base_data_get(app, 2, j, app.scr_hensu[738 + j]) + app.scr_hensu[562 + j];
			if(i > 9999) i = 9999;
			draw_kazu_ptn(app, i, 1, 370, yy + 102, 0, 12, 0, 0x00ffffff);
			
			drawString_sub(app, "ＶＩＴ", 248, yy + 98 + 30, 8, 24);
			i = lv_base_data_get(app, 3, j, app.scr_hensu[738 + j]) + app.scr_hensu[570 + j];
			if(i > 9999) i = 9999;
			draw_kazu_ptn(app, i, 1, 370, yy + 102 + 30, 0, 12, 0, 0x00ffffff);
			
			drawString_sub(app, "ＩＮＴ", 458, yy + 98, 8, 24);
			i = lv_base_data_get(app, 4, j, app.scr_hensu[738 + j]) + app.scr_hensu[586 + j];
			if(i > 9999) i = 9999;
			draw_kazu_ptn(app, i, 1, 580, yy + 102, 0, 12, 0, 0x00ffffff);
			
			drawString_sub(app, "ＳＰＤ", 458, yy + 98 + 30, 8, 24);
			i = lv_base_data_get(app, 5, j, app.scr_hensu[738 + j]) + app.scr_hensu[578 + j];
			if(i > 9999) i = 9999;
			draw_kazu_ptn(app, i, 1, 580, yy + 102 + 30, 0, 12, 0, 0x00ffffff);	
			
			app.scr_hensu[3394 + j] = (short)k;
			drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
			item_list_draw2(app, 138, yy + 178, 360, KEY_DIR_ANA_ALL3, 0, 80, app.shop_item_list, job_str_tbl, app.itemIdxSta, 4, app.mnuMax, 1, app.itemIdx, 0, KEY_DIR_9, 0, 14, 3);

			// Scroll arrows appear only when there are more than 4 entries, and their touch areas
			// only while no dialog overlay is open.
			if (app.mnuMax > 4) {
				draw_ptn_sub2(app, 244, KEY_DIR_20 - (app.sysTim / 4) % 4, yy + 292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				draw_ptn_sub2(app, 245, 552 + (app.sysTim / 4) % 4, yy + 292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				if (app.selEqu == 0) {
					sys_key_req(KEY_DIR_SC_UP, KEY_DIR_20, yy +292+2, KEY_DIR_ANA_ALL, 60, 1, 2);
					sys_key_req(KEY_DIR_SC_DN, 547, yy + 292+2, KEY_DIR_ANA_ALL, 60, 1, 2);
				}
			}
			// Draws the page counter: the current page is itemIdxSta/4+1, and the total is
			// mnuMax/4 rounded up. Example: mnuMax 8 gives 8/4+1=3, minus 1 because 8%4 is 0, so
			// 2; mnuMax 9 gives 3.
			draw_kazu_ptn(app, app.itemIdxSta / 4 + 1, 1, 310, yy +486, 1, 0, 0, 0x00ffffff);
			draw_ptn(app, 392, 322, yy +486 );
			
			i = app.mnuMax / 4 + 1;
			if (app.mnuMax % 4 == 0) i--;
			draw_kazu_ptn(app, i, 1, 346, yy + 486, 1, 0, 0, 0x00ffffff);
			
			// Any dialog state dims the whole 640x960 screen with a half-alpha black fill before
			// the dialog is drawn.
			if(app.selEqu != 0){
				fillRectRGB(0, 0, 640, 960, 0x7f << 24, 0, 1);
				if(app.selEqu == 1){
					string[] menu;
					menu = new string[2];
					// The job name is looked up with the stored price-list value minus one as its
					// second argument.
					menu[0] = string.Format(menu_sel_str_tbl[68][0], get_job_name(app, app.shop_item_list[app.itemIdx], app.shop_price_list[app.itemIdx] - 1));
					menu[1] = menu_sel_str_tbl[68][1];
					sel_window_draw(app, 0, gameSystem.SYS_KEY_BUTTON_ON, menu, menu_sel_ans_str_tbl[68], 2, app.selAsk, 14, 0, 5);
				}
				else {
					window_draw(app, 0, gameSystem.SYS_KEY_BUTTON_ON, 640, 284, 1, 0, 100);
			
					__setColor(app, 0x00ffffff);
					setShadowColor(app, 0x00000000);
					drawString_sub(app, string.Format("{0}に転職しました", get_job_name(app, app.shop_item_list[app.itemIdx], app.shop_price_list[app.itemIdx] - 1)), 320, 385, 9);
					
					draw_ptn(app, 204, 600, 510 + ((app.sysTim / 4) % 5));
					
					// The result message can be dismissed by a tap anywhere on the screen.
					sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
				}
			}
		}
	}

	/// <summary>
	/// Back steps up one level: from confirmation or result to the list, from the list to the
	/// character chooser, and from the chooser to the restored main-menu selector, with this menu
	/// removed.
	/// </summary>
	void menu_job_ret(GameLib app) {
		if(app.selEqu == 0) {
			if(app.selSys == 0) {
				app.menu_title = "メニュー";
				sel_ctrl_sub_init(app, 2, app.selMnu, KEY_DIR_SC_UP, 3, 1);
				kill_menu();
			}
			else {
				app.menu_title = "転職";
				app.selSys = 0;
			}
		}
		else {
			app.selEqu = 0;
		}		
	}

	/// <summary>
	/// Opens the equipment menu on party slot 0, with slot 3 focused in the slot list (selOptSta
	/// 1).
	/// </summary>
	void menu_skill_soubi_init(GameLib app) {
		int i;
		int j;
		
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		
		app.show_chr_sel = 1;
		app.show_chr = 0;
		app.show_equ_sel = 0;
		
		app.selEqu = 3;
		app.selAsk = 0;
		
		// Delays the preview model build by five ctrl frames.
		app.genCnt = 5;
		
		app.selOptSta = 1;
		
		app.btl_model_del_flg = 0;
		app.btl_model_load_flg = 0;

		// Characters whose model object already exists are posed here and marked in
		// btl_model_load_flg by character number. ctrl releases these differently from models it
		// builds itself.
		for(j = 0; j < 4; j++) {
			if(app.scr_hensu[269 + j] >= 0) {
				i = app.scr_hensu[269 + j];
				
				if(GSYS.cobj_data_obj[i] != null){
					app.equ_wep = app.scr_hensu[514 + i];
					app.equ_amr = app.scr_hensu[522 + i];
					app.equ_ace = app.scr_hensu[530 + i];
					app.equ_hed = app.scr_hensu[3192 + i];
					M_postScale(i, 3.0f, 3.0f, 3.0f);
					M_postTranslate2(i, 0.0f, 0.0f, 0.0f);
					chr_btl_animation_all_stop(app, i, -1);
					btl_animation_req(i, 0, 0.0f, 0);
					app.btl_model_load_flg |= (1 << i);
				}
			}
		}
		
		// The equ_* values set in the loop are replaced with the equipment of the character in
		// party slot 0.
		i = app.scr_hensu[ 269 + app.show_chr ];
		app.equ_wep = app.scr_hensu[ 514 + i ];
		app.equ_amr = app.scr_hensu[ 522 + i ];
		app.equ_ace = app.scr_hensu[ 530 + i ];
		app.equ_hed = app.scr_hensu[ 3192 + i ];
		
		app.sub_cock_draw_cancel_flg = 1;
		
		app.menu_title = "装備";
		
		app.itemIdx = 0;
		app.itemIdxSta = 0;
		soubi_list_set(app, app.scr_hensu[ 269 + app.show_chr ], app.selEqu);
		skill_soubi_chk(app, app.scr_hensu[ 269 + app.show_chr ]);		
		
		j = 0;
		// The camera starts from row 0 of zukan_cam_tbl, after which x and y are overridden.
		_cam = new Vector3(zukan_cam_tbl[j, 0], zukan_cam_tbl[j, 1], zukan_cam_tbl[j, 2]);
		_rot = Quaternion.Euler(zukan_cam_tbl[j, 3], zukan_cam_tbl[j, 4], zukan_cam_tbl[j, 5]);
		field_of_view = zukan_cam_tbl[j, 6];
		_cam.x = -1.73f;
		_cam.y = 1.88f;
		
		add_menu(menu_skill_soubi_ctrl, menu_skill_soubi_draw, menu_skill_soubi_ret);
	}
	
	void menu_skill_soubi_ctrl(GameLib app) {
		int cnt;
		int sta;
		int chk;
		
		int sc = 0;
		int i;

		int tef;

		chk = 0;
		// Remembers the shown character so that a change in this frame can release the old model.
		tef = app.show_chr;
		
		// While bits 17 and 19 of mnuFlg are clear, the normal screen runs: selUse 0 navigates
		// rows and slots, and selUse 1 runs the item list for the focused slot. Otherwise the
		// yes/no dialog branch below runs.
		if((app.mnuFlg & 0xa0000) == 0) {
			cnt = 0;
			if ((app.joyCnt & 1225L) == 0) {
				
				// Touch shortcuts set cnt: 1 for a tap on the already focused slot, which opens
				// it; 2 for a character tap; 4 for the _KEY_DIR_15 skill button.
				if(app.selUse == 0 && (app.joyTrg & 1032192L) != 0) {
					// The tap index plus 3 gives the slot number, since slots run from 3 to 8.
					sta = get_sc_key_idx(app.joyTrg & 1032192L) + 3;
					chk = 1;
					if(app.selEqu != sta) {
						app.selEqu = sta;
						snd_req_sub(app, KEY_DIR_8, 1);
					}
					else {
						cnt = 1;
						chk = 0;
					}
					app.selOptSta = 1;
				}
				else if((app.joyTrg & _KEY_DIR_15) != 0) {
					cnt = 4;
					app.selUse = 0;
				}
				else if((app.joyTrg & 0x1f000000L) != 0) {
					// Character taps arrive from get_sc_key_idx as indices starting at 10.
					sta = get_sc_key_idx(app.joyTrg & 0x1f000000L) - 10;
					if(app.show_chr != sta) {
						app.show_chr = (sbyte)sta;
						cnt = 2;
					}
					app.selOptSta = 1;
					app.selUse = 0;
				}
			}
			
			if(app.selUse == 0) {
				if(app.dialogFlg == 0 && chk == 0) {
					if(cnt == 3) {
						if(app.selEqu >= 3 && app.selEqu < 9 && app.scr_hensu[soubi_idx_tbl[app.selEqu] + app.scr_hensu[269 + app.show_chr]] >= 300) {
							snd_req_sub(app, KEY_DIR_9, 1);
							app.itemIdx = 0;
							app.itemIdxSta = 0;
							app.have_item_list[0] = app.scr_hensu[soubi_idx_tbl[app.selEqu] + app.scr_hensu[269 + app.show_chr]];
							app.selSys = 3;
							menu_stat_skill_init(app);
						}
					}
					else if(app.selOptSta == 0 || cnt == 2) {
						if((app.joyTrg & 128L) != 0) {
							app.show_chr--;
							if(app.show_chr < 0) app.show_chr += app.player_max;
						}
						else if((app.joyTrg & 64L) != 0) {
							app.show_chr++;
							if(app.show_chr >= app.player_max) app.show_chr = 0;
						}
						else if ((app.joyTrg & 1L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 1;
							app.selEqu = 8;
						}
						else if ((app.joyTrg & 8L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 2;
							app.selEqu = 0;
						}
						
						if(tef != app.show_chr) {
							snd_req_sub(app, KEY_DIR_8, 1);
							// A model set up at init is released through g3d_del_req, and any
							// other model through soubi_chr_img_del. Using the wrong one would
							// leave a model loaded. Once released, the character's model is built
							// anew through soubi_chr_img_get on the way back.
							if((app.btl_model_load_flg & (1 << app.scr_hensu[269 + tef])) == 0){
								soubi_chr_img_del(app, app.scr_hensu[269 + tef]);
							}
							else {
								g3d_del_req(GSYS.cobj_data_obj[app.scr_hensu[269 + tef]]);
								app.btl_model_load_flg &= ~(1 << app.scr_hensu[269 + tef]);
							}
							skill_soubi_chk(app, app.scr_hensu[269 + app.show_chr]);
							app.genCnt = 5;
							app.equ_wep = app.scr_hensu[ 514 + app.scr_hensu[ 269 + app.show_chr ] ];
							app.equ_amr = app.scr_hensu[ 522 + app.scr_hensu[ 269 + app.show_chr ] ];
							app.equ_ace = app.scr_hensu[ 530 + app.scr_hensu[ 269 + app.show_chr ] ];
							app.equ_hed = app.scr_hensu[ 3192 + app.scr_hensu[ 269 + app.show_chr ] ];
						}
					}
					else if(app.selOptSta == 2 || cnt == 4) {
						if((app.joyCnt & 1L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 0;
						}
						else if((app.joyCnt & 8L) != 0) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.selOptSta = 1;
							app.selEqu = 3;
						}
						else if((app.joyCnt & 192L) != 0 || cnt == 4) {
							snd_req_sub(app, KEY_DIR_8, 1);
							app.skill_equ_flg = 1;
							app.sub_cock_draw_cancel_flg = 0;
							menu_skill_init(app);
						}
					}
					else if ((app.joyTrg & _KEY_DIR_SELECT) != 0 || cnt == 1) {
						// Reads the slot state at shop_item_list[selEqu-3]: 0 opens the item list,
						// and 2 offers an unlock costing 100 of kakin_hensu[0] through the bit-17
						// dialog, or shows a dialog if the balance is short.
						if(app.shop_item_list[app.selEqu - 3] == 0) {
							snd_req_sub(app, KEY_DIR_9, 1);
							app.selUse = 1;
							app.itemIdx = 0;
							app.itemIdxSta = 0;
							
							soubi_list_set(app, app.scr_hensu[269 + app.show_chr], app.selEqu);
							drag_button_init(0, 1, 373, 61, app.have_item_list_max, 6, 1, app.itemIdxSta);
						}
						else if(app.shop_item_list[app.selEqu - 3] == 2) {
							snd_req_sub(app, KEY_DIR_9, 1);
							if(sint_get(app, app.kakin_hensu, 0) >= 100) {
								app.selAsk = 1;
								app.selOdr = 0;
								app.mnuFlg |= 1 << 17;
							}
							else {
								app.dialogFlg = 4;
								dialog(app, "所持しているＡＮＰが足りません！");
							}
						}
					}
					else {
						// Moving past slot 3 or slot 8 wraps to 8 or 3 and shifts focus to row 2
						// or row 0. This forms a cycle: row 2, slots 3-8, row 0, then back to row
						// 2.
						i = app.selEqu;
						if((app.joyCnt & 1L) != 0) {
							app.selEqu--;
							if(app.selEqu < 3) {
								app.selEqu += 6;
								sc = -1;
							}
						}
						else if((app.joyCnt & 8L) != 0) {
							app.selEqu++;
							if(app.selEqu >= 9) {
								app.selEqu = 3;
								sc = 1;
							}
						}
						if (i != app.selEqu) {
							snd_req_sub(app, KEY_DIR_8, 1);
							if(sc > 0) {
								app.selOptSta = 0;
							}
							else if(sc < 0) {
								app.selOptSta = 2;
							}
						}
					}
				}
			}
			else {
				cnt = app.itemIdx;
				// Analog dragging moves the page start while keeping the cursor at the same offset
				// within the page.
				if ((app.joy & _KEY_DIR_ANA_ALL3) != 0 && (drag_button_stat_chk(0) == 0)) {
					i = app.itemIdx - app.itemIdxSta;
					analog_item_start_idx_move(app, 2, 268, 220, 62, 0, app.have_item_list_max, 6, 1, ref app.itemIdxSta);
					app.itemIdx = app.itemIdxSta + i;
					drag_button_idx_chk(0, app.itemIdxSta);
					
				}
				else {
					app.itemIdx = item_list_ctrl(app, app.itemIdx, app.itemIdxSta, 0, 6, 0);
				}
				
				if (cnt == app.itemIdx && (drag_button_stat_chk(0) == 0)) {
					item_csr_ctrl(app, 6, app.have_item_list_max, 1);
					drag_button_idx_chk(0, app.itemIdxSta);
				}
				
				if (drag_button_stat_chk(0) == 0) {
					// Equips only on a select press in a frame where the cursor did not move, with
					// a non-empty list and a non-negative entry; ace_skill_reset follows the
					// equip.
					if (cnt == app.itemIdx && (app.joyTrg & gameSystem._KEY_DIR_SELECT) != 0 && app.have_item_list_max > 0 && app.have_item_list[app.itemIdx] >= 0) {
						snd_req_sub(app, KEY_DIR_9, 1);
						app.selUse = 0;
						item_soubi(app, app.selEqu, app.have_item_list[app.itemIdx], app.scr_hensu[269 + app.show_chr], -1 ,0);
						
						ace_skill_reset(app, app.scr_hensu[269 + app.show_chr]);
					}
				}
			}
			
			// Counts the delay down; when it reaches zero, a preview model is built only for a
			// character not marked by init.
			if(app.genCnt != 0) {
				app.genCnt--;
				if(app.genCnt == 0 && (app.btl_model_load_flg & (1 << app.scr_hensu[269 + app.show_chr])) == 0) {
					soubi_chr_img_get(app, app.show_chr, 3.0f, 3.0f, 3.0f, app.equ_wep, app.equ_amr, app.equ_ace, app.equ_hed);
				}
			}
		}
		else {
			if ((app.joyCnt & 1225L) == 0) {
				if(app.selAsk == 1) {
					// Tap mask 12582912 yields answer 0 or 1 after subtracting 8; tapping the
					// answer already chosen confirms it.
					if((app.joyTrg & 12582912L) != 0) {
						sta = get_sc_key_idx(app.joyTrg & 12582912L) - 8;
						if(app.selOdr != sta) {
							app.selOdr = sta;
							if(touch_mode == 0) {
								snd_req_sub(app, KEY_DIR_8, 1);
							}
							else {
								chk = 1;
							}
						}
						else chk = 1;
					}
				}
				else if((app.joyTrg & gameSystem._KEY_DIR_9) != 0) {
					chk = 1;
				}
			}
			if((app.joyTrg & (gameSystem._KEY_DIR_SELECT | gameSystem._KEY_DIR_SOFT1)) != 0 || chk != 0) {
				if((app.joyTrg & gameSystem._KEY_DIR_SELECT) != 0 || chk != 0) {
					snd_req_sub(app, KEY_DIR_9, 1);
					if(app.selAsk == 1) {
						// Answer 0 closes the dialog without any change.
						if(app.selOdr == 0) {
							app.mnuFlg &= ~0xa0000;
						}
						else {
							// The unlock path sets a per-character flag in sys_save at 133+chr
							// (143+chr for slot 8), deducts 100, sets the slot state to 0 and
							// saves both arrays at once.
							if((app.mnuFlg & (1 << 17)) != 0) {
								sta = 133;
								if(app.selEqu == 8) {
									sta = 143;
								}
								sta += app.scr_hensu[269 + app.show_chr];
								app.sys_save[sta] = 1;
								sint_add(app, app.kakin_hensu, 0, -100);
								app.shop_item_list[app.selEqu - 3] = 0;

								data_idx_save(app, app.sys_save, 0, 0, 256);
								data_idx_save_short(app, app.kakin_hensu, 6, 0, app.kakin_hensu.Length);
								kakin_point_update(app);
							}
							else if(app.selEqu == 9) {
								i = app.scr_hensu[269 + app.show_chr];
								saikyou_soubi_set(app, i, 0);
							}
							else {
								sta = 0;
								while(sta < player_num_get(app)) {
									i = app.scr_hensu[269 + sta];
									saikyou_soubi_set(app, i, 0);
									sta++;
								}
							}
							// selAsk 2 shows the result; the next confirm closes it and resets
							// selAsk and selOdr.
							app.selAsk = 2;
						}
					}
					else if(app.selAsk == 2) {
						app.mnuFlg &= ~0xa0000;
						app.selAsk = 0;
						app.selOdr = 0;
					}
				}
				else if((app.joyTrg & gameSystem._KEY_DIR_SOFT1) != 0) {
					snd_req_sub(app, KEY_DIR_9, 1);
					app.mnuFlg &= ~0xa0000;
				}
				
				// Every confirm or cancel in the dialog sets bit 0x02 of cptDrw.
				app.cptDrw |= 0x02;
			}
			else if((app.joyCnt & 192L) != 0 && app.selAsk == 1) {
				snd_req_sub(app, KEY_DIR_8, 1);
				app.selOdr = (app.selOdr + 1) & 1;
			}
		}
	}
}
