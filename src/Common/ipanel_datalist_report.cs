/*
 * Four-column list of creation time, mileage and request text behind a checkbox column, built on
 * the shared grid base with custom-painted headers. Clicking a cell outside the checkbox column
 * raises ListSelected with the row index, and index_selected reports the first selected row. Rows
 * are added with Add_Report and removed with Clear.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    /// <summary>
    /// 取説データ用のItemList
    /// </summary>
    class ipanel_datalist_report : ipanel_datalist
    {
        /// <summary>
        /// チェック変更時イベントハンドラー
        /// </summary>
        /// <param name="number">Itemの配列番号</param>
        /// <param name="state">Itemの選択状態</param>
        public delegate void ListCheckedHandler(int number, bool state);

        public delegate void ListSelectedHandler(object sender, int number);

        /// <summary>
        /// チェック変更時イベント
        /// </summary>
        public event ListCheckedHandler ListChecked;

        public event ListSelectedHandler ListSelected;

        /// <summary>
        /// 現在何行目が選択されている？
        /// 選択されていなければ-1を返します
        /// </summary>
        public int index_selected
        {
            get
            {
                // Returns -1 when there are no rows or no row is selected. With MultiSelect off,
                // the first entry of SelectedRows is taken as the selection.
                if (Rows == null || Rows.Count == 0 || SelectedRows.Count == 0)
                    return -1;
                return SelectedRows[0].Index;
            }
        }


        /// <summary>
        /// Header titles and the control font are 10 times SCALING_FACTOR, smaller than the headers
        /// of the engine list.
        /// </summary>
        Font FONT_HEADER_TITLE = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);
        Font FONT_LABEL_SMALL = new Font(Properties.Resources.DefaultFont, 8 * Program.SCALING_FACTOR, FontStyle.Bold);
        Font FONT_LABEL = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);

        public ipanel_datalist_report()
        {
            Font = FONT_LABEL;
            GridColor = Color.FromArgb(191, 213, 226);
            MultiSelect = false;
            // Widths 40, 150, 100 and 707 are passed through Program.GetDpiWidth; 707 is also the
            // base width used when the scroll bar appears or disappears.
            List<ipanel_datalist_column_header> listHeader = new List<ipanel_datalist_column_header>();
            listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.check_type, "✓", Program.GetDpiWidth(40)));
            listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "作成日時", Program.GetDpiWidth(150)));
            listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "走行距離", Program.GetDpiWidth(100)));
            listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "ご用命事項", Program.GetDpiWidth(707)));
            this.listHeader = listHeader;
            reloadHeader();

            VerticalScrollBar.VisibleChanged += VerticalScrollBar_VisibleChanged;
            CellPainting += ipanel_datalist_report_CellPainting;
            CellClick += ipanel_datalist_report_CellClick;
        }

        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            ScrollBar vb = (ScrollBar)sender;
            if (Columns.Count >= 2)
            {
                if (vb.Visible)
                {
                    // The request column gives up the scroll bar's width so the columns keep the
                    // same total width, e.g. a 17-pixel bar leaves GetDpiWidth(707) - 17.
                    Columns[3].Width = Program.GetDpiWidth(707) - vb.Width;
                }
                else
                {
                    Columns[3].Width = Program.GetDpiWidth(707);
                }
            }
        }

        private void ipanel_datalist_report_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
            {
                // Clicks on the checkbox column and on the header row raise nothing here.
                if (e.ColumnIndex > 0)
                {
                    if (ListSelected != null)
                        ListSelected.Invoke(this, e.RowIndex);
                }
            }
        }


        private void ipanel_datalist_report_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Every header cell, the checkbox column's included, is painted as centred text in
            // FONT_HEADER_TITLE over a filled background. Body cells keep the default painting.
            if (e.RowIndex == -1)
            {
                SolidBrush backBrush = new SolidBrush(ColumnHeadersDefaultCellStyle.BackColor);
                e.Graphics.FillRectangle(backBrush, e.CellBounds);
                ControlPaint.DrawBorder(e.Graphics, e.CellBounds,
                        GridColor, 0, ButtonBorderStyle.Solid, //left
                        GridColor, 1, ButtonBorderStyle.Solid, //top
                        GridColor, 1, ButtonBorderStyle.Solid, //right
                        GridColor, 1, ButtonBorderStyle.Solid);//bottom

                TextRenderer.DrawText(e.Graphics, Columns[e.ColumnIndex].HeaderText, FONT_HEADER_TITLE, e.CellBounds, this.ColumnHeadersDefaultCellStyle.ForeColor, Color.Transparent,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                e.Handled = true;
            }
            else
                e.Handled = false;
        }

        /// <summary>
        /// リストコントロールのItemを消す
        /// </summary>
        public void Clear()
        {
            // Removes the rows only; no event is raised.
            Rows.Clear();
        }

        /// <summary>
        /// ItemにItemを追加
        /// </summary>
        /// <param name="finish">1列目のチェック</param>
        /// <param name="date">2列目</param>
        /// <param name="running">3列目</param>
        /// <param name="order">4列列目</param>
        /// <returns>行数を返します</returns>
        public int Add_Report(bool finish, string date, string running, string order)
        {
            // Values fill the columns in order. Each call resets every column's style with a new
            // regular font of 11 times SCALING_FACTOR and returns the row count, not the new row's
            // index.
            Rows.Add(finish, date, running, order);
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].DefaultCellStyle.Font = new Font(Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
                Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns[i].Resizable = DataGridViewTriState.False;

            }

            if (SelectedRows.Count > 0)
            {
                CurrentCell.Selected = false;
            }

            return Rows.Count;
        }

    }
}
