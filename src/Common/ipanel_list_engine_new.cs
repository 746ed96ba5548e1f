/*
 * Shows a fixed-width, scrollable table in which each row holds a check box, a name, two value
 * cells and a trailing text cell, and lets callers fill, read, check, select and remove rows by
 * index. The constructor builds a header strip whose two middle captions raise RequireList with 0
 * or 1 when clicked. Add_Engine creates one row's controls and appends each to its own parallel
 * list (listCheck, listName, listVal1, listVal2, listTani), then hands the row to Add_Item, which
 * wraps it, stacks it under the last row and grows Content. Every accessor relies on those lists
 * staying the same length and in the same order, so a row's index is its position in each one;
 * RemoveAt and Clear change them together. Mouse handlers on the labels switch scroll detection on
 * and off and turn vertical drags into scrolling, while a release selects or deselects the row.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;

namespace fenmevik.Common
{
#pragma warning disable CS1591

    /// <summary>
    /// Snapshot of one row as returned by DataList; the fields mirror the row's check box state and
    /// the texts of its four labels, in column order.
    /// </summary>
    public class ipanel_list_engine_new_data
    {
        public bool check;
        public string name;
        public string val1;
        public string val2;
        public string tani;


        public ipanel_list_engine_new_data(bool check, string name, string val1, string val2, string tani)
        {
            this.check = check;
            this.name = name;
            this.val1 = val1;
            this.val2 = val2;
            this.tani = tani;
        }
    }

    /// <summary>
    /// Keeps per-row controls in parallel lists alongside the base class's listBase, listFlow and
    /// listControl; index i in any of them refers to the same row, in the order rows were added.
    /// </summary>
    class ipanel_list_engine_new : ipanel_list
    {
        /// <summary>
        /// Builds a comma-separated list of the indices of checked rows, in row order, with no
        /// trailing comma; with rows 0 and 2 checked it returns "0,2", and with none checked an
        /// empty string.
        /// </summary>
        public string StringListSelected
        {
            get
            {
                string re = "";
                // cnt counts the indices already written, so the separator goes only between
                // entries.
                int cnt = 0;
                foreach (CheckBox check in listCheck)
                {
                    if (check.Checked)
                    {
                        if (cnt > 0)
                        {
                            re += ",";
                        }
                        // IndexOf gives the row position; each box is added once by Add_Engine, so
                        // the match is unique.
                        re += listCheck.IndexOf(check).ToString();
                        cnt++;
                    }
                }
                return re;
            }
        }
        /// <summary>
        /// Column geometry in pixels: check box 40, name 254 and each other column 70, which puts
        /// column boundaries at x = 40, 294, 364 and 434 inside the 504-wide header and rows. These
        /// sizes are fixed; only the font sizes below are multiplied by the scaling factor.
        /// </summary>
        Color COLOR_HEADER_BACKGROUND = Color.FromArgb(168, 197, 219);
        Color COLOR_HEADER_LINE = Color.FromArgb(191, 213, 226);
        Size SIZE_HEADER = new Size(504, 38);
        Size SIZE_SINDANITEM = new Size(504, 38);
        Size SIZE_CHECK = new Size(40, 38);
        Size SIZE_NAME_WITHCHECK = new Size(254, 38);
        Size SIZE_NAME_WITHNOCHECK = new Size(316, 38);
        Size SIZE_OTHER = new Size(70, 38);

        /// <summary>
        /// FONT_LABEL_SMALL is the fallback that SetEngine switches to when a value does not fit
        /// its cell.
        /// </summary>
        Font FONT_HEADER_TITLE = new Font(Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);
        Font FONT_LABEL_SMALL = new Font(Properties.Resources.DefaultFont, 6 * Program.SCALING_FACTOR, FontStyle.Bold);
        Font FONT_LABEL = new Font(Properties.Resources.DefaultFont, 8 * Program.SCALING_FACTOR, FontStyle.Bold);

        /// <summary>
        /// One list per column; Add_Engine appends to all five at once, so their counts always
        /// match.
        /// </summary>
        List<CheckBox> listCheck = new List<CheckBox>();

        List<Label> listName = new List<Label>();
        List<Label> listVal1 = new List<Label>();
        List<Label> listVal2 = new List<Label>();
        List<Label> listTani = new List<Label>();

        /// <summary>
        /// name1 and name2 are the clickable captions over the two value columns, public so callers
        /// can change their text or style.
        /// </summary>
        public Label name1;
        public Label name2;
        /// <summary>
        /// RequireList carries 0 for a click on the first value caption and 1 for the second.
        /// </summary>
        public delegate void RequireListHandler(int number);
        public event RequireListHandler RequireList;
        /// <summary>
        /// ListChecked carries the row index and the new state whenever a row's check box changes,
        /// including changes made through SetCheck, SetUnCheck or SetEngine, because CheckedChanged
        /// fires for any change of Checked.
        /// </summary>
        public delegate void ListCheckedHandler(int number, bool state);
        public event ListCheckedHandler ListChecked;
        public ipanel_list_engine_new()
        {
            inner = InnerButton.None;
            // The header is a separate ipanel handed to the base class through the Header property
            // at the end; its dividers at x = 294, 364 and 434 match the row dividers drawn in
            // Add_Item.
            ipanel header = new ipanel();
            header.Size = SIZE_HEADER;
            header.BorderWidth = 0;
            header.BackColor = COLOR_HEADER_BACKGROUND;
            header.Location = new Point(0, 0);

            Panel panel1 = new Panel();
            Panel panel2 = new Panel();
            Panel panel3 = new Panel();
            Panel panelLine = new Panel();

            panel1.BackColor = COLOR_HEADER_LINE;
            panel2.BackColor = COLOR_HEADER_LINE;
            panel3.BackColor = COLOR_HEADER_LINE;
            panelLine.BackColor = COLOR_HEADER_LINE;

            // Divider panels are 1 pixel wide and as tall as the header, so they draw as vertical
            // lines.
            panel1.Size = new Size(1, header.Height);
            panel2.Size = new Size(1, header.Height);
            panel3.Size = new Size(1, header.Height);
            panelLine.Size = new Size(SIZE_OTHER.Width * 2, 1);

            panel1.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, 0);
            panel2.Location = new Point(panel1.Location.X + SIZE_OTHER.Width, 0);
            panel3.Location = new Point(panel1.Location.X + SIZE_OTHER.Width * 2, 0);
            panelLine.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, header.Height / 2);

            header.Controls.Add(panel1);
            header.Controls.Add(panel2);
            header.Controls.Add(panel3);

            Label name = new Label();
            name1 = new Label();
            name2 = new Label();
            Label tani = new Label();

            string nameString = "項目";
            string tubString = "単位";

            name.Text = nameString;
            name1.Text = "1回目";
            name2.Text = "2回目";
            tani.Text = tubString;


            name.Font = FONT_HEADER_TITLE;
            name1.Font = FONT_HEADER_TITLE;
            name2.Font = FONT_HEADER_TITLE;
            tani.Font = FONT_HEADER_TITLE;

            name.BackColor = Color.Transparent;
            name1.BackColor = Color.Transparent;
            name2.BackColor = Color.Transparent;
            tani.BackColor = Color.Transparent;

            name.TextAlign = ContentAlignment.MiddleCenter;
            name1.TextAlign = ContentAlignment.MiddleCenter;
            name2.TextAlign = ContentAlignment.MiddleCenter;
            tani.TextAlign = ContentAlignment.MiddleCenter;

            int space = 0;
            int space_tail = 3;

            // The first caption spans both the check-box and the name column (40 + 254 = 294
            // wide), so it centres over both.
            name.Size = new Size(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, header.Height);
            name1.Size = new Size(SIZE_OTHER.Width, header.Height);
            name2.Size = new Size(SIZE_OTHER.Width, header.Height);
            tani.Size = new Size(SIZE_OTHER.Width, header.Height);

            name.Location = new Point(0, 0);
            // The value and trailing captions start at 294, 364 and 434, each 70 wide, ending at
            // 504.
            name1.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, 0);
            name2.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width, 0);
            tani.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 2, 0);

            int xEngineRelated = SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width;

            header.Controls.Add(name);
            header.Controls.Add(name1);
            header.Controls.Add(name2);
            header.Controls.Add(tani);

            // Only the two value captions are clickable; each forwards to RequireList.
            name1.Click += name1_Click;
            name2.Click += name2_Click;

            this.Header = header;

            // Registering the overridden handler keeps the header at its fixed width on every
            // resize.
            SizeChanged += ipanel_list_SizeChanged;
        }

        /// <summary>
        /// Raises RequireList(0) when there is a subscriber; with none the click does nothing.
        /// </summary>
        private void name1_Click(object sender, EventArgs e)
        {
            if (RequireList != null)
            {
                RequireList(0);
            }
        }


        /// <summary>
        /// Same as name1_Click but for the second value column, raising RequireList(1).
        /// </summary>
        private void name2_Click(object sender, EventArgs e)
        {
            if (RequireList != null)
            {
                RequireList(1);
            }
        }

        private void name3_Click(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Resets panelHeader to the 504-pixel header width minus one border on each side, so with
        /// BorderWidth 2 it becomes 500 by 38, before the base class does its own resize work.
        /// </summary>
        public override void ipanel_list_SizeChanged(object sender, EventArgs e)
        {
            panelHeader.Size = new Size(SIZE_HEADER.Width - BorderWidth * 2, SIZE_HEADER.Height);
            base.ipanel_list_SizeChanged(sender, e);
        }

        void ipanel_list_engine_SizeChanged(object sender, EventArgs e)
        {
            panelHeader.Size = new Size(SIZE_HEADER.Width - BorderWidth * 2, SIZE_HEADER.Height);
        }


        /// <summary>
        /// Copies each row's current state into a new data object, in row order; the result is a
        /// snapshot, and editing it does not change the controls.
        /// </summary>
        public List<ipanel_list_engine_new_data> DataList()
        {
            List<ipanel_list_engine_new_data> re = new List<ipanel_list_engine_new_data>();

            for (int i = 0; i < listCheck.Count; i++)
            {
                ipanel_list_engine_new_data data = new ipanel_list_engine_new_data(
                    listCheck[i].Checked,
                    listName[i].Text,
                    listVal1[i].Text,
                    listVal2[i].Text, 
                    listTani[i].Text
                    );
                re.Add(data);
            }
            return re;
        }

        /// <summary>
        /// Returns the name text of row index, or an empty string when index is at or past the last
        /// row.
        /// </summary>
        public string Get_Item_Name(int index)
        {
            if (index < listName.Count)
            {
                return listName[index].Text;
            }
            return "";
        }

        // number : 0,1
        public string Get_Item_Value(int index, int number)
        {
            // number picks the column: 0 reads the first value cell and 1 the second; any other
            // number, or an index at or past the end, yields an empty string.
            if (number == 0)
            {
                if (index < listVal1.Count)
                {
                    return listVal1[index].Text;
                }
            }
            else if (number == 1)
            {
                if (index < listVal2.Count)
                {
                    return listVal2[index].Text;
                }
            }
            return "";
        }

        /// <summary>
        /// Returns the trailing label text of row index, or an empty string when index is at or
        /// past the last row.
        /// </summary>
        public string Get_Item_Tani(int index)
        {
            if (index < listTani.Count)
            {
                return listTani[index].Text;
            }
            return "";
        }

        /// <summary>
        /// Returns the index of the first row whose name text equals name exactly (ordinal,
        /// case-sensitive), or -1 when none matches; with duplicate names, later rows are not
        /// found.
        /// </summary>
        public int FindIndexWithName(string name)
        {
            int re = -1;
            re = listName.FindIndex(t => { return t.Text.Equals(name); });
            return re;
        }

        /// <summary>
        /// Wraps ctrl in a white row panel of SIZE_ITEM placed at the current bottom of Content, so
        /// each new row lands directly under the previous one. It then grows Content by one row
        /// height and refreshes the scroll button.
        /// </summary>
        public override void Add_Item(Control ctrl)
        {
            ipanel panel = new ipanel();
            // The bottom rule spans the row width and sits on its last pixel line.
            panel.Size = new Size(this.SIZE_ITEM.Width, 1);
            panel.BorderWidth = 0;
            panel.BackColor = Color.FromArgb(191, 213, 226);
            panel.Location = new Point(0, this.SIZE_ITEM.Height - 1);

            Panel panel1 = new Panel();
            Panel panel2 = new Panel();
            Panel panel3 = new Panel();
            Panel panel4 = new Panel();
            Panel panel5 = new Panel();
            Panel panel6 = new Panel();

            panel1.Size = new Size(1, SIZE_ITEM.Height);
            panel2.Size = new Size(1, SIZE_ITEM.Height);
            panel3.Size = new Size(1, SIZE_ITEM.Height);
            panel4.Size = new Size(1, SIZE_ITEM.Height);
            panel5.Size = new Size(1, SIZE_ITEM.Height);

            panel1.BackColor = Color.FromArgb(191, 213, 226);
            panel2.BackColor = Color.FromArgb(191, 213, 226);
            panel3.BackColor = Color.FromArgb(191, 213, 226);
            panel4.BackColor = Color.FromArgb(191, 213, 226);
            panel5.BackColor = Color.FromArgb(191, 213, 226);

            // The vertical dividers fall at x = 40, 294, 364, 434 and 504, each offset from the
            // previous one by a column width, matching the header columns.
            panel1.Location = new Point(SIZE_CHECK.Width, 0);
            panel2.Location = new Point(panel1.Location.X + SIZE_NAME_WITHCHECK.Width, 0);
            panel3.Location = new Point(panel2.Location.X + SIZE_OTHER.Width, 0);
            panel4.Location = new Point(panel3.Location.X + SIZE_OTHER.Width, 0);
            panel5.Location = new Point(panel4.Location.X + SIZE_OTHER.Width, 0);

            ipanel listItem = new ipanel();

            listItem.Size = SIZE_ITEM;
            listItem.Location = new Point(0, this.Content.Size.Height);
            listItem.BackColor = Color.White;
            listItem.BorderWidth = 0;

            listItem.Controls.Add(ctrl);
            listItem.Controls.Add(panel);
            listItem.Controls.Add(panel1);
            listItem.Controls.Add(panel2);
            listItem.Controls.Add(panel3);
            listItem.Controls.Add(panel4);
            listItem.Controls.Add(panel5);

            // ctrl is added first and, from Add_Engine, fills the row, so the rules are brought to
            // the front to stay visible above it.
            panel.BringToFront();
            panel1.BringToFront();
            panel2.BringToFront();
            panel3.BringToFront();
            panel4.BringToFront();
            panel5.BringToFront();



            // listBase holds the wrapper, which is what RemoveAt moves when rows shift up.
            this.listBase.Add(listItem);
            this.Content.Controls.Add(listItem);

            // Content grows by exactly one row; RemoveAt later recomputes it as row count times
            // row height.
            this.Content.Size = new Size(SIZE_ITEM.Width, (Content.Height + SIZE_ITEM.Height));

            resizing_ScrollButton();
        }

        /// <summary>
        /// Builds one row: a check box, a name label, two value labels and a trailing label, laid
        /// out left to right by an ipanel_flow with zero margins so that widths 40, 254, 70, 70 and
        /// 40 line up with the dividers. The texts name, val1, val2 and tani go into the labels.
        /// </summary>
        public void Add_Engine(
            bool check,
            string name,
            string min1, string max1, string val1,
            string min2, string max2, string val2, 
            string min3, string max3, string val3, 
            string tani)
        {
            // Layout is suspended while the controls are built, then resumed before Update forces
            // a repaint.
            this.SuspendLayout();

            ipanel_flow panel = new ipanel_flow();
            panel.Size = SIZE_ITEM;
            panel.Dock = DockStyle.Fill;

            CheckBox checkBox = new CheckBox();
            // Each control's Tag names its column; Control_MouseUp uses it to pick the list in
            // which to look up the row index.
            checkBox.Tag = "check";
            checkBox.Size = SIZE_CHECK;
            checkBox.Margin = new Padding(0);
            checkBox.BackColor = Color.Transparent;
            checkBox.Text = "";
            checkBox.CheckAlign = ContentAlignment.MiddleCenter;
            // Appending to the column lists here, before Add_Item, keeps their indices equal to
            // the row's listBase index.
            this.listCheck.Add(checkBox);

            Label label = new Label();
            label.Tag = "name";
            label.Size = SIZE_NAME_WITHCHECK;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Font = FONT_LABEL;
            label.Text = name;
            label.Margin = new Padding(0);
            label.ForeColor = Color.Black;
            label.BackColor = Color.Transparent;
            label.AutoSize = false;
            this.listName.Add(label);

            // The labels forward mouse events to the scroll and selection handlers; the check box
            // gets only a CheckedChanged handler.
            label.MouseLeave += Control_MouseLeave;
            label.MouseUp += Control_MouseUp;
            label.MouseDown += Control_MouseDown;
            label.MouseMove += Control_MouseMove;

            Label label2 = new Label();
            label2.Tag = "val1";
            label2.Size = SIZE_OTHER;
            label2.TextAlign = ContentAlignment.MiddleCenter;
            label2.Font = FONT_LABEL;
            label2.Text = val1;
            label2.Margin = new Padding(0);
            label2.ForeColor = Color.Black;
            label2.BackColor = Color.FromArgb(227, 239, 243);
            label2.AutoSize = false;
            this.listVal1.Add(label2);

            label2.MouseLeave += Control_MouseLeave;
            label2.MouseUp += Control_MouseUp;
            label2.MouseDown += Control_MouseDown;
            label2.MouseMove += Control_MouseMove;

            Label label3 = new Label();
            label3.Tag = "val2";
            label3.Size = SIZE_OTHER;
            label3.TextAlign = ContentAlignment.MiddleCenter;
            label3.Font = FONT_LABEL;
            label3.Text = val2;
            label3.Margin = new Padding(0);
            label3.ForeColor = Color.Black;
            label3.BackColor = Color.FromArgb(227, 239, 243);
            label3.AutoSize = false;
            this.listVal2.Add(label3);

            label3.MouseLeave += Control_MouseLeave;
            label3.MouseUp += Control_MouseUp;
            label3.MouseDown += Control_MouseDown;
            label3.MouseMove += Control_MouseMove;

            Label label5 = new Label();
            label5.Tag = "tani";
            // The trailing label is 30 pixels narrower than the value columns, 40 wide, so the row
            // ends at 504.
            label5.Size = new Size(SIZE_OTHER.Width - 30, SIZE_OTHER.Height);
            label5.TextAlign = ContentAlignment.MiddleCenter;
            label5.Font = FONT_LABEL;
            label5.Text = tani;
            label5.Margin = new Padding(0);
            label5.ForeColor = Color.Black;
            label5.BackColor = Color.Transparent;
            label5.AutoSize = false;
            this.listTani.Add(label5);

            label5.MouseLeave += Control_MouseLeave;
            label5.MouseUp += Control_MouseUp;
            label5.MouseDown += Control_MouseDown;
            label5.MouseMove += Control_MouseMove;


            checkBox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);

            panel.Controls.Add(checkBox);
            panel.Controls.Add(label);
            panel.Controls.Add(label2);
            panel.Controls.Add(label3);
            panel.Controls.Add(label5);

            // listControl and listFlow also receive the row, so all per-row lists grow together.
            this.listControl.Add(panel);
            this.listFlow.Add(panel);
            this.Add_Item(panel);

            this.ResumeLayout();

            this.Update();
        }

        /// <summary>
        /// Reports which row's box changed by its position in listCheck; nothing is looked up when
        /// no one listens.
        /// </summary>
        void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (ListChecked != null)
            {
                CheckBox check = (CheckBox)sender;
                int idx = listCheck.IndexOf(check);
                ListChecked(idx, check.Checked);
            }
        }

        /// <summary>
        /// Shrinks Content to zero height at the top-left, so the next Add_Item starts again at y =
        /// 0.
        /// </summary>
        public override void resizeWhenClear()
        {
            Content.Size = new Size(SIZE_ITEM.Width, 0);
            Content.Location = new Point(0, 0);
            resizing_ScrollButton();
        }

        /// <summary>
        /// base.Clear runs first; then every per-row list, both this class's columns and the base
        /// lists, and the content controls are emptied, so the next Add_Engine starts again at
        /// index 0 and y = 0.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            listCheck.Clear();
            listName.Clear();
            listVal1.Clear();
            listVal2.Clear();
            listTani.Clear();

            listBase.Clear();
            listFlow.Clear();
            listControl.Clear();
            Content.Controls.Clear();

            resizeWhenClear();
        }

        /// <summary>
        /// Returns the indices of checked rows in ascending order, or an empty list when none is
        /// checked.
        /// </summary>
        public List <int> GetCheckedIndex()
        {
            List<int> re = new List<int>();
            foreach(CheckBox check in listCheck)
            {
                if(check.Checked)
                {
                    re.Add(listCheck.IndexOf(check));
                }
            }
            return re;
        }

        /// <summary>
        /// Same as GetCheckedIndex but as strings, for example "0" and "2"; StringListSelected
        /// joins the same values with commas.
        /// </summary>
        public List<string> GetCheckedIndexString()
        {
            List<string> re = new List<string>();
            foreach (CheckBox check in listCheck)
            {
                if (check.Checked)
                {
                    re.Add(listCheck.IndexOf(check).ToString());
                }
            }
            return re;
        }

        /// <summary>
        /// Out-of-range indices are ignored; otherwise unchecking a checked box raises ListChecked
        /// through CheckedChanged.
        /// </summary>
        public void SetUnCheck(int index)
        {
            if(index < 0 || index >= listCheck.Count)
            {
                return;
            }
            CheckBox check = listCheck[index];
            check.Checked = false;
        }

        /// <summary>
        /// Out-of-range indices are ignored; otherwise checking an unchecked box raises ListChecked
        /// through CheckedChanged.
        /// </summary>
        public void SetCheck(int index)
        {
            if (index < 0 || index >= listCheck.Count)
            {
                return;
            }
            CheckBox check = listCheck[index];
            check.Checked = true;
        }

        /// <summary>
        /// Returns false for an index outside the rows, so a missing row reads the same as an
        /// unchecked one.
        /// </summary>
        public bool GetCheck(int index)
        {
            if (index < 0 || index >= listCheck.Count)
            {
                return false;
            }
            CheckBox check = listCheck[index];
            return check.Checked;
        }

        /// <summary>
        /// index : Engine value index(0 or 1)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="index_item"></param>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="val"></param>
        public void SetEngine(int index, int index_item, bool check, string name, string min, string max, string val, string tani)
        {
            // These locals shadow the fields of the same names, so the this. prefix below is what
            // reaches the row lists; index_item must be an existing row, or the list indexer
            // throws.
            CheckBox listCheck = null;
            Label listName = null;
            Label listValue = null;
            Label listTani = null;

            // For column 0 the call also overwrites the row's check state, name and trailing text;
            // for column 1 only the second value changes; any other index returns without touching
            // the row.
            if (index == 0)
            {
                listCheck = this.listCheck[index_item];
                listName = this.listName[index_item];
                listValue = this.listVal1[index_item];
                listTani = this.listTani[index_item];
                // Setting Checked raises ListChecked when the state actually changes.
                listCheck.Checked = check;
                listName.Text = name;
                listTani.Text = tani;
            }
            else if (index == 1)
            {
                listValue = this.listVal2[index_item];
            }
            else
            {
                return;
            }

            listValue.Text = val;
            // Measures val in the normal font within the cell and drops to the small font when the
            // measured width exceeds the cell. With a 70-pixel cell, text measuring 85 wide gets
            // FONT_LABEL_SMALL, while text measuring 60 keeps FONT_LABEL. The else branch restores
            // the normal font, so a cell shrunk earlier grows back.
            Size measureText = TextRenderer.MeasureText(val, FONT_LABEL, listValue.Size);
            if (measureText.Width > listValue.Size.Width)
            {
                listValue.Font = FONT_LABEL_SMALL;
            }
            else
            {
                listValue.Font = FONT_LABEL;
            }
        }

        /// <summary>
        /// Counts the checked rows strictly before index, which is the position this row takes
        /// among checked rows; with rows 0, 2 and 3 checked, index 3 gives 2 and index 0 gives 0.
        /// An index outside the rows gives 0.
        /// </summary>
        public int CountOfChecked(int index)
        {
            if (index < 0 || index >= listCheck.Count)
            {
                return 0;
            }
            int cnt = 0;
            for(int i=0;i<index;i++)
            {
                if(listCheck[i].Checked)
                {
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Deletes one row by detaching its controls and removing the same position from every
        /// per-row list, so each later row moves down one index. Out-of-range calls are ignored.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= this.listBase.Count)
            {
                return;
            }
            // The wrapper in listBase is the row's direct child of Content; removing it takes the
            // nested controls off screen with it.
            this.Content.Controls.Remove(listCheck[index]);
            this.Content.Controls.Remove(listName[index]);
            this.Content.Controls.Remove(listVal1[index]);
            this.Content.Controls.Remove(listVal2[index]);
            this.Content.Controls.Remove(listTani[index]);
            this.Content.Controls.Remove(listBase[index]);
            this.Content.Controls.Remove(listFlow[index]);
            this.Content.Controls.Remove(listControl[index]);

            // All eight lists drop the same index so they stay aligned.
            this.listCheck.RemoveAt(index);
            this.listName.RemoveAt(index);
            this.listVal1.RemoveAt(index);
            this.listVal2.RemoveAt(index);
            this.listTani.RemoveAt(index);
            this.listBase.RemoveAt(index);
            this.listFlow.RemoveAt(index);
            this.listControl.RemoveAt(index);

            // Rows after the removed one move up by one row height; removing row 1 of 4 moves the
            // former rows 2 and 3 to the positions of rows 1 and 2. The loop bound uses
            // listControl, whose count now equals that of listBase.
            for (int i = index; i < this.listControl.Count; i++)
            {
                this.listBase[i].Location = new Point(0, this.listBase[i].Location.Y - this.SIZE_ITEM.Height);
            }
            // Content height is recomputed from the rows that remain, for example 3 rows times the
            // row height.
            this.Content.Size = new Size(SIZE_ITEM.Width, this.listControl.Count * SIZE_ITEM.Height);

            resizing_ScrollButton();
        }

        /// <summary>
        /// Public entry that lets callers recompute the scroll button after changing the list from
        /// outside.
        /// </summary>
        public void resize_Scroll()
        {
            resizing_ScrollButton();
        }

        /// <summary>
        /// A release ends scroll detection, then finds the row from the sender's Tag and toggles
        /// selection. Releasing on the selected row hides the special function and deselects it;
        /// releasing on any other row selects that row.
        /// </summary>
        public override void Control_MouseUp(object sender, MouseEventArgs e)
        {
            panel_DetectScrollEnableStateChanged(this, false);

            Control ctrl = (Control)sender;

            // idx stays -1 when the Tag matches none of the column names.
            int idx = -1;
            if(ctrl.Tag.Equals("check"))
            {
                idx = listCheck.IndexOf((CheckBox)sender);
            }
            else if (ctrl.Tag.Equals("name"))
            {
                idx = listName.IndexOf((Label)sender);
            }
            else if (ctrl.Tag.Equals("val1"))
            {
                idx = listVal1.IndexOf((Label)sender);
            }
            else if (ctrl.Tag.Equals("val2"))
            {
                idx = listVal2.IndexOf((Label)sender);
            }
            else if (ctrl.Tag.Equals("tani"))
            {
                idx = listTani.IndexOf((Label)sender);
            }

            if (idx == index_selected)
            {
                HideSpecialFunction();
                DeselectItem(idx);
            }
            else
            {
                SelectItem(idx);
            }
        }

        /// <summary>
        /// Leaving a label stops scroll detection, so a drag that exits the control does not keep
        /// scrolling.
        /// </summary>
        public override void Control_MouseLeave(object sender, EventArgs e)
        {
            panel_DetectScrollEnableStateChanged(this, false);
        }

        /// <summary>
        /// Pressing a button switches scroll detection on; Control_MouseMove scrolls only while
        /// CheckEnableScroll reports true.
        /// </summary>
        public override void Control_MouseDown(object sender, MouseEventArgs e)
        {
            panel_DetectScrollEnableStateChanged(this, true);
        }

        /// <summary>
        /// Turns pointer movement into scrolling, using the change since the last move event;
        /// moving from y 100 to y 92 gives cy = -8. Only a vertical change triggers a scroll, and
        /// the horizontal change is passed along with it.
        /// </summary>
        public override void Control_MouseMove(object sender, MouseEventArgs e)
        {
            int cx = e.X - ptForCheckScroll.X;
            int cy = e.Y - ptForCheckScroll.Y;

            if (cy != 0)
            {
                if (CheckEnableScroll())
                {
                    panel_DetectScroll(this, cx, cy);
                    resizing_ScrollButton();
                }
            }
            // The reference point is updated on every move, whether or not it scrolled, so each
            // delta covers only the latest step.
            ptForCheckScroll = e.Location;
        }
    }
}
