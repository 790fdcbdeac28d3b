/*
 * Holds the touch-area ids and key bits the input code tests, and GameLib, the single work area
 * every screen reads and writes. GSYS.Start creates a GameLib and passes it to gsys_start, which
 * loads the save blocks into its arrays. Each frame, gsys_frame_flg reads its dialog, menu, battle
 * and message fields to pick layer bits, and gsys_frame advances sysTim.
 */
using System.Collections.Generic;

public partial class gameSystem {
	// Touch ids and key bits: a touch on area id sets 1L << id in joyTrg; the layer bits of cock_wrt share the numbers.
	public const int KEY_DIR_SC_UP = 12, KEY_DIR_SC_DN = 13;
	public const int KEY_DIR_1 = 15, KEY_DIR_2 = 16, KEY_DIR_3 = 17, KEY_DIR_4 = 18, KEY_DIR_5 = 19, KEY_DIR_6 = 20;
	public const int KEY_DIR_7 = 21, KEY_DIR_8 = 22, KEY_DIR_9 = 23, KEY_DIR_10 = 24, KEY_DIR_12 = 26, KEY_DIR_13 = 27;
	/// <summary>
	/// Each KEY_DIR_n is id n + 14 except KEY_DIR_20, which is 20, the same number as KEY_DIR_6.
	/// </summary>
	public const int KEY_DIR_14 = 28, KEY_DIR_16 = 30, KEY_DIR_17 = 31, KEY_DIR_18 = 32, KEY_DIR_20 = 20, KEY_DIR_22 = 36;
	public const int KEY_DIR_24 = 38, KEY_DIR_25 = 39, KEY_DIR_26 = 40, KEY_DIR_31 = 45, KEY_DIR_ASTER = 46, KEY_DIR_SHARP = 47;
	public const int KEY_DIR_ANA_ALL3 = 48, KEY_DIR_MENU = 49, KEY_DIR_ANA_ALL = 50, KEY_DIR_MOVE = 51, KEY_DIR_ALL = 56, KEY_DIR_MAX = 57;
	public const int KEY_SENSOR_INIT = 42, USER_KEY_BUTTON_MAX = 58;
	public const int SYS_KEY_BUTTON_ON = 256, SYS_KEY_BUTTON_OFF = 512, SYS_KEY_BUTTON_MOVE_END = 1024;
	/// <summary>
	/// These two are bit values, not ids: 1024 is 1L &lt;&lt; 10 and 2048 is 1L &lt;&lt; 11, OR'ed
	/// straight into Keys.
	/// </summary>
	public const long _KEY_DIR_SELECT = 1024, _KEY_DIR_SOFT1 = 2048;
	/// <summary>
	/// Shifts are done on 1L because ids reach 57, past the 32 bits of an int: _KEY_DIR_ANA_ALL3 is
	/// 1L &lt;&lt; 48.
	/// </summary>
	public const long _KEY_DIR_SC_UP = 1L << KEY_DIR_SC_UP, _KEY_DIR_SC_DN = 1L << KEY_DIR_SC_DN, _KEY_DIR_0 = 1L << 14;
	public const long _KEY_DIR_9 = 1L << KEY_DIR_9, _KEY_DIR_15 = 1L << 29, _KEY_DIR_ANA_ALL3 = 1L << KEY_DIR_ANA_ALL3;

	public partial class GameLib {
		// Menus, job, equipment, quests and records.
		public bool battle_flg;
		/// <summary>
		/// A non-zero dialogFlg makes gsys_frame_flg run dialog_ctrl instead of any menu, and makes
		/// gsys_frame draw the dialog after cock_wrt.
		/// </summary>
		public int btl_model_del_flg, btl_model_load_flg, btl_ply_max, cptDrw, dialogFlg;
		public int equ_wep, equ_amr, equ_ace, equ_hed, genCnt;
		public short[] have_item_list = new short[512];
		public int have_item_list_max, itemIdx, itemIdxSta;
		public long joy, joyCnt, joyTrg;
		public short[] kakin_hensu = new short[8];
		public int menu_flick_jump_csr = -1, menu_flick_jump_idx = -1, menu_pos_add_x, menu_pos_spd_x;
		public string menu_title = "メニュー";
		/// <summary>
		/// In mnuFlg, bit 1 runs menu_exec and bit 2 runs menu_main_ctrl; when both are set only
		/// menu_exec runs, yet each bit still adds its own layer bit.
		/// </summary>
		public int mnuFlg, mnuMax;
		public sbyte player_max;
		public sbyte[] scr_flg = new sbyte[2048];
		/// <summary>
		/// Cells 269-272 hold the party's character ids, and per-character values sit at a base
		/// plus the id, as 410 + chr for current MP.
		/// </summary>
		public short[] scr_hensu = new short[10240];
		public int selAsk, selCurPos, selEqu, selGrp, selMnu, selOdr, selOpt, selOptSta, selSys, selUse;
		public int sftKeyChg, sftKeyChg2;
		public short[] shop_buy_num_list = new short[64], shop_item_list = new short[64], shop_price_list = new short[64];
		public sbyte show_chr, show_quest;
		public int show_chr_sel, show_equ_sel, skill_equ_flg, sub_cock_draw_cancel_flg, sysTim;
		public sbyte[] sys_save = new sbyte[256];

		// Battle result, battle background and the paid-point shop.
		public int[] all_idx = new int[1024], all_ptn = new int[4096];
		public int battle_efe_idx = -1;
		public int[] btbg_act_koma = new int[16];
		public int btbg_kousei_tbl_idx;
		public int[] btl_act_que_tbl = new int[8];
		public int[] btl_chr_add_str = new int[4], btl_chr_add_def = new int[4], btl_chr_add_mnd = new int[4], btl_chr_add_agl = new int[4];
		public int[] btl_chr_flg = new int[4], btl_chr_hp = new int[4], btl_chr_hp_write = new int[4], btl_chr_hp_max = new int[4];
		public int[] btl_chr_sp = new int[4], btl_chr_sp_write = new int[4], btl_chr_sp_max = new int[4], btl_chr_stat = new int[4];
		public int btl_get_exp, btl_get_exp_bonus, btl_get_gold, btl_get_gold_bonus;
		/// <summary>
		/// Rows start at -1 because btl_get_skill_add writes skill id + 1 into the first -1 cell
		/// and now_get_skill_max counts the cells before it; learning skill 36 stores 37.
		/// </summary>
		public int[][] btl_get_skill = NewTable(4, 8, -1);
		public int btl_lv_up_max_flg, btl_metal_bonus, btl_mission_defence_flg, btl_mission_sub_idx = -1, btl_mission_success_flg, btl_mission_type;
		public int btlaniTime;
		public string[] code_put_work_str = new string[16];
		public int gamPha, gatya_event_flg, gatya_rare, gatya_renzoku_flg, gatya_skip_flg, genFlg;
		public int[] generate_data = new int[4], getItem = new int[32], getWepSetIdx = new int[32];
		public int get_item_cnt;
		public int[] get_skill_tbl_idx = new int[4];
		public int kakin_gatya_flg, kakin_gatya_mode, kakin_shop_flg, kouka_hatudou_soubi, koukoku_buy_chk;
		public int[][] lvup_ani = NewTable(4, 4, 0), lvup_cnt = NewTable(4, 4, 0);
		public int menu_ret_posy_ofs, not_flip_cnt, result_phase, selBtl, selCurSubPos, selItm, selMax, selPos;
		public int sys_menu_pha, title_jump, tougijyou_next_flg;

		// The frame's layers.
		public string[] any_str = new string[4];
		public bool btl_end_flg, btl_result_flg, draw_name_flg, mov_next_flg;
		public int btl_jump;
		public int[] bupChr = new int[3], bupCnt = new int[3], bupImg = new int[3], bupNum = new int[3], bupPosX = new int[3], bupPosY = new int[3];
		public int[] face_type = new int[3], mouth_type = new int[3], tere_type = new int[3];
		public int bup_active_pos, clrDrw;
		public int data_FlgHalfDrawAlphaAdd, data_FlgHalfDrawAlphaObj, data_FlgHalfDrawAlphaWait, data_FlgHalfDrawAlphaWork;
		public int draw_stat_str_chg_tim, efe_draw_flg, fontHeight = 30, item_use_mode, max_use_flg, menu_csr, menu_idx_start;
		public string[] menu_one_page_data = new string[64];
		public int mini_map_wait, scr_msg_wait, scr_msg_win_put_flg, scr_tbox_msg_flg, shop_all_price;
		public sbyte shop_mode;
		public int shop_sel_flg, use_item_wait_cnt;
		public short use_item_num;

		public GameLib() {
			// Every sprite pattern is 64x64 until a sprite table says otherwise (textures are blank placeholders).
			for (int i = 0; i < all_idx.Length; i++) { all_ptn[i * 4 + 2] = 64; all_ptn[i * 4 + 3] = 64; }
			// gsys_start loads save block 1 into scr_hensu first; if cell 269 is still negative
			// afterwards, it builds the new four-member party.
			for (int i = 0; i < 4; i++) scr_hensu[269 + i] = -1;
		}

		/// <summary>
		/// Builds a rows x cols jagged table with every cell set to fill: NewTable(4, 8, -1) gives
		/// four rows of eight -1 cells.
		/// </summary>
		static int[][] NewTable(int rows, int cols, int fill) {
			var t = new int[rows][];
			for (int i = 0; i < rows; i++) { t[i] = new int[cols]; System.Array.Fill(t[i], fill); }
			return t;
		}
	}
}
