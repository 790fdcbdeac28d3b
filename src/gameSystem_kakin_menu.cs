public partial class gameSystem
{
    /// <summary>
    /// Draws one frame of the paid-shop menu. It reads only fields of gameLib and this object, and
    /// the shared index fields pick the page: selSys 0 is the top list, and under selSys 1, selGrp
    /// picks the page and selItm its stage. It has no return value. Its only writes are
    /// menu_ret_posy_ofs, not_flip_cnt, the 2D transform and clip_enable_flg, which are set and put
    /// back inside the swipe blocks, and the current color and font.
    /// </summary>
    private void kakin_menu_draw(gameSystem.GameLib gameLib, int flg)
    {
        // Holds two icon patterns per top-level row: the left icon at i*2 and the right one at
        // i*2+1. A value of -1 means that row has no icons. With ten entries the table covers rows
        // 0 to 4, and only row 4 has a pattern here.
        int[] iconPtnTbl = new int[]
        {
            -1,
            -1,
            -1,
            -1,
            -1,
            -1,
            -1,
            -1,
            481,
            481
        };
        // Holds the labels of the top-level rows, indexed by row number. The row loop below
        // indexes this array by i up to selMax, so selMax must stay at 5 or less.
        string[] menuStr = new string[]
        {
            "アイテムを購入する",
            "ふくびき生成に挑戦！！",
            "広告の消去、LPPを購入する",
            "「広告消去」購入の復元/LPP情報の更新",
            "レビューを投稿する"
        };
        // Holds three help lines per top-level row: row r uses entries r*3, r*3+1 and r*3+2. For
        // example, selGrp 3 shows entries 9, 10 and 11. An empty string draws a blank line. The 15
        // entries cover rows 0 to 4.
        string[] helpStr = new string[]
        {
            "LPPを使用してアイテムを購入します。",
            string.Empty,
            string.Empty,
            "LPPやふくびきチケットを使用して",
            "強力な武器や防具を自動で手に入れることができます。",
            string.Empty,
            "LPPの購入はこちらから行えます。",
            "LPPの購入は有料コンテンツです。",
            string.Empty,
            "LPP購入後に、反映されていない場合は",
            "こちらから情報取得のため通信を行ってください。",
            "未反映のLPPがあればアプリへ反映させます。",
            "Google Playにアクセスします。",
            string.Empty,
            string.Empty
        };
        // Holds the two button labels of the review page (selGrp 5). Entry i is drawn in button i.
        string[] reviewStr = new string[]
        {
            "レビューを書く",
            "戻る"
        };
        // Entries 0 and 1 label the two buttons under the draw page, drawn at x 106 and 342.
        // Entries 2 and 3 label the two challenge buttons on pages whose category is neither 0 nor
        // 1.
        string[] gatyaBtnStr = new string[]
        {
            "説明",
            "リスト",
            "ふくびきチケット1枚で1回挑戦！",
            "ふくびきチケット10枚で11回挑戦！"
        };
        // During a swipe, pageCount becomes 2 so that the page beside the current one is drawn
        // too. pageDir becomes -1 when the drag offset is positive, so the second page is the
        // previous one instead of the next.
        int pageDir = 1;
        int pageCount = 1;
        // titleOfsY is added to some y positions only on the selGrp 5 page. baseY is the top of
        // the main window and most content is placed relative to it. titleY moves the menu title.
        int titleOfsY = 0;
        int baseY = 288;
        int titleY = 180;
        // When bit 4096 of flg is set, the method returns before drawing anything, even the
        // background.
        if ((flg & 4096) != 0)
        {
            return;
        }
        // In title-jump mode the whole layout moves up. baseY goes from 288 to 108 and the title
        // goes from y 238 to 128, so the main window top moves from 288 to 178. The offset 70 is
        // also stored in menu_ret_posy_ofs, which other code can read.
        if (gameLib.title_jump != 0)
        {
            titleOfsY = 70;
            gameLib.menu_ret_posy_ofs = 70;
            titleY = 0;
            baseY -= 180;
        }
        // The background, the title and the main window are drawn before any early return below.
        // Every state that gets this far shows at least this frame.
        this.draw_menu_back(gameLib);
        this.menu_title_draw(gameLib, 88, 58 + titleY + titleOfsY);
        this.window_draw(gameLib, KEY_DIR_SC_UP, baseY + titleOfsY, 616, 518, 1, 0, 100);
        // This whole block, with its status overlays and its early returns, runs only outside
        // title-jump mode. In title-jump mode, drawing goes straight on to the selSys pages.
        if (gameLib.title_jump == 0)
        {
            // The clock/gold line and the party status are left out when kakin_shop_flg is 2 or
            // when sys_menu_pha equals KEY_DIR_13.
            if (gameLib.kakin_shop_flg != 2 && gameLib.sys_menu_pha != KEY_DIR_13)
            {
                this.time_gold_draw(gameLib, 0, 0);
                this.party_stat_draw(gameLib, -1, -1, 0, 0, 0, 1);
            }
            if (gameLib.scr_hensu[277] != 9)
            {
                // The ticket badge can show in two cases. In shop mode 1, either no draw is
                // active, or selGrp is 1, selItm is neither 3 nor 4, and selSys is nonzero. In
                // shop mode 0, it shows when mnuFlg is 0.
                if ((gameLib.kakin_shop_flg == 1 && (gameLib.kakin_gatya_flg == 0 || (gameLib.selGrp == 1 && gameLib.selItm != 4 && gameLib.selItm != 3 && gameLib.selSys != 0))) || (gameLib.kakin_shop_flg == 0 && gameLib.mnuFlg == 0))
                {
                    // The badge is drawn only on the draw group while a draw is active, and only
                    // when no swipe is in progress (menu_pos_add_x is 0). This keeps it from
                    // sliding with the pages.
                    if (gameLib.selGrp == 1 && gameLib.kakin_gatya_flg != 0)
                    {
                        if (gameLib.menu_pos_add_x == 0)
                        {
                            // Row 1 of gatya_category_tbl is the only row this method reads. The
                            // column is a page index, so the table must have a column for every
                            // page index passed in: itemIdxSta, selEqu or pageIdx.
                            int gatyaTblIdx = 1;
                            // On a category 2 page, the badge shows how many of item 479 the party
                            // holds. Otherwise it shows the premium ticket count, but only when
                            // some are held and gatya_event_flg is 0.
                            if (this.gatya_category_tbl[gatyaTblIdx, gameLib.itemIdxSta] == 2)
                            {
                                this.window_draw(gameLib, 460, baseY + 6, 162, KEY_DIR_31, 8, 0, 100);
                                this.draw_ptn(gameLib, 11, 516, baseY + 6 + 6);
                                this.__setColor(gameLib, 16777215);
                                this.setFont(0, 14);
                                this.drawString_sub(gameLib, "ふくびき", 465, baseY + 6 + 6, 8);
                                this.setFont(0, KEY_DIR_10);
                                this.draw_kazu_ptn(gameLib, this.get_have_item_num(gameLib, 479, 0, 0), 1, 568, baseY + 6 + 14, 0, 0, 0, 16777215);
                                this.drawString_sub(gameLib, "枚", 586, baseY + 6 + 10, 8);
                            }
                            else if (this.GetTicket(gameLib) > 0 && gameLib.gatya_event_flg == 0)
                            {
                                this.window_draw(gameLib, 460, baseY + 6, 162, KEY_DIR_31, 8, 0, 100);
                                this.draw_ptn(gameLib, 10, 516, baseY + 6 + 6);
                                this.__setColor(gameLib, 16777215);
                                this.setFont(0, 14);
                                this.drawString_sub(gameLib, "プレミアム", 465, baseY + 6 + 6, 8);
                                this.setFont(0, KEY_DIR_10);
                                // GetTicket is called again for the drawn value, and a negative
                                // result is clamped to 0 before draw_kazu_ptn gets it.
                                int ticket = this.GetTicket(gameLib);
                                if (ticket < 0)
                                {
                                    ticket = 0;
                                }
                                this.draw_kazu_ptn(gameLib, ticket, 1, 568, baseY + 6 + 14, 0, 0, 0, 16777215);
                                this.drawString_sub(gameLib, "枚", 586, baseY + 6 + 10, 8);
                            }
                        }
                    }
                }
            }
            // Shop mode 0 with a menu open (mnuFlg nonzero) stops here, after the frame and any
            // status overlays.
            if (gameLib.kakin_shop_flg == 0 && gameLib.mnuFlg != 0)
            {
                return;
            }
            // Shop modes 2 and 3 draw nothing past the frame in this method.
            if (gameLib.kakin_shop_flg == 2 || gameLib.kakin_shop_flg == 3)
            {
                return;
            }
            // On the draw group's first stage (selItm 0) at the top level, while a draw flag is
            // set, nothing more is drawn here. This matches the row 1 case that the badge
            // condition above leaves out.
            if (gameLib.selGrp == 1 && gameLib.selItm == 0 && gameLib.selSys == 0 && gameLib.kakin_gatya_flg > 0)
            {
                return;
            }
        }
        // selSys 0 is the top-level list. In title-jump mode it is reached without any of the
        // checks above.
        if (gameLib.selSys == 0)
        {
            // While sys_save[KEY_DIR_ASTER] is 0, three notice paragraphs and an OK button replace
            // the list. Each paragraph can wrap across lines.
            if (gameLib.sys_save[KEY_DIR_ASTER] == 0)
            {
                this.__setColor(gameLib, 16777215);
                this.setShadowColor(gameLib, 0);
                int msgColor = 65535;
                int msgX = 320;
                int msgY = baseY + 90;
                // The paragraph step leaves room for three lines plus 10 pixels. For example, with
                // font_size 22, lineH is 24 and paraH is 82, so the paragraphs start at baseY+90,
                // baseY+172 and baseY+254.
                int lineH = this.font_size + 2;
                int paraH = lineH * 3 + 10;
                int putFlg = this.get_put_flg(1, 0, 0, 0);
                this._code_drawString(gameLib, gameSystem.kakinShopMessageTable[0], 0, 65535, msgX, msgY + paraH * 0, putFlg, 65535, lineH, msgColor, 0);
                this._code_drawString(gameLib, gameSystem.kakinShopMessageTable[1], 0, 65535, msgX, msgY + paraH, putFlg, 65535, lineH, msgColor, 0);
                this._code_drawString(gameLib, gameSystem.kakinShopMessageTable[2], 0, 65535, msgX, msgY + paraH * 2, putFlg, 65535, lineH, msgColor, 0);
                // The OK button is registered with key id 14, the same id that the first list row
                // uses.
                this.draw_win_cur_area(gameLib, 138, baseY + 374, 364, 80, 16400, 3, 100, 14L);
                this.__setColor(gameLib, 16776960);
                this.drawString_sub(gameLib, "ＯＫ", 320, baseY + 374 + KEY_DIR_14, 9);
            }
            else
            {
                // The header strip is scaled horizontally by 606 divided by the pattern width, so
                // it is 606 pixels wide whatever the image's own width is.
                this.draw_ptn_sub2f(gameLib, 310, KEY_DIR_2, baseY + 122, 606f / this.get_ptn_width(gameLib, 310), 1f, 0, 100, 100, 0, 0, 0, 0, 0, 0);
                // The row count comes from selMax, not from menuStr. A larger selMax would read
                // past menuStr and iconPtnTbl.
                int itemCount = gameLib.selMax;
                int listY = baseY + 172;
                // Rows are 70 pixels apart, except when there are exactly five rows, which use
                // KEY_DIR_ANA_ALL. This lets five rows fit the same window.
                int itemSpace = ((itemCount != 5) ? 70 : KEY_DIR_ANA_ALL);
                for (int i = 0; i < itemCount; i++)
                {
                    int itemY = listY + i * itemSpace;
                    int winFlg = KEY_DIR_2;
                    int curType = 2;
                    this.__setColor(gameLib, 16777215);
                    int alpha = 100;
                    this.setShadowColor(gameLib, 0);
                    // The selected row gets bit 16384 in its window flags, the highlight color and
                    // cursor type 3. All other rows keep cursor type 2.
                    if (i == gameLib.selGrp)
                    {
                        winFlg |= 16384;
                        this.__setColor(gameLib, 16776960);
                        curType = 3;
                    }
                    // Row 2 is dimmed once the value read by sint_get from kakin_hensu slot 0
                    // reaches 15000. Its window flags are reset to KEY_DIR_2, keeping only the
                    // highlight bit, so it can still show as selected. The text is drawn at the
                    // lower alpha KEY_DIR_ANA_ALL.
                    if (i == 2 && this.sint_get(gameLib, gameLib.kakin_hensu, 0) >= 15000)
                    {
                        this.__setColor(gameLib, 9737364);
                        winFlg = (KEY_DIR_2 | (winFlg & 16384));
                        alpha = KEY_DIR_ANA_ALL;
                    }
                    // Each row's hit area gets key id 14+i. The id becomes 0 when either dialogFlg
                    // or koukoku_buy_chk is nonzero, because their OR is compared with zero, so an
                    // open dialog or an ad-purchase check blocks row taps.
                    this.draw_win_cur_area(gameLib, KEY_DIR_24, itemY, 562, KEY_DIR_ANA_ALL3, winFlg, curType, alpha, (((gameLib.dialogFlg | gameLib.koukoku_buy_chk) == 0) ? (14 + i) : 0));
                    this.drawString_sub(gameLib, menuStr[i], 320, itemY + 14, 9);
                    string str = menuStr[i];
                    // Icons are drawn only when the row's first table entry is not -1. They sit on
                    // both sides of the label, centred on x 480. The left one is placed at 480,
                    // minus half the text width, minus KEY_SENSOR_INIT, minus 10. The right one
                    // starts 10 pixels past the text's right edge.
                    if (iconPtnTbl[i * 2] != -1)
                    {
                        // Row 2 icons use scale 130 and y offset KEY_DIR_4. All other rows use
                        // scale 80 and offset KEY_DIR_SC_UP.
                        if (i == 2)
                        {
                            this.draw_ptn_sub(gameLib, iconPtnTbl[i * 2], 480 - this.str_getWidth(str) / 2 - KEY_SENSOR_INIT - 10, itemY + KEY_DIR_4, 130, 130, 0);
                            this.draw_ptn_sub(gameLib, iconPtnTbl[i * 2 + 1], 480 + this.str_getWidth(str) / 2 + 10, itemY + KEY_DIR_4, 130, 130, 0);
                        }
                        else
                        {
                            this.draw_ptn_sub(gameLib, iconPtnTbl[i * 2], 480 - this.str_getWidth(str) / 2 - KEY_SENSOR_INIT - 10, itemY + KEY_DIR_SC_UP, 80, 80, 0);
                            this.draw_ptn_sub(gameLib, iconPtnTbl[i * 2 + 1], 480 + this.str_getWidth(str) / 2 + 10, itemY + KEY_DIR_SC_UP, 80, 80, 0);
                        }
                    }
                }
                this.__setColor(gameLib, 16777215);
                this.setShadowColor(gameLib, 0);
                // The same 15000 test that dims row 2 swaps its help text for a three-line message
                // about the holding limit, while row 2 is selected.
                if (gameLib.selGrp == 2 && this.sint_get(gameLib, gameLib.kakin_hensu, 0) >= 15000)
                {
                    int textY = baseY + KEY_DIR_2;
                    int lineH = KEY_DIR_22;
                    this.drawString_sub(gameLib, "LPPの所持制限を超えています。", 320, textY, 9);
                    this.drawString_sub(gameLib, "LPPを消費した後、新たにLPPを", 320, textY + lineH, 9);
                    this.drawString_sub(gameLib, "ご購入ください。", 320, textY + lineH * 2, 9);
                }
                else
                {
                    int textY = baseY + KEY_DIR_2;
                    int lineH = KEY_DIR_22;
                    // The help lines are picked as selGrp*3+0..2. For selGrp 1, that is entries 3
                    // to 5.
                    this.drawString_sub(gameLib, helpStr[gameLib.selGrp * 3], 320, textY, 9);
                    // For rows 2 and up, the second and third help lines use the other color. Rows
                    // 0 and 1 keep one color for all three lines.
                    if (gameLib.selGrp > 1)
                    {
                        this.__setColor(gameLib, 16775047);
                    }
                    this.drawString_sub(gameLib, helpStr[gameLib.selGrp * 3 + 1], 320, textY + lineH, 9);
                    this.drawString_sub(gameLib, helpStr[gameLib.selGrp * 3 + 2], 320, textY + lineH * 2, 9);
                }
            }
        }
        else if (gameLib.selSys == 1)
        {
            // Group 0 is the item-purchase flow. Its stage is in selItm: 0 is the save notice, 1
            // is the buy/finish choice, 5 asks to save, and 6 reports the cancel. Other values
            // draw nothing here.
            if (gameLib.selGrp == 0)
            {
                // The single proceed button uses key id 14. Coordinates here are fixed and do not
                // follow baseY.
                if (gameLib.selItm == 0)
                {
                    this.window_draw(gameLib, 6, 192, 948, 62, 4, 1, 100);
                    this.__setColor(gameLib, 16777215);
                    this.drawStringCenter("LPPでの買い物終了後", 320, 200);
                    this.drawStringCenter("データのセーブが必要となります｡", 320, 224);
                    int winFlg = 16400;
                    this.draw_win_cur_area(gameLib, 138, 320, 684, 80, winFlg, 3, 100, 14L);
                    this.__setColor(gameLib, 16776960);
                    this.setShadowColor(gameLib, 0);
                    this.drawString_sub(gameLib, "買い物画面へ進む", 480, 348, 9);
                }
                else if (gameLib.selItm == 1)
                {
                    // In this two-choice list, selAsk picks the highlighted entry, and the entries
                    // get key ids 14 and 15.
                    string[] shopStr = new string[]
                    {
                        "アイテム購入",
                        "買い物終了"
                    };
                    for (int i = 0; i < 2; i++)
                    {
                        int curType = 0;
                        int winFlg = KEY_DIR_2;
                        this.__setColor(gameLib, 16777215);
                        this.setShadowColor(gameLib, 0);
                        if (gameLib.selAsk == i)
                        {
                            this.__setColor(gameLib, 16776960);
                            winFlg |= 16384;
                            curType = 3;
                        }
                        this.draw_win_cur_area(gameLib, 138, 270 + i * 90, 684, 80, winFlg, curType, 100, 14 + i);
                        this.drawString_sub(gameLib, shopStr[i], 480, 298 + i * 90, 9);
                    }
                }
                else if (gameLib.selItm == 5)
                {
                    // ask_str is read in reverse order (1 - i), so button 0 shows ask_str[1] and
                    // button 1 shows ask_str[0]. The yes/no buttons on pages 2 and 3 follow the
                    // same rule.
                    this.__setColor(gameLib, 16777215);
                    this.drawStringCenter("現在のデータをセーブします｡", 320, 150);
                    this.drawStringCenter("｢いいえ｣を選ぶと購入結果は", 320, 280);
                    this.drawStringCenter("全てキャンセルされます。　", 320, 304);
                    for (int i = 0; i < 2; i++)
                    {
                        int curType = 0;
                        int winFlg = KEY_DIR_2;
                        this.__setColor(gameLib, 16777215);
                        this.setShadowColor(gameLib, 0);
                        if (gameLib.selAsk == i)
                        {
                            this.__setColor(gameLib, 16776960);
                            winFlg |= 16384;
                            curType = 3;
                        }
                        this.draw_win_cur_area(gameLib, 138, 370 + i * 90, 684, 80, winFlg, curType, 100, 14 + i);
                        this.drawString_sub(gameLib, gameSystem.ask_str[1 - i], 480, 398 + i * 90, 9);
                    }
                }
                else if (gameLib.selItm == 6)
                {
                    // Both lines of the second message are drawn in draw mode 5, with the outline
                    // color set through setHutiColor. The return button is drawn the same way and
                    // uses key id 14.
                    this.__setColor(gameLib, 16777215);
                    this.drawStringCenter("データのセーブを", 320, 150);
                    this.drawStringCenter("キャンセルしました｡", 320, 174);
                    this.__setColor(gameLib, 16776960);
                    this.setHutiColor(gameLib, 0);
                    int shadowType = 5;
                    this.drawString_sub(gameLib, "アイテムの購入は", 320, 250, shadowType);
                    this.drawString_sub(gameLib, "キャンセルされました｡", 320, 274, shadowType);
                    this.draw_win_cur_area(gameLib, 138, 420, 684, 80, 16400, 3, 100, 14L);
                    this.__setColor(gameLib, 16776960);
                    this.setHutiColor(gameLib, 0);
                    this.drawString_sub(gameLib, "購入選択画面に戻る", 480, 448, 5);
                }
            }
            else if (gameLib.selGrp == 1)
            {
                // Group 1 is the draw flow. Stage 8 draws nothing. Otherwise the stage picks the
                // view: 3 is the explanation, 4 the prize list, 5, 6 and 10 the result screens,
                // and any other value the page selector.
                if (gameLib.selItm != 8)
                {
                    // Every line of the explanation is placed from helpY, which starts
                    // KEY_DIR_ANA_ALL above baseY+110. Line i is drawn at helpY + i*KEY_DIR_16.
                    int helpY = baseY + 110 - KEY_DIR_ANA_ALL;
                    int gatyaTblIdx = 1;
                    if (gameLib.selItm == 3)
                    {
                        this.__setColor(gameLib, 16777215);
                        this.setShadowColor(gameLib, 0);
                        // The explanation text depends on the current page's category: 0 uses
                        // gatya_help, 1 uses gatya_ace_help, and any other value uses
                        // gatya_free_help.
                        if (this.gatya_category_tbl[gatyaTblIdx, gameLib.itemIdxSta] == 0)
                        {
                            for (int i = 0; i < this.gatya_help.Length; i++)
                            {
                                this.drawString_sub(gameLib, this.gatya_help[i], 320, helpY + i * KEY_DIR_16, 9);
                            }
                            // The note about the first free draw is shown only while
                            // gatya_event_flg is set. It is placed at helpY+420 for category 0 and
                            // at helpY+300 for the other two.
                            if (gameLib.gatya_event_flg != 0)
                            {
                                this.__setColor(gameLib, 16776960);
                                this.drawString_sub(gameLib, "初回サービスの【強化ふくびき】ではレアのアイテムしか当たりません。", 320, helpY + 420, 9);
                            }
                        }
                        else if (this.gatya_category_tbl[gatyaTblIdx, gameLib.itemIdxSta] == 1)
                        {
                            for (int i = 0; i < this.gatya_ace_help.Length; i++)
                            {
                                this.drawString_sub(gameLib, this.gatya_ace_help[i], 320, helpY + i * KEY_DIR_16, 9);
                            }
                            if (gameLib.gatya_event_flg != 0)
                            {
                                this.__setColor(gameLib, 16776960);
                                this.drawString_sub(gameLib, "初回サービスの【強化ふくびき】ではレアのアイテムしか当たりません。", 320, helpY + 300, 9);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < this.gatya_free_help.Length; i++)
                            {
                                this.drawString_sub(gameLib, this.gatya_free_help[i], 320, helpY + i * KEY_DIR_16, 9);
                            }
                            if (gameLib.gatya_event_flg != 0)
                            {
                                this.__setColor(gameLib, 16776960);
                                this.drawString_sub(gameLib, "初回サービスの【強化ふくびき】ではレアのアイテムしか当たりません。", 320, helpY + 300, 9);
                            }
                        }
                    }
                    else if (gameLib.selItm == 4)
                    {
                        // The page count for the prize list comes from mnuMax. The draw page below
                        // uses a fixed 3 instead.
                        int pageMax = gameLib.mnuMax;
                        // While a flick jump is pending (menu_flick_jump_idx >= 0), the page
                        // indicator shows that target with no drag offset. Otherwise it shows
                        // itemIdxSta, shifted by the current drag.
                        if (gameLib.menu_flick_jump_idx >= 0)
                        {
                            this.page_window_draw(gameLib, 320, baseY + KEY_DIR_20, KEY_DIR_10, KEY_DIR_26, pageMax, gameLib.menu_flick_jump_idx, 0, 640);
                        }
                        else
                        {
                            this.page_window_draw(gameLib, 320, baseY + KEY_DIR_20, KEY_DIR_10, KEY_DIR_26, pageMax, gameLib.itemIdxSta, gameLib.menu_pos_add_x, 640);
                        }
                        int baseX = 0;
                        int baseOfsY = 0;
                        // The drag area covers the whole screen. Its origin is moved back by the
                        // screen offset, so it lines up with screen pixels.
                        this.drag_area_set(0, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
                        // While a page is being dragged, pending requests are flushed and the 2D
                        // setup is rebuilt with the screen offset. Clipping is also turned off, so
                        // the page sliding in is not cut at the window. The base position is moved
                        // by the negative screen offset to make up for this. The block after the
                        // loop undoes all of it, and that pairing must be kept.
                        if (gameLib.menu_pos_add_x != 0)
                        {
                            this.req_flush(1);
                            this.g2d_req_init(this.layer_zoom[this.cam_layer], baseX + this.screen_ofx, baseOfsY - this.screen_ofy, 640f, 960f, 320f, 480f);
                            this.clip_enable_flg = false;
                            baseX -= this.screen_ofx;
                            baseOfsY -= this.screen_ofy;
                            pageCount = 2;
                        }
                        this.__setColor(gameLib, 16777215);
                        this.setShadowColor(gameLib, 0);
                        int pageIdx = gameLib.itemIdxSta;
                        // Pass 0 draws the current page at the drag offset. Pass 1 draws the page
                        // beside it, one screen width away. For example, with itemIdxSta 2, offset
                        // +100 and a zero screen offset: pass 0 draws page 2 at x 100, and pass 1
                        // draws page 1 at x -540. With offset -100, pass 1 draws page 3 at x 540.
                        for (int j = 0; j < pageCount; j++)
                        {
                            int pageX = baseX + gameLib.menu_pos_add_x;
                            if (j != 0 && gameLib.menu_pos_add_x > 0)
                            {
                                pageDir = -1;
                            }
                            // When a flick jump is pending, the second pass draws the jump target
                            // instead of the next page in order.
                            if (gameLib.menu_flick_jump_idx >= 0 && j > 0)
                            {
                                pageIdx = gameLib.menu_flick_jump_idx;
                            }
                            else
                            {
                                pageIdx += j * pageDir;
                            }
                            pageX += 640 * (j * pageDir);
                            int pageY = baseOfsY;
                            // This branch is chosen by the category in column selEqu, not by the
                            // page being drawn. Category 1 takes the second layout, and every
                            // other category takes the first.
                            if (this.gatya_category_tbl[gatyaTblIdx, gameLib.selEqu] != 1)
                            {
                                int listIdx = 0;
                                int lineNo = 0;
                                int itemPos = 0;
                                int rank = 0;
                                // itemPos adds up the entry counts of all earlier pages to find
                                // where this page's entries start in have_item_list. For example,
                                // with shop_price_list starting {3, 5}, page 1 starts at entry 3
                                // and has 5 entries. listIdx is always 0 here, so the count read
                                // below is shop_price_list[rank].
                                for (; rank < pageIdx; rank++)
                                {
                                    itemPos += gameLib.shop_price_list[rank];
                                }
                                // A page with zero entries draws nothing, not even its header.
                                if (gameLib.shop_price_list[listIdx * 4 + rank] > 0)
                                {
                                    this.__setColor(gameLib, 16777215);
                                    this.setFont(0, KEY_DIR_18);
                                    this.drawString_sub(gameLib, "【手に入るアイテム】", pageX + 320, pageY + baseY + 80, 9);
                                    this.__setColor(gameLib, 16776960);
                                    // In this layout the rarity label is gatya_rare_str_tbl[rank],
                                    // or [rank+1] for category 0. The percentage comes from
                                    // gatya_rare_tbl[0][selOpt][rank] and is formatted by
                                    // get_str_small_num.
                                    string str = this.gatya_rare_str_tbl[rank];
                                    if (this.gatya_category_tbl[gatyaTblIdx, gameLib.selEqu] == 0)
                                    {
                                        str = this.gatya_rare_str_tbl[rank + 1];
                                    }
                                    this.drawString_sub(gameLib, str + "の出現確率【" + this.get_str_small_num(gameLib, this.gatya_rare_tbl[0][gameLib.selOpt][rank], 1) + "％】", pageX + 320, pageY + baseY + 80 + KEY_DIR_26, 9);
                                    // lineNo starts at 2 so that the header takes the first grid
                                    // row.
                                    lineNo += 2;
                                    this.__setColor(gameLib, 16777215);
                                    this.setFont(0, KEY_DIR_10);
                                    int itemNo = 0;
                                    for (; itemNo < gameLib.shop_price_list[listIdx * 4 + rank]; itemNo++)
                                    {
                                        // Item names fill a two-column grid. lineNo % 2 picks the
                                        // column, 240 pixels apart, and lineNo / 2 picks the row.
                                        // For example, lineNo 2 is the left column of row 1, 3 is
                                        // the right column of row 1, and 4 is the left column of
                                        // row 2. Each have_item_list entry is 7 ints wide, and the
                                        // name is looked up from its first int.
                                        this.drawString_sub(gameLib, this.item_nam_tbl[gameLib.have_item_list[itemPos * 7 + itemNo * 7]], pageX + KEY_DIR_SC_UP + 88 + lineNo % 2 * 240, pageY + baseY + 170 - KEY_DIR_16 + lineNo / 2 * KEY_DIR_16, 8);
                                        lineNo++;
                                    }
                                    itemPos += itemNo;
                                    this.setFont(0, KEY_DIR_10);
                                    lineNo = (lineNo + 1) / 2 * 2;
                                }
                            }
                            else
                            {
                                // The category 1 layout always uses rarity label rank+1 and
                                // gatya_rare_tbl[3]. Its columns are 242 pixels apart and start
                                // KEY_DIR_8 further left.
                                int listIdx = 0;
                                int lineNo = 0;
                                int itemPos = 0;
                                int redBoard = 0;
                                int rank = 0;
                                for (; rank < pageIdx; rank++)
                                {
                                    itemPos += gameLib.shop_price_list[rank];
                                }
                                if (gameLib.shop_price_list[listIdx * 4 + rank] > 0)
                                {
                                    this.__setColor(gameLib, 16777215);
                                    this.setFont(0, KEY_DIR_18);
                                    this.drawString_sub(gameLib, "【手に入るアイテム】", pageX + 320, pageY + baseY + 80, 9);
                                    this.__setColor(gameLib, 16776960);
                                    string str = this.gatya_rare_str_tbl[rank + 1];
                                    this.drawString_sub(gameLib, str + "の出現確率【" + this.get_str_small_num(gameLib, this.gatya_rare_tbl[3][gameLib.selOpt][rank], 1) + "％】", pageX + 320, pageY + baseY + 80 + KEY_DIR_26, 9);
                                    lineNo += 2;
                                    this.__setColor(gameLib, 16777215);
                                    this.setFont(0, KEY_DIR_10);
                                    int itemNo = 0;
                                    for (; itemNo < gameLib.shop_price_list[listIdx * 4 + rank]; itemNo++)
                                    {
                                        // The color is reset for every entry, so one marked board
                                        // does not tint the entries after it.
                                        this.__setColor(gameLib, 16777215);
                                        // An id with bit 4096 set is a board. Its low 12 bits
                                        // (mask 4095) give the board number passed to
                                        // GetBoardName. A board for which spe_board_chk returns
                                        // nonzero is drawn in the marked color, and it sets
                                        // redBoard so the footer note below is drawn.
                                        if ((gameLib.have_item_list[itemPos * 7 + itemNo * 7] & 4096) != 0)
                                        {
                                            if (this.spe_board_chk(gameLib, gameLib.have_item_list[itemPos * 7 + itemNo * 7] & 4095) != 0)
                                            {
                                                this.__setColor(gameLib, 16711680);
                                                redBoard = 1;
                                            }
                                            this.drawString_sub(gameLib, this.GetBoardName(gameLib.have_item_list[itemPos * 7 + itemNo * 7] & 4095, 1) + "の成長盤", pageX + KEY_DIR_SC_UP + 88 - KEY_DIR_8 + lineNo % 2 * 242, pageY + baseY + 170 - KEY_DIR_16 + lineNo / 2 * KEY_DIR_16, 8);
                                        }
                                        else
                                        {
                                            this.drawString_sub(gameLib, this.item_nam_tbl[gameLib.have_item_list[itemPos * 7 + itemNo * 7]], pageX + KEY_DIR_SC_UP + 88 - KEY_DIR_8 + lineNo % 2 * 242, pageY + baseY + 170 - KEY_DIR_16 + lineNo / 2 * KEY_DIR_16, 8);
                                        }
                                        lineNo++;
                                    }
                                    itemPos += itemNo;
                                    this.setFont(0, KEY_DIR_10);
                                    lineNo = (lineNo + 1) / 2 * 2;
                                }
                                // The footer note is drawn once per page pass, and only when at
                                // least one marked board was listed on that page.
                                if (redBoard > 0)
                                {
                                    this.__setColor(gameLib, 65535);
                                    this.drawString_sub(gameLib, "赤文字の成長盤は3枚手に入ります。", pageX + 320, pageY + baseY + 470, 9);
                                }
                            }
                        }
                        // This restores the 2D setup and turns clipping back on after a swipe. It
                        // mirrors the block before the loop, so later drawing is clipped again.
                        if (gameLib.menu_pos_add_x != 0)
                        {
                            this.req_flush(1);
                            this.g2d_req_init(this.layer_zoom[this.cam_layer]);
                            this.clip_enable_flg = true;
                        }
                        this.__setColor(gameLib, 16777215);
                        // The left and right arrows shift by sysTim/4 % 4, which steps through 0
                        // to 3 every four ticks. They move outward by up to 3 pixels, and their
                        // tap areas are registered as KEY_DIR_SC_UP and KEY_DIR_SC_DN. In this
                        // view the tap areas are registered with no dialog or drag check.
                        this.draw_ptn_sub2(gameLib, 244, KEY_DIR_20 - gameLib.sysTim / 4 % 4, baseY + 222, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
                        this.sys_key_req(KEY_DIR_SC_UP, KEY_DIR_20, baseY + 222 + 2, KEY_DIR_ANA_ALL, 60, 1, 2);
                        this.draw_ptn_sub2(gameLib, 245, 564 + gameLib.sysTim / 4 % 4, baseY + 222, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
                        this.sys_key_req(KEY_DIR_SC_DN, 559, baseY + 222 + 2, KEY_DIR_ANA_ALL, 60, 1, 2);
                    }
                    else if (gameLib.selItm == 5 || gameLib.selItm == 6 || gameLib.selItm == 10)
                    {
                        // Stage 6 dims the whole screen with a translucent fill and shows the
                        // full-inventory message. The whole screen becomes one tap area with key
                        // id 14, and an animated marker (pattern 204) bobs over five positions.
                        if (gameLib.selItm == 6)
                        {
                            this.fillRectRGB(0, 0, 640, 960, 2130706432, 0, 1);
                            this.window_draw(gameLib, 0, SYS_KEY_BUTTON_ON, 640, 284, 1, 0, 100);
                            this.__setColor(gameLib, 16777215);
                            this.drawString_sub(gameLib, "アイテムがいっぱいなので、これ以上", 320, 379, 9);
                            this.drawString_sub(gameLib, "ふくびき生成に挑戦できません。", 320, 405, 9);
                            this.draw_ptn(gameLib, 204, 600, 510 + gameLib.sysTim / 4 % 5);
                            this.sys_key_req(14, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 1, 2);
                        }
                        else
                        {
                            // On genCnt 0 the skip button (key id 18) is drawn, highlighted when
                            // sys_save[KEY_DIR_17] is nonzero. When gatya_skip_flg is set, no
                            // button is drawn and not_flip_cnt is set to 1 instead.
                            if (gameLib.genCnt == 0)
                            {
                                if (gameLib.gatya_skip_flg == 0)
                                {
                                    int curType = 2;
                                    int winFlg = KEY_DIR_2;
                                    this.__setColor(gameLib, 16777215);
                                    this.setShadowColor(gameLib, 0);
                                    if (gameLib.sys_save[KEY_DIR_17] != 0)
                                    {
                                        this.__setColor(gameLib, 16776960);
                                        winFlg |= 16384;
                                        curType = 3;
                                    }
                                    this.draw_win_cur_area(gameLib, 220, 672, 200, KEY_DIR_ANA_ALL, winFlg, curType, 100, 18L);
                                    this.drawString_sub(gameLib, "スキップ", 320, 684, 9);
                                }
                                else
                                {
                                    gameLib.not_flip_cnt = 1;
                                }
                            }
                            else if (gameLib.genCnt == 1)
                            {
                                this.fillRectRGB(0, 0, 640, 960, 2130706432, 0, 1);
                                this.window_draw(gameLib, 0, SYS_KEY_BUTTON_ON, 640, 284, 1, 0, 100);
                                // The rarity index is offset by 1 unless kakin_gatya_flg is 1. The
                                // same offset is used for the label and for the rarity pattern,
                                // which is 403 plus the adjusted rarity.
                                int rareOfs = 0;
                                if (gameLib.kakin_gatya_flg != 1)
                                {
                                    rareOfs = 1;
                                }
                                this.__setColor(gameLib, 16776960);
                                this.drawString_sub(gameLib, "【" + this.gatya_rare_str_tbl[gameLib.gatya_rare + rareOfs] + "】", 320, 278, 9);
                                this.draw_ptn(gameLib, 403 + gameLib.gatya_rare + rareOfs, KEY_DIR_MOVE, 332);
                                this.__setColor(gameLib, 16777215);
                                if (gameLib.kakin_gatya_mode == 0)
                                {
                                    // generate_data[0] gives the number of result lines. The block
                                    // is moved up by KEY_DIR_2 per extra line so it stays around y
                                    // 330. For example, 3 lines start at 330 - 2*KEY_DIR_2 and are
                                    // KEY_DIR_18 apart.
                                    for (int i = 0; i < gameLib.generate_data[0]; i++)
                                    {
                                        this.drawString_sub(gameLib, gameLib.code_put_work_str[i], 320, 330 - (gameLib.generate_data[0] - 1) * KEY_DIR_2 + i * KEY_DIR_18, 9);
                                    }
                                    this.drawString_sub(gameLib, "を手に入れました！", 320, 378, 9);
                                    this.draw_ptn(gameLib, 204, 600, 510 + gameLib.sysTim / 4 % 5);
                                }
                                else
                                {
                                    for (int i = 0; i < gameLib.generate_data[0]; i++)
                                    {
                                        this.drawString_sub(gameLib, gameLib.code_put_work_str[i], 320, 330 - (gameLib.generate_data[0] - 1) * KEY_DIR_2 + i * KEY_DIR_18, 9);
                                    }
                                    this.drawString_sub(gameLib, "を手に入れました！", 320, 378, 9);
                                    this.draw_ptn(gameLib, 204, 600, 510 + gameLib.sysTim / 4 % 5);
                                }
                                // The result screen takes a tap anywhere on the screen as key id
                                // 14.
                                this.sys_key_req(14, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 1, 2);
                            }
                            else if (gameLib.dialogFlg == 0)
                            {
                                this.fillRectRGB(0, 0, 640, 960, 2130706432, 0, 1);
                                // The highlighted answer is (selPos + 1) & 1, because + binds
                                // tighter than &. So selPos 0 passes 1 and selPos 1 passes 0.
                                this.sel_window_draw(gameLib, 0, SYS_KEY_BUTTON_ON, gameSystem.menu_sel_str_tbl[KEY_DIR_26], gameSystem.menu_sel_ans_str_tbl[KEY_DIR_26], 2, (gameLib.selPos + 1 & 1), KEY_DIR_1, 1, 0);
                                this.__setColor(gameLib, 16777215);
                                this.drawString_sub(gameLib, "続けて、挑戦しますか？", 320, 278, 9);
                                this.__setColor(gameLib, 16775047);
                                // The cost line is chosen in this order. First, ticket mode
                                // (kakin_gatya_flg 1) shows the 10-draw ticket cost from
                                // gatya_10_price_tbl[0] or a single ticket. Next comes a held
                                // premium ticket on a single draw. Otherwise the cost is in LPP:
                                // mode 0 uses gatya_10_price_tbl[1] or gatya_price_tbl[selOpt],
                                // and any other mode uses gatya_10_price_tbl[2] or
                                // gatya_price_tbl[3].
                                if (gameLib.kakin_gatya_flg == 1)
                                {
                                    if (gameLib.gatya_renzoku_flg != 0)
                                    {
                                        this.drawString_sub(gameLib, string.Format("ふくびきチケット{0}枚消費", this.get_str_large_num(gameLib, gameSystem.gatya_10_price_tbl[0], 1)), 320, 310, 9);
                                    }
                                    else
                                    {
                                        this.drawString_sub(gameLib, "ふくびきチケット1枚消費", 320, 310, 9);
                                    }
                                }
                                else if (this.GetTicket(gameLib) > 0 && gameLib.gatya_renzoku_flg == 0)
                                {
                                    this.drawString_sub(gameLib, "プレミアムチケット1枚消費", 320, 310, 9);
                                }
                                else if (gameLib.kakin_gatya_mode == 0)
                                {
                                    if (gameLib.gatya_renzoku_flg != 0)
                                    {
                                        this.drawString_sub(gameLib, string.Format("{0}LPP消費", this.get_str_large_num(gameLib, gameSystem.gatya_10_price_tbl[1], 1)), 320, 310, 9);
                                    }
                                    else
                                    {
                                        this.drawString_sub(gameLib, string.Format("{0}LPP消費", this.get_str_large_num(gameLib, gameSystem.gatya_price_tbl[gameLib.selOpt], 1)), 320, 310, 9);
                                    }
                                }
                                else if (gameLib.gatya_renzoku_flg != 0)
                                {
                                    this.drawString_sub(gameLib, string.Format("{0}LPP消費", this.get_str_large_num(gameLib, gameSystem.gatya_10_price_tbl[2], 1)), 320, 310, 9);
                                }
                                else
                                {
                                    this.drawString_sub(gameLib, string.Format("{0}LPP消費", this.get_str_large_num(gameLib, gameSystem.gatya_price_tbl[3], 1)), 320, 310, 9);
                                }
                            }
                            // Queued 2D requests are drawn here for stages 5 and 10 in every
                            // genCnt case. Stage 6 never reaches this call.
                            this.draw_2d_req_draw(gameLib);
                        }
                    }
                    else
                    {
                        // The draw selector always has 3 pages, so gatya_category_tbl row 1 must
                        // have at least three columns for pageIdx.
                        int pageMax = 3;
                        int baseX = 0;
                        int baseOfsY = 0;
                        // The two bottom buttons are drawn only while not dragging. With
                        // gatya_event_flg set, the loop stops after the first one. A button is
                        // highlighted only when selBtl matches it, selCurSubPos is 2 and
                        // sys_save[KEY_DIR_17] is nonzero.
                        if (gameLib.menu_pos_add_x == 0)
                        {
                            for (int i = 0; i < 2; i++)
                            {
                                if (i != 0 && gameLib.gatya_event_flg != 0)
                                {
                                    break;
                                }
                                this.__setColor(gameLib, 16777215);
                                int winFlg = KEY_DIR_2;
                                int curType = 2;
                                if (gameLib.selBtl == i && gameLib.selCurSubPos == 2 && gameLib.sys_save[KEY_DIR_17] != 0)
                                {
                                    curType = 3;
                                    winFlg |= 16384;
                                    this.__setColor(gameLib, 16776960);
                                }
                                this.window_draw(gameLib, 106 + i * 236, baseY + 410, 186, KEY_DIR_SHARP, winFlg, curType, 100);
                                this.drawString_sub(gameLib, gatyaBtnStr[i], 106 + i * 236 + 93, baseY + 410 + KEY_DIR_SC_UP, 9);
                                // The bottom buttons get key ids KEY_DIR_2 and KEY_DIR_2+1, and
                                // only on stage 0 with no dialog open. Later stages still draw
                                // them but they cannot be tapped.
                                if (gameLib.selItm == 0 && gameLib.dialogFlg == 0)
                                {
                                    this.sys_key_req(KEY_DIR_2 + i, 106 + i * 236, baseY + 410, 186, KEY_DIR_SHARP, 1, 2);
                                }
                            }
                        }
                        if (gameLib.menu_flick_jump_idx >= 0)
                        {
                            this.page_window_draw(gameLib, 320, baseY + KEY_DIR_12, KEY_DIR_10, KEY_DIR_26, pageMax, gameLib.menu_flick_jump_idx, 0, 640);
                        }
                        else
                        {
                            this.page_window_draw(gameLib, 320, baseY + KEY_DIR_12, KEY_DIR_10, KEY_DIR_26, pageMax, gameLib.itemIdxSta, gameLib.menu_pos_add_x, 640);
                        }
                        this.drag_area_set(0, -this.screen_ofx, -this.screen_ofy, this.screen_width, this.screen_height, 0, 0, 0, 0, 0, 0, 0, 0);
                        // This is the same swipe setup as the prize list, with the same two-page
                        // loop and the restore at the end.
                        if (gameLib.menu_pos_add_x != 0)
                        {
                            this.req_flush(1);
                            this.g2d_req_init(this.layer_zoom[this.cam_layer], this.screen_ofx, baseOfsY - this.screen_ofy, 640f, 960f, 320f, 480f);
                            this.clip_enable_flg = false;
                            baseX -= this.screen_ofx;
                            baseOfsY -= this.screen_ofy;
                            pageCount = 2;
                        }
                        this.__setColor(gameLib, 16777215);
                        this.setShadowColor(gameLib, 0);
                        int pageIdx = gameLib.itemIdxSta;
                        for (int j = 0; j < pageCount; j++)
                        {
                            int pageX = baseX + gameLib.menu_pos_add_x;
                            if (j != 0 && gameLib.menu_pos_add_x > 0)
                            {
                                pageDir = -1;
                            }
                            if (gameLib.menu_flick_jump_idx >= 0 && j > 0)
                            {
                                pageIdx = gameLib.menu_flick_jump_idx;
                            }
                            else
                            {
                                pageIdx += j * pageDir;
                            }
                            pageX += 640 * (j * pageDir);
                            int pageY = baseOfsY;
                            // Each page shows its category icon, pattern 432 plus the category
                            // value. The icon is taken from the page being drawn (pageIdx), so the
                            // icons on the two pages in a swipe can differ.
                            this.draw_ptn_sub(gameLib, 432 + this.gatya_category_tbl[gatyaTblIdx, pageIdx], pageX + KEY_DIR_SC_UP + 82, pageY + baseY + KEY_DIR_SHARP + 10, 60, 60, 0);
                            // Category 0 pages show two image buttons, patterns 435 and 436.
                            // During the event, the first becomes 439 and the second is faded to
                            // alpha KEY_DIR_16 with no tap area. When premium tickets are held
                            // outside the event, the first becomes 440.
                            if (this.gatya_category_tbl[gatyaTblIdx, pageIdx] == 0)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    int alpha = 100;
                                    // A focused button blinks with the alpha from
                                    // icade_col_par_get, but only when sys_save[KEY_DIR_17] is
                                    // nonzero. On the second button, the event fade set next takes
                                    // priority.
                                    if (gameLib.selCurSubPos == i && gameLib.sys_save[KEY_DIR_17] != 0)
                                    {
                                        alpha = this.icade_col_par_get();
                                    }
                                    if (i == 1 && gameLib.gatya_event_flg != 0)
                                    {
                                        alpha = KEY_DIR_16;
                                    }
                                    int ptn = 435 + i;
                                    if (i == 0 && gameLib.gatya_event_flg != 0)
                                    {
                                        ptn = 439;
                                    }
                                    if (i == 0 && this.GetTicket(gameLib) > 0 && gameLib.gatya_event_flg == 0)
                                    {
                                        ptn = 440;
                                    }
                                    this.draw_ptn_sub2(gameLib, ptn, pageX + KEY_DIR_SC_UP + 118, pageY + baseY + 242 + i * 70, 60, 60, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
                                    // The image buttons get key ids 14 and 15. They are registered
                                    // only on stage 0, while not dragging and with no dialog open.
                                    // During the event only the first one is registered.
                                    if (gameLib.selItm == 0 && gameLib.menu_pos_add_x == 0 && gameLib.dialogFlg == 0 && (i == 0 || gameLib.gatya_event_flg == 0))
                                    {
                                        this.sys_key_req(14 + i, pageX + KEY_DIR_SC_UP + 118, pageY + baseY + 242 + i * 70, 380, KEY_DIR_ANA_ALL, 1, 2);
                                    }
                                }
                            }
                            else if (this.gatya_category_tbl[gatyaTblIdx, pageIdx] == 1)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    int alpha = 100;
                                    if (gameLib.selCurSubPos == i && gameLib.sys_save[KEY_DIR_17] != 0)
                                    {
                                        alpha = this.icade_col_par_get();
                                    }
                                    if (i == 1 && gameLib.gatya_event_flg != 0)
                                    {
                                        alpha = KEY_DIR_16;
                                    }
                                    // Category 1 works the same way as category 0, but with
                                    // patterns 437 and 438, and 441 for the premium-ticket case.
                                    int ptn = 437 + i;
                                    if (i == 0 && gameLib.gatya_event_flg != 0)
                                    {
                                        ptn = 439;
                                    }
                                    if (i == 0 && this.GetTicket(gameLib) > 0 && gameLib.gatya_event_flg == 0)
                                    {
                                        ptn = 441;
                                    }
                                    this.draw_ptn_sub2(gameLib, ptn, pageX + KEY_DIR_SC_UP + 118, pageY + baseY + 242 + i * 70, 60, 60, 0, alpha, 100, 0, 0, 0, 0, 0, 0);
                                    if (gameLib.selItm == 0 && gameLib.menu_pos_add_x == 0 && gameLib.dialogFlg == 0 && (i == 0 || gameLib.gatya_event_flg == 0))
                                    {
                                        this.sys_key_req(14 + i, pageX + KEY_DIR_SC_UP + 118, pageY + baseY + 242 + i * 70, 380, KEY_DIR_ANA_ALL, 1, 2);
                                    }
                                }
                            }
                            else
                            {
                                // Any other category shows text buttons from gatyaBtnStr[2+i]
                                // instead of images. The event flag does not affect these two
                                // buttons, and they share key ids 14 and 15.
                                for (int i = 0; i < 2; i++)
                                {
                                    this.__setColor(gameLib, 16777215);
                                    int winFlg = KEY_DIR_2;
                                    int curType = 2;
                                    if (gameLib.selCurSubPos == i && gameLib.sys_save[KEY_DIR_17] != 0)
                                    {
                                        curType = 3;
                                        winFlg |= 16384;
                                        this.__setColor(gameLib, 16776960);
                                    }
                                    this.window_draw(gameLib, pageX + KEY_DIR_SC_UP + 118 - KEY_DIR_6, pageY + baseY + 242 + i * 70, 420, KEY_DIR_ANA_ALL, winFlg, curType, 100);
                                    this.drawString_sub(gameLib, gatyaBtnStr[2 + i], pageX + KEY_DIR_SC_UP + 118 + 190, pageY + baseY + 242 + i * 70 + KEY_DIR_SC_DN, 9);
                                    if (gameLib.selItm == 0 && gameLib.menu_pos_add_x == 0 && gameLib.dialogFlg == 0)
                                    {
                                        this.sys_key_req(14 + i, pageX + KEY_DIR_SC_UP + 118, pageY + baseY + 242 + i * 70, 380, KEY_DIR_ANA_ALL, 1, 2);
                                    }
                                }
                            }
                        }
                        if (gameLib.menu_pos_add_x != 0)
                        {
                            this.req_flush(1);
                            this.g2d_req_init(this.layer_zoom[this.cam_layer]);
                            this.clip_enable_flg = true;
                        }
                        // The page arrows and their tap areas are hidden for the whole event,
                        // which keeps the selector on the current page.
                        if (gameLib.gatya_event_flg == 0)
                        {
                            this.draw_ptn_sub2(gameLib, 244, KEY_DIR_20 - gameLib.sysTim / 4 % 4, baseY + 222, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
                            this.draw_ptn_sub2(gameLib, 245, 564 + gameLib.sysTim / 4 % 4, baseY + 222, 100, 100, 0, 70, 100, 0, 0, 0, 0, 0, 0);
                            if (gameLib.selItm == 0 && gameLib.menu_pos_add_x == 0 && gameLib.dialogFlg == 0)
                            {
                                this.sys_key_req(KEY_DIR_SC_UP, KEY_DIR_20, baseY + 222 + 2, KEY_DIR_ANA_ALL, 60, 1, 2);
                                this.sys_key_req(KEY_DIR_SC_DN, 559, baseY + 222 + 2, KEY_DIR_ANA_ALL, 60, 1, 2);
                            }
                        }
                        // Stages 1 and 9 add a confirmation dialog over the selector, and only
                        // when dialogFlg is 0. msgOfsY places the question text inside the dialog
                        // drawn at dlgY.
                        if (gameLib.selItm == 1 || gameLib.selItm == 9)
                        {
                            int dlgX = 0;
                            int dlgY = SYS_KEY_BUTTON_ON;
                            int msgOfsY = KEY_DIR_ANA_ALL3;
                            if (gameLib.dialogFlg == 0)
                            {
                                // When genFlg is set, the screen is dimmed, but the ticket
                                // question is drawn only in ticket mode (kakin_gatya_flg 1). In
                                // any other mode only the dim layer shows.
                                if (gameLib.genFlg != 0)
                                {
                                    this.fillRectRGB(0, 0, 640, 960, 2130706432, 0, 1);
                                    if (gameLib.kakin_gatya_flg == 1)
                                    {
                                        this.sel_window_draw(gameLib, dlgX, dlgY, gameSystem.menu_sel_str_tbl[KEY_DIR_ASTER], gameSystem.menu_sel_ans_str_tbl[KEY_DIR_ASTER], 2, (gameLib.selEqu + 1 & 1), KEY_DIR_1, 1, 0);
                                        this.__setColor(gameLib, 16777215);
                                        this.drawString_sub(gameLib, "ふくびきチケットを消費して挑戦しますか？", 320, dlgY + msgOfsY, 9);
                                        this.__setColor(gameLib, 16776960);
                                        this.drawString_sub(gameLib, "（挑戦するを選択するとチケットを消費します。）", 320, dlgY + msgOfsY + KEY_DIR_18, 9);
                                    }
                                }
                                else if (gameLib.selItm == 9)
                                {
                                    this.fillRectRGB(0, 0, 640, 960, 2130706432, 0, 1);
                                    // The highlighted answer again uses parity inversion, with
                                    // (selEqu + 1) & 1.
                                    this.sel_window_draw(gameLib, dlgX, dlgY, gameSystem.menu_sel_str_tbl[KEY_DIR_SHARP], gameSystem.menu_sel_ans_str_tbl[KEY_DIR_SHARP], 2, (gameLib.selEqu + 1 & 1), KEY_DIR_1, 1, 0);
                                    if (gameLib.kakin_gatya_flg == 1)
                                    {
                                        this.__setColor(gameLib, 16777215);
                                        this.drawString_sub(gameLib, "ふくびきチケットを消費して挑戦しますか？", 320, dlgY + msgOfsY, 9);
                                        this.__setColor(gameLib, 16776960);
                                        this.drawString_sub(gameLib, "（挑戦するを選択するとチケットを消費します。）", 320, dlgY + msgOfsY + KEY_DIR_18, 9);
                                    }
                                    else
                                    {
                                        this.__setColor(gameLib, 16777215);
                                        if (gameLib.gatya_event_flg == 0)
                                        {
                                            // The message follows the same priority as the cost
                                            // line above. A held premium ticket on a single draw
                                            // comes first. Next, mode 0 prices from
                                            // gatya_price_tbl[selOpt], or gatya_10_price_tbl[1]
                                            // for the bulk draw, and other modes use
                                            // gatya_price_tbl[3] or gatya_10_price_tbl[2]. The
                                            // bulk message shows a fixed draw count of 11.
                                            if (this.GetTicket(gameLib) > 0 && gameLib.gatya_renzoku_flg == 0)
                                            {
                                                string str = "プレミアムチケットを消費して1回挑戦します。";
                                                this.drawString_sub(gameLib, str, 320, dlgY + msgOfsY, 9);
                                                this.__setColor(gameLib, 16776960);
                                                this.drawString_sub(gameLib, "（挑戦するを選択するとプレミアムチケットを消費します。）", 320, dlgY + msgOfsY + KEY_DIR_8 + KEY_DIR_18, 9);
                                            }
                                            else
                                            {
                                                string str2;
                                                if (gameLib.kakin_gatya_mode == 0)
                                                {
                                                    if (gameLib.gatya_renzoku_flg == 0)
                                                    {
                                                        str2 = string.Format("{0}LPPを消費して1回挑戦しますか？", this.get_str_small_num(gameLib, gameSystem.gatya_price_tbl[gameLib.selOpt], 1));
                                                    }
                                                    else
                                                    {
                                                        str2 = string.Format("{0}LPPを消費して{1}回挑戦しますか？", this.get_str_small_num(gameLib, gameSystem.gatya_10_price_tbl[1], 1), this.get_str_small_num(gameLib, 11, 1));
                                                    }
                                                }
                                                else if (gameLib.gatya_renzoku_flg == 0)
                                                {
                                                    str2 = string.Format("{0}LPPを消費して1回挑戦しますか？", this.get_str_small_num(gameLib, gameSystem.gatya_price_tbl[3], 1));
                                                }
                                                else
                                                {
                                                    str2 = string.Format("{0}LPPを消費して{1}回挑戦しますか？", this.get_str_small_num(gameLib, gameSystem.gatya_10_price_tbl[2], 1), this.get_str_small_num(gameLib, 11, 1));
                                                }
                                                this.drawString_sub(gameLib, str2, 320, dlgY + msgOfsY, 9);
                                                this.__setColor(gameLib, 16776960);
                                                this.drawString_sub(gameLib, "（挑戦するを選択するとLPPを消費します。）", 320, dlgY + msgOfsY + KEY_DIR_18, 9);
                                            }
                                        }
                                        else
                                        {
                                            // During the event no cost is shown, only a plain
                                            // question, moved down by KEY_DIR_2.
                                            this.__setColor(gameLib, 16777215);
                                            this.drawString_sub(gameLib, "挑戦しますか？", 320, dlgY + msgOfsY + KEY_DIR_2, 9);
                                        }
                                    }
                                }
                            }
                        }
                        // The point-shop button is drawn in every selector stage. It is
                        // highlighted when selCurSubPos is 3, and its last argument is 1 only
                        // while sys_save[149] is 0.
                        if (gameLib.selCurSubPos == 3)
                        {
                            this.drawButtonKakinPointShop(gameLib, true, (gameLib.sys_save[149] == 0) ? 1 : 0);
                        }
                        else
                        {
                            this.drawButtonKakinPointShop(gameLib, false, (gameLib.sys_save[149] == 0) ? 1 : 0);
                        }
                    }
                }
            }
            else if (gameLib.selGrp == 2)
            {
                // Group 2 explains the LPP purchase steps and shows yes/no buttons with key ids 14
                // and 15. Its text is placed from baseY + KEY_DIR_16.
                int textY = baseY + KEY_DIR_16;
                int lineH = KEY_DIR_16;
                this.__setColor(gameLib, 16777215);
                this.drawStringCenter("LPPを購入するには､通信を行い", 320, textY);
                this.drawStringCenter("購入画面で手続きを行う必要があります。", 320, textY + lineH);
                this.drawStringCenter("｢は　い｣を選択すると､セーブを行い", 320, textY + lineH * 2);
                this.drawStringCenter("セーブ完了後に通信を行います。", 320, textY + lineH * 3);
                // The second paragraph starts a fixed 132 pixels below the first. It does not
                // depend on lineH.
                this.drawStringCenter("LPP購入後に､LPPの確認の為､", 320, textY + 132);
                this.drawStringCenter("再度通信を行います。", 320, textY + 132 + lineH);
                this.drawStringCenter("通信後､LPPが確認できない場合は", 320, textY + 132 + lineH * 2);
                this.drawStringCenter("｢LPP情報の更新｣を選択し､", 320, textY + 132 + lineH * 3);
                this.drawStringCenter("手動で行って下さい｡", 320, textY + 132 + lineH * 4);
                for (int i = 0; i < 2; i++)
                {
                    this.__setColor(gameLib, 16777215);
                    this.setShadowColor(gameLib, 0);
                    int winFlg = KEY_DIR_2;
                    int curType = 2;
                    if (gameLib.selAsk == i)
                    {
                        this.__setColor(gameLib, 16776960);
                        winFlg |= 16384;
                        curType = 3;
                    }
                    // The buttons are 80 pixels apart, starting at baseY+314, and ask_str is read
                    // in reverse as above.
                    this.draw_win_cur_area(gameLib, KEY_DIR_24, baseY + 314 + i * 80, 562, KEY_DIR_ANA_ALL3, winFlg, curType, 100, 14 + i);
                    this.drawString_sub(gameLib, gameSystem.ask_str[1 - i], 320, baseY + 314 + 8 + 4 + i * 80, 9);
                }
            }
            else if (gameLib.selGrp == 3)
            {
                // Group 3 uses the same layout, starting at baseY+100. No line is drawn at
                // lineH*2, which leaves a blank line between the two sentences.
                int textY = baseY + 100;
                int lineH = KEY_DIR_16;
                this.__setColor(gameLib, 16777215);
                this.drawStringCenter("LPP情報の確認をするには", 320, textY);
                this.drawStringCenter("通信を行う必要があります｡", 320, textY + lineH);
                this.drawStringCenter("｢は\u3000い｣を選択すると､セーブを行い", 320, textY + lineH * 3);
                this.drawStringCenter("セーブ完了後に通信を行います。", 320, textY + lineH * 4);
                for (int i = 0; i < 2; i++)
                {
                    this.__setColor(gameLib, 16777215);
                    this.setShadowColor(gameLib, 0);
                    int winFlg = KEY_DIR_2;
                    int curType = 2;
                    if (gameLib.selAsk == i)
                    {
                        this.__setColor(gameLib, 16776960);
                        winFlg |= 16384;
                        curType = 3;
                    }
                    this.draw_win_cur_area(gameLib, KEY_DIR_24, baseY + 254 + i * 80, 562, KEY_DIR_ANA_ALL3, winFlg, curType, 100, 14 + i);
                    this.drawString_sub(gameLib, gameSystem.ask_str[1 - i], 320, baseY + 254 + 8 + 4 + i * 80, 9);
                }
            }
            else if (gameLib.selGrp == 4)
            {
                // Group 4 only draws the embedded web view, through web_view_ctrl_draw.
                this.web_view_ctrl_draw(gameLib);
            }
            else if (gameLib.selGrp == 5)
            {
                // Group 5 adds titleOfsY to its y positions so the page still fits in title-jump
                // mode. The backing window and the save-notice lines are drawn only outside that
                // mode.
                if (gameLib.title_jump == 0)
                {
                    this.window_draw(gameLib, 6, 130, 948, 158, 4, 1, 100);
                }
                this.__setColor(gameLib, 16777215);
                this.drawStringCenter("このアプリのレビューを書いてみませんか？", 320, 232 + titleOfsY);
                this.drawStringCenter("あなたのご意見・ご感想は", 320, 262 + titleOfsY);
                this.drawStringCenter("ゲーム開発の発展に役立てられます！", 320, 292 + titleOfsY);
                if (gameLib.title_jump == 0)
                {
                    this.drawStringCenter("｢レビューを書く｣を選択すると､セーブ画面に移行し､", 320, 322);
                    this.drawStringCenter("セーブ完了後に通信を行います。", 320, 346);
                }
                // The buttons are drawn in font size KEY_DIR_18, and the font is set back to
                // KEY_DIR_10 after the loop. Without that reset, later text would stay in the
                // larger size.
                this.setFont(0, KEY_DIR_18);
                for (int i = 0; i < 2; i++)
                {
                    this.__setColor(gameLib, 16777215);
                    this.setShadowColor(gameLib, 0);
                    int winFlg = KEY_DIR_2;
                    int curType = 2;
                    if (gameLib.selAsk == i)
                    {
                        this.__setColor(gameLib, 16776960);
                        winFlg |= 16384;
                        curType = 3;
                    }
                    // The review buttons are 80 pixels apart, moved up by KEY_DIR_26, and get key
                    // ids 14 and 15. selAsk picks which one is highlighted.
                    this.draw_win_cur_area(gameLib, 88, 464 + i * 80 - KEY_DIR_26 + titleOfsY, 462, KEY_DIR_ANA_ALL3, winFlg, curType, 100, 14 + i);
                    this.drawString_sub(gameLib, reviewStr[i], 319, 472 + i * 80 - KEY_DIR_26 + titleOfsY, 9);
                }
                this.setFont(0, KEY_DIR_10);
            }
        }
    }
}
