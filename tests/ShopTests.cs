using System;
using System.Linq;
using Xunit;

public partial class gameSystem {
	public class ShopTests {
		// One frame of the paid shop (layer bit 1<<26) for the state that `set` leaves in GameLib.
		static (gameSystem gs, GameLib app) Draw(Action<gameSystem, GameLib> set) {
			var gs = new gameSystem();
			var app = new GameLib();
			app.sys_save[KEY_DIR_ASTER] = 1;
			app.selMax = 5;
			app.selSys = 1;
			app.selGrp = 1;
			app.kakin_shop_flg = 1;
			app.kakin_gatya_flg = 2;
			set(gs, app);
			gs.kakin_menu_draw(app, 0);
			return (gs, app);
		}

		static Prim Text(gameSystem gs, string s) => gs.renderer.Prims.FirstOrDefault(p => p.Kind == "text" && p.Text == s);

		[Fact]
		public void EveryShopStateDrawsItsKeyText() {
			var states = new (string name, Action<gameSystem, GameLib> set, string[] texts)[] {
				("notice", (g, a) => { a.sys_save[KEY_DIR_ASTER] = 0; a.selSys = 0; a.kakin_shop_flg = 0; a.kakin_gatya_flg = 0; }, new[] { "ＯＫ", "LPPの購入は有料コンテンツです。" }),
				("top", (g, a) => { a.selSys = 0; a.selGrp = 1; a.kakin_shop_flg = 0; a.kakin_gatya_flg = 0; },
					new[] { "アイテムを購入する", "ふくびき生成に挑戦！！", "広告の消去、LPPを購入する", "「広告消去」購入の復元/LPP情報の更新", "レビューを投稿する", "LPPやふくびきチケットを使用して", "所持金" }),
				("save prompt", (g, a) => { a.selGrp = 0; a.selItm = 0; }, new[] { "買い物画面へ進む" }),
				("shopping", (g, a) => { a.selGrp = 0; a.selItm = 1; }, new[] { "アイテム購入", "買い物終了" }),
				("save ask", (g, a) => { a.selGrp = 0; a.selItm = 5; }, new[] { "現在のデータをセーブします｡", "は　い", "いいえ" }),
				("save cancelled", (g, a) => { a.selGrp = 0; a.selItm = 6; }, new[] { "購入選択画面に戻る" }),
				("point draw page", (g, a) => { }, new[] { "説明", "リスト" }),
				("ticket draw page", (g, a) => { a.itemIdxSta = 2; a.kakin_gatya_flg = 1; }, new[] { "ふくびきチケット1枚で1回挑戦！", "ふくびきチケット10枚で11回挑戦！", "ふくびき", "枚" }),
				("help", (g, a) => { a.selItm = 3; }, new[] { "LPPを使ってふくびき生成に挑戦します。" }),
				("board help", (g, a) => { a.selItm = 3; a.itemIdxSta = 1; }, new[] { "LPPを使って成長盤ふくびきに挑戦します。" }),
				("ticket help", (g, a) => { a.selItm = 3; a.itemIdxSta = 2; }, new[] { "ふくびきチケットを使って挑戦します。" }),
				("skip", (g, a) => { a.selItm = 5; }, new[] { "スキップ" }),
				("result", (g, a) => { a.selItm = 5; a.genCnt = 1; a.gatya_rare = 1; a.generate_data[0] = 1; a.code_put_work_str[0] = "どうのつるぎ"; },
					new[] { "【スーパーレア】", "どうのつるぎ", "を手に入れました！" }),
				("again", (g, a) => { a.selItm = 10; a.genCnt = 2; }, new[] { "続けて、挑戦しますか？", "LPP消費" }),
				("bag full", (g, a) => { a.selItm = 6; }, new[] { "アイテムがいっぱいなので、これ以上", "ふくびき生成に挑戦できません。" }),
				("confirm", (g, a) => { a.selItm = 9; }, new[] { "LPPを消費して1回挑戦しますか？", "（挑戦するを選択するとLPPを消費します。）" }),
				("ticket confirm", (g, a) => { a.selItm = 1; a.genFlg = 1; a.kakin_gatya_flg = 1; }, new[] { "ふくびきチケットを消費して挑戦しますか？" }),
				("buy points", (g, a) => { a.selGrp = 2; }, new[] { "LPPを購入するには､通信を行い", "は　い", "いいえ" }),
				("restore", (g, a) => { a.selGrp = 3; }, new[] { "LPP情報の確認をするには", "は　い" }),
				("review", (g, a) => { a.selGrp = 5; }, new[] { "このアプリのレビューを書いてみませんか？", "レビューを書く", "戻る" }),
			};
			foreach (var (name, set, texts) in states) {
				var (gs, app) = Draw(set);
				foreach (var t in texts) Assert.True(gs.renderer.HasText(t), name + ": " + t);
			}
			// The web view is handed to its stand-in once a visit (frames in a row), and draws nothing of its own.
			var (w, wa) = Draw((g, a) => { a.selGrp = 4; });
			wa.sysTim++; w.kakin_menu_draw(wa, 0);
			Assert.Equal(new[] { "store:review" }, w.web_view.Opened);
			wa.sysTim += 2; w.kakin_menu_draw(wa, 0);
			Assert.Equal(2, w.web_view.Opened.Count);
			// From the title the whole screen moves up 180 and the offset is left for the caller.
			var (t0, _) = Draw((g, a) => { a.sys_save[KEY_DIR_ASTER] = 0; a.selSys = 0; a.kakin_shop_flg = 0; a.kakin_gatya_flg = 0; });
			var (t1, ta) = Draw((g, a) => { a.sys_save[KEY_DIR_ASTER] = 0; a.selSys = 0; a.title_jump = 1; a.kakin_gatya_flg = 0; });
			Assert.Equal(70, ta.menu_ret_posy_ofs);
			Assert.Equal(Text(t0, "ＯＫ").Y - 180, Text(t1, "ＯＫ").Y);
			Assert.False(t1.renderer.HasText("所持金"));
		}

		// The purchase entry is greyed and its help replaced from 15000 points held, not below.
		[Theory]
		[InlineData(14999, false)]
		[InlineData(15000, true)]
		public void PurchaseEntryGreysAtThePointLimit(int points, bool over) {
			var (gs, app) = Draw((g, a) => { a.selSys = 0; a.selGrp = 2; a.kakin_shop_flg = 0; a.kakin_gatya_flg = 0; g.sint_add(a, a.kakin_hensu, 0, points); });
			Assert.Equal(over, Text(gs, "広告の消去、LPPを購入する").Color == 9737364);
			Assert.Equal(over, gs.renderer.HasText("LPPの所持制限を超えています。"));
			Assert.Equal(!over, gs.renderer.HasText("LPPの購入はこちらから行えます。"));
			Assert.Equal(0, gs.GetTicket(app));
		}

		// Premium tickets (kakin_hensu 2-3; none in a new game) switch the counter, the single-draw
		// sprite and the cost lines; an eleven-draw and a ticket draw ignore them.
		[Theory]
		[InlineData(2, 0, 0, 0, 0, "{0}LPP消費", 100, "{0}LPPを消費して1回挑戦しますか？")]
		[InlineData(2, 0, 0, 1, 0, "{0}LPP消費", 300, "{0}LPPを消費して1回挑戦しますか？")]
		[InlineData(2, 1, 0, 0, 0, "{0}LPP消費", 1000, "{0}LPPを消費して{1}回挑戦しますか？")]
		[InlineData(2, 0, 1, 0, 0, "{0}LPP消費", 50, "{0}LPPを消費して1回挑戦しますか？")]
		[InlineData(2, 1, 1, 0, 0, "{0}LPP消費", 500, "{0}LPPを消費して{1}回挑戦しますか？")]
		[InlineData(2, 0, 0, 0, 3, "プレミアムチケット1枚消費", 0, "プレミアムチケットを消費して1回挑戦します。")]
		[InlineData(2, 1, 0, 0, 3, "{0}LPP消費", 1000, "{0}LPPを消費して{1}回挑戦しますか？")]
		[InlineData(1, 0, 0, 0, 3, "ふくびきチケット1枚消費", 0, "ふくびきチケットを消費して挑戦しますか？")]
		[InlineData(1, 1, 0, 0, 0, "ふくびきチケット{0}枚消費", 10, "ふくびきチケットを消費して挑戦しますか？")]
		public void CostLinesFollowTicketsModeAndDrawCount(int flg, int renzoku, int mode, int opt, int tickets, string again, int cost, string confirm) {
			Action<gameSystem, GameLib> set = (g, a) => {
				a.kakin_gatya_flg = flg; a.gatya_renzoku_flg = renzoku; a.kakin_gatya_mode = mode; a.selOpt = opt;
				g.sint_add(a, a.kakin_hensu, 2, tickets);
			};
			var (gs, app) = Draw((g, a) => { set(g, a); a.selItm = 10; a.genCnt = 2; });
			Assert.Equal(tickets, gs.GetTicket(app));
			Assert.True(gs.renderer.HasText(string.Format(again, gs.get_str_large_num(app, cost, 1))), again);
			(gs, app) = Draw((g, a) => { set(g, a); a.selItm = 9; });
			Assert.True(gs.renderer.HasText(string.Format(confirm, gs.get_str_small_num(app, cost, 1), gs.get_str_small_num(app, 11, 1))), confirm);
			// The draw page: the premium counter and sprite 440 only with tickets, on the point draw.
			(gs, app) = Draw((g, a) => { set(g, a); a.selItm = 0; a.kakin_gatya_flg = 2; });
			Assert.Equal(tickets > 0, gs.renderer.HasText("プレミアム"));
			Assert.Contains(gs.renderer.Prims, p => p.Kind == "sprite" && p.Ptn == (tickets > 0 ? 440 : 435));
		}

		// The prize list: a page per rarity with its odds (row 0, or row 3 for the board draw), its
		// items, and special growth boards in red with their note.
		[Fact]
		public void PrizeListShowsOddsItemsAndRedBoards() {
			Action<gameSystem, GameLib> list = (g, a) => {
				a.selItm = 4; a.mnuMax = 4; a.itemIdxSta = 1;
				a.shop_price_list[0] = 1; a.shop_price_list[1] = 2;
				a.have_item_list[0] = 1; a.have_item_list[7] = 2; a.have_item_list[14] = 3;
			};
			var (gs, app) = Draw(list);
			Assert.True(gs.renderer.HasText("スーパーレアの出現確率【" + gs.get_str_small_num(app, gs.gatya_rare_tbl[0][0][1], 1) + "％】"));
			Assert.True(gs.renderer.HasText("上薬草") && gs.renderer.HasText("魔法の水"));
			Assert.Null(Text(gs, "薬草"));
			(gs, app) = Draw((g, a) => { list(g, a); a.selEqu = 1; a.have_item_list[7] = 4096 | 2; a.have_item_list[14] = 4096 | 20; });
			Assert.True(gs.renderer.HasText("スーパーレアの出現確率【" + gs.get_str_small_num(app, gs.gatya_rare_tbl[3][0][1], 1) + "％】"));
			var boards = gs.renderer.Prims.Where(p => p.Kind == "text" && p.Text.EndsWith("の成長盤")).ToList();
			Assert.Equal(new[] { 0xffffff, 0xff0000 }, boards.Select(p => p.Color & 0xffffff));
			Assert.True(gs.renderer.HasText("赤文字の成長盤は3枚手に入ります。"));
		}

		// The lines the shop draws under a question's top lie above its buttons, and the review's save notice below
		// its invitation; the ticket confirm shows without the gift reply that genFlg asks for elsewhere.
		[Fact]
		public void DialogLinesLieAboveTheButtons() {
			var (gs, app) = Draw((g, a) => { a.selItm = 10; a.genCnt = 2; });
			TestUtil.Readable(gs, "続けて、挑戦しますか？", "100LPP消費");
			(gs, app) = Draw((g, a) => { a.selItm = 9; });
			TestUtil.Readable(gs, "100LPPを消費して", "（挑戦するを選択すると");
			(gs, app) = Draw((g, a) => { a.selItm = 9; g.sint_add(a, a.kakin_hensu, 2, 1); });
			TestUtil.Readable(gs, "プレミアムチケットを消費して", "（挑戦するを選択すると");
			(gs, app) = Draw((g, a) => { a.selGrp = 5; });
			Assert.True(Text(gs, "ゲーム開発の発展に役立てられます！").Y + KEY_DIR_16 <= gs.renderer.Prims.First(p => p.Kind == "text" && p.Text.StartsWith("｢レビューを書く｣")).Y);
			TestUtil.Readable(gs, "｢レビューを書く｣", "セーブ完了後");
			(gs, app) = Draw((g, a) => { a.selItm = 1; a.genFlg = 1; a.kakin_gatya_flg = 1; a.layer_open = 1 << 26; });
			TestUtil.Readable(gs, "ふくびきチケットを消費して", "（挑戦するを選択すると");
			Assert.Equal(0, gs.gsys_frame_flg(app) & 268435456);
			app.layer_open = 0;
			Assert.NotEqual(0, gs.gsys_frame_flg(app) & 268435456);
		}

		// With the first-time event on, each help text ends above the event note drawn under it.
		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void HelpEndsAboveTheEventNote(int page) {
			var (gs, app) = Draw((g, a) => { a.selItm = 3; a.itemIdxSta = page; a.gatya_event_flg = 1; });
			var help = page == 0 ? gs.gatya_help : page == 1 ? gs.gatya_ace_help : gs.gatya_free_help;
			var note = gs.renderer.Prims.Single(p => p.Kind == "text" && p.Text.StartsWith("初回サービス"));
			Assert.True(Text(gs, help[^1]).Y + KEY_DIR_16 <= note.Y);
		}
	}
}
