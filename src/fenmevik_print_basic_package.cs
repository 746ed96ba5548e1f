/*
 * Holds the building blocks a printed report is laid out from: text items with font, colour and
 * alignment settings, image items with alignment, and rectangular cells with margins and an
 * optional background fill. Text items and cells keep an "Org" copy of their sizes next to the
 * working copy, so values can be scaled again from the unscaled originals instead of compounding
 * earlier scaling. Cells draw onto the graphics surface of a PrintPageEventArgs and switch each
 * colour to gray through BasicDrawingTable.ColorToGray when the page settings say the page is not
 * printed in colour. Cell outlines are drawn as plain rectangles or as rounded ones built from arc
 * paths.
 */
using System;
using System.Drawing;

namespace fenmevik
{
    /// <summary>
    /// Describes one text item: the requested font size and line spacing go into the Org fields,
    /// and the working values are those times m_PaperSizeZoomRatio.
    /// </summary>
    internal class report_print_text
    {
        public string m_Text;
        public string m_FontName;
        public float m_FontSize;
        public float m_FontHeight;
        public float m_LineSpace;
        public FontStyle m_FontStyle;
        public Color m_Color;
        public StringFormat m_DisplayFormat;

        public bool m_bNewLine;
        public bool m_bMultipleLines;
        public bool m_bFitCellWidth;

        public float m_OrgFontSize;
        public float m_OrgLineSpace;

        /// <summary>
        /// Multiplier for the working font size and line space; with this initial 1.0 a new item's
        /// working values equal the requested ones.
        /// </summary>
        public float m_PaperSizeZoomRatio = 1.0f;

        public report_print_text(string text, string fontName, float fontSize, float fontLineSpace, FontStyle fontStyle,
            Color textColor, StringFormatFlags textFormatFlag, StringAlignment horizAlignment, StringAlignment vertAlignment, 
            bool bNewLine, bool bMultipleLines, bool bFitCellWidth)
        {
            this.m_Text = text;
            this.m_FontName = fontName;
            this.m_OrgFontSize = fontSize;
            this.m_OrgLineSpace = fontLineSpace;
            this.m_FontStyle = fontStyle;
            this.m_Color = textColor;

            // The flags passed in become the StringFormat's FormatFlags and both alignments are
            // set afterwards; each item creates its own StringFormat, so items share no format
            // state.
            this.m_DisplayFormat = new StringFormat(textFormatFlag);
            this.m_DisplayFormat.Alignment = horizAlignment;
            this.m_DisplayFormat.LineAlignment = vertAlignment;

            this.m_bNewLine = bNewLine;
            this.m_bMultipleLines = bMultipleLines;
            this.m_bFitCellWidth = bFitCellWidth;

            // With the ratio still at 1.0, a size of 10 and line space of 2 give working values of
            // 10 and 2; assigning m_PaperSizeZoomRatio later does not recompute these two fields.
            this.m_FontSize = this.m_OrgFontSize * this.m_PaperSizeZoomRatio;
            this.m_LineSpace = this.m_OrgLineSpace * this.m_PaperSizeZoomRatio;
        }
    }

    /// <summary>
    /// Describes one image item; its StringFormat holds only the horizontal and vertical alignment,
    /// and m_bStrecth is stored as given.
    /// </summary>
    internal class report_print_image
    {
        public Image m_Img;
        public bool m_bStrecth;
        public StringFormat m_DisplayFormat;

        public report_print_image(Image img, bool bStrecth, StringAlignment horizAlignment, StringAlignment vertAlignment)
        {
            this.m_Img = img;
            this.m_bStrecth = bStrecth;

            this.m_DisplayFormat = new StringFormat();
            this.m_DisplayFormat.Alignment = horizAlignment;
            this.m_DisplayFormat.LineAlignment = vertAlignment;
        }
    }

    /// <summary>
    /// Base rectangular cell of a report page: m_Rect and the four margins are the working geometry
    /// that Print draws from, while the Org fields keep the unscaled values that Rescale and
    /// PrintCellRect multiply.
    /// </summary>
    internal class report_cell
    {
        public RectangleF m_Rect;
        public float m_LeftMargin;
        public float m_TopMargin;
        public float m_RightMargin;
        public float m_BottomMargin;

        public bool m_bBkgrdColorMixing;
        public Color m_BkgrdColor;

        public RectangleF m_OrgRect;
        public float m_OrgLeftMargin;
        public float m_OrgTopMargin;
        public float m_OrgRightMargin;
        public float m_OrgBottomMargin;

        /// <summary>
        /// Both constructors set this to general and Type exposes it read-only; being protected, it
        /// can be changed only in this class or a derived one.
        /// </summary>
        protected report_cell_type type;
        public report_cell_type Type
        {
            get
            {
                return this.type;
            }
        }

        public report_cell(RectangleF rect, float leftMargin, float topMargin, float rightMargin, float bottomMargin,
            bool bBkgrdColorMixing, Color BkgrdColor)
        {
            // The chained assignment stores the same RectangleF value in both fields; RectangleF
            // is a struct, so later changes to m_Rect leave m_OrgRect as it was.
            this.m_OrgRect = this.m_Rect = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            this.m_OrgLeftMargin = this.m_LeftMargin = leftMargin;
            this.m_OrgTopMargin = this.m_TopMargin = topMargin;
            this.m_OrgRightMargin = this.m_RightMargin = rightMargin;
            this.m_OrgBottomMargin = this.m_BottomMargin = bottomMargin;

            this.m_bBkgrdColorMixing = bBkgrdColorMixing;
            this.m_BkgrdColor = BkgrdColor;

            type = report_cell_type.general;
        }

        /// <summary>
        /// Keeps the given geometry as the original and stores scaled working values, x-ratio for
        /// horizontal and y-ratio for vertical measures: rect (10, 20, 100, 50) with xRatio 2 and
        /// yRatio 0.5 gives m_Rect (20, 10, 200, 25).
        /// </summary>
        public report_cell(RectangleF rect, float leftMargin, float topMargin, float rightMargin, float bottomMargin, float xRatio, float yRatio,
            bool bBkgrdColorMixing, Color BkgrdColor)
        {
            this.m_OrgRect = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            this.m_OrgLeftMargin = leftMargin;
            this.m_OrgTopMargin = topMargin;
            this.m_OrgRightMargin = rightMargin;
            this.m_OrgBottomMargin = bottomMargin;

            this.m_Rect = new RectangleF(rect.X * xRatio, rect.Y * yRatio, rect.Width * xRatio, rect.Height * yRatio);
            this.m_LeftMargin = leftMargin * xRatio;
            this.m_TopMargin = topMargin * yRatio;
            this.m_RightMargin = rightMargin * xRatio;
            this.m_BottomMargin = bottomMargin * yRatio;

            this.m_bBkgrdColorMixing = bBkgrdColorMixing;
            this.m_BkgrdColor = BkgrdColor;

            type = report_cell_type.general;
        }

        /// <summary>
        /// Builds a stadium shape: two half-circles whose diameter is the shorter side, joined by
        /// the straight lines the path adds between arcs and by CloseFigure. For a 100 by 40
        /// rectangle, the left arc sits in the 40 by 40 square at the left edge and sweeps from 90
        /// to 270 degrees. The right arc sits in the square at X = Right - 40 and sweeps from 270
        /// round to 90.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath GetCapsule(System.Drawing.RectangleF baseRect)
        {
            float diameter;
            System.Drawing.RectangleF arc;
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            try
            {
                if (baseRect.Width > baseRect.Height)
                {
                    // 横長の場合は左半円、長方形、右半円
                    diameter = baseRect.Height;
                    System.Drawing.SizeF sizeF = new System.Drawing.SizeF(diameter, diameter);
                    arc = new System.Drawing.RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 90, 180);
                    arc.X = baseRect.Right - diameter;
                    path.AddArc(arc, 270, 180);
                }
                else if (baseRect.Width < baseRect.Height)
                {
                    // 縦長の場合は上半円、長方形、下半円
                    diameter = baseRect.Width;
                    System.Drawing.SizeF sizeF = new System.Drawing.SizeF(diameter, diameter);
                    arc = new System.Drawing.RectangleF(baseRect.Location, sizeF);
                    path.AddArc(arc, 180, 180);
                    arc.Y = baseRect.Bottom - diameter;
                    path.AddArc(arc, 0, 180);
                }
                else
                {
                    // 正方形の場合は円
                    path.AddEllipse(baseRect);
                }
            }
            catch (Exception)
            {
                // If building the arcs throws, an ellipse filling the rectangle is added instead,
                // and the finally block still closes the figure.
                path.AddEllipse(baseRect);
            }
            finally
            {
                // パスを閉じる
                path.CloseFigure();
            }

            return path;
        }

        /// <summary>
        /// Picks one of three outlines by radius: a plain rectangle for a zero or negative radius,
        /// a capsule once the radius reaches half the shorter side, and otherwise a rectangle with
        /// four quarter-circle corners.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath GetRoundedRect(System.Drawing.RectangleF baseRect, float radius)
        {
            // 角が全て丸い長方形を取得
            if (radius <= 0.0F)
            {
                System.Drawing.Drawing2D.GraphicsPath mPath = new System.Drawing.Drawing2D.GraphicsPath();
                mPath.AddRectangle(baseRect);
                mPath.CloseFigure();
                return mPath;
            }

            // 半径がもっとも小さい辺の半分より大きい場合はカプセル型
            if (radius >= (Math.Min(baseRect.Width, baseRect.Height)) / 2.0)
            {
                // For a 100 by 40 rectangle any radius of 20 or more ends here, since corner arcs
                // with a diameter of 40 or more would span the whole height.
                return GetCapsule(baseRect);
            }

            // 四隅の丸部分の直径
            float diameter = radius * 2.0F;
            System.Drawing.SizeF sizeF = new System.Drawing.SizeF(diameter, diameter);
            // The arc box starts at the top-left corner and is moved clockwise round the
            // rectangle; each AddArc sweeps 90 degrees, and the path joins consecutive arcs with
            // straight lines, so the edges need no separate segments.
            System.Drawing.RectangleF arc = new System.Drawing.RectangleF(baseRect.Location, sizeF);

            // 四隅を円弧で描き閉じた領域にする
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            // 左上
            path.AddArc(arc, 180, 90);
            //右上
            arc.X = baseRect.Right - diameter;
            path.AddArc(arc, 270, 90);
            // 右下
            arc.Y = baseRect.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            // 左下
            arc.X = baseRect.Left;
            path.AddArc(arc, 90, 90);
            // 閉じる
            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Recomputes the working geometry from the Org values, so repeated calls with the same
        /// ratio give the same result: an original width of 100 with szRatio.Width 1.5 gives 150 on
        /// every call, not 150 and then 225.
        /// </summary>
        protected virtual void Rescale(SizeF szRatio)
        {
            this.m_Rect = new RectangleF(this.m_OrgRect.X * szRatio.Width, this.m_OrgRect.Y * szRatio.Height, this.m_OrgRect.Width * szRatio.Width, this.m_OrgRect.Height * szRatio.Height);
            this.m_LeftMargin = this.m_OrgLeftMargin * szRatio.Width;
            this.m_TopMargin = this.m_OrgTopMargin * szRatio.Height;
            this.m_RightMargin = this.m_OrgRightMargin * szRatio.Width;
            this.m_BottomMargin = this.m_OrgBottomMargin * szRatio.Height;
        }

        //PrintRect
        public virtual void PrintCellRect(System.Drawing.Printing.PrintPageEventArgs e, float paperSizeZoomRatio, Color color, float lineWidth,
            bool bRoundedConer, float radius)
        {
            // Ignores m_Rect and scales the original rectangle uniformly by paperSizeZoomRatio,
            // with the radius and line width scaled by the same factor, so the outline follows the
            // paper zoom rather than any earlier Rescale.
            RectangleF cellRect = new RectangleF(this.m_OrgRect.X * paperSizeZoomRatio, this.m_OrgRect.Y * paperSizeZoomRatio, this.m_OrgRect.Width * paperSizeZoomRatio, this.m_OrgRect.Height * paperSizeZoomRatio);
            if (bRoundedConer)
            {
                System.Drawing.Drawing2D.GraphicsPath path = GetRoundedRect(cellRect, radius * paperSizeZoomRatio);
                // The colour is kept when the page prints in colour and is otherwise converted
                // through BasicDrawingTable.ColorToGray; the rounded branch keeps full float
                // precision.
                e.Graphics.DrawPath(new Pen(new SolidBrush(e.PageSettings.Color ? color : BasicDrawingTable.ColorToGray(color)), lineWidth * paperSizeZoomRatio), path);
            }
            else
            {
                // Casting to int truncates each coordinate, so an X of 12.9 draws at 12.
                Rectangle displayRect = new Rectangle((int)(cellRect.X), (int)(cellRect.Y), (int)(cellRect.Width), (int)(cellRect.Height));
                e.Graphics.DrawRectangle(new Pen(new SolidBrush(e.PageSettings.Color ? color : BasicDrawingTable.ColorToGray(color)), lineWidth * paperSizeZoomRatio), displayRect);
            }
        }

        /// <summary>
        /// The background fill comes first and the black outline second, so the outline stays
        /// visible on top of the fill; both use m_Rect truncated to whole units, and the fill is
        /// drawn only when m_bBkgrdColorMixing is set.
        /// </summary>
        public virtual void Print(System.Drawing.Printing.PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
        {
            //BkgrdColor
            if (this.m_bBkgrdColorMixing)
            {
                Rectangle displayRect = new Rectangle((int)(this.m_Rect.X), (int)(this.m_Rect.Y), (int)(this.m_Rect.Width), (int)(this.m_Rect.Height));
                e.Graphics.FillRectangle(new SolidBrush(e.PageSettings.Color ? this.m_BkgrdColor : BasicDrawingTable.ColorToGray(this.m_BkgrdColor)), displayRect);
            }

            //PrintRect
            if (bDrawCellRect)
            {
                Rectangle displayRect = new Rectangle((int)(this.m_Rect.X), (int)(this.m_Rect.Y), (int)(this.m_Rect.Width), (int)(this.m_Rect.Height));
                e.Graphics.DrawRectangle(Pens.Black, displayRect);
            }
        }
    }
}
