/*
 * Shows one vehicle record and its customer in a form, with car fields on the left, customer
 * fields on the right and the vehicle's report history below. The constructor builds titled input
 * boxes through the Add* helpers. Each helper registers its layout in listControl, so
 * init_controls can later fetch the inner controls by their title text. setCardata fills the
 * screen and keeps a copy of the record in current, which later saves take their key from. Saving
 * validates field lengths, builds a record from the screen, writes it through kksdb and reloads
 * the last-updated car. Opening, creating or deleting reports goes through window_report_0_1_02
 * dialogs and then reload_report_list, which keeps listDB_Report aligned row for row with
 * listReport.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Diagnostics;

using System.Windows.Forms;
using System.Windows;
using Microsoft.VisualBasic;


namespace fenmevik
{
    /// <summary>
    /// Passes the title panel and four flags to Common.iwindow. Most fields below hold label text,
    /// colours and layout numbers in base units, which are passed through the Program.GetDpi*
    /// helpers where they are used.
    /// </summary>
    internal class window_carinfo_0_1_02 : Common.iwindow
    {
        //--------textバージョンウィンドウのレイアウト用-----

        private string STRING_TEXT_TITLE = "顧客・車両情報";
        private string STRING_TEXT_REPORT1 = "診断レポート";
        /// <summary>
        /// The embedded newline splits this label over two lines.
        /// </summary>
        private string STRING_TEXT_REPORT2 = "エンジン\nレポート";

        private int POSITON_Y_TOOL_MENU;
        private int MARGIN_TOOLBAR_MENU;

        private string TEXT_CAR_FIRST = "車両情報未登録";
        private string TEXT_CAR_FIRST_ERROR = "表示する車両情報がありません。\n追加ボタンを押して車両情報を登録してください。";

        private string TEXT_CAR_DELETE = "顧客・車両情報削除";
        private string TEXT_REPORT_DELETE = "選択診断履歴削除";
        private string TEXT_CAR_APPLY = "適用";

        /// <summary>
        /// This string ends with an opening corner bracket and the next one starts with the closing
        /// bracket, so a value concatenated between the two halves appears in quotes.
        /// </summary>
        private string TEXT_CAR_INFO_1 = "ＯＫボタンを押すと、\n車両番号「";
        private string TEXT_CAR_INFO_2 = "」のすべてのデータが削除されます。\n削除後は最後に作業をした車両を表示します。";

        private string STRING_TOOL_MENU_SEARCH = "検索";
        private string STRING_TOOL_MENU_NEW = "車両追加";
        private string STRING_TOOL_MENU_EDIT = "車両編集";
        private string STRING_TOOL_MENU_DEL = "車両削除";
        private string STRING_TOOL_MENU_QR = "QR記入";

        /// <summary>
        /// Never assigned, so it keeps the int default of 0. The constructor takes the save
        /// toolbar's y position from it.
        /// </summary>
        private int POSITON_Y_TOOL_SAVE;
        private int MARGIN_TOOLBAR_SAVE;

        //--------
        private string STRING_TOOL_SAVE_CANCEL  = "戻る";
        /// <summary>
        /// STRING_TOOL_SAVE_OK is the text of the toolbar button and of btnSave.
        /// toolbarSave_ClikToolbarButton dispatches by comparing the clicked button's text with it
        /// and with STRING_TOOL_SAVE_CANCEL, so changing these strings changes which branch runs.
        /// </summary>
        private string STRING_TOOL_SAVE_QR      = "QR記入";
        private string STRING_TOOL_SAVE_OK      = "保存";

        private int MARGIN_TOOLBAR_SETTING;

        private string STRING_TOOL_SETTING_VERSION = "バージョン表示";
        private string STRING_TOOL_SETTING_DEFAULT = "基本情報設定";
        private string STRING_TOOL_SETTING_USER = "ユーザー設定";
        private string STRING_TOOL_SETTING_BACKUP = "バックアップ";
        private string STRING_TOOL_SETTING_SETTING = "設定";
        private string STRING_TOOL_SETTING_PDF1 = "本体取説";
        private string STRING_TOOL_SETTING_PDF2 = "ソフト取説";
        private string STRING_TOOL_SETTING_WEB = "diag-tool.example表示";


        /// <summary>
        /// These titles are both the visible headings and the lookup keys. Each Add* helper stores
        /// its title in layout.Tag, and init_controls finds every control by comparing against this
        /// same text, so two input boxes must never share a title.
        /// </summary>
        private string STRING_K_C_NUMBER = "車両番号";
        private string STRING_K_C_SYONENDO = "初年度登録月";
        private string STRING_K_C_MAKER = "メーカー名";
        private string STRING_K_C_SHAMEI = "車名";
        private string STRING_K_C_SHATAI = "車台番号";
        private string STRING_K_C_KATASIKI = "型式";
        private string STRING_K_C_ENGINE = "原動機型式";
        private string STRING_K_C_SITEI = "型式指定番号";
        private string STRING_K_C_RUIBETU = "類別区分番号";
        private string STRING_K_C_YUKOUKIGEN = "車検満了日";

        private string STRING_K_KK_NAME = "名前";
        private string STRING_K_KK_KANA = "名前（カナ）";
        private string STRING_K_KK_DENWA = "電話番号";
        private string STRING_K_KK_FAX = "FAX";
        private string STRING_K_KK_EMAIL = "eメール";
        private string STRING_K_KK_UBING = "郵便番号";
        private string STRING_K_KK_JUSYO = "住所";
        private string STRING_K_KK_BIKO = "備考(最大50字)";

        private string TEXT_CARINFO = "車両情報";
        private string TEXT_KOKYAKU = "顧客情報";
        private string TEXT_INOUT_TITLE = "■ 診断履歴 ";
        private string TEXT_SINDDAN_TITLE = "■ 診断レポート ";
        private string TEXT_ENGINE_TITLE = "■ レポート作成履歴 ";

        private string TEXT_INOUT_IN = "＋ 新規作業を追加";
        private string TEXT_INOUT_OUT = "出庫";

        private string TEXT_NAME_ADDNEW = "新規";
        private string TEXT_CREATE_REPORT = "レポート作成";

        private string TEXT_CREATE_REPORT_ERROR = "診断書を作成する前に入庫処理が必要です。入庫処理を実行しますか？";

        private string TEXT_IN = "入庫エラー";
        private string TEXT_IN_SUBSCRIPTION = "前回の入庫履歴が更新されていません。";

        private string TEXT_CREATE_NEW_REPORT = "レポート作成";
        private string TEXT_CREATE_NEW_REPORT_INFO = "診断書を作成する前に入庫処理が必要です。入庫処理を実行しますか？";


        private string TEXT_SAVE = "保存";
        private string TEXT_SAVE_ERROR = "保存できませんでした。";

        private string TEXT_CAR_ADD = "追加";
        private string TEXT_CAR_ADD_ALREADY_EXIST = "既に登録されている車両です。\n登録できません。";


        private Color
                  COLOR_BACKGROUND = Color.White;
        //----------WINDOW，TITLE COLOR----------
        private Color
                  COLOR_TITLE = Color.FromArgb(77, 77, 77);
        private Color
                  COLOR_TOOLBAR_MENU_BACK = Color.White;
        private Color
                  COLOR_LAYOUT_TITLE = Color.FromArgb(168, 197, 219);
        /// <summary>
        /// COLOR_BASIC_BLUE is static, so it is already set when these instance initialisers read
        /// it.
        /// </summary>
        private Color
                  COLOR_BTN_MENU_NORMAL = Color.FromArgb(168, 197, 219),
                  COLOR_BTN_MENU_HOVER = Color.FromArgb(168, 197, 219),
                  COLOR_BTN_MENU_PRESS = COLOR_BASIC_BLUE,
                  COLOR_BTN_MENU_NORMAL_BORDER = Color.FromArgb(168, 197, 219),
                  COLOR_BTN_MENU_HOVER_BORDER = COLOR_BASIC_BLUE,
                  COLOR_BTN_MENU_PRESS_BORDER = COLOR_BASIC_BLUE,
                  COLOR_BTN_MENU_NORMAL_TEXT = Color.FromArgb(168, 197, 219),
                  COLOR_BTN_MENU_HOVER_TEXT = COLOR_BASIC_BLUE,
                  COLOR_BTN_MENU_PRESS_TEXT = COLOR_BASIC_BLUE;
        private int
                  HEIGHT_TOOLBAR_MENU = 43;
        private Size
                  SIZE_BTN_TOOL_MENU = new Size(150, 28);
        private Padding
                  PADDING_TOOL_MENU_BUTTON = new Padding(10, 5, 10, 5);
        /// <summary>
        /// All three toolbar font fields refer to the same static Font object as FONT_TOOL_BAR.
        /// </summary>
        private Font
                  FONT_BTN_TOOL_MENU = FONT_TOOL_BAR;
        private Font
                  FONT_BTN_TOOL_SAVE = FONT_TOOL_BAR;
        private Font
                  FONT_BTN_TOOL_SETTING = FONT_TOOL_BAR;
        private Color
                  COLOR_BTN_TEXT_TOOL_MENU = Color.Black;
        private Color
                  COLOR_BTN_TEXT_TOOL_SAVE = Color.Black;
        private Color
                  COLOR_BTN_TEXT_TOOL_SETTING = Color.Black;

        //----------TOOL SAVE----------
        private Color
                  COLOR_TOOLBAR_SAVE_BACK = Color.White;
        private Color
                  COLOR_BTN_SAVE_NORMAL = Color.FromArgb(230, 230, 231),
                  COLOR_BTN_SAVE_HOVER = Color.FromArgb(230, 230, 231),
                  COLOR_BTN_SAVE_PRESS = COLOR_BASIC_BLUE,
                  COLOR_BTN_SAVE_NORMAL_BORDER = Color.FromArgb(173, 173, 173),
                  COLOR_BTN_SAVE_HOVER_BORDER = COLOR_BASIC_BLUE,
                  COLOR_BTN_SAVE_PRESS_BORDER = COLOR_BASIC_BLUE,
                  COLOR_BTN_SAVE_NORMAL_TEXT = Color.Black,
                  COLOR_BTN_SAVE_HOVER_TEXT = Color.Black,
                  COLOR_BTN_SAVE_PRESS_TEXT = Color.White;
        /// <summary>
        /// WIDTH_TOOLBAR_SAVE sets the toolbar width and is also subtracted from the window width
        /// to give its x position, so the toolbar's right edge lines up with the form width.
        /// </summary>
        private int
                  WIDTH_TOOLBAR_SAVE = 150,
                  HEIGHT_TOOLBAR_SAVE = 48;
        private Size
                  SIZE_BTN_TOOL_SAVE = new Size(150, 38);
        private Padding
                  PADDING_TOOL_SAVE_BUTTON = new Padding(10, 5, 10, 5);

        //----------TOOL SETTING----------
        private int
                  POSITON_Y_TOOL_SETTING = 648;
        private Color
                  COLOR_TOOLBAR_SETTING_BACK = Color.White;
        private Color
                  COLOR_BTN_SETTING_NORMAL = Color.FromArgb(201, 201, 201),
                  COLOR_BTN_SETTING_HOVER = Color.FromArgb(152, 152, 152),
                  COLOR_BTN_SETTING_PRESS = COLOR_BASIC_BLUE;
        private int
                  HEIGHT_TOOLBAR_SETTING = 120;
        private Size
                  SIZE_BTN_TOOL_SETTING = new Size(256, 65);
        private Padding
                  PADDING_TOOL_SETTING_BUTTON = new Padding(0, 0, 0, 0);

        //----------Main----------

        private static int
                   POSITION_Y_START_BOX = 50;

        /// <summary>
        /// The car box spans x 10 to 510 (10 plus width 500), so the customer box at 515 leaves a
        /// 5-unit gap between the two.
        /// </summary>
        private static int
            POSITION_X_START_BOX_CAR = 10,
            POSITION_X_START_BOX_OTHER = 515;

        private static int
            WIDTH_BOX_CAR = 500,
            WIDTH_BOX_OTHER = 500;
        private static int
            HEIGHT_BOX = 280;

        private Color
            COLOR_SEPERATOR_BACKCOLOR = Color.FromArgb(240, 245, 248);

        private static Color
            COLOR_BASIC_BLUE = Color.FromArgb(0, 89, 139);

        /// <summary>
        /// The size is 12 times Program.SCALING_FACTOR, so a factor of 1.5 gives 18.
        /// </summary>
        static Font FONT_TITLE = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
        static Font FONT_TOOL_BAR = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
        /// <summary>
        /// These fonts use the same scaling as the static ones: for example, 11 times a factor of 2
        /// gives 22 for the list title.
        /// </summary>
        private Font
            FONT_FLOW_TITLE = new Font(global::fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular),
            FONT_LIST_TITLE = new Font(global::fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold),
            FONT_INOUT = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular),
            FONT_ADD_REPORT = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular),
            FONT_ATTENTION_TITLE = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular),
            FONT_ATTENTION_DESC = new Font(global::fenmevik.Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Regular);
        /// <summary>
        /// The separator is 1000 by 3 at (10, 350), so it covers x 10 to 1010 and lies 20 units
        /// below the input boxes, which end at 330.
        /// </summary>
        private static Size
            SIZE_SEPERATOR = new Size(1000, 3);
        private Size
            SIZE_INOUT_BUTTON = new Size(180, 28);
        private int
            MARGIN_LIST_BOTTOM = 3;
        private static Point
            POSITION_SEPERATOR = new Point(10, 350);
        private Color
            COLOR_LIST_TITLE = COLOR_BASIC_BLUE;
        private Size
            SIZE_ADD_REPORT_BUTTON = new Size(55, 20);
        //----------Middle----------
        private Color
            COLOR_BORDER_CAR = Color.Orange,
            COLOR_BORDER_OTHER = Color.Orange;
        /// <summary>
        /// These box positions and sizes are assembled from the static numbers above and feed
        /// tblExtendCar and tblExtendKokyaku.
        /// </summary>
        private Point
            POSITION_BOX_CAR = new Point(POSITION_X_START_BOX_CAR, POSITION_Y_START_BOX);
        private Point
            POSITION_BOX_OTHER = new Point(POSITION_X_START_BOX_OTHER, POSITION_Y_START_BOX);
        private Size
            SIZE_BOX_CAR = new Size(WIDTH_BOX_CAR, HEIGHT_BOX);
        private Size
            SIZE_BOX_OTHER = new Size(WIDTH_BOX_OTHER, HEIGHT_BOX);
        /// <summary>
        /// SIZE_LIST_CURRENT and SIZE_LIST_ENGINE share this height.
        /// </summary>
        private static int
            HEIGHT_LIST_DETAIL = 270;
        private Point
            LOCATION_LIST_CURRENT = new Point(10, 10);
        private Size
            SIZE_LIST_CURRENT = new Size(1000, HEIGHT_LIST_DETAIL);
        /// <summary>
        /// This is the report history list. Its title label sits HEIGHT_LIST_TITLE (30) above it at
        /// y 360, just under the separator, which ends at 353.
        /// </summary>
        private Point
            LOCATION_LIST_INOUT = new Point(10, 390);
        private Size
            SIZE_LIST_INOUT = new Size(1004, 310);
        private Point
            LOCATION_LIST_ENGINE = new Point(520, 420);
        private Size
            SIZE_LIST_ENGINE = new Size(490, HEIGHT_LIST_DETAIL);

        //----------Main Toolbar----------
        private Point
            LOCATION_MAIN_TOOLBAR = new Point(10, 5);

        //----------Add New selection----------
        private Size
            SIZE_ADDNEW_PANEL = new Size(900, 70);
        private Point
            LOCATION_ADDNEW_PANEL = new Point(20, 600);
        /// <summary>
        /// The button row runs along y 5. The add-new button covers x 10 to 220, and the 180-wide
        /// delete-report, delete-car and save/apply buttons start at 454, 644 and 834, which leaves
        /// 10-unit gaps and ends at 1014.
        /// </summary>
        private Size
            SIZE_ADDNEW = new Size(210, 38);
        private Point
            LOCATION_ADDNEW = new Point(10, 5);

        //----------Koumoku----------

        private int
            HEIGHT_KOUMOKU_TITLE = 25,
            HEIGHT_KOUMOKU_CTRL = 33,
            HEIGHT_CALENDAR_CTRL = 40;

        private Font
            FONT_PANE_TEXTBOX = new Font(global::fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);

        /// <summary>
        /// These widths set how wide each car input box is inside the flow panel, and so how many
        /// boxes share a row.
        /// </summary>
        private int
            WIDTH_PANE_NUMER_CAR = 220,
            WIDTH_PANE_SHATAI = 220,
            WIDTH_PANE_MAKER = 220,
            WIDTH_PANE_SHAMEI = 220,
            WIDTH_PANE_SYONENDO = 130,
            WIDTH_PANE_KATASIKI = 150,
            WIDTH_PANE_ENGINE = 150,
            WIDTH_PANE_SITEI = 125,
            WIDTH_PANE_RUIBETU = 125,
            WIDTH_PANE_YUKO = 170;

        private int
            WIDTH_PANE_NAME = 215,
            WIDTH_PANE_KANA = 215,
            WIDTH_PANE_DENWA = 180,
            WIDTH_PANE_FAX = 180,
            WIDTH_PANE_EMAIL = 285,
            WIDTH_PANE_UBING = 145,
            WIDTH_PANE_JUSYO = 440;

        /// <summary>
        /// Height of the title label placed above the report list.
        /// </summary>
        private int
        HEIGHT_LIST_TITLE = 30;

        private Color
            COLOR_PANE_ITEM = Color.FromArgb(230, 230, 231);

        /// <summary>
        /// Fixed width of the first table column in each input box, which holds the vertical title
        /// label.
        /// </summary>
        private int
            PANE_TITLE_WIDTH = 30;

        /// <summary>
        /// The toolbar's button clicks reach toolbarSave_ClikToolbarButton, which tells the buttons
        /// apart by their text.
        /// </summary>
        private Common.itoolbar toolbarSave;
        /// <summary>
        /// Rows in this list are added in the same order as listDB_Report, and selection and check
        /// indexes are used directly as indexes into that list.
        /// </summary>
        private Common.ipanel_datalist_vehicle_report listReport;
        /// <summary>
        /// The flow panels holding the car and customer input boxes. enableEdit and disableEdit
        /// switch each of them as a whole.
        /// </summary>
        private Common.ipanel_flow paneCar;
        private Common.ipanel_flow paneOther;
        /// <summary>
        /// Print header data rebuilt by setCardata. Report windows receive this same object by
        /// reference, not a copy.
        /// </summary>
        public fenmevik_print_default info_print;
        private Common.ipanel panelSeperator;

        /// <summary>
        /// The steps must run in this order. listControl is created before any Add* call,
        /// init_controls runs only after every box is registered, and the shift below the title
        /// runs after every control has been added.
        /// </summary>
        public window_carinfo_0_1_02(Common.ipanel_title homeTitle)
            : base(homeTitle, true, true, false, true)
        {
            // In PC mode the window is resized to the default window size multiplied by
            // FORPC_SIZE, through Program.GetWindowSize.
            if (Program.forpc)
            {
                this.Size = Program.GetWindowSize(new Size((int)(Common.iwindow.SIZE_WINDOW_DEFAULT_WIDTH * Common.iwindow.FORPC_SIZE),
                                                            (int)(Common.iwindow.SIZE_WINDOW_DEFAULT_HEIGHT * Common.iwindow.FORPC_SIZE)));
            }


            this.Icon = global::fenmevik.Properties.Resources.icon;

            this.Title = STRING_TEXT_TITLE;
            this.TitleColor = COLOR_TITLE;
            this.TitleBorderWidth = 0;
            this.BoudaryWidth = 0;
            this.BackColor = COLOR_BACKGROUND;
            // Manual start position means the form's Location property decides where it appears.
            this.StartPosition = FormStartPosition.Manual;

            this.Activated += new EventHandler(Window_carinfo_0_1_02_Activated);

            // AddTextbox, AddCombobox and both date helpers append to this list, so it must exist
            // before the first of those calls below.
            listControl = new List<Common.ilayout_title_top>();


            listReport = new Common.ipanel_datalist_vehicle_report();
            listReport.BorderWidth = 0;
            listReport.BorderColor = COLOR_BASIC_BLUE;
            listReport.Location = (Program.GetDpiPoint(LOCATION_LIST_INOUT));
            listReport.Size = (Program.GetDpiSize(SIZE_LIST_INOUT));
            // Selecting a row opens that report. Checking a row only updates whether the
            // delete-report button is enabled.
            listReport.ListSelected += new Common.ipanel_datalist_vehicle_report.VehicleReportListSelectedHandler(listReport_ListSelected);
            listReport.ListChecked += new Common.ipanel_datalist_vehicle_report.VehicleReportListCheckedHandler(ListReport_ListChecked);

            toolbarSave = new Common.itoolbar();
            toolbarSave.defaultPadding = Program.GetDpiPadding(PADDING_TOOL_SAVE_BUTTON);
            toolbarSave.BackColor = COLOR_TOOLBAR_SAVE_BACK;
            // x is the window width minus the scaled toolbar width, which pins the toolbar to the
            // right edge. y comes from POSITON_Y_TOOL_SAVE.
            toolbarSave.Location = new Point(this.Width - Program.GetDpiWidth(WIDTH_TOOLBAR_SAVE), Program.GetDpiHeight(POSITON_Y_TOOL_SAVE));
            toolbarSave.Size = Program.GetDpiSize(new Size(WIDTH_TOOLBAR_SAVE, HEIGHT_TOOLBAR_SAVE));
            toolbarSave.ClikToolbarButton += new EventHandler(toolbarSave_ClikToolbarButton);

            // One button labelled STRING_TOOL_SAVE_OK is added. Its click is routed by that text
            // in toolbarSave_ClikToolbarButton.
            toolbarSave.AddColorButton(
                 Program.GetDpiSize(SIZE_BTN_TOOL_SAVE),
                 STRING_TOOL_SAVE_OK,
                 FONT_BTN_TOOL_SAVE,
                 COLOR_BTN_TEXT_TOOL_SAVE,
                 COLOR_BTN_SAVE_NORMAL,
                 COLOR_BTN_SAVE_HOVER,
                 COLOR_BTN_SAVE_PRESS);

            //================車両情報エリア部分================

            //-------------------------


            //車両種類エリア部分
            Label labelCarInfo = new Label();
            labelCarInfo.Text = TEXT_CARINFO;
            labelCarInfo.Font = FONT_FLOW_TITLE;
            labelCarInfo.Dock = DockStyle.Fill;
            labelCarInfo.TextAlign = ContentAlignment.MiddleCenter;
            labelCarInfo.BackColor = COLOR_LAYOUT_TITLE;
            labelCarInfo.Margin = new Padding(0);

            // The title label goes in column 0 of the box table, and paneCar goes in column 1.
            Common.ipanel panelCarInfo = new Common.ipanel();
            panelCarInfo.BorderWidth = 0;
            panelCarInfo.Dock = DockStyle.Fill;
            panelCarInfo.Controls.Add(labelCarInfo);
            panelCarInfo.Margin = Program.GetDpiPadding(new Padding(2, 2, 0, 2));
            paneCar = new Common.ipanel_flow();
            paneCar.BorderWidth = 0;
            paneCar.BackColor = Color.Transparent;
            paneCar.Dock = DockStyle.Fill;

            Common.itablelayoutpanel tblExtendCar = new Common.itablelayoutpanel();
            tblExtendCar.BorderWidth = Program.GetDpiWidth(2f);
            tblExtendCar.BorderColor = COLOR_BASIC_BLUE;
            tblExtendCar.Location = Program.GetDpiPoint(POSITION_BOX_CAR);
            tblExtendCar.Size = Program.GetDpiSize(SIZE_BOX_CAR);
            tblExtendCar.RowCount = 1;
            tblExtendCar.ColumnCount = 2;
            // Column 0 is fixed at PANE_TITLE_WIDTH. Column 1 is the only percent column, so it
            // takes all the remaining width whatever weight is passed.
            tblExtendCar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, Program.GetDpiWidth(PANE_TITLE_WIDTH)));
            tblExtendCar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, paneCar.Width));
            tblExtendCar.Controls.Add(panelCarInfo, 0, 0);
            tblExtendCar.Controls.Add(paneCar, 1, 0);


            //顧客入力
            paneOther = new Common.ipanel_flow();
            paneOther.BorderWidth = 0;
            paneOther.BackColor = Color.Transparent;
            paneOther.Dock = DockStyle.Fill;

            Label labelKokyakuInfo = new Label();
            labelKokyakuInfo.Text = TEXT_KOKYAKU;
            labelKokyakuInfo.Font = FONT_FLOW_TITLE;
            labelKokyakuInfo.Dock = DockStyle.Fill;
            labelKokyakuInfo.TextAlign = ContentAlignment.MiddleCenter;
            labelKokyakuInfo.BackColor = COLOR_LAYOUT_TITLE;
            labelKokyakuInfo.Margin = new Padding(0);

            Common.ipanel panelKokyakuInfo = new Common.ipanel();
            panelKokyakuInfo.BorderWidth = 0;
            panelKokyakuInfo.Dock = DockStyle.Fill;
            panelKokyakuInfo.Controls.Add(labelKokyakuInfo);
            panelKokyakuInfo.Margin = Program.GetDpiPadding(new Padding(2, 2, 0, 2));

            Common.itablelayoutpanel tblExtendKokyaku = new Common.itablelayoutpanel();
            tblExtendKokyaku.BorderWidth = Program.GetDpiWidth(2f);
            tblExtendKokyaku.BorderColor = COLOR_BASIC_BLUE;
            tblExtendKokyaku.Location = Program.GetDpiPoint(POSITION_BOX_OTHER);
            tblExtendKokyaku.Size = Program.GetDpiSize(SIZE_BOX_OTHER);
            tblExtendKokyaku.RowCount = 1;
            tblExtendKokyaku.ColumnCount = 2;
            tblExtendKokyaku.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, Program.GetDpiWidth(PANE_TITLE_WIDTH)));
            // paneCar.Width is used here only as a percent weight. As the only percent column,
            // this column fills the rest of the customer table either way.
            tblExtendKokyaku.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, paneCar.Width));
            tblExtendKokyaku.Controls.Add(panelKokyakuInfo, 0, 0);
            tblExtendKokyaku.Controls.Add(paneOther, 1, 0);


            //車両番号入力
            AddTextbox(paneCar, STRING_K_C_NUMBER, Program.GetDpiWidth(WIDTH_PANE_NUMER_CAR), COLOR_PANE_ITEM);

            //車台番号入力
            AddTextbox(paneCar, STRING_K_C_SHATAI, Program.GetDpiWidth(WIDTH_PANE_SHATAI), COLOR_PANE_ITEM);

            //車名メーカー入力
            AddCombobox(paneCar, STRING_K_C_MAKER, Program.GetDpiWidth(WIDTH_PANE_MAKER), COLOR_PANE_ITEM);

            //車名車両入力
            AddTextbox(paneCar, STRING_K_C_SHAMEI, Program.GetDpiWidth(WIDTH_PANE_SHAMEI), COLOR_PANE_ITEM);

            //初年度登録月入力（年月）
            AddDateboxCustom_YYMM(paneCar, STRING_K_C_SYONENDO, Program.GetDpiWidth(WIDTH_PANE_SYONENDO), COLOR_PANE_ITEM);

            //型式入力
            AddTextbox(paneCar, STRING_K_C_KATASIKI, Program.GetDpiWidth(WIDTH_PANE_KATASIKI), COLOR_PANE_ITEM);

            //原動機型式入力
            AddTextbox(paneCar, STRING_K_C_ENGINE, Program.GetDpiWidth(WIDTH_PANE_ENGINE), COLOR_PANE_ITEM);

            //型式指定番号
            AddTextbox(paneCar, STRING_K_C_SITEI, Program.GetDpiWidth(WIDTH_PANE_SITEI), COLOR_PANE_ITEM);

            //類別区分番号
            AddTextbox(paneCar, STRING_K_C_RUIBETU, Program.GetDpiWidth(WIDTH_PANE_RUIBETU), COLOR_PANE_ITEM);

            //有効期限入力（年月）
            AddDateboxCustom_YYMMDD(paneCar, STRING_K_C_YUKOUKIGEN, Program.GetDpiWidth(WIDTH_PANE_YUKO), COLOR_PANE_ITEM);


            //顧客入力
            //顧客氏名入力
            AddTextbox(paneOther, STRING_K_KK_NAME, Program.GetDpiWidth(WIDTH_PANE_NAME), COLOR_PANE_ITEM);

            //顧客氏名ふりがな入力
            AddTextbox(paneOther, STRING_K_KK_KANA, Program.GetDpiWidth(WIDTH_PANE_KANA), COLOR_PANE_ITEM);

            //電話番号入力
            AddTextbox(paneOther, STRING_K_KK_DENWA, Program.GetDpiWidth(WIDTH_PANE_DENWA), COLOR_PANE_ITEM);

            //FAX入力
            AddTextbox(paneOther, STRING_K_KK_FAX, Program.GetDpiWidth(WIDTH_PANE_FAX), COLOR_PANE_ITEM);

            //eメール入力
            AddTextbox(paneOther, STRING_K_KK_EMAIL, Program.GetDpiWidth(WIDTH_PANE_EMAIL), COLOR_PANE_ITEM);

            //郵便番号入力
            AddTextbox(paneOther, STRING_K_KK_UBING, Program.GetDpiWidth(WIDTH_PANE_UBING), COLOR_PANE_ITEM);

            //住所入力
            AddTextbox(paneOther, STRING_K_KK_JUSYO, Program.GetDpiWidth(WIDTH_PANE_JUSYO), COLOR_PANE_ITEM);



            //================車両情報エリア部分================

            //----------Seperator----------

            this.panelSeperator = new Common.ipanel();
            // A thin coloured bar between the input boxes and the report area.
            this.panelSeperator.Size = Program.GetDpiSize(SIZE_SEPERATOR);
            this.panelSeperator.Location = Program.GetDpiPoint(POSITION_SEPERATOR);
            this.panelSeperator.BorderWidth = 0;
            this.panelSeperator.BackColor = COLOR_SEPERATOR_BACKCOLOR;
            this.panelSeperator.BorderColor = COLOR_SEPERATOR_BACKCOLOR;

            //================レポート エリア================
            //----------Report----------
            labelReport = new Label();
            labelReport.Text = TEXT_INOUT_TITLE;
            // The label has the list's width and sits exactly one label height above the list.
            // With an unscaled title height of 30 and the list at y 390, it lands at 360. The
            // later title shift moves both equally, so they stay together.
            labelReport.Size = new Size(listReport.Width, Program.GetDpiHeight(HEIGHT_LIST_TITLE));
            labelReport.Location = new Point(listReport.Location.X, listReport.Location.Y - labelReport.Height);
            labelReport.ForeColor = COLOR_LIST_TITLE;
            labelReport.Font = FONT_LIST_TITLE;
            labelReport.BringToFront();


            //----------Delete----------

            btnDeleteReport = new Common.ibutton(Program.GetDpiSize(new Size(180, 38)), Color.LightGray);
            btnDeleteReport.Text = TEXT_REPORT_DELETE;
            btnDeleteReport.Size = Program.GetDpiSize(new Size(180, 38));
            btnDeleteReport.Location = Program.GetDpiPoint(new Point(454, 5));
            btnDeleteReport.Click += new EventHandler(BtnDeleteReport_Click);
            btnDeleteReport.Font = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);


            btnDeleteCar = new Common.ibutton(Program.GetDpiSize(new Size(180, 38)), Color.LightGray);
            btnDeleteCar.Text = TEXT_CAR_DELETE;
            btnDeleteCar.Size = Program.GetDpiSize(new Size(180, 38));
            btnDeleteCar.Location = Program.GetDpiPoint(new Point(644, 5));
            btnDeleteCar.Click += new EventHandler(btnDeleteCar_Click);
            btnDeleteCar.Font = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

            //----------Save->Apply----------
            btnSave = new Common.ibutton(Program.GetDpiSize(new Size(180, 38)), Color.LightGray);
            btnSave.Text = STRING_TOOL_SAVE_OK;
            btnSave.Size = Program.GetDpiSize(new Size(180, 38));
            btnSave.Location = Program.GetDpiPoint(new Point(834, 5));
            btnSave.Click += new EventHandler(BtnSave_Click);
            btnSave.Font = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

            btnApplyCarInfo = new Common.ibutton(Program.GetDpiSize(new Size(180, 38)), Color.LightGray);
            btnApplyCarInfo.Text = TEXT_CAR_APPLY;
            btnApplyCarInfo.Size = Program.GetDpiSize(new Size(180, 38));
            btnApplyCarInfo.Location = Program.GetDpiPoint(new Point(834, 5));
            btnApplyCarInfo.Click += new EventHandler(BtnApplyCarInfo_Click);
            btnApplyCarInfo.Font = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
       
            //----------Report---------


            btnAddNew = new Common.ibutton(Program.GetDpiSize(SIZE_ADDNEW), Color.LightGray);
            // The verbatim literal is the button caption.
            btnAddNew.Text = @"診断レポート作成";
            btnAddNew.Size = Program.GetDpiSize(SIZE_ADDNEW);
            btnAddNew.Location = Program.GetDpiPoint(LOCATION_ADDNEW);
            btnAddNew.Click += new EventHandler(btnAddNew_Click);
            btnAddNew.Font = new Font(global::fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

            this.Controls.Add(this.panelSeperator);

            this.Controls.Add(tblExtendCar);

            this.Controls.Add(tblExtendKokyaku);

            this.Controls.Add(labelReport);
            this.Controls.Add(listReport);
            this.Controls.Add(btnAddNew);

            this.Controls.Add(btnDeleteReport);

            this.Controls.Add(btnDeleteCar);

            this.Controls.Add(btnSave);
            this.Controls.Add(btnApplyCarInfo);
            // Moves the add-new button to the top of the z-order. The Load and Shown handlers
            // repeat this.
            btnAddNew.BringToFront();

            //----------Event handlers----------
            Database.ReloadUser += new EventHandler(DatabaseEvent_ReloadUser);

            // Runs after every Add* registration and before the shift below. init_controls adds
            // viewTitle.Height to maker.pointDisplay itself, because that point is not a control
            // and the loop does not move it.
            this.init_controls();


            
            // Moves every child control except the title panel down by the title height. With a
            // title 40 high, the report list's y goes from its scaled 390 to 430 on that scale.
            foreach (Control c in this.Controls)
            {
                if (c != this.viewTitle)
                {
                    c.Location = new Point(c.Location.X, c.Location.Y + this.viewTitle.Height);
                }
            }
            this.Load += new EventHandler(window_carinfo_0_1_02_Load);
            this.Shown += new EventHandler(window_carinfo_0_1_02_Shown);

            this.ClickedClose += new EventHandler(window_carinfo_ClickedClose);

            // listReport has no rows yet, so the checked count is 0 and the button starts disabled
            // and grey.
            btnDeleteReport.Enabled = listReport.GetCheckedIndex().Count > 0;
            btnDeleteReport.ForeColor = btnDeleteReport.Enabled ? Color.Black : Color.Gray;
        }

        private void Window_carinfo_0_1_02_Activated(object sender, EventArgs e)
        {

        }

        private void Window_carinfo_0_1_02_VisibleChanged(object sender, EventArgs e)
        {
            // Puts the maker text from the stored record back into the maker box.
            this.maker.Text = this.current.maker;
        }


        /// <summary>
        /// Ignores which row changed and in which direction, and recounts all checked rows instead.
        /// </summary>
        private void ListReport_ListChecked(int number, bool state)
        {
            btnDeleteReport.Enabled = listReport.GetCheckedIndex().Count > 0;
            btnDeleteReport.ForeColor = btnDeleteReport.Enabled ? Color.Black : Color.Gray;
        }

        /// <summary>
        /// Asks for confirmation, deletes every checked report, then reloads the list. Cancelling
        /// or having nothing checked leaves everything as it was.
        /// </summary>
        private void BtnDeleteReport_Click(object sender, EventArgs e)
        {
            var index = listReport.GetCheckedIndex();
            if (index.Count > 0)
            {
                var message = new fenmevik.Common.imessage("", "OKボタンを押すと、" + "レポートが削除されます。", Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // listDB_Report is not changed until reload_report_list runs, so every checked
                    // index still points at its original report. With rows 1 and 3 checked,
                    // listDB_Report[1] and listDB_Report[3] are deleted.
                    foreach (int i in index)
                    {
                        this.DeleteHistoryReport(i);
                    }
                    reload_report_list();
                    // Recomputed against the reloaded list, so the button reflects whatever the
                    // new rows report as checked.
                    btnDeleteReport.Enabled = listReport.GetCheckedIndex().Count > 0;
                    btnDeleteReport.ForeColor = btnDeleteReport.Enabled ? Color.Black : Color.Gray;
                }
            }
        }

        private void BtnSave_Click(object sender, EventArgs e)
        {
            // validate may shorten fields after the user confirms. It returns false only when the
            // user cancels one of its prompts.
            bool validateResult = this.validate();
            if (!validateResult)
            {
                fenmevik.Common.imessage messageError = new fenmevik.Common.imessage("", "制限を超えた入力があって、保存できませんでした。", Common.imessage.iIMessageButtons.OK);
                messageError.ShowDialog();
                return;
            }

            // The record keeps current.seq, so update_car targets the record that was loaded.
            fenmevik_car car = this.getTempCardataFromScreen();
            using (kksdb db = new kksdb())
            {
                SqliteReturn ret = db.update_car(car);
                if (ret == SqliteReturn.OK)
                {
                    // 最終更新された車両を読み込んでこ
                    fenmevik_car getcar = db.read_car_lastupated();

                    // The car that kksdb reports as last updated is pushed back through
                    // setCardata, which also refreshes current and info_print. If update_car does
                    // not return OK, nothing is shown and the screen keeps its edits.
                    this.setCardata(getcar);
                    fenmevik.Common.imessage messageDone = new fenmevik.Common.imessage("", "保存しました。", Common.imessage.iIMessageButtons.OK);
                    messageDone.ShowDialog();
                }
            }
        }

        private void BtnApplyCarInfo_Click(object sender, EventArgs e)
        {
            // The report window is built without a car record and with an empty vehicle number.
            // The screen's car is attached below through mCarInfo.
            window_report_0_1_02 window = new window_report_0_1_02(this.viewTitle, null);
            window.report = new fenmevik_report();
            window.report1 = new fenmevik_report1();
            window.report2 = new fenmevik_report2();

            window.Yome = "";
            window.Date = DateTime.Now.ToShortDateString();
            window.KM = "";
            window.strNumberCar = "";
            List<fenmevik_user> listDB_User;
            using (kksdb db = new kksdb())
            {
                listDB_User = db.read_user_all();
            }

            // num_user is parsed from a freshly constructed report object, so it must hold an
            // integer string.
            window.current_number_user = int.Parse(window.report.num_user);

            if (listDB_User != null)
            {
                window.SetUser(listDB_User);
            }
            // Stored in Program.blankWindowReport, so other code can reach this report window.
            Program.blankWindowReport = window;
            if (Program.blankWindowReport != null)
            {

                fenmevik_car car = this.getTempCardataFromScreen();
                Program.blankWindowReport.mCarInfo = car;
                Program.blankWindowReport.info_print = this.info_print;
                // info_print is the same object this window holds, so these assignments also
                // change this window's print data.
                Program.blankWindowReport.info_print.Customer_Name = car.kname;
                Program.blankWindowReport.info_print.Car_Number = car.number_car;
                Program.blankWindowReport.info_print.Car_BodyNumber = car.shatai;
                Program.blankWindowReport.info_print.Car_Maker = car.maker;
                Program.blankWindowReport.info_print.Car_Name = car.ketc;
                Program.blankWindowReport.info_print.Car_Type = car.katasiki;
                Program.blankWindowReport.info_print.Car_EngineType = car.engine;
                Program.blankWindowReport.info_print.First_Registration_Date = car.date_first.ToString();
                Program.blankWindowReport.info_print.Date_Expiration = car.date_val.ToString();
                Program.blankWindowReport.UpdateCarInfoToScreen();
                // The search and register buttons are hidden and the car table, both date pickers
                // and the maker field are made read-only, so the car data shown in the report can
                // only come from this screen.
                Program.blankWindowReport.btnCarSearch.Visible = false;
                Program.blankWindowReport.btnCarReg.Visible = false;
                Program.blankWindowReport.carInfoTable.ReadOnly = true;

                Program.blankWindowReport.firstRegDatePicker.ReadOnly = true;
                Program.blankWindowReport.expirationDatePicker.ReadOnly = true;
                Program.blankWindowReport.carMaker.ReadOnly = true;

                // Validation runs after the report window is prepared. A cancelled prompt returns
                // here, and the prepared window is never shown.
                bool validateResult = this.validate();
                if (!validateResult)
                {
                    fenmevik.Common.imessage messageError = new fenmevik.Common.imessage("", "制限を超えた入力があって、適用できませんでした。", Common.imessage.iIMessageButtons.OK);
                    messageError.ShowDialog();
                    return;
                }

                fenmevik_car car2 = this.getTempCardataFromScreen();
                using (kksdb db2 = new kksdb())
                {
                    SqliteReturn ret = db2.update_car(car2);
                    if (ret == SqliteReturn.OK)
                    {
                        // 最終更新された車両を読み込んでこ
                        fenmevik_car getcar = db2.read_car_lastupated();

                        // setCardata gives this window a new info_print object, while the report
                        // window keeps the one filled in above.
                        this.setCardata(getcar);
                        fenmevik.Common.imessage messageDone = new fenmevik.Common.imessage("", "適用しました。", Common.imessage.iIMessageButtons.OK);
                        messageDone.ShowDialog();
                        // This form is hidden while the report window runs modally.
                        this.Hide();
                        window.ShowDialog();
                    }
                }
            }
            // Reached after the report dialog closes, and also when update_car does not return OK.
            // A failed validation returns earlier and skips it.
            SindanContext.GetCurrentContext().changeToIndex();
        }

        /// <summary>
        /// Opens an empty report for the current car as a modal dialog, then reloads the history so
        /// a new report appears in the list.
        /// </summary>
        private void btnAddNew_Click(object sender, EventArgs e)
        {
            if (Program.forpc)
            {
                // In PC mode this form stops being topmost and is hidden, so it cannot cover the
                // dialog. base.Show at the end brings it back.
                this.TopMost = false;
                this.Hide();
            }
            List<fenmevik_user> listDB_User;
            using (kksdb db = new kksdb())
            {
                listDB_User = db.read_user_all();
            }


            // Unlike the apply path, the report window receives the current car record and its
            // vehicle number.
            window_report_0_1_02 window = new window_report_0_1_02(this.viewTitle, this.current);
            window.bBlankReportCreated = false;

            window.report = new fenmevik_report();
            window.report1 = new fenmevik_report1();
            window.report2 = new fenmevik_report2();

            window.Yome = "";
            window.Date = DateTime.Now.ToShortDateString();
            window.KM = "";
            window.strNumberCar = this.current.number_car;

            window.current_number_user = int.Parse(window.report.num_user);
            if (listDB_User != null)
            {
                window.SetUser(listDB_User);
            }

            // Shared by reference, so setting Date_Report and Image_Logo below also changes this
            // window's info_print.
            window.info_print = this.info_print;

            String Logo_Path = kksdb.read_logo_path();

            String New_Logo_Path = kksdb.read_temp_logo_path();
            // The logo is copied to a temporary path, with overwrite on, and read from there.
            File.Copy(Logo_Path, New_Logo_Path, true);

            FileStream fs2 = new FileStream(New_Logo_Path, FileMode.Open, FileAccess.Read, FileShare.Read);
            Image imgLogo = Image.FromStream(fs2);
            // Image.FromStream needs its stream for as long as the image lives, so a Bitmap copy
            // is made before the image is disposed and the stream closed.
            Bitmap imageLogo = new Bitmap(imgLogo);
            imgLogo.Dispose();
            fs2.Close();
            window.info_print.Date_Report = DateTime.Today.ToLongDateString();
            window.info_print.Image_Logo = imageLogo;



            window.NewReport = true;
            Program.currentTopForm = window;
            // Program.currentTopForm points at the dialog only while ShowDialog is blocking, and
            // is cleared once it returns.
            window.ShowDialog();
            Program.currentTopForm = null;
            window.Dispose();
            reload_report_list();
            if (Program.forpc)
            {
                base.Show();
            }
        }

        /// <summary>
        /// After confirmation, deletes the shown car's reports and then the car, and returns to the
        /// index screen once the deletion returns OK.
        /// </summary>
        private void btnDeleteCar_Click(object sender, EventArgs e)
        {
            var message = new fenmevik.Common.imessage("", "ＯＫボタンを押すと表示されている車両のすべてのデータを削除します", Common.imessage.iIMessageButtons.OKCANCEL);
            DialogResult result = message.ShowDialog();
            if (result == DialogResult.OK)
            {
                using (kksdb db = new kksdb())
                {
                    // Reports are deleted first, while listDB_Report still holds this car's
                    // reports.
                    this.DeleteAllReport();
                    db.delete_car(current);

                    SqliteReturn ret = db.delete_car(current);
                    if (ret == SqliteReturn.OK)
                    {

                        fenmevik.Common.imessage messageDone = new fenmevik.Common.imessage("", "削除されました。", Common.imessage.iIMessageButtons.OK);
                        messageDone.ShowDialog();
                        // Leaves this screen through the shared context once deletion has
                        // succeeded. A failed deletion leaves the form open with no message.
                        SindanContext.GetCurrentContext().changeToIndex();
                    }
                }
            }
        }

        void listReport_ListUnselected(object sender)
        {
        }

        // 診断プロトコルを表示する
        void listReport_ListSelected(object sender, int index)
        {
            // A negative index means there is no selection, so nothing opens.
            if (index < 0)
                return;

            kksdb db = new kksdb();

            // The row index is used directly on listDB_Report, which setReportListData fills in
            // the same order as the rows.
            fenmevik_report report = this.listDB_Report[index];
            fenmevik_report1 report1 = db.read_report1_by_seq(report.report1);
            List<fenmevik_report1_list> report1_list = db.read_report1_list_for_current_report(report.report1);
            fenmevik_report2 report2 = db.read_report2_by_seq(report.report2);
            // If either linked record cannot be read, the report is not opened.
            if (report1 == null || report2 == null)
                return;

            window_report_0_1_02 window = new window_report_0_1_02(this.viewTitle, this.current);

            // The report window works on copies made by the copy constructors, not on the list
            // entries.
            window.report = new fenmevik_report(report);
            window.report1 = new fenmevik_report1(report1);
            window.report2 = new fenmevik_report2(report2);

            // The static sequence number is set before the endoscope block, which reads it as the
            // key for the image slots.
            window_report_0_1_02.SEQNUMBER = report.seq;

            if (Program.endoscope)
            {
                fenmevik_report3 report3;
                string add = "";
                string comment = "";
                int num = window_report_0_1_02.SEQNUMBER;

                // Reads one image slot per pass for slots 1 to MAXIMG. Pass i asks read_report3
                // for slot i + 1, so pass 0 reads slot 1.
                for (int i = 0; i < window_report_0_1_02.MAXIMG; i++)
                {
                    using (kksdb db3 = new kksdb())
                    {
                        report3 = db3.create_report3();
                        int report_paste = (i + 1);
                        report3 = db3.read_report3(num, report_paste);

                        if (add != null)
                        {

                            try
                            {
                                // A missing image path becomes an empty string, so LoadIMG
                                // receives "" for that slot.
                                add = report3.imgpass ?? "";
                                if (i == 0)
                                {
                                    // Only slot 1 sets the static update flag.
                                    window_report_0_1_02.UPDATEFLAG = report3.updateflg;
                                }
                                comment = report3.comment;
                                // The comment goes both into the static temporary array and into
                                // the static comment box at the same slot.
                                window_report_0_1_02.tempcomment[i] = comment;
                                window_report_0_1_02.commentbox[i].Text = comment;
                            }
                            catch (Exception)
                            {
                                // If reading the slot throws, for example because report3 is null,
                                // the path is cleared. The comment box is cleared only when not in
                                // PC mode.
                                add = "";

                                if (!Program.forpc)
                                {
                                    window_report_0_1_02.commentbox[i].Text = "";
                                }

                                try
                                {
                                    if (i == 0)
                                    {
                                        window_report_0_1_02.UPDATEFLAG = report3.updateflg;
                                    }
                                }
                                catch (Exception)
                                {
                                    // For slot 1, if even the flag cannot be read, UPDATEFLAG
                                    // becomes -1.
                                    window_report_0_1_02.UPDATEFLAG = -1;
                                }
                            }
                        }
                    }
                    // Runs for every slot, including slots whose read failed, which then pass an
                    // empty path.
                    this.LoadIMG(add, i);

                }
            }


            window.Yome = report.yome;
            window.Date = report.date_creation.ToShortDateString();
            window.KM = report.running;
            window.ETC = report2.comment;  // これはレポート 2
            // num_user must parse as an integer, otherwise int.Parse throws before the dialog
            // opens.
            window.current_number_user = int.Parse(report.num_user);
            window.SetUser(this.listDB_User);    // ユーザ情報

            window.NewReport = false;

            window.info_print = this.info_print;

            // The dialog runs modally. The history is reloaded afterwards, so any changes made in
            // it show up in the list.
            Program.currentTopForm = window;
            window.ShowDialog();
            Program.currentTopForm = null;
            window.Dispose();
            reload_report_list();
        }
        private void window_carinfo_ClickedClose(object sender, EventArgs e)
        {
            // Closing the window hands control back to the index screen through the shared
            // context.
            SindanContext.GetCurrentContext().changeToIndex();
        }
        /// <summary>
        /// Every titled layout built by the Add* helpers, searched by ControlByString.
        /// </summary>
        private List<fenmevik.Common.ilayout_title_top> listControl;
        /// <summary>
        /// Returns the inner control of the layout whose Tag equals val. If several match, the last
        /// one wins; if none match, it returns null.
        /// </summary>
        protected System.Windows.Forms.Control ControlByString(string val)
        {
            Control ret = null;
            foreach (Common.ilayout_title_top ctl in listControl)
            {
                // string.Equals(object) is true only when the Tag is a string with the same
                // characters, which is what the Add* helpers store.
                if (val.Equals(ctl.Tag))
                {
                    ret = ctl.ctrlIn;
                }
            }
            return ret;
        }

        private System.Windows.Forms.Button btnInOut;

        private Label labelReport;

        private Common.itextbox number;
        private Common.idatepicker syonendo;
        private Common.itextbox shatai;
        private Common.icombobox2 maker;
        private Common.itextbox shamei;
        private Common.itextbox katasiki;
        private Common.itextbox engine;
        private Common.itextbox sitei;
        private Common.itextbox ruibetu;
        private Common.idatepicker yukoukigen;
        private Common.itextbox kname;
        private Common.itextbox kkana;
        private Common.itextbox kdenwa;
        private Common.itextbox kfax;
        private Common.itextbox kemail;
        private Common.itextbox kubing;
        private Common.itextbox kjusyo;
        private Common.itextbox kbiko;
        private Common.ipanel panelAddNew;
        private Label lblAddNewTitle;
        private Label lblAddNewDesc;
        private Common.ibutton btnAddNew;
        private Common.ibutton btnDeleteReport;
        private Common.ibutton btnDeleteCar;
        private Common.ibutton btnSave;
        private Common.ibutton btnApplyCarInfo;

        /// <summary>
        /// A copy of the loaded record, set by setCardata. Its seq is the key for saves and for the
        /// report query.
        /// </summary>
        private fenmevik_car current;
        private List<fenmevik_user> listDB_User;
        /// <summary>
        /// Kept in the same order as the rows of listReport, so list indexes and checked indexes
        /// work as positions here.
        /// </summary>
        private List<fenmevik_report> listDB_Report;

        void window_search_CarSearched(object sender, EventArgs e)
        {

        }

        void window_search_CarSearchCancelled(object sender, EventArgs e)
        {
            // Re-enables the form when a search is cancelled.
            this.Enabled = true;
        }

        /// <summary>
        /// Each cast must match the helper that built the box under that title. A title that is not
        /// found gives null and fails at the first event subscription; a control of the wrong type
        /// fails at the cast.
        /// </summary>
        public void init_controls()
        {
            number = (Common.itextbox)ControlByString(STRING_K_C_NUMBER);
            syonendo = (Common.idatepicker)ControlByString(STRING_K_C_SYONENDO);
            maker = (Common.icombobox2)ControlByString(STRING_K_C_MAKER);
            shatai = (Common.itextbox)ControlByString(STRING_K_C_SHATAI);
            shamei = (Common.itextbox)ControlByString(STRING_K_C_SHAMEI);
            katasiki = (Common.itextbox)ControlByString(STRING_K_C_KATASIKI);
            engine = (Common.itextbox)ControlByString(STRING_K_C_ENGINE);
            sitei = (Common.itextbox)ControlByString(STRING_K_C_SITEI);
            ruibetu = (Common.itextbox)ControlByString(STRING_K_C_RUIBETU);
            yukoukigen = (Common.idatepicker)ControlByString(STRING_K_C_YUKOUKIGEN);
            kname = (Common.itextbox)ControlByString(STRING_K_KK_NAME);
            kkana = (Common.itextbox)ControlByString(STRING_K_KK_KANA);
            kdenwa = (Common.itextbox)ControlByString(STRING_K_KK_DENWA);
            kfax = (Common.itextbox)ControlByString(STRING_K_KK_FAX);
            kemail = (Common.itextbox)ControlByString(STRING_K_KK_EMAIL);
            kubing = (Common.itextbox)ControlByString(STRING_K_KK_UBING);
            kjusyo = (Common.itextbox)ControlByString(STRING_K_KK_JUSYO);

            number.TextChanged += new EventHandler(control_TextChanged);
            syonendo.TextChanged += new EventHandler(control_TextChanged);
            shatai.TextChanged += new EventHandler(control_TextChanged);
            maker.TextChanged += new Common.icombobox2.TextChangedHandler(control_TextChanged);
            shamei.TextChanged += new EventHandler(control_TextChanged);
            katasiki.TextChanged += new EventHandler(control_TextChanged);
            engine.TextChanged += new EventHandler(control_TextChanged);
            sitei.TextChanged += new EventHandler(control_TextChanged);
            ruibetu.TextChanged += new EventHandler(control_TextChanged);
            yukoukigen.TextChanged += new EventHandler(control_TextChanged);
            kname.TextChanged += new EventHandler(control_TextChanged);
            kkana.TextChanged += new EventHandler(control_TextChanged);
            kdenwa.TextChanged += new EventHandler(control_TextChanged);
            kfax.TextChanged += new EventHandler(control_TextChanged);
            kemail.TextChanged += new EventHandler(control_TextChanged);
            kubing.TextChanged += new EventHandler(control_TextChanged);
            kjusyo.TextChanged += new EventHandler(control_TextChanged);

            syonendo.DateChanged += new EventHandler(syonendo_DateChanged);
            yukoukigen.DateChanged += new EventHandler(yukoukigen_DateChanged);
            maker.KeyDown += new KeyEventHandler(maker_KeyDown);
            // The maker drop-down display point is scaled, then shifted down by the title height,
            // matching the shift the constructor gives to real controls.
            this.maker.pointDisplay = Program.GetDpiPoint(new Point(50, 183));
            this.maker.pointDisplay.Y += this.viewTitle.Height;


            // Fills the maker choices from Common.Data.MakerList in the order it returns them.
            foreach (string str in Common.Data.MakerList())
            {
                maker.Items.Add(str);
            }
        }

        void syonendo_DateChanged(object sender, EventArgs e)
        {

        }

        void yukoukigen_DateChanged(object sender, EventArgs e)
        {
        }

        void maker_KeyDown(object sender, KeyEventArgs e)
        {

        }

        void control_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears every text field except the date pickers, then turns off work controls through
        /// enableWork(false).
        /// </summary>
        protected void prepare_newcar()
        {
            number.Text = "";
            shatai.Text = "";
            maker.Text = "";
            shamei.Text = "";
            katasiki.Text = "";
            engine.Text = "";
            sitei.Text = "";
            ruibetu.Text = "";
            kname.Text = "";
            kkana.Text = "";
            kdenwa.Text = "";
            kfax.Text = "";
            kemail.Text = "";
            kubing.Text = "";
            kjusyo.Text = "";
            this.enableWork(false);
        }

        /// <summary>
        /// setCardata runs first, so current is set before anything that depends on it.
        /// </summary>
        public void init_database(
            fenmevik_car car,
            List<fenmevik_user> listUser,
            List<fenmevik_report> listReport)
        {
            this.setCardata(car);
            this.setUserListData(listUser);
            this.setReportListData(listReport);
            this.enableEdit();

        }

        void DatabaseEvent_ReloadUser(object sender, EventArgs e)
        {
            // Reloads users whenever Database announces a change.
            reload_user_list();
        }

        void ClearAllList()
        {
            this.ClearListReport();
            this.ClearUserList();
        }

        void ClearUserList()
        {
            listDB_User.Clear();
        }

        void ClearListReport()
        {
            listDB_Report.Clear();
            listReport.Clear();
        }

        /// <summary>
        /// If kksdb returns null, the method returns false and the previous user list stays.
        /// </summary>
        bool reload_user_list()
        {
            using (kksdb db = new kksdb())
            {
                List<fenmevik_user> list = db.read_user_all();
                if (list == null)
                {
                    return false;
                }
                this.setUserListData(list);
                return true;
            }
        }

        /// <summary>
        /// Clears both the stored and the displayed lists, then refills them with the reports for
        /// current.seq. The method returns true on every path.
        /// </summary>
        bool reload_report_list()
        {
            using (kksdb db = new kksdb())
            {
                this.ClearListReport();

                List<fenmevik_report> list = db.read_report_all(current.seq.ToString(), "0");
                this.setReportListData(list);
                return true;
            }
        }

        void listReport_ListInnerButtonDisplay(object sender, EventArgs e)
        {
            // Works like listReport_ListSelected, but takes the index from the list's own
            // selection and skips the endoscope image loading.
            int index = listReport.index_selected;
            if (index < 0)
                return;

            kksdb db = new kksdb();

            fenmevik_report report = this.listDB_Report[index];
            fenmevik_report1 report1 = db.read_report1_by_seq(report.report1);
            List<fenmevik_report1_list> report1_list = db.read_report1_list_for_current_report(report.report1);
            fenmevik_report2 report2 = db.read_report2_by_seq(report.report2);
            if (report1 == null || report2 == null)
                return;
            window_report_0_1_02 window = new window_report_0_1_02(this.viewTitle, this.current);
            window.report = new fenmevik_report(report);
            window.report1 = new fenmevik_report1(report1);
            window.report2 = new fenmevik_report2(report2);
            window.Yome = report.yome;
            window.Date = report.date_creation.ToShortDateString();
            window.KM = report.running;
            window.ETC = report2.comment;
            window.current_number_user = int.Parse(report.num_user);
            window.SetUser(this.listDB_User);
            window.NewReport = false;
            window.info_print = this.info_print;
            Program.currentTopForm = window;
            window.ShowDialog();
            Program.currentTopForm = null;
            window.Dispose();
            reload_report_list();
        }

        /// <summary>
        /// Checks seven car fields against a 50-character limit in order. For each field that is
        /// too long, OK cuts it to its first 50 characters. Cancel returns false at once and keeps
        /// any cuts already made to earlier fields. Customer fields and the vehicle number are not
        /// checked.
        /// </summary>
        bool validate()
        {


            if (this.shatai.Text.Length > 50)
            {
                var message = new fenmevik.Common.imessage("", "車台番号は50文字以上は入力できません。"
                                                                     + "\r\nOKボタンを押すと５０文字以降は自動で削除します。"
                                                                     , Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    // A 63-character body number becomes its first 50 characters. Any answer other
                    // than Cancel takes this branch.
                    this.shatai.Text = this.shatai.Text.Substring(0, 50);
                }
            }

            if (this.maker.Text.Length > 50)
            {
                var message = new fenmevik.Common.imessage("", "車名（メーカー名）は50文字以上は入力できません。"
                                                                     + "\r\nOKボタンを押すと５０文字以降は自動で削除します。"
                                                                     , Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    this.maker.Text = this.maker.Text.Substring(0, 50);
                }
            }

            if (this.shamei.Text.Length > 50)
            {
                var message = new fenmevik.Common.imessage("", "車名（車両名）は50文字以上は入力できません。"
                                                                     + "\r\nOKボタンを押すと５０文字以降は自動で削除します。"
                                                                     , Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    this.shamei.Text = this.shamei.Text.Substring(0, 50);
                }
            }

            if (this.katasiki.Text.Length > 50)
            {
                var message = new fenmevik.Common.imessage("", "型式は50文字以上は入力できません。"
                                                                     + "\r\nOKボタンを押すと５０文字以降は自動で削除します。"
                                                                     , Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    this.katasiki.Text = this.katasiki.Text.Substring(0, 50);
                }
            }

            if (this.engine.Text.Length > 50)
            {
                var message = new fenmevik.Common.imessage("", "原動機型式は50文字以上は入力できません。"
                                                                     + "\r\nOKボタンを押すと５０文字以降は自動で削除します。"
                                                                     , Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    this.engine.Text = this.engine.Text.Substring(0, 50);
                }
            }

            if (this.sitei.Text.Length > 50)
            {
                var message = new fenmevik.Common.imessage("", "型式指定番号は50文字以上は入力できません。"
                                                                     + "\r\nOKボタンを押すと５０文字以降は自動で削除します。"
                                                                     , Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    this.sitei.Text = this.sitei.Text.Substring(0, 50);
                }
            }

            if (this.ruibetu.Text.Length > 50)
            {
                var message = new fenmevik.Common.imessage("", "類別区分番号は50文字以上は入力できません。"
                                                                     + "\r\nOKボタンを押すと５０文字以降は自動で削除します。"
                                                                     , Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult result = message.ShowDialog();
                if (result == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    this.ruibetu.Text = this.ruibetu.Text.Substring(0, 50);
                }
            }

            // Every checked field is now within the limit, either from the start or after a
            // confirmed cut.
            return true;
        }

        // 入出庫

        bool inout_ShouldReloadInOutList(object sender)
        {
            // Lets an in/out component ask for a reload, reporting the reload's result.
            return this.reload_report_list();
        }

        void init_state()
        {
        }

        protected void enableEdit()
        {
            paneCar.Enabled = true;
            paneOther.Enabled = true;

            // Both panes become editable, but the vehicle-number box stays disabled.
            ControlByString(STRING_K_C_NUMBER).Enabled = false;
        }

        protected void disableEdit()
        {
            paneCar.Enabled = false;
            paneOther.Enabled = false;
        }

        protected void hideReport()
        {
        }

        protected void showReport()
        {
        }

        /// <summary>
        /// These enable or disable the add-new button rather than hiding it.
        /// </summary>
        protected void hideTool()
        {
            btnAddNew.Enabled = false;
        }

        protected void showTool()
        {
            btnAddNew.Enabled = true;
        }

        protected void hideSaveOrNot()
        {
            toolbarSave.Hide();
        }

        protected void showSaveOrNot()
        {
            toolbarSave.Show();
        }

        public void setUserListData(List<fenmevik_user> list)
        {
            // Stores a copy, so later changes to the caller's list do not show here. The list must
            // not be null, because the List constructor throws on null.
            listDB_User = new List<fenmevik_user>(list);
        }

        /// <summary>
        /// Replaces the stored record with a copy, writes every field to the screen, rebuilds
        /// info_print and reloads the logo. Every save path calls it, so after a save, current and
        /// the print data match what kksdb returned.
        /// </summary>
        public void setCardata(
            fenmevik_car car)
        {
            this.current = new fenmevik_car(car);

            number.Text = car.number_car;
            syonendo.Value = car.date_first;
            shatai.Text = car.shatai;
            maker.Text = car.maker;
            // The maker is written both to the combo box text and to its inner list text.
            maker.list.Text = car.maker;
            shamei.Text = car.ketc;
            katasiki.Text = car.katasiki;
            engine.Text = car.engine;
            sitei.Text = car.sitei;
            ruibetu.Text = car.ruibetu;
            yukoukigen.Value = car.date_val;
            
            kname.Text = car.kname;
            kkana.Text = car.kname2; 
            kdenwa.Text = car.ktel;
            kfax.Text = car.kfax;
            kemail.Text = car.kemail;
            kubing.Text = car.kubing;
            kjusyo.Text = car.kaddress;

            System.Globalization.Calendar jc = new System.Globalization.JapaneseCalendar();
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
            ci.DateTimeFormat.Calendar = jc;

            this.info_print = new fenmevik_print_default();
            this.info_print.Customer_Name = car.kname;
            this.info_print.Car_Number = car.number_car;
            this.info_print.Car_Maker = car.maker;
            this.info_print.Car_Name = car.ketc;
            this.info_print.Car_Type = car.katasiki;
            this.info_print.Car_EngineType = car.engine;
            // Month and day are not zero-padded, so month 3 and day 5 come out as 3 and 5 in this
            // string, not 03 and 05.
            this.info_print.Date_Expiration = car.date_val.Year.ToString() + "/" + car.date_val.Month.ToString() + "/" + car.date_val.Day.ToString();
            // First registration uses the current culture's long date format, while the expiry
            // date above uses the slash form.
            this.info_print.First_Registration_Date = (car.date_first).ToLongDateString();
            this.info_print.Car_BodyNumber = car.shatai;
            String Logo_Path = kksdb.read_logo_path();
            String New_Logo_Path = kksdb.read_temp_logo_path();
            // Same pattern as btnAddNew_Click: copy to the temporary path, decode, keep a Bitmap
            // copy, then close the stream.
            File.Copy(Logo_Path, New_Logo_Path, true);
            FileStream fs = new FileStream(New_Logo_Path, FileMode.Open, FileAccess.Read, FileShare.Read);
            Image imgLogo = Image.FromStream(fs);
            Bitmap imageLogo = new Bitmap(imgLogo);
            imgLogo.Dispose();
            fs.Close();
            this.info_print.Date_Report = DateTime.Today.ToLongDateString();
            this.info_print.Image_Logo = imageLogo;

            // IndexOf returns -1 when the maker text is not one of the listed makers, and that -1
            // is passed on as the selected index.
            int index = maker.Items.IndexOf(car.maker);
            this.maker.SelectedIndex = index;
        }

        protected void setReportListData(List<fenmevik_report> list)
        {
            // A copy of the list is kept, so listDB_Report and the rows added below stay in the
            // same order.
            listDB_Report = new List<fenmevik_report>(list);
            listReport.Clear();
            if (listDB_Report.Count != 0)
            {
                foreach (fenmevik_report report in listDB_Report)
                {
                    bool flag_delete = false;
                    // A null, empty or "0" delete flag counts as not deleted. Any other value,
                    // such as "1", counts as deleted.
                    if (report.flag_delete == null || report.flag_delete.Equals("") || report.flag_delete.Equals("0"))
                    {
                        flag_delete = false;
                    }
                    else
                    {
                        flag_delete = true;
                    }
                    // One row per report, added in list order. Position n in listReport therefore
                    // refers to listDB_Report[n].
                    this.listReport.Add_Report(
                        flag_delete,
                        report.date_created,
                        report.running,
                        report.yome);
                }
            }
        }


        protected fenmevik_car getTempCardataFromScreen()
        {
            // The key comes from current, not from the screen, so saving updates the loaded
            // record.
            int seq = this.current.seq;
            string number_car = this.number.Text;
            // Dates become separate year, month and day strings without zero padding. For example,
            // month 7 becomes "7".
            string date_first_year = this.syonendo.Value.Year.ToString();
            string date_first_month = this.syonendo.Value.Month.ToString();
            string car_maker = this.maker.Text;
            string car_shatai = this.shatai.Text;
            string car_ketc = this.shamei.Text;
            string car_katasiki = this.katasiki.Text;
            string car_engine = this.engine.Text;
            string car_sitei = this.sitei.Text;
            string car_ruibetu = this.ruibetu.Text;
            string car_yuko_year = this.yukoukigen.Value.Year.ToString();
            string car_yuko_month = this.yukoukigen.Value.Month.ToString();
            string car_yuko_day = this.yukoukigen.Value.Day.ToString();
            string car_kname = this.kname.Text.ToString();
            string car_kname2 = this.kkana.Text.ToString();
            string car_kubing = this.kubing.Text.ToString();
            string car_kaddress = this.kjusyo.Text.ToString();
            string car_ktel = this.kdenwa.Text.ToString();
            string car_kfax = this.kfax.Text.ToString();
            string car_kemail = this.kemail.Text.ToString();
            string car_kbiko = this.shamei.Text;

            // The vehicle number and maker are converted to full-width characters with the
            // Japanese locale (0x0411). For example, "AB12" becomes "ＡＢ１２".
            number_car = Strings.StrConv(number_car, VbStrConv.Wide, 0x0411);
            car_maker = Strings.StrConv(car_maker, VbStrConv.Wide, 0x0411);


            // Arguments are positional, so their order must match the fenmevik_car constructor.
            // The last three are passed as empty strings.
            fenmevik_car c = new fenmevik_car(seq, number_car,
                                   date_first_year, date_first_month,
                                   car_maker, car_shatai, car_katasiki,
                                   car_engine, car_sitei, car_ruibetu,
                                   car_yuko_year, car_yuko_month, car_yuko_day,
                                   car_kname, car_kname2, car_kubing,
                                   car_kaddress, car_ktel, car_kfax,
                                   car_kemail, car_kbiko,
                                   "",
                                   "",
                                   ""
                                    );
            return c;
        }


        //DATE
        void AddDateboxCustom_YYMM(Common.ipanel_flow flow, string title, int width, Color color)
        {
            // The picker is created with this form as its argument, for the year-and-month field.
            Common.idatepicker control_j2w = new Common.idatepicker(this);
            control_j2w.TabStop = false;
            control_j2w.BorderWidth = 0;
            // The value-changed handler is invoked once by hand before the kind and size are set.
            picker_YYMM_ValueChanged(control_j2w, new EventArgs());
            control_j2w.Kind = Common.idatepicker_Kind.month;
            control_j2w.Size = new Size(width, Program.GetDpiHeight(HEIGHT_CALENDAR_CTRL));
            control_j2w.Click += new EventHandler(picker_YYMM_Click);

            // The inner picker is given 10 scaled units less width than the title, unlike the
            // other helpers.
            Common.ilayout_title_top layout = new Common.ilayout_title_top(
                title,
                new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)),
                control_j2w,
                new Size(width - Program.GetDpiWidth(10f), Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL))
                    );
            // The title becomes the Tag, which is the key init_controls searches for.
            layout.Tag = title;
            layout.TitleBorderColor = color;
            layout.BorderColor = color;
            layout.TitleColor = color;
            // Only this helper sets a 3-unit layout border.
            layout.BorderWidth = Program.GetDpiWidth(3f);
            layout.Margin = Program.GetDpiPadding(new Padding(6, 5, 6, 5));
            layout.TabStop = false;
            flow.Controls.Add(layout);
            // Registering the layout is what makes the control reachable through ControlByString.
            listControl.Add(layout);
        }

        void picker_YYMM_Click(object sender, EventArgs e)
        {
            // Clicking either date picker closes both calendar pop-ups.
            hideCalender();
        }

        void AddDateboxCustom_YYMMDD(Common.ipanel_flow flow, string title, int width, Color color)
        {
            // Same construction as the month picker, but with day kind, no anchoring and the full
            // width for the inner control.
            Common.idatepicker control_j2w = new Common.idatepicker(this);
            control_j2w.TabStop = false;
            control_j2w.BorderWidth = 0;
            picker_YYMMDD_ValueChanged(control_j2w, new EventArgs());
            control_j2w.Kind = Common.idatepicker_Kind.day;
            control_j2w.Size = new Size(width, Program.GetDpiHeight(HEIGHT_CALENDAR_CTRL));
            control_j2w.Anchor = AnchorStyles.None;
            control_j2w.Click += new EventHandler(picker_YYMMDD_Click);

            Common.ilayout_title_top layout = new Common.ilayout_title_top(
                title,
                new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)),
                control_j2w,
                new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL)));
            layout.Tag = title;
            layout.BorderColor = color;
            layout.TitleColor = color;
            layout.Margin = Program.GetDpiPadding(new Padding(6, 5, 6, 5));
            layout.TabStop = false;
            flow.Controls.Add(layout);
            listControl.Add(layout);
        }

        void picker_YYMMDD_Click(object sender, EventArgs e)
        {
            hideCalender();
        }


        void picker_YYMM_ValueChanged(object sender, EventArgs e)
        {
            System.Globalization.Calendar jc = new System.Globalization.JapaneseCalendar();
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
            ci.DateTimeFormat.Calendar = jc;
            Common.idatepicker dtp = (Common.idatepicker)sender;

        }
        void picker_YYMMDD_ValueChanged(object sender, EventArgs e)
        {
            System.Globalization.Calendar jc = new System.Globalization.JapaneseCalendar();
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
            ci.DateTimeFormat.Calendar = jc;
            Common.idatepicker dtp = (Common.idatepicker)sender;

        }

        //COMBOBOX

        Control AddCombobox(Common.ipanel_flow flow, string title, int width, Color color)
        {
            // Builds the maker combo box with a scaled 200-unit drop-down height.
            Common.icombobox2 control_j2w = new Common.icombobox2();
            control_j2w.TabStop = false;
            control_j2w.AllowDrop = true;
            control_j2w.DropDownHeight = Program.GetDpiHeight(200);
            control_j2w.Font = FONT_PANE_TEXTBOX;
            control_j2w.TextChanged += new Common.icombobox2.TextChangedHandler(control_TextChanged);

            // This layout constructor takes an extra value of 16, which only the combo box passes.
            // The margin is also larger at the bottom (10) than on the other boxes.
            Common.ilayout_title_top layout = new Common.ilayout_title_top(
                title,
                new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)),
                control_j2w,
                new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL)),
                16);
            layout.Tag = title;
            layout.BorderColor = color;
            layout.TitleColor = color;
            layout.Margin = Program.GetDpiPadding(new Padding(6, 6, 6, 10));
            layout.TabStop = false;
            flow.Controls.Add(layout);
            listControl.Add(layout);
            // Returns the layout, not the combo box inside it.
            return layout;
        }

        //TEXTBOX

        void AddTextbox(Common.ipanel_flow flow, string title, int width, Color color)
        {
            // Borderless, centred text boxes in the shared pane font.
            Common.itextbox control_j2w = new Common.itextbox();
            control_j2w.TabStop = false;
            control_j2w.BorderStyle = BorderStyle.None;
            control_j2w.TextAlign = HorizontalAlignment.Center;
            control_j2w.Font = FONT_PANE_TEXTBOX;

            Common.ilayout_title_top layout = new Common.ilayout_title_top(
                title,
                new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)),
                control_j2w,
                new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL))
                );
            layout.Tag = title;
            layout.BorderColor = color;
            layout.TitleColor = color;
            layout.Margin = Program.GetDpiPadding(new Padding(6, 5, 6, 5));
            layout.TabStop = false;
            flow.Controls.Add(layout);
            listControl.Add(layout);
        }

        bool panelSetting_ShouldReloadDefaultUser(
           object sender,
           fenmevik_user user)
        {
            // Replaces the first user with a copy of the given one. listDB_User must already hold
            // at least one entry, or the index throws.
            listDB_User[0] =
                new fenmevik_user(user);

            return true;
        }


        void panelSetting_ReloadCurrentUser(
            object sender,
            EventArgs e)
        {
            reload_user_list();
        }

        void panelSetting_ReloadAllData(
            object sender,
            EventArgs e)
        {
            // Empties both the stored report list and the user list.
            this.ClearAllList();
        }
        void hideCalender()
        {
            // Reads syonendo and yukoukigen, so it only works after init_controls has set them.
            this.syonendo.calendar.Visible = false;
            this.yukoukigen.calendar.Visible = false;
        }


        void toolbarSave_ClikToolbarButton(object sender, EventArgs e)
        {
            // The cast assumes the toolbar passes the clicked Button as sender.
            Button btn = (Button)sender;

            hideCalender();

            // Same validate, save and reload sequence as BtnSave_Click.
            if (btn.Text.Equals(STRING_TOOL_SAVE_OK))
            {
                bool validateResult = this.validate();
                if (!validateResult)
                {
                    fenmevik.Common.imessage messageError = new fenmevik.Common.imessage("", "制限を超えた入力があって、保存できませんでした。", Common.imessage.iIMessageButtons.OK);
                    messageError.ShowDialog();
                    return;
                }

                fenmevik_car car = this.getTempCardataFromScreen();
                using (kksdb db = new kksdb())
                {
                    SqliteReturn ret = db.update_car(car);
                    if (ret == SqliteReturn.OK)
                    {
                        // 最終更新された車両を読み込んでこ
                        fenmevik_car getcar = db.read_car_lastupated();

                        this.setCardata(getcar);
                        fenmevik.Common.imessage messageDone = new fenmevik.Common.imessage("", "保存しました。", Common.imessage.iIMessageButtons.OK);
                        messageDone.ShowDialog();
                    }
                }
            }
            else if (btn.Text.Equals(STRING_TOOL_SAVE_CANCEL))
            {
                // Rewrites the screen from the stored record, which discards any edits made since
                // the last load or save.
                this.setCardata(current);
            }

        }

        void enableWork(bool enable)
        {
            // Toggles the in/out button and the report list together.
            btnInOut.Enabled = enable;
            listReport.Enabled = enable;
        }


        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // window_carinfo_0_1_02
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Name = "window_carinfo_0_1_02";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.window_carinfo_0_1_02_Shown);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// true shows the history list, its title, the delete buttons, add-new and save, and hides
        /// apply. false shows only the apply button in the shared save/apply spot.
        /// </summary>
        public void ShowHistory(bool bShowHistory)
        {
            btnAddNew.Visible = bShowHistory;
            btnDeleteCar.Visible = bShowHistory;
            btnApplyCarInfo.Visible = !bShowHistory;
            labelReport.Visible = bShowHistory;
            listReport.Visible = bShowHistory;
            toolbarSave.Visible = bShowHistory;
            btnDeleteReport.Visible = bShowHistory;
            btnSave.Visible = bShowHistory;
        }

        private void window_carinfo_0_1_02_Load(object sender, EventArgs e)
        {
            // Repeats the z-order raise from the constructor once the form loads and once it is
            // shown.
            btnAddNew.BringToFront();
        }

        private void window_carinfo_0_1_02_Shown(object sender, EventArgs e)
        {
            btnAddNew.BringToFront();
        }

        /// <summary>
        /// Deletes every report in listDB_Report by index. DeleteHistoryReport does not change the
        /// list, so the indexes stay valid through the whole loop.
        /// </summary>
        private void DeleteAllReport()
        {

            for (int i = 0; i < this.listDB_Report.Count; ++i)
            {
                this.DeleteHistoryReport(i);
            }
        }
        /// <summary>
        /// Deletes one stored report by its list index and ignores negative indexes. A return code
        /// other than OK, or any exception, is shown in a message box instead of being passed on.
        /// </summary>
        private void DeleteHistoryReport(int reportIndex)
        {
            if (reportIndex < 0)
            {
                return;
            }

            try
            {
                using (kksdb db = new kksdb())
                {
                    fenmevik_report report = this.listDB_Report[reportIndex];
                    SqliteReturn ret = db.delete_report(report);
                    if (ret != SqliteReturn.OK)
                    {
                        MessageBox.Show(ret.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Sets the slot's static path and the picture box location inside a try that ignores
        /// errors. The zoom settings for non-PC mode are applied outside that try.
        /// </summary>
        private void LoadIMG(string imagepass, int i)
        {
            try
            {
                window_report_0_1_02.tempimgpass[i] = imagepass;

                window_report_0_1_02.image[i].ImageLocation = imagepass;
            }
            catch (Exception)
            {

            }

            if (!Program.forpc)
            {
                window_report_0_1_02.image[i].BackgroundImageLayout = ImageLayout.Zoom;
                window_report_0_1_02.image[i].SizeMode = PictureBoxSizeMode.Zoom;
            }
        }
        #region 依視窗標題取得一個正在執行的行程(process)陣列
        /// <summary>
        /// 依視窗標題取得一個正在執行的行程(process)陣列
        /// </summary>
        /// <param name="windowTitle">視窗標題</param>
        /// <returns>正在執行的行程陣列</returns>
        public Process[] GetProcessesByWindowTitle(string windowTitle)
        {


            // Matching processes are collected in a non-generic list and converted to a typed
            // array at the end.
            ArrayList tempProcesses = new ArrayList();

            foreach (Process tempProcess in Process.GetProcesses())
            {
                // A match is any process whose main window title contains windowTitle anywhere,
                // compared case-sensitively.
                if (0 <= tempProcess.MainWindowTitle.IndexOf(windowTitle))
                {
                    tempProcesses.Add(tempProcess);
                }
            }

            // Returns an empty array when no title matches.
            return (Process[])tempProcesses.ToArray(typeof(Process));
        }
        #endregion
    }
}
