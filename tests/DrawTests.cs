using System.Linq;
using Xunit;

public partial class gameSystem {
	public class DrawTests {
		[Fact]
		public void NumbersAndTextAlign() {
			var gs = new gameSystem();
			var app = new GameLib();
			// align 0: right edge at x (current value before "/"); 1: from x (page numbers); pitch 0 = digit width.
			gs.draw_kazu_ptn(app, 1234, 1, 150, 10, 0, 12, 0, 0xffffff);
			gs.draw_kazu_ptn(app, 3, 1, 346, 20, 1, 0, 0, 0xffffff);
			var nums = gs.renderer.Prims.Where(p => p.Kind == "number").ToList();
			Assert.Equal(("1234", 150 - 48), (nums[0].Text, nums[0].X));
			Assert.Equal(("3", 346), (nums[1].Text, nums[1].X));
			var digits = gs.renderer.Prims.Where(p => p.Kind == "sprite").Select(p => (p.Ptn, p.X)).ToArray();
			Assert.Equal(new[] { (1, 102), (2, 114), (3, 126), (4, 138), (3, 346) }, digits);
			Assert.True(gs.renderer.HasText("1234"));

			// Centring counts full-width chars as the font size and half-width ones as half; the size is for this string only.
			gs.renderer.Clear();
			Assert.Equal(24, gs.setFont(0, 999));
			gs.drawString_sub(app, "ＨＰ", 320, 0, 9, 20);
			gs.drawString_sub(app, "LPP", 100, 0, 8);
			gs.drawString_sub(app, "所持ab", 320, 0, 1);
			var t = gs.renderer.Prims.Select(p => (p.X, p.Size)).ToArray();
			Assert.Equal(new[] { (300, 20), (100, 24), (320 - 36, 24) }, t);
			Assert.Equal(24, gs.setFont(0, 32));
			Assert.Equal(32, gs.font_size);

			// The shop notice: lines split at newlines, each centred, lineH apart, in the given colour.
			gs.renderer.Clear();
			gs._code_drawString(app, "あい\nabcd", 0, 0xffff, 320, 100, gs.get_put_flg(1, 0, 0, 0), 0xffff, 34, 0xffff, 0);
			t = gs.renderer.Prims.Select(p => (p.X, p.Y)).ToArray();
			Assert.Equal(new[] { (288, 100), (288, 134) }, t);
			Assert.All(gs.renderer.Prims, p => Assert.Equal(0xffff, p.Color));
		}

		[Fact]
		public void ClipStackRestores() {
			var gs = new gameSystem();
			Prim Last() => gs.renderer.Prims.Last(p => p.Kind == "clip");
			gs.setClipPush();
			gs.setClip(12, 288, 616, 518);
			gs.setClipPush();
			gs.setClip(0, 0, 640, 100);
			Assert.Equal(100, Last().H);
			gs.setClipPop();
			Assert.Equal((12, 288, 616, 518), (Last().X, Last().Y, Last().W, Last().H));
			gs.clip_enable_flg = false;
			gs.setClip(0, 0, 10, 10);
			Assert.Equal((0, 0, 640, 960), (Last().X, Last().Y, Last().W, Last().H));
			gs.clip_enable_flg = true;
			gs.setClipPop();
			Assert.Equal((0, 0, 640, 960), (Last().X, Last().Y, Last().W, Last().H));
		}

		[Fact]
		public void SelWindowReversedAnswers() {
			var gs = new gameSystem();
			var app = new GameLib();
			// Callers with rev 1 flip their cursor: (selAsk+1)&1 with selAsk 0 ("は　い" wanted) highlights button 1.
			gs.sel_window_draw(app, 0, 256, new[] { "購入しますか？" }, new[] { "は　い", "いいえ" }, 2, (0 + 1) & 1, KEY_DIR_1, 1, -2);
			var texts = gs.renderer.Prims.Where(p => p.Kind == "text").ToList();
			Assert.Equal(new[] { "購入しますか？", "いいえ", "は　い" }, texts.Select(p => p.Text));
			Assert.Equal(0xffff00, texts[2].Color);
			var buttons = gs.renderer.Prims.Where(p => p.Kind == "window").Skip(1).ToList();
			Assert.Equal(new[] { 2, 3 }, buttons.Select(b => b.Cur));
			Assert.True(buttons[0].Y < buttons[1].Y);
		}

		[Fact]
		public void ItemListPages() {
			var gs = new gameSystem();
			var app = new GameLib();
			short[] ids = { 0, 1, 2, 3, 4, 5 };
			string[] jobs = Enumerable.Range(0, 18).Select(i => "職" + i).ToArray();
			// The job list as menu_job_draw draws it: 4 per page, second page, names[id*3], cursor on item 5.
			gs.item_list_draw2(app, 138, 466, 360, KEY_DIR_ANA_ALL3, 0, 80, ids, jobs, 4, 4, 6, 1, 5, 0, KEY_DIR_9, 0, 14, 3);
			Assert.Equal(new[] { "職12", "職15" }, gs.renderer.Texts);
			var cells = gs.renderer.Prims.Where(p => p.Kind == "window").ToList();
			Assert.Equal(new[] { (466, 2), (546, 3) }, cells.Select(c => (c.Y, c.Cur)));

			// The shop grid: 2 columns, names of the page's slots, greyed while its dialog is open.
			gs.renderer.Clear();
			app.menu_one_page_data[0] = "薬草"; app.menu_one_page_data[1] = "毒消し"; app.menu_one_page_data[2] = "聖水";
			gs.item_list_draw2(app, 110, 478, 202, 88, 220, 100, ids, app.menu_one_page_data, 0, 6, 3, 2, 0, 2, 6, 0, 14, 0);
			Assert.Equal(new[] { "薬草", "毒消し", "聖水" }, gs.renderer.Texts);
			cells = gs.renderer.Prims.Where(p => p.Kind == "window").ToList();
			Assert.Equal(new[] { (110, 478), (330, 478), (110, 578) }, cells.Select(c => (c.X, c.Y)));
			Assert.All(cells, c => Assert.Equal(50, c.Alpha));
		}
	}
}
