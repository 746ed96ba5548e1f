/*
 * Lays out and draws a report cell's text runs when a page is printed. Print skips cells whose
 * right or bottom edge is negative and stamps the zoom ratio into every run so Rescale can scale
 * font size and line spacing from their original values. It then stores each run's font height for
 * the current Graphics and lets the base cell print first. A single run is drawn by
 * PrintSingleTextCell; two or more go to PrintMultipleTextCell, which chains each run's box after
 * the previous one before drawing them the same way. Runs flagged for multiple lines are wrapped
 * by measuring one character at a time, and single-line runs can shrink their font to fit the
 * width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace fenmevik
{
    class report_text_cell : report_cell
    {
        public String NewlineString = "\r\n";       // 개행을 나타내기 위한 문자열.
        /// <summary>
        /// Order matters: index 0 sets the first box, and each later run is placed relative to the
        /// one before it.
        /// </summary>
        public List<report_print_text> listText = new List<report_print_text>();


        /// <summary>
        /// Only tags the cell as a text cell; everything else goes to the base constructor.
        /// </summary>
        public report_text_cell(RectangleF rect, float leftMargin, float topMargin, float rightMargin, float bottomMargin, bool bBkgrdColorMixing, Color BkgrdColor)
            : base(rect, leftMargin, topMargin, rightMargin, bottomMargin, bBkgrdColorMixing, BkgrdColor)
        {
            this.type = report_cell_type.text;
        }

        /// <summary>
        /// Also hands xRatio and yRatio to the base constructor.
        /// </summary>
        public report_text_cell(RectangleF rect, float leftMargin, float topMargin, float rightMargin, float bottomMargin, float xRatio, float yRatio, bool bBkgrdColorMixing, Color BkgrdColor)
            : base(rect, leftMargin, topMargin, rightMargin, bottomMargin, xRatio, yRatio, bBkgrdColorMixing, BkgrdColor)
        {
            this.type = report_cell_type.text;
        }

        /// <summary>
        /// Queues one run; nothing is measured or drawn until Print.
        /// </summary>
        public void AddText(string text, string fontName, float fontSize, float fontLineSpace, FontStyle fontStyle, Color textColor, StringFormatFlags textFormatFlag, StringAlignment horizAlignment, StringAlignment vertAlignment, bool bNewLine, bool bMultipleLines, bool bFitCellWidth)
        {
            listText.Add(new report_print_text(text, fontName, fontSize, fontLineSpace, fontStyle, textColor, textFormatFlag, horizAlignment, vertAlignment, bNewLine, bMultipleLines, bFitCellWidth));
        }

        /// <summary>
        /// Font size and line space are rebuilt from the stored originals rather than multiplied in
        /// place, so calling this on each print never compounds. The factor comes from each run's
        /// m_PaperSizeZoomRatio, not szRatio, which is only passed to the base. Example: original
        /// size 10 at ratio 1.5 gives 15 every time.
        /// </summary>
        protected override void Rescale(SizeF szRatio)
        {
            base.Rescale(szRatio);

            foreach(report_print_text pt in listText)
            {
                pt.m_LineSpace = pt.m_OrgLineSpace * pt.m_PaperSizeZoomRatio;
                pt.m_FontSize = pt.m_OrgFontSize * pt.m_PaperSizeZoomRatio;
            }
        }


        public override void Print(System.Drawing.Printing.PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
        {
            // cell의 좌표가 음수라면 해당 영역은 출력하지 않음(상위 row의 영역에 포함되어 있지만 출력 불필요)
            if (m_Rect.Right < 0 || m_Rect.Bottom < 0)
            {
                return;
            }

            // zoom ratio에 비율을 맞춘다.
            foreach (report_print_text pt in listText)
            {
                // Must run before Rescale, which reads this ratio.
                pt.m_PaperSizeZoomRatio = paperSizeZoomRatio;
            }
            Rescale(new SizeF(paperSizeZoomRatio, paperSizeZoomRatio));

            // 출력할 텍스트의 높이를 계산
            Font ft = null;
            for (int i = 0; i < listText.Count; ++i)
            {
                // Font height uses the rescaled size in world units on the page's Graphics; both
                // print methods use m_FontHeight for line pitch and box heights.
                ft = new Font(listText[i].m_FontName, listText[i].m_FontSize, listText[i].m_FontStyle, GraphicsUnit.World);
                listText[i].m_FontHeight = ft.GetHeight(e.Graphics);
            }

            // The base cell prints after the font heights are stored and before any text.
            base.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);


            // With no runs, only the base cell and the optional debug label are drawn.
            if (listText.Count == 1)
            {
                PrintSingleTextCell(e, bDrawBoundRect);
            }
            else if (listText.Count > 1)
            {
                PrintMultipleTextCell(e, bDrawBoundRect);
            }


            if (bDrawCellRect)
            {
                // Debug label: writes the cell rectangle as integer (X, Y, Width, Height) in its
                // top-left corner.
                Font fnt = new Font("Arial", (float)12, FontStyle.Italic, GraphicsUnit.World);
                Brush brsh = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                StringFormat style = new StringFormat();
                style.Alignment = StringAlignment.Near;
                style.LineAlignment = StringAlignment.Near;

                Rectangle tRect = new Rectangle((int)m_Rect.X, (int)m_Rect.Y, (int)m_Rect.Width, (int)m_Rect.Height);
                e.Graphics.DrawString("(" + tRect.X.ToString() + ", " + tRect.Y.ToString() + ", " + tRect.Width.ToString() + ", " + tRect.Height.ToString() + ")", fnt, brsh, tRect, style);
            }
        }



        private void PrintSingleTextCell(System.Drawing.Printing.PrintPageEventArgs e, bool bDrawBoundRect)
        {
            Font ft = new Font(listText[0].m_FontName, listText[0].m_FontSize, listText[0].m_FontStyle, GraphicsUnit.World);
            // On a page without color, the run's color goes through ColorToGray.
            Brush brsh = new SolidBrush((e.PageSettings.Color) ? listText[0].m_Color : BasicDrawingTable.ColorToGray(listText[0].m_Color));

            RectangleF pr;
            if (listText[0].m_DisplayFormat.LineAlignment == StringAlignment.Far)
            {
                // Far: the box is one font height tall at the top of the content area. In
                // multi-line mode with a non-negative line space, the last line fills that strip
                // and the line before it already ends above the top, so the Far loop stops there.
                pr = new RectangleF(m_Rect.X + m_LeftMargin, m_Rect.Y + m_TopMargin, m_Rect.Width - m_LeftMargin - m_RightMargin, listText[0].m_FontHeight);
            }
            else
            {
                // Other alignments use the full content box: the cell rectangle minus its margins.
                pr = new RectangleF(m_Rect.X + m_LeftMargin, m_Rect.Y + m_TopMargin, m_Rect.Width - m_LeftMargin - m_RightMargin, m_Rect.Height - m_TopMargin - m_BottomMargin);
            }


            if (bDrawBoundRect)
            {
                // Outlines the box truncated to whole units.
                Rectangle rect = new Rectangle((int)pr.X, (int)pr.Y, (int)pr.Width, (int)pr.Height);
                e.Graphics.DrawRectangle(Pens.Black, rect);
            }


            if (listText[0].m_bMultipleLines)    // 여러줄 출력.
            {
                String s = null;
                SizeF size = new SizeF();
                List<int> listStrStart = new List<int>();
                List<int> listStrLen = new List<int>();
                // Carriage returns are removed from the stored text itself, so only '\n' breaks
                // lines and the change persists across prints.
                listText[0].m_Text = listText[0].m_Text.Replace("\r", "");

                int tCur = 0;
                int strLen = 0;
                int textLen = listText[0].m_Text.Length;
                int tChar = 0;

                // The width of the sample text widens the measuring area below, so MeasureString
                // is not held to pr.Width and can report a candidate line wider than the box.
                float fWidth
                  = e.Graphics.MeasureString("Test", ft,
                   new SizeF(pr.Width, pr.Height),
                   listText[0].m_DisplayFormat).Width;

                // 영역의 Width 를 확장하여 문자열을 잘라낸다.
                SizeF siz = new SizeF(pr.Width + fWidth, pr.Height);

                tCur = 0;

                // Each pass records a line start at tCur and then finds its length; tChar counts
                // characters consumed and ends the loop once it reaches the text length.
                while (tChar < textLen)
                {
                    listStrStart.Add(tCur);
                    strLen = 0;
                    size = new SizeF(0, 0);

                    // Grows the candidate one character at a time until its measured width exceeds
                    // the box or the text runs out.
                    while ((size.Width <= pr.Width) && tChar < textLen)
                    {
                        tChar++;
                        s = listText[0].m_Text.Substring(tCur, strLen = strLen + 1);
                        // A '\n' ends the line with the newline included in its length; tCur jumps
                        // past it and the width is not measured, so the else branch below records
                        // strLen unchanged.
                        if (s[s.Length - 1] == '\n')
                        {
                            tCur = tCur + strLen;
                            break;
                        }
                        size = e.Graphics.MeasureString(s, ft, siz, listText[0].m_DisplayFormat);
                    }
                    // When the last character made the line too wide, that character goes back to
                    // the next line. tChar and tCur both step back by one so that the next line
                    // starts with it. A line's first character stays on it even when it alone is
                    // too wide, so every line takes at least one character and the next starts
                    // after it.
                    if (size.Width > pr.Width && strLen > 1)
                    {
                        // Example: box 100 wide, text "abcdef" where "abcd" measures 90 and
                        // "abcde" 110. The inner loop stops at strLen 5, the line becomes "abcd",
                        // and both cursors return to 4, so "e" starts the next line.
                        tChar = tChar - 1;
                        listStrLen.Add(strLen - 1);
                        tCur = tCur + strLen - 1;
                    }
                    else
                    {
                        // Reached when the line ended on '\n', ended with the text, or holds one
                        // character too wide for the box; only that last case still has to move
                        // tCur past the line.
                        listStrLen.Add(strLen);
                        if (size.Width > pr.Width)
                            tCur = tCur + strLen;
                    }
                }

                // Rectangle 에 치도록 문자열을 재배치 하고 출력
                // (단 Height 영역을 넘어서면 안된다.)
                RectangleF rf;
                // Near: lines go down from the top of the box at a pitch of LineSpace plus
                // FontHeight, stopping once a line would start below the box; the last drawn line
                // may still extend past it.
                if(listText[0].m_DisplayFormat.LineAlignment == StringAlignment.Near)
                {
                    for (int i = 0; i < listStrStart.Count; ++i)
                    {
                        s = listText[0].m_Text.Substring(listStrStart[i], listStrLen[i]);
                        rf = new RectangleF(pr.X, pr.Y + i * (listText[0].m_LineSpace + listText[0].m_FontHeight), pr.Width, listText[0].m_FontHeight);

                        if (rf.Top > pr.Bottom) break;
                        e.Graphics.DrawString(s, ft, brsh, rf, listText[0].m_DisplayFormat);
                    }
                }
                else if (listText[0].m_DisplayFormat.LineAlignment == StringAlignment.Far)
                {
                    // Far lines sit a further 2 units above the box bottom.
                    for (int i = listStrStart.Count - 1; i >= 0; --i)
                    {
                        s = listText[0].m_Text.Substring(listStrStart[i], listStrLen[i]);
                        // Far alignment lays the last line at the bottom and each line before it
                        // one step higher, starting with the last index. For 3 lines with
                        // FontHeight 10 and LineSpace 2, line 0 is 24 above the last one. The
                        // lines then read top to bottom, and those above the box are dropped.
                        rf = new RectangleF(pr.X, pr.Bottom - (listStrStart.Count - 1 - i) * (listText[0].m_LineSpace + listText[0].m_FontHeight) - listText[0].m_FontHeight - 2, pr.Width, listText[0].m_FontHeight);

                        // Stops at the first line, counting upward, that ends above the box.
                        if (rf.Bottom < pr.Top) break;
                        e.Graphics.DrawString(s, ft, brsh, rf, listText[0].m_DisplayFormat);
                    }
                }
                else if (listText[0].m_DisplayFormat.LineAlignment == StringAlignment.Center)
                {
                    // Center: frontLineCnt is the upper half of the lines, rounded up; those lines
                    // are drawn upward from tBase and the rest downward.
                    float tBase = 0;
                    int frontLineCnt = (listStrStart.Count+1) / 2; //여러줄 출력모드에서 복수개줄인 경우에 정방향 지점 라인 갯수

                    if (listStrStart.Count % 2 == 0)
                    {
                        tBase = pr.Y + (pr.Height - listText[0].m_LineSpace) / 2 - listText[0].m_FontHeight;
                    }
                    else
                    {
                        // Odd count: the middle line, index frontLineCnt-1, is centred. With three
                        // lines in the box above, tBase is 45 and the lines start at 33, 45 and
                        // 57.
                        tBase = pr.Y + (pr.Height - listText[0].m_FontHeight) / 2;
                    }

                    float drawY = tBase;

                    //중앙으로부터 앞라인그리기
                    for (int i = frontLineCnt-1; i >= 0; --i)
                    {
                        s = listText[0].m_Text.Substring(listStrStart[i], listStrLen[i]);
                        rf = new RectangleF(pr.X, drawY, pr.Width, listText[0].m_FontHeight);

                        // Drawing upward stops at the first line that ends above the box.
                        if (rf.Bottom < pr.Top) break;
                        e.Graphics.DrawString(s, ft, brsh, rf, listText[0].m_DisplayFormat);
                        drawY -= (listText[0].m_LineSpace + listText[0].m_FontHeight);//다음줄로 올라가는 그림면의 개념- y좌표감소
                    }

                    //중앙으로부터 뒷라인그리기
                    drawY = tBase + listText[0].m_LineSpace + listText[0].m_FontHeight;
                    for (int i = frontLineCnt; i < listStrStart.Count; ++i)//앞줄 라인수로부터.
                    {
                        s = listText[0].m_Text.Substring(listStrStart[i], listStrLen[i]);
                        rf = new RectangleF(pr.X, drawY, pr.Width, listText[0].m_FontHeight);


                        // Drawing downward stops at the first line that starts below the box.
                        if (rf.Top > pr.Bottom) break;
                        e.Graphics.DrawString(s, ft, brsh, rf, listText[0].m_DisplayFormat);
                        drawY += (listText[0].m_LineSpace + listText[0].m_FontHeight);//다음줄로 내려가는 그림면의 개념 - y좌표증가
                    }
                }
            }
            else            // 한줄만 출력.
            {
                // Fit mode shrinks the font in steps of 0.5 until the text fits the box width,
                // never going below 0.5. Example: size 10 measuring 130 in a 100-wide box tries
                // 9.5, 9.0 and so on. Only the local font changes; m_FontSize keeps its value.
                if (listText[0].m_bFitCellWidth)
                {// 한줄일 때 Font 의 크기를 Cell 의 Width 에 맞추어 출력
                    float FS = listText[0].m_FontSize;
                    SizeF siz = new SizeF(pr.Width, pr.Height);
                    float fWidth = e.Graphics.MeasureString("Test", ft, siz, listText[0].m_DisplayFormat).Width;
                    // Widened as in the wrapping code so the measured width is not capped at
                    // pr.Width.
                    siz = new SizeF(pr.Width + fWidth, pr.Height);

                    SizeF s = e.Graphics.MeasureString(listText[0].m_Text, ft, siz, listText[0].m_DisplayFormat);

                    while (s.Width > pr.Width && FS > (float)0.5)
                    {
                        FS = FS - (float)0.5;
                        ft = new Font(listText[0].m_FontName, FS, listText[0].m_FontStyle, GraphicsUnit.World);
                        s = e.Graphics.MeasureString(listText[0].m_Text, ft, siz, listText[0].m_DisplayFormat);
                    }
                }
                
                // One DrawString call into the whole box; wrapping or clipping of the single run
                // is left to m_DisplayFormat.
                e.Graphics.DrawString(listText[0].m_Text, ft, brsh, pr, listText[0].m_DisplayFormat);
            }
        }


        // 같은 라인 뒤에 출력한다.
        private void PrintMultipleTextCell(System.Drawing.Printing.PrintPageEventArgs e, bool bDrawBoundRect)
        {
            // Builds one font and brush per run, then one box per run, then draws each run into
            // its box with the same wrapping, alignment and fit rules as PrintSingleTextCell.
            List<Font> lstFt = new List<Font>();
            List<Brush> lstBrsh = new List<Brush>();
            List<RectangleF> lstPr;

            // 하나의 리스트에 여러개의 텍스트가 있을 때 다음 텍스트의 시작점을 설정함.
            for (int i = 0; i < listText.Count; ++i)
            {
                lstFt.Add(new Font(listText[i].m_FontName, listText[i].m_FontSize, listText[i].m_FontStyle, GraphicsUnit.World));
                lstBrsh.Add(new SolidBrush((e.PageSettings.Color) ? listText[i].m_Color : BasicDrawingTable.ColorToGray(listText[i].m_Color)));
            }

            lstPr = new List<RectangleF>();

            // Run 0's LineAlignment decides whether the first box is one font height or the full
            // content height.
            if (listText[0].m_DisplayFormat.LineAlignment == StringAlignment.Far)
            {
                lstPr.Add(new RectangleF(m_Rect.X + m_LeftMargin, m_Rect.Y + m_TopMargin, m_Rect.Width - m_LeftMargin - m_RightMargin, listText[0].m_FontHeight));
            }
            else
            {
                lstPr.Add(new RectangleF(m_Rect.X + m_LeftMargin, m_Rect.Y + m_TopMargin, m_Rect.Width - m_LeftMargin - m_RightMargin, m_Rect.Height - m_TopMargin - m_BottomMargin));
            }

            for (int i = 1; i < listText.Count; ++i)
            {
                if (listText[i].m_bNewLine)
                {
                    // New line: the box starts below the previous box by the previous run's
                    // FontHeight plus LineSpace. It keeps the previous box's X and width, so it
                    // lines up under that box rather than at the left margin, and it is one font
                    // height tall.
                    lstPr.Add(new RectangleF(lstPr[i - 1].X, lstPr[i - 1].Y + listText[i - 1].m_FontHeight + listText[i - 1].m_LineSpace, lstPr[i - 1].Width, listText[i].m_FontHeight));
                }
                else
                {
                    SizeF size = new SizeF();
                    // Same line: the previous run's text is measured within the previous box, and
                    // the new box begins where that text ends. Example: previous box X 10, width
                    // 200, text 60 wide gives X 70, width 140.
                    size = e.Graphics.MeasureString(listText[i - 1].m_Text, lstFt[i - 1], new SizeF(lstPr[i - 1].Width, lstPr[i - 1].Height), listText[i - 1].m_DisplayFormat);

                    if (listText[i].m_DisplayFormat.LineAlignment == StringAlignment.Far)
                    {
                        // Far runs get a box one font height tall, aligned with the previous box's
                        // top.
                        lstPr.Add(new RectangleF(lstPr[i - 1].X + size.Width, lstPr[i - 1].Y, lstPr[i - 1].Width - size.Width, listText[i].m_FontHeight));
                    }
                    else
                    {
                        // Other runs take the full content height, measured from the previous
                        // box's Y.
                        lstPr.Add(new RectangleF(lstPr[i - 1].X + size.Width, lstPr[i - 1].Y, lstPr[i - 1].Width - size.Width, m_Rect.Height - m_TopMargin - m_BottomMargin));
                    }
                }
            }


            for (int n = 0; n < listText.Count; n++)
            {
                if (bDrawBoundRect)
                {
                    Rectangle r = new Rectangle((int)lstPr[n].X, (int)lstPr[n].Y, (int)lstPr[n].Width, (int)lstPr[n].Height);
                    e.Graphics.DrawRectangle(Pens.Black, r);
                }


                // ft may be swapped for a smaller font in fit mode; the list entry is left as is.
                Font ft = lstFt[n];
                if (listText[n].m_bMultipleLines)
                {
                    String s = null;
                    SizeF size = new SizeF();
                    List<int> listStrStart = new List<int>();
                    List<int> listStrLen = new List<int>();
                    // As in PrintSingleTextCell, carriage returns are stripped from the stored
                    // text.
                    listText[n].m_Text = listText[n].m_Text.Replace("\r", "");

                    int tCur = 0;
                    int strLen = 0;
                    int textLen = listText[n].m_Text.Length;
                    int tChar = 0;

                    float fWidth
                      = e.Graphics.MeasureString("Test", ft,
                       new SizeF(lstPr[n].Width, lstPr[n].Height),
                       listText[n].m_DisplayFormat).Width;

                    // 영역의 Width 를 확장하여 문자열을 잘라낸다.
                    SizeF siz = new SizeF(lstPr[n].Width + fWidth, lstPr[n].Height);

                    tCur = 0;

                    while (tChar < textLen)
                    {
                        listStrStart.Add(tCur);
                        strLen = 0;
                        size = new SizeF(0, 0);

                        while ((size.Width <= lstPr[n].Width) && tChar < textLen)
                        {
                            tChar++;
                            s = listText[n].m_Text.Substring(tCur, strLen = strLen + 1);
                            if (s[s.Length - 1] == '\n')
                            {
                                tCur = tCur + strLen;
                                break;
                            }
                            size = e.Graphics.MeasureString(s, ft, siz, listText[n].m_DisplayFormat);
                        }
                        // Same step-back as in PrintSingleTextCell: an overflowing last character
                        // starts the next line unless it was the line's only character.
                        if (size.Width > lstPr[n].Width && strLen > 1)
                        {
                            tChar = tChar - 1;
                            listStrLen.Add(strLen - 1);
                            tCur = tCur + strLen - 1;
                        }
                        else
                        {
                            listStrLen.Add(strLen);
                            if (size.Width > lstPr[n].Width)
                                tCur = tCur + strLen;
                        }
                    }

                    // Rectangle 에 치도록 문자열을 재배치 하고 출력
                    // (단 Height 영역을 넘어서면 안된다.)
                    RectangleF rf;
                    if (listText[n].m_DisplayFormat.LineAlignment == StringAlignment.Near)
                    {
                        for (int i = 0; i < listStrStart.Count; ++i)
                        {
                            s = listText[n].m_Text.Substring(listStrStart[i], listStrLen[i]);
                            rf = new RectangleF(lstPr[n].X, lstPr[n].Y + i * (listText[n].m_LineSpace + listText[n].m_FontHeight), lstPr[n].Width, listText[n].m_FontHeight);

                            // Unlike the single-run version, a line whose top lands exactly on the
                            // box bottom is also dropped.
                            if (rf.Top >= lstPr[n].Bottom) break;
                            e.Graphics.DrawString(s, ft, lstBrsh[n], rf, listText[n].m_DisplayFormat);
                        }
                    }
                    else if (listText[n].m_DisplayFormat.LineAlignment == StringAlignment.Far)
                    {
                        for (int i = listStrStart.Count - 1; i >= 0; --i)
                        {
                            s = listText[n].m_Text.Substring(listStrStart[i], listStrLen[i]);
                            // Lines stack up from the box bottom without the 2-unit lift used in
                            // PrintSingleTextCell.
                            rf = new RectangleF(lstPr[n].X, lstPr[n].Bottom - (listStrStart.Count - 1 - i) * (listText[n].m_LineSpace + listText[n].m_FontHeight) - listText[n].m_FontHeight, lstPr[n].Width, listText[n].m_FontHeight);

                            // A line ending exactly at the box top is also dropped here.
                            if (rf.Bottom <= lstPr[n].Top) break;
                            e.Graphics.DrawString(s, ft, lstBrsh[n], rf, listText[n].m_DisplayFormat);
                        }
                    }
                    else if (listText[n].m_DisplayFormat.LineAlignment == StringAlignment.Center)
                    {
                        float tBase = 0;
                       
                        int frontLineCnt = (listStrStart.Count + 1) / 2; //여러줄 출력모드에서 복수개줄인 경우에 정방향 지점 라인 갯수
                        if (listStrStart.Count % 2 == 0)
                        {
                            // Same centring as in PrintSingleTextCell, applied to this run's box.
                            tBase = lstPr[n].Y + (lstPr[n].Height - listText[n].m_LineSpace) / 2 - listText[n].m_FontHeight;
                        }
                        else
                        {
                            tBase = lstPr[n].Y + (lstPr[n].Height - listText[n].m_FontHeight) / 2;
                        }

                        float drawY = tBase;

                        //중앙으로부터 앞라인그리기

                        for (int i = frontLineCnt - 1; i >= 0; --i)
                        {
                            s = listText[n].m_Text.Substring(listStrStart[i], listStrLen[i]);
                            rf = new RectangleF(lstPr[n].X, drawY, lstPr[n].Width, listText[n].m_FontHeight);

                            if (rf.Bottom <= lstPr[n].Top) break;
                            e.Graphics.DrawString(s, ft, lstBrsh[n], rf, listText[n].m_DisplayFormat);
                            drawY -= (listText[n].m_LineSpace + listText[n].m_FontHeight);//다음줄로 올라가는 그림면의 개념- y좌표감소
                        }

                        //중앙으로부터 뒷라인그리기
                        drawY = tBase + listText[n].m_LineSpace + listText[n].m_FontHeight;
                        for (int i = frontLineCnt; i < listStrStart.Count; ++i)//앞줄 라인수로부터.
                        {
                            s = listText[n].m_Text.Substring(listStrStart[i], listStrLen[i]);
                            rf = new RectangleF(lstPr[n].X, drawY, lstPr[n].Width, listText[n].m_FontHeight);

                            if (rf.Top >= lstPr[n].Bottom) break;
                            e.Graphics.DrawString(s, ft, lstBrsh[n], rf, listText[n].m_DisplayFormat);
                            drawY += (listText[n].m_LineSpace + listText[n].m_FontHeight);//다음줄로 내려가는 그림면의 개념 - y좌표증가
                        }
                    }
                  
                }
                else
                {
                    // Same shrink-to-fit loop as the single-run case, limited to this run's box
                    // width.
                    if (listText[n].m_bFitCellWidth)
                    {
                        // 한줄일 때 Font 의 크기를 Cell 의 Width 에 맞추어 출력
                        float FS = listText[n].m_FontSize;
                        SizeF siz = new SizeF(lstPr[n].Width, lstPr[n].Height);
                        float fWidth = e.Graphics.MeasureString("Test", ft, siz, listText[n].m_DisplayFormat).Width;
                        siz = new SizeF(lstPr[n].Width + fWidth, lstPr[n].Height);

                        SizeF s = e.Graphics.MeasureString(listText[n].m_Text, ft, siz, listText[n].m_DisplayFormat);

                        while (s.Width > lstPr[n].Width && FS > (float)0.5)
                        {
                            FS = FS - (float)0.5;
                            ft = new Font(listText[n].m_FontName, FS, listText[n].m_FontStyle, GraphicsUnit.World);
                            s = e.Graphics.MeasureString(listText[n].m_Text, ft, siz, listText[n].m_DisplayFormat);
                        }
                    }

                    // Each run draws into its own box with its own brush; ft is the possibly
                    // shrunk font for this run only.
                    e.Graphics.DrawString(listText[n].m_Text, ft, lstBrsh[n], lstPr[n], listText[n].m_DisplayFormat);
                }
            }
        }
    }
}
