/*
 * Builds a fixed-height title bar holding a centred title label and four image buttons (close,
 * home, back and minimise), each shown or hidden by a constructor flag. Buttons are laid out from
 * the right edge, and the label is narrowed by the visible back and home widths; both are redone
 * on every resize. Titles can be chained through mHomeWindowTitle. Home walks up that chain
 * raising each title's ClickClose, and back raises only this title's ClickClose. Close either
 * exits the application or, on a calendar title, behaves like back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    public class ipanel_title : ipanel
    {
        public ipanel_title mHomeWindowTitle = null;
        public PictureBox gscanTabLogo;
        public Label lblTitle;
        public ibutton btnClose, btnHome, btnBack, btnMinimized;
        private bool mbCalendar = false;

        /// <summary>
        /// Read only in the constructor, so changing it affects only titles created afterwards.
        /// </summary>
        public static System.Drawing.Color clrBackground = System.Drawing.Color.FromArgb(77, 77, 77);
        /// <summary>
        /// Design-size values that the constructor scales through Program.GetDpiSize. The button
        /// sizes below copy SIZE_HEIGHT when the class initialises, so later changes to it do not
        /// resize them.
        /// </summary>
        public static int SIZE_WIDTH = 1280, SIZE_HEIGHT = 55;
        private static int MARGIN_CLOSE_RIGHT = 1;
        private static Size SIZE_BUTTON_CLOSE = new Size(70, SIZE_HEIGHT);
        private static Size SIZE_BUTTON_HOME = new Size(70, SIZE_HEIGHT);
        private static Size SIZE_BUTTON_BACK = new Size(70, SIZE_HEIGHT);
        private static Size SIZE_BUTTON_MINIMIZED = new Size(70, SIZE_HEIGHT);
        /// <summary>
        /// A single Font instance shared by every title label.
        /// </summary>
        private static Font FONT_DEFAULT_TITLE = new Font(Properties.Resources.DefaultFont, 26 * Program.SCALING_FACTOR, FontStyle.Bold);
        private static Color COLOR_DEFAULT_TITLE_FORE = Color.White;
        private static Size SIZE_GSCANTAB_LOGO = new Size(395, 110);
       
        private int DEFAULT_BORDER = 5;

        public string Title
        {
            get { return this.lblTitle.Text; }
            set { this.lblTitle.Text = value; }
        }
        public Color TextForeColor
        {
            get { return this.lblTitle.ForeColor; }
            set { this.lblTitle.ForeColor = value; }
        }

        public ipanel_title(string strTitle, ipanel_title homeTitle, bool bHomeBtn, bool bBackBtn, bool bCloseBtn, bool bCalendar, bool bMinimizedBtn)
        {
            this.Location = new Point(0, 0);
            this.Size = Program.GetDpiSize(new Size(SIZE_WIDTH, SIZE_HEIGHT));
            this.BorderWidth = Program.GetDpiWidth(DEFAULT_BORDER);
            this.BackColor = clrBackground;
            mbCalendar = bCalendar;

            mHomeWindowTitle = homeTitle;

            Image imgNormal = Properties.Resources.titlebar_btn_1_1;
            Image imgHover = Properties.Resources.titlebar_btn_1_1;
            Image imgPress = Properties.Resources.titlebar_btn_1_1;
            btnClose = new ibutton(Program.GetDpiSize(SIZE_BUTTON_CLOSE), imgNormal, imgHover, imgPress);
            btnClose.Visible = bCloseBtn || mbCalendar; // bCloseBtn만 쓰면 최초 HOME으로 넘어간 뒤 Close버튼이 사라지므로 bCalendar 추가

            Image img1Normal = Properties.Resources.titlebar_btn_2_1_04;
            Image img1Hover = Properties.Resources.titlebar_btn_2_1_04;
            Image img1Press = Properties.Resources.titlebar_btn_2_1_04;
            btnHome = new ibutton(Program.GetDpiSize(SIZE_BUTTON_HOME), img1Normal, img1Hover, img1Press);
            btnHome.TabStop = false;
            btnHome.Visible = bHomeBtn;

            Image img2Normal = Properties.Resources.titlebar_btn_2_1_02;
            Image img2Hover = Properties.Resources.titlebar_btn_2_1_02;
            Image img2Press = Properties.Resources.titlebar_btn_2_1_02;
            btnBack = new ibutton(Program.GetDpiSize(SIZE_BUTTON_BACK), img2Normal, img2Hover, img2Press);
            btnBack.TabStop = false;
            btnBack.Visible = bBackBtn;

            Image img3Normal = Properties.Resources.titlebar_btn_3_1;
            Image img3Hover = Properties.Resources.titlebar_btn_3_1;
            Image img3Press = Properties.Resources.titlebar_btn_3_1;
            btnMinimized = new ibutton(Program.GetDpiSize(SIZE_BUTTON_MINIMIZED), img3Normal, img3Hover, img3Press);
            btnMinimized.TabStop = false;
            btnMinimized.Visible = bMinimizedBtn;
            // Outside PC mode the minimise button stays hidden whatever bMinimizedBtn says.
            if (Program.forpc == false)
                btnMinimized.Visible = false;

            // Hooked after Size was already set above, so no layout runs here; the explicit calls
            // further down do the first layout.
            this.SizeChanged += ipanel_title_SizeChanged;

            lblTitle = new Label();
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            lblTitle.ForeColor = COLOR_DEFAULT_TITLE_FORE;
            lblTitle.Font = FONT_DEFAULT_TITLE;
            lblTitle.Text = strTitle;

            this.Controls.Add(this.lblTitle);         
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnHome);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnMinimized);

            // Each BringToFront lifts its button above those before it. Where home and close share
            // a spot, home is drawn on top of close.
            this.btnClose.BringToFront();
            this.btnHome.BringToFront();
            this.btnBack.BringToFront();
            this.btnMinimized.BringToFront();

            ResizingTitleLabel();
            RepositioningCloseButton();

            btnClose.Click += BtnClose_Click;
            btnBack.Click += BtnBack_Click;
            btnHome.Click += BtnHome_Click;
            btnMinimized.Click += BtnMinimized_Click;
        }
        /// <summary>
        /// Raised by back and home. With no subscriber, the invocation throws on null and the catch
        /// blocks dispose this title.
        /// </summary>
        public event EventHandler ClickClose = null;

        /// <summary>
        /// Raises this title's ClickClose, then recurses into the home title only while that title
        /// has a home of its own, so the root's ClickClose is never raised on this path. For a
        /// chain C to B to A, where A has no home, C.BackToHome raises ClickClose on C and then on
        /// B, and stops at A. Any exception, including a missing handler, disposes this title and
        /// ends the walk.
        /// </summary>
        public void BackToHome(object sender, EventArgs e)
        {
            try
            {
                ClickClose(sender, e);

                if (mHomeWindowTitle != null)
                {
                    if (mHomeWindowTitle.mHomeWindowTitle != null)
                        mHomeWindowTitle.BackToHome(sender, e);
                }
            }
            catch (Exception)
            {
                this.Dispose();
            }
        }
        private void BtnHome_Click(object sender, EventArgs e)
        {
            this.BackToHome(sender, e);
        }
        /// <summary>
        /// Minimises the form that contains this title. When fenmevik_print_report.printview is set
        /// it also hides that form, ignoring any exception from Hide.
        /// </summary>
        private void BtnMinimized_Click(object sender, EventArgs e)
        { 
            // The title bar's own form: Form.ActiveForm is null under Mono when no window manager runs.
            FindForm().WindowState = FormWindowState.Minimized;
            if(fenmevik_print_report.printview ==true)
            {//미리보기 창에서 뒤에 가리는거 방지
                try
                {
                    FindForm().Hide();
                }
                catch(Exception)
                {}
            }
        }
        private void BtnBack_Click(object sender, EventArgs e)
        {
            try
            {
                ClickClose(sender, e);
            }
            catch (Exception)
            {
                this.Dispose();
            }
        }
        private void BtnClose_Click(object sender, EventArgs e)
        {
            // 달력 화면에서는 닫기 버튼도 BACK 기능을 갖도록 함
            if (mbCalendar)
            {
                BtnBack_Click(sender,e);
                return;
            }

            // Outside a calendar title, this ends the whole application, not just the current
            // window.
            Application.Exit();
        }

        private void ipanel_title_SizeChanged(object sender, EventArgs e)
        {
            ResizingTitleLabel();

            RepositioningCloseButton();
        }

        /// <summary>
        /// Starts from the full title size, then subtracts each visible back and home button. With
        /// width 1280 and both buttons 70 wide and visible, the label becomes 1140 wide. The label
        /// keeps its default location at the left edge, so the width comes off the right side,
        /// where the buttons sit.
        /// </summary>
        private void ResizingTitleLabel()
        {
            this.lblTitle.Size = this.Size;
            if (btnBack.Visible == true)
                lblTitle.Width -= btnBack.Width;
            if (btnHome.Visible == true)
                lblTitle.Width -= btnHome.Width;
        }

        /// <summary>
        /// All three branches set the same positions, so the result does not depend on delta. Close
        /// and home both sit at the right edge, back sits just left of close, and minimise sits 2
        /// pixels left of back. With width 1280, 70-wide buttons and a margin of 1, close and home
        /// get X 1209, back gets 1138 and minimise gets 1066.
        /// </summary>
        private void RepositioningCloseButton()
        {
            int delta = this.Size.Height - SIZE_BUTTON_CLOSE.Height;

            if (delta > 0)
            {
                float offset = delta / 2;
                if (offset < 1)
                {
                    this.btnClose.Location = new Point(this.Size.Width - btnClose.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                    this.btnHome.Location = new Point(this.Size.Width - btnHome.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                    this.btnBack.Location = new Point(this.btnClose.Location.X - btnBack.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                    this.btnMinimized.Location = new Point(this.btnClose.Location.X - (btnBack.Width + btnMinimized.Width + 2) - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                }
                else
                {
                    this.btnClose.Location = new Point(this.Size.Width - btnClose.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                    this.btnHome.Location = new Point(this.Size.Width - btnHome.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                    this.btnBack.Location = new Point(this.btnClose.Location.X - btnBack.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                    this.btnMinimized.Location = new Point(this.btnClose.Location.X - (btnBack.Width + btnMinimized.Width + 2) - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                }
            }
            else
            {
                this.btnClose.Location = new Point(this.Size.Width - btnClose.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                this.btnHome.Location = new Point(this.Size.Width - btnHome.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                this.btnBack.Location = new Point(this.btnClose.Location.X - btnBack.Width - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
                this.btnMinimized.Location = new Point(this.btnClose.Location.X - (btnBack.Width + btnMinimized.Width + 2) - Program.GetDpiWidth(MARGIN_CLOSE_RIGHT), 0);
            }
        }
    }
}
