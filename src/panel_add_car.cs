/*
 * Builds a panel for registering a new vehicle together with its customer. The constructor lays
 * out two bordered boxes of titled input controls, records each titled wrapper in a list keyed by
 * its title, and then pulls typed field references out of that list. Vehicle fields can be filled
 * from a QR scan in two ways: an external reader process signals a named event, or a built-in
 * camera dialog writes the same key=value text file, and either way GetLastQrCapturedInfo parses
 * that file into the controls. Saving validates the plate, rejects a plate already stored in its
 * widened full-width form, inserts the record, reloads it, hands it on to be opened and hides the
 * form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using fenmevik.Properties;
using System.Text;
using System.Collections.Generic;

using System.Text.RegularExpressions;
using System.Diagnostics;
using System.IO;
using System.Threading;

using Microsoft.VisualBasic;

using fenmevik.Common;

namespace fenmevik
{
	internal class panel_add_car : ipanel_window
	{
		/// <summary>
		/// A plate is accepted if it consists only of the listed half-width and full-width letters,
		/// digits, kanji, hiragana, dashes and the full-width and half-width spaces.
		/// </summary>
		private static Regex RegNumber = new Regex(@"^[a-zA-ZＡ-Ｚａ-ｚ0-9０-９亜-煕一-龠朗-鶴ぁ-ん-ー‐―－—-₋　 ]+$");

		ibutton btnSave;
		ibutton btnFromCamera;
		ibutton btnLastQrCapturedInfo;
		private static Color COLOR_MAIN_PANE = System.Drawing.Color.White;

		private int HEIGHT_PICTURE = 120;

		private BorderStyle BORDERSTYLE_TEXTBOX = BorderStyle.None;

		HorizontalAlignment ALIGN_TEXTBOX = HorizontalAlignment.Center;

		/// <summary>
		/// Point sizes are multiplied by Program.SCALING_FACTOR, so text grows with the display
		/// scaling, as the layout sizes do through the GetDpi helpers.
		/// </summary>
		private System.Drawing.Font FONT_TEXTBOX = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);

		private Color COLOR_BORDER = Color.LightGray;

		public fenmevik_user current;

		itextbox boxCompany;
		itextbox boxName;
		itextbox boxTel;
		itextbox boxFax;

		private ipanel_flow flow;

		private itextbox number;
		private idatepicker syonendo;
		private itextbox shatai;
		private icombobox2 maker;
		private itextbox shamei;
		private itextbox katasiki;
		private itextbox engine;
		private itextbox sitei;
		private itextbox ruibetu;
		private idatepicker yukoukigen;
		private itextbox kname;
		private itextbox kkana;
		private itextbox kdenwa;
		private itextbox kfax;
		private itextbox kemail;
		private itextbox kubing;
		private itextbox kjusyo;
		private itextbox kbiko;

		private List<ilayout_title_top> listControl;

		private ipanel_flow paneCar;
		private ipanel_flow paneOther;

		private static int HEIGHT_INFO = 40;

		/// <summary>
		/// Shift_JIS stores half-width characters in one byte and full-width characters in two,
		/// which is what isZenkaku and isHankaku count on.
		/// </summary>
		private static Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");

		private string strLoadedImage = "";

		private Point POS_COMPANY = new Point(50, HEIGHT_INFO);
		private Point POS_NAME = new Point(360, HEIGHT_INFO);
		private Point POS_TEL = new Point(570, HEIGHT_INFO);
		private Point POS_FAX = new Point(720, HEIGHT_INFO);

		private int WIDTH_COMPANY = 300;
		private int WIDTH_NAME = 200;
		private int WIDTH_TEL = 140;
		private int WIDTH_FAX = 140;

		private string TITLE_COMPANY = "会社名";
		private string TITLE_NAME = "代表名";
		private string TITLE_TEL = "TEL";
		private string TITLE_FAX = "FAX";

		private Size SIZE_THUMBNAIL = new Size(128, 96);
		private Color COLOR_THUMBNAIL_BACK = Color.LightGray;

		private Size SIZE_BUTTON_CAMERA = new Size(131, 40);
		private Point POS_BUTTON_CAMERA = new Point(515, 220);
		private string TEXT_BUTTON_CAMERA = "QRコードの読取";

		private Size SIZE_BUTTON_LAST_QR_CAPTURED_INFO = new Size(156, 40);
		private Point POS_BUTTON_LAST_QR_CAPTURED_INFO = new Point(652, 220);
		private string TEXT_BUTTON_LAST_QR_CAPTURED_INFO = "前回のQRコード取得";

		private Size SIZE_BUTTON_SAVE = new Size(131, 40);
		private Point POS_BUTTON_SAVE = new Point(814, 220);
		private string TEXT_SAVE = "保存";

		private Color COLOR_BASIC_BLUE = Color.FromArgb(0, 89, 139);

		private int WITH_LOGO = 200;

		private Font FONT_SAVE = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

		private string STRING_K_C_NUMBER = "車両番号";
		private string STRING_K_C_SYONENDO = "初年度登録月";
		private string STRING_K_C_SHATAI = "車台番号";
		private string STRING_K_C_MAKER = "メーカー名";
		private string STRING_K_C_SHAMEI = "車名";
		private string STRING_K_C_KATASIKI = "型式";
		private string STRING_K_C_ENGINE = "原動機型式";
		private string STRING_K_C_SITEI = "型式指定番号";
		private string STRING_K_C_RUIBETU = "類別区分番号";
		private string STRING_K_C_YUKOUKIGEN = "車検満了日";
		private string STRING_K_KK_NAME = "顧客名";
		private string STRING_K_KK_KANA = "顧客名（カナ）";
		private string STRING_K_KK_DENWA = "電話番号";
		private string STRING_K_KK_FAX = "FAX";
		private string STRING_K_KK_EMAIL = "eメール";
		private string STRING_K_KK_UBING = "郵便番号";
		private string STRING_K_KK_JUSYO = "住所";
		private string STRING_K_KK_BIKO = "備考(最大50字)";

		private int HEIGHT_KOUMOKU_TITLE = 25;
		private int HEIGHT_KOUMOKU_CTRL = 33;
		private int HEIGHT_CALENDAR_CTRL = 40;

		private int WIDTH_PANE_NUMER_CAR = 227;
		private int WIDTH_PANE_SHATAI = 227;
		private int WIDTH_PANE_MAKER = 170;
		private int WIDTH_PANE_CARNAME = 284;
		private int WIDTH_PANE_SYONENDO = 148;
		private int WIDTH_PANE_KATASIKI = 155;
		private int WIDTH_PANE_ENGINE = 155;
		private int WIDTH_PANE_SITEI = 145;
		private int WIDTH_PANE_RUIBETU = 145;
		private int WIDTH_PANE_YUKO = 158;
		private int WIDTH_PANE_NAME = 240;
		private int WIDTH_PANE_KANA = 240;
		private int WIDTH_PANE_EMAIL = 240;
		private int WIDTH_PANE_DENWA = 145;
		private int WIDTH_PANE_FAX = 145;
		private int WIDTH_PANE_UBING = 145;
		private int WIDTH_PANE_JUSYO = 390;

		private Color COLOR_ITEM_E = Color.DeepPink;
		private Color COLOR_ITEM = Color.FromArgb(230, 230, 231);

		private int HEIGHT_FLOW = 220;
		private int MARGIN_FLOW = 20;

		private Font FONT_PANE_TEXTBOX = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);

		private Point POSITION_BOX_CAR = new Point(10, 0);
		private Size SIZE_BOX_CAR = new Size(500, 265);

		private int PANE_TITLE_WIDTH = 30;

		private Font FONT_FLOW_TITLE = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
		private Font FONT_LIST_TITLE = new Font(Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold);

		private Color COLOR_LAYOUT_TITLE = Color.FromArgb(168, 197, 219);

		private string TEXT_CARINFO = "車両情報";
		private string TEXT_KOKYAKU = "顧客情報";

		private Point POSITION_BOX_OTHER = new Point(515, 0);
		private Size SIZE_BOX_OTHER = new Size(430, 200);

		/// <summary>
		/// The same file is written by the external reader or by the built-in camera path, and is
		/// read back by GetLastQrCapturedInfo, so both scan routes meet here.
		/// </summary>
		private string strFenmeVikQrCodeCapturedContentFilePath = Data.MapPath("C:\\Gscan\\Setting\\Temp\\QrCaptured.txt");

		/// <summary>
		/// checkTexts only produces OK, ERROR_EMPTY_CarNumber and ERROR_WRONG_CarNumber, while
		/// ShowErrorText maps every listed value to its own message text.
		/// </summary>
		private enum Valid_CarInfo
		{
			OK = 0,
			ERROR_WRONG_CarNumber = 1,
			ERROR_EMPTY_CarNumber = 2,
			ERROR_EMPTY_Shatai = 3,
			ERROR_EMPTY_Maker = 4,
			ERROR_EMPTY_Shamei = 5,
			ERROR_EMPTY_Katasiki = 6,
			ERROR_EMPTY_Engine = 7,
			ERROR_EMPTY_Sitei = 8,
			ERROR_EMPTY_Ruibetu = 9,
			ERROR_EMPTY_Date_first = 10,
			ERROR_EMPTY_Date_valid = 11,
			ERROR_EMPTY_Name = 12,
			ERROR_EMPTY_Tel = 13,
			ERROR_HANKAKU_CarNumber = 14,
		}

		/// <summary>
		/// Finds the wrapper whose Tag equals the given title and returns the control inside it.
		/// The loop does not stop at the first hit, so with duplicate titles the last one added
		/// wins, and with no match the result is null.
		/// </summary>
		protected Control ControlByString(string val)
		{
			Control found = null;
			foreach (ilayout_title_top item in listControl)
			{
				// val.Equals(object) is called here, so a Tag that is not a string of the same
				// text never matches.
				if (val.Equals(item.Tag))
				{
					found = item.ctrlIn;
				}
			}
			return found;
		}

		/// <summary>
		/// Checks the text exactly as typed, before any widening, against the character set allowed
		/// for a plate.
		/// </summary>
		public static bool CheckNumberPlate(string str)
		{
			return RegNumber.IsMatch(str);
		}

		/// <summary>
		/// Order matters here: the Add* helpers fill listControl, and only after that can the typed
		/// field lookups further down find their controls.
		/// </summary>
		public panel_add_car()
		{
			Title = "新規顧客・車両登録";
			MainBackColor = COLOR_MAIN_PANE;

			flow = new ipanel_flow();
			flow.BorderWidth = Program.GetDpiWidth(3f);
			flow.BorderColor = COLOR_BASIC_BLUE;
			// The width comes from this.Width at construction time, minus the margin on both
			// sides, so later resizing of the panel does not change it.
			flow.Size = new Size(this.Width - Program.GetDpiWidth(MARGIN_FLOW * 2), Program.GetDpiHeight(HEIGHT_FLOW));
			flow.Location = new Point(Program.GetDpiWidth(MARGIN_FLOW), flow.Location.Y);

			listControl = new List<ilayout_title_top>();

			// vehicle box
			Label labelCar = new Label();
			labelCar.Text = TEXT_CARINFO;
			labelCar.Font = FONT_FLOW_TITLE;
			labelCar.Dock = DockStyle.Fill;
			labelCar.TextAlign = ContentAlignment.MiddleCenter;
			labelCar.BackColor = COLOR_LAYOUT_TITLE;
			labelCar.Margin = new Padding(0);

			ipanel titleCar = new ipanel();
			titleCar.BorderWidth = 0;
			titleCar.Dock = DockStyle.Fill;
			titleCar.Controls.Add(labelCar);
			titleCar.Margin = Program.GetDpiPadding(new Padding(2, 2, 0, 2));

			paneCar = new ipanel_flow();
			paneCar.BorderWidth = 0;
			paneCar.BackColor = Color.Transparent;
			paneCar.Dock = DockStyle.Fill;

			// Each box is a one-row, two-column table: a fixed-width column for the vertical title
			// strip and a percent column for the flow pane that holds the fields.
			itablelayoutpanel boxCar = new itablelayoutpanel();
			boxCar.BorderWidth = Program.GetDpiWidth(2f);
			boxCar.BorderColor = COLOR_BASIC_BLUE;
			boxCar.Location = Program.GetDpiPoint(POSITION_BOX_CAR);
			boxCar.Size = Program.GetDpiSize(SIZE_BOX_CAR);
			boxCar.RowCount = 1;
			boxCar.ColumnCount = 2;
			boxCar.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, Program.GetDpiWidth(PANE_TITLE_WIDTH)));
			boxCar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, paneCar.Width));
			boxCar.Controls.Add(titleCar, 0, 0);
			boxCar.Controls.Add(paneCar, 1, 0);

			// Each title string is both the label shown above the field and the key that
			// ControlByString uses to find it again.
			AddTextbox(paneCar, STRING_K_C_NUMBER, Program.GetDpiWidth(WIDTH_PANE_NUMER_CAR), COLOR_ITEM);
			AddTextbox(paneCar, STRING_K_C_SHATAI, Program.GetDpiWidth(WIDTH_PANE_SHATAI), COLOR_ITEM);
			AddCombobox(paneCar, STRING_K_C_MAKER, Program.GetDpiWidth(WIDTH_PANE_MAKER), COLOR_ITEM);
			AddTextbox(paneCar, STRING_K_C_SHAMEI, Program.GetDpiWidth(WIDTH_PANE_CARNAME), COLOR_ITEM);
			AddDateboxCustom_YYMM(paneCar, STRING_K_C_SYONENDO, Program.GetDpiWidth(WIDTH_PANE_SYONENDO), COLOR_ITEM);
			AddTextbox(paneCar, STRING_K_C_KATASIKI, Program.GetDpiWidth(WIDTH_PANE_KATASIKI), COLOR_ITEM);
			AddTextbox(paneCar, STRING_K_C_ENGINE, Program.GetDpiWidth(WIDTH_PANE_ENGINE), COLOR_ITEM);
			AddTextbox(paneCar, STRING_K_C_SITEI, Program.GetDpiWidth(WIDTH_PANE_SITEI), COLOR_ITEM);
			AddTextbox(paneCar, STRING_K_C_RUIBETU, Program.GetDpiWidth(WIDTH_PANE_RUIBETU), COLOR_ITEM);
			AddDateboxCustom_YYMMDD(paneCar, STRING_K_C_YUKOUKIGEN, Program.GetDpiWidth(WIDTH_PANE_YUKO), COLOR_ITEM);

			// customer box
			paneOther = new ipanel_flow();
			paneOther.BorderWidth = 0;
			paneOther.BackColor = Color.Transparent;
			paneOther.Dock = DockStyle.Fill;

			Label labelKokyaku = new Label();
			labelKokyaku.Text = TEXT_KOKYAKU;
			labelKokyaku.Font = FONT_FLOW_TITLE;
			labelKokyaku.Dock = DockStyle.Fill;
			labelKokyaku.TextAlign = ContentAlignment.MiddleCenter;
			labelKokyaku.BackColor = COLOR_LAYOUT_TITLE;
			labelKokyaku.Margin = new Padding(0);

			ipanel titleKokyaku = new ipanel();
			titleKokyaku.BorderWidth = 0;
			titleKokyaku.Dock = DockStyle.Fill;
			titleKokyaku.Controls.Add(labelKokyaku);
			titleKokyaku.Margin = Program.GetDpiPadding(new Padding(2, 2, 0, 2));

			itablelayoutpanel boxOther = new itablelayoutpanel();
			boxOther.BorderWidth = Program.GetDpiWidth(2f);
			boxOther.BorderColor = COLOR_BASIC_BLUE;
			boxOther.Location = Program.GetDpiPoint(POSITION_BOX_OTHER);
			boxOther.Size = Program.GetDpiSize(SIZE_BOX_OTHER);
			boxOther.RowCount = 1;
			boxOther.ColumnCount = 2;
			boxOther.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, Program.GetDpiWidth(PANE_TITLE_WIDTH)));
			boxOther.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, paneCar.Width));
			boxOther.Controls.Add(titleKokyaku, 0, 0);
			boxOther.Controls.Add(paneOther, 1, 0);

			AddTextbox(paneOther, STRING_K_KK_NAME, Program.GetDpiWidth(WIDTH_PANE_NAME), COLOR_ITEM);
			AddTextbox(paneOther, STRING_K_KK_DENWA, Program.GetDpiWidth(WIDTH_PANE_DENWA), COLOR_ITEM);
			AddTextbox(flow, STRING_K_KK_KANA, Program.GetDpiWidth(WIDTH_PANE_KANA), COLOR_ITEM);
			AddTextbox(flow, STRING_K_KK_FAX, Program.GetDpiWidth(WIDTH_PANE_FAX), COLOR_ITEM);
			AddTextbox(paneOther, STRING_K_KK_EMAIL, Program.GetDpiWidth(WIDTH_PANE_EMAIL), COLOR_ITEM);
			AddTextbox(paneOther, STRING_K_KK_UBING, Program.GetDpiWidth(WIDTH_PANE_UBING), COLOR_ITEM);
			AddTextbox(paneOther, STRING_K_KK_JUSYO, Program.GetDpiWidth(WIDTH_PANE_JUSYO), COLOR_ITEM);

			// buttons
			btnFromCamera = new ibutton(Program.GetDpiSize(SIZE_BUTTON_CAMERA), Color.LightGray);
			// The size is set again after being passed to the constructor, so the control ends up
			// at the same DPI-scaled size either way.
			btnFromCamera.Size = Program.GetDpiSize(SIZE_BUTTON_CAMERA);
			btnFromCamera.Location = Program.GetDpiPoint(POS_BUTTON_CAMERA);
			btnFromCamera.Text = TEXT_BUTTON_CAMERA;
			btnFromCamera.Font = FONT_SAVE;
			btnFromCamera.TabStop = false;
			btnFromCamera.Click += new EventHandler(btnFromCamera_Click);

			btnLastQrCapturedInfo = new ibutton(Program.GetDpiSize(SIZE_BUTTON_LAST_QR_CAPTURED_INFO), Color.LightGray);
			btnLastQrCapturedInfo.Size = Program.GetDpiSize(SIZE_BUTTON_LAST_QR_CAPTURED_INFO);
			btnLastQrCapturedInfo.Location = Program.GetDpiPoint(POS_BUTTON_LAST_QR_CAPTURED_INFO);
			btnLastQrCapturedInfo.Text = TEXT_BUTTON_LAST_QR_CAPTURED_INFO;
			btnLastQrCapturedInfo.Font = FONT_SAVE;
			btnLastQrCapturedInfo.TabStop = false;
			btnLastQrCapturedInfo.Click += new EventHandler(BtnLastQrCapturedInfo_Click);

			btnSave = new ibutton(Program.GetDpiSize(SIZE_BUTTON_SAVE), Color.LightGray);
			btnSave.Size = Program.GetDpiSize(SIZE_BUTTON_SAVE);
			btnSave.Location = Program.GetDpiPoint(POS_BUTTON_SAVE);
			btnSave.Text = TEXT_SAVE;
			btnSave.Font = FONT_SAVE;
			btnSave.TabStop = false;
			btnSave.Click += new EventHandler(btnSave_Click);

			this.Controls.Add(boxCar);
			this.Controls.Add(boxOther);
			// The QR buttons are only added when Program.forpc is false, so on that build only
			// Save is visible, although both click handlers stay wired.
			if (!Program.forpc)
			{
				this.Controls.Add(btnFromCamera);
				this.Controls.Add(btnLastQrCapturedInfo);
			}
			this.Controls.Add(btnSave);

			Database.WhenFinishedJob += new Database.FinishJobHandler(Database_WhenFinishedJob);

			// The casts have to match the kind each Add* call created: a textbox, a date picker or
			// the combo box. A mismatch throws InvalidCastException here in the constructor.
			number = (itextbox)ControlByString(STRING_K_C_NUMBER);
			syonendo = (idatepicker)ControlByString(STRING_K_C_SYONENDO);
			shatai = (itextbox)ControlByString(STRING_K_C_SHATAI);
			maker = (icombobox2)ControlByString(STRING_K_C_MAKER);
			shamei = (itextbox)ControlByString(STRING_K_C_SHAMEI);
			katasiki = (itextbox)ControlByString(STRING_K_C_KATASIKI);
			engine = (itextbox)ControlByString(STRING_K_C_ENGINE);
			sitei = (itextbox)ControlByString(STRING_K_C_SITEI);
			ruibetu = (itextbox)ControlByString(STRING_K_C_RUIBETU);
			yukoukigen = (idatepicker)ControlByString(STRING_K_C_YUKOUKIGEN);
			kname = (itextbox)ControlByString(STRING_K_KK_NAME);
			kkana = (itextbox)ControlByString(STRING_K_KK_KANA);
			kdenwa = (itextbox)ControlByString(STRING_K_KK_DENWA);
			kfax = (itextbox)ControlByString(STRING_K_KK_FAX);
			kemail = (itextbox)ControlByString(STRING_K_KK_EMAIL);
			kubing = (itextbox)ControlByString(STRING_K_KK_UBING);
			kjusyo = (itextbox)ControlByString(STRING_K_KK_JUSYO);
			kbiko = (itextbox)ControlByString(STRING_K_KK_BIKO);

			// The maker combo is filled from Data.MakerList in the order it returns. Free text can
			// still be typed, since save reads maker.Text rather than a selected item.
			foreach (string makerName in Data.MakerList())
			{
				maker.Items.Add(makerName);
			}
			maker.pointDisplay = Program.GetDpiPoint(new Point(80, 250));
			// For this one tablet type the drop-down position moves up by one scaled pixel; every
			// other type keeps the default point.
			if (Program.mTabletType == Program.TABLET_TYPE_HP_PRO_10_EE)
			{
				maker.pointDisplay = Program.GetDpiPoint(new Point(80, 249));
			}
		}

		/// <summary>
		/// Returns the trimmed text after the key, or null when the line does not start with the
		/// key or has nothing after it. For example "Maker=" alone gives null, so the maker field
		/// is left as it was.
		/// </summary>
		private static string ValueOf(string line, string key)
		{
			if (line.Length > key.Length && line.StartsWith(key, StringComparison.Ordinal))
			{
				return line.Substring(key.Length).Trim();
			}
			return null;
		}

		/// <summary>
		/// Turns a two-digit year into four digits: a first digit of 9 gets the prefix 19, any
		/// other digit gets 20, so "95" becomes "1995" and "05" becomes "2005".
		/// </summary>
		private static string FullYear(string yy)
		{
			return (yy.Substring(0, 1).Equals("9") ? "19" : "20") + yy;
		}

		/// <summary>
		/// Returns true once the file exists and every line has been handled, even when no line
		/// matched a key. Any exception, including a missing or short date value, returns false,
		/// but fields filled before the failing line keep their new values.
		/// </summary>
		public bool GetLastQrCapturedInfo()
		{
			try
			{
				if (File.Exists(strFenmeVikQrCodeCapturedContentFilePath))
				{
					string[] lines = File.ReadAllLines(strFenmeVikQrCodeCapturedContentFilePath);
					foreach (string raw in lines)
					{
						// Lines are trimmed first, so leading spaces before a key still match.
						// Keys are compared ordinally and case-sensitively.
						string line = raw.Trim();
						string value;
						// This is an else-if chain, so each line fills at most one field: the
						// first key it starts with.
						if ((value = ValueOf(line, "CarNumber=")) != null)
						{
							number.Text = value;
						}
						else if ((value = ValueOf(line, "Shatai=")) != null)
						{
							shatai.Text = value;
						}
						else if ((value = ValueOf(line, "Sitei=")) != null)
						{
							sitei.Text = value;
						}
						else if ((value = ValueOf(line, "Rubetu=")) != null)
						{
							ruibetu.Text = value;
						}
						else if ((value = ValueOf(line, "Yuukou=")) != null)
						{
							// The value is read as YYMMDD: characters 0-1 are the year, 2-3 the
							// month and 4-5 the day. Fewer than six characters makes Substring
							// throw, which leads to the false return.
							string year = FullYear(value.Substring(0, 2));
							string month = value.Substring(2, 2);
							string day = value.Substring(4, 2);
							// The string is built as year/month/day, and DateTime.Parse reads it
							// with the current culture. A month or day out of range throws and is
							// caught below.
							yukoukigen.Value = DateTime.Parse(year + "/" + month + "/" + day);
						}
						else if ((value = ValueOf(line, "ReadedType=")) != null)
						{
							katasiki.Text = value;
						}
						else if ((value = ValueOf(line, "TypeEngine=")) != null)
						{
							engine.Text = value;
						}
						else if ((value = ValueOf(line, "Shonendo=")) != null)
						{
							string year = FullYear(value.Substring(0, 2));
							string month = value.Substring(2, 2);
							// A month of "99" is replaced by "01" so that the value still parses.
							// The day is always fixed to the first.
							if (month.Equals("99"))
							{
								month = "01";
							}
							syonendo.Value = DateTime.Parse(year + "/" + month + "/01");
						}
						else if ((value = ValueOf(line, "Maker=")) != null)
						{
							maker.Text = value;
						}
						else if ((value = ValueOf(line, "Name=")) != null)
						{
							shamei.Text = value;
						}
					}
					return true;
				}
			}
			catch (Exception)
			{
			}
			// Reached when the file does not exist or when any step above threw.
			return false;
		}

		/// <summary>
		/// Reloads the last saved scan without running the reader again, and tells the user when
		/// nothing could be read.
		/// </summary>
		private void BtnLastQrCapturedInfo_Click(object sender, EventArgs e)
		{
			if (!GetLastQrCapturedInfo())
			{
				imessage msg = new imessage("", "前回読み込んだQRコード情報を取得できませんでした。", imessage.iIMessageButtons.OK);
				msg.ShowDialog();
			}
		}

		private void Database_WhenFinishedJob(Job job, bool success)
		{
		}

		/// <summary>
		/// Runs on a thread-pool thread when the reader signals the named event, so the parse is
		/// posted to the UI thread with BeginInvoke before any control is touched.
		/// </summary>
		private void QRCodeCaptured(object state, bool timedOut)
		{
			this.BeginInvoke(new MethodInvoker(delegate { GetLastQrCapturedInfo(); }));
		}

		/// <summary>
		/// With the external reader installed, the panel waits on a named event that the reader
		/// signals. Without it, the built-in camera dialog writes the same file and it is parsed
		/// straight away. Any exception on either route ends in one error message.
		/// </summary>
		private void btnFromCamera_Click(object sender, EventArgs e)
		{
			try
			{
				string readerPath = "C:\\Gscan\\INSQRCodeReader\\INSQRCodeReader.exe";
				if (File.Exists(readerPath))
				{
					// This opens or creates a system-wide named event, which is how the separate
					// reader process reaches this panel.
					EventWaitHandle capturedEvent = new EventWaitHandle(false, EventResetMode.ManualReset, "FENMEVIK_INSQRCodeReader_QRCapturedEvent");
					// Resetting before registering keeps a signal left over from an earlier scan
					// from firing the callback at once.
					capturedEvent.Reset();
					// The -1 timeout waits forever, and executeOnlyOnce=true means the callback
					// runs at most once for this registration.
					ThreadPool.RegisterWaitForSingleObject(capturedEvent, new WaitOrTimerCallback(QRCodeCaptured), null, -1, true);

					// The scan fields are cleared before the reader starts, so values left from
					// before a scan cannot be mistaken for new ones. The customer fields are left
					// untouched.
					number.Text = "";
					shatai.Text = "";
					sitei.Text = "";
					ruibetu.Text = "";
					yukoukigen.Value = new DateTime(1900, 1, 1);
					katasiki.Text = "";
					engine.Text = "";
					syonendo.Value = new DateTime(1900, 1, 1);
					maker.Text = "";
					shamei.Text = "";

					// The reader receives this panel's window handle in its arguments, and Handle
					// creates the handle if it does not exist yet.
					Process reader = Process.Start(readerPath, "/fenmevik /" + this.Handle.ToString());
					// This blocks the UI thread until the reader closes, so the callback's
					// BeginInvoke can only run after this handler returns.
					reader.WaitForExit();
					// A non-zero exit code only produces a message. The captured-event callback
					// loads its values once this thread is free, and they stay in the fields.
					if (reader.ExitCode != 0)
					{
						imessage msg = new imessage("", "INS QRコードリーダーが正常に動作しませんでした。終了します。\r\n終了コード＝" + reader.ExitCode.ToString() + "\r\n\r\nINS QRコードリーダーがインストールされているか確認してください。", imessage.iIMessageButtons.OK);
						msg.MessageAlign = ContentAlignment.MiddleLeft;
						msg.ShowDialog();
					}
				}
				else
				{
					// Without the external reader the program's own reader form scans, and its fields
					// go through the same file as the reader's.
					camera cam = new camera();
					// Only OK and Abort are handled; any other result, such as a cancel, closes
					// quietly and leaves the fields unchanged.
					DialogResult result = cam.ShowDialog();
					if (result == DialogResult.OK)
					{
						// The folder is created first so that WriteAllLines does not fail on a
						// first run; CreateDirectory does nothing when the folder already exists.
						Directory.CreateDirectory(Path.GetDirectoryName(strFenmeVikQrCodeCapturedContentFilePath));
						// Only eight keys are written, with no Maker= or Name= line, so maker and
						// car name keep whatever they already held. In this branch those fields
						// were not cleared beforehand.
						File.WriteAllLines(strFenmeVikQrCodeCapturedContentFilePath, new string[] { "CarNumber=" + cam.strReadedCarNumber, "Shatai=" + cam.strReadedShatai,
							"Sitei=" + cam.strReadedSitei, "Rubetu=" + cam.strReadedRubetu, "Yuukou=" + cam.strReadedYuukou, "ReadedType=" + cam.strReadedType,
							"TypeEngine=" + cam.strReadedTypeEngine, "Shonendo=" + cam.strReadedShonendo });
						// Called directly rather than through the event, because here the parse
						// already runs on the UI thread.
						GetLastQrCapturedInfo();
					}
					else if (result == DialogResult.Abort)
					{
						imessage msg = new imessage("", "QRコードの情報を読み取れませんでした。", imessage.iIMessageButtons.OK);
						msg.ShowDialog();
					}
				}
			}
			catch (Exception ex)
			{
				imessage msg = new imessage("", "INS QRコードリーダー起動時にエラーが発生しました。\r\n\r\nエラー：" + ex.Message, imessage.iIMessageButtons.OK);
				msg.ShowDialog();
			}
		}

		/// <summary>
		/// Copies every field into a car record with id 0. The dates are split into year, month and
		/// day strings through int ToString, so a fourth month gives "4", not "04".
		/// </summary>
		private fenmevik_car getTempCardataFromScreen()
		{
			int id = 0;
			string numberCar = number.Text;
			string syonendoYear = syonendo.Value.Year.ToString();
			string syonendoMonth = syonendo.Value.Month.ToString();
			string shataiText = shatai.Text;
			string makerText = maker.Text;
			string shameiText = shamei.Text;
			string katasikiText = katasiki.Text;
			string engineText = engine.Text;
			string siteiText = sitei.Text;
			string ruibetuText = ruibetu.Text;
			string yukoYear = yukoukigen.Value.Year.ToString();
			string yukoMonth = yukoukigen.Value.Month.ToString();
			string yukoDay = yukoukigen.Value.Day.ToString();
			string customerName = kname.Text.ToString();
			string customerKana = kkana.Text.ToString();
			string customerZip = kubing.Text.ToString();
			string customerAddress = kjusyo.Text.ToString();
			string customerTel = kdenwa.Text.ToString();
			string customerFax = kfax.Text.ToString();
			string customerEmail = kemail.Text.ToString();
			string carName = shameiText;

			// StrConv with Wide and locale 1041 turns half-width characters into full-width ones,
			// so "AB12" becomes "ＡＢ１２". Only the plate and the maker are widened; the other texts
			// are kept as typed.
			numberCar = Strings.StrConv(numberCar, VbStrConv.Wide, 1041);
			makerText = Strings.StrConv(makerText, VbStrConv.Wide, 1041);

			// The car name field is passed as shamei's text, and the last three arguments are
			// passed as empty strings.
			return new fenmevik_car(id, numberCar, syonendoYear, syonendoMonth, makerText, shataiText, katasikiText, engineText, siteiText, ruibetuText,
				yukoYear, yukoMonth, yukoDay, customerName, customerKana, customerZip, customerAddress, customerTel, customerFax, customerEmail,
				carName, "", "", "");
		}

		/// <summary>
		/// Resets every field bound by the constructor, with both dates set to the same fixed value
		/// that the camera path also uses.
		/// </summary>
		public void ClearData()
		{
			number.Text = "";
			syonendo.Value = new DateTime(1900, 1, 1);
			shatai.Text = "";
			maker.Text = "";
			shamei.Text = "";
			katasiki.Text = "";
			engine.Text = "";
			sitei.Text = "";
			ruibetu.Text = "";
			yukoukigen.Value = new DateTime(1900, 1, 1);
			kname.Text = "";
			kkana.Text = "";
			kdenwa.Text = "";
			kfax.Text = "";
			kemail.Text = "";
			kubing.Text = "";
			kjusyo.Text = "";
		}

		/// <summary>
		/// True when Shift_JIS needs two bytes for every character. For example "ＡＢ" takes 4 bytes
		/// for 2 characters and passes, while a mix like "Aあ" takes 3 bytes for 2 characters and
		/// fails both this check and isHankaku.
		/// </summary>
		public static bool isZenkaku(string str)
		{
			int count = sjisEnc.GetByteCount(str);
			return count == str.Length * 2;
		}

		/// <summary>
		/// True when every character fits in one Shift_JIS byte, so "AB" passes and "ＡＢ" does not.
		/// An empty string passes both checks, since 0 equals 0.
		/// </summary>
		public static bool isHankaku(string str)
		{
			int count = sjisEnc.GetByteCount(str);
			return count == str.Length;
		}

		/// <summary>
		/// Validates only the plate: first that it is not empty, then that it passes the character
		/// regex. The other fields are not checked here.
		/// </summary>
		private Valid_CarInfo checkTexts()
		{
			fenmevik_car car = getTempCardataFromScreen();
			// The emptiness test runs on the widened plate, but widening never changes whether the
			// string is empty, so this is the same as testing the raw text.
			if (car.number_car == null || car.number_car.Equals(""))
			{
				return Valid_CarInfo.ERROR_EMPTY_CarNumber;
			}
			// The regex takes the raw text, which is fine because its character class lists both
			// the half-width and the full-width forms.
			if (!CheckNumberPlate(number.Text))
			{
				return Valid_CarInfo.ERROR_WRONG_CarNumber;
			}
			return Valid_CarInfo.OK;
		}

		/// <summary>
		/// Maps a result to its message and always shows a dialog; a value with no case, such as
		/// OK, would show an empty message.
		/// </summary>
		private void ShowErrorText(Valid_CarInfo valid)
		{
			string text = "";
			switch (valid)
			{
				case Valid_CarInfo.ERROR_EMPTY_CarNumber:
					text = "車両番号を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Shatai:
					text = "車台番号を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Maker:
					text = "メーカ名を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Shamei:
					text = "車名を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Katasiki:
					text = "車両型式を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Engine:
					text = "エンジン型式を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Sitei:
					text = "車両番号を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Ruibetu:
					text = "車両番号を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Date_first:
					text = "初年度登録日を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Date_valid:
					text = "車検満了日を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Name:
					text = "顧客名を入力ください。";
					break;
				case Valid_CarInfo.ERROR_EMPTY_Tel:
					text = "電話番号を入力ください。";
					break;
				case Valid_CarInfo.ERROR_HANKAKU_CarNumber:
					text = "車両番号を全角で入力ください。";
					break;
				case Valid_CarInfo.ERROR_WRONG_CarNumber:
					text = "車両番号にナンバープレートで使用できない文字が入っています。";
					break;
			}
			imessage msg = new imessage("", text, imessage.iIMessageButtons.OK);
			msg.ShowDialog();
		}

		/// <summary>
		/// The order is validate, check for a duplicate, insert, reload, open and hide. Each
		/// failure shows a message and returns before the form is hidden.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			Valid_CarInfo valid = checkTexts();
			if (valid != Valid_CarInfo.OK)
			{
				ShowErrorText(valid);
				return;
			}

			fenmevik_car existing;
			// Every step opens its own kksdb in a using block, so each connection is disposed
			// before the next dialog or call.
			using (kksdb db = new kksdb())
			{
				// The duplicate lookup uses the widened plate, as stored.
				existing = db.find_by_car_number(Strings.StrConv(number.Text, VbStrConv.Wide, 1041));
			}
			if (existing != null)
			{
				imessage msg = new imessage("", "車両追加が失敗しました。\r\n「" + existing.number_car + "」は既に登録されてします。)", imessage.iIMessageButtons.OK);
				msg.ShowDialog();
				return;
			}

			// The record is rebuilt from the screen rather than reused from checkTexts, so it
			// carries the same widened plate that the duplicate check used.
			fenmevik_car car = getTempCardataFromScreen();
			SqliteReturn result;
			using (kksdb db = new kksdb())
			{
				result = db.insert_car(car);
			}
			if (result != SqliteReturn.OK)
			{
				imessage msg = new imessage("", "予期しないエラーで、車両追加が失敗しました。\r\n「" + car.number_car + "」は既に登録されている可能性があります。", imessage.iIMessageButtons.OK);
				msg.ShowDialog();
				return;
			}

			fenmevik_car added;
			// The inserted car is read back by its stored plate, so the record that gets opened
			// comes from the database rather than from the screen copy.
			using (kksdb db = new kksdb())
			{
				added = db.find_by_car_number(car.number_car);
			}
			// When the read-back finds nothing, no car is opened, but the form is still hidden
			// below.
			if (added != null)
			{
				SindanContext.GetCurrentContext().openCarWithClosePanel(added);
			}
			// The form is hidden, not closed, so its controls and their values remain; ClearData
			// is what resets them.
			this.FindForm().Hide();
		}

		/// <summary>
		/// Wraps a combo box in a titled layout, tags the layout with the title for
		/// ControlByString, and adds it to both the target flow pane and listControl.
		/// </summary>
		private Control AddCombobox(ipanel_flow flow, string title, int width, Color color)
		{
			icombobox2 combo = new icombobox2();
			combo.TabStop = false;
			combo.AllowDrop = true;
			combo.DropDownHeight = Program.GetDpiHeight(200);
			combo.Font = FONT_PANE_TEXTBOX;

			ilayout_title_top layout = new ilayout_title_top(title, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)), combo, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL)), 16);
			// The Tag has to hold the same string as the title, because the field lookups in the
			// constructor search by these Tags.
			layout.Tag = title;
			layout.BorderColor = color;
			layout.TitleColor = color;
			layout.Margin = Program.GetDpiPadding(new Padding(3, 3, 3, 5));
			layout.TabStop = false;

			flow.Controls.Add(layout);
			listControl.Add(layout);
			return layout;
		}

		/// <summary>
		/// Same pattern as AddCombobox, with a borderless centred textbox; field widths arrive
		/// already DPI-scaled from the caller.
		/// </summary>
		private Control AddTextbox(ipanel_flow flow, string title, int width, Color color)
		{
			itextbox box = new itextbox();
			box.TabStop = false;
			box.BorderStyle = BorderStyle.None;
			box.TextAlign = HorizontalAlignment.Center;
			box.Font = FONT_PANE_TEXTBOX;

			ilayout_title_top layout = new ilayout_title_top(title, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)), box, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL)));
			layout.Tag = title;
			layout.BorderColor = color;
			layout.TitleColor = color;
			layout.Margin = Program.GetDpiPadding(new Padding(3, 3, 3, 5));
			layout.TabStop = false;

			flow.Controls.Add(layout);
			listControl.Add(layout);
			return layout;
		}

		/// <summary>
		/// Builds a month-level date picker. Its inner size is 10 scaled pixels narrower than the
		/// title, and this layout alone gets a 3-pixel scaled border and a title border colour.
		/// </summary>
		private Control AddDateboxCustom_YYMM(ipanel_flow flow, string title, int width, Color color)
		{
			idatepicker picker = new idatepicker(this.Parent);
			picker.TabStop = false;
			picker.BorderWidth = 0;
			picker_YYMM_ValueChanged(picker, new EventArgs());
			picker.Kind = idatepicker_Kind.month;
			picker.Size = new Size(width, Program.GetDpiHeight(HEIGHT_CALENDAR_CTRL));
			picker.Click += new EventHandler(picker_YYMM_Click);

			ilayout_title_top layout = new ilayout_title_top(title, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)), picker, new Size(width - Program.GetDpiWidth(10f), Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL)));
			layout.Tag = title;
			layout.TitleBorderColor = color;
			layout.BorderColor = color;
			layout.TitleColor = color;
			layout.BorderWidth = Program.GetDpiWidth(3f);
			layout.Margin = Program.GetDpiPadding(new Padding(3, 3, 3, 5));
			layout.TabStop = false;

			flow.Controls.Add(layout);
			listControl.Add(layout);
			return layout;
		}

		/// <summary>
		/// Clicking either picker hides both calendars through hideCalender.
		/// </summary>
		private void picker_YYMM_Click(object sender, EventArgs e)
		{
			hideCalender();
		}

		/// <summary>
		/// Same as the month picker but at day level. Anchor None keeps the picker from stretching
		/// with its container, and it keeps the full title width.
		/// </summary>
		private Control AddDateboxCustom_YYMMDD(ipanel_flow flow, string title, int width, Color color)
		{
			idatepicker picker = new idatepicker(this.Parent);
			picker.TabStop = false;
			picker.BorderWidth = 0;
			picker_YYMMDD_ValueChanged(picker, new EventArgs());
			picker.Kind = idatepicker_Kind.day;
			picker.Size = new Size(width, Program.GetDpiHeight(HEIGHT_CALENDAR_CTRL));
			picker.Anchor = AnchorStyles.None;
			picker.Click += new EventHandler(picker_YYMMDD_Click);

			ilayout_title_top layout = new ilayout_title_top(title, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)), picker, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL)));
			layout.Tag = title;
			layout.BorderColor = color;
			layout.TitleColor = color;
			layout.Margin = Program.GetDpiPadding(new Padding(3, 3, 3, 5));
			layout.TabStop = false;

			flow.Controls.Add(layout);
			listControl.Add(layout);
			return layout;
		}

		private void picker_YYMMDD_Click(object sender, EventArgs e)
		{
			hideCalender();
		}

		private void picker_YYMM_ValueChanged(object sender, EventArgs e)
		{
			Calendar calendar = new JapaneseCalendar();
			CultureInfo culture = new CultureInfo("ja-JP");
			culture.DateTimeFormat.Calendar = calendar;
			idatepicker picker = (idatepicker)sender;
		}

		private void picker_YYMMDD_ValueChanged(object sender, EventArgs e)
		{
			Calendar calendar = new JapaneseCalendar();
			CultureInfo culture = new CultureInfo("ja-JP");
			culture.DateTimeFormat.Calendar = calendar;
			idatepicker picker = (idatepicker)sender;
		}

		/// <summary>
		/// Depends on the constructor having bound syonendo and yukoukigen, so it hides both
		/// calendars whichever picker was clicked.
		/// </summary>
		private void hideCalender()
		{
			syonendo.calendar.Visible = false;
			yukoukigen.calendar.Visible = false;
		}
	}
}
