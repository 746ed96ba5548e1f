/*
 * Shows a one-column, owner-drawn list of names and keeps its own selected index alongside the
 * ListView's selection. ListView selection goes through SelectItem, which raises ListUnselected
 * for any previous index and then ListSelected. A second consecutive click on the same row
 * deselects it instead. Adding items narrows the column once a scroll bar is needed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    public class UserListControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ListView listView1;

        public static int LIST_USER_WIDTH  = 395;
        public static int LIST_USER_ROW_HEIGHT = 40;
        /// <summary>
        /// Column width and row height are converted from design pixels by the Program DPI helpers
        /// once, when the control is constructed.
        /// </summary>
        int nListUserWidth = Program.GetDpiWidth(LIST_USER_WIDTH);
        int nRowHeight = Program.GetDpiHeight(LIST_USER_ROW_HEIGHT);

        // 初期化
        public UserListControl()
        {
            InitializeComponent();

            if(Program.mTabletType == Program.TABLET_TYPE_HP_PRO_10_EE){        // HP Pro Tablet 10 EE
                nListUserWidth -= Program.GetDpiWidth(1);
            }

            listView1.Location = new Point(0, 0);
            listView1.BackColor = Color.White;
            listView1.ForeColor = Color.Black;
            listView1.Dock = DockStyle.Fill;
            listView1.Font= this.Font;
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.Columns.Add("ユーザー名", nListUserWidth, HorizontalAlignment.Center);
            SetRowHeight(nRowHeight);
            listView1.OwnerDraw = true;
            listView1.DrawItem += new DrawListViewItemEventHandler(listView1_DrawItem);
            listView1.DrawSubItem += new DrawListViewSubItemEventHandler(listView1_DrawSubItem);
            listView1.MouseUp += new MouseEventHandler(listView1_MouseUp);
            listView1.MouseMove += new MouseEventHandler(listView1_MouseMove);
            listView1.ColumnWidthChanged += new ColumnWidthChangedEventHandler(listView1_ColumnWidthChanged);
            listView1.Invalidated += new InvalidateEventHandler(listView1_Invalidated);

            this.ClientSize = new System.Drawing.Size(450, 150);
            this.Controls.Add(listView1);
        }

        public delegate void ListSelectedHandler(object sender, int index);
        public event ListSelectedHandler ListSelected;
        public delegate void ListUnselectedHandler(object sender, int index);
        public event ListUnselectedHandler ListUnselected;

        /// <summary>
        /// A value of -1 means no selection. This index is kept separately from the ListView's own
        /// selection, and DrawItem highlights a row that matches either one.
        /// </summary>
        public int index_selected = -1;

        private int PrevMouseItemIndex  = -1;
        private int SameMouseItemCount  = -1;

        // クリック終了
        private void listView1_MouseUp(object sender, MouseEventArgs e)
        {
           // Hit-tests at a fixed x of 5, so a click resolves to its row whatever its horizontal
           // position.
           ListViewItem item = listView1.GetItemAt(5, e.Y);
	       if(item != null){
                if (item.Index == PrevMouseItemIndex)
                {
                    SameMouseItemCount++;
                }
                else
                {
                    SameMouseItemCount = 0;
                }
                PrevMouseItemIndex = item.Index;

                // 再クリック
                if (SameMouseItemCount > 0 )
                {
                    item.Selected = false;
                    item.Focused = false;
                    DeselectItem(item.Index);
                    SameMouseItemCount = -1;
                }
            }
        }

        private void listView1_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Selected rows get a light gray fill with white text. Only the first subitem's text
            // is drawn, left-aligned and vertically centered in its bounds.
            bool selected = e.ItemIndex == index_selected || (e.State & ListViewItemStates.Selected) != 0;
            if (selected)
            {
                e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(211, 211, 211)), e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.White, e.Bounds);
            }

            StringFormat style = new StringFormat();
            style.LineAlignment = StringAlignment.Center;
            style.Alignment = StringAlignment.Near;
			e.Graphics.DrawString(e.Item.SubItems[0].Text, listView1.Font, selected ? Brushes.White : Brushes.Black, e.Item.SubItems[0].Bounds, style);
        }
        private void listView1_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
        }

        // マウス移動
        private void listView1_MouseMove(object sender, MouseEventArgs e)
        {
          ListViewItem item = listView1.GetItemAt(e.X, e.Y);
          if(item!=null){
            // The Tag marks a row already repainted under the pointer, so further moves over it do
            // not invalidate it again. The Tag is set after Invalidate because that call raises
            // Invalidated, whose handler clears every Tag.
            if (item.Tag == null)
            {
                listView1.Invalidate(item.Bounds);
                item.Tag = "tagged";
            }
          }
        }
        private void listView1_Invalidated(object sender, InvalidateEventArgs e)
        {
            foreach (ListViewItem item in listView1.Items)
            {
                if (item == null)
                {
                    return;
                }
                item.Tag = null;
            }
        }

        // カラム幅調整
        private void listView1_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            listView1.Invalidate();
        }

        // リスト高さ調整
        public void SetRowHeight(int height)
        {
            // In Details view a ListView row is at least as tall as its small images, so a
            // 1-pixel-wide image of the wanted height sets the row height.
            ImageList list = new ImageList();
            list.ImageSize = new Size(1, height);
            this.listView1.SmallImageList = list;
        }

        // 選択
        public void SelectItem(int index)
        {
            // ListUnselected is raised for the old index before the new index is stored. Choosing
            // the same index again raises both events for it.
            DeselectItem(index_selected);

            index_selected = index;
            if (ListSelected != null)
            {
                // コールバック関数を呼ぶ．
                ListSelected(this, index_selected);
            }
        }

        // 選択解除
        public void DeselectItem(int index)
        {
            // Negative indexes are ignored. For any other index the stored selection is cleared,
            // even if it differed from the given index.
            if (index >= 0)
            {
                index_selected = -1;
                if (ListUnselected != null)
                {
                    ListUnselected(this, index);
                }
            }
        }

        // 選択解除
        public void DeselectItem()
        {
            if (index_selected >= 0)
            {
                DeselectItem(index_selected);
            }
        }

        // リスト全消し
        public void Clear()
        {
            listView1.Items.Clear();

            // Resetting the click tracking stops the first click after a refill from counting as a
            // repeat on an old index.
            PrevMouseItemIndex = -1;
            SameMouseItemCount = -1;            
            index_selected = -1;
        }

        // リストに要素を追加
        public void Add_String(string item)
        {
            listView1.Items.Add(new ListViewItem(item));

            // Integer division gives the number of whole rows that fit. With a 400-high list and
            // 40-high rows, up to 10 items keep the full width, and the 11th narrows the column by
            // the scroll bar width.
            if (listView1.Items.Count <= listView1.Height / nRowHeight)
            {
                listView1.Columns[0].Width = nListUserWidth;
            }
            else
            {
                listView1.Columns[0].Width = nListUserWidth-SystemInformation.VerticalScrollBarWidth;
            }
        }

        // 大きさ変更
        private void UserListControl_SizeChanged(object sender, EventArgs e)
        {
            listView1.Size = this.Size;
        }

        // 選択終了
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection, as the re-click path does, also raises this event with no
            // selected indices; that case is ignored here.
            if(listView1.SelectedIndices != null && listView1.SelectedIndices.Count > 0)
            {
                SelectItem(listView1.SelectedIndices[0]);
            }
        }

        private void UserListControl_Load(object sender, EventArgs e)
        {
            listView1.Font = this.Font;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listView1 = new ListView();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HeaderStyle = ColumnHeaderStyle.None;
            this.listView1.Location = new Point(21, 47);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.OwnerDraw = true;
            this.listView1.Size = new Size(408, 317);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            this.listView1.SelectedIndexChanged += new EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // UserListControl
            // 
            this.AutoScaleDimensions = new SizeF(10F, 18F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.listView1);
            this.Name = "UserListControl";
            this.Size = new Size(449, 410);
            this.Load += new EventHandler(this.UserListControl_Load);
            this.SizeChanged += new EventHandler(this.UserListControl_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
