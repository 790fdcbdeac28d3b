using System;
using System.Collections.Generic;

public partial class gameSystem {
	// The first-visit notice of the paid shop: three paragraphs, up to 3 lines each.
	static string[] kakinShopMessageTable = {
		"このショップでは、LPPを使って\nアイテムの購入や\nふくびき生成に挑戦できます。",
		"LPPの購入は有料コンテンツです。\n内容をよくご確認のうえ\nご利用ください。",
		"LPPはセーブデータに記録されます。\nデータを消去すると\nLPPも失われます。",
	};
	// Answer labels, read at [1 - i]: the first button says "は　い".
	static string[] ask_str = { "いいえ", "は　い" };
	// Points for one draw: [selOpt] in mode 0, [3] in the other modes.
	static int[] gatya_price_tbl = { 100, 300, 500, 50 };
	// Eleven-draw: [0] tickets, [1] points in mode 0, [2] points in the other modes.
	static int[] gatya_10_price_tbl = { 10, 1000, 500 };
	int[,] gatya_category_tbl;
	string[] gatya_help, gatya_ace_help, gatya_free_help, gatya_rare_str_tbl;
	int[][][] gatya_rare_tbl;

	// The review page of the store; the web-view stand-in only records it.
	const string review_page = "store:review";
	public readonly WebView web_view = new WebView();

	// Premium tickets held: a 32-bit count in kakin_hensu cells 2-3, beside the points in cells 0-1.
	int GetTicket(GameLib app) => sint_get(app, app.kakin_hensu, 2);

	// Top-left panel with the money held (no play-time cell exists).
	void time_gold_draw(GameLib app, int x, int y) {
		window_draw(app, x, y, 220, KEY_DIR_MENU, 8, 0, 100);
		setFont(0, KEY_DIR_10);
		__setColor(app, 0xffffff);
		drawString_sub(app, "所持金", x + 8, y + 10, 8);
		draw_kazu_ptn(app, sint_get(app, app.scr_hensu, 308), 1, x + 172, y + KEY_DIR_1, 0, 0, 0, 0xffffff);
		draw_ptn(app, 348, x + 187, y + KEY_DIR_1);
	}

	// The party panel; -1, -1 = no member highlighted. Hidden while a shop dialog asked for it off.
	void party_stat_draw(GameLib app, int a, int b, int c, int d, int e, int f) {
		if (party_stat_draw_disable != 0) return;
		ply_stat_one_draw_sub(app, 0, KEY_DIR_26, 7);
	}

	// The review entry: asks the web view to open the store's review page once a visit (a visit goes on while
	// each frame draws it); draws nothing.
	int web_view_tim = -2;
	void web_view_ctrl_draw(GameLib app) {
		if (app.sysTim - web_view_tim > 1) web_view.Open(review_page);
		web_view_tim = app.sysTim;
	}
}
public partial class gameSystem {
	void init_tables_shop() {
		// Row 1 is the one read: page (or selEqu) 0 point draw, 1 growth-board draw, 2 ticket draw.
		gatya_category_tbl = new int[,] { { 0, 1, 2 }, { 0, 1, 2 } };
		gatya_help = new[] {
			"LPPを使ってふくびき生成に挑戦します。",
			"強力な武器や防具が手に入ります。",
			"「10回挑戦」ではおまけでもう1回挑戦できます。",
			"手に入るアイテムは「リスト」で確認できます。",
		};
		gatya_ace_help = new[] {
			"LPPを使って成長盤ふくびきに挑戦します。",
			"職業を育てる成長盤が手に入ります。",
			"手に入る成長盤は「リスト」で確認できます。",
		};
		gatya_free_help = new[] {
			"ふくびきチケットを使って挑戦します。",
			"チケットは冒険の途中で手に入ります。",
			"10枚使うと11回挑戦できます。",
		};
		gatya_rare_str_tbl = new[] { "ノーマル", "レア", "スーパーレア", "ウルトラレア", "レジェンド" };
		// Odds in % as [row][selOpt][rank]: row 0 for the point and ticket draws, row 3 for the board draw.
		int[][] odds = { new[] { 70, 20, 8, 2 }, new[] { 50, 30, 15, 5 }, new[] { 30, 40, 22, 8 }, new[] { 60, 25, 12, 3 } };
		int[][] boardOdds = { new[] { 80, 15, 4, 1 }, new[] { 60, 25, 12, 3 }, new[] { 40, 35, 19, 6 }, new[] { 65, 22, 10, 3 } };
		gatya_rare_tbl = new int[4][][];
		for (int i = 0; i < 4; i++) gatya_rare_tbl[i] = i == 3 ? boardOdds : odds;
	}
}
