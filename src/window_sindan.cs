/*
 * Shows and edits one diagnosis report in a window: header fields along the top, and a list whose
 * first four rows come from the report record's system fields and whose later rows follow
 * listCurrent entry by entry, so display row i (i ≥ 4) is listCurrent[i − 4]. Before the window is
 * shown, the caller sets report, NewReport, the header properties, the users through SetUser, and
 * current_number_user. The Shown handler then builds a blank report or loads stored rows, selects
 * the user and fills the list. The system and inspection panels raise add, save and delete events
 * that change the list and listCurrent together. Saving compares listCurrent with the listBackup
 * snapshot by seq to decide which rows to insert, update or delete, then notifies
 * ShouldReloadSindanList subscribers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using fenmevik.Common;
using System.Data.SQLite;

namespace fenmevik
{
    /// <summary>
    /// The report window; its state is split between report (header data plus the four fixed system
    /// rows) and listCurrent (every added row), and the handlers below must keep both aligned with
    /// the list control.
    /// </summary>
    class window_sindan : iwindow
    {
        //定数群
        private String STRING_TEXT_TITLE = "診断レポート";
        /// <summary>
        /// Also used as the border color of the diagnosis list, so the list frame matches the title
        /// bar.
        /// </summary>
        private static Color COLOR_TITLEBAR         = Color.FromArgb(77, 77 , 77);
        private static Color COLOR_BACKGROUND       = Color.White;
        private Color COLOR_SEPERATOR_BACKCOLOR     = Color.FromArgb(240, 245, 248);
        private static Size SIZE_SEPERATOR = new Size(1020, 3);
        private static Point POSITION_SEPERATOR = new Point(10, 150);
        /// <summary>
        /// Font sizes here and below are multiplied by Program.SCALING_FACTOR, so a factor of 1.5
        /// turns the 13-point user font into 19.5 points.
        /// </summary>
        private Font FONT_WHO = new Font(Properties.Resources.DefaultFont, (float)(13) * Program.SCALING_FACTOR, FontStyle.Regular);

        //ボタンコントロール
        private Size SIZE_BUTTON_PRINT  = new Size(150, 30);
        /// <summary>
        /// The buttons share one row at y = 600, mostly spaced 160 pixels apart for 150-pixel-wide
        /// buttons.
        /// </summary>
        private Point POS_BUTTON_PRINT  = new Point(10, 600);
        private String TEXT_PRINT       = "レポート印刷";
        private Size SIZE_BUTTON_EDIT   = new Size(150, 30);
        private Point POS_BUTTON_EDIT   = new Point(170, 600);
        private String TEXT_EDIT        = "項目編集";
        private Size SIZE_BUTTON_ADDSUB   = new Size(150, 30);
        private Point POS_BUTTON_ADDSUB   = new Point(330, 600);
        private String TEXT_ADDSUB        = "システム項目追加";
        private Size SIZE_BUTTON_ADDTENKEN = new Size(150, 30);
        private Point POS_BUTTON_ADDTENKEN = new Point(490, 600);
        private String TEXT_ADDTENKEN = "点検項目追加";
        private Size SIZE_BUTTON_DELSUB  = new Size(150, 30);
        private Point POS_BUTTON_DELSUB  = new Point(650, 600);
        private String TEXT_DELSUB       = "項目削除";
        private Size SIZE_BUTTON_DEL     = new Size(150, 30);
        private Point POS_BUTTON_DEL    = new Point(700, 600);
        private String TEXT_DEL         = "レポート削除";
        private Size SIZE_BUTTON_SAVE    = new Size(150, 30);
        private Point POS_BUTTON_SAVE   = new Point(860, 600);
        private String TEXT_SAVE        = "レポート保存";
        /// <summary>
        /// The list starts at y = 160, just under the separator, which sits at y = 150 and is 3
        /// pixels tall.
        /// </summary>
        private Point LOCATION_SINDAN_LIST = new Point(10, 160);
        private Size SIZE_SINDAN_LIST = new Size(1004, 420);
        private Font FONT_BUTTON        = new Font(Properties.Resources.DefaultFont, (float)(12) * Program.SCALING_FACTOR, FontStyle.Regular);

        //本番以下の表示情報コントロール
        private String TITLE_DATE   = "診断年月日";
        private String TITLE_WHO    = "担当";
        private String TITLE_KM     = "走行距離（km）";
        private String TITLE_NUMBER = "車両番号";
        private Point POS_DATE      = new Point(600, 10);
        private Point POS_WHO       = new Point(810, 10);
        private Point POS_KM        = new Point(600, 80);
        private Point POS_NUMBER    = new Point(810, 80);
        /// <summary>
        /// Width shared by the four header fields; each title strip is 25 pixels tall and the
        /// control under it 33.
        /// </summary>
        private int WIDTH_KOUMOKU   = 200;
        private int HEIGHT_KOUMOKU_TITLE = 25;
        private int HEIGHT_KOUMOKU_CTRL = 33;
        private Color COLOR_BORDER  = Color.LightGray;
        private Font FONT_TEXTBOX   = new Font(Properties.Resources.DefaultFont, (float)(11) * Program.SCALING_FACTOR, FontStyle.Regular);
        /// <summary>
        /// Left uninitialized, so it holds the enum's zero value, BorderStyle.None; ALIGN_TEXTBOX
        /// likewise holds HorizontalAlignment.Left.
        /// </summary>
        private BorderStyle BORDERSTYLE_TEXTBOX;
        private HorizontalAlignment ALIGN_TEXTBOX;
        private ContentAlignment ALIGN_LABEL = ContentAlignment.MiddleCenter;
        private Font FONT_LABEL = new Font(Properties.Resources.DefaultFont, (float)(11) * Program.SCALING_FACTOR, FontStyle.Regular);

        //ご用命
        private String TITLE_YOME   = "ご用命事項";
        private String TITLE_COMMENT = "コメント";
        /// <summary>
        /// The request and comment boxes are 280 wide and 100 tall, placed side by side at x 10 and
        /// x 300.
        /// </summary>
        private int WIDTH_KOUMOKU_TEXT = 280;
        private int HEIGHT_KOUMOKU_TEXT_TITLE = 25;
        private int HEIGHT_KOUMOKU_TEXT_CTRL = 100;
        private Point POS_YOME = new Point(10, 10);
        private Point POS_COMMENT = new Point(300, 10);

        //診断項目----------------------
        private int WIDTH_BORDER_LIST = 2;
        /// <summary>
        /// Values written to a row's type string: 0 for the fixed systems, 1 for an added system
        /// row and 2 for an inspection row; btnEditSub_Click treats any parsed type above 1 as an
        /// inspection row.
        /// </summary>
        private static int TYPE_SYSTEM_DEFAULT = 0;
        private static int TYPE_SYSTEM = 1;
        private static int TYPE_TENKEN = 2;
        /// <summary>
        /// Number of fixed system rows at the top of the list; subtracting it turns a list row
        /// index into a listCurrent index, e.g. row 6 becomes listCurrent[2].
        /// </summary>
        private int DUMMY_ESSENTIAL_SYSTEM = 4;
        //------------共通コントロール-------------------
        private ipanel panelSeperator;
        //ボタンコントロール
        private Button btnPrint;
        private Button btnEditSub;
        private Button btnAddSub;
        private Button btnAddTenken;
        private Button btnDelSub;
        private Button btnDel;
        private Button btnSave;
        //------------本体--------------------
        //診断項目名
        public static String[] SindanSystem = { "パワートレイン", "シャーシ", "ボディ", "その他" };
        //テーブル--------------------
        public static String[,] Sindan_Kigou = { { "〇", "良好", "良好です。" }, { "△", "検査必要", "エラーコードが検出されました。" }, { "✕", "NG", "NGです。" } };
        /// <summary>
        /// Inspection items as pairs of item name and a fill-in template with blanks, the template
        /// empty where nothing is measured.
        /// </summary>
        public static String[,] Tenken = { { "エンジンオイルの状態", "次回交換距離 _____ Km" },
                                            { "ATF/CVTFの状態", "次回交換距離 _____ Km" },
                                            { "冷却水の状態", "" },
                                            { "ウィンドウウォッシャ液量", "" },
                                            { "バッテリーの状態", "" },
                                            { "タイヤ空気圧", "調整値 _____ kPa"},
                                            { "タイヤ残り溝", "前輪 _____ mm 後輪　_____ mm" },
                                            { "ブレーキパッド残量","前輪 _____ mm 後輪　_____ mm"},
                                            { "灯火類の状態", ""},
                                            { "ワイパーブレードの状態", ""}
        };
        /// <summary>
        /// Each row holds a symbol, a short label and a sentence, in the same three-column layout
        /// as Sindan_Kigou.
        /// </summary>
        public static String[,] Tenken_Kigou = { { "レ", "点検", "点検しました。" }, { "Ａ", "調整", "調整しました。" }, { "Ｔ", "締付", "締付しました。" }, { "Ｘ", "交換", "交換しました。" }, { "Ｌ", "給油", "給油しました。" }, { "Ｃ", "清掃", "清掃しました。" } };
        //-------------共通コントロール-------------------
        //本番以下の各種テーブルコントロール
        private ipanel_list_sindan list;
        /// <summary>
        /// boxYome and boxComment are editable; date, kilometers and car number are labels filled
        /// only through the setters below or by PrepareShowReport.
        /// </summary>
        private itextbox boxYome;
        private itextbox boxComment;
        private Label boxDate;
        private icombobox boxWho;
        private Label boxKM;
        private Label boxNumber;
        //-------------本体-------------------
        public new String Yome { set { boxYome.Text = value; } }
        /// <summary>
        /// Write-only setters marked new, hiding any inherited members of the same names; callers
        /// fill the header with them before showing. Number must be set first for a new report,
        /// because PrepareNewReport copies boxNumber.Text into report.number_car.
        /// </summary>
        public new String Comment { set { boxComment.Text = value; } }
        public new String Date { set { boxDate.Text = value; } }
        public new String KM { set { boxKM.Text = value; } }
        public new String Number { set { boxNumber.Text = value; } }
        //変数群-----
        //データベース
        public fenmevik_report1 report = null;
	    /// <summary>
	    /// listData holds rows as loaded from the database (empty for a new report) and is what
	    /// reload_list displays; listBackup is a snapshot taken at load or after the first save;
	    /// listCurrent holds the rows as currently edited, in display order after the four fixed
	    /// rows.
	    /// </summary>
	    public List<fenmevik_report1_list> listData;
        List<fenmevik_report1_list> listBackup;
        List<fenmevik_report1_list> listCurrent;
        /// <summary>
        /// Filled by SetUser; combo box position i in boxWho corresponds to listUser[i], which
        /// getTempReportFromScreen relies on.
        /// </summary>
        public List<fenmevik_user> listUser = null;
        /// <summary>
        /// Picks PrepareNewReport or PrepareShowReport when shown, and insert or update on save;
        /// cleared after the first successful save.
        /// </summary>
        public bool NewReport = false;
        //診断システムパネル
        panel_system panelSystem;
        //点検項目追加パネル
        panel_tenken panelTenken;
        //情報
        public fenmevik_print_default info_print = null;
        /// <summary>
        /// FindUser selects the user whose seq equals this value.
        /// </summary>
        public int current_number_user = -1;
	    public enum TypeSystem
        {
            PowerTrain,
            Chassis,
            Body,
            Network
        };

        /// <summary>
        /// Maps "0" and "1" to 0 and 1 and any other string to -1; str must not be null because
        /// Equals is called on it.
        /// </summary>
        private int SindanTypeToInteger(String str )
        {
            if( str.Equals("0"))
            {
                return 0;
            }
            if( str.Equals("1"))
            {
                return 1;
            }
            return -1;
        }
        /// <summary>
        /// Shifts "0" to "4" up by two, giving 2 to 6, the same +2 offset the inspection panel
        /// handlers apply to ok; anything else gives -1.
        /// </summary>
        private int TenkenTypeToInteger(String str)
        {
            if (str.Equals("0"))
            {
                return 2;
            }
            if (str.Equals("1"))
            {
                return 3;
            }
            if (str.Equals("2"))
            {
                return 4;
            }
            if (str.Equals("3"))
            {
                return 5;
            }
            if (str.Equals("4"))
            {
                return 6;
            }
            return -1;
        }

        /// <summary>
        /// Raised after a successful save or delete so subscribers can refresh their report list. A
        /// false return makes save skip its success message and makes delete show a warning. With
        /// several subscribers, Invoke returns only the last one's result.
        /// </summary>
        public delegate Boolean TryReloadSindanListHandler(Object sender);
        public event TryReloadSindanListHandler ShouldReloadSindanList = null;

        public window_sindan(ipanel_title homeTitle) : base(homeTitle, true, true, false, true)
        {
            // On PC builds the window size is the default size scaled by FORPC_SIZE, passed
            // through Program.GetWindowSize.
            if (Program.forpc) {
                Size = Program.GetWindowSize(new Size((int)(iwindow.SIZE_WINDOW_DEFAULT_WIDTH * iwindow.FORPC_SIZE), (int)(iwindow.SIZE_WINDOW_DEFAULT_HEIGHT * iwindow.FORPC_SIZE)));
            }
            this.Title = STRING_TEXT_TITLE;
            this.TitleColor = COLOR_TITLEBAR;
            this.BackColor = COLOR_BACKGROUND;
            // Manual start position, so the Location of (0, 0) below takes effect.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(0, 0);

            this.BoudaryWidth = 0;

            this.panelSeperator = new ipanel();
            this.panelSeperator.Size = SIZE_SEPERATOR;
            this.panelSeperator.Location = POSITION_SEPERATOR;
            this.panelSeperator.BorderWidth = 0;
            this.panelSeperator.BackColor = COLOR_SEPERATOR_BACKCOLOR;
            this.panelSeperator.BorderColor = COLOR_SEPERATOR_BACKCOLOR;
            //本番ご用命
            this.boxYome = new itextbox();
            // TabStop is turned off for every control in this window.
            this.boxYome.TabStop = false;
            this.boxYome.TextAlign = ALIGN_TEXTBOX;
            this.boxYome.BorderStyle = BorderStyle.None;
            this.boxYome.Font = FONT_TEXTBOX;
            this.boxYome.Size = new Size(WIDTH_KOUMOKU_TEXT, HEIGHT_KOUMOKU_TEXT_CTRL);
            this.boxYome.Multiline = true;
            // Each header field is built this way: an ilayout_title_top given a title and its size
            // plus the control and its size.
            ilayout_title_top panel_boxYome = new ilayout_title_top(TITLE_YOME, new Size(WIDTH_KOUMOKU_TEXT, HEIGHT_KOUMOKU_TEXT_TITLE), boxYome, new Size(WIDTH_KOUMOKU_TEXT, HEIGHT_KOUMOKU_TEXT_CTRL));
            panel_boxYome.Location = POS_YOME;
            panel_boxYome.BorderColor = COLOR_BORDER;
            panel_boxYome.TitleColor = COLOR_BORDER;
            panel_boxYome.TabStop = false;

            //コメント
            this.boxComment = new itextbox();
            this.boxComment.TabStop = false;
            this.boxComment.TextAlign = ALIGN_TEXTBOX;
            this.boxComment.BorderStyle = BorderStyle.None;
            this.boxComment.Font = FONT_TEXTBOX;
            this.boxComment.Size = new Size(WIDTH_KOUMOKU_TEXT, HEIGHT_KOUMOKU_TEXT_CTRL);
            this.boxComment.Multiline = true;
            ilayout_title_top panel_boxComment = new ilayout_title_top(TITLE_COMMENT, new Size(WIDTH_KOUMOKU_TEXT, HEIGHT_KOUMOKU_TEXT_TITLE), boxComment, new Size(WIDTH_KOUMOKU_TEXT, HEIGHT_KOUMOKU_TEXT_CTRL));
            panel_boxComment.Location = POS_COMMENT;
            panel_boxComment.BorderColor = COLOR_BORDER;
            panel_boxComment.TitleColor = COLOR_BORDER;
            panel_boxComment.TabStop = false;

            //日付
            this.boxDate = new Label();
            this.boxDate.TabStop = false;
            this.boxDate.TextAlign = ALIGN_LABEL;
            this.boxDate.Font = FONT_LABEL;
            ilayout_title_top panel_boxDate = new ilayout_title_top(TITLE_DATE, new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_TITLE), boxDate, new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_CTRL));
            panel_boxDate.Location = POS_DATE;
            panel_boxDate.BorderColor = COLOR_BORDER;
            panel_boxDate.TitleColor = COLOR_BORDER;
            panel_boxDate.TabStop = false;

            //誰か
            this.boxWho = new icombobox();
            this.boxWho.TabStop = false;
            // DropDownList stops free typing, so any selected index points into listUser.
            this.boxWho.DropDownStyle = ComboBoxStyle.DropDownList;
            this.boxWho.AllowDrop = true;
            this.boxWho.Font = FONT_WHO;
            ilayout_title_top panel_boxWho = new ilayout_title_top(TITLE_WHO, new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_TITLE), boxWho,new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_CTRL));
            panel_boxWho.Location = POS_WHO;
            panel_boxWho.BorderColor = COLOR_BORDER;
            panel_boxWho.TitleColor = COLOR_BORDER;
            panel_boxWho.TabStop = false;
            //走行距離
            this.boxKM = new Label();
            this.boxKM.TabStop = false;
            this.boxKM.BorderStyle = BORDERSTYLE_TEXTBOX;
            this.boxKM.TextAlign = ALIGN_LABEL;
            this.boxKM.Font = FONT_TEXTBOX;
            ilayout_title_top panel_boxKM = new ilayout_title_top(TITLE_KM, new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_TITLE), boxKM, new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_CTRL));
            panel_boxKM.Location = POS_KM;
            panel_boxKM.BorderColor = COLOR_BORDER;
            panel_boxKM.TitleColor = COLOR_BORDER;
            panel_boxKM.TabStop = false;
            //車両番号
            this.boxNumber = new Label();
            this.boxNumber.TabStop = false;
            this.boxNumber.BorderStyle = BORDERSTYLE_TEXTBOX;
            this.boxNumber.TextAlign = ALIGN_LABEL;
            this.boxNumber.Font = FONT_TEXTBOX;
            ilayout_title_top panel_boxNumber = new ilayout_title_top(TITLE_NUMBER, new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_TITLE), boxNumber, new Size(WIDTH_KOUMOKU, HEIGHT_KOUMOKU_CTRL));
            panel_boxNumber.Location = POS_NUMBER;
            panel_boxNumber.BorderColor = COLOR_BORDER;
            panel_boxNumber.TitleColor = COLOR_BORDER;
            panel_boxNumber.TabStop = false;

            //診断リスト
            this.list = new ipanel_list_sindan();
            this.list.BorderWidth = WIDTH_BORDER_LIST;
            this.list.BorderColor = COLOR_TITLEBAR;
            this.list.Location = LOCATION_SINDAN_LIST;
            this.list.Size = SIZE_SINDAN_LIST;

            //ボタン印刷
            this.btnPrint = new Button();
            this.btnPrint.Size = SIZE_BUTTON_PRINT;
            this.btnPrint.Location = POS_BUTTON_PRINT;
            this.btnPrint.Text = TEXT_PRINT;
            this.btnPrint.Font = FONT_BUTTON;
            this.btnPrint.TabStop = false;

            //ボタン項目編線
            this.btnEditSub = new Button();
            this.btnEditSub.Size = SIZE_BUTTON_EDIT;
            this.btnEditSub.Location = POS_BUTTON_EDIT;
            this.btnEditSub.Text = TEXT_EDIT;
            this.btnEditSub.Font = FONT_BUTTON;
            this.btnEditSub.TabStop = false;
            //ボタン点検項目追加
            this.btnAddTenken = new Button();
            this.btnAddTenken.Size = SIZE_BUTTON_ADDTENKEN;
            this.btnAddTenken.Location = POS_BUTTON_ADDSUB;
            this.btnAddTenken.Text = TEXT_ADDTENKEN;
            this.btnAddTenken.Font = FONT_BUTTON;
            this.btnAddTenken.TabStop = false;
            //ボタン項目削除
            this.btnDelSub = new Button();
            this.btnDelSub.Size = SIZE_BUTTON_DELSUB;
            this.btnDelSub.Location = POS_BUTTON_DELSUB;
            this.btnDelSub.Text = TEXT_DELSUB;
            this.btnDelSub.Font = FONT_BUTTON;
            this.btnDelSub.TabStop = false;
            //ボタンレポート削除
            this.btnDel = new Button();
            this.btnDel.Size = SIZE_BUTTON_DEL;
            this.btnDel.Location = POS_BUTTON_DEL;
            this.btnDel.Text = TEXT_DEL;
            this.btnDel.Font = FONT_BUTTON;
            this.btnDel.TabStop = false;
            //ボタン診断保存
            this.btnSave = new Button();
            this.btnSave.Size = SIZE_BUTTON_SAVE;
            this.btnSave.Location = POS_BUTTON_SAVE;
            this.btnSave.Text = TEXT_SAVE;
            this.btnSave.Font = FONT_BUTTON;
            this.btnSave.TabStop = false;
            //パネル・システム項目追加
            panelSystem = new panel_system(this);
            panelSystem.Hide();
            panelSystem.AddSystem += panelSystem_AddSystem;
            panelSystem.SaveSystem += panelSystem_SaveSystem;
            panelSystem.DeleteSystem += panelSystem_DeleteSystem;
            //点検パネル
            panelTenken = new panel_tenken(this);
            panelTenken.Hide();
            panelTenken.AddTenken += panelTenken_AddTenken;
            panelTenken.SaveTenken += panelTenken_SaveTenken;
            panelTenken.DeleteTenken += panelTenken_DeleteTenken;

            //コントロール配置
			this.Controls.Add(panel_boxYome);
			this.Controls.Add(panel_boxComment);
			this.Controls.Add(panel_boxDate);
			this.Controls.Add(panel_boxWho);
			this.Controls.Add(panel_boxKM);
			this.Controls.Add(panel_boxNumber);
            this.Controls.Add(this.panelSeperator);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(btnEditSub);
            this.Controls.Add(btnAddTenken); 
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.list);
            // In WinForms, controls added later sit lower in the z-order, so these panels stay
            // behind the list until BringToFront is called when they open.
            this.Controls.Add(this.panelSystem);
            this.Controls.Add(panelTenken);
            //イベントをつなぐ
            btnPrint.Click += btnPrint_Click;
            btnEditSub.Click += btnEditSub_Click;
            btnAddTenken.Click += btnAddTenken_Click;
            btnDel.Click += btnDel_Click;
            btnSave.Click += btnSave_Click;
            // Loading waits for Shown, so everything the caller sets after construction is in
            // place before it runs.
            this.Shown += window_sindan_Shown;
        }

        /// <summary>
        /// Removes the selected row from the list and the matching listCurrent entry; returns false
        /// when nothing is selected. The selection is expected to be an added row, since the
        /// listCurrent index is the row index minus 4.
        /// </summary>
        private Boolean panelTenken_DeleteTenken(Object sender)
        {
            int current = list.index_selected; 
            if (current < 0)
            {
                return false; ;
            }
            list.RemoveAt(current);
            // Row 4 becomes listCurrent[0]; both collections shrink at the same position, so later
            // rows stay aligned.
            current -= DUMMY_ESSENTIAL_SYSTEM;
            listCurrent.RemoveAt(current);
            return true;
        }

        private Boolean panelTenken_SaveTenken(Object sender, String title, int ok, String error, String comment, String file)
        {
            int current = list.index_selected;
            if (current < 0)
            {
                return false;
            }
            // The panel's ok value is shifted by 2 before it is stored and displayed, e.g. 1
            // becomes 3, matching TenkenTypeToInteger's offset.
            ok = ok + 2;
            list.Set_Sindan(current, title, ok, error, comment);
            // Row 5 maps to listCurrent[1]; the row's type is also set to inspection.
            current -= DUMMY_ESSENTIAL_SYSTEM;
            listCurrent[current].name = title;
            listCurrent[current].type = TYPE_TENKEN.ToString();
            listCurrent[current].ok = ok.ToString();
            listCurrent[current].error = error;
            listCurrent[current].comment = comment;
            return true;
        }

        /// <summary>
        /// Appends an inspection row at the end of both the list and listCurrent, keeping their
        /// order aligned. seq is left untouched here; getTempInsertList picks rows whose seq is 0.
        /// </summary>
        private Boolean panelTenken_AddTenken(Object sender, String title, int ok, String error, String comment, String file)
        {
            ok = ok + 2;
            fenmevik_report1_list add = new fenmevik_report1_list();
            add.name = title;
            // Links the row to its report by car number and report seq, the same pair
            // PrepareShowReport reads rows by.
            add.number_car = report.number_car;
            add.number_report = report.seq.ToString();
            add.type = TYPE_TENKEN.ToString();
            add.ok = ok.ToString();
            add.error = error;
            add.comment = comment;
            if (listCurrent == null) 
            {
                listCurrent = new List<fenmevik_report1_list>();
            }
            listCurrent.Add(add);

            list.Add_Sindan(title, ok, error, comment);

            return true;
        }

        private Boolean panelSystem_DeleteSystem(Object sender)
        {
            int current = list.index_selected;
            if (current < 0)
            {
                return false;
            }
            list.RemoveAt(current);
            current -= DUMMY_ESSENTIAL_SYSTEM;
            listCurrent.RemoveAt(current);
            return true;
        }

        /// <summary>
        /// Rows 0 to 3 are the fixed systems stored in the report's numbered fields, so saving row
        /// 2 writes name3, ok3, error3 and comment3. Later rows go to listCurrent at the row index
        /// minus 4 and are marked as system rows. Unlike inspection rows, ok is stored without an
        /// offset.
        /// </summary>
        private Boolean panelSystem_SaveSystem(Object sender, String title, int ok, String error, String comment, String file)
        {
            int current = list.index_selected;
            if (current < 0)
            {
                return false;
            }
            list.Set_Sindan(current, title, ok, error, comment);
            if( current == 0 )
            {
                report.name1 = title;
                report.ok1 = ok.ToString();
                report.error1 = error;
                report.comment1 = comment;
            }
            else if (current == 1)
            {
                report.name2 = title;
                report.ok2 = ok.ToString();
                report.error2 = error;
                report.comment2 = comment;
            }
            else if (current == 2)
            {
                report.name3 = title;
                report.ok3 = ok.ToString();
                report.error3 = error;
                report.comment3 = comment;
            }
            else if (current == 3)
            {
                report.name4 = title;
                report.ok4 = ok.ToString();
                report.error4 = error;
                report.comment4 = comment;
            }
            else
            {
                // The literal 4 plays the same role as DUMMY_ESSENTIAL_SYSTEM.
                current -= 4;
                listCurrent[current].name = title;
                listCurrent[current].type = TYPE_SYSTEM.ToString();
                listCurrent[current].ok = ok.ToString();
                listCurrent[current].error = error;
                listCurrent[current].comment = comment;
            }
            return true;
        }

        /// <summary>
        /// Appends an added system row at the end of the list and listCurrent; listCurrent must
        /// exist, which SetDataList and ShowPanelSystem's new-system path provide.
        /// </summary>
        Boolean panelSystem_AddSystem(Object sender, String title, int ok, String error, String comment, String file)
        { 
            fenmevik_report1_list add = new fenmevik_report1_list();
            add.name = title;
            add.number_car = report.number_car;
            add.number_report = report.seq.ToString();
            add.type = TYPE_SYSTEM.ToString();
            add.ok = ok.ToString();
            add.error = error;
            add.comment = comment;
            listCurrent.Add(add);

            list.Add_Sindan(title, ok, error, comment);

            return true;
        }

        /// <summary>
        /// Saves the screen's report and rows in one database call, then notifies subscribers and
        /// confirms.
        /// </summary>
        void btnSave_Click(object sender, EventArgs e)
        {
            //保存する・リストを作る
            //新規か新規じゃないかで・保存関数が違うがな
            fenmevik_report1 current = getTempReportFromScreen();
            // The helpers diff listCurrent against listBackup; for a new report every row is an
            // insert and the delete and update lists are empty.
            List<fenmevik_report1_list> listInsert = getTempInsertList();
            List<fenmevik_report1_list> listDelete = getTempDeleteList();
            List<fenmevik_report1_list> listSave = getTempSaveList();

            kksdb db = new kksdb();
            SqliteReturn ret;
            // NewReport decides between a pure insert and a combined insert, delete and update.
            if (NewReport)
            {
                ret = db.insert_report1_and_list(current, listInsert);
            }
            else
            {
                ret = db.save_report1_and_list(current, listInsert, listDelete, listSave);
            }

            // On failure no in-memory state changes, so the same edits can be saved again.
            if (ret != SqliteReturn.SQLITE_OK)
            {
                using( imessage dialogfail = new imessage("保存","保存が失敗しました",imessage.iIMessageButtons.OK)){
                    dialogfail.ShowDialog();
                }
                return;
            }
            // The report and its rows are now in the database, so a later save updates them.
            if (NewReport)
            {
                // The copy just written becomes the window's report, and listBackup is reset to
                // the saved rows, so the next delete diff starts from them.
                report = current;
                listBackup = new List<fenmevik_report1_list>(listCurrent);
                NewReport = false;
            }
            Boolean result = false;
            if (ShouldReloadSindanList != null)
            {
                // With no subscribers, result stays false but this check is skipped, so the
                // success message still shows; a subscriber returning false suppresses it.
                result = ShouldReloadSindanList.Invoke(sender );
                if (result == false)
                {
                    return;
                }
            }
            using (imessage dialog = new imessage("保存", "保存しました", imessage.iIMessageButtons.OK))
            {
                dialog.ShowDialog();
            }
        }

        /// <summary>
        /// Deletes the stored report after confirmation and closes the window; a new report has
        /// nothing stored, and its delete button is hidden.
        /// </summary>
        void btnDel_Click(object sender, EventArgs e)
        {
            if (NewReport)
            {
                return;
            }

            using (imessage dialog = new imessage("", "", imessage.iIMessageButtons.OKCANCEL))
            {
                DialogResult ret = dialog.ShowDialog();
                if (ret == DialogResult.Cancel)
                {
                    return;
                }
                kksdb db = new kksdb();
                // SQLITE_OK is only a starting value; each path below either overwrites it or
                // returns.
                SqliteReturn result = SqliteReturn.SQLITE_OK;
                try
                {
                    result = db.delete_report1_and_list(report);
                }
                catch( SQLiteException )
                {
                    // The SQLite failure path shows its own message and leaves the window open.
                    result = SqliteReturn.SQLITE_EMPTY;
                    using (imessage dialogfail = new imessage("削除", "失敗しました。", imessage.iIMessageButtons.OK))
                    {
                        dialogfail.ShowDialog();
                        return;
                    }
                }
                catch (Exception)
                {
                    // Any other exception sets an error result and falls through with no message,
                    // so the window stays open.
                    result = SqliteReturn.SQLITE_ERROR;
                }

                if (result == SqliteReturn.SQLITE_OK)
                {
                    if (ShouldReloadSindanList != null)
                    {
                        Boolean r = ShouldReloadSindanList.Invoke(this);
                        if (r == false)
                        {
                            using (imessage dialogfail = new imessage("削除", "削除しましたが、一覧更新を失敗しました。", imessage.iIMessageButtons.OK))
                            {
                                dialogfail.ShowDialog();
                            }
                        }
                    }
                    // The window closes after a successful delete even if the list refresh failed,
                    // since the report is already gone.
                    this.Close();
                }
            }
        }

        void btnDelSub_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// For an existing report, returns every row that already has a seq, edited or not, to be
        /// written back; a new report returns none.
        /// </summary>
        private List<fenmevik_report1_list> getTempSaveList()
        {
            List<fenmevik_report1_list> save_list = null;
            if (NewReport)
            {
                save_list = new List<fenmevik_report1_list>();
            }
            else
            {
                save_list = new List<fenmevik_report1_list>();
                save_list = listCurrent.FindAll((t) => (t.seq != 0));
            }
            return save_list;
        }

        /// <summary>
        /// Rows in listBackup with no row of the same seq in listCurrent are deleted; matching is
        /// by seq because listCurrent holds separate objects built from the loaded rows. Example:
        /// backup seqs {5, 7} and current seqs {5, 0} give a delete list holding seq 7.
        /// </summary>
        private List<fenmevik_report1_list> getTempDeleteList()
        {
            List<fenmevik_report1_list> delete_list = null;
            if (NewReport)
            {
                delete_list = new List<fenmevik_report1_list>();
            }
            else
            {
                delete_list = new List<fenmevik_report1_list>();
                foreach (fenmevik_report1_list org in listBackup)
                {
                    int index = listCurrent.FindIndex((t) => (t.seq == org.seq));
                    if (index == -1)
                    {
                        delete_list.Add(org);
                    }
                }
            }
            return delete_list;
        }

        /// <summary>
        /// New report: all rows; existing report: only rows whose seq is 0. In the example above,
        /// the seq 0 row is inserted and seq 5 goes to the update list.
        /// </summary>
        private List<fenmevik_report1_list> getTempInsertList()
        {
            List<fenmevik_report1_list> insert_list = null;
            if (NewReport)
            {
                insert_list = new List<fenmevik_report1_list>(listCurrent);
            }
            else
            {
                insert_list = new List<fenmevik_report1_list>();
                insert_list = listCurrent.FindAll((t) => (t.seq == 0));
            }
            return insert_list;
        }

        /// <summary>
        /// Starts from a copy of report, so fixed system fields set through panelSystem_SaveSystem
        /// carry over, then takes the request, comment, kilometers and user from the screen.
        /// </summary>
        private fenmevik_report1 getTempReportFromScreen()
        {  
            fenmevik_report1 ret = new fenmevik_report1(this.report);
            ret.yome = boxYome.Text;
            ret.comment = boxComment.Text;
            ret.running = boxKM.Text;
            // A user must be selected: SelectedIndex is used directly as the listUser index, so -1
            // cannot be used here.
            String str = listUser[boxWho.SelectedIndex].seq.ToString();
            ret.num_user = str;
            return ret;
        }

        /// <summary>
        /// true opens the system panel for one of the four fixed rows, seeded from report; false
        /// opens it for an added system row taken from listCurrent.
        /// </summary>
        private void ShowPanelSystem( Boolean bNewSystem )
        {
            int index = list.index_selected;

            //新規項目追加ボタンなら
            if (bNewSystem)
            {
                //インスタンスの準備
                if (listCurrent == null)
                {
                    listCurrent = new List<fenmevik_report1_list>();
                }
                if (listBackup == null)
                {
                    listBackup = new List<fenmevik_report1_list>();
                }
                //システム項目の範囲を超えていたら
                if (index > 3)
                {
                    // Rows past the fixed four return here, so only rows 0 to 3 reach
                    // PrepareNewSystem.
                    return;
                }
                //パネルに用意するのはリストで選択された項目。
                panelSystem.PrepareNewSystem(report,index);
            }
            //項目編線ボタンなら
            else
            {
                // Fixed rows are not edited through this path.
                if (index < DUMMY_ESSENTIAL_SYSTEM)
                {
                    return;
                }
                index -= DUMMY_ESSENTIAL_SYSTEM;
                fenmevik_report1_list data = listCurrent[index];
                panelSystem.PrepareEditSystem( data);
            }
            // bNew is set after each Prepare call; BringToFront then lifts the panel above the
            // list before showing it.
            panelSystem.bNew = bNewSystem;
            //前に持ってくる
            panelSystem.BringToFront();
            panelSystem.Show();
        }

        /// <summary>
        /// Opens the inspection panel empty for a new item, or with the selected added row, passed
        /// by ref as listCurrent[index − 4].
        /// </summary>
        private void ShowPanelTenken( Boolean bNewTenken )
        {
            int index = list.index_selected;
            if (bNewTenken)
            {
                panelTenken.PrepareNewTenken();
            }
            else
            {
                // Editing needs a selection; a new item does not.
                if (index < 0)
                {
                    return;
                }
                index -= DUMMY_ESSENTIAL_SYSTEM;
                fenmevik_report1_list data = listCurrent[index];
                panelTenken.PrepareEditTenken(ref data);
            }
            panelTenken.bNew = bNewTenken;
            panelTenken.BringToFront();
            panelTenken.Show();
        }
        void btnAddTenken_Click(object sender, EventArgs e)
        {
            ShowPanelTenken(true);
        }
        void btnAddSub_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Routes the selection: fixed rows 0 to 3 open the system panel through its new-system
        /// path with the report's values, and added rows open the panel matching their stored type.
        /// Example: row 5 is listCurrent[1]; a type of "2" opens the inspection panel, "1" the
        /// system panel.
        /// </summary>
        void btnEditSub_Click(object sender, EventArgs e)
        {
            int index = list.index_selected;
            if (index < 0)
            {
                return;
            }
            if (index < DUMMY_ESSENTIAL_SYSTEM)
            {
                ShowPanelSystem(true);
                return;
            }
            index -= DUMMY_ESSENTIAL_SYSTEM;
            fenmevik_report1_list data = listCurrent[index];
            // type must be a numeric string, as the add and save handlers write it.
            int type = int.Parse(data.type);
            if (type > 1)
            {
                ShowPanelTenken(false);
            }
            else
            {
                ShowPanelSystem(false);
            }
        }
        void btnPrint_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters: the report must exist before reload_list parses its ok1 to ok4, and
        /// FindUser needs listUser from SetUser.
        /// </summary>
        void window_sindan_Shown(object sender, EventArgs e)
        {
            if (NewReport)
            {
                //新しい診断報告書を作る
                PrepareNewReport();
            }
            else
            {
                //報告書が存在するので表示
                PrepareShowReport();
            }
            //担当者設定
            FindUser();
            //リストを作成
            reload_list();
        }

        /// <summary>
        /// Replaces both the combo box items and listUser with the given users in the same order,
        /// so a combo index and a listUser index name the same user. The list itself is copied, so
        /// later changes to the caller's list do not reach it.
        /// </summary>
        public void SetUser( List<fenmevik_user> list )
        {
            boxWho.Items.Clear();
            listUser = new List<fenmevik_user>(list);
            foreach (fenmevik_user user in listUser)
            {
                boxWho.Items.Add(user.user);
            }
        }

        /// <summary>
        /// Selects the position of the user whose seq equals current_number_user. An empty list,
        /// or no user with that seq, gives -1, which means no selection.
        /// </summary>
        public void FindUser()
        {
            // listUser must already be set by SetUser, since its Count is read here.
            int seq = current_number_user;
            int index = 0;
            if ( listUser.Count == 0 )
           {
                index = -1;
           }
           
           // Example: seqs {3, 8, 9} with current_number_user 8 stop at index 1; a seq of 5 runs
           // the loop out to index 3, which the check below turns into -1.
           foreach( fenmevik_user user in listUser )
            {
                if (user.seq == seq )
                {
                    break;;
                }
                index++;
            }
           if (index >= listUser.Count)
           {
                index = -1;
           }
           boxWho.SelectedIndex = index;
        }


        //新規診断報告書を作る
        private void PrepareNewReport()
        {
            //reportの初期化
            this.report = new fenmevik_report1();
            // Fixed rows start with the four default system names, the first symbol's state and
            // sentence, and no error text.
            this.report.name1 = SindanSystem[0];
            this.report.name2 = SindanSystem[1];
            this.report.name3 = SindanSystem[2];
            this.report.name4 = SindanSystem[3];
            this.report.ok = TYPE_SYSTEM_DEFAULT.ToString();
            // The report's overall ok is 0, and its comment starts as the first symbol's short
            // label.
            this.report.comment = Sindan_Kigou[0,1];
            this.report.error1 = "";
            this.report.error2 = "";
            this.report.error3 = "";
            this.report.error4 = "";
            //システム各項目の初期値。
            this.report.ok1 = TYPE_SYSTEM_DEFAULT.ToString();
            this.report.ok2 = TYPE_SYSTEM_DEFAULT.ToString();
            this.report.ok3 = TYPE_SYSTEM_DEFAULT.ToString();
            this.report.ok4 = TYPE_SYSTEM_DEFAULT.ToString();
            this.report.comment1 = Sindan_Kigou[0,2];
            this.report.comment2 = Sindan_Kigou[0, 2];
            this.report.comment3 = Sindan_Kigou[0, 2];
            this.report.comment4 = Sindan_Kigou[0, 2]; 
            // File counts for the four systems start at "0".
            this.report.file1_num = "0";
            this.report.file2_num = "0";
            this.report.file3_num = "0";
            this.report.file4_num = "0";
            // The car number comes from the header label, so Number must be set before Shown.
            this.report.number_car = boxNumber.Text;
            // A new report starts with no added rows; an empty listBackup means the first save
            // deletes nothing.
            this.listData = new List<fenmevik_report1_list>();
            this.listBackup = new List<fenmevik_report1_list>();
            // A report not yet stored cannot be deleted.
            this.btnDel.Hide();
        }
        //診断報告書を表示する
        private void PrepareShowReport()
        {
            // report must already be set by the caller; the date appears in the current culture's
            // long date format.
            boxYome.Text = this.report.yome;
            boxComment.Text = this.report.comment;
            boxDate.Text = this.report.date_creation.ToLongDateString();
            boxNumber.Text = this.report.number_car;

            kksdb db = new kksdb();
            // Rows are read by car number and report seq, the same pair the add handlers write on
            // new rows.
            listData = db.read_report1_list_for_current_report(report.number_car, report.seq.ToString());
            // Snapshot for getTempDeleteList; it holds the same row objects as listData.
            listBackup = new List<fenmevik_report1_list>(listData);
            this.btnDel.Show();
        }

        /// <summary>
        /// Rebuilds the display from listData, so any unsaved changes in listCurrent are dropped.
        /// </summary>
        private void reload_list()
        {
            list.Clear();
            SetDataList(listData);
        }

        /// <summary>
        /// listCurrent is recreated empty, then the four fixed rows are added from the report under
        /// the default names rather than name1 to name4, and the stored rows follow. This keeps row
        /// i ≥ 4 tied to listCurrent[i − 4].
        /// </summary>
        private void SetDataList(List<fenmevik_report1_list> datas)
        {
            listCurrent = new List<fenmevik_report1_list>();
            // ok1 to ok4 must be numeric strings, as PrepareNewReport and panelSystem_SaveSystem
            // write them.
            list.Add_Sindan(SindanSystem[0],int.Parse(report.ok1),report.error1,report.comment1);
            list.Add_Sindan(SindanSystem[1],int.Parse(report.ok2),report.error2,report.comment2);
            list.Add_Sindan(SindanSystem[2],int.Parse(report.ok3),report.error3,report.comment3);
            list.Add_Sindan(SindanSystem[3],int.Parse(report.ok4),report.error4,report.comment4);
            AddDataLists(datas);
        }

        //点検項目を追加する
        private void AddDataLists(List<fenmevik_report1_list> list )
        {
            // Each row goes through AddDataList, which appends a new instance to listCurrent and a
            // display row in the same order.
            foreach (fenmevik_report1_list data in list)
            {
                AddDataList(data);
            }
        }
        //一個ずつ追加。
        //システム項目追加と排他的。
        private void AddDataList(fenmevik_report1_list data)
        {
            //リストを追加する。
            //これ二系統利用します。
            //データリストとしてsqlに保存する時使う
            //リスト表示
            listCurrent.Add(new fenmevik_report1_list(data));
            //表示する方のリストに追加する。
            list.Add_Sindan(data.name, int.Parse(data.ok), data.error, data.comment);
        }
        /// <summary>
        /// Designer-style setup: a 1024 × 768 client area, always on top, with autoscaling based on
        /// 144 DPI.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // window_sindan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Name = "window_sindan";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
    }
}
