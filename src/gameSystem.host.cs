using System;
using System.Collections.Generic;

public partial class gameSystem {
	// Device storage (stubs/Storage.cs): save blocks are files in storage.Folder. Blocks: 0 sys_save,
	// 1 scr_hensu, 2 scr_flg, 6 kakin_hensu.
	public readonly Storage storage = new Storage();
	void data_idx_load(GameLib app, sbyte[] arr, int block) { }
	void data_idx_load_short(GameLib app, short[] arr, int block) { }

	void M_postScale(int chr, float x, float y, float z) { }
	void M_postTranslate2(int chr, float x, float y, float z) { }
	void chr_btl_animation_all_stop(GameLib app, int chr, int a) { }
	void btl_animation_req(int chr, int anim, float time, int a4) { }
	void g3d_del_req(object model) { }
	void soubi_chr_img_get(GameLib app, int slot, float sx, float sy, float sz, int wep, int amr, int ace, int hed) { }
	void soubi_chr_img_del(GameLib app, int chr) { }
	void snd_req_sub(GameLib app, int id, int a) { }
	void analytics_send_idx(GameLib app, int idx, int n) { }
	void kakin_point_update(GameLib app) { }
	void data_idx_save(GameLib app, sbyte[] arr, int block, int start, int len) { }
	void data_idx_save_short(GameLib app, short[] arr, int block, int start, int len) { }
	void gpg_key_init(GameLib app) { }
}
