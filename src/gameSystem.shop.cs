using System;
using System.Collections.Generic;

public partial class gameSystem {
	static string[] kakinShopMessageTable;
	static string[] ask_str;
	static int[] gatya_price_tbl;
	static int[] gatya_10_price_tbl;
	int[,] gatya_category_tbl;
	string[] gatya_help, gatya_ace_help, gatya_free_help, gatya_rare_str_tbl;
	int[][][] gatya_rare_tbl;
	int GetTicket(GameLib app) => 0;
	void time_gold_draw(GameLib app, int x, int y) { }
	void party_stat_draw(GameLib app, int a, int b, int c, int d, int e, int f) { }
	void web_view_ctrl_draw(GameLib app) { }
}
public partial class gameSystem {
	void init_tables_shop() { }
}
