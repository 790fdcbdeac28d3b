using System;
using System.Collections.Generic;

public partial class gameSystem {
	// Device storage (stubs/Storage.cs): save blocks are files in storage.Folder. Blocks: 0 sys_save,
	// 1 scr_hensu, 2 scr_flg, 6 kakin_hensu.
	public readonly Storage storage = new Storage();
	// The other host pieces and outside services (stubs/).
	public readonly Sound sound = new Sound();
	public readonly Models3D models = new Models3D();
	public readonly Analytics analytics = new Analytics();
	public readonly Billing billing = new Billing();
	public readonly SignIn sign_in = new SignIn();
	// gpg_key_init's answer: the records screen shows the sign-in button while this is false.
	public bool gpg_signed_in;

	// A block file: the start cell (4 bytes), then the cells.
	void data_idx_save(GameLib app, sbyte[] arr, int block, int start, int len) {
		var data = new byte[4 + len];
		BitConverter.GetBytes(start).CopyTo(data, 0);
		Buffer.BlockCopy(arr, start, data, 4, len);
		storage.Write(block, data);
	}
	void data_idx_save_short(GameLib app, short[] arr, int block, int start, int len) {
		var data = new byte[4 + len * 2];
		BitConverter.GetBytes(start).CopyTo(data, 0);
		Buffer.BlockCopy(arr, start * 2, data, 4, len * 2);
		storage.Write(block, data);
	}
	void data_idx_load(GameLib app, sbyte[] arr, int block) {
		var data = storage.Read(block);
		if (data == null || data.Length < 4) return;
		int start = BitConverter.ToInt32(data, 0);
		Buffer.BlockCopy(data, 4, arr, start, Math.Min(data.Length - 4, arr.Length - start));
	}
	void data_idx_load_short(GameLib app, short[] arr, int block) {
		var data = storage.Read(block);
		if (data == null || data.Length < 4) return;
		int start = BitConverter.ToInt32(data, 0);
		Buffer.BlockCopy(data, 4, arr, start * 2, Math.Min((data.Length - 4) / 2, arr.Length - start) * 2);
	}

	void M_postScale(int chr, float x, float y, float z) { models.Request($"scale {chr} {x},{y},{z}"); }
	void M_postTranslate2(int chr, float x, float y, float z) { models.Request($"translate {chr} {x},{y},{z}"); }
	void chr_btl_animation_all_stop(GameLib app, int chr, int a) { models.Request($"anim_stop {chr}"); }
	void btl_animation_req(int chr, int anim, float time, int a4) { models.Request($"anim {chr} {anim}"); }
	void g3d_del_req(object model) { models.Request($"del {model}"); }
	// Builds the preview model of party slot `slot`; it leaves btl_model_load_flg alone.
	void soubi_chr_img_get(GameLib app, int slot, float sx, float sy, float sz, int wep, int amr, int ace, int hed) {
		models.Request($"img_get {app.scr_hensu[269 + slot]} {wep},{amr},{ace},{hed}");
	}
	void soubi_chr_img_del(GameLib app, int chr) { models.Request($"img_del {chr}"); }
	void snd_req_sub(GameLib app, int id, int a) { sound.Play(id, a); }
	void analytics_send_idx(GameLib app, int idx, int n) { analytics.Send(idx, n); }
	// Syncs the paid-point total with the billing service; the stand-in holds nothing, so kakin_hensu stays.
	void kakin_point_update(GameLib app) { billing.QueryPoints(); }
	void gpg_key_init(GameLib app) { gpg_signed_in = sign_in.SignedIn; }
}
