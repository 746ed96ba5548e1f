/*
 * Shows vehicle report rows in a grid whose first column holds a checkbox, followed by creation
 * time, mileage and request text. Row checkboxes and a checkbox drawn in the column-0 header are
 * kept in step: SetCheck and SetUnCheck write a row's cell, raise ListChecked and update
 * checkedAll, which the header painter reads, while a header click runs SetCheckAll or
 * SetUncheckAll and raises the all-rows events. Clicking any other body cell raises ListSelected
 * with the row index. Callers fill the grid with Add_Report after Clear, and read results through
 * GetCheckedIndex, StringListSelected or index_selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using fenmevik.Properties;

namespace fenmevik.Common
{
    class ipanel_datalist_vehicle_report : ipanel_datalist
    {
        public delegate void VehicleReportRequireListHandler(int number);
        public event VehicleReportRequireListHandler RequireList;

        /// <summary>
        /// Raised with the row index and its new state by each SetCheck or SetUnCheck call,
        /// including the ones made while checking or unchecking the whole list.
        /// </summary>
        public delegate void VehicleReportListCheckedHandler(int number, bool state);
        public event VehicleReportListCheckedHandler ListChecked;

        public delegate void VehicleReportListCheckedALLHandler(object sender);
        public event VehicleReportListCheckedALLHandler ListCheckedALL;

        public delegate void VehicleReportListUnCheckedALLHandler(object sender);
        public event VehicleReportListUnCheckedALLHandler ListUnCheckedALL;

        /// <summary>
        /// Raised from CellClick with the row index when a body cell outside the checkbox column is
        /// clicked.
        /// </summary>
        public delegate void VehicleReportListSelectedHandler(object sender, int number);
        public event VehicleReportListSelectedHandler ListSelected;

        /// <summary>
        /// Set true by SetCheck once the checked count equals the row count, and false by any
        /// SetUnCheck or by Clear; the header painter draws from it and a header click chooses
        /// check-all or uncheck-all from it.
        /// </summary>
        public bool checkedAll = false;

        /// <summary>
        /// When true, SetUnCheck also calls SetCheckAllStatus(false), which repeats the reset and
        /// repaints the header cell.
        /// </summary>
        public bool DoNotClearWhenUnchecked = false;

        public int index_selected
        {
            get
            {
                // Gives -1 when the grid is empty or nothing is selected.
                if (Rows == null || Rows.Count == 0 || this.SelectedRows.Count == 0) return -1;
                // Kiếm dòng tay vào list để gán vào gridview, chỉ 1 dòng được chọn nên cuối cùng lấy [0] là đủ

                return this.SelectedRows[0].Index;
            }
        }

        private Font FONT_HEADER_TITLE = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
        private Font FONT_LABEL_SMALL = new Font(Resources.DefaultFont, 8 * Program.SCALING_FACTOR, FontStyle.Bold);
        /// <summary>
        /// The grid's own font; header titles use FONT_HEADER_TITLE instead.
        /// </summary>
        private Font FONT_LABEL = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold);

        public ipanel_datalist_vehicle_report()
        {
            this.Font = FONT_LABEL;

            GridColor = Color.FromArgb(191, 213, 226);

            listHeader = new List<ipanel_datalist_column_header>()
            {
                new ipanel_datalist_column_header(ipanel_datalist_column_type.check_type, "checkbox", Program.GetDpiWidth(40)),
                new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "作成日時", Program.GetDpiWidth(150)),
                new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "走行距離", Program.GetDpiWidth(100)),
                new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "ご用命事項", Program.GetDpiWidth(712)),
            };

            reloadHeader();

            this.CellPainting += new DataGridViewCellPaintingEventHandler(ipanel_datalist_vehicle_report_CellPainting);
            this.CellClick += new DataGridViewCellEventHandler(ipanel_datalist_vehicle_report_CellClick);
            this.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(ipanel_datalist_vehicle_report_ColumnHeaderMouseClick);

            // Rows get a fixed 37-pixel height before scaling, used as both minimum and default.
            RowTemplate.MinimumHeight = Program.GetDpiHeight(37);
            RowTemplate.Height = Program.GetDpiHeight(37);

            VerticalScrollBar.VisibleChanged += new EventHandler(VerticalScrollBar_VisibleChanged);
        }

        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            ScrollBar sc = (ScrollBar)sender;
            if (this.Columns.Count >= 2)
            {
                if (sc.Visible)
                {
                    // Column 3 shrinks by the scroll bar's width while it shows, e.g. 712 - 17 =
                    // 695 at 100% scale, and gets its full width back when the bar hides.
                    this.Columns[3].Width = Program.GetDpiWidth(712) - sc.Width;
                }
                else
                {
                    this.Columns[3].Width = Program.GetDpiWidth(712);
                }
            }
        }

        /// <summary>
        /// A click on the header of column 0 toggles all rows. It is taken from
        /// ColumnHeaderMouseClick, which both .NET and Mono raise: Mono raises no CellClick for the
        /// header row.
        /// </summary>
        private void ipanel_datalist_vehicle_report_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 0)
            {
                if (this.checkedAll)
                {
                    SetUncheckAll();
                }
                else
                {
                    SetCheckAll();
                }

                // Cell (0, -1) is the column-0 header; repainting it redraws the header checkbox
                // from the updated checkedAll.
                this.InvalidateCell(0, -1);
            }
        }

        /// <summary>
        /// A click on a row's checkbox flips only that row. Any other body cell raises ListSelected
        /// with the row index. Header clicks are left to ColumnHeaderMouseClick.
        /// </summary>
        private void ipanel_datalist_vehicle_report_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
            {
                if (e.ColumnIndex == 0)
                {
                    DataGridViewCell cell = this[0, e.RowIndex];
                    DataGridViewCheckBoxCell ckCell = cell as DataGridViewCheckBoxCell;
                    // Switches the cell between its TrueValue and FalseValue, compared by value (a
                    // reference compare of the boxed bools never matches). The result is then read
                    // back as a bool to pick the check or uncheck path.
                    ckCell.Value = object.Equals(ckCell.Value, ckCell.TrueValue) ? ckCell.FalseValue : ckCell.TrueValue;
                    bool state = bool.Parse(ckCell.Value.ToString());

                    bool p_checkallstate = this.checkedAll;
                    if (state)
                    {
                        // SetCheck writes the same value again, raises ListChecked, and turns
                        // checkedAll on when this was the last unchecked row.
                        SetCheck(e.RowIndex);
                    }
                    else
                    {
                        // Unchecking any row turns checkedAll off, so the header box clears.
                        SetUnCheck(e.RowIndex);
                    }
                }
                else
                {
                    if (ListSelected != null)
                        ListSelected(this, e.RowIndex);
                }
            }
        }
        private void ckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ckbox = (CheckBox)sender;
            if (ckbox.Checked)
            {
                if (ListCheckedALL != null)
                    ListCheckedALL(this);
            }
            else
            {
                if (ListUnCheckedALL != null)
                    ListUnCheckedALL(this);
            }
        }
        private void ipanel_datalist_vehicle_report_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1)
            {
                SolidBrush bg_brush = new SolidBrush(ColumnHeadersDefaultCellStyle.BackColor);
                e.Graphics.FillRectangle(bg_brush, e.CellBounds);
                ControlPaint.DrawBorder(e.Graphics, e.CellBounds, GridColor, 0, ButtonBorderStyle.Solid,
                                                                                GridColor, 1, ButtonBorderStyle.Solid,
                                                                                GridColor, 1, ButtonBorderStyle.Solid,
                                                                                GridColor, 1, ButtonBorderStyle.Solid);
                if (e.ColumnIndex == 0)
                {
                    if (this.checkedAll)
                    {
                        // The header box sits 13 scaled pixels in from the cell's top-left corner
                        // and shows checkedAll, not the row cells themselves.
                        CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.CellBounds.Location.X + Program.GetDpiWidth(13), e.CellBounds.Location.Y + Program.GetDpiHeight(13)), CheckBoxState.CheckedNormal);
                    }
                    else
                    {
                        CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.CellBounds.Location.X + Program.GetDpiWidth(13), e.CellBounds.Location.Y + Program.GetDpiHeight(13)), CheckBoxState.UncheckedNormal);
                    }
                }
                else
                {
                    TextRenderer.DrawText(
                                        e.Graphics,
                                        Columns[e.ColumnIndex].HeaderText,
                                        FONT_HEADER_TITLE,
                                        e.CellBounds,
                                        ColumnHeadersDefaultCellStyle.ForeColor,
                                        Color.Transparent,
                                        TextFormatFlags.HorizontalCenter |
                                        TextFormatFlags.VerticalCenter);
                }
                // Handled stops the grid from painting over the header; body cells, row checkboxes
                // included, fall back to default painting.
                e.Handled = true;
            }
            else
                e.Handled = false;

        }

        public string StringListSelected
        {
            get
            {
                // Joins checked row indices with commas in row order, e.g. rows 0 and 2 checked
                // give "0,2"; with none checked the result is empty.
                string final = "";
                int count = 0;
                List<int> lst = GetCheckedIndex();
                foreach (var item in lst)
                {
                    if (count > 0)
                    {
                        final += ",";
                    }
                    final += item.ToString();
                    count++;
                }

                return final;
            }
        }
        public int FindIndexWithName(string name)
        {
            int result = -1;
            foreach (DataGridViewRow dr in Rows)
            {
                // Compares column 1's text exactly and returns the first matching row, or -1 when
                // no row matches.
                if (dr.Cells[1].Value.ToString().Equals(name))
                {
                    return Rows.IndexOf(dr);
                }
            }
            return result;
        }
        public List<int> GetCheckedIndex()
        {
            List<int> lst = new List<int>();
            foreach (DataGridViewRow dr in Rows)
            {
                DataGridViewCell c1 = dr.Cells[0];
                // The cell value is read through its text with bool.Parse, so it must hold a
                // bool-like value such as True or False.
                bool isChecked = bool.Parse(c1.Value.ToString());
                if (isChecked)
                {
                    lst.Add(Rows.IndexOf(dr));
                }
            }

            return lst;
        }
        public void SetCheckAllStatus(bool chkALL)
        {
            checkedAll = chkALL;

            this.InvalidateCell(0, -1);
        }
        public void SetCheckAll()
        {
            // On an empty grid this returns before raising ListCheckedALL and leaves checkedAll as
            // it was.
            if (Rows == null || Rows.Count == 0) return;
            foreach (DataGridViewRow dr in this.Rows)
            {
                // Each SetCheck raises ListChecked, and the call for the last row sets checkedAll
                // once every row is checked; ListCheckedALL fires only after the loop.
                SetCheck(this.Rows.IndexOf(dr));
            }
            if (ListCheckedALL != null)
                ListCheckedALL(this);
        }
        public void SetUncheckAll()
        {
            if (Rows == null || Rows.Count == 0) return;

            foreach (DataGridViewRow dr in this.Rows)
            {
                DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)dr.Cells[0];
                // Only rows that are currently checked go through SetUnCheck, so ListChecked fires
                // just for rows that change.
                if ((bool)cell.Value == (bool)cell.TrueValue)
                    SetUnCheck(this.Rows.IndexOf(dr));
            }
            if (ListUnCheckedALL != null)
                ListUnCheckedALL(this);

            this.InvalidateCell(0, -1);
        }

        // Dùng cho việc check tay từng dòng trong list
        public void SetUnCheck(int index)
        {
            if (Rows == null || Rows.Count == 0) return;

            // Out-of-range indexes are ignored without raising ListChecked.
            if (index < 0 || index >= this.Rows.Count) return;
            DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)this.Rows[index].Cells[0];
            this.Rows[index].Cells[0].Value = cell.FalseValue;
            // The state passed to ListChecked is the cell's FalseValue parsed as a bool.
            bool state = bool.Parse(cell.FalseValue.ToString());
            if (this.ListChecked != null)
            {
                this.ListChecked(index, state);
            }
            checkedAll = false;
            if (DoNotClearWhenUnchecked) SetCheckAllStatus(false);

            this.InvalidateCell(0, -1);
        }

        // dùng cho việc check tay từng dòng trong list
        public void SetCheck(int index)
        {
            if (Rows == null || Rows.Count == 0) return;

            if (index < 0 || index >= Rows.Count) return;
            DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)this.Rows[index].Cells[0];
            this.Rows[index].Cells[0].Value = cell.TrueValue;
            bool state = bool.Parse(cell.TrueValue.ToString());

            if (this.ListChecked != null)
            {
                this.ListChecked(index, state);
            }
            // Example: with 3 rows of which 2 were checked, checking the third makes CountChecked
            // 3, equal to Rows.Count, so the header box turns checked; checkedAll is not cleared
            // on this path.
            if (this.Rows.Count == CountChecked())
            {
                checkedAll = true;
                SetCheckAllStatus(true);
            }

            this.InvalidateCell(0, -1);
        }
        // độ dài list đã check
        public int CountChecked()
        {
            int result = 0;
            foreach (DataGridViewRow dr in this.Rows)
            {
                DataGridViewCheckBoxCell c1 = (DataGridViewCheckBoxCell)dr.Cells[0];
                // Each cell's Value must hold a bool for the unboxing casts to succeed.
                if ((bool)c1.Value == (bool)c1.TrueValue)
                    result++;
            }
            return result;
        }
        // get tình trạng check
        public bool GetCheck(int index)
        {
            if (Rows == null || Rows.Count == 0) return false;

            if (index < 0 || index >= Rows.Count) return false;
            // Like GetCheckedIndex, reads the value through its text; an empty grid or an
            // out-of-range index gives false.
            bool check = bool.Parse(Rows[index].Cells[0].Value.ToString());

            return check;
        }

        public void Clear()
        {
            this.Rows.Clear();
            checkedAll = false;
            // Clearing rows also resets the header checkbox to unchecked and repaints it.
            SetCheckAllStatus(false);
        }
        public int Add_Report(bool finish, string date, string running, string order)
        {
            // finish goes into the checkbox column, so a report can be added already checked;
            // checkedAll is not updated here.
            this.Rows.Add(finish, date, running, order);
            for (int i = 0; i < this.Columns.Count; i++)
            {
                this.Columns[i].DefaultCellStyle.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
                this.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                this.Columns[i].Resizable = DataGridViewTriState.False;
            }

            if (this.SelectedRows.Count > 0)
                this.CurrentCell.Selected = false;

            // Returns the new row count, so the added row's index is this result minus 1.
            return this.Rows.Count;
        }
    }
}
