using System.Collections.Generic;

public partial class gameSystem {
	// Where the drawing helpers hand their primitives.
	public readonly Renderer renderer = new Renderer();
	public int screen_ofx = 0, screen_ofy = 0, screen_width = 640, screen_height = 960;
	public bool clip_enable_flg = true;
	public int cam_layer;
	public int font_size = 24;

	void __setColor(GameLib app, int rgb) { }
	void setShadowColor(GameLib app, int rgb) { }
	void setHutiColor(GameLib app, int col) { }
	int setFont(int type, int size) => 0;
	void set_font_type2(int size) { }
	void drawString_sub(GameLib app, string s, int x, int y, int flags, int size = -1) { }
	void drawStringCenter(string s, int x, int y) { }
	void _drawString(string s, int x, int y) { }
	void _code_drawString(GameLib app, string s, int from, int count, int x, int y, int put, int limit, int lineH, int col, int d) { }
	void _code_drawString2(GameLib app, string s, int x, int y, int a, int b, int c) { }
	int get_put_flg(int h, int v, int c, int d) => 0;
	int str_getWidth(string s) => 0;
	void str_canvas_flush() { }
	void draw_ptn(GameLib app, int ptn, int x, int y) { }
	void draw_ptn_sub(GameLib app, int ptn, int x, int y, int sx, int sy, int deg) { }
	void draw_ptn_sub2(GameLib app, int ptn, int x, int y, int sx, int sy, int a7, int alpha, int a9, int a10, int a11, int a12, int a13, int a14, int a15) { }
	void draw_ptn_sub2f(GameLib app, int ptn, int x, int y, float sx, float sy, int a7, int alpha, int a9, int a10, int a11, int a12, int a13, int a14, int a15) { }
	void minus_draw_ptn(GameLib app, int x, int y, int n, int step) { }
	int get_ptn_width(GameLib app, int ptn) => 1;
	void draw_kazu_ptn(GameLib app, int n, int a3, int x, int y, int align, int pitch, int a8, int col) { }
	void draw_kazu_str_sub(GameLib app, int num, int align, int x, int y, int a, int anchor, int size) { }
	void fillRectRGB(int x, int y, int w, int h, int argb, int a6, int a7) { }
	void _fillRect(int x, int y, int w, int h) { }
	void window_draw(GameLib app, int x, int y, int w, int h, int flags, int cur, int alpha) { }
	void draw_win_cur_area(GameLib app, int x, int y, int w, int h, int flg, int cur, int alpha, long id) { }
	void menu_title_draw(GameLib app, int x, int y) { }
	void draw_menu_back(GameLib app) { }
	void sel_window_draw(GameLib app, int x, int y, string[] msg, string[] ans, int n, int cur, int touchBase, int rev, int a10) { }
	void sel_window_draw_sub(GameLib app, int x, int y, string[] msg, string[] ans, string[] a6, int n, int cur, int touchBase, int a10, int a11, int a12, int a13) { }
	void item_list_draw2(GameLib app, int x, int y, int w, int h, int colStep, int rowStep, short[] ids, string[] names, int start, int perPage, int count, int cols, int cur, int state, int a16, int a17, int touchBase, int nameKind) { }
	void page_window_draw(GameLib app, int x, int y, int a, int b, int pages, int page, int dragX, int pageW) { }
	void req_flush(int a) { }
	void g2d_req_init(float zoom, float x = 0, float y = 0, float w = 640, float h = 960, float cx = 320, float cy = 480) { }
	void setClipPush() { }
	void setClip(int x, int y, int w, int h) { }
	void setClipPop() { }
	void draw_2d_req_draw(GameLib app) { }
	void i3d_flush(GameLib app) { }
	void SprReqSub(Texture img, int x, int y, int px, int py, int pw, int ph, int ax, int ay, int sw, int sh, int deg, int rev, int mode, int alpha, int col) { }
	void _drawImageNum(GameLib app, int img, int x, int y) { }
	int icade_col_par_get() => 100;
	void stat_gage_draw(GameLib app, int val, int max, int x, int y, int type) { }
	void stat_gage_draw3(GameLib app, int val, int max, int x, int y, int kind, int w, int h) { }
	void drawButtonKakinPointShop(GameLib app, bool selected, int right) { }
}
