using System.Collections.Generic;

public partial class gameSystem {
	// Where the drawing helpers hand their primitives.
	public readonly Renderer renderer = new Renderer();
	public int screen_ofx = 0, screen_ofy = 0, screen_width = 640, screen_height = 960;
	public bool clip_enable_flg = true;
	public int cam_layer;
	public int font_size = 24;

	// Drawing state: current colour, shadow and outline colours (24-bit RGB).
	int draw_color = 0xffffff, shadow_color = 0x000000, huti_color = 0x000000;
	// Origin of the 2D target set by g2d_req_init (0, 0 = the screen).
	int g2d_ox, g2d_oy;
	// Clip stack: the current clip and the saved ones (null = whole screen).
	int[] clip_cur;
	readonly Stack<int[]> clip_stack = new Stack<int[]>();
	int icade_tim;

	// Digit patterns KAZU_PTN..KAZU_PTN+9 and the minus pattern for draw_kazu_ptn and minus_draw_ptn.
	const int KAZU_PTN = 0, KAZU_MINUS_PTN = 10;
	// Touch id of the paid-point shop button (drawButtonKakinPointShop).
	const int KAKIN_POINT_BUTTON_ID = KEY_DIR_7;

	void prim_put(Prim p) {
		p.X += g2d_ox;
		p.Y += g2d_oy;
		renderer.Add(p);
	}

	void __setColor(GameLib app, int rgb) { draw_color = rgb & 0xffffff; }
	void setShadowColor(GameLib app, int rgb) { shadow_color = rgb & 0xffffff; }
	void setHutiColor(GameLib app, int col) { huti_color = col & 0xffffff; }

	int setFont(int type, int size) {
		int old = font_size;
		if (size != 999) font_size = size;
		return old;
	}

	void set_font_type2(int size) { font_size = size; }

	// flags: 1 centre on x, 4 outline (huti colour), 8 shadow; size -1 = the current font.
	void drawString_sub(GameLib app, string s, int x, int y, int flags, int size = -1) {
		if (s == null) return;
		int sz = size < 0 ? font_size : size;
		if ((flags & 1) != 0) x -= str_width(s, sz) / 2;
		prim_put(new Prim { Kind = "text", Text = s, X = x, Y = y, Size = sz, Color = draw_color, Flags = flags });
	}

	void drawStringCenter(string s, int x, int y) { drawString_sub(null, s, x, y, 1); }

	void _drawString(string s, int x, int y) { drawString_sub(null, s, x, y, 0); }

	// Alignment mask read by _code_drawString: bits 0-1 horizontal (0 left, 1 centre, 2 right), 2-3 vertical.
	int get_put_flg(int h, int v, int c, int d) => (h & 3) | (v & 3) << 2 | (c & 3) << 4 | (d & 3) << 6;

	void _code_drawString(GameLib app, string s, int from, int count, int x, int y, int put, int limit, int lineH, int col, int d) {
		if (s == null || from >= s.Length) return;
		s = s.Substring(from, System.Math.Min(count, s.Length - from));
		int keep = draw_color;
		if (col != 0) draw_color = col & 0xffffff;
		if (lineH == 0) lineH = font_size + 2;
		string[] lines = s.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			int lx = x;
			if ((put & 3) == 1) lx -= str_getWidth(lines[i]) / 2;
			else if ((put & 3) == 2) lx -= str_getWidth(lines[i]);
			drawString_sub(app, lines[i], lx, y + i * lineH, 0);
		}
		draw_color = keep;
	}

	void _code_drawString2(GameLib app, string s, int x, int y, int a, int b, int c) {
		_code_drawString(app, s, 0, 0xffff, x, y, b == 2 ? get_put_flg(1, 0, 0, 0) : 0, 0xffff, 0, 0, 0);
	}

	int str_width(string s, int size) {
		int w = 0;
		foreach (char ch in s) w += (ch > 0xff && (ch < 0xff61 || ch > 0xff9f)) ? size : size / 2;
		return w;
	}

	int str_getWidth(string s) => str_width(s, font_size);

	void str_canvas_flush() { prim_put(new Prim { Kind = "flush" }); }

	void draw_ptn(GameLib app, int ptn, int x, int y) {
		draw_ptn_sub2f(app, ptn, x, y, 1f, 1f, 0, 100, 100, 0, 0, 0, 0, 0, 0);
	}

	void draw_ptn_sub(GameLib app, int ptn, int x, int y, int sx, int sy, int deg) {
		draw_ptn_sub2(app, ptn, x, y, sx, sy, 0, 100, 100, 0, 0, 0, 0, 0, 0);
	}

	// Scale in percent.
	void draw_ptn_sub2(GameLib app, int ptn, int x, int y, int sx, int sy, int a7, int alpha, int a9, int a10, int a11, int a12, int a13, int a14, int a15) {
		draw_ptn_sub2f(app, ptn, x, y, sx / 100f, sy / 100f, a7, alpha, a9, a10, a11, a12, a13, a14, a15);
	}

	// Scale as factors; alpha percent.
	void draw_ptn_sub2f(GameLib app, int ptn, int x, int y, float sx, float sy, int a7, int alpha, int a9, int a10, int a11, int a12, int a13, int a14, int a15) {
		prim_put(new Prim { Kind = "sprite", Ptn = ptn, X = x, Y = y,
			W = (int)(app.all_ptn[ptn * 4 + 2] * sx), H = (int)(app.all_ptn[ptn * 4 + 3] * sy),
			Sx = sx, Sy = sy, Alpha = alpha, Color = 0xffffff, Mirror = shared_data != null && shared_data.sprite_hanten_flg != 0 });
	}

	// n dashes step px apart where a number would stand.
	void minus_draw_ptn(GameLib app, int x, int y, int n, int step) {
		prim_put(new Prim { Kind = "number", Text = new string('-', n), X = x, Y = y, W = n * step, Color = draw_color });
		for (int i = 0; i < n; i++) draw_ptn(app, KAZU_MINUS_PTN, x + i * step, y);
	}

	int get_ptn_width(GameLib app, int ptn) {
		int w = app.all_ptn[ptn * 4 + 2];
		return w > 0 ? w : 1;
	}

	// A number from digit patterns: align 0 = right edge at x, 1 = from x; pitch 0 = the digit width.
	// A "number" prim with the digits as Text comes first so the number can be read back.
	void draw_kazu_ptn(GameLib app, int n, int a3, int x, int y, int align, int pitch, int a8, int col) {
		string s = n.ToString();
		int step = pitch != 0 ? pitch : get_ptn_width(app, KAZU_PTN);
		int left = align == 0 ? x - s.Length * step : x;
		prim_put(new Prim { Kind = "number", Text = s, X = left, Y = y, W = s.Length * step, Color = col & 0xffffff, Flags = align });
		for (int i = 0; i < s.Length; i++) {
			int p = s[i] == '-' ? KAZU_MINUS_PTN : KAZU_PTN + (s[i] - '0');
			prim_put(new Prim { Kind = "sprite", Ptn = p, X = left + i * step, Y = y,
				W = app.all_ptn[p * 4 + 2], H = app.all_ptn[p * 4 + 3], Color = col & 0xffffff });
		}
	}

	// A number as text; align 1 = right edge at x.
	void draw_kazu_str_sub(GameLib app, int num, int align, int x, int y, int a, int anchor, int size) {
		string s = num.ToString();
		drawString_sub(app, s, align == 1 ? x - str_width(s, size) : x, y, anchor & ~1, size);
	}

	// Alpha is the top byte of argb.
	void fillRectRGB(int x, int y, int w, int h, int argb, int a6, int a7) {
		prim_put(new Prim { Kind = "rect", X = x, Y = y, W = w, H = h, Color = argb, Alpha = ((argb >> 24) & 0xff) * 100 / 255 });
	}

	void _fillRect(int x, int y, int w, int h) {
		fillRectRGB(x, y, w, h, unchecked((int)0xff000000) | draw_color, 0, 1);
	}

	// flags: window type (1 plain, 8 panel, 4 notice, 16 button; | 0x4000 highlighted); cur 0 none, 2 normal, 3 highlighted.
	void window_draw(GameLib app, int x, int y, int w, int h, int flags, int cur, int alpha) {
		prim_put(new Prim { Kind = "window", X = x, Y = y, W = w, H = h, Flags = flags, Cur = cur, Alpha = alpha });
	}

	void draw_win_cur_area(GameLib app, int x, int y, int w, int h, int flg, int cur, int alpha, long id) {
		window_draw(app, x, y, w, h, flg, cur, alpha);
		if (id != 0) sys_key_req((int)id, x, y, w, h, 1, 2);
	}

	void menu_title_draw(GameLib app, int x, int y) {
		window_draw(app, x, y, 464, 58, 1, 0, 100);
		__setColor(app, 0x00ffffff);
		drawString_sub(app, app.menu_title, 320, y + 12, 9);
	}

	void draw_menu_back(GameLib app) { fillRectRGB(0, 0, 640, 960, unchecked((int)0xff000000), 0, 1); }

	void sel_window_draw(GameLib app, int x, int y, string[] msg, string[] ans, int n, int cur, int touchBase, int rev, int ansOfsY) {
		if (rev == 1) {
			string[] r = new string[n];
			for (int i = 0; i < n; i++) r[i] = ans[n - 1 - i];
			ans = r;
		}
		sel_window_draw_sub(app, x, y, msg, ans, null, n, cur, touchBase, ansOfsY, 0, 0, 0);
	}

	// Question window across the screen from x: msg lines centred (a null one keeps a row for a line the
	// caller draws), then n answer buttons 80 px apart (ansOfsY shifts them); touch id touchBase + i unless
	// touchBase < 0. inList 1: the list form inside the caller's own window, with no frame, its buttons below
	// listRows rows of the caller's lines.
	void sel_window_draw_sub(GameLib app, int x, int y, string[] msg, string[] ans, string[] a6, int n, int cur, int touchBase, int ansOfsY, int inList, int listRows, int a13) {
		int lines = msg == null ? 0 : msg.Length, rows = inList != 0 ? listRows : lines;
		int w = 640 - 2 * x, cx = x + w / 2;
		int by = y + 24 + rows * 36 + (rows > 0 ? 12 : 0) + ansOfsY;
		int keep = draw_color;
		if (inList == 0) window_draw(app, x, y, w, by - y + n * 80 + 12, 1, 0, 100);
		draw_color = 0xffffff;
		for (int i = 0; i < lines; i++) drawString_sub(app, msg[i], cx, y + 24 + i * 36, 9);
		for (int i = 0; i < n; i++) {
			bool on = i == cur;
			window_draw(app, x + 56, by + i * 80, w - 112, 68, KEY_DIR_2 | (on ? 0x4000 : 0), on ? 3 : 2, 100);
			if (touchBase >= 0) sys_key_req(touchBase + i, x + 56, by + i * 80, w - 112, 68, 1, 2);
			draw_color = on ? 0xffff00 : 0xffffff;
			drawString_sub(app, ans[i], cx, by + i * 80 + 22, 9);
		}
		draw_color = keep;
	}

	// Paged list of ids from start: perPage cells (cols per row, w x h at colStep/rowStep), cur (an index
	// into ids) highlighted, state 2 greyed with no touch areas; touch id touchBase + slot on the page.
	// nameKind 0: names[slot on the page]; 3: names[id * 3]; else names[id].
	void item_list_draw2(GameLib app, int x, int y, int w, int h, int colStep, int rowStep, short[] ids, string[] names, int start, int perPage, int count, int cols, int cur, int state, int a16, int a17, int touchBase, int nameKind) {
		int keep = draw_color;
		for (int k = 0; k < perPage && start + k < count; k++) {
			int idx = start + k, id = ids[idx];
			int cx = x + (k % cols) * colStep, cy = y + (k / cols) * rowStep;
			bool on = idx == cur;
			window_draw(app, cx, cy, w, h, KEY_DIR_2 | (on ? 0x4000 : 0), on ? 3 : 2, state == 2 ? 50 : 100);
			if (state != 2 && touchBase >= 0) sys_key_req(touchBase + k, cx, cy, w, h, 1, 2);
			string name = nameKind == 0 ? names[k] : nameKind == 3 ? names[id * 3] : names[id];
			draw_color = state == 2 ? 0x808080 : on ? 0xffff00 : 0xffffff;
			drawString_sub(app, name, cx + w / 2, cy + (h - font_size) / 2, 9);
		}
		draw_color = keep;
	}

	// Page marks centred at x,y: a = mark spacing, b = panel height; the current mark follows the drag.
	void page_window_draw(GameLib app, int x, int y, int a, int b, int pages, int page, int dragX, int pageW) {
		if (pages <= 0) return;
		int left = x - pages * a / 2;
		window_draw(app, left - 8, y, pages * a + 16, b, 8, 0, 100);
		for (int i = 0; i < pages; i++)
			fillRectRGB(left + i * a + a / 2 - 4, y + b / 2 - 4, 8, 8, unchecked((int)0xff606060), 0, 1);
		int mx = left + page * a + a / 2 - 6 - (pageW != 0 ? dragX * a / pageW : 0);
		fillRectRGB(mx, y + b / 2 - 6, 12, 12, unchecked((int)0xffffffff), 0, 1);
	}

	void req_flush(int a) { prim_put(new Prim { Kind = "flush" }); }

	// Seven args: drawing is re-based on a w x h target at (x, y) and clipped to it; one arg: the screen.
	void g2d_req_init(float zoom, float x = 0, float y = 0, float w = 640, float h = 960, float cx = 320, float cy = 480) {
		g2d_ox = 0; g2d_oy = 0;
		prim_put(new Prim { Kind = "clip", X = (int)x, Y = (int)y, W = (int)w, H = (int)h });
		g2d_ox = (int)x; g2d_oy = (int)y;
	}

	int[] clip_full() => new[] { -screen_ofx, -screen_ofy, screen_width, screen_height };

	void clip_apply() {
		int[] c = clip_enable_flg && clip_cur != null ? clip_cur : clip_full();
		prim_put(new Prim { Kind = "clip", X = c[0], Y = c[1], W = c[2], H = c[3] });
	}

	void setClipPush() { clip_stack.Push(clip_cur); }

	void setClip(int x, int y, int w, int h) {
		clip_cur = new[] { x, y, w, h };
		clip_apply();
	}

	void setClipPop() {
		clip_cur = clip_stack.Count > 0 ? clip_stack.Pop() : null;
		clip_apply();
	}

	void draw_2d_req_draw(GameLib app) { prim_put(new Prim { Kind = "flush" }); }

	void i3d_flush(GameLib app) { prim_put(new Prim { Kind = "flush" }); }

	// One textured quad: texture img, source rect px,py,pw,ph, scale sw/sh %, rev -1 = no flip.
	void SprReqSub(Texture img, int x, int y, int px, int py, int pw, int ph, int ax, int ay, int sw, int sh, int deg, int rev, int mode, int alpha, int col) {
		prim_put(new Prim { Kind = "quad", Ptn = img.Id, X = x - ax, Y = y - ay, W = pw * sw / 100, H = ph * sh / 100,
			SrcX = px, SrcY = py, SrcW = pw, SrcH = ph, Sx = sw / 100f, Sy = sh / 100f, Alpha = alpha, Color = col,
			Mirror = rev >= 0 && (rev & 1) != 0 });
	}

	// The whole texture img at x, y (its size is unknown to the placeholders: W, H 0 = natural size).
	void _drawImageNum(GameLib app, int img, int x, int y) {
		prim_put(new Prim { Kind = "quad", Ptn = shared_data.all_img[img].Id, X = x, Y = y, Alpha = 100, Color = 0xffffff });
	}

	// Alpha % of the key-cursor button: a pulse 60..100 over 32 frames.
	int icade_col_par_get() {
		int t = (gameLibWork != null ? gameLibWork.sysTim : icade_tim++) & 31;
		return 60 + (t < 16 ? t : 32 - t) * 40 / 16;
	}

	// Fixed 140 px bar, filled val/max, coloured by type.
	void stat_gage_draw(GameLib app, int val, int max, int x, int y, int type) {
		int[] cols = { 0xff4040, 0x40a0ff, 0x40ff40, 0xffff40, 0xffa020 };
		gage_bar(val, max, x, y, 140, 12, cols[type % cols.Length]);
	}

	// w x h bar; kind 0 HP (green), 1 MP (blue).
	void stat_gage_draw3(GameLib app, int val, int max, int x, int y, int kind, int w, int h) {
		gage_bar(val, max, x, y, w, h, kind == 0 ? 0x40ff40 : 0x40a0ff);
	}

	void gage_bar(int val, int max, int x, int y, int w, int h, int rgb) {
		int f = max <= 0 ? 0 : (int)System.Math.Clamp((long)val * w / max, 0, w);
		fillRectRGB(x, y, w, h, unchecked((int)0xff202020), 0, 1);
		fillRectRGB(x, y, f, h, unchecked((int)0xff000000) | rgb, 0, 1);
	}

	// Corner button of the paid-point shop: bottom right when right is 1, else bottom left.
	void drawButtonKakinPointShop(GameLib app, bool selected, int right) {
		int x = right != 0 ? 568 : 0, y = 960 - 76;
		window_draw(app, x, y, 72, 76, selected ? 16 | 0x4000 : 16, selected ? 3 : 2, 100);
		draw_ptn(app, 348, x + 12, y + 14);
		sys_key_req(KAKIN_POINT_BUTTON_ID, x, y, 72, 76, 1, 2);
	}
}
