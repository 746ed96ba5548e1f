/*
 * A borderless form for the application's screens. initialize sizes it from the 1024 by 768
 * default through Program.GetWindowSize, puts it at the origin, adds a title panel, and routes the
 * title's close click to DialogResult.Cancel and the ClickedClose event. In PC mode the window
 * stays on top, is three pixels smaller in each direction, and can be dragged by its title label
 * through the MouseDown and MouseMove handlers. OnPaint draws a black border BoudaryWidth pixels
 * wide, and the title is kept as wide as the window on every resize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    class iwindow : Form
    {
        private static int SIZE_WINDOW_DEFAULT_X = 0;
        private static int SIZE_WINDOW_DEFAULT_Y = 0;
        public static int SIZE_WINDOW_DEFAULT_WIDTH  = 1024;
        public static int SIZE_WINDOW_DEFAULT_HEIGHT = 768;
        /// <summary>
        /// Static, so every window shares one value; PC mode resets it to 1, and otherwise it
        /// scales the default size.
        /// </summary>
        public static float FORPC_SIZE = 1f;

        private TableLayoutPanel tablePane;
        public ipanel_title viewTitle;
        public Panel viewPanel;

        private Point mousePoint;//マウスポインタの位置

        public Control Mainpane {
            get { return this; }
        }

        /// <summary>
        /// ウィンドウタイトル
        /// </summary>
        public string Title
        {
            get { return this.viewTitle.Title; }
            set { this.viewTitle.Title = value; }
        }

        public Color TitleColor
        {
            get { return this.viewTitle.BackColor; }
            set { this.viewTitle.BackColor = value; }
        }

        public int TitleBorderWidth
        {
            get { return this.viewTitle.BorderWidth; }
            set { this.viewTitle.BorderWidth = value; }
        }

        public event EventHandler ClickedClose;


        protected void initialize(ipanel_title homeTitle, bool bHomeBtn, bool bBackBtn, bool bCloseBtn, bool bMinimizedBtn)
        {
            if (Program.forpc) {
                FORPC_SIZE = 1f;
                // Example: with FORPC_SIZE at 1 this asks for 1021 by 765 before GetWindowSize
                // adjusts the size.
                Size = Program.GetWindowSize(new Size((int)(SIZE_WINDOW_DEFAULT_WIDTH * FORPC_SIZE - 3f), (int)(SIZE_WINDOW_DEFAULT_HEIGHT * FORPC_SIZE - 3f)));
            }
            else {
                // With the default factor of 1 this asks for 1024 by 768.
                Size = Program.GetWindowSize(new Size((int)(SIZE_WINDOW_DEFAULT_WIDTH * FORPC_SIZE), (int)(SIZE_WINDOW_DEFAULT_HEIGHT * FORPC_SIZE)));
            }
            Location = Program.GetDpiPoint(new Point(SIZE_WINDOW_DEFAULT_X, SIZE_WINDOW_DEFAULT_Y));
            FormBorderStyle = FormBorderStyle.None;

            if (Program.forpc) {
                TopMost = true;
            }

            this.AutoSize = false;
            this.MaximizeBox = false;
            

            // ウィンドウコントロール生成
            viewTitle = new ipanel_title("", homeTitle, bHomeBtn, bBackBtn, bCloseBtn, false, bMinimizedBtn);
            viewTitle.Margin = new Padding(0);
            this.Controls.Add(viewTitle);
            viewTitle.ClickClose += viewTitle_ClickClose;
            if (Program.forpc) {
                // Only the label gets the drag handlers, so in PC mode the window moves only when
                // it is dragged by its title text.
                viewTitle.lblTitle.MouseDown += this.iwindow_MouseDown;
                viewTitle.lblTitle.MouseMove += this.iwindow_MouseMove;
            }

            this.ControlAdded += iwindow_ControlAdded;
            this.SizeChanged += iwindow_SizeChanged;
        }

        /// <summary>
        /// タイトルを非表示
        /// </summary>
        public void HideTitle()
        {
            this.viewTitle.Hide();
            // tablePane is not set anywhere in this class, so its row is collapsed only when it
            // exists.
            if (this.tablePane != null)
            {
                this.tablePane.RowStyles[0].Height = 0;
            }
        }

        /// <summary>
        /// ウィンドウの大きさが変わったときにTitleの大きさも変更する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void iwindow_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the title exactly as wide as the whole form.
            this.viewTitle.Width = this.Size.Width;
        }

        void iwindow_ControlAdded(object sender, ControlEventArgs e)
        {
        }

        void viewTitle_ClickClose(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it was shown with ShowDialog; the event is
            // raised after this value is set.
            this.DialogResult = DialogResult.Cancel;
            if (this.ClickedClose != null)
            {
                this.ClickedClose(sender, e);
            }
        }

        /// <summary>
        /// Defaults to 5; a value of 0 or less stops OnPaint from drawing the border.
        /// </summary>
        public int BoudaryWidth = 5;
        public iwindow(ipanel_title homeTitle, bool bHomeBtn, bool bBackBtn, bool bCloseBtn, bool bMinimizedBtn)
        {
            initialize(homeTitle, bHomeBtn, bBackBtn, bCloseBtn, bMinimizedBtn);
        }

        public void AddControlToMainpane(Control ctrl)
        {
            // Mainpane is the form itself, so the control goes straight into the form's Controls.
            this.Mainpane.Controls.Add(ctrl);
        }
        public void AddControl(Control ctrl)
        {
            var popup = ctrl as ipanel_popup;
            if (popup != null)
            {
                // viewPanel is not assigned in this class, so it must be set before this method is
                // called.
                this.viewPanel.Controls.Add(popup);
            }
            else
            { 
                this.viewPanel.Controls.Add(ctrl);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (BoudaryWidth > 0)
            {
                // Drawn in black, within the client rectangle, on all four sides.
                ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                    Color.Black, BoudaryWidth, ButtonBorderStyle.Solid,
                    Color.Black, BoudaryWidth, ButtonBorderStyle.Solid,
                    Color.Black, BoudaryWidth, ButtonBorderStyle.Solid,
                    Color.Black, BoudaryWidth, ButtonBorderStyle.Solid);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // iwindow
            // 
            this.ClientSize = new System.Drawing.Size(278, 244);
            this.Name = "iwindow";
            this.Text = "顧客管理ソフト";
            Load += new System.EventHandler(this.iwindow_Load);
            Shown += new System.EventHandler(this.iwindow_Shown);
            this.ResumeLayout(false);

        }

        private void iwindow_Load(object sender, EventArgs e)
        {
        }

        private void iwindow_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// マウスダウンで位置を取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void iwindow_MouseDown(object sender, MouseEventArgs e) {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                // The point is in the label's coordinates and serves as the grab offset for the
                // moves that follow.
                mousePoint = new Point(e.X, e.Y);
            }
        }

        /// <summary>
        /// マウスを移動させたら移動した分だけフォームを移動する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void iwindow_MouseMove(object sender, MouseEventArgs e) {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {
                // The label moves with the form, so e.X minus the stored X is how far the pointer
                // has moved since the last step; pressing at (10, 5) and moving to (14, 5) shifts
                // the form 4 pixels to the right.
                this.Left += e.X - mousePoint.X;
                this.Top += e.Y - mousePoint.Y;
                // TopMost is set again on every drag step.
                TopMost = true;
            }
        }
    }
}
