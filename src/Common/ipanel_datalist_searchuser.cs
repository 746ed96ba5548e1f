/*
 * Lists search hits in a four-column grid of vehicle number, chassis number, customer name and
 * phone number, built on the ipanel_datalist base. Callers empty it with Clear and append rows
 * with Add_String, which keeps each row's values in listData as well as in the grid. Header cells
 * are painted by hand in a bold centred font, while body cells keep the grid's default painting.
 * The third column's width follows the vertical scroll bar, so the columns keep filling the same
 * total width whether or not the bar shows.
 */
using fenmevik.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    class ipanel_datalist_searchuser : ipanel_datalist
    {
        List<object[]> listData = new List<object[]>();
        /// <summary>
        /// Bold 12-point header font scaled by Program.SCALING_FACTOR; only the header painting
        /// below uses it.
        /// </summary>
        private Font FONT_HEADER = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
        public ipanel_datalist_searchuser()
        {
            // Position and size are given at 100% scale and converted with the DPI helpers, so the
            // 430 by 400 panel grows on high-DPI screens.
            this.Location = Program.GetDpiPoint(new Point(100, 100));
            this.Size = Program.GetDpiSize(new Size(430, 400));
            this.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

            GridColor = Color.FromArgb(191, 213, 226);

            this.AutoSize = false;

            // Base widths 200, 180, 217 and 121 are DPI-scaled; 217 is also the full width that
            // the scroll-bar handler and Clear give back to column 2.
            listHeader = new List<ipanel_datalist_column_header>()
            {
                new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "車両番号", Program.GetDpiWidth(200)),
                new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "車台番号", Program.GetDpiWidth(180)),
                new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "顧客名", Program.GetDpiWidth(217)),
                new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "電話番号", Program.GetDpiWidth(121)),
            };

            reloadHeader();

            VerticalScrollBar.VisibleChanged += new EventHandler(VerticalScrollBar_VisibleChanged);
            this.CellClick += new DataGridViewCellEventHandler(ipanel_datalist_searchuser_CellClick);
            this.CellPainting += new DataGridViewCellPaintingEventHandler(ipanel_datalist_searchuser_CellPainting);
        }

        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            ScrollBar sc = (ScrollBar)sender;
            if (this.Columns.Count >= 2)
            {
                if (sc.Visible)
                {
                    // While the bar shows, column 2 gives up exactly the bar's width, e.g. 217 -
                    // 17 = 200 at 100% scale with a 17-pixel bar, so the row keeps its total
                    // width.
                    this.Columns[2].Width = Program.GetDpiWidth(217) - sc.Width;
                }
                else
                {
                    this.Columns[2].Width = Program.GetDpiWidth(217);
                }
            }
        }

        private void ipanel_datalist_searchuser_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // RowIndex -1 is the header row; only it is drawn by hand and marked Handled so the
            // grid skips its own drawing.
            if (e.RowIndex == -1)
            {
                SolidBrush bg_brush = new SolidBrush(ColumnHeadersDefaultCellStyle.BackColor);
                e.Graphics.FillRectangle(bg_brush, e.CellBounds);
                // The left border is 0 wide and the other sides 1, so neighbouring header cells
                // share a single dividing line.
                ControlPaint.DrawBorder(e.Graphics, e.CellBounds, GridColor, 0, ButtonBorderStyle.Solid,
                                                                                GridColor, 1, ButtonBorderStyle.Solid,
                                                                                GridColor, 1, ButtonBorderStyle.Solid,
                                                                                GridColor, 1, ButtonBorderStyle.Solid);
                TextRenderer.DrawText(e.Graphics, Columns[e.ColumnIndex].HeaderText, FONT_HEADER, e.CellBounds, ColumnHeadersDefaultCellStyle.ForeColor, Color.Transparent, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                e.Handled = true;
            }
            else
                e.Handled = false;
        }
        private void ipanel_datalist_searchuser_SelectionChanged(object sender, EventArgs e)
        {
            int selectcount = this.SelectedRows.Count;
        }
        private void ipanel_datalist_searchuser_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int i = e.RowIndex;
        }

        public void Clear()
        {
            this.Rows.Clear();
            // With the rows gone, column 2 returns to the width it has when no vertical scroll bar
            // shows.
            this.Columns[2].Width = Program.GetDpiWidth(217);
        }

        public void Add_String(string number, string shatai, string name, string tel)
        {
            listData.Add(new object[] { number, shatai, name, tel });
            // The grid row is built from the same array just stored in listData.
            int index = Rows.Add(listData[listData.Count - 1]);
            // Font, sort mode and resizing are reapplied to every column on each add, leaving all
            // columns regular 11-point, unsortable and fixed width.
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].DefaultCellStyle.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
                Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns[i].Resizable = DataGridViewTriState.False;
            }

            // Drops the highlight the grid puts on the current cell, so added rows show
            // unselected.
            if (this.SelectedRows.Count > 0)
                this.CurrentCell.Selected = false;
        }
    }
}
