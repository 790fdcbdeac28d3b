public partial class gameSystem
{
	/// <summary>
	/// Shared state these methods read and write: btl_draw_result sets or clears bit 0x20 of
	/// sys_window_flg and zeroes draw_counter each frame, and btl_map_draw takes its images and the
	/// scroll offset btl_scr_ofs_x from it.
	/// </summary>
	private SHARED_DATA shared_data;
	/// <summary>
	/// Indexed as [mission type][sub index] to get the mana shown on the mission reward overlay; an
	/// index outside the table is caught there and 1 is shown instead.
	/// </summary>
	private int[][] btl_mission_point;
	/// <summary>
	/// Parallel to stat_darw_icon_tbl: entry n is a status bit mask, and the icon at the same n is
	/// drawn when that bit is set.
	/// </summary>
	private int[] stat_darw_list;
	private short[] stat_darw_icon_tbl;
	/// <summary>
	/// One row per background layout: element 0 is the layer count, then 10 values per layer
	/// starting at 1 + layer * 10, holding a signed frame count, base pattern, start x/y, end x/y,
	/// repeat count, pattern cycle length and frames per pattern.
	/// </summary>
	private short[][] bt_map_kousei_dat;
	/// <summary>
	/// Indexed by the values copied from scr_hensu[864 + slot + chr_no * 4] to name the attribute
	/// in the rank-up banner.
	/// </summary>
	private string[] zoku_name_tbl;
	/// <summary>
	/// exp_up_item_use_chk reads column 2, checking bit 2048, and column 3 of the row for an item.
	/// </summary>
	private int[][] item_effect_no_tbl;

	//リザルト画面
	void btl_draw_result(GameLib app)
	{
		// Draws one frame of the battle result screen and advances its animations, so it must run
		// once per frame. Counters in app (lvup_ani, lvup_cnt, btlaniTime) step by one per call.
		// When a slide finishes, the pending level or rank is written into the character data.
		// Bits of result_phase pick overlays: 1 attribute rank-up, 4 learned skill, 2 item list,
		// 512 metal bonus, 256 mission reward.
		int cnt, cnt_k, chr_no = 0, n, i, col, zoku_no, zoku_idx;
		int ret_count, soubi_hakkutu_flg = 0;
		int max_person = app.btl_ply_max, zissou_ply_max = app.btl_ply_max;
		int text_pos_x, text_pos_y;
		int[] zoku_add_max = new int[4];
		bool lvup_do_flg = false;

		// The button guide bit is set in every game phase except 47.
		if (app.gamPha != 47)
		{
			shared_data.sys_window_flg |= 0x20;	//ボタンガイド
		}
		else
		{
			shared_data.sys_window_flg &= ~0x20;	//ボタンガイド
		}

		//フェードイン(4フレーム)
		if (app.tougijyou_next_flg == 0)
		{
			// The fade request is issued only while tougijyou_next_flg is 0, so it is skipped when
			// the follow-up prompt at the end is showing.
			sys_key_req(14, -screen_ofx, -screen_ofy, screen_width, screen_height, 1, 2);
		}

		text_pos_x = 12;
		text_pos_y = 12 + 184;

		window_draw(app, 76 + 12, 134 + 12, 464, 58, 1, 0, 100);
		window_draw(app, 12, 196, 616, 518, 1, 0, 100);

		{
			int i2;
			// Five separator bars 94 pixels apart, starting at y 292, match the character rows at
			// y 296 + slot * 94. Each bar's horizontal scale stretches the pattern to 604 pixels.
			for (i2 = 0; i2 < 5; i2++)
			{
				draw_ptn_sub2f(app, 310, 18, 292 + i2 * 94,
				604f / get_ptn_width(app, 310),
				1.00f,				/* 拡大率 */
				0, 100, 100, 0, 0, 0/* 色 */,
				0, 0, 0
				);
			}
		}

		setFont(0, 32);

		__setColor(app, 0xffffff);
		drawString_sub(app, "戦いに勝利しました！", 640 / 2, 146 + 12, 9);

		setFont(0, 24);

		__setColor(app, 0xfffc00);
		drawString_sub(app, "獲得EXP", text_pos_x + 20 + 60, text_pos_y + 22, 8);
		drawString_sub(app, "お金", text_pos_x + 464 - 60, text_pos_y + 22, 8);
		drawString_sub(app, "ボーナス", text_pos_x + 20 + 60, text_pos_y + 62, 8);
		// Numbers sit at text_pos_x + 192 + 32 + 60 = 296, so they line up right of the labels
		// drawn above.
		draw_kazu_ptn(app, app.btl_get_exp, 1, text_pos_x + 24 * 8 + 4 * 8 + 60, text_pos_y + 24, 0, 0, 0, 0xffffff);
		draw_kazu_ptn(app, app.btl_get_gold, 1, text_pos_x + 584 - 60, text_pos_y + 24, 0, 0, 0, 0xffffff);
		draw_kazu_ptn(app, app.btl_get_exp_bonus, 1, text_pos_x + 24 * 8 + 4 * 8 + 60, text_pos_y + 64, 0, 0, 0, 0xffffff);
		draw_kazu_ptn(app, app.btl_get_gold_bonus, 1, text_pos_x + 584 - 60, text_pos_y + 64, 0, 0, 0, 0xffffff);

		// This clip covers the character rows and is popped near the end. Each overlay below
		// pushes its own full-screen clip and pops it again.
		setClipPush();
		setClip(text_pos_x, text_pos_y, 616, 518);
		for (cnt = 0; cnt < max_person; cnt++)
		{
			// Slots with bit 0x080000 set get no row, and their row position stays empty.
			if ((app.btl_chr_flg[cnt] & 0x080000) != 0)
			{
				continue;
			}

			// scr_hensu[269 + slot] maps a battle slot to a character number. Rows are 94 pixels
			// apart, so slot 2 starts at y 196 + 100 + 188 = 484.
			chr_no = app.scr_hensu[269 + cnt];
			int x = text_pos_x;
			int y = text_pos_y + 100 + cnt * 94;
			{
				setFont(0, 24);

				draw_ptn(app, 577 + chr_no, x + 30, y + 12 + 6);

				//ステータス
				{
					// Only status bits inside 0x4600 are shown. The row starts 11 pixels left of x
					// + 296 per counted icon, with icons 22 pixels apart; with st_cnt 2 they sit
					// at x + 274 and x + 296.
					int st_cnt = st_icon_draw_num_get(app, app.btl_chr_stat[cnt] & 0x4600, 1);
					int n2 = stat_darw_list.Length;

					for (i = 0, n = 0; n < n2; n++)
					{
						if ((app.btl_chr_stat[cnt] & 0x4600 & stat_darw_list[n]) != 0)
						{
							draw_ptn_sub(app, stat_darw_icon_tbl[n], x + 296 - (st_cnt * 11) + i * 22, y + 16, 100, 100, 0);
							i++;
						}
					}
				}

				__setColor(app, 0xffffff);

				draw_ptn(app, 254, x + 244, y + 74);
				draw_kazu_ptn(app, sint_get(app, app.scr_hensu, 746 + chr_no * 2), 1, x + 102 + 52 + 252, y + 72, 0, 0, 0, 0xffffff);

				draw_ptn(app, 369, x + 12 + 104, y + 74);
				// The level is stored one lower than shown, so a stored 98, the highest kept after
				// a level-up, is drawn as 99.
				draw_kazu_ptn(app, app.scr_hensu[738 + chr_no] + 1, 1, x + 170, y + 72, 0, 0, 0, 0xffffff);

				setFont(0, 24);

				//キャラ名表示
				setHutiColor(app, 0);
				setShadowColor(app, 0);

				col = 0xffde00;
				if (app.btl_chr_hp[cnt] <= 0)
				{
					col = 0x949494;
				}
				__setColor(app, col);

				draw_ptn(app, 96, x + 12 + 104, y + 46);
				draw_ptn(app, 97, x + 16 + 576 / 2, y + 46);

				__setColor(app, 0xffffff);

				drawString_sub(app, get_chr_name(app, chr_no), x + 12 + 104, y + 12 + 2, 8);

				// HP colour: grey at zero or below, red when HP is under a fifth of max using
				// integer division, white otherwise. With max 103 the limit is 20, so 19 is red
				// and 20 is white.
				if (app.btl_chr_hp[cnt] <= 0)
				{
					col = 0x949494;
				}
				else if (app.btl_chr_hp_max[cnt] / 5 > app.btl_chr_hp[cnt])
				{
					col = 0xff432e;
				}
				else
				{
					col = 0xffffff;
				}
				__setColor(app, col);
				draw_kazu_ptn(app, app.btl_chr_hp[cnt], 1, x + 180 + 8 + 6, y + 44, 0, 12, -1, col);
				draw_ptn(app, 352, x + 190 + 12 + 7, y + 44);
				draw_kazu_ptn(app, app.btl_chr_hp_max[cnt], 1, x + 266 + 5, y + 44, 0, 12, 0, 0xffffff);

				draw_kazu_ptn(app, app.btl_chr_sp[cnt], 1, x + 370 + 8, y + 44, 0, 0, 0, 0xffffff);

				__setColor(app, 0xffffff);

				drawString_sub(app, get_ply_job(app, chr_no, -1, 0), x + 512, y + 42, 9);

				draw_ptn(app, 101, x + 476, y + 12 + 62);

				{
					// A value of 0 or 1 draws a minus placeholder instead of a job level.
					int lv = app.scr_hensu[3394 + chr_no];
					if (lv == 0 || lv == 1) //習得職業が無しのとき
					{
						minus_draw_ptn(app, x + 528, y + 72 + 4, 2, 12);
					}
					else
					{
						draw_kazu_ptn(app, get_ply_job_lv(app, chr_no, lv, 1), 1, x + 528, y + 72, 0, 0, 0, 0xffffff);
					}
				}

				set_font_type2(20);

				// Bit 0x40 is set once a level-up has been applied to this slot, so the banner
				// then stays in place. A bit in btl_lv_up_max_flg switches its text to the mana
				// message.
				if ((app.btl_chr_flg[cnt] & 0x40) != 0)
				{
					window_draw(app, x + 226, y + 68, 384, 34, 8, 0, 100);

					__setColor(app, 0xffffff);

					if ((app.btl_lv_up_max_flg & (1 << cnt)) != 0)
					{
						_drawString("マナを入手！",
							x + 226 + 24, y + 68 + 6);
					}
					else
					{
						_drawString("レベルアップ！",
							x + 226 + 24, y + 68 + 6);
					}
					soubi_hakkutu_flg = -50;
				}
			}

			setFont(0, 24);

			// Bit 0x400 is set by the skill overlay when its slide completes. Skill ids in
			// btl_get_skill are 1-based, hence the - 1 into skill_name_tbl. Past frame 8 the
			// current entry is named, otherwise the previous one if the index is above 0.
			if ((app.btl_chr_flg[cnt] & 0x400) != 0)
			{
				setFont(0, 22);
				string str = string.Empty;

				if (app.lvup_ani[0][cnt] >= 8)
				{
					str = string.Format(
					"{0}を習得！", skill_name_tbl[app.btl_get_skill[cnt][app.get_skill_tbl_idx[cnt]] - 1]);

					window_draw(app, x + 190, y + 46, 348, 46, 1, 3, 100);
					__setColor(app, 0xffff00);
					drawString_sub(app, str, x + 190 + 20, y + 46 + 10, 0);
				}
				else if (app.get_skill_tbl_idx[cnt] - 1 != -1)
				{
					str = string.Format(
					"{0}を習得！", skill_name_tbl[app.btl_get_skill[cnt][app.get_skill_tbl_idx[cnt] - 1] - 1]);

					window_draw(app, x + 190, y + 46, 348, 46, 1, 3, 100);
					__setColor(app, 0xffff00);
					drawString_sub(app, str, x + 190 + 20, y + 46 + 10, 0);
				}

				setFont(0, 24);
			}

			// Level-up slide while result_phase bit 1 is clear. The banner x is x + 610 - lvup_ani
			// * 43, moving from x + 610 at frame 0 to x + 266 at frame 8. After the first level
			// sets 0x40, later levels still count frames but reuse the fixed banner.
			if ((app.result_phase & 1) == 0 && app.lvup_cnt[0][cnt] > 0)
			{
				//要素の上になるように(単に後で描画)
				if ((app.btl_chr_flg[cnt] & 0x40) == 0)
				{
					window_draw(app, x + 226 + 384 - app.lvup_ani[0][cnt] * 43, y + 68, 384, 34, 8, 0, 100);

					__setColor(app, 0xffffff);

					// A stored level of 98 means the cap is already reached, so the banner
					// announces mana instead.
					if (app.scr_hensu[738 + chr_no] == 98)
					{
						_drawString("マナを入手！",
						x + 226 + 24 + 384 - app.lvup_ani[0][cnt] * 43, y + 68 + 6);
					}
					else
					{
						_drawString("レベルアップ！",
						x + 226 + 24 + 384 - app.lvup_ani[0][cnt] * 43, y + 68 + 6);
					}
					soubi_hakkutu_flg = -50;
				}
				app.lvup_ani[0][cnt]++;

				// On the ninth call one pending level is applied: the count drops, the frame
				// resets, bit 0x40 is set and the stored level rises.
				if (app.lvup_ani[0][cnt] > 8)
				{
					app.lvup_cnt[0][cnt]--;
					app.lvup_ani[0][cnt] = 0;
					app.btl_chr_flg[cnt] |= 0x40;
					app.scr_hensu[738 + chr_no]++;
					// Reaching 99 marks the slot in btl_lv_up_max_flg and steps back to 98, so the
					// stored level never passes 98.
					if (app.scr_hensu[738 + chr_no] >= 99)
					{
						app.btl_lv_up_max_flg |= (1 << cnt);		//上限に達したときのフラグ
						app.scr_hensu[738 + chr_no]--;
					}

					// After the level changes, the battle HP and SP and their write copies are
					// reloaded from scr_hensu. This happens after lvup_dat_set runs, and HP max
					// comes from chr_para_get with 8.
					bskill_master_chk(app, cnt, 0);
					lvup_dat_set(app, chr_no, 1);

					//hp,sp
					app.btl_chr_hp[cnt] = app.btl_chr_hp_write[cnt] = sint_get2(app, app.scr_hensu, 394 + chr_no, 1115 + chr_no);
					app.btl_chr_sp[cnt] = app.btl_chr_sp_write[cnt] = app.scr_hensu[410 + chr_no];
					app.btl_chr_hp_max[cnt] = chr_para_get(app, chr_no, 8);
					app.btl_chr_sp_max[cnt] = app.scr_hensu[418 + chr_no] + app.scr_hensu[554 + chr_no] + app.scr_hensu[730 + chr_no];
				}
				lvup_do_flg = true;
			}

		}

		str_canvas_flush();

		/*属性ランクアップ*/
		if ((app.result_phase & 1) != 0)
		{
			// Parallel per attribute slot. Each clear mask also holds the set bits of the other
			// three slots; 0x1300 is 0x1000 | 0x200 | 0x100. So finishing a slot leaves exactly
			// one of the four set bits on.
			int[] zoku_clr_flg = { 0x1300, 0x1280, 0x1180, 0x0380 };
			int[] zoku_set_flg = { 0x0080, 0x0100, 0x0200, 0x1000 };

			for (cnt = 0; cnt < app.btl_ply_max; cnt++)
			{
				chr_no = app.scr_hensu[269 + cnt];
				// Only living characters other than character number 1 get rank-up banners.
				if (app.btl_chr_hp[cnt] > 0 && chr_no != 1)
				{
					int x = 70;
					int y = 77 + cnt * 115;

					// Entries equal to -1 are not copied. They keep 0 from allocation, or the
					// value an earlier character wrote in this call.
					for (i = 0; i < 4; i++)
					{
						if (app.scr_hensu[864 + i + chr_no * 4] != -1)
						{
							zoku_add_max[i] = app.scr_hensu[864 + i + chr_no * 4];
						}
					}

					// The rank banner is lifted 50 pixels when the level-up banner occupies its
					// spot.
					soubi_hakkutu_flg = 0;
					if ((app.btl_chr_flg[cnt] & 0x40) != 0)
					{
						soubi_hakkutu_flg = -50;
					}

					//他の属性の演出中でないものを一つだけ
					for (zoku_idx = 0; zoku_idx < 4; zoku_idx++)
					{
						if (app.lvup_cnt[zoku_idx][cnt] <= 0)
						{
							continue;
						}

						for (n = 0; n < 4; n++)
						{
							if (n != zoku_idx && app.lvup_ani[n][cnt] != 0)
							{
								break;
							}
						}
						if (n < 4)
						{
							continue;
						}

						// The banner slides right 8 pixels per frame from x - 62, or x - 64 for
						// slot 0.
						window_draw(app, x - (zoku_idx == 0 ? 62 : 64) + app.lvup_ani[zoku_idx][cnt] * 8, y + 62 + soubi_hakkutu_flg, 262, 50, 1, 3, 100);
						__setColor(app, 0xffffff);
						_drawString(zoku_name_tbl[zoku_add_max[zoku_idx]] + "ランクＵＰ！",
							x + 20 - 64 + app.lvup_ani[zoku_idx][cnt] * 8, y + 62 + 14 + soubi_hakkutu_flg);

						app.lvup_ani[zoku_idx][cnt]++;
						// After nine frames one rank is applied. The counter at 896 + chr_no +
						// zoku_no * 8 rises, e.g. chr_no 2 with zoku_no 3 touches 922, and then
						// magic_master_chk runs.
						if (app.lvup_ani[zoku_idx][cnt] > 8)
						{
							zoku_no = zoku_add_max[zoku_idx];
							app.lvup_cnt[zoku_idx][cnt]--;
							app.lvup_ani[zoku_idx][cnt] = 0;
							app.btl_chr_flg[cnt] &= ~zoku_clr_flg[zoku_idx];
							app.btl_chr_flg[cnt] |= zoku_set_flg[zoku_idx];
							app.scr_hensu[896 + chr_no + zoku_no * 8] += 1;
							magic_master_chk(app, cnt, zoku_no);
						}
						lvup_do_flg = true;
						break;
					}
				}
			}
		}

		/*スキル*/
		if ((app.result_phase & 4) != 0)
		{
			set_font_type2(22);

			// Only living characters whose get_skill_tbl_idx is below now_get_skill_max get a
			// skill slide.
			for (cnt = 0; cnt < app.btl_ply_max; cnt++)
			{
				if (app.btl_chr_hp[cnt] > 0 && app.get_skill_tbl_idx[cnt] < now_get_skill_max(app, cnt))
				{
					chr_no = app.scr_hensu[269 + cnt];

					int x = 31;
					int y = 168 + cnt * 100;
					{
						string str = string.Empty;
						// An entry of -1 draws nothing, but the frame counter below still
						// advances.
						if (app.btl_get_skill[cnt][app.get_skill_tbl_idx[cnt]] != -1 && app.lvup_ani[0][cnt] < 8)
						{
							str = string.Format(
								"{0}を習得！",
								skill_name_tbl[app.btl_get_skill[cnt][app.get_skill_tbl_idx[cnt]] - 1]
							);
							window_draw(app, x + 16 + 522 - app.lvup_ani[0][cnt] * 44, y + 46, 348, 46, 1, 3, 100);
							__setColor(app, 0xffff00);
							drawString_sub(app, str, x + 16 + 522 + 20 - app.lvup_ani[0][cnt] * 44, y + 46 + 10, 0);
						}

						app.lvup_ani[0][cnt]++;

						// When the frame first reaches 8, lvup_ani[1] is reset and bit 0x400 is
						// set. It is then clamped at 8, so later calls see 9 before the clamp and
						// never repeat this.
						if (app.lvup_ani[0][cnt] >= 8)
						{
							if (app.lvup_ani[0][cnt] == 8)
							{
								app.lvup_ani[1][cnt] = 0;
								app.btl_chr_flg[cnt] |= 0x400;
							}
							app.lvup_ani[0][cnt] = 8;
						}
					}
				}
			}
			setFont(0, 24);
		}

		// The item list is drawn only when no battle effect is active, that is when battle_efe_idx
		// is -1 or its effect slot holds -1.
		if ((app.result_phase & 2) != 0 && app.get_item_cnt > 0)
		{
			setClipPush();
			setClip(-screen_ofx, -screen_ofy, screen_width, screen_height);

			int h = 0;
			int oy = 40;
			if ((app.battle_efe_idx == -1) || (shared_data.efe_buff_data_efe_no[app.battle_efe_idx] == -1))
			{
				// Longer lists start higher: more than 7 items shifts up to -120, 6 or 7 to -40,
				// otherwise the offset stays 40.
				if (app.get_item_cnt > 7)
				{
					oy = -120;
				}
				else if (app.get_item_cnt > 5)
				{
					oy = -40;
				}

				if (app.btlaniTime != 0)
				{
					fillRectRGB(0, 0, 640, 960, 0x7f000000,
					0, 1);
					h = get_item_draw_height(app) - 1;

					// The window grows over four frames by a quarter of the full height each. With
					// h 2 the full height is 70 + 72 = 142 and n is 30, giving 52 at frame 1 and
					// 142 at frame 4.
					n = (50 + h * 36) / 4;
					window_draw(app, 0, 338 + oy,
						640,
						32 + 38 + h * 36 - n * (4 - app.btlaniTime), 1, 0, 100);

					set_font_type2(32);
					__setColor(app, 0xffff00);
					drawStringCenter("獲得アイテム", 320, 356 + oy);
				}

				if (app.btlaniTime == 4)
				{
					cnt_k = 0;
					string item_name = string.Empty;

					set_font_type2(24);
					__setColor(app, 0xffffff);
					for (cnt = 0; cnt < app.get_item_cnt; cnt++)
					{
						ret_count = 1;

						// Ids below 481 index item_nam_tbl. Other ids use getWepSetIdx, where bit
						// 0x8000 selects the cannot-carry text and is masked off before
						// GetBoardName. Any exception falls back to item_nam_tbl[0].
						if (app.getItem[cnt] < 481)
						{
							item_name = item_nam_tbl[app.getItem[cnt]];
						}
						else if ((app.getWepSetIdx[cnt] & 0x8000) == 0)
						{
							try
							{
								item_name = GetBoardName(app.getWepSetIdx[cnt]) + "の成長盤";
							}
							catch (System.Exception)
							{
								item_name = item_nam_tbl[0];
							}
						}
						else
						{
							try
							{
								item_name = GetBoardName(app.getWepSetIdx[cnt] & 0x7fff) + "の成長盤は持ちきれない";
							}
							catch (System.Exception)
							{
								item_name = item_nam_tbl[0];
							}
						}

						// Ids from 100 to 199 go through _code_drawString2, and all others are
						// centred plainly. Lines are 32 pixels apart (cnt_k << 5).
						if (app.getItem[cnt] < 100 || app.getItem[cnt] >= 200)
						{
							drawStringCenter(item_name,
								320, 402 + (cnt_k << 5) + oy);
						}
						else
						{
							_code_drawString2(app, item_name,
								320, 402 + (cnt_k << 5) + oy, 0, 2, 0);
						}

						cnt_k++;
					}
				}

				//アニメーション
				app.btlaniTime++;
				// btlaniTime holds at 4 so the list stays fully open on later frames.
				if (app.btlaniTime > 4)
				{
					app.btlaniTime = 4;
				}
			}

			setClipPop();
		}

		/*メタル倒したぜ*/
		if ((app.result_phase & 512) != 0)
		{
			setClipPush();
			setClip(-screen_ofx, -screen_ofy, screen_width, screen_height);

			fillRectRGB(0, 0, 640, 960, 0x7f000000, 0, 1);

			if (app.btlaniTime != 0)
			{
				window_draw(app, 320 - ((320 * app.btlaniTime * 20) / 100),
								410 - ((72 * app.btlaniTime * 20) / 100),
							640 * app.btlaniTime * 20 / 100,
							144 * app.btlaniTime * 20 / 100,
								1, 0, 100);
			}

			if (app.btlaniTime == 5)
			{
				__setColor(app, 0xffffff);
				drawString_sub(app, "--メタルモンスター討伐ボーナス--", 640 / 2, 364,
				9);

				int bt_met_bon = app.btl_metal_bonus;
				if (app.btl_metal_bonus < 0)
				{
					bt_met_bon *= -1;
				}

				drawString_sub(app, string.Format("{0}マナ取得", bt_met_bon), 640 / 2, 406, 9);
			}

			//アニメーション
			app.btlaniTime++;
			if (app.btlaniTime > 5)
			{
				app.btlaniTime = 5;
			}

			setClipPop();
		}

		/*ミッションクリア*/
		if ((app.result_phase & 256) != 0)
		{
			int idx;
			setClipPush();
			setClip(-screen_ofx, -screen_ofy, screen_width, screen_height);
			fillRectRGB(0, 0, 640, 960, 0x7f000000, 0, 1);

			if (app.btlaniTime != 0)
			{
				window_draw(app, 320 - ((320 * app.btlaniTime * 20) / 100),
								410 - ((72 * app.btlaniTime * 20) / 100),
							640 * app.btlaniTime * 20 / 100,
							144 * app.btlaniTime * 20 / 100,
								1, 0, 100);
			}
			if (app.btlaniTime == 5)
			{
				cnt = app.btl_mission_type;
				idx = 0;
				if (app.btl_mission_sub_idx != -1)
				{
					idx = app.btl_mission_sub_idx;
				}

				__setColor(app, 0xffffff);
				drawString_sub(app, "--ミッション報酬--", 640 / 2, 364,
				9);

				try
				{
					drawString_sub(app, string.Format("{0}マナ取得", btl_mission_point[cnt][idx]), 640 / 2, 406, 9);
				}
				catch (System.Exception)
				{
					drawString_sub(app, string.Format("{0}マナ取得", 1), 640 / 2, 406, 9);
				}
			}

			//アニメーション
			app.btlaniTime++;
			if (app.btlaniTime > 5)
			{
				app.btlaniTime = 5;
			}

			setClipPop();
		}

		// Pops the clip pushed before the character rows.
		setClipPop();

		// With tougijyou_next_flg 1 the screen is dimmed and selection window 58 is drawn with the
		// current choice app.selAsk.
		if (app.tougijyou_next_flg == 1)
		{
			fillRectRGB(0, 0, 640, 960, 0x7f000000,
			0, 1);
			sel_window_draw(app, 8, 420 - 215, menu_sel_str_tbl[58], menu_sel_ans_str_tbl[58], 2,
				app.selAsk, 14, 0, 0);
		}

		shared_data.draw_counter = 0;
	}

	//マップ描画
	void btl_map_draw(GameLib app, int ofs_x, int ab_col, int mode)
	{
		// Draws the background layers of layout btbg_kousei_tbl_idx. Mode 0 draws layers whose
		// frame count is zero or positive; mode 1 draws the negative ones and then advances every
		// layer's frame counter. Frames therefore advance only on mode 1 calls, and ab_col is
		// passed through to each sprite.
		int cnt, i, xx, yy, bun_kaz, uv_id;
		float syo_kaz, syo_kaz2;

		//カメラ揺れる係数
		if (cam_shake_flg)
		{
			int camKa;
			// Shake alternates every two frames: phase 0 adds 5 to the offset and phase 2
			// subtracts 5, so the layer jitters.
			camKa = ((cam_shake_time / 2) & 0x3);
			if (camKa == 0)
			{
				ofs_x += 5;
			}
			else if (camKa == 2)
			{
				ofs_x -= 5;
			}
		}
		else if (cam_shake_time2 != 0)
		{
			// Masking with 2 gives only 0 or 2, so the offset flips between +1 and -1 every two
			// counts.
			int camKa2 = cam_shake_time2 & 2;
			if (camKa2 == 0)
			{
				ofs_x += 1;
			}
			else if (camKa2 == 2)
			{
				ofs_x -= 1;

			}
		}
		int ii = 0;
		for (cnt = 0; cnt < bt_map_kousei_dat[app.btbg_kousei_tbl_idx][0]; cnt++)
		{
			// The sign only selects the mode, so the frame count is its absolute value.
			bun_kaz = abs(bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10]);

			if ((mode == 0 && bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10] >= 0) ||
				(mode == 1 && bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10] < 0))
			{
				// From frame bun_kaz - 1 onward the layer sits at its end point. Before that it is
				// interpolated linearly: start 0, end 100, count 10, frame 3 gives 0 + (int)(10 *
				// 3) = 30.
				if (app.btbg_act_koma[cnt] >= (bun_kaz - 1))
				{
					xx = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 4];
					yy = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 5];
				}
				else
				{
					syo_kaz =
					((float)(bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 4] - bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 2]) / bun_kaz);
					syo_kaz2 =
					((float)(bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 5] - bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 3]) / bun_kaz);
					xx = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 2] + (int)(syo_kaz * app.btbg_act_koma[cnt]);
					yy = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 3] + (int)(syo_kaz2 * app.btbg_act_koma[cnt]);
				}

				// A frames-per-pattern of 0 keeps the base pattern. Otherwise the pattern is base
				// + (frame / that value) % cycle length; frame 5 with 2 and 3 gives base + 2.
				if (bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 8] == 0)
				{
					uv_id = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 1];
				}
				else
				{
					uv_id = bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 1]
						+ ((app.btbg_act_koma[cnt] / bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 8]) % bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 7]);
				}

				// The pattern is repeated across, each copy shifted by its width. all_ptn holds
				// four values per pattern: source x, y, width and height.
				for (i = 0; i < bt_map_kousei_dat[app.btbg_kousei_tbl_idx][1 + cnt * 10 + 6]; i++)
				{
					SprReqSub(
					shared_data.all_img[app.all_idx[uv_id]],					/*shared_data.all_img		*/
					xx + ofs_x + shared_data.btl_scr_ofs_x - ii + i * app.all_ptn[uv_id * 4 + 2],/*sox + ox				*/
					yy,							/*soy + oy				*/
					app.all_ptn[uv_id * 4 + 0],				/*px					*/
					app.all_ptn[uv_id * 4 + 1],				/*py					*/
					app.all_ptn[uv_id * 4 + 2],				/*pw					*/
					app.all_ptn[uv_id * 4 + 3],				/*ph					*/
					0,			/*ax					*/
					0,			/*ay					*/
					100,		/*sw					*/
					100,		/*sh					*/
					0,			/*degree				*/
					-1,			/*reverse+ (1<<7)		*/
					0,			/*mode					*/
					100,		/*alpha					*/
					ab_col
					);
				}
			}

			//モード１だけアニメ
			if (mode == 1)
			{
				//定期加算
				app.btbg_act_koma[cnt]++;
				// The counter wraps to 0 at the frame count, so frames run from 0 to bun_kaz - 1.
				if (app.btbg_act_koma[cnt] >= bun_kaz)
				{
					app.btbg_act_koma[cnt] = 0;
				}
			}
		}
	}

	/// <summary>
	/// Handles the combatant at the head of btl_act_que_tbl: sets its flag 0x01 and requests
	/// animation 3. For each stat whose add value is not 25, it applies the matching equipment
	/// effect, 31 to 34, through para_chg_dat_set, then checks effect 35 for all stats. It shows
	/// one message if any effect fired, then records the slot for the mission check.
	/// </summary>
	void def_action_set(GameLib app)
	{
		int chr_no, item_no;
		int para_ofs = 0;
		bool is_equipped_evokeStats = false;

		// The same slot-to-character mapping as the result screen, through scr_hensu[269 + slot].
		chr_no = app.scr_hensu[269 + app.btl_act_que_tbl[0]];

		app.btl_chr_flg[app.btl_act_que_tbl[0]] |= 0x01;
		btl_animation_req(chr_no, 3, 0f, 0);

		//力能力覚醒
		if (app.btl_chr_add_str[app.btl_act_que_tbl[0]] != 25)//別のコマンドした場合
		{
			item_no = soubi_kouka_chk(app, app.btl_act_que_tbl[0], 31);
			if (item_no != 0)
			{
				para_chg_dat_set(app, app.btl_act_que_tbl[0], item_no, 0, 1, 5, 8, 12, 25, 1);

				is_equipped_evokeStats = true;
				// Each applied stat moves the offset by 6, so the next para_chg_dat_set writes
				// after it; strength and mind both firing use 0 and 6. The last stat does not
				// advance it.
				para_ofs += 6;
			}
		}
		if (app.btl_chr_add_def[app.btl_act_que_tbl[0]] != 25)
		{
			item_no = soubi_kouka_chk(app, app.btl_act_que_tbl[0], 32);
			if (item_no != 0)
			{
				para_chg_dat_set(app, app.btl_act_que_tbl[0], item_no, para_ofs, 2, 5, 8, 13, 25, 1);

				is_equipped_evokeStats = true;
				para_ofs += 6;
			}
		}
		if (app.btl_chr_add_mnd[app.btl_act_que_tbl[0]] != 25)
		{
			item_no = soubi_kouka_chk(app, app.btl_act_que_tbl[0], 33);
			if (item_no != 0)
			{
				para_chg_dat_set(app, app.btl_act_que_tbl[0], item_no, para_ofs, 3, 5, 8, 14, 25, 1);

				is_equipped_evokeStats = true;
				para_ofs += 6;
			}
		}
		if (app.btl_chr_add_agl[app.btl_act_que_tbl[0]] != 25)
		{
			item_no = soubi_kouka_chk(app, app.btl_act_que_tbl[0], 34);
			if (item_no != 0)
			{
				para_chg_dat_set(app, app.btl_act_que_tbl[0], item_no, para_ofs, 0, 5, 8, 11, 25, 1);

				is_equipped_evokeStats = true;
			}
		}

		//全パラメータ（ＨＰ）覚醒
		if (app.btl_chr_add_agl[app.btl_act_que_tbl[0]] != 25 ||
			app.btl_chr_add_str[app.btl_act_que_tbl[0]] != 25 ||
			app.btl_chr_add_def[app.btl_act_que_tbl[0]] != 25 ||
			app.btl_chr_add_mnd[app.btl_act_que_tbl[0]] != 25)//別のコマンドした場合
		{
			item_no = soubi_kouka_chk(app, app.btl_act_que_tbl[0], 35);
			if (item_no != 0)
			{
				para_all_up_set(app, app.btl_act_que_tbl[0], item_no, 0);

				is_equipped_evokeStats = true;
			}
		}

		// A single message covers all effects that fired, using app.kouka_hatudou_soubi.
		if (is_equipped_evokeStats)
		{
			item_kouka_msg_set(app, app.kouka_hatudou_soubi, 1);
		}

		app.not_flip_cnt = 2;//反転条件崩れないように

		// The slot's bit must be set before btl_mission_end_chk(app, 9, 0) runs, and any nonzero
		// result marks the mission as cleared.
		app.btl_mission_defence_flg |= (1 << app.btl_act_que_tbl[0]);
		if (btl_mission_end_chk(app, 9, 0) != 0)	//ミッションクリアチェックして
		{
			app.btl_mission_success_flg = 1;		//クリアフラグたてる
		}

	}

	//戦闘中のみ使用できる技
	int btl_com_dat_get(GameLib app, int skl_dat)
	{
		// Returns 2 or 9. Ids below 60 give 2 and ids 60 to 452 give 9, so 100 gives 9. Above
		// that, types 2 and 4 in column 2 give 9 unless column 9 is 118 or column 12 is -109.
		// Types 9 and 11 with column 1 at 0 return 9 at once. Otherwise column 9 equal to 119
		// gives 9 and anything else 2.
		int ret = 2;

		if (skl_dat < 60)
		{ //ステータス画面でしか使えないスキル
			ret = 2;
		}
		else if (skl_dat >= 60 && skl_dat < 453)
		{ //バトル専用技
			ret = 9;
		}
		else if (skill_data_tbl[skl_dat][2] == 2 ||	//攻撃アイテム
			skill_data_tbl[skl_dat][2] == 4)
		{
			ret = 9;
			if (skill_data_tbl[skl_dat][9] == 118 ||
				skill_data_tbl[skl_dat][12] == -109 ||
				skill_data_tbl[skl_dat][2] == 1)				//回復アイテム

			{
				ret = 2;
			}
		}
		else
		{
			if (skill_data_tbl[skl_dat][2] == 9 ||//装備変更コマンド
				skill_data_tbl[skl_dat][2] == 11)//装備変更コマンド
			{
				if (skill_data_tbl[skl_dat][1] == 0)
				{
					ret = 9;
					return ret;
				}
			}
			if (skill_data_tbl[skl_dat][9] == 119)
			{
				ret = 9;
			}
		}

		return ret;
	}

	//パワーアップ系道具を使用できるか調べる
	int exp_up_item_use_chk(GameLib app, int item_no)
	{
		// Items without bit 2048 in column 2 always return 1. With the bit, the result is 0 when
		// scr_hensu[317] is 999, scr_flg[142] is 1, or column 3 is 0, 1 or 2. Any other column 3
		// value keeps 1.
		int ret = 1;

		if ((item_effect_no_tbl[item_no][2] & 2048) != 0) 
		{
			if ((app.scr_hensu[317] == 999) ||
				(app.scr_hensu[317] == 999) ||
				(app.scr_hensu[317] == 999) ||
				(app.scr_hensu[317] == 999) ||
				(app.scr_hensu[317] == 999) ||
				(app.scr_flg[142] == 1))
			{
				ret = 0;
			}
			else
			{
				if (item_effect_no_tbl[item_no][3] == 0)
				{
					ret = 0;
				}
				else if (item_effect_no_tbl[item_no][3] == 1)
				{
					ret = 0;
				}
				else if (item_effect_no_tbl[item_no][3] == 2)
				{
					ret = 0;
				}
			}
		}

		return ret;
	}

	//連続で使用すると効き目が出ずらいスキルのチェック
	int non_repeat_skill_chk(GameLib app, int skill_no)
	{
		int cnt, data_cnt;
		int ret = 1;
		// Values compared against columns 8 and 9 of the skill's row in skill_data_tbl.
		short[] tbl = new 
			short[]
		{
			84,
			32,
			202,
			92,
			60,
			161,
			31,
			99,
			159,
			147,
			156,
			178,
			150,
			227,
			139,
			103,
			41,
			270,
			273,
		};

		if (skill_no >= 453 && skill_no < 453)
		{
			ret = 0;
		}
		else
		{
			// The linear scan stops at the first match and returns 0. A skill matching no entry in
			// either column returns 1.
			for (data_cnt = tbl.Length, cnt = 0; cnt < data_cnt; cnt++)
			{
				if (skill_data_tbl[skill_no][8] == tbl[cnt] ||
					skill_data_tbl[skill_no][9] == tbl[cnt])
				{
					ret = 0;
					break;
				}
			}
		}

		return ret;
	}
}
