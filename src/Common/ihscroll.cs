/*
 * Places every control added to this panel left to right in wrapping rows inside panelContent,
 * which sits beside a fixed-width panelScroll column. The constructor builds the two-column table
 * first and only then subscribes to ControlAdded, so later additions pass through the handler. The
 * handler places each control and moves it into panelContent.
 */
using fenmevik.Properties;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    class ihscroll : ipanel
    {
        TableLayoutPanel tablePane;
        ipanel panelContent;
        ipanel panelScroll;

        /// <summary>
        /// Absolute pixel width of the second table column holding panelScroll; the first column
        /// takes 100 percent of what remains.
        /// </summary>
        private int WIDTH_HSCROLL = 80;
        
        private int Gap = 5;

        /// <summary>
        /// Running flow cursor kept across ControlAdded calls. CurrentWidth is the x used in the
        /// current row, CurrentHeight is the row's top, and MaxHeight is the tallest control in the
        /// row; placed controls are never moved again.
        /// </summary>
        private int CurrentWidth;
        private int CurrentHeight;
        private int MaxHeight;

        public Color ColorContentBackground
        {
            get { return panelContent.BackColor; }
            set { panelContent.BackColor = value; }
        }

        public Color ColorScrollBackground
        {
            get { return panelScroll.BackColor; }
            set { panelScroll.BackColor = value; }
        }

        public Color ColorContentBorder
        {
            get { return panelContent.BorderColor; }
            set { panelContent.BorderColor = value; }
        }
        public int BorderWidthContent
        {
            get { return panelContent.BorderWidth; }
            set { panelContent.BorderWidth = value; }
        }
        public int BorderWidthScroll
        {
            get { return panelScroll.BorderWidth; }
            set {   panelScroll.BorderWidth = value; }
        }

        public ihscroll()
        {
            BorderWidth = 0;
            this.BackColor = Color.Red;

            panelContent = new ipanel();
            panelContent.BackColor = Color.White;
            panelContent.Dock = DockStyle.Fill;
            panelContent.BorderColor = Color.Black;
            panelContent.Margin = new Padding(0);
            panelContent.AutoScroll = false;

            panelScroll = new ipanel();
            panelScroll.BorderWidth = 0;
            panelScroll.BackColor = Color.Pink;
            panelScroll.Dock = DockStyle.Fill;
            panelScroll.BorderColor = Color.Black;
            panelScroll.Margin = new Padding(0);

            tablePane = new TableLayoutPanel();
            tablePane.BackColor = Color.Red;
            tablePane.Size = this.Size;
            tablePane.Dock = DockStyle.Fill;
            tablePane.BackColor = Color.Transparent;
            tablePane.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
            tablePane.Margin = new Padding(0, 0, 0, 0);
            tablePane.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            tablePane.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, WIDTH_HSCROLL));

            tablePane.Controls.Add(panelContent, 0, 0);
            tablePane.Controls.Add(panelScroll, 1, 0);

            // tablePane is added before the handler is attached, so it stays a direct child and is
            // not put into the flow.
            this.Controls.Add(tablePane);

            this.ControlAdded += ihscroll_ControlAdded;

        }

        void ihscroll_ControlAdded(object sender, ControlEventArgs e)
        {
            // Rows wrap against panelContent's width at the moment of adding. With Gap 5, width
            // 300 and 100×40 controls, the first two go to x 5 and 110; then 210+100 exceeds 300,
            // so the third starts a new row at x 5, y 50.
            if (CurrentWidth + e.Control.Width > panelContent.Width)
            {
                CurrentHeight += MaxHeight + Gap;
                CurrentWidth = 0;
                MaxHeight = 0;
            }
            if (e.Control.Height > MaxHeight)
                MaxHeight = e.Control.Height;
            int x = CurrentWidth + Gap;
            int y = CurrentHeight + Gap;
            e.Control.Location = new Point(x, y);
            CurrentWidth += e.Control.Width + Gap;
            // Adding the control to panelContent takes it out of this panel's own Controls.
            panelContent.Controls.Add(e.Control);
        }
    }
}
