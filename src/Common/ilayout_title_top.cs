/*
 * Frames a supplied control under a centered bold title in a two-row table and draws a solid
 * border around the whole. Both constructors size the frame to the content width by header plus
 * content height. They put the title label in panel1 in row 0 and the control in row 1, and hook
 * Click so that clicking the frame focuses the wrapped control. They differ only in how much the
 * wrapped control is shrunk to leave room for the border.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    class ilayout_title_top : itablelayoutpanel
    {
        private int WIDTH_BORDER = 2;
        private Label lblTitle;
        /// <summary>
        /// The point size scales with Program.SCALING_FACTOR; a factor of 1.5 gives an 18-point
        /// bold title.
        /// </summary>
        private Font FONT_TITLE_TEXT = new Font(fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
        public Control ctrlIn;
        public Control TitleControl { get { return lblTitle; } }
        private ipanel panel1;
        public Color TitleColor
        {
            set
            {
                panel1.BackColor = value;
            }
        }

        /// <summary>
        /// Sets both the frame border colour used by OnPaint and panel1's border colour; the
        /// constructors set panel1's border width to 0.
        /// </summary>
        public Color TitleBorderColor
        {
            set
            {
                this.BorderColor = value;
                panel1.BorderColor = value;
            }
        }

        public ilayout_title_top(string title, Size header, Control ctrl, Size content)
        {
            // BorderWidth comes from Program.GetDpiWidth of 2 pixels and is used both to shrink
            // ctrl and by OnPaint.
            BorderWidth = Program.GetDpiWidth(WIDTH_BORDER);
            this.Size = new Size(content.Width, header.Height + content.Height);
            this.BackColor = Color.White;
            ctrlIn = ctrl;
            panel1 = new ipanel();
            this.lblTitle = new Label();
            lblTitle.Text = title;
            lblTitle.Font = FONT_TITLE_TEXT;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.ForeColor = Color.Black;
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            lblTitle.Margin = new Padding(0);
            panel1.Controls.Add(lblTitle);

            
            panel1.Margin = new Padding(0);
            panel1.BorderWidth = 0;
            panel1.Dock = DockStyle.Fill;
            panel1.Anchor = AnchorStyles.None;
            panel1.Size = new Size(content.Width, header.Height);

            ctrl.BackColor = Color.White;
            ctrl.Margin = new Padding(0, 0, 0, 0);
            ctrl.Dock = DockStyle.Fill;
            ctrl.Anchor = AnchorStyles.None;
            // Leaves room for the left and right borders and one border width of height. If
            // BorderWidth is 2, a 200×100 content size gives the control 196×98.
            ctrl.Size = new Size(content.Width - BorderWidth * 2, content.Height -  BorderWidth);

            // The two absolute row heights add up to the height set above, so the table has no
            // spare height to share out.
            RowStyles.Add(new RowStyle(SizeType.Absolute, header.Height));
            RowStyles.Add(new RowStyle(SizeType.Absolute, content.Height));
            Controls.Add(panel1, 0, 0);
            Controls.Add(ctrl, 0, 1);

            this.DoubleClick += new EventHandler(ilayout_title_top_DoubleClick);
            this.Click += new EventHandler(ilayout_title_top_Click);
        }
        /// <summary>
        /// The extra forcombo value is added to the raw border width before the DPI height scaling.
        /// The width cut scales twice the raw border width instead of using BorderWidth.
        /// </summary>
        public ilayout_title_top(string title, Size header, Control ctrl, Size content, int forcombo)
        {
            BorderWidth = Program.GetDpiWidth(WIDTH_BORDER);
            this.Size = new Size(content.Width, header.Height + content.Height);
            this.BackColor = Color.White;
            ctrlIn = ctrl;
            panel1 = new ipanel();
            this.lblTitle = new Label();
            lblTitle.Text = title;
            lblTitle.Font = FONT_TITLE_TEXT;
            lblTitle.BackColor = Color.Transparent;
            lblTitle.ForeColor = Color.Black;
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            lblTitle.Margin = new Padding(0);
            panel1.Controls.Add(lblTitle);


            panel1.Margin = new Padding(0);
            panel1.BorderWidth = 0;
            panel1.Dock = DockStyle.Fill;
            panel1.Anchor = AnchorStyles.None;
            panel1.Size = new Size(content.Width, header.Height);

            ctrl.BackColor = Color.White;
            ctrl.Margin = new Padding(0, 0, 0, 0);
            ctrl.Dock = DockStyle.Fill;
            ctrl.Anchor = AnchorStyles.None;
            ctrl.Size = new Size(content.Width - Program.GetDpiWidth(WIDTH_BORDER * 2), content.Height - Program.GetDpiHeight(WIDTH_BORDER+forcombo));
            RowStyles.Add(new RowStyle(SizeType.Absolute, header.Height));
            RowStyles.Add(new RowStyle(SizeType.Absolute, content.Height));
            Controls.Add(panel1, 0, 0);
            Controls.Add(ctrl, 0, 1);

            this.DoubleClick += new EventHandler(ilayout_title_top_DoubleClick);
            this.Click += new EventHandler(ilayout_title_top_Click);
        }

        void ilayout_title_top_Click(object sender, EventArgs e)
        {
            ctrlIn.Focus();
        }

        void ilayout_title_top_DoubleClick(object sender, EventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A BorderWidth of 0 or less skips drawing. Otherwise all four sides get the same
            // colour, width and solid style over the client rectangle.
            if (BorderWidth > 0)
            {
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle, BorderColor,
                                                                         BorderWidth, ButtonBorderStyle.Solid, //left
                                                                         BorderColor, BorderWidth, ButtonBorderStyle.Solid,//top
                                                                         BorderColor, BorderWidth, ButtonBorderStyle.Solid,//right
                                                                         BorderColor, BorderWidth, ButtonBorderStyle.Solid);//bottom
            }
        }

    }
}
