/*
 * Builds the diagnostic report window. The constructor places each control at design-size
 * coordinates, which Put and AddTitled convert with the DPI helpers, and it runs top to bottom:
 * customer row, car info/comment tabs, report tabs, then the button strip. It then hooks the list,
 * tab, slider and button events to their handlers and moves the form's direct children down by the
 * title bar's height. The system-entry panel is created and added after that shift, so it keeps
 * its own position over the rest. The fields hold the texts, layout constants and report state
 * that the handlers read and change: loaded record data, the current photo page and the per-system
 * verdicts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using fenmevik.Common;
using fenmevik.Properties;

namespace fenmevik
{
	/// <summary>
	/// 診断レポート画面: コンストラクタ、レイアウト、イベントの接続と、他のパートが使うフィールド。
	/// </summary>
	internal partial class window_report_0_1_02 : iwindow
	{
		private string STRING_TEXT_TITLE = "診断レポート";

		// 読込ボタンの表示
		string TEXT_FILE_READ = "ファイル読込";
		string TEXT_ADD_FILE = "追加読込";
		string TEXT_FILE_CHANGE = "データ変更";

		// メッセージ
		string TXT_DLG_TITLE_LOAD_RECORD = "記録ファイル読込み";
		string TXT_DLG_ERROR_TEMP = "記録ファイルの一時コピーに失敗しました。";
		string TXT_ERROR_G2R_DESC = "記録ファイルにデータ項目がありません。";
		string TXT_ERROR_G2R_TITLE = "記録ファイル読込み";
		string TXT_DLG_DEL_DESC = "ＯＫボタンを押すと、レポートが削除されます。";

		private static int HEIGHT_CALENDAR_CTRL = 40;
		/// <summary>
		/// Design-size button box; AddButton passes it through Program.GetDpiSize, so the real
		/// pixel size depends on the screen scaling.
		/// </summary>
		private Size SIZE_BUTTON = new Size(136, 45);
		private Color COLOR_BORDER = Color.LightGray;
		/// <summary>
		/// Point sizes are multiplied by Program.SCALING_FACTOR, so a factor of 1.5 turns the 12 pt
		/// button font into 18 pt and the 11 pt text font into 16.5 pt.
		/// </summary>
		private Font FONT_BUTTON = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
		private Font FONT_TEXT = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);

		// 最後に診断した車両の情報 (診断機ソフトが書く)
		string lastVehicleInfoFilePath = Data.MapPath(@"C:\Gscan\Setting\temp\vehicledata.gtf");
		string strLoadedImageReport = "";

		public bool bBlankReportCreated;  // 空白のレポートからレポート行を作成済み
		/// <summary>
		/// Starts at -1, which matches no row, so nothing counts as being edited until a row is
		/// chosen.
		/// </summary>
		int current_edit_index = -1;  // panel_system で編集中の行
		/// <summary>
		/// Page numbers are 1-based while the image[], commentbox[] and button arrays are 0-based,
		/// so page nowimg shows the controls at index nowimg - 1.
		/// </summary>
		int nowimg = 1;  // 表示中の写真ページ (1..MAXIMG)
		fenmevik_print_report m_report;

		// 記録データ (G2R/GTR)。[0] のみ使用
		GFile[] g2r = new GFile[2];
		int[] currentIdx = new int[2];  // 選択中のフレーム
		bool[] isG2RLoaded = new bool[2];
		bool[] isG2RTemp = new bool[2];
		string[] pathG2R = new string[2];
		bool[] isIMGLoaded = new bool[1];
		List<int> listSelectedIndex = new List<int>();  // listSelected の各行の G2RItem.index

		// 系統の状態: -1 未入力, 0 OK, 1 CHECK, 2 NG
		int P_Status = -1, C_Status = -1, B_Status = -1, Other_Status = -1;
		// 系統ごと (1 パワートレイン, 2 シャーシ, 3 ボディ, 4 その他) の判定と DTC 読込
		RadioButton rbOk1, rbOk2, rbOk3, rbOk4;
		RadioButton rbFail1, rbFail2, rbFail3, rbFail4;
		Button btnAdd1, btnAdd2, btnAdd3, btnAdd4;

		public window_report_0_1_02(ipanel_title homeTitle, fenmevik_car car)
			: base(homeTitle, true, true, false, true)
		{
			InitializeComponent();
			// Sizes are multiplied by FORPC_SIZE and cast to int, which drops any fraction of a
			// pixel before Program.GetWindowSize gets them.
			if (Program.forpc)
			{
				this.Size = Program.GetWindowSize(new Size((int)(iwindow.SIZE_WINDOW_DEFAULT_WIDTH * iwindow.FORPC_SIZE),
															(int)(iwindow.SIZE_WINDOW_DEFAULT_HEIGHT * iwindow.FORPC_SIZE)));
			}
			this.Icon = Resources.icon;
			this.Title = STRING_TEXT_TITLE;
			this.TitleColor = COLOR_TITLEBAR;
			this.TitleBorderWidth = 0;
			this.BoudaryWidth = 0;
			this.BackColor = COLOR_BACKGROUND;
			// With Manual the form opens at its Location property rather than at a position
			// Windows picks.
			this.StartPosition = FormStartPosition.Manual;

			mCarInfo = car;
			// 系統の集計は static なので、画面ごとに 0 から数える
			P_PassItemTotal = P_CheckItemTotal = P_NGItemTotal = 0;
			C_PassItemTotal = C_CheckItemTotal = C_NGItemTotal = 0;
			B_PassItemTotal = B_CheckItemTotal = B_NGItemTotal = 0;
			U_PassItemTotal = U_CheckItemTotal = U_NGItemTotal = 0;
			Other_PassItemTotal = Other_CheckItemTotal = Other_NGItemTotal = 0;

			// All three report tabs start with the same read-button text and image.
			strDiagReportFileReadBtnName = strEngineReportFileReadBtnName = strNewReportFileReadBtnName = TEXT_FILE_READ;
			imgDiagReportFileReadBtnImage = imgEngineReportFileReadBtnImage = imgNewReportFileReadBtnImage = Resources.file_read;

			//================顧客名・作業者・診断日================
			labelCustomerNameTitle = Put(this, NewLabel(strCustomerNameTitle), 10, 5, 90, 30);
			textBoxCustomerName = Put(this, new TextBoxUserControl(), 100, 5, 250, 30);
			textBoxCustomerName.itextbox.Font = FONT_TEXT;
			labelUserNameTitle = Put(this, NewLabel(strUserNameTitle), 10, 5, 90, 30);
			cbBoxUserName = Put(this, new DiagReportComboBox1(), 100, 5, 250, 30);
			cbBoxUserName.comboBox.Font = FONT_TEXT;
			cbBoxUserName.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			labelCreatedDateTitle = Put(this, NewLabel(strCreatedDateTitle), 370, 5, 90, 30);
			textBoxCreatedDate = Put(this, new TextBoxUserControl(), 460, 5, 150, 30);
			textBoxCreatedDate.itextbox.Font = FONT_TEXT;
			// The parts are joined without zero padding, so month 3 and day 5 come out as "/3/5",
			// not "/03/05".
			textBoxCreatedDate.itextbox.Text = DateTime.Now.Year + "/" + DateTime.Now.Month + "/" + DateTime.Now.Day;

			//================車両情報 / コメント タブ================
			itabmenu menuCarInfo = new itabmenu(Program.GetDpiSize(new Size(150, 30)));
			menuCarInfo.AddMenuButtonImage(Resources._1_1_1, Resources._1_1_2);
			menuCarInfo.AddMenuButtonImage(Resources._1_2_1, Resources._1_2_2);
			tab_carinfo_comment = Put(this, new itab(menuCarInfo), 10, 40, 1004, 215);
			ipanel paneCar = tab_carinfo_comment.ContentPanel[0];
			ipanel paneComment = tab_carinfo_comment.ContentPanel[1];

			// 車両情報の表は固定幅 (列 400/400/615, 行 100) で作られているので、欄の中で等分する
			carInfoTable = Put(paneCar, new CarInfoTable(), 5, 5, 690, 175);
			// Three 33 % columns and rows share the 690 x 175 design area roughly equally, about
			// 228 x 58 each before DPI scaling, whatever fixed widths the table had.
			foreach (ColumnStyle style in carInfoTable.tableLayoutPanelCarInfo.ColumnStyles)
			{
				style.SizeType = SizeType.Percent;
				style.Width = 33;
			}
			foreach (RowStyle style in carInfoTable.tableLayoutPanelCarInfo.RowStyles)
			{
				style.SizeType = SizeType.Percent;
				style.Height = 33;
			}
			// Docking each cell to Fill lets the cells grow and shrink with the percentage rows
			// and columns set above.
			foreach (Control cell in carInfoTable.tableLayoutPanelCarInfo.Controls)
			{
				cell.Dock = DockStyle.Fill;
			}
			ipanel_flow flowCar = Put(paneCar, new ipanel_flow(), 700, 0, 300, 185);
			flowCar.BorderWidth = 0;
			carMaker = new icombobox2();
			carMaker.Font = FONT_TEXT;
			foreach (string makerName in Data.MakerList())
			{
				carMaker.Items.Add(makerName);
			}
			AddTitled(flowCar, "メーカー名", carMaker, 0, 0, 280, HEIGHT_KOUMOKU_CTRL);
			// The returned layout is cast to ilayout_title_top and its ctrlIn to idatepicker; if
			// either is another type the cast throws InvalidCastException.
			firstRegDatePicker = (idatepicker)((ilayout_title_top)AddDateboxCustom_YYMMDD(flowCar, "初度登録年月", Program.GetDpiWidth(135), COLOR_BORDER)).ctrlIn;
			expirationDatePicker = (idatepicker)((ilayout_title_top)AddDateboxCustom_YYMMDD(flowCar, "車検満了日", Program.GetDpiWidth(135), COLOR_BORDER)).ctrlIn;

			labelCustomerName = Put(paneComment, NewLabel(""), 5, 5, 190, 25);
			labelCarNumber = Put(paneComment, NewLabel(""), 205, 5, 190, 25);
			labelCarName = Put(paneComment, NewLabel(""), 405, 5, 190, 25);
			labelCarType = Put(paneComment, NewLabel(""), 605, 5, 190, 25);
			labelEngineType = Put(paneComment, NewLabel(""), 805, 5, 190, 25);
			boxYome = NewTextBox();
			AddTitled(paneComment, "ご用命", boxYome, 5, 35, 300, 80);
			boxComment = NewTextBox();
			AddTitled(paneComment, "コメント", boxComment, 310, 35, 300, 80);
			boxDate = NewLabel("");
			AddTitled(paneComment, "日付", boxDate, 615, 35, 120, HEIGHT_KOUMOKU_CTRL);
			boxWho = new icombobox();
			boxWho.Font = FONT_TEXT;
			boxWho.DropDownStyle = ComboBoxStyle.DropDownList;
			AddTitled(paneComment, "担当", boxWho, 740, 35, 120, HEIGHT_KOUMOKU_CTRL);
			boxKM = NewTextBox();
			AddTitled(paneComment, "走行距離", boxKM, 865, 35, 130, HEIGHT_KOUMOKU_CTRL);

			//================診断 / エンジン / 作業 タブ================
			itabmenu menuReport = new itabmenu(Program.GetDpiSize(new Size(200, 35)));
			menuReport.AddMenuButtonImage(Resources._2_1_1, Resources._2_1_2);
			menuReport.AddMenuButtonImage(Resources._2_2_1, Resources._2_2_2);
			menuReport.AddMenuButtonImage(Resources._2_3_1, Resources._2_3_2);
			// Sits at y 260, 5 units below the car info tab, which ends at 40 + 215 = 255; the
			// button strip at 595 likewise starts 5 below this tab's end at 260 + 330 = 590.
			tab = Put(this, new itab(menuReport), 10, 260, 1004, 330);
			ipanel paneSindan = tab.ContentPanel[0];
			ipanel paneEngine = tab.ContentPanel[1];
			ipanel paneWork = tab.ContentPanel[2];

			// 診断レポート: DTC の一覧と系統ごとの判定
			listSindan = Put(paneSindan, new ipanel_list_sindan(), 5, 5, 994, 160);
			// Each call returns the system-name label and hands back its status label, radio pair
			// and DTC button through out parameters; rows sit at y 170 + row * 32, so row 3 starts
			// at 266.
			labelP_Group = AddSystemRow(paneSindan, 0, strP_GroupText, out labelP_GroupStatus, out rbOk1, out rbFail1, out btnAdd1, btnAdd1_Click);
			labelC_Group = AddSystemRow(paneSindan, 1, strC_GroupText, out labelC_GroupStatus, out rbOk2, out rbFail2, out btnAdd2, btnAdd2_Click);
			labelB_Group = AddSystemRow(paneSindan, 2, strB_GroupText, out labelB_GroupStatus, out rbOk3, out rbFail3, out btnAdd3, btnAdd3_Click);
			labelOther_Group = AddSystemRow(paneSindan, 3, strOther_GroupText, out labelOther_GroupStatus, out rbOk4, out rbFail4, out btnAdd4, btnAdd4_Click);

			// エンジン1号機レポート: 記録データの項目と選んだ値
			listEngine = Put(paneEngine, new ipanel_datalist_engine(), 5, 5, 497, 170);
			listSelected = Put(paneEngine, new ipanel_datalist_engine(), 505, 5, 497, 170);
			slider = Put(paneEngine, new ipanel_slider2(0), 5, 180, 490, 40);
			cbBoxSampleIndex = Put(paneEngine, new DiagReportComboBox1(), 505, 180, 200, 35);
			cbBoxSampleIndex.comboBox.Font = FONT_TEXT;
			cbBoxSampleIndex.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			boxText = NewTextBox();
			AddTitled(paneEngine, "備考", boxText, 5, 225, 990, 45);

			// 作業レポート: 写真とコメント (1 ページに 1 枚)
			for (int i = 0; i < MAXIMG; i++)
			{
				image[i] = Put(paneWork, new PictureBox(), 5, 5, 480, 250);
				image[i].SizeMode = PictureBoxSizeMode.Zoom;
				image[i].BorderStyle = BorderStyle.FixedSingle;
				commentbox[i] = Put(paneWork, new TextBox(), 495, 5, 500, 210);
				commentbox[i].Multiline = true;
				commentbox[i].Font = FONT_TEXT;
				btnDelimg[i] = Put(paneWork, NewButton("画像削除", btndelimg_Click), 5, 260, 120, 30);
				btnRevimg[i] = Put(paneWork, NewButton("元に戻す", btnrevimg_Click), 130, 260, 120, 30);
				btnDelcom[i] = Put(paneWork, NewButton("コメント削除", btndelcom_Click), 495, 220, 140, 30);
				btnRevcom[i] = Put(paneWork, NewButton("元に戻す", btnrevcom_Click), 640, 220, 120, 30);
				// The revert buttons start disabled for each page.
				btnRevimg[i].Enabled = btnRevcom[i].Enabled = false;
				foreach (Control c in new Control[] { image[i], commentbox[i], btnDelimg[i], btnRevimg[i], btnDelcom[i], btnRevcom[i] })
				{
					// With nowimg at 1, only the index-0 controls start visible.
					c.Visible = i == nowimg - 1;
				}
				image[i].Click += Image_Click;
				commentbox[i].Enter += commentbox_Enter;
				commentbox[i].Leave += commentbox_Leave;
			}
			btnLeft = Put(paneWork, NewButton("◀", btnLeft_Click), 720, 260, 60, 30);
			// Page 1 is the first page, so the back button starts disabled.
			btnLeft.Enabled = false;
			countimg = Put(paneWork, NewLabel("ページ " + nowimg + " / " + MAXIMG), 785, 260, 130, 30);
			countimg.TextAlign = ContentAlignment.MiddleCenter;
			btnRight = Put(paneWork, NewButton("▶", btnRight_Click), 920, 260, 60, 30);

			//================ボタン================
			flowPanelButtons = Put(this, new FlowLayoutPanel(), 10, 595, 1004, 110);
			// The ibutton size given here is replaced by AddButton with the same DPI-scaled
			// SIZE_BUTTON.
			btnFileRead = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), TEXT_FILE_READ, BtnFileRead_Click);
			btnAdd = AddButton(new Button(), "記録データ追加", btnAdd_Click);
			btnAddtwo = AddButton(new Button(), "追加", btnAddtwo_Click);
			btnChange = AddButton(new Button(), "記録データ変更", btnChange_Click);
			btnEditSys = AddButton(new Button(), "編集", btnEditSys_Click);
			btnLaunchGscanTab = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), "診断機ソフト起動", btnLaunchGscanTab_Click);
			btnViewPlayCap = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), "ViewPlayCap", btnViewPlayCap_Click);
			btnCarSearch = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), "車検証検索", BtnCarSearch_Click);
			btnCarReg = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), "車両情報登録", BtnCarReg_Click);
			btnSave = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), "保存", btnSave_Click);
			btnFinish = AddButton(new Button(), "作業完了", btnFinish_Click);
			btnPrint = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), "出力", btnPrint_Click);
			btnDelSys = AddButton(new Button(), "レポート削除", btnDel_Click);
			btnNone = AddButton(new ibutton(Program.GetDpiSize(SIZE_BUTTON), Color.LightGray), "設定", btnNone_Click);

			// 車検証検索・車両情報登録パネル (開くときに SindanContext が載せる)
			panelSearchCar = new panel_search_car();
			panelSearchCar.ClickClose += PanelSearchCar_ClickClose;
			panelAddCar = new panel_add_car();
			panelAddCar.ClickClose += PanelAddCar_ClickClose;

			// 印刷 (image[] と commentbox[] を使う)
			m_report = new fenmevik_print_report();

			//================イベント================
			cbBoxUserName.comboBox.DropDown += CbBoxUserName_DropDown;
			cbBoxUserName.comboBox.DropDownClosed += CbBoxUserName_DropDownClosed;
			cbBoxUserName.comboBox.SelectedIndexChanged += CbBoxUserName_SelectedIndexChanged;
			boxYome.TextChanged += box_TextChanged;
			boxComment.TextChanged += box_TextChanged;
			boxText.TextChanged += box_TextChanged;
			tab_carinfo_comment.TabChanged += CarInfo_Comment_Tab_TabChanged;
			tab.TabChanged += tab_TabChanged;
			listSindan.ListDoubleClick += listSindan_ListDoubleClick;
			listSindan.ListInnerButtonDelete += ListSindan_ListInnerButtonDelete;
			// These are set with = rather than +=, so each replaces any callback already stored in
			// listSindan instead of adding to it.
			listSindan.ItemSystemNameChanged = ItemSystemNameChanged;
			listSindan.ItemStatusChanged = SystemItemStatusChanged;
			listEngine.ListChecked += list_ListChecked;
			listEngine.ListCheckedALL += listEngine_ListCheckedALL;
			listEngine.ListUnCheckedALL += listEngine_ListUnCheckedALL;
			listEngine.RequireList += list_RequireList;
			listSelected.ListChecked += listSelected_ListChecked;
			listSelected.ListCheckedALL += listSelected_ListCheckedALL;
			listSelected.ListUnCheckedALL += listSelected_ListUnCheckedALL;
			slider.SliderValueChanged += slider_SliderValueChanged;
			cbBoxSampleIndex.comboBox.SelectedIndexChanged += CbBoxSampleIndex_SelectedIndexChanged;
			this.Load += Window_report_0_1_02_Load;
			this.Shown += window_report_Shown;
			this.FormClosing += window_report_FormClosing;

			// タイトルバーの下に並べる
			foreach (Control c in this.Controls)
			{
				if (c != this.viewTitle)
				{
					// Locations are already in screen pixels after DPI conversion, so the title
					// bar's actual Height is added without scaling.
					c.Location = new Point(c.Location.X, c.Location.Y + this.viewTitle.Height);
				}
			}

			// システム情報入力パネル (画面全体に重ねる)
			panelSystem = new panel_system(this);
			panelSystem.Hide();
			panelSystem.AddSystem += panelSystem_AddSystem;
			panelSystem.SaveSystem += panelSystem_SaveSystem;
			panelSystem.DeleteSystem += panelSystem_DeleteSystem;
			this.Controls.Add(panelSystem);

			// 最初のタブを表示してボタンとラベルを合わせる
			tab_carinfo_comment.SelectTab(0);
			tab.SelectTab(0);
			// 開いたときに入力欄へフォーカスを置かない (タブレットではキーボードが出る)
			this.ActiveControl = btnFileRead;
		}

		/// <summary>
		/// 位置と大きさ (DPI 換算前) を決めて parent に置く。
		/// </summary>
		private T Put<T>(Control parent, T c, int x, int y, int w, int h) where T : Control
		{
			// Coordinates and sizes come in design units and are scaled here; the control is
			// returned as its own type T so callers can keep a typed reference in one line.
			c.Location = Program.GetDpiPoint(new Point(x, y));
			c.Size = Program.GetDpiSize(new Size(w, h));
			parent.Controls.Add(c);
			return c;
		}

		private Label NewLabel(string text)
		{
			Label label = new Label();
			label.Text = text;
			label.Font = FONT_TEXT;
			label.TextAlign = ContentAlignment.MiddleLeft;
			return label;
		}

		private itextbox NewTextBox()
		{
			itextbox box = new itextbox();
			box.Font = FONT_TEXT;
			// The box has no border of its own; AddTitled wraps it in a layout whose border colour
			// is set.
			box.BorderStyle = BorderStyle.None;
			box.Multiline = true;
			return box;
		}

		private Button NewButton(string text, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.Font = FONT_TEXT;
			// Buttons are kept out of the Tab key order.
			button.TabStop = false;
			button.Click += click;
			return button;
		}

		/// <summary>
		/// 画面下のボタン列に加える。表示はタブで切り替わる (checkTabState)。
		/// </summary>
		private T AddButton<T>(T button, string text, EventHandler click) where T : Button
		{
			button.Text = text;
			button.Font = FONT_BUTTON;
			button.Size = Program.GetDpiSize(SIZE_BUTTON);
			button.TabStop = false;
			button.Click += click;
			flowPanelButtons.Controls.Add(button);
			return button;
		}

		/// <summary>
		/// 見出し付きの入力欄 (window_sindan と同じ作り)。
		/// </summary>
		private void AddTitled(Control parent, string title, Control ctrl, int x, int y, int w, int h)
		{
			// The title strip is w wide and HEIGHT_KOUMOKU_TITLE high, with the control below it
			// at w x h; the layout is not returned, so callers keep their own reference to ctrl.
			ilayout_title_top layout = new ilayout_title_top(title, Program.GetDpiSize(new Size(w, HEIGHT_KOUMOKU_TITLE)), ctrl, Program.GetDpiSize(new Size(w, h)));
			layout.Location = Program.GetDpiPoint(new Point(x, y));
			layout.BorderColor = COLOR_BORDER;
			layout.TitleColor = COLOR_BORDER;
			layout.TabStop = false;
			parent.Controls.Add(layout);
		}

		/// <summary>
		/// 系統 1 行: 系統名、状態、OK/要点検 (行ごとに別のグループ)、DTC 読込。
		/// </summary>
		private Label AddSystemRow(Control parent, int row, string text, out Label status, out RadioButton ok, out RadioButton fail, out Button add, EventHandler click)
		{
			// Each row gets its own Panel because WinForms unchecks only radio buttons that share
			// a parent, which keeps each system's OK and 要点検 pair independent of the other rows.
			Panel panel = Put(parent, new Panel(), 5, 170 + row * 32, 994, 30);
			panel.Font = FONT_TEXT;
			Label group = Put(panel, NewLabel(text), 0, 0, 200, 30);
			status = Put(panel, NewLabel(""), 200, 0, 100, 30);
			ok = Put(panel, new RadioButton(), 310, 0, 90, 30);
			ok.Text = "OK";
			fail = Put(panel, new RadioButton(), 400, 0, 110, 30);
			fail.Text = "要点検";
			// The DTC button takes the row's own click handler, so each system loads its own DTCs.
			add = Put(panel, NewButton("DTC読込", click), 520, 0, 120, 30);
			return group;
		}
	}
}
