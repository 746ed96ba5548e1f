/*
 * Builds a bordered panel that looks like a dialog window: a two-row table, inset by the border
 * width, holds a white title strip and a white main area, and the title strip carries a centred
 * title label and a close button. The constructor lays out every part at the default 960 by 420
 * size, scaled through the Program DPI helpers, and then subscribes two handlers. After that, any
 * control a caller adds to the window itself is moved into the main area. A resize recentres the
 * label and puts the close button back at the right edge, and a click on that button is forwarded
 * as ClickClose.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    class ipanel_window : ipanel
    {
        private static int SIZE_WINDOW_DEFAULT_X = 0;
        private static int SIZE_WINDOW_DEFAULT_Y = 0;
        private static int SIZE_WINDOW_DEFAULT_WIDTH = 960;
        private static int SIZE_WINDOW_DEFAULT_HEIGHT = 420;

        private static Size SIZE_BUTTON_CLOSE = new Size(70, 55);
        private static int MARGIN_BUTTON_RIGHT = 30;

        private static int HEIGHT_TITLE = 60;
        private static Size SIZE_LABEL_TITLE = new Size(400, 45);

        Color COLOR_BORDER = Color.Black;
        Color COLOR_LABEL_TEXT = Color.FromArgb(0, 92, 136);
        /// <summary>
        /// Created for each window, with the point size multiplied by the program-wide scaling
        /// factor.
        /// </summary>
        Font FONT_LABEL_TITLE = new Font(fenmevik.Properties.Resources.DefaultFont, 18f * Program.SCALING_FACTOR, FontStyle.Bold);

        private itablelayoutpanel panelBase;
        private ipanel panelTitle;
        private ipanel panelMain;

        private System.Windows.Forms.Label labelTitle;
        private ibutton buttonClose;


        /// <summary>
        /// ウィンドウタイトル
        /// </summary>
        public string Title
        {
            get { return labelTitle.Text; }
            set { labelTitle.Text = value; }
        }

        /// <summary>
        /// メインエリアのカラー
        /// </summary>
        public Color MainBackColor
        {
            get { return panelMain.BackColor; }
            set { panelMain.BackColor = value; }
        }

        public event EventHandler ClickClose;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ipanel_window()
        {
            this.BackColor = Color.Transparent;

            // ウィンドウの枠
            this.BorderWidth = Program.GetDpiWidth(2);

            // ウィンドウサイズは使われるので必須
            this.Size = Program.GetDpiSize(new Size(SIZE_WINDOW_DEFAULT_WIDTH, SIZE_WINDOW_DEFAULT_HEIGHT));


            // ベースのパネル
            this.panelBase = new itablelayoutpanel();
            this.panelBase.BackColor = Color.Transparent;
            // Offsetting by the border width and shrinking by twice that width keeps the table
            // inside the window's own border; with a 2-pixel border the DPI helpers leave
            // unchanged, the table is 956 wide at x = 2.
            this.panelBase.Location = new Point(this.BorderWidth, this.BorderWidth);
            this.panelBase.BorderColor = COLOR_BORDER;
            this.panelBase.Size = new Size(Program.GetDpiWidth(SIZE_WINDOW_DEFAULT_WIDTH) - this.BorderWidth * 2, Program.GetDpiHeight(SIZE_WINDOW_DEFAULT_HEIGHT) - this.BorderWidth * 2);
            this.panelBase.RowCount = 2;
            this.panelBase.Margin = new Padding(BorderWidth);
            // Row 0 is fixed at the title height; row 1 is the only percentage row, so it takes
            // all the remaining height whatever its percentage value.
            this.panelBase.RowStyles.Add(new RowStyle(SizeType.Absolute, Program.GetDpiHeight(HEIGHT_TITLE)));
            
            this.panelBase.RowStyles.Add(new RowStyle(SizeType.Percent, Program.GetDpiHeight(100)));


            // タイトルとメインのパネル
            this.panelTitle = new ipanel();
            this.panelTitle.Size = Program.GetDpiSize(new Size(SIZE_WINDOW_DEFAULT_WIDTH, HEIGHT_TITLE));
            this.panelTitle.Margin = new Padding(0);
            this.panelTitle.BackColor = Color.White;
            this.panelTitle.BorderWidth = 0;
            this.panelTitle.Dock = DockStyle.Fill;
            
            this.panelMain = new ipanel();
            this.panelMain.Size = Program.GetDpiSize(new Size(SIZE_WINDOW_DEFAULT_WIDTH, SIZE_WINDOW_DEFAULT_HEIGHT - HEIGHT_TITLE));
            this.panelMain.Margin = new Padding(0);
            this.panelMain.BackColor = Color.White;
            this.panelMain.BorderWidth = 0;
            this.panelMain.Dock = DockStyle.Fill;

            // Added in this order, the table puts the title strip in row 0 and the main area in
            // row 1.
            panelBase.Controls.Add(panelTitle);
            panelBase.Controls.Add(panelMain);


            // タイトルのラベル
            this.labelTitle = new Label();
            this.labelTitle.Size = Program.GetDpiSize(SIZE_LABEL_TITLE);
            this.labelTitle.Text = "";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelTitle.ForeColor = this.COLOR_LABEL_TEXT;
            this.labelTitle.Font = FONT_LABEL_TITLE;
            // Centres the label across the whole window width and aligns its bottom with the
            // bottom of the title strip; with sizes the DPI helpers leave unchanged that gives x =
            // 960/2 - 400/2 = 280 and y = 60 - 45 = 15.
            this.labelTitle.Location = new Point(this.Width / 2 - this.labelTitle.Width / 2, this.panelTitle.Height - this.labelTitle.Height);
            this.labelTitle.BackColor = Color.Transparent;


            // 閉じるボタン
            Image imgNormal = Properties.Resources.titlebar_btn_1_1;
            Image imgHover = Properties.Resources.titlebar_btn_1_1;
            Image imgPress = Properties.Resources.titlebar_btn_1_1;

            this.buttonClose = new ibutton(Program.GetDpiSize(SIZE_BUTTON_CLOSE), imgNormal, imgHover, imgPress);
            // Right-aligns the button inside the title strip and leaves the right margin free;
            // unscaled, 960 - 70 - 30 gives x = 860 at the top edge.
            this.buttonClose.Location = new Point(this.panelTitle.Width - this.buttonClose.Width - Program.GetDpiWidth(MARGIN_BUTTON_RIGHT), 0);
            this.buttonClose.TabStop = false;

            panelTitle.Controls.Add(labelTitle);
            panelTitle.Controls.Add(buttonClose);


            // 呼ばれるので必須
            buttonClose.Click += buttonClose_Click;

            // panelBase is added before the ControlAdded handler is attached; if the handler were
            // attached first, it would try to move panelBase into panelMain, which is panelBase's
            // own child.
            Controls.Add(panelBase);

            // ウィンドウサイズが変わったらボタン位置を調整
            this.SizeChanged += this.ipanel_window_SizeChanged;
            // パーツを追加したらMainに追加する
            this.ControlAdded += this.ipanel_window_ControlAdded;
        }

        /// <summary>
        /// パネルを追加したらタイトルではなくメインに追加するのが親切
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ipanel_window_ControlAdded(object sender, ControlEventArgs e)
        {
            // Adding the control to panelMain takes it out of this window's Controls, so a
            // caller's Controls.Add on the window places the control in the main area.
            panelMain.Controls.Add(e.Control);
        }
        
        /// <summary>
        /// closeボタンを押したら呼ばれるメソッド　Eventを用意
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Subscribers receive the close button as sender, not the window.
            if (this.ClickClose != null)
            {
                this.ClickClose(sender, e);
            }
        }

        /// <summary>
        /// ウィンドウサイズが変わったときの調整
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ipanel_window_SizeChanged(object sender, EventArgs e)
        {
            // Only positions change here, and both use the same formulas as the constructor with
            // the sizes current at the time of the resize.
            this.ResizingTitleLabel();
            this.RepositioningCloseButton();
        }

        /// <summary>
        /// ウィンドウサイズが変わったときのタイトルラベルの調整
        /// </summary>
        private void ResizingTitleLabel()
        {
            // On resize the label's top is set to the title strip height minus the label height,
            // as in the constructor.
            this.labelTitle.Location = new Point(this.Width / 2 - this.labelTitle.Width / 2, this.panelTitle.Height - this.labelTitle.Height);
        }

        /// <summary>
        /// ウィンドウサイズが変わったときのcloseボタンの調整
        /// </summary>
        private void RepositioningCloseButton()
        {
            // Uses the title strip's width, not the window's, so the button follows whatever width
            // the title strip has when the resize happens.
            this.buttonClose.Location = new Point(this.panelTitle.Width - this.buttonClose.Width - Program.GetDpiWidth(MARGIN_BUTTON_RIGHT), 0);
        }

    }
}
