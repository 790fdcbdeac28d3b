public partial class gameSystem {
/// <summary>
/// Renders one frame's screen layers, each layer picked by a bit in flg. Each section that runs ORs
/// its bit into ret. Any bits that called routines leave in app.clrDrw are merged in at the end, so
/// the caller learns which layers were handled this call. Sections run in a fixed order, so later
/// ones paint over earlier ones.
/// </summary>
private int cock_wrt(GameLib app, int flg) {
   int ret=0;
   int efe_no = 0;
   // clrDrw is zeroed first so that only bits raised during this call reach ret at the end.
   app.clrDrw = 0;
   app.draw_name_flg = false;
   // Bit 1 is only echoed back to ret; no drawing is tied to it here.
   if((flg & 1) != 0) {
	   ret |= 1;
   }
   if((flg & 2) != 0) {
       // The status bar appears only in these phases, and only while no battle result, jump or end
       // state is active.
       if (app.gamPha == KEY_DIR_20 || app.gamPha == KEY_DIR_ALL || app.gamPha == KEY_DIR_MAX)
		{
			if ((app.btl_result_flg == false) && (app.btl_jump != 1) && (app.btl_end_flg == false))
			{
				window_draw(app, 0, 536, 640, 138,
					1, 0, 100);
				// Three separators are spaced KEY_DIR_18 apart from y 560, and each is scaled to
				// 628 pixels by dividing by the pattern's width.
				for (int ix = 0; ix < 3; ix++ )
				{
					draw_ptn_sub2f(app, 310, 6, 560 + ix * KEY_DIR_18, 628f / get_ptn_width(app, 310), 1, 0, 100, 100, 0, 0, 0, 0, 0, 0);
				}
				ply_stat_one_draw_sub(app, 0, 538, 1);
				// This counts down by one per frame and stops at zero, so a nonzero value times
				// how long the changed status text stays.
				if (app.draw_stat_str_chg_tim != 0)
				{
					app.draw_stat_str_chg_tim--;
				}
			}
		}
		// When the KEY_DIR_2 bit is also present, bit 8 is removed from flg. The message window
		// section below then runs only if scr_msg_win_put_flg forces it, yet 8 is still reported
		// in ret.
		if((flg & (KEY_DIR_2)) != 0) {
		    flg &= ~8;
		    ret |= 8;
		}
		ret |= 2;
   }
   if((flg & (SYS_KEY_BUTTON_MOVE_END)) != 0) {
	scr_msg_code_set(app);
	// Only the low 7 bits of efe_draw_flg are compared. For any listed effect, while mov_next_flg
	// is false, bit 8 is dropped and the message window is skipped.
	if ((app.efe_draw_flg & 127) == 2 || (app.efe_draw_flg & 127) == 3 || (app.efe_draw_flg & 127) == 1 || (app.efe_draw_flg & 127) == 14 || (app.efe_draw_flg & 127) == KEY_DIR_SC_DN || (app.efe_draw_flg & 127) == KEY_DIR_2 || (app.efe_draw_flg & 127) == KEY_DIR_1) {
	    if (app.mov_next_flg == false) {
		    flg &= ~8;
		}
	}
	ret |= SYS_KEY_BUTTON_MOVE_END;
   }
   // A nonzero scr_flg[KEY_DIR_MAX] turns on a full-screen tint. It is drawn only in the two field
   // phases, with no menu open and cptDrw bit 4096 clear.
   if(app.scr_flg[KEY_DIR_MAX] != 0) {
	if(app.gamPha == KEY_DIR_SC_DN || app.gamPha == KEY_DIR_26) {
	    if(app.mnuFlg == 0 && (app.cptDrw & 4096) == 0) {
		// The blend mode comes from the flag minus one and is set back to 0 right after the fill.
		// This keeps the mode from applying to i3d_flush or the mini map.
		shared_data.alpha_mode = (sbyte)(app.scr_flg[KEY_DIR_MAX] - 1);
		efe_no = sint_get(app, app.scr_hensu, 262);
		// The colour's low bytes come from script value 262, and its alpha comes from
		// scr_flg[USER_KEY_BUTTON_MAX] as a 0 to 100 percentage. For example, 50 gives 50*255/100
		// = 127.
		fillRectRGB(0, 0, 640 , 960, (((efe_no >> 0) & 0xff) & 0xff) | ((((efe_no >> 8) & 0xff) & 0xff) << 8) | ((((efe_no >> KEY_DIR_2) & 0xff) & 0xff) << KEY_DIR_2) | (((app.scr_flg[USER_KEY_BUTTON_MAX]*255/100) & 0xff) << KEY_DIR_10),0,1);
		// This fades the tint's alpha over data_FlgHalfDrawAlphaWait frames, one step per call.
		if(app.data_FlgHalfDrawAlphaWait > 0) {
		    // On the final frame the alpha snaps to the target data_FlgHalfDrawAlphaObj. A target
		    // of 0 switches the tint off entirely.
		    if(app.data_FlgHalfDrawAlphaWait == 1) {
		    	app.scr_flg[USER_KEY_BUTTON_MAX] = (sbyte)app.data_FlgHalfDrawAlphaObj;
				if(app.scr_flg[USER_KEY_BUTTON_MAX] == 0) {
			    	app.scr_flg[KEY_DIR_MAX] = 0;
				}
		    } else {
				// The work value is fixed point with 4096 per unit. An Add of 40960 therefore
				// moves the alpha by 10 per frame, and the value is truncated when cast to sbyte.
				app.data_FlgHalfDrawAlphaWork += app.data_FlgHalfDrawAlphaAdd;
				app.scr_flg[USER_KEY_BUTTON_MAX] = (sbyte)(app.data_FlgHalfDrawAlphaWork / 4096f);
		    }
			app.data_FlgHalfDrawAlphaWait--;
		}
		shared_data.alpha_mode = 0;
		i3d_flush(app);
		// The mini map is drawn over the tint only when there is no menu, no script lock, no
		// message wait and script value 301 is zero.
		if(app.mnuFlg == 0 && Scr_lock_chk(app) == false && app.scr_msg_wait == 0 && app.scr_hensu[301] == 0) {
		    mini_map_draw(app);
		}
	    }
	}
   }
   // Value 2 of scr_flg[59] covers the field screen in black and value 4 covers it in white, as
   // long as no menu is open.
   if(app.scr_flg[59] == 2 || app.scr_flg[59] == 4) {
       if(app.gamPha == KEY_DIR_SC_DN || app.gamPha == KEY_DIR_26) {
		    if(app.mnuFlg == 0) {
			    if(app.scr_flg[59] == 2) {
				    __setColor(app, 0x000000);
			    } else {
				    __setColor(app, 0xFFFFFF);
			    }
			    _fillRect(0, 0, 640, 960);
		    }
		}
	}
   // 1064 is 1024|32|8, so clearing it removes bit 8 along with two others. The message window
   // below is then skipped unless scr_msg_win_put_flg is set. The masked flg is what
   // kakin_menu_draw receives.
   if((flg & 67108864) != 0) {
       flg &= ~1064;
       kakin_menu_draw(app, flg);
       ret |= 67108864;
   }
   // The main menu is suppressed while a paid shop is open. Its bit is returned only when the
   // KEY_DIR_2 section will not also run.
   if((flg & (KEY_DIR_18)) != 0 && app.kakin_shop_flg == 0) {
       menu_main_draw(app, 0, flg);
       if((flg & (KEY_DIR_2)) == 0) {
         ret |= KEY_DIR_18;
       }
   }
   if((flg & (KEY_DIR_2)) != 0) {
       menu_exec(app, 1);
	   
       ret |= KEY_DIR_2;
   }
   // The mask is 268435456|8192|128. Any of these bits enters the item-use block, and bit
   // 268435456 is tested on its own further down to choose the character response view.
   if((flg & 268443776) != 0) {
	   int px = 288;
	   int odrw_fill_col = 0x7f000000;
	   // A nonzero wait count shows the notice that follows a use. Modes 1 and 2 name the item
	   // that ran out, and other modes show the MP shortage text instead.
	   if(app.use_item_wait_cnt != 0)
   	   {
	       string str1;
		   fillRectRGB(0, 0, 640 , 960, odrw_fill_col, 0,1);
		   window_draw(app, 0, SYS_KEY_BUTTON_ON, 640, 284, 1, 0, 100);
		   setFont(0, KEY_DIR_18);
		   __setColor(app, 0xFF432E);
		   setShadowColor(app, 0);
		   if(app.item_use_mode == 1 || app.item_use_mode == 2) {
		   	   str1 = string.Format("{0}を使い切りました｡", item_nam_tbl[app.use_item_num]);
			   drawString_sub(app, str1, 320, 382, 9);
		   } else {
			   drawString_sub(app, "ＭＰが足りなくなりました。", 320, 382, 9);
		   }
           // sysTim/4%5 steps the cursor y offset through 0 to 4, moving once every 4 ticks.
           draw_ptn(app, 204, 596, 499 + app.sysTim/4%5);
		   // The key area covers the whole screen, so a tap anywhere dismisses the notice.
		   sys_key_req(KEY_DIR_1, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
		   setFont(0, KEY_DIR_10);
	   }
	   else if(app.item_use_mode==6 || app.item_use_mode==2)
   	   {
			// The yes/no confirmation is drawn only while no dialog is shown.
			if(app.dialogFlg==0){
				fillRectRGB(0, 0, 640 , 960, odrw_fill_col, 0,1);
				int sele = app.selUse;
				if(app.max_use_flg == 2) {
					// Here max_use_flg 2 forces sele to -1. Then (sele+1)&1 maps -1 to 0, 0 to 1
					// and 1 to 0, which gives the highlighted answer index.
					sele = -1;
				}
				// In mode 2, items whose data column 2 equals KEY_DIR_ASTER or 85 use a different
				// question entry from the tables.
				if(app.item_use_mode==2 && (item_dat_tbl[app.use_item_num][2]==KEY_DIR_ASTER || item_dat_tbl[app.use_item_num][2]==85)) {
					sel_window_draw(app, 0, SYS_KEY_BUTTON_ON, menu_sel_str_tbl[KEY_DIR_SC_UP],menu_sel_ans_str_tbl[KEY_DIR_SC_UP], 2, (sele+1)&1, KEY_DIR_1,1,0);
				} else {
					sel_window_draw(app, 0, SYS_KEY_BUTTON_ON, menu_sel_str_tbl[11],menu_sel_ans_str_tbl[11], 2, (sele+1)&1, KEY_DIR_1,1,0);
				}
			}
	   }
	   else if((flg & 268435456) != 0)
   	   {
		   if(app.genFlg != 0) {
	       		window_draw(app, 8, 205, 944, 230, 8, 10, 100);
			   int actimg = 0;
			   // The portrait variant follows the sign of selOpt: 3 if positive, 1 if negative,
			   // otherwise 0.
			   if(app.selOpt > 0) {
			       actimg = 3;
			   } else if(app.selOpt < 0) {
			       actimg = 1;
			   }
			   menu_bup_draw_sub(app, 14, 211, app.genFlg, 5, actimg, 0, 0, -1);
			   __setColor(app, 0xFFFFFF);
			   setShadowColor(app, 0);
				drawString_sub(app, get_chr_name(app, app.genFlg), 281, 250, 8);
			   for(int ix=0; ix<2;ix++) {
				// Each character has a row in pre_response_tbl indexed by genFlg-1. Every option
				// takes two lines, so the option at selOptSta starts at column selOptSta*2.
				drawString_sub(app, get_pname_chg(app, pre_response_tbl[app.genFlg-1][(app.selOptSta<<1)+ix]), 281, 284+ix*KEY_DIR_20 , 8);
			   }
			   draw_ptn(app, 212, 282, 356);
			   draw_ptn(app, 213, 468, 356);
			   // The gauge shows the stored value plus the pending change genCnt, clamped to 0 to
			   // 100. For example, 95 + 10 is shown as 100.
			   actimg = app.scr_hensu[KEY_DIR_25+app.genFlg-1] + app.genCnt;
			   if(actimg < 0) {
				   actimg = 0;
			   } else if(actimg > 100) {
				   actimg = 100;
			   }
			   stat_gage_draw(app, actimg, 100, 326, 363, 4);
			   draw_kazu_str_sub(app, actimg, 1, 548, 362, 1, 8, KEY_DIR_8);
			   // The cursor and the full-screen key appear only when selEqu is 9999 and genCnt has
			   // caught up with selOpt.
			   if(app.selEqu == 9999 && app.genCnt == app.selOpt) {
    				draw_ptn(app, 204, 860, 355 + app.sysTim/4%5);
	    			sys_key_req(KEY_DIR_1, -screen_ofx, 0, screen_width, 960, 1, 2);
			   }
		   }
		   else {
			   sel_window_draw(app, 8, 205, menu_sel_str_tbl[KEY_DIR_24],menu_sel_ans_str_tbl[KEY_DIR_24], app.player_max, app.selUse, 14,0,0);
		   }
        } else {
			// This view lets the player pick the party member to use the item or skill on. A value
			// of 2 in max_use_flg hides the cursor by passing -1.
			int p = app.selUse;
			if(app.max_use_flg == 2) {
				p = -1;
 			}
            setFont(0, KEY_DIR_18);
			// mypNum is the party slot's character index, taken from script values 269 and up.
			// Each stat below reads from a script array at a fixed base plus this index.
			int mypNum = app.scr_hensu[269+app.selUse];
			window_draw(app, 88, 238, 464, 58, 1, 0, 100);
			__setColor(app, 0xffffff);
			drawString_sub(app, "誰に使いますか？", 320, 250, 9);
			window_draw(app, KEY_DIR_SC_UP, px, 616, 518, 1, 0, 100);
			// Mode 1 takes its name and two description lines from the item tables at entry
			// index*2 and +1. Other modes read the skill tables, passing the description through
			// skl_setumei_chk with the character.
			if(app.item_use_mode == 1) {
				drawString_sub(app, item_nam_tbl[app.have_item_list[app.itemIdx]], KEY_DIR_16, px+KEY_DIR_2, 8);
				for(int ix=0; ix<2;ix++) {
					drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(app.have_item_list[app.itemIdx]<<1)+ix]), KEY_DIR_16, px+KEY_DIR_2+KEY_DIR_22 + ix*KEY_DIR_22 , 8);
				}
			} else {
				drawString_sub(app, skill_name_tbl[app.have_item_list[app.itemIdx]], KEY_DIR_16, px+KEY_DIR_2, 8);
				for(int ix=0; ix<2;ix++) {
					drawString_sub(app, skl_setumei_chk(app, mypNum, skill_setumei_tbl[app.have_item_list[app.itemIdx]*2+ix], app.have_item_list[app.itemIdx]), KEY_DIR_16, px+KEY_DIR_2+KEY_DIR_22 + ix*KEY_DIR_22 , 8);
				}
			}
			draw_ptn_sub2f(app, 310, KEY_DIR_4, px+128, 604f/get_ptn_width(app, 310), 1, 0, 100, 100, 0, 0, 0, 0,0, 0);
			draw_ptn_sub2f(app, 310, KEY_DIR_4, px+220, 604f/get_ptn_width(app, 310), 1, 0, 100, 100, 0, 0, 0, 0, 0, 0);

			setFont(0, KEY_DIR_6);
			// HP
			stat_gage_draw3(app, sint_get2(app, app.scr_hensu, 394+mypNum, 1115+mypNum), chr_para_get(app, mypNum, 8), 100, px+140+KEY_DIR_6, 0, 146, 6);
			// MP
			stat_gage_draw3(app, app.scr_hensu[410+mypNum], app.scr_hensu[418+mypNum]+app.scr_hensu[554+mypNum]+app.scr_hensu[730+mypNum], 100, px+140+KEY_DIR_2+KEY_DIR_14, 1, 146, 6);
			// HP値
			drawString_sub(app, "ＨＰ", 58, px+151, 8, KEY_DIR_6);
			// Current HP is read through sint_get2 from two script slots per character, and the
			// maximum HP comes from chr_para_get parameter 8.
			draw_kazu_ptn(app, sint_get2(app, app.scr_hensu, 394+mypNum, 1115+mypNum), 1, 150, px+151, 0, KEY_DIR_SC_UP, 0, 0xffffff);
			draw_ptn(app, 352, 163, px+151);
			draw_kazu_ptn(app, chr_para_get(app, mypNum, 8), 1, 224, px+151, 0, KEY_DIR_SC_UP, 0, 0xffffff);
			// MP値
			drawString_sub(app, "ＭＰ", 58, px+151+KEY_DIR_10, 8, KEY_DIR_6);
			draw_kazu_ptn(app, app.scr_hensu[410+mypNum], 1, 150, px+151+KEY_DIR_10,0, KEY_DIR_SC_UP, 0, 0xffffff);
			draw_ptn(app, 352, 163, px+151+KEY_DIR_10);
			// Maximum MP, like STR, VIT, INT and SPD below, is the sum of three script slots per
			// character at separate bases.
			draw_kazu_ptn(app, app.scr_hensu[418+mypNum]+app.scr_hensu[554+mypNum]+app.scr_hensu[730+mypNum], 1, 224, px+151+KEY_DIR_10, 0, KEY_DIR_SC_UP, 0, 0xffffff);
			// STR
			drawString_sub(app, "ＳＴＲ", 274, px+151, 8);
			draw_kazu_ptn(app, app.scr_hensu[474+mypNum]+app.scr_hensu[562+mypNum]+app.scr_hensu[936+mypNum], 1, 394, px+151, 0, KEY_DIR_SC_UP, 0, 0xffffff);
			// VIT
			drawString_sub(app, "ＶＩＴ", 274, px+151+KEY_DIR_10, 8);
			draw_kazu_ptn(app, app.scr_hensu[490+mypNum]+app.scr_hensu[570+mypNum]+app.scr_hensu[944+mypNum], 1, 394, px+151+KEY_DIR_10, 0, KEY_DIR_SC_UP, 0, 0xffffff);
			// INT
			drawString_sub(app, "ＩＮＴ", 446, px+151, 8);
			draw_kazu_ptn(app, app.scr_hensu[498+mypNum]+app.scr_hensu[586+mypNum]+app.scr_hensu[960+mypNum], 1, 566, px+151, 0, KEY_DIR_SC_UP, 0, 0xffffff);
			// SPD
			drawString_sub(app, "ＳＰＤ", 446, px+151+KEY_DIR_10, 8);
			draw_kazu_ptn(app, app.scr_hensu[506+mypNum]+app.scr_hensu[578+mypNum]+app.scr_hensu[952+mypNum], 1, 566, px+151+KEY_DIR_10, 0, KEY_DIR_SC_UP, 0, 0xffffff);

			// マナ数
			drawString_sub(app, "所持マナ数", 212, px+204, 8);
			draw_kazu_ptn(app, GetEnergy(app, mypNum), 1, 382,  px+204, 0, KEY_DIR_SC_UP, 0, 0xffffff);

			setFont(0, KEY_DIR_10);
			// While a dialog is open the list cursor is passed as -1 instead of 14.
			sel_window_draw_sub(app, KEY_DIR_SC_UP, 328,  null, menu_sel_ans_str_tbl[3], null, app.player_max, p, app.dialogFlg != 0 ? -1 : 14, 0, 1, 5, 0);
	   }
	   ret |= 268443776;
   }
   if((flg & 2048) != 0) {
       btl_draw_result(app);
       // Bit 16384 is removed from flg for the rest of this call once the result screen is drawn.
       flg &= ~16384;
       ret |= 2048;
   }
   if((flg & 4) != 0) {
       btl_skill_item_menu(app);
       ret |= 4;
   }
   if((flg & 65536) != 0) {
       // Clearing 1032 (1024|8) also keeps the message window hidden behind name input, unless it
       // is forced on.
       flg &= ~1032;
       name_input_draw(app, 0);
       ret |= 65536;
   }
   if((flg & 4096) != 0) {
	   // 購入、売却、強化
	   string[] menu_hd_str= {"購入","売却","強化","生成","交換","","","交換"};
	   int pghNum = 6;
	   int menu_cll = 0;
	   string menu_cstr = "";
	   int ask_num = 0;
	   int menu_icon_pos1 = KEY_DIR_10;
	   int menu_icon_pos2 = KEY_DIR_26;
 	   int py = 288;
	   // Shop mode 10 skips the whole list view, but the point-shop button and the ret bit after
	   // it still run.
	   if(app.shop_mode != 10) {
		// Modes 1 and 7 use other page-indicator icons.
		if(app.shop_mode == 1 || app.shop_mode == 7) {
			menu_icon_pos1 = KEY_DIR_4;
			menu_icon_pos2 = KEY_DIR_14;
    	}

       draw_menu_back(app);
       menu_title_draw(app, 88, 238);
       window_draw(app, KEY_DIR_SC_UP, py, 616, 518, 1, 0,  100);
       draw_ptn_sub2f(app, 310, KEY_DIR_2, py+122, 606f/get_ptn_width(app, 310), 1, 0,  100, 100, 0, 0, 0, 0, 0, 0);
	setFont(0, KEY_DIR_10);
	__setColor(app, 0xFFFFFF);
	setShadowColor(app, 0);
	// The header shows a balance for the shop's currency. Modes 0 and 1 read money from slot 308,
	// modes 4 and 7 read coins from slots 255 and 1249, and mode 8 reads paid points.
	if(app.shop_mode == 0 || app.shop_mode == 1) {
		window_draw(app, 0, 0, 220, KEY_DIR_MENU, 8, 0, 100);
		setFont(0, KEY_DIR_10);
		__setColor(app, 0xffffff);
		drawString_sub(app, "所持金", 8, 10, 8);
		__setColor(app, 0xffffff);
		draw_kazu_ptn(app, sint_get(app, app.scr_hensu, 308), 1, 172, KEY_DIR_1 , 0, 0, 0, 0xffffff);
		draw_ptn(app, 348, 187, KEY_DIR_1);
	} else if(app.shop_mode == 4 || app.shop_mode == 7) {
		window_draw(app, 0, 0, 220, KEY_DIR_MENU, 8, 0, 100);
		__setColor(app, 0xffffff);
		setFont(0, KEY_DIR_10);
		drawString_sub(app, "所持コイン", 8, 10, 8);
		__setColor(app, 0xffffff);
		draw_kazu_ptn(app, sint_get2(app, app.scr_hensu, 255, 1249), 1, 172, KEY_DIR_SC_DN , 0, 0, 0, 0xffffff);
		drawString_sub(app, "枚", 188, 8, 8);
	} else if(app.shop_mode == 8) {
		__setColor(app, 0xffba00);
		window_draw(app, 0, 0, 220, KEY_DIR_MENU, 8, 0, 100);
		setFont(0, KEY_DIR_8);
		__setColor(app, 0xffffff);
		drawString_sub(app, "所持LPP", 8, 11, 8);
		__setColor(app, 0xffffff);
		draw_kazu_ptn(app, sint_get(app, app.kakin_hensu, 0), 1, 193, KEY_DIR_SC_DN , 0, 0, 0, 0xffffff);
	}
    // This is the page count rounded up. For example, 13 items at 6 per page gives (13+5)/6 = 3
    // pages.
    int menu_imax = (app.mnuMax + pghNum - 1) / pghNum;
	// During a flick jump the page indicator follows the jump target rather than the current start
	// index.
	if(app.menu_flick_jump_idx >= 0) {
		page_window_draw(app, 320, py+144, menu_icon_pos1, menu_icon_pos2, menu_imax, app.menu_flick_jump_idx /pghNum, 0, 640);
	} else {
		page_window_draw(app, 320, py+144, menu_icon_pos1, menu_icon_pos2, menu_imax, app.menu_idx_start/pghNum, app.menu_pos_add_x, 640);
	}
    if(app.mnuMax > 0) {
	    drag_area_set(0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
    }
	menu_cll = 0;
	// While the quantity selector is open, the list is drawn with mode 2 instead of 0.
	if(app.shop_sel_flg != 0) {
		menu_cll = 2;
	}
    item_list_draw2(app, 110, py+190, 202, 88, 220 , 100, app.shop_item_list,  app.menu_one_page_data,
		    app.menu_idx_start, pghNum, app.mnuMax, 2, app.menu_csr, menu_cll, 6, 0, 14, 0);
    // The page arrows appear only when there is more than one page and no selection is open.
    // sysTim/4%4 nudges each one 0 to 3 pixels outward.
    if(app.mnuMax > pghNum && app.shop_sel_flg == 0)
    {
    	draw_ptn_sub2(app, 244, KEY_DIR_20 - app.sysTim/4%4, py+292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
	    sys_key_req(KEY_DIR_SC_UP, KEY_DIR_20, py+292+2, KEY_DIR_ANA_ALL, 60, 1, 2);
    	draw_ptn_sub2(app, 245, 564+app.sysTim/4%4, py+292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
	    sys_key_req(KEY_DIR_SC_DN, 559, py+292+2, KEY_DIR_ANA_ALL, 60, 1, 2);
    }
	if(app.mnuMax == 0) {
		drawString_sub(app, "交換する魔石がありません。", 320 , py+KEY_DIR_2+KEY_DIR_6 , 1);
    } else if(app.mnuMax > 0 && app.menu_pos_spd_x == 0){
 		// In mode 8, once the owned count has reached the item's column 4 limit, the message says
 		// the item cannot be bought. The resale hint is added only for ids below 481 with a
 		// non-negative price.
 		if(app.shop_mode == 8 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0, 1) >= kakin_item_para[app.menu_csr, 4]) {
 		    __setColor(app, 0xff432e);
 		    if(app.shop_item_list[app.menu_csr] < 481) {
				drawString_sub(app, "所持限界数を超えるため購入する事が出来ません。", 320, py+KEY_DIR_2, 9);
				if(item_price_tbl[app.shop_item_list[app.menu_csr]] >= 0) {
			   	drawString_sub(app, "再度購入するには一定個数を売却", 320, py+KEY_DIR_2 + KEY_DIR_22, 9);
			   	drawString_sub(app, "または消費する必要があります。", 320, py+KEY_DIR_2 + 72, 9);
			   }
 			}
 		} else {
		setFont(0, KEY_DIR_18);
		__setColor(app, 0xFFFFFF);
			// Names and descriptions are shown only for ids below 481, and only while the list is
			// not scrolling horizontally.
			if(app.shop_item_list[app.menu_csr] < 481 && app.menu_pos_spd_x == 0) {
			   drawString_sub(app, item_nam_tbl[app.shop_item_list[app.menu_csr]], KEY_DIR_16, py+KEY_DIR_2, 8);
			   for(int ix=0; ix<2;ix++) {
				drawString_sub(app, get_quest_setumei_chg(app, item_setumei_tbl[(app.shop_item_list[app.menu_csr]<<1)+ix]), KEY_DIR_16, py+KEY_DIR_2+KEY_DIR_22 + ix*KEY_DIR_22 , 8);
			   }
			}
		setFont(0, KEY_DIR_10);
 		}
   }
   if(app.shop_sel_flg != 0) {
	int tyy = -156;
		// States below KEY_DIR_7 are the quantity selector and its confirmation. Higher states
		// show the completion message in the else branch.
		if(app.shop_sel_flg < KEY_DIR_7) {
			party_stat_draw_disable=1;
		    // The dimming fill is skipped for states 11 and up, because the confirmation branch
		    // below applies its own fill.
		    if(app.shop_sel_flg < 11) {
		       fillRectRGB(0, 0, 640, 960 , 0x7F000000, 0, 1);
		    }
			window_draw(app, 0, SYS_KEY_BUTTON_ON + tyy, 640, 304, 1, 0, 100);
		    __setColor(app, 0xffbb00);
			setShadowColor(app, 0);
			__setColor(app, 0xffff00);
			setShadowColor(app, 0);
		   if(app.shop_mode == 8) {
		   	drawString_sub(app, "合計個数", 780, 357 + tyy, 9);
		   } else if(app.shop_mode == 4 || app.shop_mode == 7) {
			drawString_sub(app, "合計枚数", 192, 357 + tyy, 8);
		   } else {
			drawString_sub(app, "合計金額", 192,355 + tyy, 8);
   		   }
		   if(app.shop_mode == 8) {
		   	if(drag_button_stat_chk(2) == 0) {
				// The icon's x is 780 minus half the width of the total's digits. This puts it to
				// the left of a total centred at 780.
				draw_ptn(app, 264, (780-(kazu_keta_get(app, app.shop_all_price)*KEY_DIR_2+KEY_DIR_16)/2)-3, 360+tyy);
			}
		   } else if(app.shop_mode == 4 || app.shop_mode == 7) {
	           __setColor(app, 0xffba00);
		   drawString_sub(app, "枚", 428, 357 + tyy, 8);
		   } else {
	           __setColor(app, 0xffba00);
			   draw_ptn(app, 348, 428, 360+tyy);
   		   }
		   __setColor(app, 0xffffff);
		   // The total is hidden while drag button 2 is held, unless the confirmation state (11
		   // and up) is showing.
		   if(app.shop_sel_flg >= 11 || drag_button_stat_chk(2) == 0) {
		   	if(app.shop_mode == 8) {
				draw_kazu_str_sub(app, app.shop_all_price, 1, 780+((kazu_keta_get(app, app.shop_all_price)*KEY_DIR_2+KEY_DIR_16)/2-KEY_DIR_2)-3, 326+tyy, 1, 8, KEY_DIR_1);
			} else {
				draw_kazu_ptn(app, app.shop_all_price, 1, 410, 360 + tyy, 0, 0, 0, 0xffffff);
			}
		   }
		    if(app.shop_sel_flg < KEY_DIR_7) {
			int oldsty = setFont(0, 999);
			// akind is the quantity added per step and alimit is the owned cap. In mode 8 both
			// come from kakin_item_para. For example, a step of 5 and a limit column of 10 give a
			// cap of 5+10-1 = 14.
			int akind = 1;
			int alimit = 99;
			if(app.shop_mode == 8) {
				akind = kakin_item_para[app.menu_csr, 3];
				alimit = akind + kakin_item_para[app.menu_csr, 4] - 1;
			}
			// pok becomes 1 when one more step can be taken. Mode 0 checks money against the total
			// plus price*akind, and also checks that owned plus in-cart plus the step stays at or
			// below 99.
			int pok = 0;
			if(app.shop_mode == 0) {
				// For example, 95 owned and 3 in the cart allows one more (99), but 96 owned would
				// reach 100 and fail.
				if(sint_cmp(app, app.scr_hensu, 308, app.shop_all_price+app.shop_price_list[app.menu_csr]*akind) >= 0 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0, 0) + app.shop_buy_num_list[app.menu_csr]+akind <= 99) {
					pok= 1;
				}
			} else if(app.shop_mode == 1 || app.shop_mode == 7) {
				// Selling (modes 1 and 7) needs at least the cart quantity plus one more step
				// already in stock.
				if(get_have_item_num(app, app.shop_item_list[app.menu_csr], 1, 0) - (app.shop_buy_num_list[app.menu_csr]+akind) >= 0) {
					pok = 1;
				}
			} else if(app.shop_mode == 4) {
				if(sint_cmp2(app, app.scr_hensu, 255, 1249, app.shop_all_price+app.shop_price_list[app.menu_csr]*akind) >= 0 && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0, 0) + app.shop_buy_num_list[app.menu_csr]+akind <= 99) {
					pok= 1;
				}
			} else if(app.shop_mode == 8) {
				// Mode 8 compares the point balance with the total plus one unit price, without
				// multiplying by akind. It also needs either script value 90 to be set or the
				// cursor to lie inside kakin_item_para's rows.
				if(sint_get(app, app.kakin_hensu, 0) >= app.shop_all_price + app.shop_price_list[app.menu_csr] && get_have_item_num(app, app.shop_item_list[app.menu_csr], 0, 1) + app.shop_buy_num_list[app.menu_csr]+akind <= alimit) {
					if(app.scr_hensu[90] != 0 || app.menu_csr < kakin_item_para.GetLength(0)) {
						pok = 1;
					}
				}
			}
			// ask_num keeps the step size when no more can be added. It is reset to 0 once the
			// cart holds more than one step, which brings back the open "how many" prompt.
			if(pok == 0) {
				ask_num = akind;
			}
			if(app.shop_buy_num_list[app.menu_csr] > akind) {
				ask_num = 0;
			}
   			draw_kazu_ptn(app, app.shop_buy_num_list[app.menu_csr], 1, 318, SYS_KEY_BUTTON_ON+tyy+58+2, 0, 0, 0, 0xffffff);
			setFont(0, KEY_DIR_18);
			__setColor(app, 0xffffff);
			if(ask_num == 0) {
				if(app.shop_mode == 8) {
					menu_cstr = string.Format("いくつ購入しますか？");
				} else {
					menu_cstr = string.Format("いくつ{0}しますか？", menu_hd_str[app.shop_mode]);
				}
			} else if(akind == 1) {
				if(app.shop_mode == 8) {
					menu_cstr = string.Format("1つ購入しますか？");
				} else {
					menu_cstr = string.Format("1つ{0}しますか？", menu_hd_str[app.shop_mode]);
				}
			} else {
				if(app.shop_mode == 8) {
					menu_cstr = string.Format("{0}個購入しますか？", get_str_small_num(app, akind, 1));
				} else {
					menu_cstr = string.Format("1つ{0}しますか？", menu_hd_str[app.shop_mode]);
				}
			}
			drawString_sub(app, menu_cstr, 320, 272+tyy, 9);
			setFont(0, oldsty);
			// There are two buttons. ix 0 is the cancel button, drawn 80 pixels below ix 1, and
			// they use key ids 14 and 15.
			for(int ix=0; ix<2; ix++)
			{
				oldsty = setFont(0, 999);
				int aa = KEY_DIR_2;
				int bb = 2;
				__setColor(app, 0xffffff);
				// The selected button is highlighted only when sys_save[KEY_DIR_17] is set, which
				// points to a cursor-driven input mode.
				if(ix == app.selMnu && app.sys_save[KEY_DIR_17] != 0) {
					aa |= 0x4000;
					bb = 3;
					__setColor(app, 0xffff00);
				}
				window_draw(app, KEY_DIR_24, 402+tyy+(1-ix)*80, 562, KEY_DIR_ANA_ALL3, aa, bb, 100);
				sys_key_req(14+ix, KEY_DIR_24, 402+tyy+(1-ix)*80, 562, KEY_DIR_ANA_ALL3, 1, 2);
				setFont(0, KEY_DIR_18);
				if(ix == 0) {
					menu_cstr = "やめる";
				} else if(app.shop_mode == 8) {
					menu_cstr = "購　入";
				} else {
					menu_cstr = string.Format("{0}", menu_hd_str[app.shop_mode]);
				}
				drawString_sub(app, menu_cstr, 319, 402+tyy+8+(1-ix)*80, 9);
				setFont(0, oldsty);
			}
			// With have_item_list_max equal to 1, the arrows and the ±10 boxes are drawn faded
			// with no key areas, so they cannot be pressed. Above 1 they animate and register keys
			// KEY_DIR_2 to KEY_DIR_5. Mode 8 has no ±10 boxes.
			if(app.shop_mode != 8) {
				if(app.have_item_list_max == 1) {
					draw_ptn_sub2(app, 378, 234, SYS_KEY_BUTTON_ON+tyy+58, 100, 100, 0, 80, 100, 0, 0, 0, 0, 0, 0);
					draw_ptn_sub2(app, 379, 386, SYS_KEY_BUTTON_ON+tyy+58, 100, 100, 0, 80, 100, 0, 0, 0, 0, 0, 0);
					__setColor(app, 0x949494);
					window_draw(app, 68, 304+tyy, 100, KEY_DIR_ANA_ALL3, KEY_DIR_2, 2, 100);
					drawString_sub(app, " -10 ", 122, 304+tyy+13 , 9);
					window_draw(app, 458, 304+tyy, 100, KEY_DIR_ANA_ALL3, KEY_DIR_2, 2, 100);
					drawString_sub(app, " +10 ", SYS_KEY_BUTTON_OFF, 304+tyy+13, 9);
				} else {
					__setColor(app, 0xffffff);
					if(app.have_item_list_max > 1) {
						draw_ptn_sub2(app, 378, 234 - app.sysTim/4%4, 304+10+tyy, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_2, 229, 304+5+tyy, KEY_DIR_ANA_ALL, 60, 1, 2);
						window_draw(app, 68, 304+tyy, 100, KEY_DIR_ANA_ALL3, KEY_DIR_2, 2, 100);
						drawString_sub(app, " -10 ", 122, 304+tyy+13, 9);
						sys_key_req(KEY_DIR_4, 68, 304+tyy, 100, KEY_DIR_ANA_ALL3, 1, 2);
					}
					if(app.have_item_list_max > 1) {
						draw_ptn_sub2(app, 379, 386+app.sysTim/4%4 , 304+10+tyy, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_3, 381, 304+5+tyy, KEY_DIR_ANA_ALL, 60, 1, 2);
						window_draw(app, 458, 304+tyy, 100, KEY_DIR_ANA_ALL3, KEY_DIR_2, 2, 100);
						drawString_sub(app, " +10 ", SYS_KEY_BUTTON_OFF, 304+tyy+13, 9);
						sys_key_req(KEY_DIR_5, 458, 304+tyy, 100, KEY_DIR_ANA_ALL3, 1, 2);
					}
				}
			} else {
				if(app.have_item_list_max == 1) {
					draw_ptn_sub2(app, 378, 254, SYS_KEY_BUTTON_ON+tyy+58, 100, 100, 0, 80, 100, 0, 0, 0, 0, 0, 0);
					draw_ptn_sub2(app, 379, 366, SYS_KEY_BUTTON_ON+tyy+58, 100, 100, 0, 80, 100, 0, 0, 0, 0, 0, 0);
				} else {
					__setColor(app, 0xffffff);
					if(app.have_item_list_max > 1) {
						draw_ptn_sub2(app, 378, 254 - app.sysTim/4%4, 304+10+tyy, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_2, 229, 304+5+tyy, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
					if(app.have_item_list_max > 1) {
						draw_ptn_sub2(app, 379, 366+app.sysTim/4%4 , 304+10+tyy, 100, 100, 0, 100, 100, 0, 0, 0, 0, 0, 0);
						sys_key_req(KEY_DIR_3, 381, 304+5+tyy, KEY_DIR_ANA_ALL, 60, 1, 2);
					}
				}
			}
		    } 
		    int pdr = 0;
		    if(app.shop_sel_flg == 8) {
			    setFont(0, KEY_DIR_10);
			    pdr = 4;
      		    __setColor(app, 0xffff00);
				setShadowColor(app, 0);
				drawString_sub(app, "合計", 192, 345+pdr+tyy, 8);
				__setColor(app, 0xffffff);
			    draw_kazu_ptn(app, app.shop_all_price, 1, 390, 348+pdr+tyy, 0, 0, 0, 0xffffff);
                __setColor(app, 0xffffff);
			    drawString_sub(app, "LPP", 414, 345+pdr+tyy, 8);
			    __setColor(app, 0xffffff);
		    } else if(app.shop_sel_flg >= 11) {
			    // The style returned by setFont(0, 999) is kept and handed back to setFont after
			    // the confirmation text to restore it.
			    int oldsty = setFont(0, 999);
		        setFont(0, KEY_DIR_18);
    		    fillRectRGB(0, 0,640, 960 , 0x7F000000, 0, 1);
			    // Each shop mode chooses its own confirmation question. Modes 7 and 4 share the
			    // same entry.
			    if(app.shop_mode == 1) {
				    sel_window_draw(app, 0, SYS_KEY_BUTTON_ON+tyy, menu_sel_str_tbl[KEY_DIR_5],menu_sel_ans_str_tbl[KEY_DIR_5], 2, (app.selAsk+1)&1, KEY_DIR_1, 1, -2);
			    } else if(app.shop_mode == 7) {
				    sel_window_draw(app, 0, SYS_KEY_BUTTON_ON+tyy, menu_sel_str_tbl[KEY_DIR_6],menu_sel_ans_str_tbl[KEY_DIR_6], 2, (app.selAsk+1)&1, KEY_DIR_1, 1, -2);
			    } else if(app.shop_mode == 4) {
				    sel_window_draw(app, 0, SYS_KEY_BUTTON_ON+tyy, menu_sel_str_tbl[KEY_DIR_6],menu_sel_ans_str_tbl[KEY_DIR_6], 2, (app.selAsk+1)&1, KEY_DIR_1, 1, -2);
			    } else {
				    sel_window_draw(app, 0, SYS_KEY_BUTTON_ON+tyy, menu_sel_str_tbl[KEY_DIR_4],menu_sel_ans_str_tbl[KEY_DIR_4], 2, (app.selAsk+1)&1, KEY_DIR_1, 1, -2);
			    }
                __setColor(app, 0xffff00);
			    setShadowColor(app, 0);
    			setFont(0, oldsty);
			    // Point-shop and money confirmations list the quantity as well. pdr shifts the
			    // total row down 4 pixels for those layouts.
			    if(app.shop_mode == 8) {
				    pdr = 4;
			 	    drawString_sub(app, "合計LPP", 192, SYS_KEY_BUTTON_ON+tyy+97-KEY_DIR_4+10+pdr, 8);
	                __setColor(app, 0xffffff);
				    drawString_sub(app, "購入個数", 192, SYS_KEY_BUTTON_ON+tyy+97-KEY_DIR_4-KEY_DIR_16+10, 8);
				    draw_kazu_ptn(app, app.shop_buy_num_list[app.menu_csr], 1, 410, SYS_KEY_BUTTON_ON+tyy+104-KEY_DIR_4-KEY_DIR_16+10, 0, 0, 0, 0xffffff);
			    } else if(app.shop_mode == 4 || app.shop_mode == 7) {
				    drawString_sub(app, "合計枚数", 192, SYS_KEY_BUTTON_ON+tyy+97-KEY_DIR_4+10, 8);
			    } else {
				    pdr = 4;
				    drawString_sub(app, "合計金額", 192, SYS_KEY_BUTTON_ON+tyy+97-KEY_DIR_4+10+pdr, 8);
	                __setColor(app, 0xffffff);
				    drawString_sub(app, "購入個数", 192, SYS_KEY_BUTTON_ON+tyy+97-KEY_DIR_4-KEY_DIR_16+10, 8);
				    draw_kazu_ptn(app, app.shop_buy_num_list[app.menu_csr], 1, 410, SYS_KEY_BUTTON_ON+tyy+104-KEY_DIR_4-KEY_DIR_16+10, 0, 0, 0, 0xffffff);
			    }
				__setColor(app, 0xffffff);
			    draw_kazu_ptn(app, app.shop_all_price, 1, 410, SYS_KEY_BUTTON_ON+tyy+104-KEY_DIR_4+9+pdr, 0, 0, 0, 0xffffff);
				__setColor(app, 0xffba00);
			    if(app.shop_mode == 4 || app.shop_mode == 7) {
					drawString_sub(app, "枚", 428, SYS_KEY_BUTTON_ON+tyy+104-KEY_DIR_4+6, 8);
			    } else if(app.shop_mode != 8) {
					draw_ptn(app, 348, 428, SYS_KEY_BUTTON_ON+tyy+104-KEY_DIR_4+9+pdr);
			    }
	        }
	    } else {
			int oldsty = setFont(0, 999);
		    setFont(0, KEY_DIR_18);
		    fillRectRGB(0, 0,640, 960 , 0x7f000000, 0, 1);
			window_draw(app, 0, 320, 640, 284, 1, 0, 100);
			__setColor(app, 0xffffff);
			// Each completion state has its own message. The whole-screen key 14 lets any tap
			// close it.
			if(app.shop_sel_flg == KEY_DIR_7 || app.shop_sel_flg == KEY_DIR_14) {
				drawString_sub(app, "購入しました。", 320, 320+128, 9);
			} else if(app.shop_sel_flg == KEY_DIR_10 || app.shop_sel_flg == KEY_DIR_13) {
				drawString_sub(app, "交換しました。", 320, 320+127, 9);
			} else if(app.shop_sel_flg == KEY_DIR_8) {
				drawString_sub(app, "売却しました。", 320, 320+128, 9);
			}
    		draw_ptn(app, 204, 600, 254 + 320 + app.sysTim/4%5);
			sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
			setFont(0, oldsty);
        }
    }
    // Party stats stay visible unless the point shop has a selection open.
    if(app.shop_sel_flg == 0 || app.shop_mode != 8) {
   		int cky = 0;
   		ply_stat_one_draw_sub(app, cky, KEY_DIR_26, 7);
		// Equipment comparisons are shown only for ids below 400 whose item data column 0 has any
		// of the bits 0x10F set.
		if(app.mnuMax > 0 && app.shop_item_list[app.menu_csr] < 400 && app.menu_pos_spd_x == 0 && (item_dat_tbl[app.shop_item_list[app.menu_csr]][0] & 0x10F) != 0) {
			for(int ix = 0; ix < app.player_max; ix++) {
				int sel = 0;
				// The id range picks the comparison category: 300 and up gives 3, 280 to 299 gives
				// 2, 200 to 279 gives 1, and others give 0.
				if(app.shop_item_list[app.menu_csr] >= 300) {
					sel = 3;
				} else if(app.shop_item_list[app.menu_csr] >= 280) {
					sel = 2;
				} else if(app.shop_item_list[app.menu_csr] >= 200) {
					sel = 1;
				}
				soubi_para_draw(app, app.scr_hensu[269+ix], app.shop_item_list[app.menu_csr], cky+ix*160, KEY_DIR_26, sel);
			}
		}
	}
	   }
	// The point-shop button is highlighted in mode 8 when selOdr is set and the cursor input mode
	// is on. Its second argument is 1 while sys_save[149] is 0.
	if(app.shop_mode == 8 && app.selOdr != 0 && app.sys_save[KEY_DIR_17] != 0) {
		drawButtonKakinPointShop(app, (true), (app.sys_save[149] == 0 ? 1 : 0));
	} else {
		drawButtonKakinPointShop(app, (false), (app.sys_save[149] == 0 ? 1 : 0));
	}
	
       ret |= 4096;
   }
   if((flg & (SYS_KEY_BUTTON_OFF)) != 0)
   {
       int ix;
       // Portraits are drawn from slot 2 down to 0, so slot 0 is painted last and ends up on top.
       for(ix=2; ix>=0; ix--)
       {
	  int pox = 0;
	  int poy = 0;
          int imgno = 0;
	  int alpha = 100;
          if(app.bupNum[ix] != 0)
          {
             imgno = 0;
             // キャラ絵位置
             pox = app.bupPosX[ix];
             poy = app.bupPosY[ix];
             // Image numbers 11 and up draw fixed image 4 at the raw position, skipping the
             // offset, mirroring and alpha steps.
             if(app.bupImg[ix] >= 11) {
			_drawImageNum(app, 4, pox, poy);
             } else {
             // Slot 2 is shifted by +screen_ofx and slot 1 by -screen_ofx.
             if(ix==2)
             {
                pox += screen_ofx;
             } else if(ix==1)
             {
                pox -= screen_ofx;
             }
             // Slot 1 is mirrored unless its character is 2.
             if(ix == 1)    // 右が反転
             {
		if(app.bupChr[ix] != 2) {
			shared_data.sprite_hanten_flg = 1;
		}
             }
		// Only the active slot is drawn fully opaque. The others use KEY_DIR_ANA_ALL as their
		// alpha.
		if(app.bup_active_pos == ix) {
				alpha = 100;
			} else {
				alpha = KEY_DIR_ANA_ALL;
		}
             msg_bup_draw(app, pox, poy, app.bupChr[ix], app.bupNum[ix] + imgno, app.face_type[ix],
                         app.mouth_type[ix], app.tere_type[ix], app.bupCnt[ix], alpha);
               // The mirror flag is shared state, so it is cleared after each draw to keep it off
               // the next portrait.
               shared_data.sprite_hanten_flg = 0;
               }
             }
       }
   }
   // scr_msg_win_put_flg forces the window even when bit 8 was cleared earlier. In text-box mode
   // the fixed window is skipped while scr_msg_wait is 2.
   if((flg & 8) != 0 || app.scr_msg_win_put_flg != 0) {
        if(isHideMessageWindow(app) == false) {
        if(app.scr_tbox_msg_flg != 0)
        {
            if(app.scr_msg_wait != 2) {
                window_draw(app, 0, 360, 640, 242, 1, 0, 100);
            }
        } else if(scr_window_chk(app) != 0)
        {
            msg_window_draw(app, -screen_ofx, KEY_DIR_10 - screen_ofy, 0);
        }
        }
       ret |= 8;
   }

   if((flg & (SYS_KEY_BUTTON_MOVE_END)) != 0)
   {
       scr_msg_draw(app);
       // cptDrw bits are merged into flg after the message text. That way they can turn on later
       // sections in this same call, such as the 32768 block.
       flg |= app.cptDrw;
       ret |= SYS_KEY_BUTTON_MOVE_END;
   }
   if((flg & (SYS_KEY_BUTTON_MOVE_END)) != 0)
   {
       if (scr_window_chk(app) != 0) {
           scr_name_draw(app);
       }
       ret |= SYS_KEY_BUTTON_MOVE_END;
   }
   if((flg & 32768) != 0)
   {
       for(int ix=0; ix<4; ix++) {
	   // The four strings are stacked one fontHeight apart, starting at y 186.
	   _code_drawString(app, app.any_str[ix], 0, 0xffff, USER_KEY_BUTTON_MAX, 186+ix*app.fontHeight, 0, 0xffff, 0, 0, 0);
       }
	// The cursor is shown when no effect is active or when efe_draw_flg has bit 0x80 set.
	if(app.efe_draw_flg == 0 || ((app.efe_draw_flg & 0x80) != 0)) {
		 draw_ptn(app, 204, 596 + screen_ofx, KEY_DIR_10-screen_ofy+146+app.sysTim/4%5);
	}
       ret |= 32768;
   }
   // The mini map delay counts down once per call and stops at zero.
   if(app.mini_map_wait > 0) {
	app.mini_map_wait--;
   }
   // Bits that called routines raised in clrDrw during this call are reported once, then cleared
   // for the next frame.
   ret |= app.clrDrw;
   app.clrDrw = 0;
   return ret;
}
}
