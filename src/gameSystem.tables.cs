using System;
using System.Collections.Generic;

public partial class gameSystem {
	// Character names by character id (get_chr_name); the party questions list them as answers.
	static readonly string[] chr_name_tbl = { "レイ", "ミア", "ガルド", "セラ" };

	static gameSystem() {
		string[] yesNo = { "は　い", "いいえ" };
		menu_sel_str_tbl = new string[71][];
		menu_sel_ans_str_tbl = new string[71][];
		for (int i = 0; i < menu_sel_str_tbl.Length; i++) { menu_sel_str_tbl[i] = new string[0]; menu_sel_ans_str_tbl[i] = yesNo; }
		menu_sel_ans_str_tbl[3] = chr_name_tbl;
		menu_sel_str_tbl[11] = new[] { "全員に使いますか？" };
		menu_sel_str_tbl[KEY_DIR_SC_UP] = new[] { "まとめて使いますか？" };
		// Null rows keep room for the lines their callers draw themselves: the goods shop's count and total,
		// the paid shop's question and cost (40), and its draw confirm (46, 47).
		menu_sel_str_tbl[KEY_DIR_4] = new[] { "購入しますか？", null, null };
		menu_sel_str_tbl[KEY_DIR_5] = new[] { "売却しますか？", null, null };
		menu_sel_str_tbl[KEY_DIR_6] = new[] { "交換しますか？", null, null };
		menu_sel_str_tbl[KEY_DIR_26] = new string[2];
		menu_sel_str_tbl[KEY_DIR_ASTER] = menu_sel_str_tbl[KEY_DIR_SHARP] = new string[3];
		menu_sel_str_tbl[KEY_DIR_24] = new[] { "誰に使いますか？" };
		menu_sel_ans_str_tbl[KEY_DIR_24] = chr_name_tbl;
		menu_sel_ans_str_tbl[KEY_DIR_ASTER] = new[] { "挑戦する", "やめる" };
		menu_sel_ans_str_tbl[KEY_DIR_SHARP] = new[] { "挑戦する", "やめる" };
		menu_sel_str_tbl[58] = new[] { "次の試合に進みますか？" };
		menu_sel_str_tbl[68] = new[] { "{0}に転職しますか？", "（職業レベルは職業ごとに記録されます）" };
		menu_sel_str_tbl[70] = new[] { "誰を転職させますか？" };
		menu_sel_ans_str_tbl[70] = chr_name_tbl;
		skill_name_tbl = SkillNameTable();
		skill_setumei_tbl = SkillTextTable();
		item_setumei_tbl = ItemTextTable();
	}

	public gameSystem() {
		shared_data = new SHARED_DATA();
		init_tables_job();
		init_tables_quest();
		init_tables_battle();
		init_tables_shop();
		init_tables_layers();
	}
}
