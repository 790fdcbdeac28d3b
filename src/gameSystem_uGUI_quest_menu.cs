/*
 * Exposes accessors over the shared script-variable array app.scr_hensu for character stats, job
 * levels, skill bits, equipment slots and item lists, and implements the memo, quest-list and
 * record menu states. Each menu state is registered through add_menu as a control, draw and return
 * triple. The states communicate only through GameLib fields such as selOpt, selSys, show_quest,
 * itemIdx, itemIdxSta, have_item_list, have_item_list_max and genCnt. The expected flow is
 * menu_memo_init, then menu_memo_ctrl, which on confirm calls menu_quest_init. After that,
 * menu_quest_ctrl and menu_quest_draw run until menu_quest_ret kills the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class gameSystem {
	/// <summary>
	/// Indexed by cam_layer in menu_quest_draw and handed to g2d_req_init, both when the sliding
	/// clip region is set up and when it is restored.
	/// </summary>
	public float[] layer_zoom;
	/// <summary>
	/// GetSkillText has no GameLib parameter, so this instance is what it passes to
	/// skl_setumei_chk.
	/// </summary>
	public GameLib gameLibWork;

	private string[] quest_name_tbl;
	private string[][] quest_setumei_tbl;
	/// <summary>
	/// Read as pairs: a scr_hensu index followed by a count.
	/// </summary>
	private short[] takara_sousuu_minus_chk;
	private sbyte[,] chr_soubi_job_tbl;
	/// <summary>
	/// Two quest-number lists, type 0 and type 1, searched in that order by get_quest_type.
	/// </summary>
	private short[][] quest_narabi_tbl;
	/// <summary>
	/// Each row is read by column: 0 is the quest number, 1 a scr_flg index that must be positive
	/// for the row to apply, 2 the target count, 3 the index of the current count, and 6 a choice
	/// of scr_hensu (0) or scr_flg (other) for that count.
	/// </summary>
	private short[,] sub_quest_mon_cnt;
	/// <summary>
	/// Indexed by job; AddPassiveSkill divides the entry by 3 to get a base skill id.
	/// </summary>
	private short[] job_passive_skill_tbl;
	private short[][] skill_data_tbl;
	/// <summary>
	/// Its length sets the record page count in menu_rireki_init, at 11 entries per page.
	/// </summary>
	private string[] rireki_str_tbl;
	/// <summary>
	/// Three names per job, one per rank tier, laid out as job * 3 + tier.
	/// </summary>
	private string[] job_str_tbl;
	/// <summary>
	/// Indexed by item number minus 100 in GetItemIcon.
	/// </summary>
	private short[][] equ_up_stat_tbl;
	/// <summary>
	/// Indexed by item number minus 0x64 (100). amr_def_tbl is indexed by item number minus 0xC8
	/// (200), both in GetItemParam and in GetParam.
	/// </summary>
	private short[] wep_str_tbl;
	private short[] amr_def_tbl;

	/// <summary>
	/// Read after get_map_item_init in menu_rireki_init.
	/// </summary>
	private int[] map_item_max_tbl;

	private static readonly string[] skill_name_tbl;
	private static readonly string[] skill_setumei_tbl;
	private string[] item_nam_tbl;
	/// <summary>
	/// Two text lines per item, at index * 2 and index * 2 + 1.
	/// </summary>
	private static string[] item_setumei_tbl;

	/// <summary>
	/// Builds a 13-entry stat array for character chr. Entry 0 adds 1 to the stored value, so the
	/// stored value is zero-based. Entry 12 is read through sint_get at 0x02EA + chr * 2, so each
	/// character owns two slots there.
	/// </summary>
	public int[] GetParam(GameLib app, int chr) {
		int[] ret = new int[0x000D];

		ret[0x0000] = app.scr_hensu[738 + chr] + 1;
		ret[0x0001] = chr_para_get(app, chr, 6);
		ret[0x0002] = chr_para_get(app, chr, 8);
		ret[0x0003] = chr_para_get(app, chr, 7);
		ret[0x0004] = chr_para_get(app, chr, 9);
		ret[0x0005] = get_equ_wep_atk(app, chr, 0);
		// The slot at 0x020A + chr is the armor slot that GetEquipIndex returns for type 1. An
		// item number of 200 or more adds its amr_def_tbl entry; for example, item 203 adds
		// amr_def_tbl[3]. Anything below 200, including -1 for an empty slot, adds 0.
		ret[0x0006] = (app.scr_hensu[0x01EA + chr] + app.scr_hensu[0x023A + chr] + app.scr_hensu[0x03B0 + chr] + app.scr_hensu[0x03D0 + chr] + ((app.scr_hensu[0x020A + chr] >= 200) ? amr_def_tbl[app.scr_hensu[0x020A + chr] - 200] : 0));
		ret[0x0007] = chr_para_get(app, chr, 2);
		ret[0x0008] = chr_para_get(app, chr, 3);
		// Each of these two entries sums three per-character scr_hensu slots.
		ret[0x0009] = (app.scr_hensu[0x01FA + chr] + app.scr_hensu[0x0242 + chr] + app.scr_hensu[0x03B8 + chr]);
		ret[0x000A] = (app.scr_hensu[0x01F2 + chr] + app.scr_hensu[0x024A + chr] + app.scr_hensu[0x03C0 + chr]);
		ret[0x000B] = app.scr_hensu[0x271D + chr];
		ret[0x000C] = sint_get(app, app.scr_hensu, 0x02EA + chr * 2);

		return ret;
	}

	public string GetName(GameLib app, int id) {
		return get_chr_name(app, id);
	}

	/// <summary>
	/// Uses the character's current job, stored at 0x0D42 + chr, together with that job's level.
	/// </summary>
	public string GetJobName(GameLib app, int chr) {
		return GetJobName(GetJobLevel(app, chr), app.scr_hensu[0x0D42 + chr]);
	}

	/// <summary>
	/// Tests bit id of the word at 0x0D3E + chr; for example, id 3 tests mask 8.
	/// </summary>
	public bool JobFlag(GameLib app, int chr, int id) {
		return (app.scr_hensu[0x0D3E + chr] & (1 << id)) != 0;
	}

	public int GetPassiveSkillID(int id) {
		return job_passive_skill_tbl[id];
	}

	/// <summary>
	/// The tier is lv / 5 clamped to 2, so levels 0 to 4 give 0, 5 to 9 give 1 and 10 or more give
	/// 2. For example, job 2 at level 7 gives index 6 + 1 = 7, and at level 15 the tier clamps to
	/// 2, giving index 8.
	/// </summary>
	public string GetJobName(int lv, int job) {
		int index = job * 3;

		int n = lv / 5;
		if (n >= 3) {
			n = 2;
		}
		index += n;
		
		return job_str_tbl[index];
	}

	/// <summary>
	/// Raises the stats through stat_add_set using codes 2 to 5 and then 0 and 1. It then adds
	/// MaxHP again to the 0x018A/0x045B value pair through sint_add2, and adds MaxMP through
	/// add_chr_sp.
	/// </summary>
	public void AddCharaParam(GameLib app, CharaParam c) {
		stat_add_set(app, c.ID, 2, c.STR, 1);
		stat_add_set(app, c.ID, 3, c.VIT, 1);
		stat_add_set(app, c.ID, 4, c.MND, 1);
		stat_add_set(app, c.ID, 5, c.SPD, 1);

		stat_add_set(app, c.ID, 0, c.MaxHP, 1);
		stat_add_set(app, c.ID, 1, c.MaxMP, 1);

		sint_add2(app, app.scr_hensu, 0x018A + c.ID, 0x045B + c.ID, c.MaxHP);
		add_chr_sp(app, c.ID, c.MaxMP);
	}
	
	/// <summary>
	/// Job levels occupy 0x000C (12) slots per character starting at 0x0D48; for example, character
	/// 1 and job 2 land at 0x0D48 + 12 + 2.
	/// </summary>
	public short GetJobLevel(GameLib app, int chr, int job) {
		return app.scr_hensu[0x0D48 + chr * 0x000C + job];
	}

	public short GetJobLevel(GameLib app, int chr) {
		return app.scr_hensu[0x0D48 + chr * 0x000C + app.scr_hensu[0x0D42 + chr]];
	}

	/// <summary>
	/// Returns 1 below level 5, 2 for levels 5 to 9 and 3 from level 10. These are the same bands
	/// as the tier in GetJobName and AddPassiveSkill.
	/// </summary>
	public short GetJobRank(GameLib app, int chr, int job) {
		short value = GetJobLevel(app, chr, job);

		if (value >= 10) {
			return 3;
		}
		if (value >= 5) {
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Writes the level directly, without the passive-skill and mastery updates that AddJobLevel
	/// performs.
	/// </summary>
	public void SetJobLevel(GameLib app, int chr, int job, int value) {
		app.scr_hensu[0x0D48 + chr * 0x000C + job] = (short)value;
	}

	/// <summary>
	/// The level is stored first because AddPassiveSkill and job_lv_master_chk both read it back
	/// from scr_hensu.
	/// </summary>
	public void AddJobLevel(GameLib app, int chr, int job, int value) {
		app.scr_hensu[0x0D48 + chr * 0x000C + job] += (short)value;

		AddPassiveSkill(app, chr, job);

		job_lv_master_chk(app, chr, job);
	}

	/// <summary>
	/// The skill id is job_passive_skill_tbl[job] / 3 plus the level tier. For example, a table
	/// entry of 12 at level 6 gives 4 + 1 = 5. That id is then advanced one step by SetSkill.
	/// </summary>
	public void AddPassiveSkill(GameLib app, int chr, int job) {
		int lv = GetJobLevel(app, chr, job);

		SetSkill(app, job_passive_skill_tbl[job] / 3 + ((lv >= 5) ? ((lv >= 10) ? 2 : 1) : 0), chr);
	}

	/// <summary>
	/// Icon numbers are returned relative to 0x01BF. GetItemIconID uses the same base, and so does
	/// type 0 of its overload.
	/// </summary>
	public int GetSKillIconID(int skill) {
		return get_skill_icon(skill) - 0x01BF;
	}

	public int GetItemIconID(int item) {
		return get_item_icon(item) - 0x01BF;
	}

	/// <summary>
	/// Type 0 maps the job's weapon kind, the bit value 1, 2, 4 or 8 from chr_soubi_job_tbl[job,
	/// 0], to a pattern number. Any other value throws KeyNotFoundException from the dictionary
	/// lookup. Types 1, 2 and 3 return fixed icons, and all other types return 1.
	/// </summary>
	public int GetItemIconID(GameLib app, int chr, int type) {
		switch(type) {
		case 0:
			short job = app.scr_hensu[0x0D42 + chr];

			var w = new Dictionary<int, int>() {
				{ 1, 0x01C0 },
				{ 2, 0x01E9 },
				{ 4, 0x01EA },
				{ 8, 0x01E8 },
			};

			return w[chr_soubi_job_tbl[job, 0]] - 0x01BF;
		case 1:
			return 2;
		case 2:
		case 3:
			return 3;
		default:
			return 1;
		}
	}

	public string GetSkillName(int skill) {
		if(skill < 0 || skill >= skill_name_tbl.Length) {
			return "";
		}

		return skill_name_tbl[skill];
	}

	/// <summary>
	/// Both line indexes must lie inside the table, so the check tests skill * 2 + 1.
	/// </summary>
	public string GetSkillText(int skill) {
		// The text table holds two lines per skill.
		if(skill < 0 || skill * 2 + 1 >= skill_setumei_tbl.Length) {
			return "";
		}

		// Each line goes through skl_setumei_chk separately, with -1 as the character, before the
		// two are joined by a newline.
		return skl_setumei_chk(gameLibWork, -1, skill_setumei_tbl[skill * 2], skill) + "\n" + skl_setumei_chk(gameLibWork, -1, skill_setumei_tbl[skill * 2 + 1], skill);
	}

	/// <summary>
	/// Each character owns a 0x12-slot bit block starting at 0x0C9D + chr * 0x12. Skill id uses
	/// bits id*3+1, id*3+2 and id*3+3 for levels 1, 2 and 3, checked from highest to lowest; for
	/// example, id 4 uses bits 13, 14 and 15.
	/// </summary>
	public int GetSkillLevel(GameLib app, int chr, int id) {
		if(sint_bit_get(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x02 + 1) == 1) {
			return 3;
		}
		if(sint_bit_get(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x01 + 1) == 1) {
			return 2;
		}
		if(sint_bit_get(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x01) == 1) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Advances the skill one level by clearing the current level's bit and setting the next, so at
	/// most one of the three bits is set. Level 3 matches no case and stays unchanged. Note that
	/// the arguments come in the order (id, chr), unlike GetSkillLevel.
	/// </summary>
	public void SetSkill(GameLib app, int id, int chr) {
		switch(GetSkillLevel(app, chr, id)) {
		case 0:
			sint_bit_set(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x01, 1);
			break;
		case 1:
			sint_bit_set(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x01, 0);
			sint_bit_set(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x01 + 1, 1);
			break;
		case 2:
			sint_bit_set(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x01 + 1, 0);
			sint_bit_set(app, app.scr_hensu, (0x0C9D + chr * 0x0012), 0x12, id * 3 + 0x02 + 1, 1);
			break;
		}
	}

	public int GetItemNum(GameLib app, int index) {
		return get_have_item_num(app, index, 1, 0);
	}

	/// <summary>
	/// Type 0 reads weapons numbered from 100 and type 1 reads armor numbered from 200; for
	/// example, item 102 gives wep_str_tbl[2]. Type 5 returns the first entry of skill_data_tbl,
	/// and every other type returns -1.
	/// </summary>
	public int GetItemParam(int index, int type) {
		switch(type) {
		case 0:
			return wep_str_tbl[index - 0x64];
		case 1:
			return amr_def_tbl[index - 0xC8];
		case 5:
			return skill_data_tbl[index][0];
		default:
			return -1;
		}
	}

	/// <summary>
	/// Yields the positions of the positive entries in the item's equ_up_stat_tbl row; for example,
	/// {0, 3, -1, 2} yields 1 and 3. The query is lazy, so it reads the table when enumerated.
	/// Index must be at least 100.
	/// </summary>
	public IEnumerable<int> GetItemIcon(int Index, int type) {
		int no = Index - 100;

		var tbl = equ_up_stat_tbl[no];

		return tbl.Select((x, index) => x <= 0 ? -1: index).Where(x => x >= 0);
	}
	/// <summary>
	/// Slot types 0 to 3 read 0x0202, 0x020A, 0x0212 and 0x01D2 respectively. Any other type
	/// returns -1.
	/// </summary>
	public int GetEquipIndex(GameLib app, int chr, int type) {
		int ret = -1;

		switch(type) {
		case 0:
			ret = app.scr_hensu[0x0202 + chr];
			break;
		case 1:
			ret = app.scr_hensu[0x020A + chr];
			break;
		case 2:
			ret = app.scr_hensu[0x0212 + chr];
			break;
		case 3:
			ret = app.scr_hensu[0x01D2 + chr];
			break;
		}

		return ret;
	}

	/// <summary>
	/// 9999 is a sentinel that returns a fixed message. Negative indexes return an empty string;
	/// only these two cases are filtered before the table lookup.
	/// </summary>
	public string GetItemText(int index) {
		if(index == 9999) {
			return "装備を外します";
		}

		if(index < 0) {
			return "";
		}

		return item_setumei_tbl[index * 2] + "\n" + item_setumei_tbl[index * 2 + 1];
	}

	public string GetItemName(int index) {
		if(index < 0 || index >= item_nam_tbl.Length) {
			return "";
		}

		return item_nam_tbl[index];
	}

	/// <summary>
	/// Maps menu slots 0, 1, 2 and 3 to item_soubi modes 0, 1, 3 and 4; other values pass through
	/// unchanged. GetItemList uses the same mapping.
	/// </summary>
	public void SetEquip(GameLib app, int chr, int mode, int id) {
		switch(mode) {
		case 0:
			mode = 0;
			break;
		case 1:
			mode = 1;
			break;
		case 2:
			mode = 3;
			break;
		case 3:
			mode = 4;
			break;
		}

		item_soubi(app, mode, id, chr, -1, 0);
	}

	/// <summary>
	/// Fills app.have_item_list through soubi_list_set, or through use_skill_list_set for mode 5.
	/// It then returns a lazy view of the first have_item_list_max entries. Another fill before
	/// enumeration changes what the caller sees, and an unmapped mode returns the list as it
	/// already stands.
	/// </summary>
	public IEnumerable<short> GetItemList(GameLib app, int chr, int mode) {
		switch(mode) {
		case 0:
			soubi_list_set(app, chr, 0);
			break;
		case 1:
			soubi_list_set(app, chr, 1);
			break;
		case 2:
			soubi_list_set(app, chr, 3);
			break;
		case 3:
			soubi_list_set(app, chr, 4);
			break;
		case 5:
			use_skill_list_set(app, 0, chr, 17);
			break;
		}

		return app.have_item_list.Take(app.have_item_list_max);
	}

	private void menu_soubi_init(GameLib app) {
		uGUIObject.Create<uGUIMenu>(PrefabData.uGUIMenu);

		// One CharaParam per party member, built from the ids stored from 0x010D onward.
		uGUIMenu.CharaParam = Enumerable.Range(0, player_num_get(app)).Select(x => new CharaParam(app.scr_hensu[0x010D + x])).ToList();

		// Reads the same flag that menu_memo_draw and menu_quest_draw test before highlighting the
		// cursor.
		uGUIMenu.KeyMode = app.sys_save[0x1F] == 0;

		uGUIMenu.ModeChange(MenuMode.Soubi_Main);

		add_menu(menu_uGUIMenu_ctrl, menu_uGUIMenu_draw, menu_uGUIMenu_ret);
	}

	public void SaikyouSoubi(GameLib app, short chr) {
		saikyou_soubi_set(app, chr, 0);
	}

	/// <summary>
	/// Applies saikyou_soubi_set with argument 0 to each listed character in order.
	/// </summary>
	public void SaikyouSoubi(GameLib app, short[] chr) {
		for(int loop = 0; loop < chr.Length; loop++) {
			saikyou_soubi_set(app, chr[loop], 0);
		}
	}

	/// <summary>
	/// Reads the same four slots, in the same order, as GetEquipIndex. An empty slot (-1) gives
	/// fixed placeholder text.
	/// </summary>
	public string[] GetEquipName(GameLib app, int chr) {
		return new string[] {
			app.scr_hensu[0x0202 + chr] != -1 ?item_nam_tbl[app.scr_hensu[0x0202 + chr]] : "装備なし",
			app.scr_hensu[0x020A + chr] != -1 ? item_nam_tbl[app.scr_hensu[0x020A + chr]] : "装備なし",
			app.scr_hensu[0x0212 + chr] != -1 ? item_nam_tbl[app.scr_hensu[0x0212 + chr]] : "装備なし",
			app.scr_hensu[0x01D2 + chr] != -1 ? item_nam_tbl[app.scr_hensu[0x01D2 + chr]] : "装備なし",
		};
	}

	private void menu_memo_init(GameLib app) {
		app.sftKeyChg = 3;
		app.selSys = 0;
		app.selOpt = 0;

		// The selection covers the two options drawn by menu_memo_draw.
		sel_ctrl_init(app, 1, app.selOpt, 2);
		app.menu_title = "クエスト";

		add_menu(menu_memo_ctrl, menu_memo_draw, menu_memo_ret);
	}

	private void menu_memo_ctrl(GameLib app) {
		int trg = 0;
		int idx, old;

		old = app.selOpt;
		// A shortcut key in mask 0x18000 is honored only while none of the 0x4C9 bits are held.
		// get_sc_key_idx minus 1 becomes the option index, and the selection counts as confirmed.
		if( ( app.joyCnt & 0x4C9 ) == 0 && ( app.joyTrg & 0x18000L ) != 0)
		{
			idx = get_sc_key_idx( app.joyTrg & 0x18000L ) - 1;
			app.selOpt = idx;

			sel_ctrl_sub_init( app, 1, app.selOpt, 2, 1, 1 );
			trg = 1;
		}
	
		if( (app.joyTrg & _KEY_DIR_SELECT) != 0 || trg != 0 )
		{
			snd_req_sub( app, 0x0017, 1 );
			
			// menu_quest_init reads selSys to choose between the main list (0) and the sub list
			// (1).
			app.selSys = app.selOpt;
	
			// Both entries are the same method; the main/sub distinction comes from selSys, not
			// from the table slot.
			var tbl = new Action<GameLib>[] { menu_quest_init, menu_quest_init };

			tbl[app.selSys](app);
		}
		else
		{
			app.selOpt =sel_ctrl( app );
		}
	}

	private void menu_memo_draw(GameLib app) {
		int i, col, ofx, y, type, sel;

		int otm = 1;
		int ofy = 288;
		int[] ptn = { 461, 463 };

		string[] msg = { "メイン", "サブ" };

		menu_title_draw( app, 88, 238 );

		window_draw( app, 12, ofy, 616, 518, 1, 0, 100 );
		draw_ptn_sub2f( app, 310, 16, ofy + 122, 606.0f / get_ptn_width( app, 310 ), 1.0f, 0, 100, 100, 0, 0, 0, 0, 0, 0);

		setFont( 0, 32 );
		__setColor(app, 0x00FFFFFF);
		drawString_sub( app, "確認したい項目を選択してください", 320, ofy + 52, 9);

		setFont( 0, 24 );
		for(i = 0; i < 2; i++)
		{
			// The two panels sit at x 168 and 328, each 136 wide. Touch ids 15 and 16 are
			// registered over them.
			ofx = 168 + i * 160;
			y = ofy + 260;

			__setColor(app, 0x00FFFFFF);
			sel = 2;
			type = 16;
			col = 100;
			if(i == app.selOpt && app.sys_save[0x1F] != 0)
			{
				sel = 3;
				type |= 0x4000;
				__setColor(app, 0x00FFFF00);
			}
			
			window_draw( app, ofx, y, 136, 110, type, sel, col);

			draw_ptn( app, ptn[i], ofx + 44, y + 6 );
			drawString_sub( app, msg[i], ofx + 66, y + 59, 9);

			sys_key_req( 15 + i, ofx, y, 136, 110, 1, 2 );
		}
	}

	private void menu_memo_ret(GameLib app) {
		// Restores the cursor over app.selMnu with 12 items before the menu is removed.
		sel_ctrl_sub_init( app, 2, app.selMnu, 12, 3, 1 );
		app.sub_cock_draw_cancel_flg = 0;
		app.genCnt = 0;

		kill_menu();
	}

	private void menu_quest_init(GameLib app) {
		// 0 means the main list and 1 the sub list; ctrl and draw both branch on this value.
		app.show_quest = (sbyte)app.selSys;

		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.selCurPos = -1;
		if(app.show_quest == 0)
		{
			app.itemIdx = 0;
			app.itemIdxSta = 0;
			app.have_item_list_max = 0;
			
			set_quest_list( app, app.selSys );
			app.itemIdx = get_top_quest_no( app );
			// get_top_quest_no may return a negative value, which clamps to 0. Otherwise the page
			// start follows itemIdx, capped at the last entry. For example, with 5 entries,
			// itemIdx 4 or more gives itemIdxSta 4 and itemIdx 2 gives 2. A list of one entry
			// keeps itemIdxSta at 0.
			if( app.itemIdx < 0 )
			{
				app.itemIdx = 0;
			}
			else if( app.have_item_list_max > 1 && app.itemIdx >= app.have_item_list_max - 1 )
			{
				app.itemIdxSta = app.have_item_list_max - 1;
			}
			else if( app.itemIdx >= 1 )
			{
				app.itemIdxSta = app.itemIdx;
			}
		}
		else
		{
			set_quest_list( app, app.selSys );

			app.itemIdxSta = 0;
			app.itemIdx = get_top_quest_no( app );
			if( app.itemIdx < 0 )
			{
				app.itemIdx = 0;
			}
			else if( app.have_item_list_max > 1 && app.itemIdx >= app.have_item_list_max - 1 )
			{
				app.itemIdxSta = app.have_item_list_max - 1;
			}
			else if( app.itemIdx >= 1 )
			{
				app.itemIdxSta = app.itemIdx;
			}
		}
		app.genCnt = 0;
		app.menu_title = "メインクエスト";
	
		if(app.show_quest == 1) {
			for(int loop = 0; loop < app.have_item_list_max; loop++) {
				// Counts entries numbered 9000 or above, or whose scr_flg[400 + no] is 1. Later
				// checks of genCnt >= 2 || genCnt == 1 therefore amount to this count being at
				// least 1.
				if(app.have_item_list[loop] >= 9000 || app.scr_flg[400 + app.have_item_list[loop]] == 1) {
					app.genCnt++;
				}
			}

			app.menu_title = "サブクエスト";
		}
		
		menu_flick_init( app );
		page_window_touch_init( app );

		add_menu(menu_quest_ctrl, menu_quest_draw, menu_quest_ret);
	}

	/// <summary>
	/// Flick gestures are checked first. Result 2 wraps to the first entry and result 3 to the
	/// last. Keys are handled only when no flick occurred. Page changes are always finished by
	/// menu_flick_ctrl at the end of the frame.
	/// </summary>
	private void menu_quest_ctrl(GameLib app) {
		int f, trg, no, old, otmp;

		f = app.show_quest;
		
		trg = menu_flick_chk( app, app.itemIdxSta, app.have_item_list_max - 1 );
		if(trg == 0)
		{
		}
		else if(trg == 2)
		{
			menu_flick_set(app, 0, app.itemIdxSta, 1, 1);
		}
		else if(trg == 3)
		{
			menu_flick_set(app, app.have_item_list_max - 1, app.itemIdxSta, 1, 1);
		}
		
		if( trg == 0 )
		{
			trg = 0;
			if( ( app.joyCnt & 0x4C9 ) == 0 )
			{
				if( ( app.joyTrg & _KEY_DIR_0 ) != 0 )
				{
					trg = 1;
				}
			}

			if( (app.joyTrg & _KEY_DIR_SELECT) != 0 || trg != 0 )
			{
				// The jump to the ongoing quest is allowed on the main list unless the last entry
				// is showing, and on the sub list when genCnt is at least 1. menu_quest_draw uses
				// the same test for the hint and button 14.
				if(f == 0 && app.itemIdx != app.have_item_list_max - 1 || f == 1 && ((app.genCnt >= 2) || app.genCnt == 1))
				{
					no = get_quest_no_end_num(app, 0, app.itemIdx, 1);
					if(no >= 0)
					{
						snd_req_sub(app, 0x0017, 1);
						
						// itemIdx and itemIdxSta are computed only to find the jump target's page.
						// They are restored right after, so the real change happens when
						// menu_flick_ctrl finishes the slide and reads menu_flick_jump_idx.
						old = app.itemIdx;
						otmp = app.itemIdxSta;
						app.itemIdx = no;
						if( app.have_item_list_max > 1 )
						{
							if( app.itemIdx > app.itemIdxSta )
							{
								app.itemIdxSta = app.itemIdx;
							}
							else if( app.itemIdx < app.itemIdxSta )
							{
								if( app.itemIdx < 1 )
								{
									app.itemIdxSta = 0;
								}
								else
								{
									app.itemIdxSta = app.itemIdx;
								}
							}
						}

						app.menu_flick_jump_idx = app.itemIdxSta;
						app.menu_pos_add_x = 0;
						app.menu_pos_spd_x = -1;

						app.itemIdx = old;
						app.itemIdxSta = otmp;
					}
				}
			}
			else
			{
				if( app.have_item_list_max > 1 )
				{
					if( ( app.joyCnt & 0x0080 ) != 0 || (app.joyTrg & _KEY_DIR_SC_UP) != 0)
					{
						snd_req_sub( app, 0x0016, 1 );
						// Scrolling past the first entry wraps to the last through menu_flick_set;
						// the down branch wraps the other way.
						if( app.itemIdx > 0 )
						{
							app.menu_pos_add_x = 0;
							app.menu_pos_spd_x = 1;
						}
						else
						{
							menu_flick_set( app, app.have_item_list_max - 1, app.itemIdxSta, 1, 1 );
						}
					}
					else if( ( app.joyCnt & 0x0040 ) != 0 || (app.joyTrg & _KEY_DIR_SC_DN) != 0)
					{
						snd_req_sub( app, 0x0016, 1 );
						if( app.itemIdx < app.have_item_list_max - 1 )
						{
							app.menu_pos_add_x = 0;
							app.menu_pos_spd_x = -1;
						}
						else
						{
							menu_flick_set( app, 0, app.itemIdxSta, 1, 1 );
						}
					}
				}
			}
		}
		
		// A nonzero result means the slide has finished. itemIdx then takes the pending jump
		// target, clearing it to -1, or else the new page start.
		no = menu_flick_ctrl( app, ref app.itemIdxSta, 1 );
		if(	no != 0 )
		{
			if( app.menu_flick_jump_idx >= 0 )
			{
				app.itemIdx = app.itemIdxSta = app.menu_flick_jump_idx;
				app.menu_flick_jump_idx = -1;
			}
			else
			{
				app.itemIdx = app.itemIdxSta;
			}
		}
	}
	
	/// <summary>
	/// Draws the page counter, the hint, one or two quest pages, the jump button and the scroll
	/// arrows. An empty list shows a single message instead.
	/// </summary>
	private void menu_quest_draw(GameLib app) {
		int no, col, i, j, _x, _y, type, sel, otmp, ofx, cnt;

		int ofy = 288;
		int otm = 1;
		int otm2 = 1;
		int sub_cnt = 0;
		int sub_cntSta;
		int sub_cntAft;
		string str;
		short[,] sub_use_sta = new short[10, 2];
		string[] sub_use_setumei = new string[10];

		_x = 12;
		_y = 288;

		menu_title_draw( app, 88, 238 );
		window_draw(app, 12, ofy, 616, 518, 1, 0, 100);

		type = app.show_quest;

		if( app.have_item_list_max > 0 )
		{
			if( app.show_quest == 0)
			{
				draw_kazu_ptn( app, app.itemIdxSta + 1, 1, 310, ofy + 486, 1, 0, 0, 0x00FFFFFF );
				draw_ptn( app, 392, 322, ofy + 486 );
				draw_kazu_ptn( app, app.have_item_list_max, 1, 346, ofy + 486, 1, 0, 0, 0x00FFFFFF );
			}
			else
			{
				draw_kazu_ptn(app, app.itemIdxSta + 1, 1, 310, ofy + 486, 1, 0, 0, 0x00FFFFFF);
				draw_ptn(app, 392, 322, ofy + 486);
				draw_kazu_ptn(app, app.have_item_list_max, 1, 346, ofy + 486, 1, 0, 0, 0x00FFFFFF);
			}
			
			__setColor(app, 0x00FFFFFF);
			if( app.have_item_list_max > 1 )
			{
				if(type == 0 && app.itemIdx != app.have_item_list_max - 1 || type == 1 && (app.genCnt >= 2 || app.genCnt == 1))
				{
					if(app.sys_save[0x95] == 0)
					{
						drawString_sub(app, "※右下のボタンで現在進行中の内容が呼び出せます", 320, ofy + 420 + 20, 9);
					}
					else
					{
						drawString_sub(app, "※左下のボタンで現在進行中の内容が呼び出せます", 320, ofy + 420 + 20, 9);
					}
				}
			}
			
			// While a page slides, drawing goes into a 616x500 clipped region. _x and _y become
			// region-relative: 12 - (12 + screen_ofx) gives -screen_ofx. Two pages are then drawn.
			if( app.menu_pos_add_x != 0 )
			{
				req_flush( 1 );
				g2d_req_init( layer_zoom[cam_layer], 12 + screen_ofx, ofy - screen_ofy, 616, 500, 308, 250 );
				clip_enable_flg = false;
				
				_x -= 12 + screen_ofx;
				_y -= ofy + screen_ofy;
				
				otm = 2;
			}
			
			otmp = app.itemIdxSta;
			no = app.have_item_list[ otmp ];
			for( j = 0; j < otm; j++ )
			{
				ofx = _x + app.menu_pos_add_x;
				// Sliding with a positive offset draws the previous entry at -640; otherwise the
				// second page is the next entry at +640, or the jump target when one is pending.
				// For example, with itemIdxSta 3 and offset 100, entry 2 is drawn at x -540.
				if( j != 0 && app.menu_pos_add_x > 0 )
				{
					otm2 = -1;
				}
				
				if( app.menu_flick_jump_idx >= 0 && j > 0 )
				{
					otmp = app.menu_flick_jump_idx;
				}
				else
				{
					otmp += j * otm2;
				}
				ofx += 640 * ( j * otm2 );
				no = app.have_item_list[ otmp ];
				
				__setColor(app, 0x00FFB000);
				setShadowColor( app, 0 );
				// Entries below 9000 whose flag is 0 draw no content; every other entry draws its
				// text.
				if(no < 9000 && app.scr_flg[400 + no] == 0)
				{
					setFont( 0, 24 );
				}
				else
				{
					__setColor(app, 0x00FFFFFF);
					setFont( 0, 24 );
		
					if( type == 1 )
					{
						// Sub-quest flag 2 and flag 3 each add a colored status label near the
						// bottom right.
						if( app.scr_flg[400 + no] == 2 )
						{
							__setColor(app, 0x00FF432E);
							setShadowColor( app, 0 );
							drawString_sub( app, "解決済み", ofx + 420, _y + 486, 9);

							__setColor(app, 0x00FFFFFF);
						}
						else if( app.scr_flg[400 + no] == 3 )
						{
							__setColor(app, 0x0000FF00);
							setShadowColor( app, 0 );
							drawString_sub( app, "再受付可能", ofx + 420, _y + 486, 9);

							__setColor(app, 0x00FFFFFF);
						}
					}
					
					if( type == 0 )
					{
						setFont( 0, 32 );
						drawString_sub( app, get_pname_chg( app, quest_name_tbl[ no ] ), ofx + 308, _y + 154, 9 );
		
						setFont( 0, 24 );
						cnt = quest_setumei_tbl[ no ].Length;
						for( i = 0; i < cnt; i++ )
						{
							drawString_sub( app, get_quest_setumei_chg( app, quest_setumei_tbl[ no ][ i ] ), ofx + 308, _y + 210 + i * 30, 9);
						}
					}
					else
					{
						setFont( 0, 32 );
						drawString_sub( app, get_pname_chg( app, quest_name_tbl[ no ] ), ofx + 308, _y + 34, 9 );
	
						setFont( 0, 24 );
						__setColor(app, 0x00FFFF00);
						drawString_sub( app, "■依頼主：", ofx + 128, _y + 90, 8);
						__setColor(app, 0x0000FFFF);
						drawString_sub( app, "■場所　：", ofx + 128, _y + 90 + 30, 8);
	
						__setColor(app, 0x00FFFFFF);
						for( i = 0; i < 3; i++ )
						{
							drawString_sub( app, get_quest_setumei_chg( app, quest_setumei_tbl[ no ][ i ] ), ofx + 308, _y + 152 + (30 * i), 9 );
						}
	
						if( quest_setumei_tbl[ no ].Length >= 5 )
						{
							drawString_sub( app, get_pname_chg( app, quest_setumei_tbl[ no ][ 3 ] ), ofx + 128 + 120, _y + 90, 8 );
							drawString_sub( app, quest_setumei_tbl[ no ][ 4 ], ofx + 128 + 120, _y + 90 + 30, 8 );
						}
						
						__setColor(app, 0x00FFB000);
						drawString_sub( app, "------報酬------", ofx + 308, _y + 242, 9 );
						
						if( quest_setumei_tbl[ no ].Length >= 8 )
						{
							__setColor(app, 0x00FFFFFF);
							
							for( i = 0; i < 2; i++ )
							{
								drawString_sub( app, get_quest_setumei_chg( app, quest_setumei_tbl[ no ][ 5 + i ] ), ofx + 296, _y + 322 - 10 + (30 * i), 9 );
							}
						}
					}
				
					__setColor(app, 0x00FFFFFF);
					// Uses the first row that matches this quest and has an active flag. The
					// remaining count is target minus current, and a flag value of 2 forces it to
					// 0. For example, target 10 with current 3 shows 7.
					for( i = 0; i < sub_quest_mon_cnt.GetLength( 0 ); i++ )
					{
						if( no == sub_quest_mon_cnt[ i, 0 ] && app.scr_flg[ sub_quest_mon_cnt[ i, 1 ] ] > 0 )
						{
							sub_cntAft = sub_quest_mon_cnt[ i, 2 ];
							if( sub_quest_mon_cnt[ i, 6 ] == 0 )
							{
								sub_cntSta = app.scr_hensu[ sub_quest_mon_cnt[ i, 3 ] ];
							}
							else
							{
								sub_cntSta = app.scr_flg[ sub_quest_mon_cnt[ i, 3 ] ];
							}
							
							if( app.scr_flg[ sub_quest_mon_cnt[ i, 1 ] ] == 2 )
							{
								sub_cntSta = sub_cntAft;
							}

							string format = "残り討伐数：{0}";
							str = string.Format(format, get_str_large_num(app, sub_cntAft - sub_cntSta, 1));
							drawString_sub( app, str, ofx + 308, _y + 322 - 10 + 10 + 60, 9 );
							break;
						}
					}
				}
			}
			
			// Ends the clipped region opened for the slide so later drawing uses the normal
			// screen.
			if( app.menu_pos_add_x != 0 )
			{
				req_flush( 1 );
				g2d_req_init( layer_zoom[cam_layer] );
				clip_enable_flg = true;
			}
			
			if( app.have_item_list_max > 1 )
			{
				drag_area_set( 0, -screen_ofx, -screen_ofy, screen_width, screen_height, 0, 0, 0, 0, 0, 0, 0, 0 );
				
				__setColor(app, 0x00FFFFFF);
				setShadowColor( app, 0 );

				sel = 16;
				col = 0;
				if( app.sys_save[0x1F] != 0 && app.selOptSta != 0 )
				{
					sel = 16 | 0x4000;
					col = 3;
					__setColor(app, 0x00FFFF00);
				}
				
				if( app.menu_pos_add_x == 0)
				{
					if(type == 0 && app.itemIdx != app.have_item_list_max - 1)
					{
						// The x position (1 - sys_save[149]) * 568 puts the button at 0 when the
						// flag is 1 and at 568 when it is 0. The hint text above picks its wording
						// from the same flag (0x95 is 149).
						window_draw(app, (1 - app.sys_save[149]) * 568, (ofy + 476), 72, 76, sel, col, 100);
						draw_ptn(app, 462, (1 - app.sys_save[149]) * 568 + 12, (ofy + 476) + 14);
						sys_key_req(14, (1 - app.sys_save[149]) * 568, (ofy + 476), 72, 76, 1, 2);
					}
					else if(type == 1)
					{
						if(app.genCnt >= 2 || app.genCnt == 1)
						{
							window_draw(app, (1 - app.sys_save[149]) * 568, (ofy + 476), 72, 76, sel, col, 100);
							draw_ptn(app, 462, (1 - app.sys_save[149]) * 568 + 12, (ofy + 476) + 14);
							sys_key_req(14, (1 - app.sys_save[149]) * 568, (ofy + 476), 72, 76, 1, 2);
						}
					}
				}
			}
			
			if( app.have_item_list_max > 1 )
			{
				// sysTim / 4 % 4 moves each arrow outward by up to 3 pixels, in opposite
				// directions.
				draw_ptn_sub2( app, 244, 20 - app.sysTim / 4 % 4, ofy + 292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req( KEY_DIR_SC_UP, 20, ofy + 292 + 2, 50, 60, 1, 2 );
	
				draw_ptn_sub2( app, 245, 20 + 532 + app.sysTim / 4 % 4, ofy + 292, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
				sys_key_req( KEY_DIR_SC_DN, 20 + 527, ofy + 292 + 2, 50, 60, 1, 2 );
			}
		}
		else
		{
			__setColor(app, 0x00FFFFFF);
			drawStringCenter( "受注しているクエストがありません。", 320, ofy + 210 );
		}
	}

	private void menu_quest_ret(GameLib app) {
		app.sftKeyChg = 3;
		app.sftKeyChg2 = 0;
		app.sub_cock_draw_cancel_flg = 0;
		app.genCnt = 0;
		app.menu_title = "クエスト";
		
		kill_menu();
	}

	/// <summary>
	/// Returns the first list containing quest_no. A quest found in neither list also returns 0, so
	/// that case cannot be told apart from type 0.
	/// </summary>
	private int get_quest_type(GameLib app, int quest_no) {
		for(int type = 0; type < 2; type++) {
			for(int i = 0; i < quest_narabi_tbl[type].Length; i++) {
				if(quest_narabi_tbl[type][i] == quest_no) {
					return type;
				}
			}
		}

		return 0;
	}

	private void menu_rireki_init(GameLib app) {
		app.menu_title = "実績";
		app.selGrp = 0;
		// Rounds the page count up; for example, 23 entries give (23 + 10) / 11 = 3 pages.
		app.selUse = (rireki_str_tbl.Length + 10) / 11;
		app.genCnt = 0;
		
		get_map_item_init( app );
		
		for( int j = 0; j < map_item_max_tbl.Length; j++ )
		{
			if( map_item_max_tbl[ j ] > 0)
			{
				app.genCnt +=  map_item_max_tbl[ j ];
			}
		}
		
		for( int i = 0; i < (takara_sousuu_minus_chk.Length / 2); i++ )
		{
			if( app.scr_hensu[ takara_sousuu_minus_chk[ i * 2 ] ] == 0 )
			{
				app.genCnt -= takara_sousuu_minus_chk[ i * 2 + 1 ];
			}
		}
		
		// The count used from here on is the value returned by get_box_data_cnt.
		app.genCnt = get_box_data_cnt( app );
		menu_flick_init( app );
		page_window_touch_init( app );
		
		add_menu( menu_rireki_ctrl, menu_rireki_draw, menu_rireki_ret );
		// Called after the record menu's handlers are registered.
		gpg_key_init( app );
	}
}
