// Drawing state shared by the game's screens: textures, blend mode, battle scroll and effect slots.
class SHARED_DATA {
	public Texture[] all_img = new Texture[16];
	public sbyte alpha_mode;
	public int btl_scr_ofs_x, draw_counter, sprite_hanten_flg, sys_window_flg;
	public int[] efe_buff_data_efe_no = new int[16];

	public SHARED_DATA() {
		for (int i = 0; i < all_img.Length; i++) all_img[i] = new Texture(i);
		System.Array.Fill(efe_buff_data_efe_no, -1);
	}
}
