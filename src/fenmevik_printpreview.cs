/*
 * Shows a print-preview window for a report: a fixed top strip holds a page counter, a print
 * button and previous and next buttons, and the area below hosts a PrintPreviewControl bound to
 * the given PrintDocument. Paging moves the control's StartPage between 0 and the report's
 * TotalPageNumber - 1, refreshing the counter and enabling or graying the arrows after each move.
 * A QueryPageSettings handler on the document sets the orientation page by page from static
 * counters on fenmevik_print_report. The print button asks for confirmation, sets static flags on
 * fenmevik_print_report, prints to the chosen printer and, unless that is the PDF printer, to the
 * PDF printer as well, then closes the window.
 */
using System;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.Management;
using System.Windows.Forms;

using fenmevik.Common;
using fenmevik.Properties;

namespace fenmevik
{
    /// <summary>
    /// The report passed in must already know its TotalPageNumber, because the counter text and
    /// arrow states are set from it before any paging.
    /// </summary>
    class fenmevik_printpreview : iwindow
    {
        #region 構成部品
        /// <summary>
        /// Supplies the page total and the printer settings, and its print method is what the print
        /// button calls.
        /// </summary>
        private fenmevik_print_report report;
        public PrintDocument print_document;
        private Color COLOR_TITLE = Color.FromArgb(77, 77, 77);
        private ibutton btnPrint = new ibutton(Program.GetDpiSize(new Size(150, 50)), Color.LightGray);
        private ibutton btnLeft = new ibutton(Program.GetDpiSize(new Size(70, 50)), Color.LightGray);
        private ibutton btnRight = new ibutton(Program.GetDpiSize(new Size(70, 50)), Color.LightGray);
        private Label label = new Label();
        /// <summary>
        /// Its StartPage is the only page-position state that the navigation handlers read and
        /// write.
        /// </summary>
        PrintPreviewControl printPreviewDlg;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// 印刷プレビュー
        /// </summary>
        public fenmevik_printpreview(ipanel_title homeTitle, PrintDocument document, fenmevik_print_report report) :
            base(homeTitle, true, true, false, true)
        {
            // When Program.forpc is set, the window size is the default size times FORPC_SIZE.
            if (Program.forpc) {
                this.Size = Program.GetWindowSize(new Size((int)(SIZE_WINDOW_DEFAULT_WIDTH * FORPC_SIZE), (int)(SIZE_WINDOW_DEFAULT_HEIGHT * FORPC_SIZE)));
            }
            this.Icon = Resources.icon;
            this.Title = "印刷プレビュー"; this.TitleColor = COLOR_TITLE; this.TitleBorderWidth = 0; BoudaryWidth = 0;
            this.BackColor = Color.White;
            this.print_document = document;
            this.report = report;
            // Reads the created-date text straight from window_report_0_1_02's text box, so that
            // control must already be set when this constructor runs.
            string filedata = window_report_0_1_02.textBoxCreatedDate.itextbox.Text;
            this.printPreviewDlg = new PrintPreviewControl();
            // 
            // printPreviewControl1のプロパティ
            // 
            this.printPreviewDlg.Document = this.print_document;
            this.printPreviewDlg.Name = "PrintPreviewControl1";
            this.printPreviewDlg.Dock = DockStyle.Fill;
            this.printPreviewDlg.Location = Program.GetDpiPoint(new Point(88, 80));
            // The job name becomes 診断レポート_ followed by that date text; DocumentName is the name
            // shown for the document in print status dialogs and the printer queue.
            this.printPreviewDlg.Document.DocumentName = "診断レポート_" + filedata;
            //印刷時に、プレビューを適切なサイズに拡大/縮小してアンチエイリアシング処理する
            this.printPreviewDlg.UseAntiAlias = true;
            //-----------------------------------------------------------------
            //フォーム下半分に印刷プレビューを配置するSplitContainer
            SplitContainer s = new SplitContainer();
            //ボタン配置用
            s.TabStop = false;
            s.Dock = DockStyle.None;
            s.Orientation = Orientation.Horizontal;
            // The container is docked None and sized to the window minus the title bar, matching
            // the downward shift by the title height applied to every non-title control below.
            s.Size = new Size(this.Width, this.Height - this.viewTitle.Height);

            //Panel1は固定で、Panel2だけをリサイズ可能にする
            s.FixedPanel = FixedPanel.Panel1;
            //Panel1の高さ
            s.SplitterDistance = Program.GetDpiHeight(70);
            //SplitterDistanceの値を変更できないようにする
            s.IsSplitterFixed = true;
            //スプリッタに表示する境界線のスタイル
            s.BorderStyle = BorderStyle.None;

            //--
            s.Panel1.BackColor = Color.FromArgb(235, 246, 253);
            label.Size = Program.GetDpiSize(new Size(100, 50));
            label.Font = new Font(Resources.DefaultFont, 13 * Program.SCALING_FACTOR, FontStyle.Bold);
            // The counter starts at 1 of TotalPageNumber, matching StartPage 0 of a new preview
            // control.
            label.Text = (1).ToString() + " / " + report.TotalPageNumber.ToString();
            label.BackColor = Color.Transparent;
            label.ForeColor = Color.Black;
            label.TextAlign = ContentAlignment.MiddleCenter;
            // X is half the window width minus half the label width, centring the counter at
            // construction time.
            label.Location = new Point(this.Width / 2 - label.Width / 2, Program.GetDpiHeight(10));
            label.BackColor = Color.White;
            label.BorderStyle = BorderStyle.FixedSingle;
            this.btnPrint.Size = Program.GetDpiSize(new Size(150, 50));
            this.btnPrint.Location = Program.GetDpiPoint(new Point(20, 10));
            this.btnPrint.Text = "印刷";
            this.btnPrint.Font = new Font(Resources.DefaultFont, 13 * Program.SCALING_FACTOR, FontStyle.Bold);

            this.btnLeft.Size = Program.GetDpiSize(new Size(70, 50));
            this.btnLeft.Location = Program.GetDpiPoint(new Point(850, 10));
            this.btnLeft.Text = "◀";
            this.btnLeft.Font = new Font(Resources.DefaultFont, 20 * Program.SCALING_FACTOR, FontStyle.Bold);
            this.btnLeft.ForeColor = Color.Black;

            this.btnRight.Size = Program.GetDpiSize(new Size(70, 50));
            this.btnRight.Location = Program.GetDpiPoint(new Point(940, 10));
            this.btnRight.Text = "▶";
            this.btnRight.Font = new Font(Resources.DefaultFont, 20 * Program.SCALING_FACTOR, FontStyle.Bold);
            this.btnRight.ForeColor = Color.Black;

            s.Panel1.Controls.Add(label);
            s.Panel1.Controls.Add(this.btnPrint);
            s.Panel1.Controls.Add(this.btnLeft);
            s.Panel1.Controls.Add(this.btnRight);

            // SplitterWidth rejects values below 1 by throwing; the empty catch then leaves the
            // default splitter width in place.
            try
            {
                s.BorderStyle = BorderStyle.None;
                //スプリッタの幅
                s.SplitterWidth = Program.GetDpiHeight(1);
            }
            catch (Exception){}
            // With this subscription, every print run of this document, including the preview's
            // own page rendering, calls the orientation handler once per page.
            document.QueryPageSettings += new QueryPageSettingsEventHandler(document_QueryPageSettings);
            s.Panel2.Controls.Add(this.printPreviewDlg);
            s.Panel2.Scale(new SizeF(2000, 1500));
            this.Controls.Add(s);
            //-----------------------------------------------------------------
            foreach (Control ctl in this.Controls)
            {
                // Every control except the title bar moves down by the title height, including the
                // split container just added, so the content starts below the title.
                if (ctl != this.viewTitle)
                {
                    ctl.Location = new Point(ctl.Location.X, ctl.Location.Y + viewTitle.Height);
                }
            }
            btnPrint.Click += new EventHandler(btnPrint_Click);
            btnLeft.Click += new EventHandler(btnLeft_Click);
            btnRight.Click += new EventHandler(btnRight_Click);
            // Same rules as the click handlers: left is active only after page 0 and right only
            // before the last page, so a one-page report opens with both arrows gray and disabled.
            btnLeft.ForeColor = printPreviewDlg.StartPage > 0 ? Color.Black : Color.DarkGray;
            btnRight.ForeColor = printPreviewDlg.StartPage < report.TotalPageNumber - 1 ? Color.Black : Color.DarkGray;
            btnLeft.Enabled = printPreviewDlg.StartPage > 0;
            btnRight.Enabled = printPreviewDlg.StartPage < report.TotalPageNumber - 1;
        }
        #endregion

        #region イベント
        /// <summary>
        /// クリックで1頁ずつ進む表示
        /// </summary>
        private void btnRight_Click(object sender, EventArgs e)
        {
            // At the last page nothing changes, which keeps StartPage from passing TotalPageNumber
            // - 1.
            if (printPreviewDlg.StartPage == (report.TotalPageNumber - 1))
            {
                return;
            }
            // With 3 pages, StartPage 1 becomes 2, the label reads 3 / 3, and the right arrow
            // turns gray and disabled while the left stays active.
            printPreviewDlg.StartPage++;
            label.Text = (printPreviewDlg.StartPage + 1).ToString() + " / " + report.TotalPageNumber.ToString();

            btnLeft.ForeColor = printPreviewDlg.StartPage > 0 ? Color.Black : Color.DarkGray;
            btnRight.ForeColor = printPreviewDlg.StartPage < report.TotalPageNumber - 1 ? Color.Black : Color.DarkGray;

            btnLeft.Enabled = printPreviewDlg.StartPage > 0;
            btnRight.Enabled = printPreviewDlg.StartPage < report.TotalPageNumber - 1;

        }

        /// <summary>
        /// クリックで1頁ずつ戻る
        /// </summary>
        private void btnLeft_Click(object sender, EventArgs e)
        {
            // At the first page the handler returns early, so StartPage never goes below 0.
            if (printPreviewDlg.StartPage == 0)
            {
                return;
            }
            printPreviewDlg.StartPage--;
            label.Text = (printPreviewDlg.StartPage + 1).ToString() + " / " + report.TotalPageNumber.ToString();

            btnLeft.ForeColor = printPreviewDlg.StartPage > 0 ? Color.Black : Color.DarkGray;
            btnRight.ForeColor = printPreviewDlg.StartPage < report.TotalPageNumber - 1 ? Color.Black : Color.DarkGray;

            btnLeft.Enabled = printPreviewDlg.StartPage > 0;
            btnRight.Enabled = printPreviewDlg.StartPage < report.TotalPageNumber - 1;

        }

        /// <summary>
        /// 印刷ボタンをクリック
        ///  printPreviewDlg.Document.Print()に変わる
        /// </summary>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The message text depends on two tests: forpc changes the folder named in it, and
            // choosing the PDF printer changes it to say the PDF itself is created there rather
            // than a backup copy.
            var imes = new imessage("", "[ドキュメントフォルダ] > [G-scanTab顧客管理] > [診断レポート] の中に\r\nバックアップ用のPDFファイルが作成されます。\r\nよろしければOKボタンを押して印刷を続行してください。", imessage.iIMessageButtons.OKCANCEL);
            if (Program.forpc)
            {
                imes = new imessage("", "[ドキュメントフォルダ] > [顧客管理ソフト] > [診断レポート] の中に\r\nバックアップ用のPDFファイルが作成されます。\r\nよろしければOKボタンを押して印刷を続行してください。", imessage.iIMessageButtons.OKCANCEL);
            }
            //PDF印刷だけの場合
            if (report.PrinterSettings.PrinterName == "Microsoft Print to PDF")
            {
                if (Program.forpc)
                {
                    imes = new imessage("", "[ドキュメントフォルダ] > [顧客管理ソフト] > [診断レポート] の中に\r\nPDFファイルが作成されます。\r\nよろしければOKボタンを押して印刷を続行してください。", imessage.iIMessageButtons.OKCANCEL);
                }
                else
                {
                    imes = new imessage("", "[ドキュメントフォルダ] > [G-scanTab顧客管理] > [診断レポート] の中に\r\nPDFファイルが作成されます。\r\nよろしければOKボタンを押して印刷を続行してください。", imessage.iIMessageButtons.OKCANCEL);
                }
            }
            // Any answer other than OK skips printing, and the window closes either way.
            DialogResult result = imes.ShowDialog();
            if (result == DialogResult.OK)
            {
                //プリンタとPDF印刷をした場合
                if (report.PrinterSettings.PrinterName != "Microsoft Print to PDF")
                {
                    // The static flags on fenmevik_print_report control how the next print call
                    // behaves, so they must be set before print.
                    fenmevik_print_report.tsuchi = false;
                    fenmevik_print_report.backupPDF = true;
                    // The first run goes to the selected printer on A4 with the colour setting
                    // from DefaultPageSettings, under the flags just set.
                    report.print(report.PrinterSettings.PrinterName, fenmevik_print_paper_size.A4, report.DefaultPageSettings.Color);
                    try
                    {
                        // The second run sends the same report to the PDF printer as a backup; any
                        // exception from it is swallowed so the completion message still appears
                        // after the printer run.
                        report.print("Microsoft Print to PDF", fenmevik_print_paper_size.A4, report.DefaultPageSettings.Color);
                    }
                    catch (Exception)
                    { }
                    var imesFin = new imessage("", "印刷が完了しました。", imessage.iIMessageButtons.OK);
                    imesFin.ShowDialog();
                }
                else
                {
                    //PDF印刷だけの場合
                    fenmevik_print_report.tsuchi = true;
                    // A PDF-only run sets the two flags the other way round, and this path shows
                    // no completion message.
                    fenmevik_print_report.backupPDF = false;
                    report.print(report.PrinterSettings.PrinterName, fenmevik_print_paper_size.A4, report.DefaultPageSettings.Color);
                }
            }
            this.Close();
        }

		void document_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			// Compares the current page number with the total minus m_TotalReport3PageNumber: with
			// a total of 5 and 2 counted there, page numbers 3 and above print portrait, and 0 to
			// 2 landscape.
			if (fenmevik_print_report.m_CurrentPageNumber >= (fenmevik_print_report.m_TotalPageNumber - fenmevik_print_report.m_TotalReport3PageNumber)) {
				e.PageSettings.Landscape = false;
			} else {
				e.PageSettings.Landscape = true;
			}
		}
        #endregion

        /// <summary>
        /// Sets a 144 DPI autoscale base and a 2160 by 1440 client size, and keeps the window above
        /// other windows.
        /// </summary>
        private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // fenmevik_printpreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.ClientSize = new System.Drawing.Size(2160, 1440);
            this.Name = "fenmevik_printpreview";
            this.TopMost = true;
            this.ResumeLayout(false);

        }

	}


    /// <summary>
    /// Plain data holder for report header values: instance fields for customer, vehicle and user
    /// details with their caption labels, plus static captions and table headings that are shared
    /// across instances.
    /// </summary>
    public class fenmevik_print_default
    {
        public string Customer_Name;
        public string Car_Number;
        public string Car_Name;
        public string Car_Maker;
		public string Car_Distance;
		public string Car_Type;
		public string Car_EngineType;
		public string First_Registration_Date;
		public string Date_Expiration;
		public string Car_BodyNumber;

        public string User_Company;
        public string User_Name;
        public string User_Tel;
        public string User_Fax;
        public string User_Address;

        public string User_Address1;
        public string User_Address2;
        public string User_Address3;
        public string User_Address4;

        /// <summary>
        /// The logo starts as a blank 150 by 150 bitmap, so code that draws it gets an image even
        /// when none has been assigned.
        /// </summary>
        public Image Image_Logo = new Bitmap(150, 150);

		public string TITLE_Customer_Name = "お客様名：";
		public string TITLE_Car_Number = "車両番号：";
		public string TITLE_Car_Name = "車名：";
		public string TITLE_Car_Maker = "メーカー名：";
		public string TITLE_Car_Distance = "走行距離：";
		public string TITLE_Car_Type = "型式：";
		public string TITLE_Car_EngineType = "エンジン型式：";
		public string TITLE_First_Registration_Expiration = "初度登録年月：";
		public string TITLE_Date_Expiration = "車検満了日：";
		public string TITLE_Car_BodyNumber = "車台番号：";
		public string TITLE_User_Company = "会社名：";
		public string TITLE_User_Name = "担当：";
		public string TITLE_User_Tel = "TEL：";
        public string TITLE_User_Fax = "FAX：";
        public string TITLE_User_Address = "住所：";

        public string Date_Report;

        public static string TITLE1 = "診断レポート";
        public static string TITLE_SUB1 = "Diagnosis Report";
		public static string TITLE2 = "エンジンチェック";
		public static string TITLE_SUB2 = "Diagnosis Report";
		public static string TITLE3 = "作業レポート";
		public static string TITLE_SUB3 = "Diagnosis Report";

		public static string TITLE_Comment = "■コメント";
		public static string TITLE_Error = "■エラーコード";
		public static string TITLE_Order = "■ご用命事項";
		public static string TITLE_Date_Report = "作成日：";

		/// <summary>
		/// Column headings for report tables; the two four-entry arrays hold the same texts but are
		/// separate array objects, so changing one leaves the other unchanged.
		/// </summary>
		public static string[] groupTableTitleColumnTexts = { "システム系統", "判定" };
        public static string[] otherSystemTitleRowTexts = { "システム系統", "判定", "故障コード", "故障コード系統名" };
        public static string[] OtherPageTitleRowTexts = { "システム系統", "判定", "故障コード", "故障コード系統名" };

		public static string TITLE_COMMENT = "コメント";
		public static string TITLE_ORDER = "ご用命事項";

		public static string TEXT_SAMA = " 様";
		public static string TEXT_KM = " km";
    }
}
