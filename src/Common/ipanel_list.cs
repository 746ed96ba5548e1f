/*
 * Shows a bordered, vertically scrolling list of fixed-height rows, each a white panel holding a
 * flow panel with the item control and a thin separator along its bottom. Add_Item stacks rows by
 * growing Content one scaled row height at a time, and Add_String also records the label in
 * listControl and wires mouse events so that a drag scrolls and a release toggles selection.
 * Selecting a row tints it, narrows its label and moves the shared inner buttons into that row
 * according to inner, then raises ListSelected. Layout is redone on every resize, and
 * resizing_ScrollButton keeps the thumb in step with Content.
 */
namespace fenmevik.Common
{
    using fenmevik.Properties;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Builds on ipanel_vscroll, using its panelHeader, panelContent, panelScroll,
    /// panelScrollButton and Content panels and its drag-scroll helpers.
    /// </summary>
    internal class ipanel_list : ipanel_vscroll
    {
        /// <summary>
        /// One Delete button and one Display button are created lazily and reused: adding them to
        /// another row's flow panel moves them, so at most one row shows them at a time.
        /// </summary>
        private ibutton btnDelete;
        private ibutton btnDisplay;
        /// <summary>
        /// Write-only: the given control is placed in panelHeader, which takes its size, and the
        /// visible content area is moved down and shortened by the header's height.
        /// </summary>
        public Control Header
        {
            set
            {
                this.panelHeader.Size = value.Size;
                this.panelHeader.Controls.Add(value);
                this.panelContent.Size = new Size(this.panelContent.Width, (this.Height - this.panelHeader.Height) - base.BorderWidth);
                this.panelContent.Location = new Point(base.BorderWidth, this.panelHeader.Height + base.BorderWidth);
            }
        }
        /// <summary>
        /// Chooses which inner buttons SelectItem puts into the selected row; None adds none.
        /// </summary>
        public InnerButton inner = InnerButton.Display;
        /// <summary>
        /// The height is unscaled and goes through GetDpiHeight at each use, while the width is
        /// used in pixels as it stands and is overwritten on every resize.
        /// </summary>
        public System.Drawing.Size SIZE_ITEM = new System.Drawing.Size(500, 0x26);
        private System.Drawing.Size SIZE_DEFAULT_CONTENT = new System.Drawing.Size(500, 0);
        private Color COLOR_BACK = Color.FromArgb(0xbf, 0xd5, 0xe2);
        private Font FONT_BUTTON = new Font(Resources.DefaultFont, 11f * Program.SCALING_FACTOR, FontStyle.Bold);
        private Font FONT_TEXT = new Font(Resources.DefaultFont, 10f * Program.SCALING_FACTOR, FontStyle.Bold);
        private Color COLOR_SELECTED = Color.FromArgb(0xec, 0xec, 0xec);
        private int WIDTH_BUTTON = 0x54;
        public string TextDisplay = "表示";
        public string TextDelete = "削除";
        /// <summary>
        /// listBase and listFlow get one entry per Add_Item call, while listControl gets only the
        /// labels from Add_String, so rows made by Add_AddButton appear in the first two lists but
        /// not in listControl.
        /// </summary>
        public List<Control> listBase = new List<Control>();
        public List<Control> listFlow = new List<Control>();
        public List<Control> listControl = new List<Control>();
        /// <summary>
        /// Position in listControl of the selected row, or -1 when no row is selected.
        /// </summary>
        public int index_selected = -1;

        public event ListSelectedHandler ListSelected;

        public event ListUnselectedHandler ListUnselected;

        public event EventHandler ListInnerButtonDelete;

        public event EventHandler ListInnerButtonDisplay;

        public ipanel_list()
        {
            // Content starts with zero height and grows as rows are added; the SizeChanged hook
            // reruns the whole layout on each resize.
            this.Size = Program.GetDpiSize(new System.Drawing.Size(100, 100));
            base.BorderWidth = Program.GetDpiWidth(2f);
            base.BorderColor = Color.Black;
            this.BackColor = Color.Transparent;
            base.Content.BackColor = Color.Transparent;
            base.Content.Size = Program.GetDpiSize(this.SIZE_DEFAULT_CONTENT);
            this.SizeChanged += new EventHandler(this.ipanel_list_SizeChanged);
        }

        /// <summary>
        /// True only when the stacked rows are taller than the visible area; drag scrolling is
        /// ignored otherwise.
        /// </summary>
        public bool CheckEnableScroll()
        {
            return (base.Content.Height > this.panelContent.Height);
        }

        public virtual void Clear()
        {
            this.index_selected = -1;
            // The shared inner buttons are detached before the row panels are disposed, because
            // disposing a panel also disposes its child controls, which would destroy the buttons
            // reused by later selections.
            if (this.btnDelete != null)
            {
                this.btnDelete.Parent = null;
            }
            if (this.btnDisplay != null)
            {
                this.btnDisplay.Parent = null;
            }
            foreach (Control basePanel in this.listBase)
            {
                basePanel.Dispose();
            }
            this.listBase.Clear();
            this.listFlow.Clear();
            this.listControl.Clear();
            base.Content.Controls.Clear();
            // Content is collapsed to zero height and moved back to the top, so the next Add_Item
            // again places its row at the top.
            this.resizeWhenClear();
        }

        public void Add_AddButton()
        {
            ibutton button = new ibutton(new System.Drawing.Size(this.SIZE_ITEM.Width, Program.GetDpiHeight(this.SIZE_ITEM.Height)), Color.White, Color.DeepPink) {
                TextAlign = ContentAlignment.MiddleLeft,
                Font = this.FONT_BUTTON,
                Text = " + 追加",
                Margin = new Padding(0),
                TabStop = false
            };
            button.Click += new EventHandler(this.btn_Click);
            // The button is not added to listControl, so it cannot be selected and does not count
            // toward the thumb height in resizing_ScrollButton.
            this.Add_Item(button);
        }

        protected void Add_DeleteAndDisplayButtonTo(int index)
        {
            if (this.btnDelete == null)
            {
                this.btnDelete = new ibutton(new System.Drawing.Size(Program.GetDpiWidth(98f), Program.GetDpiHeight(this.SIZE_ITEM.Height)), Color.DeepSkyBlue, Color.DeepPink);
                this.btnDelete.Margin = Program.GetDpiPadding(new Padding(2, 0, 0, 0));
                this.btnDelete.TabStop = false;
                this.btnDelete.Font = this.FONT_BUTTON;
                this.btnDelete.Text = this.TextDelete;
                this.btnDelete.TextAlign = ContentAlignment.MiddleCenter;
                this.btnDelete.TabStop = false;
                this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            }
            if (this.btnDisplay == null)
            {
                this.btnDisplay = new ibutton(Program.GetDpiSize(new System.Drawing.Size(98, this.SIZE_ITEM.Height)), Color.DeepSkyBlue, Color.DeepPink);
                this.btnDisplay.Margin = Program.GetDpiPadding(new Padding(2, 0, 0, 0));
                this.btnDisplay.TabStop = false;
                this.btnDisplay.Font = this.FONT_BUTTON;
                this.btnDisplay.Text = this.TextDisplay;
                this.btnDisplay.TextAlign = ContentAlignment.MiddleCenter;
                this.btnDisplay.TabStop = false;
                this.btnDisplay.Click += new EventHandler(this.btnDisplay_Click);
            }
            this.btnDelete.Show();
            this.btnDisplay.Show();
            Control control = this.listControl[index];
            Control flow = this.listFlow[index];
            // The label gives up the width of both buttons and their margins; for example, a
            // 500-wide row with two 98-wide buttons, each with a left margin of 2, leaves 300 for
            // the label.
            control.Size = new System.Drawing.Size(((this.SIZE_ITEM.Width - (this.btnDelete.Width + this.btnDelete.Margin.Left)) - this.btnDelete.Margin.Right) - ((this.btnDisplay.Width + this.btnDisplay.Margin.Left) + this.btnDisplay.Margin.Right), Program.GetDpiHeight(this.SIZE_ITEM.Height));
            flow.Controls.Add(this.btnDelete);
            flow.Controls.Add(this.btnDisplay);
        }

        protected void Add_DeleteButtonTo(int index)
        {
            if (this.btnDelete == null)
            {
                this.btnDelete = new ibutton(Program.GetDpiSize(new System.Drawing.Size(this.WIDTH_BUTTON, this.SIZE_ITEM.Height)), Color.DeepSkyBlue, Color.DeepPink);
                this.btnDelete.Margin = Program.GetDpiPadding(new Padding(2, 0, 0, 0));
                this.btnDelete.TabStop = false;
                this.btnDelete.Font = this.FONT_BUTTON;
                this.btnDelete.Text = "削除";
                this.btnDelete.TextAlign = ContentAlignment.MiddleCenter;
                this.btnDelete.TabStop = false;
                this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            }
            this.btnDelete.Show();
            Control control = this.listControl[index];
            Control flow = this.listFlow[index];
            // For example, a 500-wide row with an 84-wide button and a left margin of 2 leaves a
            // label 414 wide; DeselectItem later restores the full width.
            control.Size = new System.Drawing.Size(((this.SIZE_ITEM.Width - this.btnDelete.Width) - this.btnDelete.Margin.Left) - this.btnDelete.Margin.Right, Program.GetDpiHeight(this.SIZE_ITEM.Height));
            flow.Controls.Add(this.btnDelete);
        }

        public virtual void Control_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressing on a row turns drag scrolling on; leaving the row or releasing the mouse
            // turns it off.
            this.panel_DetectScrollEnableStateChanged(this, true);
        }

        public virtual void Control_MouseLeave(object sender, EventArgs e)
        {
            this.panel_DetectScrollEnableStateChanged(this, false);
        }

        public virtual void Control_MouseMove(object sender, MouseEventArgs e)
        {
            // The delta is measured from the position of the previous move event, because
            // ptForCheckScroll is updated after each event whether or not it scrolled.
            int panelScrollValueX = e.X - this.ptForCheckScroll.X;
            int panelScrollValueY = e.Y - this.ptForCheckScroll.Y;
            // Only vertical movement scrolls, and only when the rows overflow the visible area;
            // the thumb is then repositioned to match the new offset.
            if ((panelScrollValueY != 0) && this.CheckEnableScroll())
            {
                this.panel_DetectScroll(this, panelScrollValueX, panelScrollValueY);
                this.resizing_ScrollButton();
            }
            this.ptForCheckScroll = e.Location;
        }

        public virtual void Control_MouseUp(object sender, MouseEventArgs e)
        {
            this.panel_DetectScrollEnableStateChanged(this, false);
            Control item = (Control) sender;
            // Releasing on the selected row hides the inner buttons and deselects it, and
            // releasing on any other row selects that row. A release therefore also selects after
            // a drag.
            if (this.listControl.IndexOf(item) == this.index_selected)
            {
                this.HideSpecialFunction();
                this.DeselectItem(this.listControl.IndexOf(item));
            }
            else
            {
                this.SelectItem(this.listControl.IndexOf(item));
            }
        }

        protected void Add_DisplayButtonTo(int index)
        {
            if (this.btnDisplay == null)
            {
                this.btnDisplay = new ibutton(Program.GetDpiSize(new System.Drawing.Size(this.WIDTH_BUTTON, this.SIZE_ITEM.Height)), Color.DeepSkyBlue, Color.DeepPink);
                this.btnDisplay.Margin = new Padding(2, 0, 0, 0);
                this.btnDisplay.TabStop = false;
                this.btnDisplay.Font = this.FONT_BUTTON;
                this.btnDisplay.Text = "表示";
                this.btnDisplay.TextAlign = ContentAlignment.MiddleCenter;
                this.btnDisplay.TabStop = false;
                this.btnDisplay.Click += new EventHandler(this.btnDisplay_Click);
            }
            this.btnDisplay.Show();
            Control control = this.listControl[index];
            Control flow = this.listFlow[index];
            control.Size = new System.Drawing.Size(((this.SIZE_ITEM.Width - this.btnDisplay.Width) - this.btnDisplay.Margin.Left) - this.btnDisplay.Margin.Right, Program.GetDpiHeight(this.SIZE_ITEM.Height));
            flow.Controls.Add(this.btnDisplay);
        }

        public virtual void Add_Item(Control ctrl)
        {
            // Each row is a base panel at the current bottom of Content, holding a flow panel with
            // the control and a separator brought to the front along its last scaled pixel row.
            ipanel_flow flow = new ipanel_flow {
                Size = new System.Drawing.Size(this.SIZE_ITEM.Width, Program.GetDpiHeight(this.SIZE_ITEM.Height)),
                Dock = DockStyle.Fill
            };
            flow.Controls.Add(ctrl);
            ipanel separator = new ipanel {
                Size = new System.Drawing.Size(this.SIZE_ITEM.Width, Program.GetDpiHeight(1)),
                BorderWidth = 0,
                BackColor = this.COLOR_BACK,
                Location = new System.Drawing.Point(0, Program.GetDpiHeight(this.SIZE_ITEM.Height - 1))
            };
            ipanel basePanel = new ipanel {
                Size = new System.Drawing.Size(this.SIZE_ITEM.Width, Program.GetDpiHeight(this.SIZE_ITEM.Height)),
                Location = new System.Drawing.Point(0, base.Content.Size.Height),
                BackColor = Color.White,
                BorderWidth = 0
            };
            basePanel.Controls.Add(flow);
            basePanel.Controls.Add(separator);
            separator.BringToFront();
            this.listBase.Add(basePanel);
            this.listFlow.Add(flow);
            base.Content.Controls.Add(basePanel);
            // Content grows by one scaled row height per call, which is what places the next row
            // below this one.
            base.Content.Size = new System.Drawing.Size(this.SIZE_ITEM.Width, base.Content.Height + Program.GetDpiHeight(this.SIZE_ITEM.Height));
            this.resizing_ScrollButton();
        }

        public void Add_String(string item)
        {
            Label label = new Label {
                Size = new System.Drawing.Size(this.SIZE_ITEM.Width, Program.GetDpiHeight(this.SIZE_ITEM.Height)),
                TextAlign = ContentAlignment.MiddleLeft,
                Font = this.FONT_TEXT,
                Text = item,
                Margin = new Padding(0),
                ForeColor = Color.Black,
                BackColor = Color.Transparent
            };
            this.listControl.Add(label);
            label.MouseLeave += new EventHandler(this.Control_MouseLeave);
            label.MouseUp += new MouseEventHandler(this.Control_MouseUp);
            label.MouseDown += new MouseEventHandler(this.Control_MouseDown);
            label.MouseMove += new MouseEventHandler(this.Control_MouseMove);
            this.Add_Item(label);
        }

        public void DeselectItem()
        {
            // Does nothing when no row is selected.
            if (this.index_selected >= 0)
            {
                this.DeselectItem(this.index_selected);
            }
        }

        public void DeselectItem(int index)
        {
            if (index >= 0)
            {
                Control control = this.listControl[index];
                // Restores the full row width taken by an inner button and the white background,
                // then raises ListUnselected with the row's index.
                control.Size = new System.Drawing.Size(this.SIZE_ITEM.Width, Program.GetDpiHeight(this.SIZE_ITEM.Height));
                control.BackColor = Color.White;
                this.index_selected = -1;
                if (this.ListUnselected != null)
                {
                    this.ListUnselected(this, index);
                }
            }
        }

        public void HideSpecialFunction()
        {
            if (this.btnDelete != null)
            {
                this.btnDelete.Hide();
            }
            if (this.btnDisplay != null)
            {
                this.btnDisplay.Hide();
            }
        }

        public virtual void ipanel_list_SizeChanged(object sender, EventArgs e)
        {
            this.panelHeader.Location = new Point(base.BorderWidth, base.BorderWidth);
            this.panelContent.Size = new System.Drawing.Size((this.Width - (base.BorderWidth * 2)) - Program.GetDpiWidth((float) base.WIDTH_SCROLL), (this.Height - this.panelHeader.Height) - (base.BorderWidth * 2));
            this.panelContent.Location = new Point(base.BorderWidth, base.BorderWidth + this.panelHeader.Height);
            base.Content.Size = new System.Drawing.Size(this.Width - (base.BorderWidth * 2), base.Content.Height);
            base.Content.Location = new Point(0, 0);
            // The row width is derived from the control's width minus the two borders and the
            // scroll bar width, and each existing row panel is resized from it so rows follow the
            // control's width.
            this.SIZE_ITEM.Width = base.Content.Size.Width - Program.GetDpiWidth((float) base.WIDTH_SCROLL);
            foreach (Control control in base.Content.Controls)
            {
                control.Width = this.SIZE_ITEM.Width - Program.GetDpiWidth((float) base.WIDTH_SCROLL);
            }
            this.panelScroll.BorderWidth = 0;
            this.panelScroll.BackColor = Color.LightGray;
            this.panelScroll.Location = new Point(this.panelContent.Width + base.BorderWidth, this.panelHeader.Height + base.BorderWidth);
            this.panelScroll.Size = new System.Drawing.Size(Program.GetDpiWidth((float) base.WIDTH_SCROLL), this.panelContent.Height);
            this.resizing_ScrollButton();
        }

        public virtual void resizeWhenClear()
        {
            base.Content.Size = new System.Drawing.Size(this.SIZE_ITEM.Width, 0);
            base.Content.Location = new Point(0, 0);
        }

        public void resizing_ScrollButton()
        {
            // When every row fits, the thumb fills the track, less a small inset.
            if (this.panelContent.Height >= base.Content.Height)
            {
                this.panelScrollButton.Size = new System.Drawing.Size(Program.GetDpiWidth((float) (base.WIDTH_SCROLL - 4)), this.panelContent.Height - Program.GetDpiHeight(4));
            }
            else
            {
                float height = this.panelContent.Height;
                // The overflow is computed from the number of labels in listControl times the
                // scaled row height, not from Content's actual height.
                float contentHeight = this.listControl.Count * Program.GetDpiHeight(this.SIZE_ITEM.Height);
                float overflow = (contentHeight - height) + Program.GetDpiHeight(4);
                float ratio = overflow / (height + Program.GetDpiHeight(4));
                // Example with unscaled values: a 400-high view and 20 rows of 38 give
                // contentHeight 760, overflow 364, ratio about 0.90 and a thumb 39 high. The floor
                // of 8 keeps the thumb visible for long lists.
                int buttonHeight = (int) (height - (height * ratio));
                if (buttonHeight < Program.GetDpiHeight(8))
                {
                    buttonHeight = Program.GetDpiHeight(8);
                }
                this.panelScrollButton.Size = new System.Drawing.Size(Program.GetDpiWidth((float) (base.WIDTH_SCROLL - 4)), buttonHeight - Program.GetDpiHeight(4));
                // The scroll offset is divided by the thumb's travel range: continuing the
                // example, an offset of 200 over 399 gives about 0.50, so buttonTop is 200. Tops
                // past either end are clamped to the track.
                float position = (-1 * base.Content.Location.Y) / ((overflow + buttonHeight) - Program.GetDpiHeight(4));
                int buttonTop = (int) (height * position);
                if (buttonTop <= 0)
                {
                    this.panelScrollButton.Location = new Point(Program.GetDpiWidth(2f), 0);
                }
                else if (((buttonTop + buttonHeight) - Program.GetDpiHeight(4)) >= (height - Program.GetDpiHeight(4)))
                {
                    this.panelScrollButton.Location = new Point(Program.GetDpiWidth(2f), ((int) height) - buttonHeight);
                }
                else
                {
                    this.panelScrollButton.Location = new Point(Program.GetDpiWidth(2f), buttonTop);
                }
            }
        }

        public void ScrollToIndex(int index)
        {
            // The target offset is the scaled height of index rows; for example, index 3 scrolls
            // so that the fourth row is at the top.
            Point pt = new Point(0, Program.GetDpiHeight(this.SIZE_ITEM.Height * index));
            base.ScrollToPoint(pt);
        }

        public void SelectItem(int index)
        {
            Control control = this.listControl[index];
            // DeselectItem runs for every row, so ListUnselected is raised once per row before
            // ListSelected. The inner buttons are hidden only when the loop reaches the previously
            // selected row.
            for (int i = 0; i < this.listControl.Count; i++)
            {
                if (i == this.index_selected)
                {
                    this.HideSpecialFunction();
                    this.DeselectItem(i);
                }
                else
                {
                    this.DeselectItem(i);
                }
            }
            // The selected index must be stored before the inner buttons are added, because the
            // Add_*To methods size and fill the row at that index.
            this.index_selected = index;
            control.BackColor = this.COLOR_SELECTED;
            switch (this.inner)
            {
                case InnerButton.Display:
                    this.Add_DisplayButtonTo(this.index_selected);
                    break;

                case InnerButton.Delete:
                    this.Add_DeleteButtonTo(this.index_selected);
                    break;

                case InnerButton.DeleteDisplay:
                    this.Add_DeleteAndDisplayButtonTo(this.index_selected);
                    break;
            }
            if (this.ListSelected != null)
            {
                this.ListSelected(this, this.index_selected);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.ListInnerButtonDelete != null)
            {
                this.ListInnerButtonDelete(sender, e);
                // The thumb is resized after the handler runs, so that any change the handler made
                // to the rows is reflected; with no handler attached nothing happens.
                this.resizing_ScrollButton();
            }
        }

        private void btnDisplay_Click(object sender, EventArgs e)
        {
            if (this.ListInnerButtonDisplay != null)
            {
                this.ListInnerButtonDisplay(sender, e);
            }
        }

        public void Set_String(int index, string item)
        {
            // The cast succeeds for rows made by Add_String. Another control type in listControl
            // throws InvalidCastException, and an index out of range throws
            // ArgumentOutOfRangeException.
            Label label = (Label) this.listControl[index];
            label.Text = item;
        }

        private void btn_Click(object sender, EventArgs e)
        {
        }

        public enum InnerButton
        {
            None,
            Display,
            Delete,
            DeleteDisplay
        }

        /// <summary>
        /// The index passed is the row's position in listControl.
        /// </summary>
        public delegate void ListSelectedHandler(object sender, int index);

        public delegate void ListUnselectedHandler(object sender, int index);
    }
}
