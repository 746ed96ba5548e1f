/*
 * Builds the application's start menu window: three large buttons (new report, vehicle search, new
 * vehicle registration), a footer strip of three menu buttons, a logo, and version and update
 * controls, most of them placed from the window's width and height through the Program scaling
 * helpers. Each button opens one of four things: a modal report window, an overlay panel shown
 * over SindanContext's translucent background, the updater dialogs, or the PDF manual. The
 * constructor ends with reload_version_info, which reloads version data and, when a newer version
 * is flagged, shows the update button and starts a 100 ms timer that blinks an info icon. The
 * class also holds a byte-based text encoding detector (GetCode) and a reader for the last
 * diagnosed vehicle file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.IO;
using DirectShowLib;
using System.Data.SQLite;
using Qr.Core;
using System.Drawing;
using System.Text;
using System.Reflection;

using fenmevik.Common;

using fenmevik.Properties;
using System.Management;



namespace fenmevik
{
	/**
     * メニューボタン
     */
	class window_start_0_1_02 : iwindow
	{
		/// <summary>
		/// flowMene1 holds the three footer buttons and is kept at the bottom edge by
		/// window_SizeChanged on the PC build.
		/// </summary>
		ipanel_flow flowIndex;
		ipanel_flow flowMene1;

        ibutton btnNewReport;
        ibutton btnSearch;
        ibutton btnRegister;

        ibutton btnPrinter;
        ibutton btnCompanyUserLogo;
        ibutton btnTorisetu;


        /// <summary>
        /// A plain WinForms button, unlike the ibutton fields; reload_version_info shows or hides
        /// it depending on whether a newer version is flagged.
        /// </summary>
        Button btnUpdate;

        panel_search_car panelSearchCar;
        panel_add_car panelAddCar;

        panel_settings panelSettings;
        panel_setting_printer panelPrinter;
        panel_setting_user_0_1_02 panelSetting;

        Label labelVersion;
        /// <summary>
        /// Blinked on and off by Animation while the update timer runs; it starts hidden.
        /// </summary>
        PictureBox boxInfoUpdate;



        Color COLOR_TITLE = Color.FromArgb(77, 77, 77);
        /// <summary>
        /// Shared top offset for all five overlay panels; it is passed through Program.GetDpiHeight
        /// before use.
        /// </summary>
        public static int POS_Y_PANEL_START = 60;

        /// <summary>
        /// These flow sizes and points are only defaults; the constructor replaces SIZE_FLOW_INDEX,
        /// SIZE_FLOW_MENU1 and POINT_FLOW_INDEX once the window size is known.
        /// </summary>
        Size SIZE_FLOW_INDEX = new Size(1000, 355);
        Point POINT_FLOW_INDEX = new Point(0, 150);
        Size SIZE_FLOW_MENU1 = new Size(1000, 100);
        private static int COUNT_INDEX_BUTTON = 3;
        Size SIZE_INDEX_BUTTON = new Size(238, 301);
        /// <summary>
        /// Evaluated at field initialisation, so Program.KAIZOUDO must already hold its value
        /// before the window is constructed.
        /// </summary>
        Size SIZE_INDEX_BUTTON_FORPC = new Size((int)(238 * Program.KAIZOUDO), (int)(301 * Program.KAIZOUDO));
        Size SIZE_INDEX_BUTTON_BIG = new Size(357, 451);
        Size SIZE_INDEX_BUTTON_SMALL = new Size(144, 144);
        Size SIZE_INDEX_BUTTON_WIDE = new Size(638, 144);
        Size SIZE_MENU_BUTTON = new Size(342, 100);
        Size SIZE_UPDATE_BUTTON = new Size(100, 30);
        Size SIZE_UPDATE_INFO = new Size(24, 24);
        Size SIZE_LOGO = new Size(335, 63);
        Size SIZE_LOGO2 = new Size(331, 110);
        Size SIZE_BACKUP = new Size(342, 100);
        Size SIZE_PASSWORD = new Size(100, 30);




        string TEXT_CREATE_NEW_REPORT = "新規レポート作成";
        string TEXT_SEARCH = "車両検索";
        string TEXT_REG = "新規車両登録";
        string TEXT_PRINTER = "プリンター設定";
        string TEXT_TORISETU = "取説";
        string TEXT_UPDATE = "アップデート";
        string TXT_VERSION = "バージョン 1.3.01";
        /// <summary>
        /// Initial label text; reload_version_info overwrites it with TXT_VERSION once the version
        /// file reload returns.
        /// </summary>
        string TXT_ERROR_OCCURED = "不具合発生";

        /// <summary>
        /// These five fields are set only by GetLastDiagVehicleInfo and stay null until it returns
        /// true.
        /// </summary>
        string lastVehicleMaker;
        string lastVehicleName;
        string lastVehicleType;
        string lastVehicleYears;
        string lastVehicleEngineType;

        string lastVehicleInfoFilePath = Data.MapPath(@"C:\Gscan\Setting\temp\vehicledata.gtf");

        System.Windows.Forms.Timer timerAnimation; 
        /// <summary>
        /// Static, so every instance of this window shares one blink counter; Animation cycles it
        /// through 0 to 10.
        /// </summary>
        static int current = 0;

        public window_start_0_1_02() :
            base(null, false, false, true, true)
        {
            // On the PC build the window size is derived from the base class default size
            // multiplied by FORPC_SIZE, then passed through Program.GetWindowSize.
            if (Program.forpc)
            {
                Size = Program.GetWindowSize(new Size((int)(SIZE_WINDOW_DEFAULT_WIDTH * FORPC_SIZE), (int)(SIZE_WINDOW_DEFAULT_HEIGHT * FORPC_SIZE)));
            }

            this.Icon = Resources.icon;

            this.Title = Data.NameApp();

            // The title bar is doubled before anything else is placed, because the logo and backup
            // picture positions are computed from viewTitle.Height.
            this.viewTitle.Height *= 2;
            this.viewTitle.btnClose.Size = Program.GetScalingSize(new Size((int)(90 * Program.KAIZOUDO), (int)(90 * Program.KAIZOUDO)));

            // A chained assignment gives the close button the same image in its normal, roll-over
            // and pressed states.
            this.viewTitle.btnClose.BackgroundImage =
                this.viewTitle.btnClose.RollOverImage =
                this.viewTitle.btnClose.PressedImage =
                Properties.Resources.off_btn;
            this.viewTitle.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;

            this.viewTitle.lblTitle.Font = new Font(Properties.Resources.DefaultFont, 38 * Program.SCALING_FACTOR, FontStyle.Bold);
            this.TitleColor = COLOR_TITLE;
            this.TitleBorderWidth = 0;
            this.BoudaryWidth = 0;

            this.BackColor = Color.White;

            string strCurrentPath = Data.PathApplication();

            PictureBox logo = new PictureBox();
            // Provisional position only; it is replaced after the index buttons are laid out.
            logo.Location = new Point(Program.GetDpiWidth((int)(20 )), viewTitle.Height + Program.GetDpiHeight(20));
            logo.BackgroundImageLayout = ImageLayout.Zoom;

            PictureBox PicBackup = new PictureBox();
            PicBackup.Location = new Point(Program.GetDpiWidth((int)(520)), viewTitle.Height + Program.GetDpiHeight(20));
            PicBackup.BackgroundImageLayout = ImageLayout.Zoom;
            PicBackup.BackgroundImage = Properties.Resources.logoBackup;
            PicBackup.Size = Program.GetDpiSize(SIZE_BACKUP);

            if (!Program.forpc)
            {
                logo.BackgroundImage = Properties.Resources.logo;
                logo.Size = Program.GetDpiSize(SIZE_LOGO);
            }
            else
            {
                logo.BackgroundImage = Properties.Resources.Logo2;
                logo.Size = Program.GetDpiSize(SIZE_LOGO2);
            }

            // ボタン
            if (!Program.forpc)
            {
                // Outside the PC build, devices flagged liva or surfacego get the larger 357x451
                // index buttons and all others get 238x301, both passed through GetScalingSize.
                if ((!Program.liva) && (!Program.surfacego))
                {
                    btnNewReport = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON), Properties.Resources._3btn_08);
                    btnSearch = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON), Properties.Resources._3btn_06);
                    btnRegister = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON), Properties.Resources._3btn_04);
                }
                else
                {
                    btnNewReport = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON_BIG), Properties.Resources._3btn_08);
                    btnSearch = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON_BIG), Properties.Resources._3btn_06);
                    btnRegister = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON_BIG), Properties.Resources._3btn_04);
                }
                    
            }
            else
            {
                btnNewReport = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON_FORPC), Properties.Resources._3btn_08);
                btnSearch = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON_FORPC), Properties.Resources._3btn_06);
                btnRegister = new ibutton(Program.GetScalingSize(SIZE_INDEX_BUTTON_FORPC), Properties.Resources._3btn_04);
            }

            // メニューボタン
            int w_button = this.Width / 3;
            int h_button = Program.GetScalingHeight(w_button, SIZE_MENU_BUTTON);
            btnCompanyUserLogo = new ibutton(new Size(w_button, h_button), Properties.Resources.footer_01);
            btnPrinter = new ibutton(new Size(w_button, h_button), Properties.Resources.footer_02);
            // The third button is 2 pixels wider, and the flow panel is Width + 2, so integer
            // division does not leave a gap at the right edge: 333 + 333 + 335 = 1001.
            btnTorisetu = new ibutton(new Size(w_button + 2, h_button), Properties.Resources.footer_03);

            labelVersion = new Label();
            labelVersion.Size = Program.GetDpiSize(new Size(130, 45));
            // The label is placed relative to the bottom of the window, so it depends on Height
            // already being final at this point.
            labelVersion.Location = new Point(Program.GetDpiWidth((int)(5)), this.Height - labelVersion.Height - Program.GetDpiHeight(135));
            labelVersion.Text = TXT_ERROR_OCCURED;
            labelVersion.ForeColor = Color.Black;
            labelVersion.Font = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

            btnUpdate = new Button();
            btnUpdate.Size = Program.GetDpiSize(SIZE_UPDATE_BUTTON);
            btnUpdate.Text = "アップデート";
            btnUpdate.Location = new Point(Program.GetDpiWidth((int)(300)), this.Height - labelVersion.Height -  Program.GetDpiHeight(77));
            btnUpdate.BackColor = Color.White;
            boxInfoUpdate = new PictureBox();
            boxInfoUpdate.Size = Program.GetDpiSize(SIZE_UPDATE_INFO);
            boxInfoUpdate.Location = new Point(Program.GetDpiWidth((int)(140)), this.Height - labelVersion.Height - Program.GetDpiHeight(55));
            boxInfoUpdate.BackgroundImage = Resources.update_info;

            // The icon stays hidden until StartInfoAnimation runs.
            boxInfoUpdate.Hide();

            //パネル
            panelSearchCar = new panel_search_car();
            panelAddCar = new panel_add_car();

            panelSettings = new panel_settings();
            panelPrinter = new panel_setting_printer();
            panelSetting = new panel_setting_user_0_1_02();
 

            this.btnNewReport.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSearch.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnRegister.Anchor = System.Windows.Forms.AnchorStyles.None;

            this.btnPrinter.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCompanyUserLogo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnTorisetu.Anchor = System.Windows.Forms.AnchorStyles.None;

            this.btnUpdate.Anchor = System.Windows.Forms.AnchorStyles.None;

            // All five panels get the same X, computed from panelAddCar's width, and the same
            // DPI-scaled top.
            panelSearchCar.Location = new Point(this.Width / 2 - panelAddCar.Width / 2, Program.GetDpiHeight(POS_Y_PANEL_START));
            panelAddCar.Location = new Point(this.Width / 2 - panelAddCar.Width / 2, Program.GetDpiHeight(POS_Y_PANEL_START));

            panelSettings.Location = new Point(this.Width / 2 - panelAddCar.Width / 2, Program.GetDpiHeight(POS_Y_PANEL_START));
            panelPrinter.Location = new Point(this.Width / 2 - panelAddCar.Width / 2, Program.GetDpiHeight(POS_Y_PANEL_START));
            panelSetting.Location = new Point(this.Width / 2 - panelAddCar.Width / 2, Program.GetDpiHeight(POS_Y_PANEL_START));

            // Every panel's close event goes to panel_ClickClose, which hides the shared
            // translucent background.
            panelSearchCar.ClickClose += new EventHandler(panel_ClickClose);
            panelAddCar.ClickClose += new EventHandler(panel_ClickClose);

            panelSettings.ClickClose += new EventHandler(panel_ClickClose);
            panelPrinter.ClickClose += new EventHandler(panel_ClickClose);
            panelSetting.ClickClose += new EventHandler(panel_ClickClose);

            // リスナーの設定
            this.btnNewReport.Click += new EventHandler(BtnNewReport_Click);
            this.btnSearch.Click += new EventHandler(btnSearch_Click);
            this.btnRegister.Click += new EventHandler(btnRegister_Click);
            PicBackup.Click += new EventHandler(PicBackup_Click);

            this.btnPrinter.Click += new EventHandler(btnPrinter_Click);
            this.btnCompanyUserLogo.Click += new EventHandler(btnCompanyUserLogo_Click);
            this.btnTorisetu.Click += new EventHandler(btnTorisetu_Click);
            btnUpdate.Click += new EventHandler(btnUpdate_Click);

            // Only the PC build listens for resizing, so that the footer strip can follow the
            // bottom edge.
            if (Program.forpc)
            {
                SizeChanged += new System.EventHandler(this.window_SizeChanged);
            }


            // Free width is split into 8 parts. For Width 1000 and three 238-wide buttons, w_space
            // is (1000 - 714) / 8 = 35 with integer truncation.
            int w_space = (this.Width - btnNewReport.Width - btnRegister.Width - btnSearch.Width) / 8;
            int w_ibutton = btnNewReport.Margin.Left + btnNewReport.Margin.Right + btnSearch.Margin.Left + btnSearch.Margin.Right + btnRegister.Margin.Left + btnRegister.Margin.Right;

            btnNewReport.Text = TEXT_CREATE_NEW_REPORT;
            btnSearch.Text = TEXT_SEARCH;
            btnRegister.Text = TEXT_REG;
            btnPrinter.Text = TEXT_PRINTER;
            btnUpdate.Text = TEXT_UPDATE;
            btnTorisetu.Text = TEXT_TORISETU;

            // Zero margins let the three footer buttons sit edge to edge inside the flow panel.
            btnCompanyUserLogo.Margin = Program.GetDpiPadding(new Padding(0, 0, 0, 0));
            btnPrinter.Margin = Program.GetDpiPadding(new Padding(0, 0, 0, 0));
            btnTorisetu.Margin = Program.GetDpiPadding(new Padding(0, 0, 0, 0));


            int w_ibutton2 = btnPrinter.Margin.Left + btnPrinter.Margin.Right + btnCompanyUserLogo.Margin.Left + btnCompanyUserLogo.Margin.Right + btnTorisetu.Margin.Left + btnTorisetu.Margin.Right;


            // Replaces the field defaults now that Width, Height and the button sizes are known.
            SIZE_FLOW_INDEX = new Size(this.Width, Program.GetDpiHeight((int)(SIZE_INDEX_BUTTON.Height)));
            SIZE_FLOW_MENU1 = new Size(this.Width + 2, h_button);
            // Centres the index row vertically in the space left after the index button and footer
            // heights plus 70 DPI units, then shifts it down by 110 DPI units.
            POINT_FLOW_INDEX = new Point(0, (this.Height - btnNewReport.Height - btnCompanyUserLogo.Height - Program.GetDpiHeight(70)) / 2 + Program.GetDpiHeight(110));

            flowIndex = new ipanel_flow();
            flowIndex.Size = Program.GetDpiSize(SIZE_FLOW_INDEX);
            flowIndex.Location = POINT_FLOW_INDEX;
            flowIndex.BackColor = Color.White;

            flowMene1 = new ipanel_flow();
            flowMene1.Size = SIZE_FLOW_MENU1;
            // Bottom-aligned: the strip's top is Height minus its own height.
            flowMene1.Location = new Point(0, this.Height - flowMene1.Height);
            flowMene1.BackColor = Color.White;

            flowMene1.Controls.Add(btnCompanyUserLogo);
            flowMene1.Controls.Add(btnPrinter);
            flowMene1.Controls.Add(btnTorisetu);

            // Buttons sit at 2, 4 and 6 spaces, using btnRegister.Width as the stride, because all
            // three were created with the same size. With the numbers above, X is 70, 378 and 686.
            this.btnRegister.Location = new Point(w_space * 2, POINT_FLOW_INDEX.Y);
            this.btnSearch.Location = new Point(w_space * 4 + btnRegister.Width, POINT_FLOW_INDEX.Y);
            this.btnNewReport.Location = new Point(w_space * 6 + btnRegister.Width * 2, POINT_FLOW_INDEX.Y);

            // The logo is aligned just right of the register button's left edge; the PC build
            // raises it from 70 to 40 DPI units below the title.
            logo.Location = new Point(this.btnRegister.Location.X + Program.GetDpiWidth(5), viewTitle.Height + Program.GetDpiHeight(70));
                if (Program.forpc)
                {
                    logo.Location = new Point(this.btnRegister.Location.X + Program.GetDpiWidth(5), viewTitle.Height + Program.GetDpiHeight(40));
                }
            logo.Width = this.btnRegister.Width;
            

            if (!Program.forpc)
            {
                // The logo takes the register button's width, and its height comes from that width
                // and the logo size for the build.
                logo.Height = Program.GetScalingHeight(this.btnRegister.Width, SIZE_LOGO);
                
            }
            else
            {
                logo.Height = Program.GetScalingHeight(this.btnRegister.Width, SIZE_LOGO2);
                
            }

            
            // The backup picture is offset from the new report button and sized from the register
            // button's width.
            PicBackup.Location =  new Point(this.btnNewReport.Location.X + Program.GetDpiWidth(130), this.btnNewReport.Location.Y + Program.GetDpiHeight(330));
            PicBackup.Width = this.btnRegister.Width;
            PicBackup.Height = Program.GetScalingHeight(this.btnRegister.Width, SIZE_BACKUP);


            // Controls are added only after their final positions are set.
            this.Controls.Add(this.btnRegister);
            
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnNewReport);
            
            this.Controls.Add(logo);

            this.Controls.Add(labelVersion);
            this.Controls.Add(btnUpdate);
            this.Controls.Add(boxInfoUpdate);
 
            this.Controls.Add(flowMene1);
            // 終了ボタン
            this.ClickedClose += new EventHandler(window_start_ClickedClose);
            this.Shown += new EventHandler(window_start_Shown);
            this.Disposed += new EventHandler(window_start_Disposed);

            Database.ReloadUser += new EventHandler(Database_ReloadUser);


            // Must run last, because it writes labelVersion and toggles btnUpdate, which are
            // created above.
            reload_version_info();
        }

        private void PicBackup_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Reads the last diagnosed vehicle file and fills the five lastVehicle fields. It returns
        /// false, leaving the fields untouched, when the file is missing or has fewer than 11
        /// lines.
        /// </summary>
        public bool GetLastDiagVehicleInfo()
        {
            //診断履歴がなければ抜ける
            if (!File.Exists(lastVehicleInfoFilePath))
            {
                return false;
            }

            // The file is read as UTF-16 (Encoding.Unicode), one record value per line.
            string[] record = File.ReadAllLines(lastVehicleInfoFilePath, System.Text.Encoding.Unicode);
            // Eleven lines are required, although only lines at indices 1, 2, 4, 6 and 7 are read
            // below.
            if (record.Length < 11)
            {
                return false;
            }

            // Line mapping: 1 maker, 2 name, 4 type, 6 years, 7 engine type; the other lines are
            // skipped.
            lastVehicleMaker = record[1];
            lastVehicleName = record[2];
            lastVehicleType = record[4];
            lastVehicleYears = record[6];
            lastVehicleEngineType = record[7];

            return true;
        }

        /// <summary>
        /// Opens a blank report window modally. It first loads all users, fills empty report and
        /// print data, and copies the configured logo into a fresh bitmap. After the dialog closes
        /// it disposes the window and resets the Program globals.
        /// </summary>
        private void BtnNewReport_Click(object sender, EventArgs e)
        {
            // A window with TopMost set stays above non-topmost windows, so on the PC build it is
            // cleared before the report dialog opens.
            if (Program.forpc)
            {
                TopMost = false;
            }
            List<fenmevik_user> list;
            window_report_0_1_02 rpt_frm;
            // The database object is disposed as soon as the user list is read.
            using (kksdb db = new kksdb())
            {
                list = db.read_user_all();
            }

            // セーブデータの初期化
            rpt_frm = new window_report_0_1_02(viewTitle, null);
            // While the dialog is open, Program.blankWindowReport points at it and the car info
            // history lookup on save is turned off; both are restored after ShowDialog returns.
            Program.blankWindowReport = rpt_frm;
            Program.bShowCarInfoHistory = false;            //保存ボタン押下時の車体情報検索をしない

            rpt_frm.report = new fenmevik_report();
            rpt_frm.report1 = new fenmevik_report1();
            rpt_frm.report2 = new fenmevik_report2();
            rpt_frm.Yome = "";
            rpt_frm.Date = System.DateTime.Now.ToShortDateString();
            rpt_frm.KM = "";
            rpt_frm.strNumberCar = "";

            // int.Parse throws FormatException if the new report's num_user is not a whole number.
            rpt_frm.current_number_user = int.Parse(rpt_frm.report.num_user);
            // SetUser runs only when the user list is not null.
            if (list != null) rpt_frm.SetUser(list);

            // 新規診断
            rpt_frm.info_print = new fenmevik_print_default();

            rpt_frm.info_print.Customer_Name = "";
            rpt_frm.info_print.Car_Number = "";
            rpt_frm.info_print.Car_Maker = "";
            rpt_frm.info_print.Car_Name = "";
            rpt_frm.info_print.Car_Type = "";
            rpt_frm.info_print.Car_EngineType = "";
            rpt_frm.info_print.Date_Expiration = "";
            rpt_frm.info_print.Car_BodyNumber = "";


            // The stored logo is first copied over the temp logo path, with overwrite on, and the
            // bitmap is loaded from that copy.
            string strOriginalLogoFilePath = kksdb.read_logo_path();
            string strLogoFilePath = kksdb.read_temp_logo_path();
            File.Copy(strOriginalLogoFilePath, strLogoFilePath, true);

            // The image is copied into a new bitmap before the stream is closed, so the bitmap
            // does not depend on that stream.
            System.IO.FileStream fs = new System.IO.FileStream(strLogoFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read,System.IO.FileShare.Read);
            Image imgLogo = Image.FromStream(fs);
            Bitmap b = new Bitmap(imgLogo);
            imgLogo.Dispose();
            fs.Close();

            // Date_Report is read from window_report_0_1_02's static created-date text box after
            // the report window is constructed.
            rpt_frm.info_print.Date_Report = window_report_0_1_02.textBoxCreatedDate.itextbox.Text;
            rpt_frm.info_print.Image_Logo = b;

            rpt_frm.NewReport = true;

            Program.currentTopForm = rpt_frm;
            // ShowDialog blocks until the report window closes, so the cleanup below runs only
            // afterwards.
            rpt_frm.ShowDialog();
            rpt_frm.Dispose();
            Program.currentTopForm = null;
            Program.blankWindowReport = null;

            Program.bShowCarInfoHistory = true;            //保存ボタン押下時の車体情報検索をする
        }

        private void Database_ReloadUser(object sender, EventArgs e)
        {
        }


         /// <summary>
         /// Guesses a text encoding from raw bytes in four stages: binary or UTF-16, ASCII,
         /// ISO-2022-JP escape sequences, then a vote between EUC-JP, Shift_JIS and UTF-8. It
         /// returns null for binary data or a tied vote.
         /// </summary>
         public static System.Text.Encoding GetCode(byte[] bytes)
        {
            const byte ESC = 27;

            // バイナリ文字を含む場合はnullを返す
            // 0x00の直後がASCIIならUTF-16とみなす
            #region "バイナリ判定"
            int len = bytes.Length;
            // Any byte 0–6, 127 or 255 marks the data as binary. A 0x00 followed by a byte ≤ 127
            // returns UTF-16 at once, so {0x00, 0x41} gives Unicode. {0x41, 0x00} gives null,
            // because the trailing zero has no next byte.
            bool binary = false;
            for (int i = 0; i < len; i++)
            {
                byte c = bytes[i];

                if (c <= 6 || c == 127 || c == 255)
                {
                    binary = true;

                    if (c == 0)
                    {
                        if (i < len - 1 && bytes[i + 1] <= 127)
                        {
                            return System.Text.Encoding.Unicode;
                        }
                    }
                }
            }

            if (binary)
            {
                return null;
            }
            #endregion

            // ASCII判定
            // ESCと0x80以上を含まなければASCII
            #region "ASCII判定"
            bool ascii_bin = true;
            // With no binary bytes, data that has no ESC and no byte ≥ 0x80 is ASCII. An empty
            // array also ends here as ASCII.
            for (int i = 0; i < len; i++)
            {
                byte c = bytes[i];

                if (c == ESC || 0x80 <= c)
                {
                    ascii_bin = false;
                    break;
                }
            }

            if (ascii_bin == true)
            {

                return System.Text.Encoding.ASCII;
            }
            #endregion



            // JIS判定
            // ESCシーケンスを検出した場合はISO-2022-JPを返す
            #region "JIS"

            for (int i = 0; i < len - 2; i++)
            {
                byte c = bytes[i];
                byte c1 = bytes[i + 1];
                byte c2 = bytes[i + 2];

                // The loop stops at len - 3, so i + 2 is always in range. ESC followed by "$@",
                // "$B", "(B", "(J", "(I", "$(D", or "&@" ESC "$B" returns code page 50220.
                if (c == ESC)
                {
                    if (c1 == 0x24 && c2 == 0x40)
                    {
                        // "$@"
                        return System.Text.Encoding.GetEncoding(50220);
                    }
                    else if (c1 == 0x24 && c2 == 0x42)
                    {
                        // "$B"
                        return System.Text.Encoding.GetEncoding(50220);
                    }
                    else if (c1 == 0x28)
                    {
                        if (c2 == 0x42 || c2 == 0x4a)
                        {
                            // "(B or "(J"
                            return System.Text.Encoding.GetEncoding(50220);
                        }
                    }

                    if (c1 == 0x28 && c2 == 0x49)
                    {
                        // "(I"
                        return System.Text.Encoding.GetEncoding(50220);
                    }

                    // 4文字以上のエスケープシーケンス
                    if (i < len - 3)
                    {
                        // The four-byte check needs i < len - 3, and the six-byte check also needs
                        // i < len - 5, so bytes[i + 5] stays in range.
                        byte c3 = bytes[i + 3];


                        if (c1 == 0x24 && c2 == 0x28 && c3 == 0x44)
                        {
                            // "$(D"
                            return System.Text.Encoding.GetEncoding(50220);
                        }
                        else if (i < len - 5 &&
                                 c1 == 0x26 && c2 == 0x40 && c3 == 0x1b && bytes[i + 4] == 0x24 && bytes[i + 5] == 0x42)
                        {
                            // "&@" ESC "$B"
                            return System.Text.Encoding.GetEncoding(50220);
                        }
                    }


                }
            }
            #endregion

            // EUC判定 or SJIS判定
            #region "EUC判定 or SJIS判定"
            //バイナリをEUCの場合、SJISの場合、UTF-8の場合で混在コーディングでも判定する
            //（それぞれのコーディングの可能性のカウントをする）

            int sjis = 0;
            // Each counter sums the bytes that form valid multibyte pairs or triples for its
            // encoding. Every scan skips over a match, so its trail bytes are not counted again.
            int euc = 0;
            int utf8 = 0;

            // Shift_JIS lead bytes are 0x81–0x9F or 0xE0–0xFC, followed by 0x40–0x7E or 0x80–0xFC.
            // For {0x82, 0xA0}, sjis becomes 2 while euc and utf8 stay 0, so code page 932 is
            // chosen.
            for (int i = 0; i < len - 1; i++)
            {
                byte c = bytes[i];
                byte c1 = bytes[i + 1];

                if ((0x81 <= c && c <= 0x9F || 0xE0 <= c && c <= 0xFC))
                {
                    if (0x40 <= c1 && c1 <= 0x7E || 0x80 <= c1 && c1 <= 0xFC)
                    {
                        // in case valid SJIS MULTIBYTE

                        sjis += 2;
                        // Skips the trail byte so it cannot start a new pair.
                        i++;
                    }
                }
            }

            // EUC-JP counts two-byte pairs in 0xA1–0xFE, 0x8E plus 0xA1–0xDF, and three-byte 0x8F
            // sequences.
            for (int i = 0; i < len - 1; i++)
            {
                byte c = bytes[i];
                byte c1 = bytes[i + 1];


                if ((0xA1 <= c && c <= 0xFE && 0xA1 <= c1 && c1 <= 0xFE) ||

                    (c == 0x8E && (0xA1 <= c1 && c1 <= 0xDF)))
                {
                    // in case valid EUC 2BYTE
                    euc += 2;
                    i++;
                }
                else if (i < len - 2)
                {
                    byte c2 = bytes[i + 2];

                    if (c == 0x8F && 0xA1 <= c1 && c1 <= 0xFE &&
                        0xA1 <= c2 && c2 <= 0xFE)
                    {
                        // in case valid EUC 3BYTE
                        euc += 3;
                        i += 2;
                    }
                }
            }

            // UTF-8 counts 2-byte (0xC0–0xDF plus a continuation byte) and 3-byte (0xE0–0xEF plus
            // two continuation bytes) sequences; 4-byte forms are not counted.
            for (int i = 0; i < len - 1; i++)
            {
                byte c = bytes[i];
                byte c1 = bytes[i + 1];


                if ((0xC0 <= c && c <= 0xDF && 0x80 <= c1 && c1 <= 0xBF))
                {
                    // in case valid UTF-8 2BYTE
                    utf8 += 2;
                    i++;
                }
                else if (i < len - 2)
                {
                    byte c2 = bytes[i + 2];

                    if (0xE0 <= c && c <= 0xEF && 0x80 <= c1 && c1 <= 0xBF &&
                        0x80 <= c2 && c2 <= 0xBF)
                    {
                        // in case valid UTF-8 3BYTE
                        utf8 += 3;
                        i += 2;
                    }
                }
            }



            // The strict highest count wins. For {0xE3, 0x81, 0x82}, sjis is 2, euc is 0 and utf8
            // is 3, so UTF-8 is returned. Any tie for the top, such as all zero, returns null.
            if (euc > sjis && euc > utf8)
            {   // EUC
                return System.Text.Encoding.GetEncoding(51932);
            }
            else if (sjis > euc && sjis > utf8)
            {   // SJIS
                return System.Text.Encoding.GetEncoding(932);
            }
            else if (utf8 > sjis && utf8 > euc)
            {   // UTF8
                return System.Text.Encoding.UTF8;
            }
            else
            {
                return null;
            }
            #endregion
        }

        /// <summary>
        /// Stops the blink timer when the window is disposed.
        /// </summary>
        private void window_start_Disposed(object sender, EventArgs e)
        {
            StopInfoAnimation();
        }

        /// <summary>
        /// Does nothing if the timer already runs. Otherwise it creates the 100 ms timer once,
        /// wiring Tick to Animation, and starts it; later calls reuse the same timer.
        /// </summary>
        private void StartInfoAnimation()
        {
            if (timerAnimation != null && timerAnimation.Enabled)
            {
                return;
            }

            if (timerAnimation == null)
            {
                timerAnimation = new System.Windows.Forms.Timer();
                timerAnimation.Interval = 100;
                timerAnimation.Enabled = true;

                timerAnimation.Tick += new EventHandler(Animation);
            }

            timerAnimation.Start();
        }

        /// <summary>
        /// One tick of the blink: the icon is shown while current is 0–7 and hidden for 8–10. That
        /// is 8 ticks on and 3 ticks off, roughly 800 ms visible in an 1100 ms cycle.
        /// </summary>
        private void Animation(object sender, EventArgs e)
        {
            try
            {
                // Any exception thrown while queueing the delegate with BeginInvoke is caught and
                // ignored.
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    if (current >= 0 && current <= 7)
                    {
                        boxInfoUpdate.Show();
                        boxInfoUpdate.Update();
                    }

                    else
                    {
                        boxInfoUpdate.Hide();
                        boxInfoUpdate.Update();
                    }

                    current++;
                    if (current > 10)
                    {
                        current = 0;
                    }
                }
                );
            }
            catch 
            {

            }

        }

        private void StopInfoAnimation()
        {
            if (timerAnimation != null)
            {
                timerAnimation.Stop();
            }
        }
        private void window_start_Shown(object sender, EventArgs e)
        {

    
        }
        /// <summary>
        /// Reloads the updater's version file, then sets the version label. If a newer version is
        /// flagged, it starts the blink and shows the update button; otherwise it hides the button.
        /// </summary>
        public void reload_version_info()
        {
            SindanContext.GetCurrentContext().updater.reload_version_file();

            this.labelVersion.Text = TXT_VERSION;

            if (SindanContext.GetCurrentContext().updater.has_newerversion) {
                StartInfoAnimation();
                btnUpdate.Show();
            }
            else
            {
                btnUpdate.Hide();
            }        
        }

        // 閉じるボタン
        void window_start_ClickedClose(object sender, System.EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Shared by all five overlay panels; it only hides the translucent background that
        /// showUsingTransBackground put up.
        /// </summary>
        void panel_ClickClose(object sender, System.EventArgs e)
        {
            SindanContext.GetCurrentContext().hideTransBackground();
        }

        /// <summary>
        /// Update flow: checks the network is present, then checks connection quality with
        /// netcheck, then asks the server for version data. It shows current and server versions in
        /// a dialog, and after a second confirmation it launches the updater and closes this
        /// window.
        /// </summary>
        void btnUpdate_Click(object sender, System.EventArgs e)
        {
            string chargeStatus = "", ramain = "";
            try
            {
                chargeStatus = SystemInformation.PowerStatus.BatteryChargeStatus.ToString();
                ramain = SystemInformation.PowerStatus.BatteryLifePercent.ToString();
            }
            catch (NotImplementedException) { } /* 電源情報の無い環境(Mono) */

            // 通信状態の判定
            if (!SystemInformation.Network)
            {
                // Each failed connectivity check shows a message and ends the flow before any
                // server call.
                imessage res = new imessage("", "有線・無線インターネットが使える状態で実行ください。", imessage.iIMessageButtons.OK);
                res.ShowDialog();

                return;
            }

            // 回線状態の判定
            if (!updater.netcheck())
            {
                imessage res = new imessage("", "インターネット接続が遅いか接続できない状態です。", imessage.iIMessageButtons.OK);
                res.ShowDialog();

                return;
            }

            // バージョンのチェック
            try
            {
                // Any exception from the server check is shown as its full text and ends the flow.
                SindanContext.GetCurrentContext().updater.check_version_from_server();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                return;
            }

            // The dialog lists current version and date, then the newer version and date, taken
            // from the updater after the server check.
            if (SindanContext.GetCurrentContext().updater.has_newerversion)
            {
                string strTest = "現在のバージョン:           "
                                    + SindanContext.GetCurrentContext().updater.version_current + "\r\nご利用の端末のアップデート日:  "
                                    + SindanContext.GetCurrentContext().updater.date_current;
                            strTest += "\r\n\r\n\r\n";
                            strTest += "アップデートバージョン:    " 
                                    + SindanContext.GetCurrentContext().updater.version_newer + "\r\n最新のデータのアップデート日:  "
                                    + SindanContext.GetCurrentContext().updater.date_newer;

                
                imessage res = new imessage("顧客管理ソフト アップデート", strTest, imessage.iIMessageButtons.OKCANCEL);
                res.strOK = "アップデート";
                res.MessageAlign = ContentAlignment.MiddleCenter;

                if (res.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {

                    imessage res2 = new imessage("顧客管理ソフト アップデート", "アップデートするためにはソフトを閉じる必要があります。\r\n\r\nＯＫボタンを押すと画面を閉じます。", imessage.iIMessageButtons.OKCANCEL);
                    if (res2.ShowDialog() == System.Windows.Forms.DialogResult.OK)

                    {
                        // The updater is launched before this window closes.
                        SindanContext.GetCurrentContext().updater.launch();

                        this.Close();
                    }
                }
            }
            else
            {
                // This branch runs when no newer version is flagged. It prefixes the same version
                // listing with a question and leads to the same two confirmations and launch.
                string strTest = "アップデートしますか?";
                strTest += "\r\n\r\n\r\n";
                
                strTest += "現在のバージョン:           "
                        + SindanContext.GetCurrentContext().updater.version_current + "\r\nご利用の端末のアップデート日:  "
                        + SindanContext.GetCurrentContext().updater.date_current;
                strTest += "\r\n\r\n";
                strTest += "アップデートバージョン:    "
                        + SindanContext.GetCurrentContext().updater.version_newer + "\r\n最新のデータのアップデート日:  "
                        + SindanContext.GetCurrentContext().updater.date_newer;
                
                imessage res = new imessage("顧客管理ソフト アップデート", strTest, imessage.iIMessageButtons.OKCANCEL);
                res.strOK = "アップデート";
                res.MessageAlign = ContentAlignment.MiddleCenter;

                if (res.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    imessage res2 = new imessage("顧客管理ソフト アップデート", "アップデートするためにはソフトを閉じる必要があります。\r\n\r\nＯＫボタンを押すと画面を閉じます。", imessage.iIMessageButtons.OKCANCEL);
                    if (res2.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                        SindanContext.GetCurrentContext().updater.launch();

                        this.Close();
                    }
                }
            }
        }

        void btnTorisetu_Click(object sender, System.EventArgs e)
        {
            // On the PC build TopMost is cleared first, so the opened manual is not kept under
            // this window.
            if (Program.forpc)
            {
                TopMost = false;
            }
            // The path is wrapped in quotes so spaces in the application folder do not break
            // Process.Start. Off Windows, Mono's shell start does not pass a document to the
            // desktop opener, so xdg-open (xdg-utils) is started with it.
            string manual = "\"" + Data.MapPath(Data.PathApplication() + "\\顧客管理ソフト取扱説明書_Ver1.0.08.pdf") + "\"";
            if (Path.DirectorySeparatorChar == '\\') System.Diagnostics.Process.Start(manual); else System.Diagnostics.Process.Start("xdg-open", manual);
        }

        void btnCompanyUserLogo_Click(object sender, System.EventArgs e)
        {
            // The company/user logo footer button runs the same update flow as btnUpdate.
            btnUpdate_Click(sender, e);
        }

        void btnPrinter_Click(object sender, System.EventArgs e)
        {
            // The printer footer button opens panelSettings, after InitShow, over the translucent
            // background.
            panelSettings.InitShow();
            SindanContext.GetCurrentContext().showUsingTransBackground(this, panelSettings);
        }

        void btnRegister_Click(object sender, System.EventArgs e)
        {
            if (Program.forpc)
            {
                TopMost = false;
            }

            // The add panel is cleared before each showing, so earlier input does not carry over.
            this.panelAddCar.ClearData();
            SindanContext.GetCurrentContext().showUsingTransBackground(this, panelAddCar);
        }

        void btnSearch_Click(object sender, System.EventArgs e)
        {
            if (Program.forpc)
            {
                TopMost = false;
            }

            // The search list is rebuilt before each showing.
            this.panelSearchCar.initList();
            SindanContext.GetCurrentContext().showUsingTransBackground(this, panelSearchCar);
        }

        /// <summary>
        /// Sets designer properties: 144 DPI auto-scaling, a 2048x1536 client size and TopMost.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // window_start_0_1_02
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.ClientSize = new System.Drawing.Size(2048, 1536);
            this.Name = "window_start_0_1_02";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

 
        private void window_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the footer strip flush with the bottom edge after a resize; its width is not
            // changed.
            this.flowMene1.Location = new System.Drawing.Point(0, this.Size.Height - flowMene1.Height);
        }
    }
}
