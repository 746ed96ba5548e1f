/*
 * Builds a settings panel with up to six pages. Each page is a MyTabPanel that is shown only while
 * its paired radio button from the designer part is checked. The screen-size page, the password
 * page and the drive picker exist only when Program.forpc is true. The constructor creates every
 * page's controls in code and fills the printer, drive and screen lists; the Load handler then
 * reads the company data, logo and worker list from kksdb and restores saved choices through
 * FindPrinterIndex. Worker add, update and delete go straight to the database and reload the list.
 * Company, printer and password/screen settings are written only when a caller invokes
 * SaveCompanySettings, SavePrinterSettings or SavePasswordSettings, and several methods reopen and
 * parse the same small text files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using fenmevik.Properties;
using fenmevik.Common;
using System.IO;
using System.Drawing.Printing;
using Microsoft.VisualBasic;
using System.Diagnostics;
namespace fenmevik
{
    /// <summary>
    /// 初期設定タブのユーザーコントロール
    /// </summary>
    public partial class MyTabUserControl : UserControl
    {
        /// <summary>
        /// Company record last read by init_state or last stored by setCompany after a successful
        /// save. It stays null until init_state reads a company.
        /// </summary>
        private fenmevik_company company = null;
        /// <summary>
        /// Company page inputs. init_state fills them from the database, and getCompanyFromScreen
        /// copies their text back into a fenmevik_company.
        /// </summary>
        private itextbox boxCompany;
        private icombobox2 boxAddress1;
        private itextbox boxAddress2;
        private itextbox boxAddress3;
        private itextbox boxTel;
        private PictureBox pbThumbnail;
        /// <summary>
        /// Worker list. Row indexes it reports match positions in currentUser because SetUserData
        /// adds one row per entry in the same order.
        /// </summary>
        private UserListControl listUser;
        /// <summary>
        /// Worker name input. getTempUserFromScreen reads it for add and update, and SetBoxUser
        /// fills it from a selected row.
        /// </summary>
        private itextbox boxName;
        private Label labelDesc;
        /// <summary>
        /// Printer picker. Its text becomes the first line of the printer settings file, and
        /// FindPrinterIndex selects an entry from that line.
        /// </summary>
        private DiagReportComboBox1 comboBoxPrinterName;
        private ibutton btnAddUser;
        private ibutton btnUpdateUser;
        private ibutton btnDeleteUser;
        /// <summary>
        /// Drive picker. Its text is the fourth line of the printer settings file. When forpc is
        /// true, the constructor replaces the first instance with a new one, and only that second
        /// instance is added to a page.
        /// </summary>
        private DiagReportComboBox1 comboBoxDrive;
        /// <summary>
        /// Screen size picker. Its text and selected index are the two lines of screen.dat. When
        /// forpc is true, the constructor replaces the first instance, and only the replacement is
        /// filled and shown.
        /// </summary>
        private DiagReportComboBox1 comboBoxScreen;

        /// <summary>
        /// Layout constants below are unscaled values. The constructor passes them through
        /// Program.GetDpiSize, GetDpiPoint or GetDpiHeight before applying them to controls.
        /// </summary>
        private string TITLE_COMPANY = "会社名";
        private int WIDTH_COMPANY = 450;                // 会社名入力ボックスの幅
        private int WIDTH_ADDRESS3 = 450;               // 住所3入力ボックスの幅
        private int HEIGHT_KOUMOKU_TITLE = 25;          // 項目タイトル欄の高さ
        private int HEIGHT_KOUMOKU_CTRL = 40;           // 項目コントロール欄の高さ
        private int HEIGHT_KOUMOKU_ADDRESS3 = 50;       // 住所3のコントロールの高さ

        private Point POS_COMPANY = new Point(20, 20);      // 会社名コントロールの座標
        private Point POS_TEL = new Point(320, 95);         // TELコントロールの座標
        private Point POS_ADD1 = new Point(20, 95);         // 住所1コントロールの座標
        private Point POS_ADD2 = new Point(170, 95);        // 住所2のコントロールの座標
        private Point POS_ADD3 = new Point(20, 170);        // 住所3コントロールの座標
        private Point LOCATION_PICTURE = new Point(480, 20);
        private Size SIZE_THUMBNAIL = new Size(240, 100);
        private Color COLOR_THUMBNAIL_BACK = Color.LightGray;
        /// <summary>
        /// Logo width. The logo height is derived from it in the constructor as 40 * WITH_LOGO /
        /// 120 in integer arithmetic, which gives 93 for 280.
        /// </summary>
        private int WITH_LOGO = 280;
        private string TEXT_SETTING_LOGO = "※ロゴイメージをタッチして変更してください。";
        private Point LOCATION_LOGO_TEXT = new Point(480, 150);

        // ユーザリスト関係
        private Font FONT_LIST_TITLE_LOGO = new Font(Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);
        /// <summary>
        /// Colour shared by the logo hint text and the worker list heading.
        /// </summary>
        private Color COLOR_LIST_TITLE = Color.FromArgb(0, 89, 139);
        private string TEXT_SETTING_USER_ICHIRAN = "■ 作業者設定";

        // プリンター選択テキスト関連
        private Point POS_TEXT_DESC = new Point(30, 20);                                  // テキストの位置
        private Size SIZE_TEXT_DESC = new Size(670, 100);                                 // テキストのサイズ
        /// <summary>
        /// Explanatory text for the printer page. The \r\n\r\n pairs leave a blank line between the
        /// four bullet paragraphs.
        /// </summary>
        private string TEXT_DESC = "■診断レポートに使う基本プリンターを設定できます。\r\n\r\n■診断レポートは「A4印刷紙」のみを対応します。\r\n\r\n■一覧から印刷するプリンターが表示できない場合はこの画面を閉じてWindowsプリンター設定を行ってください。\r\n\r\n■ネットワークプリンターを選択した場合、プリンターと通信できなかった場合は印刷できませんので注意してください。";
        private Font FONT_DESC = new Font(Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Regular); // テキストのフォント

        // プリンター選択コンボボックス関連
        private Point POS_COMBO_PRINTER = new Point(30, 130);
        private Size SIZE_COMBO_PRINTER = new Size(670, 30);

        // RADIO関連
        private Size SIZE_GROUP = new Size(230, 65);
        private Point POS_GROUP = new Point(30, 180);
        private Size SIZE_RADIO_COLOR = new Size(80, 50);
        private Point POS_RADIO_COLOR = new Point(110, 170);
        private Size SIZE_RADIO_BW = new Size(80, 50);
        private Point POS_RADIO_BW = new Point(210, 170);
        /// <summary>
        /// Colour and black-and-white choices. They sit in one FlowLayoutPanel, so checking one
        /// unchecks the other. Radio colour maps to "0" and black to "1" on the second line of the
        /// printer file.
        /// </summary>
        private RadioButton radioColor = new RadioButton();
        private RadioButton radioBlack = new RadioButton();

        // プリンター設定ファイルパス
        private string PRINTER_SETTING = Common.Data.MapPath(Common.Data.PathApplication() + @"\temp\prt");            // プリンター設定ファイルのパス

        // 障害記号設定
        private Size SIZE_LABEL_NOITEM_SYSTEM_PASS_MARK_PRINT_OPTION = new Size(500, 20);       // 障害ありを○で印刷するかしないかラベルのサイズ
        private Point POS_LABEL_NOITEM_SYSTEM_PASS_MARK_PRINT_OPTION = new Point(30, 30);       // 障害ありを○で印刷するかしないかラベルの位置
        /// <summary>
        /// Caption for the print-mark option on the diagnostic report page.
        /// </summary>
        private Label labelNoItemSystemPassMarkPrintOption = new Label();

        //診断レポートで使用するドライブ
        private Size SIZE_LABEL_SELECT_DRIVE = new Size(700, 20);
        private Point POS_LABEL_SELECT_DRIVE = new Point(30, 110);
        /// <summary>
        /// Caption for the drive picker. It is added to a page only when forpc is true.
        /// </summary>
        private Label labelSelectDrive = new Label();

        //パスワード
        private Label password = new Label();
        private Label screensize = new Label();
        private Label passchange = new Label();
        /// <summary>
        /// Checkbox whose state is saved as "0" or "1" on the second line of pass.dat, both by
        /// SavePasswordSettings and by pass_Click.
        /// </summary>
        CheckBox check = new CheckBox();
        private Size SIZE_LABEL_PASS        = new Size(500, 30);
        private Point POS_LABEL_PASS        = new Point(30, 30);
        private Size SIZE_LABEL_CHANGE      = new Size(500, 30);
        private Point POS_LABEL_CHANGE      = new Point(40, 140);

        private Size SIZE_CHECK_CHANGE = new Size(20, 20);
        private Point POS_CHECK_CHANGE = new Point(30, 139);

        //パスワードボタン
        PictureBox pass = new PictureBox();
        private Size SIZE_PASS = new Size(171, 50);
        private Point POS_PASS = new Point(30, 70);

        //画面サイズ
        private Size SIZE_LABEL_SCREEN = new Size(700, 55);
        private Point POS_LABEL_SCREEN = new Point(30, 30);

        private Point POS_COMBO_DRIVE = new Point(30, 145);
        private Size SIZE_COMBO_DRIVE = new Size(670, 30);

        private Point POS_COMBO_SCREEN = new Point(30, 90);
        private Size SIZE_COMBO_SCREEN = new Size(670, 30); 


        // 障害記号設定ラジオボタン設定
        private Size SIZE_RADIO_NOITEM_SYSTEM_PASS_MARK_PRINT = new Size(100, 50);    // 障害ありを○で印刷するラジオボタンのサイズ
        private Point POS_RADIO_NOITEM_SYSTEM_PASS_MARK_PRINT = new Point(33, 50);    // 障害ありを○で印刷するラジオボタンの位置
        private Size SIZE_RADIO_NOITEM_SYSTEM_PASS_MARK_NO_PRINT = new Size(100, 50); // 障害ありを障害記号なしで印刷するラジオボタンのサイズ
        private Point POS_RADIO_NOITEM_SYSTEM_PASS_MARK_NO_PRINT = new Point(150, 50); // 障害ありを障害記号なしで印刷するラジオボタンの位置
        /// <summary>
        /// Print-mark choice. Both buttons are added directly to myTabPanel4, so they form one
        /// exclusive group. Their Click handlers update Program.mbNoItemSystemPassMarkPrint at
        /// once, before anything is saved.
        /// </summary>
        private RadioButton radioNoItemSystemPassMarkPrint = new RadioButton();
        private RadioButton radioNoItemSystemPassMarkNoPrint = new RadioButton();

        /// <summary>
        /// Path of the logo copy placed in the temp folder by pbThumbnail_Click. It stays empty
        /// until then, and save_logo branches on whether it is empty.
        /// </summary>
        private string strLoadedImage = "";
        /// <summary>
        /// Worker list as last passed to SetUserData. The update, delete and select handlers index
        /// into it with the row number from listUser.
        /// </summary>
        private List<fenmevik_user> currentUser;

        private string TEXT_ERROR_SELECT = "ボックスからプリンターを選択してください。";//プリンターコンボボックス
        #region コンストラクタ
        // コンストラクタ
        public MyTabUserControl()
        {
            // InitializeComponent must run first, because it creates the six panels and six radio
            // buttons that everything below uses. In non-forpc mode the designer adds only four
            // RowStyles, which is why access to RowStyles[4] and [5] is guarded.
            InitializeComponent();
            // 読み込みイベント登録
            this.Load += new System.EventHandler(this.MyTabUserControl_Load);

            // テーブルレイアウトの位置
            tableLayoutPanel1.Location = Program.GetDpiPoint(new Point(0, 0));
            // The height matches the row count at 40 each: six rows give 240, four rows give 160.
            if(Program.forpc)
            {
                tableLayoutPanel1.Size = Program.GetDpiSize(new Size(140, 240));
            }else{
                tableLayoutPanel1.Size = Program.GetDpiSize(new Size(140, 160));
            }
            tableLayoutPanel1.RowStyles[0].Height = Program.GetDpiHeight(40);
            tableLayoutPanel1.RowStyles[1].Height = Program.GetDpiHeight(40);
            tableLayoutPanel1.RowStyles[2].Height = Program.GetDpiHeight(40);
            tableLayoutPanel1.RowStyles[3].Height = Program.GetDpiHeight(40);
            if(Program.forpc)
            {
                tableLayoutPanel1.RowStyles[4].Height = Program.GetDpiHeight(40);
                tableLayoutPanel1.RowStyles[5].Height = Program.GetDpiHeight(40);
            }
            // 各タブパネルの大きさを指定
            myTabPanel1.Size =myTabPanel2.Size = myTabPanel3.Size = myTabPanel4.Size= myTabPanel5.Size=myTabPanel6.Size = Program.GetDpiSize(new Size(780, 265));

            #region タブパネルの作成

            // 各タブパネルを非表示にして位置を指定
            myTabPanel1.Visible = myTabPanel2.Visible = myTabPanel3.Visible = myTabPanel4.Visible = myTabPanel5.Visible = myTabPanel6.Visible = false;
            // Every page sits at the same point, just right of the 140-wide button column. Only
            // the Visible flags set by the tab handlers decide which page is seen.
            myTabPanel1.Location = myTabPanel2.Location = myTabPanel3.Location = myTabPanel4.Location = myTabPanel5.Location = myTabPanel6.Location = Program.GetDpiPoint(new Point(140, 0));

            // 項目
            myTabPanel1.myTabButton = myRadioButton1;
            myTabPanel2.myTabButton = myRadioButton2;
            myTabPanel3.myTabButton = myRadioButton3;
            myTabPanel4.myTabButton = myRadioButton4;
            myTabPanel5.myTabButton = myRadioButton5;
            myTabPanel6.myTabButton = myRadioButton6;

            //=============================================== 会社情報 SETTING
            #region 会社情報

            // 会社名
            boxCompany = new itextbox();
            boxCompany.TabStop = false;
            boxCompany.BorderStyle = BorderStyle.None;

            boxCompany.TextAlign = HorizontalAlignment.Center;
            boxCompany.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            boxCompany.GotFocus += new EventHandler(BoxCompany_GotFocus);
            boxCompany.TextChanged += new EventHandler(this.box_TextChanged);

            // Each ilayout_title_top pairs a title strip above an input control. The company box
            // gets a 25-high title and a 40-high input, both WIDTH_COMPANY wide before scaling.
            ilayout_title_top lt_company = new ilayout_title_top(TITLE_COMPANY, Program.GetDpiSize(new Size(WIDTH_COMPANY, HEIGHT_KOUMOKU_TITLE)), boxCompany, Program.GetDpiSize(new Size(WIDTH_COMPANY, HEIGHT_KOUMOKU_CTRL)));
            lt_company.Location = Program.GetDpiPoint(POS_COMPANY);
            lt_company.BorderColor = Color.LightGray;
            lt_company.TitleColor = Color.LightGray;
            lt_company.TabStop = false;

            // 住所1
            boxAddress1 = new icombobox2();
            boxAddress1.TabStop = false;
            boxAddress1.BorderStyle = BorderStyle.None;

            boxAddress1.TextAlign = HorizontalAlignment.Center;
            boxAddress1.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);

            boxAddress1.DropDownHeight = Program.GetDpiHeight(200);

            
            // ComboBoxの表示位置の微調整
            boxAddress1.pointDisplay = Program.GetDpiPoint(new Point(216, 291));
            // For this one tablet type, the picker's display point uses y 288 instead of 291.
            if(Program.mTabletType == Program.TABLET_TYPE_HP_PRO_10_EE) 
            {
                boxAddress1.pointDisplay = Program.GetDpiPoint(new Point(216, 288));
            }

            // Fills the picker with every entry returned by Common.Data.AddressList, in the order
            // returned.
            foreach (string pref in Common.Data.AddressList())
            {
                boxAddress1.Items.Add(pref);
            }

            ilayout_title_top lt_add1 = new ilayout_title_top("都道府県", Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_TITLE)), boxAddress1, Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_CTRL)), 23);
            // The position is set after the picker has been handed to its layout. Dock None keeps
            // the layout from overriding that position.
            boxAddress1.Location = Program.GetDpiPoint(new Point(0, 30));
            boxAddress1.Dock = DockStyle.None;

            boxAddress1.BackColor = Color.Red;
            boxAddress1.TextChanged += new icombobox2.TextChangedHandler(BoxAddress1_TextChanged);
            lt_add1.Location = Program.GetDpiPoint(POS_ADD1);
            lt_add1.BorderColor = Color.LightGray;
            lt_add1.TitleColor = Color.LightGray;
            lt_add1.TabStop = false;

            // 住所2
            boxAddress2 = new itextbox();
            boxAddress2.TabStop = false;

            boxAddress2.BorderStyle = BorderStyle.None;

            boxAddress2.TextAlign = HorizontalAlignment.Center;
            boxAddress2.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            boxAddress2.AllowDrop = true;
            boxAddress2.TextChanged += new EventHandler(this.box_TextChanged);
            ilayout_title_top lt_add2 = new ilayout_title_top("市区村町", Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_TITLE)), boxAddress2, Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_CTRL)));
            lt_add2.Location = Program.GetDpiPoint(POS_ADD2);

            lt_add2.BorderColor = Color.LightGray;
            lt_add2.TitleColor = Color.LightGray;
            lt_add2.TabStop = false;


            // その他住所
            boxAddress3 = new itextbox();
            boxAddress3.TabStop = false;
            boxAddress3.WordWrap = true;
            boxAddress3.Multiline = true;
            boxAddress3.TextAlign = HorizontalAlignment.Left;
            boxAddress3.BorderStyle = BorderStyle.None;
            boxAddress3.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);

            boxAddress3.TextChanged += new EventHandler(this.box_TextChanged);
            ilayout_title_top lt_add3 = new ilayout_title_top("その他の住所", Program.GetDpiSize(new Size(WIDTH_ADDRESS3, HEIGHT_KOUMOKU_TITLE)), boxAddress3, Program.GetDpiSize(new Size(WIDTH_ADDRESS3, HEIGHT_KOUMOKU_ADDRESS3)));
            lt_add3.Location = Program.GetDpiPoint(POS_ADD3);
            lt_add3.BorderColor = Color.LightGray;
            lt_add3.TitleColor = Color.LightGray;
            lt_add3.TabStop = false;

            // 電話番号
            boxTel = new itextbox();

            boxTel.TabStop = false;
            boxTel.BorderStyle = BorderStyle.None;

            boxTel.TextAlign = HorizontalAlignment.Center;
            boxTel.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            boxTel.TextChanged += new EventHandler(this.box_TextChanged);
            ilayout_title_top lt_tel = new ilayout_title_top("TEL", Program.GetDpiSize(new Size(150, HEIGHT_KOUMOKU_TITLE)), boxTel, Program.GetDpiSize(new Size(150, HEIGHT_KOUMOKU_CTRL)));
            lt_tel.Location = Program.GetDpiPoint(POS_TEL);
            lt_tel.BorderColor = Color.LightGray;
            lt_tel.TitleColor = Color.LightGray;
            lt_tel.TabStop = false;

            // Example: 40 * 280 / 120 is 93 in integer arithmetic, and this value is then scaled
            // by GetDpiHeight. The width is scaled separately from WITH_LOGO.
            int HEIGHT_PICTURE = Program.GetDpiHeight((int)(40 * WITH_LOGO / 120));
            // ロゴ画像
            pbThumbnail = new PictureBox();
            pbThumbnail.Size = new Size(Program.GetDpiWidth(WITH_LOGO), HEIGHT_PICTURE);
            pbThumbnail.BackColor = COLOR_THUMBNAIL_BACK;
            // Clicking the logo area opens a file dialog that replaces and saves the logo.
            pbThumbnail.Click += new EventHandler(this.pbThumbnail_Click);
            pbThumbnail.BackgroundImageLayout = ImageLayout.Stretch;
            // The control size is built from already-scaled values here rather than being passed
            // through GetDpiSize a second time.
            ilayout_title_top lt_picture = new ilayout_title_top("ロゴイメージ", Program.GetDpiSize(new Size(WITH_LOGO, HEIGHT_KOUMOKU_TITLE)), pbThumbnail, new Size(Program.GetDpiWidth(WITH_LOGO), HEIGHT_PICTURE));
            lt_picture.Location = Program.GetDpiPoint(LOCATION_PICTURE);
            lt_picture.BorderColor = Color.LightGray;
            lt_picture.TitleColor = Color.LightGray;
            lt_picture.TabStop = false;

            // ロゴ設定に関するテキスト
            Label textLogo = new Label();
            textLogo.Text = TEXT_SETTING_LOGO;
            textLogo.Size = Program.GetDpiSize(new Size(WITH_LOGO, 40));
            textLogo.Location = Program.GetDpiPoint(LOCATION_LOGO_TEXT);
            textLogo.ForeColor = COLOR_LIST_TITLE;
            textLogo.Font = FONT_LIST_TITLE_LOGO;
            textLogo.AutoSize = false;

            // パネル
            myTabPanel1.Controls.Add(lt_company);
            myTabPanel1.Controls.Add(lt_add1);
            myTabPanel1.Controls.Add(lt_add2);
            myTabPanel1.Controls.Add(lt_add3);
            myTabPanel1.Controls.Add(lt_tel);
            myTabPanel1.Controls.Add(lt_picture);
            myTabPanel1.Controls.Add(textLogo);

            #endregion

            //=============================================== 作業者設定
            #region 作業者設定

            // サブユーザ情報表示テキスト
            Label textSubUser = new Label();
            textSubUser.Text = TEXT_SETTING_USER_ICHIRAN;
            textSubUser.Size = Program.GetDpiSize(new Size(300, 23));
            textSubUser.Location = Program.GetDpiPoint(new Point(30, 20));
            textSubUser.ForeColor = COLOR_LIST_TITLE;
            textSubUser.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold);
            textSubUser.AutoSize = true;

            // リスト
            listUser = new UserListControl();
            listUser.Font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            listUser.Location = Program.GetDpiPoint(new Point(30, 35));
            listUser.Size = Program.GetDpiSize(new Size(400, 210));
            listUser.ListSelected += ListUser_ListSelected;
            listUser.ListUnselected += ListUser_ListUnselected;

            // 名前
            Font input_font = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            boxName = new itextbox();
          
            boxName.TabStop = false;
            boxName.BorderStyle = BorderStyle.None;
            boxName.TextAlign = HorizontalAlignment.Center;
            boxName.Font = input_font;
            ilayout_title_top ltName = new ilayout_title_top("作業担当者名", Program.GetDpiSize(new Size(270, 25)), boxName, Program.GetDpiSize(new Size(270, 40)));
            ltName.Location = Program.GetDpiPoint(new Point(485, 35));
            Color backColor = Color.LightGray;
            ltName.BorderColor = backColor;
            ltName.TitleColor = backColor;
            ltName.TabStop = false;
            // This handler is attached after the box is configured; box_TextChanged caps worker
            // names at 12 characters.
            boxName.TextChanged += new EventHandler(this.box_TextChanged);

            // 登録ボタン
            btnAddUser = new ibutton(Program.GetDpiSize(new Size(130, 40)), Color.LightGray);
            btnAddUser.Location = Program.GetDpiPoint(new Point(485, 115));
            btnAddUser.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
            btnAddUser.Text = "登録";
            btnAddUser.Click += new EventHandler(this.BtnAddUser_Click);

            btnUpdateUser = new ibutton(Program.GetDpiSize(new Size(130, 40)), Color.LightGray);
            btnUpdateUser.Location = Program.GetDpiPoint(new Point(485, 115));
            btnUpdateUser.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
            btnUpdateUser.Text = "登録";
            btnUpdateUser.Visible = false;
            btnUpdateUser.Click += new EventHandler(this.BtnUpdateUser_Click);

            // Delete starts disabled and grey, and is enabled in black only while a list row is
            // selected.
            btnDeleteUser = new ibutton(Program.GetDpiSize(new Size(130, 40)), Color.LightGray);
            btnDeleteUser.Location = Program.GetDpiPoint(new Point(625, 115));
            btnDeleteUser.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
            btnDeleteUser.Text = "削除";
            btnDeleteUser.Enabled = false;
            btnDeleteUser.ForeColor = Color.Gray;
            btnDeleteUser.Click += new EventHandler(this.BtnDeleteUser_Click);

            // パネル
            myTabPanel2.Controls.Add(textSubUser);
            myTabPanel2.Controls.Add(listUser);
            myTabPanel2.Controls.Add(ltName);
            myTabPanel2.Controls.Add(btnAddUser);
            myTabPanel2.Controls.Add(btnUpdateUser);
            myTabPanel2.Controls.Add(btnDeleteUser);
            #endregion

            //=============================================== プリンター選択
            #region プリンター選択
            // プリンター選択の説明テキスト
            labelDesc = new Label();
            labelDesc.Text = TEXT_DESC;
            labelDesc.Location = Program.GetDpiPoint(POS_TEXT_DESC);
            labelDesc.Size = Program.GetDpiSize(SIZE_TEXT_DESC);
            labelDesc.Font = FONT_DESC;

            // プリンター一覧ComboBox
            comboBoxPrinterName = new DiagReportComboBox1();
            comboBoxPrinterName.bDownButtonLongHeight = true; // 2016.01.01
            comboBoxPrinterName.nExtra = 5; // 2016.01.01
            comboBoxPrinterName.Location  = Program.GetDpiPoint(POS_COMBO_PRINTER);
            comboBoxPrinterName.Size      = Program.GetDpiSize(SIZE_COMBO_PRINTER);
            comboBoxPrinterName.comboBox.Font = new System.Drawing.Font(Resources.DefaultFont, 15 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold); // 2016.01.01
            comboBoxPrinterName.comboBox.DropDownStyle = ComboBoxStyle.DropDownList; // 2016.01.01
            comboBoxPrinterName.SizeRecalculate();
            comboBoxPrinterName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; // 2016.01.01

            // ドライブ一覧ComboBox
            comboBoxDrive = new DiagReportComboBox1();
            comboBoxDrive.bDownButtonLongHeight = true;
            comboBoxDrive.nExtra = 5;
            comboBoxDrive.Location = Program.GetDpiPoint(POS_COMBO_DRIVE);
            comboBoxDrive.Size = Program.GetDpiSize(SIZE_COMBO_DRIVE);
            comboBoxDrive.comboBox.Font = new System.Drawing.Font(Resources.DefaultFont, 15 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);
            comboBoxDrive.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDrive.SizeRecalculate();
            comboBoxDrive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            // 画面サイズComboBox
            comboBoxScreen = new DiagReportComboBox1();
            comboBoxScreen.bDownButtonLongHeight = true;
            comboBoxScreen.nExtra = 5;
            comboBoxScreen.Location = Program.GetDpiPoint(POS_COMBO_SCREEN);
            comboBoxScreen.Size = Program.GetDpiSize(SIZE_COMBO_SCREEN);
            comboBoxScreen.comboBox.Font = new System.Drawing.Font(Resources.DefaultFont, 15 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);
            comboBoxScreen.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxScreen.SizeRecalculate();
            comboBoxScreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;

            // カラー・白黒のラジオボタン
            GroupBox colorGroupBox = new GroupBox();

            colorGroupBox.Font      = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
            colorGroupBox.Text      = "印刷カラー";
            colorGroupBox.BackColor = Color.White;
            colorGroupBox.Size      = Program.GetDpiSize(SIZE_GROUP);
            colorGroupBox.Location  = Program.GetDpiPoint(POS_GROUP);

            radioColor.Text = "カラー";
            radioColor.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
            radioColor.Size = Program.GetDpiSize(SIZE_RADIO_COLOR);
            radioColor.Location = Program.GetDpiPoint(POS_RADIO_COLOR);

            radioBlack.Text = "白黒";
            radioBlack.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
            radioBlack.Size = Program.GetDpiSize(SIZE_RADIO_BW);
            radioBlack.Location = Program.GetDpiPoint(POS_RADIO_BW);

            // 重ならないように2つのラジオボタンを配置する
            FlowLayoutPanel flow_layoutpanel = new FlowLayoutPanel();
            flow_layoutpanel.Dock = DockStyle.Fill;
            flow_layoutpanel.Controls.Add(radioColor);
            flow_layoutpanel.Controls.Add(radioBlack);

            colorGroupBox.Controls.Add(flow_layoutpanel);

            // パネル
            myTabPanel3.Controls.Add(colorGroupBox);
            myTabPanel3.Controls.Add(labelDesc);                                                            
            myTabPanel3.Controls.Add(comboBoxPrinterName);


            // プリンタ情報をコンボボックスに設定
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                if (!printer.Equals("Fax"))
                    if (printer.IndexOf("OneNote") < 0)
                    {
                        comboBoxPrinterName.comboBox.Items.Add(new ComboBoxItem(printer));
                    }
            }
            // At this point the drive and screen pickers are still empty, so only the printer,
            // colour and print-mark state can be restored here. The Load handler calls this again
            // once every list is filled.
            FindPrinterIndex();
            #endregion

            //=============================================== 障害記号
            #region 障害記号
            // 障害記号に関する設定のテキスト
            labelNoItemSystemPassMarkPrintOption.AutoSize = false;

            labelNoItemSystemPassMarkPrintOption.Text = "ファイル読込みしていないシステムに判別記号○(OK)を印刷する。";
            labelNoItemSystemPassMarkPrintOption.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
            labelNoItemSystemPassMarkPrintOption.Size = Program.GetDpiSize(SIZE_LABEL_NOITEM_SYSTEM_PASS_MARK_PRINT_OPTION);
            labelNoItemSystemPassMarkPrintOption.Location = Program.GetDpiPoint(POS_LABEL_NOITEM_SYSTEM_PASS_MARK_PRINT_OPTION);


            //
            // STDからPCに変更した所 2016.01.01


            if(Program.forpc) 
            {
                labelSelectDrive.AutoSize=false;
                labelSelectDrive.Text = "診断レポートで使用するドライブ(SDカード)　※認識されていない場合は顧客管理ソフトを再起動して下さい。";
                labelSelectDrive.Font = new Font(Resources.DefaultFont,12*Program.SCALING_FACTOR,FontStyle.Regular);
                labelSelectDrive.Size = Program.GetDpiSize(SIZE_LABEL_SELECT_DRIVE);
                labelSelectDrive.Location = Program.GetDpiPoint(POS_LABEL_SELECT_DRIVE);

                comboBoxDrive = new DiagReportComboBox1();
                comboBoxDrive.bDownButtonLongHeight=true;
                comboBoxDrive.nExtra = 5;
                comboBoxDrive.Location = Program.GetDpiPoint(POS_COMBO_DRIVE);
                comboBoxDrive.Size = Program.GetDpiSize(SIZE_COMBO_DRIVE);
                comboBoxDrive.comboBox.Font = new System.Drawing.Font(Resources.DefaultFont, 15 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold); // 2016.01.01
                comboBoxDrive.comboBox.DropDownStyle = ComboBoxStyle.DropDownList; // 2016.01.01
                comboBoxDrive.SizeRecalculate();
                comboBoxDrive.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; // 2016.01.01
            }


            // 障害ありを印刷するラジオボタン
            radioNoItemSystemPassMarkPrint.Text = "する";
            radioNoItemSystemPassMarkPrint.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
            radioNoItemSystemPassMarkPrint.Size = Program.GetDpiSize(SIZE_RADIO_NOITEM_SYSTEM_PASS_MARK_PRINT);
            radioNoItemSystemPassMarkPrint.Location = Program.GetDpiPoint(POS_RADIO_NOITEM_SYSTEM_PASS_MARK_PRINT);

            // 障害ありを印刷しないラジオボタン
            radioNoItemSystemPassMarkNoPrint.Text = "しない";
            radioNoItemSystemPassMarkNoPrint.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
            radioNoItemSystemPassMarkNoPrint.Size = Program.GetDpiSize(SIZE_RADIO_NOITEM_SYSTEM_PASS_MARK_NO_PRINT);
            radioNoItemSystemPassMarkNoPrint.Location = Program.GetDpiPoint(POS_RADIO_NOITEM_SYSTEM_PASS_MARK_NO_PRINT);

            // とりあえずしないを選択
            
            radioNoItemSystemPassMarkPrint.Checked =false;
            radioNoItemSystemPassMarkNoPrint.Checked = true;

            // ラジオに登録
            radioNoItemSystemPassMarkPrint.Click += new EventHandler(RadioNoItemSystemPassMarkPrint_Click);
            radioNoItemSystemPassMarkNoPrint.Click += new EventHandler(RadioNoItemSystemPassMarkNoPrint_Click);

            // パネル
            myTabPanel4.Controls.Add(labelNoItemSystemPassMarkPrintOption);
            myTabPanel4.Controls.Add(radioNoItemSystemPassMarkPrint);
            myTabPanel4.Controls.Add(radioNoItemSystemPassMarkNoPrint);

            if(Program.forpc)
            {
                myTabPanel4.Controls.Add(labelSelectDrive);
                myTabPanel4.Controls.Add(comboBoxDrive);

                // GetLogicalDrives returns root strings such as "D:\". Only the C drive root, in
                // either letter case, is left out of the list.
                string[] drivelist = System.IO.Directory.GetLogicalDrives();

                foreach(string drive in drivelist)
                {
                    string dn = drive;
                    if(dn!="C:\\" && dn!="c:\\")
                    {
                        comboBoxDrive.comboBox.Items.Add(new ComboBoxItem(drive));
                    }
                }
            }

#endregion


            //=============================================== パスワード
            #region パスワード
            if(Program.forpc)
            {
                // パスワード設定のテキスト
                string pass_state = "";
                string pass_check = "0";
                string pathkks = Common.Data.MapPath(@"C:\INS\fenmevik\Temp\pass.dat");
                string checkresize_state = "";
                string screen_state = "";
                string screenpathkks = Common.Data.MapPath(@"C:\INS\fenmevik\Temp\screen.dat");

                try
                {
                    System.IO.FileStream file = new System.IO.FileStream(pathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                    System.IO.StreamReader sr = new System.IO.StreamReader(file);

                    pass_state = sr.ReadLine();
                    pass_check = sr.ReadLine();
                    sr.Close();
                    file.Close();
                }
                catch (System.Exception)
                {
                    pass_state = "";
                    pass_check = "0";
                }



                // 画面サイズ
            
                try
                {
                    // screen.dat holds the chosen size text on its first line and its list index
                    // on its second. An empty file leaves both strings null.
                    System.IO.FileStream file = new System.IO.FileStream(screenpathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                    System.IO.StreamReader sr = new System.IO.StreamReader(file);

                    checkresize_state = sr.ReadLine();
                    screen_state = sr.ReadLine();
                    sr.Close();
                    file.Close();
                }
                catch (System.Exception)
                {
                    checkresize_state = "";
                }
                password.AutoSize = false;

                // A null pass_state from an empty file concatenates as nothing, so the label then
                // ends after the colon.
                password.Text = "パスワードを変更できます。　現在のパスワード:　" + pass_state;
                password.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
                password.Size = Program.GetDpiSize(SIZE_LABEL_PASS);
                password.Location = Program.GetDpiPoint(POS_LABEL_PASS);

                pass.Size = Program.GetDpiSize(SIZE_PASS);
                pass.Location = Program.GetDpiPoint(POS_PASS);
                pass.BackgroundImageLayout = ImageLayout.Stretch;
                pass.BackgroundImage = Resources.footer_04;
                pass.Click += new EventHandler(this.pass_Click);

                passchange.AutoSize = false;
                passchange.Text = "次回からパスワード入力を省略";
                passchange.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
                passchange.Size = Program.GetDpiSize(SIZE_LABEL_CHANGE);
                passchange.Location = Program.GetDpiPoint(POS_LABEL_CHANGE);

                check.AutoSize = false;
                check.Size = Program.GetDpiSize(SIZE_CHECK_CHANGE);
                check.Location = Program.GetDpiPoint(POS_CHECK_CHANGE);

                // Only the exact text "0" leaves the box unchecked. A null second line, as in a
                // new empty file, takes the else branch and checks it.
                if(pass_check=="0")
                {
                    check.Checked = false;
                }else {
                    check.Checked = true;
                }

                // Bounds height is read into win_x and width into win_y, and the swap below
                // reverses them. Example: a 1920×1080 primary screen ends with win_x 1920 and
                // win_y 1080.
                int win_x = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
                int win_y = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;

                int num1 = win_x;
                int num2 = win_y;

                win_x       = num2;
                win_y       = num1;

                // The fallback text is built exactly like the first picker item, so
                // FindPrinterIndex's later FindString call on screen.dat text matches item 0 in
                // the same way.
                if(checkresize_state=="" || checkresize_state==null)
                {
                    checkresize_state = win_x.ToString()+"　×　"+win_y.ToString()+" (標準サイズ)";
                }
                screensize.AutoSize = false;
                screensize.Text = "画面の大きさを変更できます。　現在の大きさ:　" + checkresize_state+"　※変更時は顧客管理ソフトが再起動します。\nなお、この変更によって表示が崩れる場合がありますのでご注意下さい。\n再起動しない場合はお手数ですが、手動で再起動お願い致します。";
                screensize.Font = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
                screensize.Size = Program.GetDpiSize(SIZE_LABEL_SCREEN);
                screensize.Location = Program.GetDpiPoint(POS_LABEL_SCREEN);


                comboBoxScreen = new DiagReportComboBox1();
                comboBoxScreen.bDownButtonLongHeight = true;
                comboBoxScreen.nExtra = 5;
                comboBoxScreen.Location = Program.GetDpiPoint(POS_COMBO_SCREEN);
                comboBoxScreen.Size = Program.GetDpiSize(SIZE_COMBO_SCREEN);
                comboBoxScreen.comboBox.Font = new System.Drawing.Font(Resources.DefaultFont, 15 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold); // 2016.01.01
                comboBoxScreen.comboBox.DropDownStyle = ComboBoxStyle.DropDownList; // 2016.01.01
                comboBoxScreen.SizeRecalculate();
                comboBoxScreen.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; // 2016.01.01

                // Three sizes use integer division. For 1920×1080 the items read 1920×1080,
                // 1440×810 and 960×540. For 1366×768 they read 1366×768, 1024×576 and 683×384.
                // Their text is what SavePasswordSettings writes to screen.dat.
                comboBoxScreen.comboBox.Items.Add(new ComboBoxItem(win_x.ToString() + "　×　" + win_y.ToString() +" (標準サイズ)"));
                comboBoxScreen.comboBox.Items.Add(new ComboBoxItem((win_x * 3 / 4).ToString() + "　×　" + (win_y * 3 / 4).ToString() +" (3/4サイズ)"));
                comboBoxScreen.comboBox.Items.Add(new ComboBoxItem((win_x / 2).ToString() + "　×　" + (win_y / 2).ToString() +" (1/2サイズ)"));
                // パネル



                myTabPanel5.Controls.Add(screensize);
                myTabPanel5.Controls.Add(comboBoxScreen);

                myTabPanel6.Controls.Add(password);
                myTabPanel6.Controls.Add(pass);
                myTabPanel6.Controls.Add(passchange);
                myTabPanel6.Controls.Add(check);
            }

            #endregion
            



            #endregion

            #region タブ初期状態

            // ごいざ切り替えタブ
            myRadioButton1.Checked = true;

            myTabPanel1.Visible = true;
            #endregion
        }

        /// <summary>
        /// 都道府県が15文字を超えた場合メッセージを表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BoxAddress1_TextChanged(object sender, EventArgs e)
        {
            // Example: a 16-character entry shows the message and is cut back to its first 15
            // characters.
            if (boxAddress1.Text.Length > 15)
            {
                imessage msg = new imessage("", "都道府県は15文字以上は入力できません。", imessage.iIMessageButtons.OK);   // ver 3.0
                msg.ShowDialog();

                boxAddress1.Text = boxAddress1.Text.Substring(0, 15);
            }
        }

        private void RadioNoItemSystemPassMarkNoPrint_Click(object sender, EventArgs e)
        {
            // Clicking "no print" clears the global flag immediately. SavePrinterSettings also
            // syncs the flag from the radio when it runs.
            Program.mbNoItemSystemPassMarkPrint = false;
        }

        private void RadioNoItemSystemPassMarkPrint_Click(object sender, EventArgs e)
        {
            // Clicking "print" sets the global flag immediately, ahead of any save.
            Program.mbNoItemSystemPassMarkPrint = true;
        }
        #endregion

        //
        #region サブユーザ関選択
        //
        private void BtnUpdateUser_Click(object sender, EventArgs e)
        {
            // A negative index means no row is selected, so nothing is updated.
            int iUser = listUser.index_selected;
            if (iUser < 0)
                return;

            // 選択したサブユーザ情報に更新
            fenmevik_user updUser = new fenmevik_user(currentUser[iUser]);

            // テンポラリにDB登録予定データを読込
            fenmevik_user tempUser = getTempUserFromScreen();

            // サブ　ユーザ情報取得
            updUser.name = boxCompany.Text;

            // The user value comes from boxName through getTempUserFromScreen, since that is the
            // only screen field it reads.
            updUser.user = tempUser.user;
            updUser.tel = tempUser.tel;

            // DB更新
            SqliteReturn sqlRet;
            using (kksdb db = new kksdb())
            {
                // kksdb is disposed when the using block ends; only its return code is kept.
                sqlRet = db.update_user(updUser);
            }

            // 比較して、戻り値で成否判断
            if (sqlRet == SqliteReturn.c_OK)
            {
                // 作業者一覧を再度表示
                reload_user_list();

                // ボックス入力欄を空にする
                boxName.Text = "";


                // 選択状態解除
                listUser.DeselectItem();

                // ボタンを登録状態に戻す
                btnAddUser.Visible = true;
                btnUpdateUser.Visible = false;
                btnDeleteUser.Enabled = false;
                btnDeleteUser.ForeColor = Color.Gray;
            }
        }

        //
        private void BtnDeleteUser_Click(object sender, EventArgs e)
        {
            // Without a selected row, delete does nothing.
            int iUser = listUser.index_selected;
            if (iUser < 0)
                return;

            // サブユーザが1のときは削除できない
            if (currentUser.Count == 1)
            {
                imessage msgbox = new imessage("", "レポートを作成するために一人以上の作業者が必要です。\r\n削除できません。", imessage.iIMessageButtons.OK);  // ver 3.0
                msgbox.ShowDialog();
                return;
            }

            // 削除確認メッセージ
            imessage msg = new imessage("", "OKボタンを押すと選択した作業者が削除されます。", imessage.iIMessageButtons.OKCANCEL);   // ver 3.0
            // Only Cancel stops the delete; any other dialog result goes ahead.
            System.Windows.Forms.DialogResult dlgResult = msg.ShowDialog();
            if (dlgResult == System.Windows.Forms.DialogResult.Cancel)
                return;

            // 削除するユーザ情報を取得
            fenmevik_user user = currentUser[iUser];

            // サブ　ユーザ情報取得
            SqliteReturn sqlRet;
            using (kksdb db = new kksdb())
            {
                // Deletes the record taken from currentUser at the selected index.
                sqlRet = db.delete_user(user);
            }

            // 比較して、戻り値で成否判断
            if (sqlRet == SqliteReturn.c_OK)
            {
                // ボックス入力欄を空にする
                boxName.Text = "";
                // 選択状態解除
                listUser.DeselectItem();

                // Reloading rebuilds currentUser, so the removed entry no longer shifts any
                // indexes.
                reload_user_list();
            }
            else
            {
                // On any return other than c_OK, the list is left as it was and a failure message
                // is shown.
                imessage msgbox = new imessage("", "削除が失敗しました。", imessage.iIMessageButtons.OK); // ver 3.0
                msgbox.ShowDialog();
            }
        }

        private void BtnAddUser_Click(object sender, EventArgs e)
        {
            // Takes the typed name from the screen as a new worker record.
            fenmevik_user tempUser = getTempUserFromScreen();

            // 名前が入力されていなければ、メッセージ表示して更新しない
            if (tempUser.user.Equals("") || tempUser.user == null)
            {
                imessage msgBox = new imessage("", "名前を記入してください。", imessage.iIMessageButtons.OK); // ver 3.0
                msgBox.ShowDialog();
                return;
            }

            // データベースに登録する
            SqliteReturn sqlRet;
            using (kksdb db = new kksdb())
            {
                // On a non-OK return, the name stays in the box and no message is shown.
                sqlRet = db.insert_sub_user(tempUser);
            }

            // DB更新できたら
            if (sqlRet == SqliteReturn.c_OK)
            {
                // 表示を再取り込み
                reload_user_list();

                // ボックス入力欄を空にする
                boxName.Text = "";
            }
        }

        /// <summary>
        /// Only boxName's text comes from the screen. Every other constructor argument is a fixed
        /// zero, "0" or empty string.
        /// </summary>
        private fenmevik_user getTempUserFromScreen()
        {
            // サブ　ユーザ情報取得　
            fenmevik_user temp_user = new fenmevik_user(0, "", boxName.Text, "0", "", "", "", "", "", "");

            return temp_user;
        }

        /// <summary>
        /// Clearing the selection returns to add mode: the box is emptied, update is hidden, and
        /// delete is greyed out.
        /// </summary>
        private void ListUser_ListUnselected(object sender, int index)
        {
            // ボックス入力欄を空にする
            boxName.Text = "";

            // ボタンを登録状態に戻す
            btnAddUser.Visible = true;
            btnUpdateUser.Visible = false;
            btnDeleteUser.Enabled = false;
            btnDeleteUser.ForeColor = Color.Gray;

        }

        /// <summary>
        /// The index is used directly on currentUser. That works because SetUserData added the rows
        /// in currentUser order.
        /// </summary>
        private void ListUser_ListSelected(object sender, int index)
        {

            // 選択した作業者を表示する
            fenmevik_user temp_user = currentUser[index];

            SetBoxUser(temp_user);

            // ボタンを変更状態に切り替え
            btnAddUser.Visible = false;
            btnUpdateUser.Visible = true;
            btnDeleteUser.Enabled = true;
            btnDeleteUser.ForeColor = Color.Black;
        }


        public void SetBoxUser(fenmevik_user user)
        {
            boxName.Text = user.user;
        }
        #endregion

        #region 反映関係

        /// <summary>
        /// Runs after the constructor has finished, so this FindPrinterIndex call sees filled drive
        /// and screen lists. The company, logo and worker data are loaded first.
        /// </summary>
        private void MyTabUserControl_Load(object sender, EventArgs e)
        {
            // 会社情報の取得
            init_state();

            // ロゴイメージの取得
            reload_logo();

            // サブユーザ情報の取得
            reload_user_list();

            FindPrinterIndex();

        }

        /// <summary>
        /// 初期状態にする
        /// </summary>
        public void init_state()
        {
            // The boxes are cleared first, so a failed company read leaves them blank. Setting
            // Text also fires the length checks, so a stored value over a limit is cut back with a
            // message.
            boxCompany.Text = "";
            boxTel.Text = "";
            boxAddress1.Text = "";
            boxAddress2.Text = "";
            boxAddress3.Text = "";

            // SQLite3から会社情報の取得
            using (kksdb db = new kksdb())
            {
                // A null result shows a warning and returns, leaving company null and every box
                // empty.
                company = db.read_company();

                // 会社情報が取得できなかったら、警告メッセージ
                if (company == null)
                {
                    imessage msgBox = new imessage("", "会社情報が読取れませんでした。", imessage.iIMessageButtons.OK); // ver 3.0
                    msgBox.ShowDialog();

                    return;
                }

                boxCompany.Text = company.name;
                boxTel.Text = company.tel;
                boxAddress1.Text = company.address1;
                boxAddress2.Text = company.address2;
                boxAddress3.Text = company.address3;
            }
        }

        // 画像パスボックスクリック
        private void pbThumbnail_Click(object sender, EventArgs e)
        {
            // Closes the prefecture picker's drop-down list before the file dialog opens.
            boxAddress1.list.Visible = false;

            OpenFileDialog ofd = new OpenFileDialog();

            ofd.InitialDirectory = fenmevik.Common.Data.MapPath(@"c:\");

            // Bitmapファイル(*.png,*.jpg,*.jpeg)|*.png;*.jpg;*.jpeg，すべてのファイル(*.*)|*.*
            ofd.Filter = Resources.FILTER_LOAD_LOGO;
            ofd.FilterIndex = 1;

            // 複数のファイルを同時に選べないように指定
            ofd.Multiselect = false;

            // ヘルプボタンを表示しないように指定
            ofd.ShowHelp = false;

            // 読み取り専用チェックを表示せず、読み取り専用ファイルも選択するように指定
            ofd.ShowReadOnly = true;
            ofd.ReadOnlyChecked = true;

            // ダイアログを表示する
            DialogResult dr = ofd.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // Any exception from copying, decoding or saving is caught and ignored, leaving
                // the thumbnail as it was when the failure happened.
                try
                {
                    // テンポラリのパスを取得
                    string temp_path = kksdb.read_temp_path();

                    // 保存してあるディレクトリにファイルをコピー
                    System.IO.FileInfo fi = new System.IO.FileInfo(ofd.FileName);

                    // temp_path is joined to the file name without a separator, so read_temp_path
                    // is expected to return a path ending in one. The copy overwrites a file of
                    // the same name.
                    string path = temp_path + fi.Name;
                    System.IO.File.Copy(ofd.FileName, path, true);

                    // 画面にロゴを表示
                    FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    Bitmap bitmap_logo = (Bitmap)Bitmap.FromStream(stream);
                    stream.Close();

                    pbThumbnail.BackgroundImage = bitmap_logo;
                    pbThumbnail.BackgroundImageLayout = ImageLayout.Stretch;

                    // 読込んだファイルパスを記憶
                    strLoadedImage = path;

                    ofd.Dispose();

                    // 保存
                    save_logo();
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region 保存関係

        /// <summary>
        /// ロゴ画像を保存
        /// </summary>
        /// <returns></returns>
        public bool save_logo()
        {
            // 保存するパスを決める
            string logo_select = kksdb.read_logo_path();

            // 画像ファイルといて入力が無い。
            if (strLoadedImage.Equals(""))
            {
                // This runs only when no image has been chosen. If the database returns no users,
                // the stored logo is reshown and the method returns true without a message.
                // Otherwise it falls through to the reload and the saved message.
                using (kksdb db = new kksdb())
                {
                    List<fenmevik_user> lstUser = new List<fenmevik_user>();

                    if (db.read_user_all().Count <= 0)
                    {
                        // 最初から表示されている画像を表示する
                        reload_logo();

                        return true;
                    }
                }
            }
            // 入力がある。
            else
            {
                // 選択されたファイルを保存する
                System.IO.File.Copy(strLoadedImage, logo_select, true);
            }

            // ロゴ画像再表示
            reload_logo();

            // 保存成功のメッセージ
            imessage msg = new imessage("", "ロゴイメージを保存しました。", imessage.iIMessageButtons.OK);   // ver 3.0
            // Every path that completes returns true. A failed copy throws to the caller instead,
            // and pbThumbnail_Click catches it.
            msg.ShowDialog();

            return true;
        }

        public void reload_logo()
        {
            using (kksdb db = new kksdb())
            {
                // A null image leaves the current background in place, so the grey back colour
                // shows until a logo exists.
                Image image = db.load_logo_image_from_temp();
                if (image != null)
                {
                    pbThumbnail.BackgroundImage = image;
                }
            }
        }



        /// <summary>
        /// The cast works for the itextbox senders wired to this handler; the prefecture picker
        /// uses its own handler. Limits: company 15, telephone 13, municipality 15, other address
        /// 30, worker name 12. Example: pasting 20 characters into the telephone box shows the
        /// message and keeps the first 13.
        /// </summary>
        private void box_TextChanged(object sender, EventArgs e)
        {
            TextBox temp_box = (TextBox)sender;

            if (temp_box == boxCompany)
                if (temp_box.Text.Length > 15)
                {
                    imessage msg = new imessage("", "会社名は15文字以上は入力できません。", imessage.iIMessageButtons.OK);   // ver 3.0
                    msg.ShowDialog();

                    // Assigning the shortened text raises TextChanged again. On that second pass
                    // the length is at the limit and passes the check.
                    boxCompany.Text = boxCompany.Text.Substring(0, 15);
                }

            if (temp_box == boxTel)
                if (temp_box.Text.Length > 13)
                {
                    imessage msg = new imessage("", "電話番号は13文字以上は入力できません。", imessage.iIMessageButtons.OK);    // ver 3.0
                    msg.ShowDialog();

                    boxTel.Text = boxTel.Text.Substring(0, 13);
                }

            if (temp_box == boxAddress2)
                if (temp_box.Text.Length > 15)
                {
                    imessage msg = new imessage("", "市区町村は15文字以上は入力できません。", imessage.iIMessageButtons.OK);   // ver 3.0
                    msg.ShowDialog();

                    boxAddress2.Text = boxAddress2.Text.Substring(0, 15);
                }

            if (temp_box == boxAddress3)
            {
                // The test reacts to either \r or \n, but the Replace removes only whole
                // Environment.NewLine sequences.
                if (temp_box.Text.Contains("\n") || temp_box.Text.Contains("\r"))
                    boxAddress3.Text = boxAddress3.Text.Replace(System.Environment.NewLine, "");

                // The length is read after the line breaks are removed, because temp_box and
                // boxAddress3 are the same control.
                if (temp_box.Text.Length > 30)
                {
                    imessage msg = new imessage("", "その他の住所は30文字以上は入力できません。", imessage.iIMessageButtons.OK);    // ver 3.0
                    msg.ShowDialog();

                    boxAddress3.Text = boxAddress3.Text.Substring(0, 30);
                }
            }

            if (temp_box == boxName)
                if (temp_box.Text.Length > 12)
                {
                    imessage msg = new imessage("", "作業担当者名は12文字以上は入力できません。", imessage.iIMessageButtons.OK);// ver 3.0
                    msg.ShowDialog();

                    boxName.Text = boxName.Text.Substring(0, 12);
                }
        }
        #endregion

        #region 入力制限
        /// <summary>
        /// Attached to boxCompany.GotFocus in the constructor; it does nothing.
        /// </summary>
        private void BoxCompany_GotFocus(object sender, EventArgs e)
        {
        }
        #endregion

        #region TAB切換
        /// <summary>
        /// 初期設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButtonTab1_CheckedChanged(object sender, EventArgs e)
        {
            // All six tab handlers share this body, and each sets every panel's visibility from
            // its own button. A switch raises the event on both the unchecked and the newly
            // checked button, and both calls give the same result.
            myTabPanel1.Visible = myRadioButton1.Checked;
            myTabPanel2.Visible = myRadioButton2.Checked;
            myTabPanel3.Visible = myRadioButton3.Checked;
            myTabPanel4.Visible = myRadioButton4.Checked;
            // Panels 5 and 6 are in Controls only when forpc is true; otherwise their buttons are
            // never checked and these assignments just keep them hidden.
            myTabPanel5.Visible=myRadioButton5.Checked;
            myTabPanel6.Visible=myRadioButton6.Checked;
        }

        /// <summary>
        /// アドレス帳
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            // Same body as the first tab handler.
            myTabPanel1.Visible = myRadioButton1.Checked;
            myTabPanel2.Visible = myRadioButton2.Checked;
            myTabPanel3.Visible = myRadioButton3.Checked;
            myTabPanel4.Visible = myRadioButton4.Checked;
            myTabPanel5.Visible=myRadioButton5.Checked;
            myTabPanel6.Visible=myRadioButton6.Checked;
        }

        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            // Same body as the first tab handler.
            myTabPanel1.Visible = myRadioButton1.Checked;
            myTabPanel2.Visible = myRadioButton2.Checked;
            myTabPanel3.Visible = myRadioButton3.Checked;
            myTabPanel4.Visible = myRadioButton4.Checked;
            myTabPanel5.Visible=myRadioButton5.Checked;
            myTabPanel6.Visible=myRadioButton6.Checked;
        }

        private void radioButton4_CheckedChanged(object sender, EventArgs e)
        {
            // Same body as the first tab handler.
            myTabPanel1.Visible = myRadioButton1.Checked;
            myTabPanel2.Visible = myRadioButton2.Checked;
            myTabPanel3.Visible = myRadioButton3.Checked;
            myTabPanel4.Visible = myRadioButton4.Checked;
            myTabPanel5.Visible=myRadioButton5.Checked;
            myTabPanel6.Visible=myRadioButton6.Checked;
        }
        private void radioButton5_CheckedChanged(object sender, EventArgs e)
        {
            // Same body as the first tab handler.
            myTabPanel1.Visible = myRadioButton1.Checked;
            myTabPanel2.Visible = myRadioButton2.Checked;
            myTabPanel3.Visible = myRadioButton3.Checked;
            myTabPanel4.Visible = myRadioButton4.Checked;
            myTabPanel5.Visible=myRadioButton5.Checked;
            myTabPanel6.Visible=myRadioButton6.Checked;
        }
        private void radioButton6_CheckedChanged(object sender, EventArgs e)
        {
            // Same body as the first tab handler.
            myTabPanel1.Visible = myRadioButton1.Checked;
            myTabPanel2.Visible = myRadioButton2.Checked;
            myTabPanel3.Visible = myRadioButton3.Checked;
            myTabPanel4.Visible = myRadioButton4.Checked;
            myTabPanel5.Visible=myRadioButton5.Checked;
            myTabPanel6.Visible=myRadioButton6.Checked;
        }
        #endregion

        /// <summary>
        /// リスト変更
        /// </summary>
        public void reload_user_list()
        {
            // Reads every user from the database. SetUserData then replaces both currentUser and
            // the list rows.
            using (kksdb db = new kksdb())
            {
                List<fenmevik_user> lstUser = db.read_user_all();

                listUser.Clear();

                SetUserData(lstUser);
            }
        }

        public void SetUserData(List<fenmevik_user> list)
        {
            // Builds a new list from the argument, so later changes to the caller's list do not
            // shift the indexes used by the list handlers.
            currentUser = new List<fenmevik_user>(list);
            listUser.Clear();

            foreach (fenmevik_user user in currentUser)
            {
                listUser.Add_String(user.user);
            }
        }

        #region クラスメソッド
        /// <summary>
        /// 会社情報を保存する
        /// </summary>
        public void SaveCompanySettings()
        {
            // upate_companyの呼び出し
            SqliteReturn ret;
            // Takes a snapshot of the five screen fields. company is replaced only when the update
            // returns c_OK; a failure changes nothing and shows no message.
            fenmevik_company temp_company = getCompanyFromScreen();

            using (kksdb db = new kksdb())
            {
                ret = db.update_company(temp_company);
            }

            if (ret == SqliteReturn.c_OK)
            {
                this.setCompany(temp_company);
            }
        }
        /// <summary>
        /// 会社情報のセット
        /// </summary>
        /// <param name="com"></param>
        public void setCompany(fenmevik_company com)
        {
            // Replaces the field with a new object built from com.
            company = new fenmevik_company(com);
        }

        /// <summary>
        /// 画面の入力内容から会社情報を作成
        /// </summary>
        /// <returns></returns>
        public fenmevik_company getCompanyFromScreen()
        {
            // Five fields are filled from the boxes, and the remaining constructor argument stays
            // an empty string.
            fenmevik_company temp_company = new fenmevik_company("", "", "", "", "", "");

            temp_company.name = boxCompany.Text;
            temp_company.tel = boxTel.Text;
            temp_company.address1 = boxAddress1.Text;
            temp_company.address2 = boxAddress2.Text;
            temp_company.address3 = boxAddress3.Text;

            return temp_company;
        }

        /// <summary>
        /// Windowsプリンター情報をコンボボックスへ追加
        /// 選択したプリンターでレポーティングを行う。
        /// 選択したプリンターを記憶
        /// ComboBoxDown2を表示した位置修整 comboBoxPrinterName
        /// </summary>
        public void FindPrinterIndex()
        {
            // These defaults apply only when the file cannot be opened. When it opens but has
            // fewer lines, ReadLine returns null for each missing line instead.
            String printer_name = "";
            String printer_color = "0";

            String printer_JudgmentMark = "No";
            String printer_drive = "";

            try
            {
                // OpenOrCreate creates an empty file on first use. In that case all four values
                // read back as null.
                System.IO.FileStream file = new System.IO.FileStream(PRINTER_SETTING, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                System.IO.StreamReader sr = new System.IO.StreamReader(file);

                printer_name = sr.ReadLine();
                printer_color = sr.ReadLine();
                printer_JudgmentMark = sr.ReadLine();
                printer_drive = sr.ReadLine();

                sr.Close();
                file.Close();

            }
            catch (System.Exception)
            {
            }

            //Password 情報
            string pass_state = "";
            string pass_check = "0";
            string pathkks = Common.Data.MapPath(@"C:\INS\fenmevik\Temp\pass.dat");
            string checkresize_state = "";
            string comboScreenIndex = "";
            string screenpathkks = Common.Data.MapPath("C:\\INS\\fenmevik\\Temp\\screen.dat");

            try
            {
                System.IO.FileStream file = new System.IO.FileStream(pathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                System.IO.StreamReader sr = new System.IO.StreamReader(file);

                pass_state = sr.ReadLine();
                pass_check = sr.ReadLine();
                sr.Close();
                file.Close();
            }
            catch (System.Exception)
            {
                pass_state = "";
                pass_check = "0";
            }

            //Screen Resize 情報
            try
            {
                System.IO.FileStream file = new System.IO.FileStream(screenpathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                System.IO.StreamReader sr = new System.IO.StreamReader(file);

                // The first line is the size text that the screen picker is matched against below.
                checkresize_state = sr.ReadLine();
                comboScreenIndex = sr.ReadLine();
                sr.Close();
                file.Close();
            }
            catch (System.Exception)
            {
                checkresize_state = "";
            }

            //プリンター名　comboBox1 PrinterName
            if (printer_name != null)
            {
                // FindString picks the first item that begins with the saved text, ignoring case.
                // A name that no longer matches any item leaves the selection unchanged.
                int find_printer = comboBoxPrinterName.comboBox.FindString(printer_name);
                if (find_printer >= 0)
                {
                    comboBoxPrinterName.comboBox.SelectedIndex = find_printer;
                }
            }
            //ドライブ
            if((printer_drive!=null) && (!printer_drive.Equals("")))
            {
                // A null or empty fourth line skips the drive match. An unmatched drive leaves the
                // picker unselected.
                int find_drive = comboBoxDrive.comboBox.FindString(printer_drive);
                if(find_drive>=0)
                {
                    comboBoxDrive.comboBox.SelectedIndex = find_drive;
                }
            }
            //画面サイズ
            if(checkresize_state!="" && checkresize_state!=null)
            {
                int find_screen_indx = comboBoxScreen.comboBox.FindString(checkresize_state);
                if(find_screen_indx >=0)
                {
                    comboBoxScreen.comboBox.SelectedIndex = find_screen_indx;
                }
            }

            //カラー
            if (printer_color != null)
            {
                // The colour flag "0" selects colour. Any other integer selects black and white,
                // and a null line selects colour.
                int color = int.Parse(printer_color);
                if (color == 0)
                {
                    radioColor.Checked = true;
                }
                else
                {
                    radioBlack.Checked = true;
                }
            }
            else
            {
                radioColor.Checked = true;
            }

            //障害値設定
            // 最後に半角スペースが入っている場合、入っていない場合に対応
            if (printer_JudgmentMark !=null &&printer_JudgmentMark.Length >3)
            {
                // SavePrinterSettings writes this line as "No_Item_System_Pass_Mark_Print_Option:
                // Yes" or "...: No". The last three characters, "Yes" or " No", are trimmed and
                // upper-cased, giving "YES" or "NO".
                string getBornYearEra = printer_JudgmentMark.Substring(printer_JudgmentMark.Length - 3);
                getBornYearEra = getBornYearEra.Trim().ToUpper();

                if (getBornYearEra == "YES")
                {
                    // The chained assignment sets the global flag and the "print" radio to the
                    // same value.
                    Program.mbNoItemSystemPassMarkPrint = radioNoItemSystemPassMarkPrint.Checked = true;
                    radioNoItemSystemPassMarkNoPrint.Checked = false;
                }
                else
                {
                    Program.mbNoItemSystemPassMarkPrint = radioNoItemSystemPassMarkPrint.Checked = false;
                    radioNoItemSystemPassMarkNoPrint.Checked = true;
                }
            }
            else
            {
                // A null line, or one of three characters or fewer such as the default "No", means
                // "no print".
                Program.mbNoItemSystemPassMarkPrint = radioNoItemSystemPassMarkPrint.Checked = false;
                radioNoItemSystemPassMarkNoPrint.Checked = true;
            }
        }

        /// <summary>
        /// Windowsプリンター情報をtxt保存
        /// 選択したプリンターでレポーティングを行う。
        /// 選択したプリンターを記憶
        /// ComboBoxDown2を表示した位置修整 comboBoxPrinterName
        /// </summary>

        public void SavePrinterSettings()
        {
            // Writes four lines in the order FindPrinterIndex reads them. Any I/O exception is
            // swallowed, and no message is shown either way.
            try
            {
                // テキスト保存
                System.IO.FileStream file = new System.IO.FileStream(PRINTER_SETTING, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(file);

                sw.WriteLine(comboBoxPrinterName.comboBox.Text);
                if (radioColor.Checked)
                {
                    sw.WriteLine("0");
                }
                else
                {
                    sw.WriteLine("1");
                }

                // Brings the global flag into line with the radio at save time, in addition to the
                // radio Click handlers.
                Program.mbNoItemSystemPassMarkPrint = radioNoItemSystemPassMarkPrint.Checked;
                sw.WriteLine("No_Item_System_Pass_Mark_Print_Option: " + (radioNoItemSystemPassMarkPrint.Checked ? "Yes" : "No"));
                // In non-forpc mode this reads the drive picker that was never filled, so the
                // fourth line is empty.
                sw.WriteLine(comboBoxDrive.comboBox.Text);
                sw.Close();
                file.Close();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// 画面の大きさをtxt保存
        /// 選択したパスワードを記憶
        /// ComboBoxDown2を表示した位置修整 comboBoxPrinterName
        /// </summary>
        ///
        public void SavePasswordSettings()
        {
            
                // 保存情報
                string pass_state="";
                // The stored password is read only so it can be written back unchanged next to the
                // new checkbox state.
                string pathkks = Common.Data.MapPath(@"C:\INS\fenmevik\Temp\pass.dat");

                #region パスワード取得 
                try
                {
                    System.IO.FileStream file = new System.IO.FileStream(pathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                    System.IO.StreamReader sr = new System.IO.StreamReader(file);

                    pass_state = sr.ReadLine();
                    sr.Close();
                    file.Close(); 
                }
                catch (System.Exception)
                {
                    pass_state = "";
                }

                #endregion

                string checkresize_state="";
                string resize_state="";
                string screenpathkks = Common.Data.MapPath("C:\\INS\\fenmevik\\Temp\\screen.dat");
                #region 現在の比率計算
                // The current size text is read so it can be compared with the picker below; an
                // unchanged size avoids a restart.
                try
                {
                    System.IO.FileStream file = new System.IO.FileStream(screenpathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                    System.IO.StreamReader sr = new System.IO.StreamReader(file);

                    checkresize_state = sr.ReadLine();
                    resize_state = sr.ReadLine();
                    sr.Close();
                    file.Close();
                   
                }
                catch (System.Exception)
                {
                    checkresize_state = "";
                }
                #endregion

                #region パスワード保存
                try
                {
                    // Rewrites pass.dat with the old password and the current checkbox state as
                    // "0" or "1".
                    System.IO.FileStream file = new System.IO.FileStream(pathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(file);

                    sw.WriteLine(pass_state);
                    if (check.Checked == false)
                    {
                        sw.WriteLine("0");
                    }
                    else
                    {
                        sw.WriteLine("1");
                    }
                    sw.Close();
                    file.Close();
                }
                catch (System.Exception)
                {
                }



            #endregion

            // True means the screen size was left as stored; it becomes false only when the picker
            // text differs from screen.dat's first line.
            bool resize = true;


                # region 画面の大きさ保存
                if (checkresize_state != comboBoxScreen.comboBox.Text)
                {
                    try
                    {

                        // テキスト保存
                        System.IO.FileStream file = new System.IO.FileStream(screenpathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                        System.IO.StreamWriter sw = new System.IO.StreamWriter(file);

                        sw.WriteLine(comboBoxScreen.comboBox.Text);
                        // The second line is the selected index, written as a number, and -1 when
                        // nothing is selected.
                        sw.WriteLine(comboBoxScreen.comboBox.SelectedIndex);
                        sw.Close();
                        file.Close();

                    }
                    catch (System.Exception)
                    {
                    }
                    resize = false;
                }
                #endregion
            //比率変更
                if (resize==false && comboBoxScreen.comboBox.Text!="" && comboBoxScreen.comboBox.Text!=null)
                {
                    imessage msg = new imessage("", "保存しました。設定を適用するために顧客管理ソフトの再起動を行います。\r\n※再起動しない場合は、お手数ですが手動で再起動お願い致します。", imessage.iIMessageButtons.OK);   // ver 3.0
                    msg.ShowDialog();

                    string Param = string.Empty;
                    // コマンドライン引数を取得する
                    // 実行可能ファイルのパス (C:\...\myApp.exe)は除く
                    string[] cmds = Environment.GetCommandLineArgs();
                    for (var i = 1; i < cmds.Length; i++)
                    {
                            Param += cmds[i] + " ";
                    }

                    // Application.Exit asks the application to close but does not end this method,
                    // so the new process is started afterwards with the collected arguments.
                    Application.Exit();
                    // 自身を起動する（引き継ぎたいコマンドライン引数を引数に設定している
                    try
                    {
                        Process.Start(Application.ExecutablePath, Param);
                    }
                    catch (System.Exception)
                    {
                        MessageBox.Show("再起動失敗");
                    }
                }else
            {
                imessage msg = new imessage("", "保存しました。", imessage.iIMessageButtons.OK);   // ver 3.0
                msg.ShowDialog();
            }//比率変更
        }





        private void pass_Click(object sender, EventArgs e)
        {
            // Clears TopMost on the hosting form before the message and input dialogs open.
            FindForm().TopMost = false;
            string pathkks = Common.Data.MapPath(@"C:\INS\fenmevik\Temp\pass.dat");
            imessage msg = new imessage("", "パスワードを変更しますか？",imessage.iIMessageButtons.YESNO);   // ver 3.0
            DialogResult dlgResult = msg.ShowDialog();

            if (dlgResult == DialogResult.Yes)
            {

            string dp; //保存するパスワード名格納
            bool passerror = false;//スペースが入力されたら当てはまる

            // The Visual Basic InputBox returns an empty string when cancelled, so a cancel falls
            // into the invalid-password branch below.
            dp = Microsoft.VisualBasic.Interaction.InputBox("新しいパスワードを入力して下さい。スペースは無効です。", "顧客管理ソフト for PC", "",-1,-1);
                
                // Both the ASCII space and the full-width space U+3000 make the entry invalid.
                if(dp.Contains(" ") || dp.Contains("\u3000"))
                {
                    passerror = true;
                }

                if (dp == "" || dp == null || passerror == true)
                {
                    msg = new imessage("", "パスワードが無効です。パスワードは変更されませんでした。", imessage.iIMessageButtons.OK);   // ver 3.0
                    msg.ShowDialog();
                    return;
                }

                try
                {
                    // Writes the new password together with the current skip checkbox state, so
                    // that setting is saved here too.
                    System.IO.FileStream file = new System.IO.FileStream(pathkks, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(file);

                    sw.WriteLine(dp);
                    if (check.Checked == false)
                    {
                        sw.WriteLine("0");
                    }
                    else
                    {
                        sw.WriteLine("1");
                    }
                    sw.Close();
                    file.Close();
                }
                catch (System.Exception)
                {
                    msg = new imessage("", "パスワードが変更されませんでした。", imessage.iIMessageButtons.OK);   // ver 3.0
                    msg.ShowDialog();
                    return;
                }

                msg = new imessage("", "パスワードを変更しました。", imessage.iIMessageButtons.OK);   // ver 3.0
                msg.ShowDialog();

                // The label is refreshed only after a successful write, using the same prefix text
                // as the constructor.
                password.Text = "パスワードを変更できます。　現在のパスワード:　" + dp;
            }
        }
        #endregion
    }
}
