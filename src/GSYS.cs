using UnityEngine;

// The class Unity calls: Start once, then Update once a frame, with the host's input set before each Update.
public class GSYS : MonoBehaviour {
	// The character models, one handle per character id.
	public static object[] cobj_data_obj = new object[8];

	public gameSystem gs;
	public gameSystem.GameLib app;
	// The host's input for the next Update: keys held (joy bits), a touch and where.
	public long Keys;
	public bool TouchDown;
	public int TouchX, TouchY;
	// The layer bits the last Update asked cock_wrt for, and what it returned.
	public int LayerFlg, LayerRet;
	// The save folder; null = Storage.DefaultFolder.
	public string SaveFolder;

	public void Start() {
		gs = new gameSystem();
		app = new gameSystem.GameLib();
		gs.gameLibWork = app;
		if (SaveFolder != null) gs.storage.Folder = SaveFolder;
		gs.gsys_start(app);
	}

	public void Update() {
		gs.renderer.Clear();
		gs.key_input_set(app, Keys, TouchDown, TouchX, TouchY);
		LayerFlg = gs.gsys_frame_flg(app);
		LayerRet = gs.gsys_frame(app, LayerFlg);
	}
}

public partial class gameSystem {
	// A new game's party, then every saved block, then the main menu.
	internal void gsys_start(GameLib app) {
		data_idx_load(app, app.sys_save, 0);
		data_idx_load_short(app, app.scr_hensu, 1);
		data_idx_load(app, app.scr_flg, 2);
		data_idx_load_short(app, app.kakin_hensu, 6);
		if (app.scr_hensu[269] < 0) {
			// A new game: four members in the first job, with its stats at level 1 and full HP/MP, and no equipment.
			for (int i = 0; i < 4; i++) {
				app.scr_hensu[269 + i] = (short)i;
				foreach (int cell in soubi_idx_tbl) app.scr_hensu[cell + i] = -1;
				ply_job_add(app, i, 0);
				ply_job_chg(app, i, 0, 0);
				sint_add2(app, app.scr_hensu, 394 + i, 1115 + i, chr_para_get(app, i, 8));
				app.scr_hensu[410 + i] = (short)chr_para_get(app, i, 9);
			}
		}
		app.player_max = 4;
		app.btl_ply_max = 4;
		menu_main_init(app);
	}

	// Runs the frame's input step and returns the layers the state asks for.
	internal int gsys_frame_flg(GameLib app) {
		if (app.dialogFlg != 0) {
			dialog_ctrl(app);
		} else if ((app.mnuFlg & 1) != 0) {
			menu_exec(app, 0);
		} else if ((app.mnuFlg & 2) != 0) {
			menu_main_ctrl(app);
		}
		bool battle = app.gamPha == KEY_DIR_20 || app.gamPha == KEY_DIR_ALL || app.gamPha == KEY_DIR_MAX;
		int flg = 1 | app.layer_open;
		if (battle) flg |= 2;
		if ((app.mnuFlg & 2) != 0 && app.sub_cock_draw_cancel_flg == 0) flg |= KEY_DIR_18;
		if ((app.mnuFlg & 1) != 0) flg |= KEY_DIR_2;
		if (app.scr_msg_str != null || scr_window_chk(app) != 0) flg |= SYS_KEY_BUTTON_MOVE_END | 8;
		// The paid shop (1 << 26) shows its own ticket confirm while genFlg is set, without the gift reply.
		if (app.genFlg != 0) flg |= (flg & 67108864) != 0 ? 0 : 268435456;
		else if (app.use_item_wait_cnt != 0 || (app.item_use_mode != 0 && !battle)) flg |= 128;
		if (app.item_use_mode != 0 && battle) flg |= 4;
		if (app.btl_result_flg) flg |= 2048;
		if (app.bupNum[0] != 0 || app.bupNum[1] != 0 || app.bupNum[2] != 0) flg |= SYS_KEY_BUTTON_OFF;
		foreach (string s in app.any_str) {
			if (!string.IsNullOrEmpty(s)) flg |= 32768;
		}
		return flg;
	}

	// Draws the frame and ends it.
	internal int gsys_frame(GameLib app, int flg) {
		int ret = cock_wrt(app, flg);
		if (app.dialogFlg != 0) {
			dialog_draw(app);
		}
		party_stat_draw_disable = 0;
		app.cptDrw = 0;
		app.sysTim++;
		return ret;
	}
}
