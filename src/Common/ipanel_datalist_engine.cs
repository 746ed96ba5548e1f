/*
 * Four-column list (checkbox, item, value, unit) with a checkbox in every row and a select-all
 * checkbox painted in the column 0 header. Clicks on a row checkbox or on that header go through
 * SetCheck, SetUnCheck, SetCheckAll and SetUncheckAll. These write the cells, raise ListChecked
 * for each row they change, and keep checkedAll in step with the rows; the header drawing reads
 * that flag. Rows are added with Add_Engine or Insert_Engine and rewritten with SetEngine, while
 * DataList, GetCheckedIndex, StringListSelected and the lookup helpers read them back. Every check
 * cell must hold a bool, since several methods parse or unbox it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    class ipanel_datalist_engine : ipanel_datalist
    {
        /// <summary>
        /// 状態（エンジン)
        /// </summary>
        public bool checkedAll;

        private CheckBox ckBox;

        /// <summary>
        /// Read only by SetUnCheck, which then also calls SetCheckAllStatus(false) to clear the
        /// flag and redraw the header.
        /// </summary>
        public bool DoNotClearWhenUnchecked;

        /// <summary>
        /// 数値を入力時に更新するイベントハンドラー
        /// </summary>
        /// <param name="number"></param>
        public delegate void RequireListHandler(int number);

        /// <summary>
        /// 全チェック変更時イベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        public delegate void ListCheckedALLHandler(object sender);

        /// <summary>
        /// チェック変更時イベントハンドラー
        /// </summary>
        /// <param name="number"></param>
        /// <param name="state"></param>
        public delegate void ListCheckedHandler(int number, bool state);

        /// <summary>
        /// チェック解除変更時イベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        public delegate void ListUnCheckedALLHandler(object sender);

        /// <summary>
        /// 数値を入力時に更新するイベント
        /// </summary>
        public event RequireListHandler RequireList;

        /// <summary>
        /// 全チェック変更時イベント
        /// </summary>
        public event ListCheckedALLHandler ListCheckedALL;

        /// <summary>
        /// チェック変更時イベント
        /// </summary>
        public event ListCheckedHandler ListChecked;

        /// <summary>
        /// チェック解除変更時イベント
        /// </summary>
        public event ListUnCheckedALLHandler ListUnCheckedALL;

        /// <summary>
        /// Sizes are multiplied by Program.SCALING_FACTOR. FONT_HEADER_TITLE draws the header text
        /// in CellPainting, and FONT_LABEL becomes the control font.
        /// </summary>
        Font FONT_HEADER_TITLE = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
        Font FONT_LABEL_SMALL = new Font(Properties.Resources.DefaultFont, 8 * Program.SCALING_FACTOR, FontStyle.Bold);
        Font FONT_LABEL = new Font(Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold);

        public ipanel_datalist_engine()
        {
            Font = FONT_LABEL;
            GridColor = Color.FromArgb(191, 213, 226);

            List<ipanel_datalist_column_header> _listHeader = new List<ipanel_datalist_column_header>();
            // This list fixes the column order: 0 checkbox, 1 item, 2 value, 3 unit. The other
            // methods address cells by these indices.
            _listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.check_type, "checkbox", Program.GetDpiWidth(40)));
            _listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "項目", Program.GetDpiWidth(307)));
            _listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "値", Program.GetDpiWidth(70)));
            _listHeader.Add(new ipanel_datalist_column_header(ipanel_datalist_column_type.string_type, "単位", Program.GetDpiWidth(76)));
            listHeader = _listHeader;
            // The base constructor already ran reloadHeader with no header list, so it runs again
            // here to build the four columns.
            reloadHeader();
            CellPainting += ipanel_datalist_engine_CellPainting;
            CellClick += ipanel_datalist_engine_CellClick;
            ColumnHeaderMouseClick += ipanel_datalist_engine_ColumnHeaderMouseClick;
            // Rows are made taller than the 30 set by the base constructor.
            RowTemplate.MinimumHeight = Program.GetDpiHeight(37);
            RowTemplate.Height = Program.GetDpiHeight(37);
            VerticalScrollBar.VisibleChanged += VerticalScrollBar_VisibleChanged;
            Scroll += ipanel_datalist_engine_Scroll;
        }

        private void VerticalScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            ScrollBar vb = (ScrollBar)sender;
            if (Columns.Count >= 2)
            {
                if (vb.Visible)
                {
                    // The item column gives up the scroll bar's width so the four columns keep the
                    // same total width. The 307 here must match the width set in the constructor,
                    // e.g. a 17-pixel bar leaves GetDpiWidth(307) - 17.
                    Columns[1].Width = Program.GetDpiWidth(307) - vb.Width;
                }
                else
                {
                    Columns[1].Width = Program.GetDpiWidth(307);
                }
            }
        }

        /// <summary>
        /// スクロールバーなし
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ipanel_datalist_engine_Scroll(object sender, ScrollEventArgs e)
        {

        }

        private void ipanel_datalist_engine_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A header click on column 0 toggles every row; after SetCheckAll or SetUncheckAll has
            // run, the header checkbox is redrawn. It is taken from ColumnHeaderMouseClick, which
            // both .NET and Mono raise: Mono raises no CellClick for the header row.
            if (e.ColumnIndex == 0)
            {
                if (checkedAll)
                    SetUncheckAll();
                else
                    SetCheckAll();
                InvalidateCell(0, -1);
            }
        }

        private void ipanel_datalist_engine_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks are left to ColumnHeaderMouseClick.
            if (e.RowIndex != -1) //item
            {
                if (e.ColumnIndex == 0)
                {


                    // Column 0 is read-only, so the value is flipped here by hand. Anything not
                    // equal to TrueValue, null included, becomes TrueValue.
                    DataGridViewCell cell = this[0, e.RowIndex];
                    DataGridViewCheckBoxCell chkCell = cell as DataGridViewCheckBoxCell;
                    chkCell.Value = object.Equals(chkCell.Value, chkCell.TrueValue) ? chkCell.FalseValue : chkCell.TrueValue;

                    // SetCheck or SetUnCheck then writes the same value again, raises ListChecked
                    // and updates checkedAll.
                    bool b_val = bool.Parse(chkCell.Value.ToString());

                    bool prev_checkedAll = checkedAll;
                    if (b_val)
                        SetCheck(e.RowIndex);
                    else
                        SetUnCheck(e.RowIndex);
                }
            }
        }

        private void ckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox ckBox = (CheckBox)sender;
            if (ckBox.Checked)
            {
                if (ListCheckedALL != null)
                    ListCheckedALL.Invoke(this);
            }
            else
            {
                if (ListUnCheckedALL != null)
                    ListUnCheckedALL.Invoke(this);
            }
        }

        private void ipanel_datalist_engine_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the header row (-1) is painted here. Body cells keep the default painting
            // because Handled is set to false for them.
            if (e.RowIndex == -1)
            {
                SolidBrush backBrush = new SolidBrush(ColumnHeadersDefaultCellStyle.BackColor);
                e.Graphics.FillRectangle(backBrush, e.CellBounds);
                // The top, right and bottom edges are 1 pixel and the left edge 0, so neighbouring
                // header cells share a single line.
                ControlPaint.DrawBorder(e.Graphics, e.CellBounds,
                        GridColor, 0, ButtonBorderStyle.Solid, //left
                        GridColor, 1, ButtonBorderStyle.Solid, //top
                        GridColor, 1, ButtonBorderStyle.Solid, //right
                        GridColor, 1, ButtonBorderStyle.Solid);//bottom

                if (e.ColumnIndex == 0)
                {
                    // The header checkbox follows checkedAll alone, not a count of the rows, so
                    // any change to the rows shows only after the header cell is invalidated.
                    if (checkedAll)
                        CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.CellBounds.Location.X + Program.GetDpiWidth(13), e.CellBounds.Location.Y + Program.GetDpiHeight(13)), System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
                    else
                        CheckBoxRenderer.DrawCheckBox(e.Graphics, new Point(e.CellBounds.Location.X + Program.GetDpiWidth(13), e.CellBounds.Location.Y + Program.GetDpiHeight(13)), System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
                }
                else
                {
                    TextRenderer.DrawText(e.Graphics, Columns[e.ColumnIndex].HeaderText, FONT_HEADER_TITLE, e.CellBounds, this.ColumnHeadersDefaultCellStyle.ForeColor, Color.Transparent,
                                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                // Handled stops the grid from painting the header cell over this drawing.
                e.Handled = true;
            }
            else
                e.Handled = false;
        }
        public string Get_Item_Name(int index)
        {
            // Returns the item column text. The cell must hold a value, and an index outside the
            // rows throws.
            return this[1, index].Value.ToString();
        }

        public List<ipanel_list_engine_new_data> DataList()
        {

            // One entry per row, in row order. The fourth constructor argument is always an empty
            // string, and the unit column is passed fifth.
            List<ipanel_list_engine_new_data> ret = new List<ipanel_list_engine_new_data>();
            foreach (DataGridViewRow row in Rows)
            {
                // Each check cell's text must parse as a bool, and the three text cells must be
                // non-null.
                bool _A = bool.Parse(row.Cells[0].Value.ToString());
                string _B = row.Cells[1].Value.ToString();
                string _C = row.Cells[2].Value.ToString();
                string _D = row.Cells[3].Value.ToString();
                ipanel_list_engine_new_data data = new ipanel_list_engine_new_data(_A, _B, _C, "", _D);
                ret.Add(data);
            }
            return ret;
        }

        /// <summary>
        /// 複数選択タグ(F00031.xml 差分レコード数:2)で使用する
        /// </summary>
        public string StringListSelected
        {
            get
            {
                // Zero-based indices of the checked rows joined by commas: rows 0, 2 and 5 checked
                // give "0,2,5". With none checked the result is an empty string.
                string x = "";
                int c = 0;

                List<int> list_selected_index = GetCheckedIndex();
                foreach (int row_ in list_selected_index)
                {
                    if (c > 0)
                        x += ",";
                    x += row_;
                    c++;
                }

                return x;
            }
        }

        public int FindIndexWithName(string name)
        {
            // Compares column 1 text with an ordinal, case-sensitive match and returns the first
            // matching row, or -1 when none matches.
            int ret = -1;

            foreach (DataGridViewRow row in Rows)
            {
                if (row.Cells[1].Value.ToString().Equals(name))
                {
                    return Rows.IndexOf(row);
                }
            }

            return ret;
        }

        /// <summary>
        /// 選択されている行の取得
        /// </summary>
        /// <returns>行番号のリスト(0スタートであること）</returns>
        public List<int> GetCheckedIndex()
        {
            // Indices come out in ascending row order. Each check cell's text must parse as a
            // bool.
            List<int> list_selected = new List<int>();
            foreach (DataGridViewRow row in Rows)
            {
                DataGridViewCell cell = row.Cells[0];
                bool b_data = bool.Parse(cell.Value.ToString());
                if (b_data == true)
                    list_selected.Add(Rows.IndexOf(row));
            }
            return list_selected;
        }

        /// <summary>
        /// チェックすべて選択かどうかの変数のセッター
        /// </summary>
        /// <param name="chkALL">すべてをチェックかどうか</param>
        public void SetCheckAllStatus(bool chkALL)
        {
            // Changes only the flag and the header drawing; no row is checked or unchecked.
            checkedAll = chkALL;
            InvalidateCell(0, -1);
        }

        /// <summary>
        /// チェックボックスにすべてチェックを付ける
        /// </summary>
        public void SetCheckAll()
        {
            // On an empty grid it returns before raising ListCheckedALL.
            if (Rows == null || Rows.Count == 0)
                return;

            // A ListChecked handler may remove the row (the selected list drops a checked item), so
            // the loop runs over a copy of the rows.
            foreach (DataGridViewRow row in Rows.Cast<DataGridViewRow>().ToList())
                SetCheck(Rows.IndexOf(row));
            // checkedAll is left to SetCheck, whose count test sets it once every row is checked;
            // ListCheckedALL is raised only after the loop. A row removed by an earlier handler
            // gets -1 from IndexOf, and SetCheck ignores that index.
            if (ListCheckedALL != null)
                ListCheckedALL(this);
        }

        /// <summary>
        /// チェックボックスのすべての行にチェックを付けない
        /// </summary>
        public void SetUncheckAll()
        {
            // As in SetCheckAll, an empty grid returns before the event, so checkedAll keeps its
            // value.
            if (Rows == null || Rows.Count == 0)
                return;
            foreach (DataGridViewRow row in Rows)
            {
                DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)row.Cells[0];
                // Only rows that are currently checked go through SetUnCheck, so ListChecked is
                // raised just for those rows. The cast needs a bool in every check cell.
                if ((bool)cell.Value == (bool)cell.TrueValue)
                {
                    SetUnCheck(Rows.IndexOf(row));
                }
            }
            if (ListUnCheckedALL != null)
                ListUnCheckedALL(this);
            InvalidateCell(0, -1);
        }

        /// <summary>
        /// チェックボックスの指定した行にチェックを付けない
        /// </summary>
        /// <param name="index">指定した行</param>
        public void SetUnCheck(int index)
        {
            // An empty grid or an index outside the rows returns without raising any event.
            if (Rows == null || Rows.Count == 0)
                return;

            if (index < 0 || index >= Rows.Count)
                return;

            DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)Rows[index].Cells[0];
            Rows[index].Cells[0].Value = cell.FalseValue;
            // status comes from the text of FalseValue, so handlers receive false with the bool
            // values set in reloadHeader.
            bool status = bool.Parse(cell.FalseValue.ToString());
            // ListChecked runs before checkedAll is cleared, so a handler still sees the old flag.
            if (ListChecked != null)
                ListChecked(index, status);

            // Unchecking any single row means not every row is checked, so the flag is cleared
            // without counting.
            checkedAll = false;

            if (DoNotClearWhenUnchecked)
            {
                SetCheckAllStatus(false);
            }

            InvalidateCell(0, -1);
        }

        /// <summary>
        /// チェックボックスの指定した行にチェックを付ける
        /// </summary>
        /// <param name="index">指定した行</param>
        public void SetCheck(int index)
        {
            if (Rows == null || Rows.Count == 0)
                return;

            if (index < 0 || index >= Rows.Count)
                return;

            DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)Rows[index].Cells[0];
            Rows[index].Cells[0].Value = cell.TrueValue;
            bool status = bool.Parse(cell.TrueValue.ToString());
            // The event is raised before the recount, so a handler that removes or changes rows
            // affects the count below.
            if (ListChecked != null)
                ListChecked(index, status);

            // Counts all rows on every call. With 3 rows, 2 of them already checked, checking the
            // third gives 3 == 3 and sets checkedAll; otherwise the flag keeps its value.
            if (Rows.Count == CountChecked())
            {
                checkedAll = true;
                SetCheckAllStatus(true);
            }
            InvalidateCell(0, -1);
        }

        /// <summary>
        /// チェックボックスのチェックした数
        /// </summary>
        /// <returns>チェックボックスのチェックの数</returns>
        public int CountChecked()
        {
            // Unboxes each check cell as bool, so every row must hold a bool there; a null cell
            // makes the cast fail.
            int rest = 0;
            foreach (DataGridViewRow row in Rows)
            {
                DataGridViewCheckBoxCell cell = (DataGridViewCheckBoxCell)row.Cells[0];
                if ((bool)cell.Value == (bool)cell.TrueValue)
                    rest++;
            }
            return rest;
        }

        /// <summary>
        /// チェックボックスの状態
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>チェックボックスの状態（オンまたはオフ）</returns>
        public bool GetCheck(int index)
        {
            // Returns false for an empty grid or an index outside the rows instead of throwing.
            if (Rows == null || Rows.Count == 0)
                return false;

            if (index < 0 || index >= Rows.Count)
                return false;

            bool rest = bool.Parse(Rows[index].Cells[0].Value.ToString());

            return rest;
        }

        /// <summary>
        /// リストコントロールのItemを消す
        /// </summary>
        public void Clear()
        {
            // Rows are removed without raising ListChecked or ListUnCheckedALL; the flag is then
            // reset and the header redrawn through SetCheckAllStatus.
            Rows.Clear();
            checkedAll = false;
            SetCheckAllStatus(false);
        }

        /// <summary>
        /// ItemにItemを追加
        /// </summary>
        /// <param name="check">行の先頭の「番号」のチェックボックス状態 有効/無効</param>
        /// <param name="name">行の先頭の「番号」のテキスト(実際に表示されている行の順番の番号を自動的に表示するのでnullでよい)</param>
        /// <param name="val">「項目」のテキスト(参照時における正式名称を表す型名を表す文字列)</param>
        /// <param name="tani">「値」のテキスト(現在の状態において参照できる型を表す文字列)</param>
        /// <returns>行数を返します</returns>
        public int Add_Engine(bool check, string name, string val, string tani)
        {
            // Values fill the columns in order: check in column 0, name in the item column, val in
            // the value column and tani in the unit column.
            Rows.Add(check, name, val, tani);
            // Every add sets the styles of every column again, each with a new regular font of 10
            // times SCALING_FACTOR.
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].DefaultCellStyle.Font = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Regular);
                Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns[i].Resizable = DataGridViewTriState.False;
            }
            // The value column wraps its text, and both the value and unit columns are centred.
            Columns[2].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // If any row is selected, the current cell is deselected.
            if (SelectedRows.Count > 0)
            {
                CurrentCell.Selected = false;
            }

            // Returns the row count after adding, not the new row's index; the new row sits at the
            // count minus one.
            return Rows.Count;
        }

        /// <summary>
        /// ItemにItemを挿入するその順番を指定して追加
        /// </summary>
        /// <param name="index">挿入したい行の箇所（0～）</param>
        /// <param name="check">行の先頭の「番号」のチェックボックス状態 有効/無効</param>
        /// <param name="name">行の先頭の「番号」のテキスト(実際に表示されている行の順番の番号を自動的に表示するのでnullでよい)</param>
        /// <param name="val">「値」「value」のテキスト(参照時における正式名称を表す型名を表す文字列)</param>
        /// <param name="tani">「単位」「unit」のテキスト(現在の状態において参照できる型を表す文字列)</param>
        /// <returns>行数を返します</returns>
        public int Insert_Engine(int index, bool check, string name, string val, string tani)
        {
            // index must lie between 0 and Rows.Count, or the grid throws. Rows from index onward
            // move down by one.
            Rows.Insert(index, check, name, val, tani);
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].DefaultCellStyle.Font = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Regular);
                Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns[i].Resizable = DataGridViewTriState.False;
            }
            Columns[2].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            if (SelectedRows.Count > 0)
            {
                CurrentCell.Selected = false;
            }

            // As with Add_Engine, the count is returned, not the inserted index.
            return Rows.Count;
        }

        /// <summary>
        /// 指定した行のチェックと各値を更新する
        /// </summary>
        /// <param name="index">指定した行</param>
        /// <param name="check">指定したItemのCheckを設定する </param>
        /// <param name="name">指定したItemの名前を更新する </param>
        /// <param name="val">指定したItemの値を更新する </param>
        /// <param name="tani">指定したItemのtaniを更新する </param>
        public void SetEngine(int index, bool check, string name, string val, string tani)
        {
            DataGridViewRow row;
            row = Rows[index];
            object[] list = { check, name, val, tani };

            // SetValues writes the four values in column order. No ListChecked event is raised and
            // checkedAll is not updated.
            Rows[index].SetValues(list);
        }

        //=======================================================================
        //２段組用
        /// <summary>
        /// ItemにItemを追加
        /// </summary>
        /// <param name="check">行の先頭の「番号」のチェックボックス状態 有効/無効</param>
        /// <param name="name">行の先頭の「番号」のテキスト(実際に表示されている行の順番の番号を自動的に表示するのでnullでよい)</param>
        /// <param name="min1">「項目」のテキスト(参照時における正式名称を表す型名を表す文字列)</param>
        /// <param name="max1">「値」のテキスト(現在の状態において参照できる型を表す文字列)</param>
        /// <returns>行数を返します</returns>
        public int Add_Engine(bool check, string name, string min1, string max1, string val1, string min2, string max2, string val2, string min3, string max3, string val3, string tani)
        {
            // listData has to be assigned before this is called. Only check, name, val1 and tani
            // reach the row, and the same array is both kept in listData and passed to Rows.Add.
            listData.Add(new object[] { check, name, val1, tani });
            Rows.Add((object[])listData[listData.Count - 1]);
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].DefaultCellStyle.Font = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Regular);
                Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns[i].Resizable = DataGridViewTriState.False;
            }
            Columns[2].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Columns[2].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Columns[3].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            if (SelectedRows.Count > 0)
            {
                CurrentCell.Selected = false;
            }

            return Rows.Count;
        }


        /// <summary>
        /// 指定した行のチェックと各値を更新する
        /// </summary>
        /// <param name="index">指定した行</param>
        /// <param name="check">指定したItemのCheckを設定する </param>
        /// <param name="name">指定したItemの名前を更新する </param>
        /// <param name="min">指定したItemのminを更新する </param>
        /// <param name="max">指定したItemのmaxを更新する </param>
        /// <param name="val">指定したItemの値を更新する </param>
        /// <param name="tani">指定したItemのtaniを更新する </param>
        public void SetEngine(int index, int index_item, bool check, string name, string min, string max, string val, string tani)
        {
            // Calls with index above 1 change nothing; index_item selects the row to rewrite.
            if (index > 1)
                return;

            DataGridViewRow row;
            row = Rows[index_item];
            object[] list = { check, name, val, tani };

            Rows[index_item].SetValues(list);
            // When the changed row is off screen, it is scrolled up to become the first row shown.
            if (!Rows[index_item].Displayed)
                FirstDisplayedScrollingRowIndex = index_item;
            // With one row the flag follows check. Otherwise it is ANDed with its old value, so it
            // can be cleared here but never set: true then false gives false, and a later true
            // keeps it false.
            if (Rows.Count == 1)
            {
                checkedAll = check;
            }
            else
            {
                checkedAll = check && checkedAll;
            }
            InvalidateCell(0, -1);
        }
    }
}
