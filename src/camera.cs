/*
 * Shows a full-screen, borderless form that reads a vehicle QR code through a camera and hands the
 * decoded fields back to its caller in public string fields. The constructor checks the Windows
 * build in the registry and picks one of two paths. With IsWinVer1607 false, a one-shot timer
 * creates and starts the INSCamera reader, which draws into boxCamera. With IsWinVer1607 true, the
 * constructor also builds a DirectShow graph (camera, DmoFlip DMO, sample grabber, windowless
 * VMR-9) that renders into the reader's screenToBlit control; camera_Load runs it and draws guide
 * rectangles, and BufferCB copies frames into the reader on request. Either way
 * QR_Process_When_Recognized splits the recognized text on '/', stores the selected fields and
 * closes the form with OK or Abort, and camera_FormClosing stops the reader and releases the
 * graph.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using DirectShowLib;
using System.Timers;
using DirectShowLib.DMO;
using System.ComponentModel;
using INSCamera;
using Microsoft.Win32;

namespace fenmevik
{
	/// <summary>
	/// Implements ISampleGrabberCB so that the sample grabber set up in ConfigureSampleGrabber can
	/// pass each frame buffer to BufferCB.
	/// </summary>
	class camera : System.Windows.Forms.Form, ISampleGrabberCB
	{
		//
		// DirectShow interfaces
		//
		IBaseFilter ibfSource;
		/// <summary>
		/// Filter graph created in BuildGraph, run in camera_Load and stopped and released in
		/// CloseInterfaces; stays null on the timer-started reader path.
		/// </summary>
		IFilterGraph2 graphBuilder = null;
		/// <summary>
		/// IMediaParams view of the DMO wrapper, kept from SetDMOParams so that CloseInterfaces can
		/// release it.
		/// </summary>
		IMediaParams m_param = null;
		DsROTEntry m_rot = null;
		/// <summary>
		/// VMR-9 renderer; ConfigureVMR9InWindowlessMode casts it to its config and windowless
		/// interfaces, and CreateAlphaBitmap casts it to the mixer bitmap interface.
		/// </summary>
		IBaseFilter vmr9 = null;

		//display
		IVMRMixerBitmap9 mixerBitmap;
		/// <summary>
		/// Assigned in ConfigureVMR9InWindowlessMode; the alpha bitmap methods do nothing while it
		/// is null, so they only act after BuildGraph has run.
		/// </summary>
		IVMRWindowlessControl9 windowlessCtrl;
		/// <summary>
		/// Overlay description handed to the VMR-9 mixer; its hdc is the memory DC that
		/// DrawSquareOnAlphaBitmap draws into.
		/// </summary>
		VMR9AlphaBitmap alphaBmp;
		/// <summary>
		/// These three GDI handles are replaced by ResetAlphaBitmap and freed together by
		/// DeleteAlphaBitmap.
		/// </summary>
		IntPtr hAlphaDC = System.IntPtr.Zero;
		IntPtr hDefaultAlphaBitmap = System.IntPtr.Zero;
		IntPtr hAlphaBitmap = System.IntPtr.Zero;		

		/// <summary>
		/// Static fields are read once when the type is first used, so a change in screen scaling
		/// after that is not picked up.
		/// </summary>
		public static float Scale = INSScreenTool.GetScreenCaps().logicalScalingFactorW;
		private static int SIZE_WIDTH = INSScreenTool.GetScreenCaps().LogicalScreenWidth;
		private static int SIZE_HEIGHT = INSScreenTool.GetScreenCaps().LogicalScreenHeight;

		/// <summary>
		/// Title bar spans the scaled screen width and is 100 scaled units high, e.g. 100 at a
		/// scale of 1.0.
		/// </summary>
		public static int TITLE_W = (int)(SIZE_WIDTH * Scale);
		public static int TITLE_H = (int)((float)100 * Scale);

		/// <summary>
		/// Integer arithmetic makes the video wider than the screen: with SIZE_WIDTH 1210,
		/// VIDEO_WIDTH = 1210*640/605 = 1280 and VIDEO_HEIGHT = 3*1280/4 = 960.
		/// </summary>
		public static int VIDEO_WIDTH = SIZE_WIDTH * 640 / 605;
		public static int VIDEO_HEIGHT = 3 * VIDEO_WIDTH / 4; 

		public static string TITLE_MAIN = "QRコードの読取";
		/// <summary>
		/// Places the close button 70 scaled units in from the right edge and 35 down, inside
		/// pbTitle.
		/// </summary>
		public static Point LOCATION_BUTTON_CLOSE = new Point((int)(SIZE_WIDTH - (float)70 * Scale), (int)((float)35 * Scale));

		//field positions of the 5-part code.
		public static int SEQ_5_START_SIGNATURE = 0;
		/// <summary>
		/// Indices into the '/'-separated fields of a code read with count 5. Several names share
		/// an index, e.g. TYPE and HAIKI_GAS_KIJYUN are both 5, so either name reads the same
		/// field.
		/// </summary>
		public static int SEQ_5_UNKNOWN_0 = 1;
		public static int SEQ_5_KATASIKI_SITEI_RUIBETU = 2;
		public static int SEQ_5_YUUKOU_KIGEN = 3;
		public static int SEQ_5_SHONENDO = 4;
		public static int SEQ_5_TYPE = 5;
		public static int SEQ_5_HAIKI_GAS_KIJYUN = 5;
		public static int SEQ_5_ZENZEN_JIKUJYU = 6;
		public static int SEQ_5_ZENGO_JIKUJYU = 7;
		public static int SEQ_5_GOZEN_JIKUJYU = 8;
		public static int SEQ_5_GOGO_JIKUJYU = 9;
		public static int SEQ_5_UNKNOWN_1 = 10;
		public static int SEQ_5_UNKNOWN_2 = 11;
		public static int SEQ_5_UNKNOWN_3 = 12;
		public static int SEQ_5_UNKNOWN_4 = 13;
		public static int SEQ_5_UNKNOWN_5 = 14;
		public static int SEQ_5_UNKNOWN_6 = 15;
		public static int SEQ_5_UNKNOWN_7 = 16;
		public static int SEQ_5_UNKNOWN_8 = 17;
		public static int SEQ_5_UNKNOWN_9 = 18;
		public static int SEQ_5_UNKNOWN_10 = 18;
		/// <summary>
		/// CAR_NUMBER and TYPE_ENGINE are moved down by one in QR_Process_When_Recognized when the
		/// first field parses as 1; the other indices are used as they stand.
		/// </summary>
		public static int SEQ_5_CAR_NUMBER = 19;
		public static int SEQ_5_UNKNOWN_11 = 20;
		public static int SEQ_5_SHATAIBANGOU = 21;
		public static int SEQ_5_TYPE_ENGINE = 22;
		public static int SEQ_5_END_SIGNATURE = 23;

		//field positions of the 3-part code.
		public static int SEQ_3_START_SIGNATURE = 0;
		/// <summary>
		/// Indices into the '/'-separated fields of a code read with count 3; as in the 5-part
		/// table, some names share an index (YOBI and START_CODE2 are both 18).
		/// </summary>
		public static int SEQ_3_VERSION_NUMBER = 1;
		public static int SEQ_3_TAKAKU_ICHI = 2;
		public static int SEQ_3_KATASIKI_SITEI_RUIBETU = 3;
		public static int SEQ_3_YUUKOU_KIGEN = 4;
		public static int SEQ_3_SHONENDO = 5;
		public static int SEQ_3_TYPE = 6;
		public static int SEQ_3_HAIKI_GAS_KIJYUN = 6;
		public static int SEQ_3_ZENZEN_JIKUJYU = 7;
		public static int SEQ_3_ZENGO_JIKUJYU = 8;
		public static int SEQ_3_GOZEN_JIKUJYU = 9;
		public static int SEQ_3_GOGO_JIKUJYU = 10;
		public static int SEQ_3_KEION_KITEI = 11;
		public static int SEQ_3_KEION_KITEI_ATAI = 12;
		public static int SEQ_3_KUDOU_HOUSIKI = 13;
		public static int SEQ_3_OPASI_METER_SOKUTESHA = 14;
		public static int SEQ_3_NOxPM_SOKUTE_MODE = 15;
		public static int SEQ_3_NO_ATAI = 16;
		public static int SEQ_3_PM_ATAI = 17;
		public static int SEQ_3_YOBI = 18;
		public static int SEQ_3_START_CODE2 = 18;
		public static int SEQ_3_CODE2_VERSION = 19;
		public static int SEQ_3_CAR_NUMBER = 20;
		public static int SEQ_3_HYOUBAN_COUNT_AND_SIZE = 21;
		public static int SEQ_3_SHATAIBANGOU = 22;
		public static int SEQ_3_TYPE_ENGINE = 23;

		private Common.ibutton btnClose;
		private PictureBox boxCamera;
		private PictureBox pbTitle;
		private PictureBox pbInfo;

		private Label lblTitle;
		private Label lblSubtitle;

		/// <summary>
		/// Created in the constructor or in timerStarter_Elapsed depending on IsWinVer1607;
		/// BuildGraph renders into its screenToBlit control and BufferCB fills its bmpCapture.
		/// </summary>
		private INSCamera.QRRecognitionCamera qrreader;

		/// <summary>
		/// Result of qrreader.Start(); on the graph path camera_Load closes the form while it is
		/// false.
		/// </summary>
		private bool isReaderOk = false;

		private string TXT_ERR_INIT = "カメラの初期化を失敗しました";

		/// <summary>
		/// Centres the video below the title bar; with a screen height of 800, VIDEO_HEIGHT 960 and
		/// TITLE_H 100 this gives Y = (800-960-100)/2+100 = -30.
		/// </summary>
		public int VIDEO_POS_X;
		public int VIDEO_POS_Y;

		//for device check.
		private enum Win10Version
		{
			Supported = 0,
			TH1 = 1,
			TH2 = 2,
			/// <summary>
			/// NotSupported and UnknownNotSupported are the two values that set IsWinVer1607.
			/// </summary>
			NotSupported = 10000,
			UnknownNotSupported = 10000 * 2
		}

		private Win10Version typeVersion;
		private string strBranch;
		private string strReleaseId;
		private int nBuild = 0;
		private int nUBR = 0;
		/// <summary>
		/// True selects the DirectShow graph path and false the timer-started reader path; it is
		/// set only in the constructor, before InitializeComponent.
		/// </summary>
		public bool IsWinVer1607 = false;

		private string ERROR_DESC_WINDOW_NOTSUPPORTED = "現在の Windows OSのバージョンでは、\nQRコードの読取が正しく動作しない可能性があります。\nQRコードの認識ができない場合、\nお手数ですが手動で車両情報を入力してください。\n\n※改善後、顧客管理ソフトのアップデートで配信します。";

		//
		// argument formats and return arguments.
		//
		public string strReadedCarNumber = "";

		/// <summary>
		/// These result fields are read by the caller after the dialog closes. They are only
		/// complete after a DialogResult.OK close; on Abort, fields assigned before the failing
		/// step already hold new text.
		/// </summary>
		public string strReadedShatai = "";

		public string strReadedShonendo = "";

		public string strReadedType = "";

		public string strReadedTypeEngine = "";

		public string strReadedSitei = "";
		/// <summary>
		/// Receives the characters after the fifth one of the KATASIKI_SITEI_RUIBETU field, while
		/// strReadedSitei keeps the first five.
		/// </summary>
		public string strReadedRubetu = "";

		public string strReadedYuukou = "";

		/// <summary>
		/// The constructor classifies the build, lays out the controls by hand with Scale, arms the
		/// start timer and, on the graph path, starts the reader and builds the graph.
		/// </summary>
		public camera()
		{
            Common.ibutton btn3, btn5;
		    try
			{
				// int.Parse throws on a missing or non-numeric CurrentBuild, and CurrentUBR throws
				// if UBR is missing, so both cases end in the catch as UnknownNotSupported.
				string strWinVer = CurrentBuild();
				nBuild = int.Parse(strWinVer);

				nUBR = CurrentUBR();
				// Only build 10240 maps to TH1 and only 10586 to TH2; anything above 10586 is
				// NotSupported.
				if (nBuild == 10240)
				{
					typeVersion = Win10Version.TH1;
				}
                else if (nBuild == 10586)
				{
						strReleaseId = ReleaseId();
						typeVersion = Win10Version.TH2;
				}
				else if (nBuild > 10586)
				{
					strReleaseId = ReleaseId();
					typeVersion = Win10Version.NotSupported;
				}
				else
				{
					// Reached for builds below 10240 and for builds between 10240 and 10586.
					typeVersion = Win10Version.UnknownNotSupported;
				}
			}
			catch (System.Exception e0)
			{
				typeVersion = Win10Version.UnknownNotSupported;
			}

			if ((typeVersion == Win10Version.NotSupported)
				|| (typeVersion == Win10Version.UnknownNotSupported)
				)
			{
				IsWinVer1607 = true;
			}
			// InitializeComponent attaches camera_FormClosing and camera_Load; camera_FormClosing
			// is attached again further down, so it runs twice per close.
			InitializeComponent();

			// AutoScaleMode None keeps every size and position exactly as computed from Scale.
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;

			this.AutoSize = false;
			this.BackColor = System.Drawing.Color.Black;
			this.Size = new Size(SIZE_WIDTH, SIZE_HEIGHT);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;

			this.Location = new Point(0, 0);
			this.btnClose = new Common.ibutton(new Size((int)((float)39 * Scale), (int)((float)39 * Scale)), fenmevik.Properties.Resources.new_main_close);
			this.btnClose.Text = "";
			this.btnClose.Size = new Size((int)((float)39 * Scale), (int)((float)39 * Scale));
			this.btnClose.BackgroundImage = fenmevik.Properties.Resources.new_main_close;
			this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnClose.Location = LOCATION_BUTTON_CLOSE;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnClose.FlatAppearance.BorderSize = 0;

			this.pbTitle = new PictureBox();
			this.pbTitle.BackColor = System.Drawing.Color.White;
			// The negative Y moves the white title strip 20 pixels above the form's top edge.
			this.pbTitle.Location = new Point(0, -20);
			this.pbTitle.Size = new Size(TITLE_W, TITLE_H);
			this.pbTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pbTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.pbTitle.Visible = true;
			this.pbTitle.Controls.Add(this.btnClose);

			this.lblTitle = new Label();
			this.lblTitle.BackColor = System.Drawing.Color.Transparent;
			this.lblTitle.Location = new Point((int)((float)50 * Scale), (int)((float)30 * Scale));
			this.lblTitle.Size = new Size((int)((float)300 * Scale), (int)((float)43 * Scale));
			this.lblTitle.AutoSize = false;
			this.lblTitle.ForeColor = System.Drawing.Color.Black;
			this.lblTitle.Font = new Font(fenmevik.Properties.Resources.DefaultFont, ((float)14 * Scale), System.Drawing.FontStyle.Bold);
			this.lblTitle.Text = TITLE_MAIN;

			this.pbInfo = new PictureBox();
			this.pbInfo.Location = new Point((int)((float)400 * Scale), (int)((float)20 * Scale));
			this.pbInfo.Size = new Size((int)((float)514 * Scale), (int)((float)63 * Scale));
			this.pbInfo.BackColor = System.Drawing.Color.Red;
			this.pbInfo.BackgroundImage = fenmevik.Properties.Resources.QRTITLE;
			this.pbInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;

			VIDEO_POS_X = (SIZE_WIDTH - VIDEO_WIDTH) / 2;
			VIDEO_POS_Y = ((SIZE_HEIGHT - VIDEO_HEIGHT - TITLE_H) / 2) + TITLE_H;

			this.boxCamera = new PictureBox();
			// With VIDEO_WIDTH 1280 on a 1210-wide screen, X is -70, so the video's right edge
			// lines up with the screen and its left 70 pixels fall off screen.
			this.boxCamera.Location = new Point(SIZE_WIDTH - VIDEO_WIDTH, TITLE_H + 15);
			this.boxCamera.Size = new Size(VIDEO_WIDTH, VIDEO_HEIGHT);
			this.boxCamera.BackColor = Color.White;

			btnClose.Click += new System.EventHandler(this.btnClose_Click);

			btn3 = new Common.ibutton(new Size(35,35), Color.White, Color.DeepPink);
			btn5 = new Common.ibutton(new Size(35,35), Color.White, Color.DeepPink);

			btn3.Text = "3";
			btn5.Text = "5";

			btn3.Location = new Point(100,0);
			btn5.Location = new Point(150,0);
			btn3.Click += new System.EventHandler(this.btn3_Click);
			btn5.Click += new System.EventHandler(this.btn5_Click);

			this.Controls.Add(this.boxCamera);
			this.Controls.Add(this.pbTitle);
			this.pbTitle.Controls.Add(this.lblTitle);
			this.pbTitle.Controls.Add(this.pbInfo);

			this.pbTitle.BringToFront();
			this.pbTitle.Update();

			// Fresh screen caps are read here and reapplied to the form's location and size after
			// the controls are added.
			INSScreenTool.ScreenCaps sc = INSScreenTool.GetScreenCaps();
			this.Location = new Point(0, 0);
			this.Size = new Size(sc.LogicalScreenWidth, sc.LogicalScreenHeight);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;

			this.boxCamera.Paint += new PaintEventHandler(boxCamera_Paint);
			this.FormClosing += new FormClosingEventHandler(camera_FormClosing);

			// One-shot timer fires 500 ms after construction on a thread-pool thread;
			// timerStarter_Elapsed marshals its work onto the UI thread with Invoke.
			System.Timers.Timer timerStarter = new System.Timers.Timer();
			timerStarter.Interval = 500;
			timerStarter.Enabled = true;
			timerStarter.AutoReset = false;
			timerStarter.Elapsed += new ElapsedEventHandler(timerStarter_Elapsed);

			//Windows 10 1607 or higher versions use this transitional solution.
			if (IsWinVer1607 == true)
			{
				try
				{
					// On the graph path the reader gets the same arguments as on the timer path,
					// and its screenToBlit control then serves as the VMR-9 clipping window.
					qrreader = new INSCamera.QRRecognitionCamera(this, boxCamera,
											0, 1, VIDEO_WIDTH, VIDEO_HEIGHT,
											new RecognizedDelegate(
											QR_Process_When_Recognized));
					if (qrreader != null)
					{
						// When Start returns false the user is told and the constructor returns
						// without building the graph.
						isReaderOk = qrreader.Start();
						if (isReaderOk == false)
						{
							Common.imessage msg = new Common.imessage("", TXT_ERR_INIT, Common.imessage.iIMessageButtons.OK);
							msg.ShowDialog();

							return;
						}
					}
					// Any exception ends in the same error message. Either way isReaderOk is then
					// false, and camera_Load closes the form.
					BuildGraph(qrreader.screenToBlit);
				}
				catch (System.Exception e0)
				{
					// Any exception from creating the reader or from BuildGraph ends here with the
					// same message.
					Common.imessage msg = new Common.imessage("", TXT_ERR_INIT, Common.imessage.iIMessageButtons.OK);
					msg.ShowDialog();

					isReaderOk = false;
				}
			}
		}

		#region Methods

		//for Build Version Check.
		private string BuildBranch()
		{
			// Each registry helper opens HKLM\SOFTWARE\Microsoft\Windows NT\CurrentVersion and
			// reads one value; GetValue returns null for a missing value, which the string casts
			// pass through.
			RegistryKey r = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
			string sKeyValue = (string)r.GetValue("BuildBranch");

			return sKeyValue;
		}

		private string ReleaseId()
		{
			RegistryKey r = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
			string sKeyValue = (string)r.GetValue("ReleaseId");

			return sKeyValue;
		}

		private string CurrentBuild()
		{
			RegistryKey r = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
			string sKeyValue = (string)r.GetValue("CurrentBuild");

			return sKeyValue;
		}

		private int CurrentUBR()
		{
			RegistryKey r = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");
			// Unboxing a missing UBR value to int throws, which the constructor's catch turns into
			// UnknownNotSupported.
			int sKeyValue = (int)r.GetValue("UBR");

			return sKeyValue;
		}

		#region Initializing

		/// <summary>
		/// Runs once, 500 ms after construction, and does the reader start-up work that the
		/// constructor skips on the timer path.
		/// </summary>
		private void timerStarter_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			this.Invoke(new Action(() =>
			{
				//initialize camera when the transitional solution is not used.
				if (IsWinVer1607 == false)
				{
					qrreader = new INSCamera.QRRecognitionCamera(this, boxCamera,
											0, 1, VIDEO_WIDTH, VIDEO_HEIGHT,
											new RecognizedDelegate(
											QR_Process_When_Recognized));
					if (qrreader != null)
					{
						isReaderOk = qrreader.Start();
						if (isReaderOk == false)
						{
							Common.imessage msg = new Common.imessage("", TXT_ERR_INIT, Common.imessage.iIMessageButtons.OK);
							msg.ShowDialog();

							// A failed start closes the form right away, so the caller's dialog
							// returns with the default result.
							Close();
							return;
						}
					}
				}
				else
				{
					// On the graph path the reader already exists; this only resizes its screen to
					// its own nWidth and nHeight.
					qrreader.ResizeScreen(qrreader.nWidth, qrreader.nHeight);
				}
			}));
		}

		#endregion

		#region Events.
		/// <summary>
		/// Only the reader path repaints here; on the graph path the VMR-9 draws the video itself.
		/// </summary>
		private void boxCamera_Paint(object sender, PaintEventArgs e)
		{
			if ((IsWinVer1607 == false) && (qrreader != null))
			{
				qrreader.Repaint();
			}
		}

		/// <summary>
		/// Set to the count passed to the recognition callback before any parsing, so it holds even
		/// when parsing fails.
		/// </summary>
		public int countQR = 0;

		/// <summary>
		/// Stops the reader first, then on the graph path stops and releases the DirectShow
		/// objects.
		/// </summary>
		private void camera_FormClosing(Object sender, FormClosingEventArgs e)
		{
			if (qrreader != null)
			{
				qrreader.Stop();
			}

			//Windows 10 1607 or higher versions use this transitional solution.
			if (IsWinVer1607 == true)
			{
				CloseInterfaces();
			}
		}

		/// <summary>
		/// Closing with Cancel lets the caller tell a user cancel apart from a read failure (Abort)
		/// or success (OK).
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void btn5_Click(object sender, EventArgs e)
		{
			//5種
			string sttr = "2/-/121000017/140311/0703/DAA-NHW20/0076/- /- /0050/10/096/2/0/H/0001/-   /070302/012/水戸 335ほ5500/A/NHW20-3246685/1NZ-3CM/1";

			QR_Process_When_Recognized(5, sttr);
		}

		private void btn3_Click(object sender, EventArgs e)
		{
			//3種
			string sttr = "K/31/- /079180052/141017/9599/E-H56A/0051/-/-/0038/-/-/-/-/-/-/-/999999K/22/水戸 580ふ433/1/H56A-5016366/4A30/1/K02/水戸 580ふ433/H56A-5016366/079180052";

			QR_Process_When_Recognized(3, sttr);
		}

		// callback from recognizer.
		private void QR_Process_When_Recognized(int count, string str)
		{
			// Passed to the reader as a RecognizedDelegate; count selects the field layout (3 or
			// 5) and str is the raw code text. Any failure, such as an unsupported count, too few
			// fields, a non-numeric first field in the 5 layout or a KATASIKI field shorter than
			// five characters, ends in DialogResult.Abort.
			try
			{
				Char[] splitChar = { '/' };

				// All indices start at -1 and are replaced below; a count other than 3 or 5 throws
				// before any is used.
				int shasyo_index = -1;
				int car_number_index = -1;
				int type_index = -1;
				int yuukou_kigen_index = -1;
				int sitei_ruibetsu_index = -1;
				int shounendo_index = -1;
				int type_engine_index = -1;

				countQR = count;

				if (count == 3)
				{
					type_engine_index = SEQ_3_TYPE_ENGINE;

					car_number_index = SEQ_3_CAR_NUMBER;
					shasyo_index = SEQ_3_SHATAIBANGOU;

					type_index = SEQ_3_TYPE;
					shounendo_index = SEQ_3_SHONENDO;

					sitei_ruibetsu_index = SEQ_3_KATASIKI_SITEI_RUIBETU;

					yuukou_kigen_index = SEQ_3_YUUKOU_KIGEN;
				}
				else if (count == 5)
				{
					type_engine_index = SEQ_5_TYPE_ENGINE;

					car_number_index = SEQ_5_CAR_NUMBER;
					shasyo_index = SEQ_5_SHATAIBANGOU;

					type_index = SEQ_5_TYPE;
					shounendo_index = SEQ_5_SHONENDO;

					sitei_ruibetsu_index = SEQ_5_KATASIKI_SITEI_RUIBETU;

					yuukou_kigen_index = SEQ_5_YUUKOU_KIGEN;
				}
				else
				{
					throw new System.ArgumentOutOfRangeException("count");
				}

				// parse flag has 1 or not.
				string[] words = str.Split(splitChar);
				int nLength = words.Length;

				// For the 5 layout a first field of "1" shifts two indices: CAR_NUMBER goes from
				// 19 to 18 and TYPE_ENGINE from 22 to 21.
				if (count == 5)
				{
					string strFirst = words[0];
					// int.Parse throws for a non-numeric first field, which leads to the Abort
					// branch.
					int nType = int.Parse(strFirst);

					if (nType == 1) {			// if has 1s at first flag, it must move 1 location !
						type_engine_index--;
						car_number_index--;
					}
				}

				//Car Back Number(ナンバープレート）
				strReadedCarNumber = words[car_number_index].ToString();

				//Shatai Bangou
				strReadedShatai = words[shasyo_index].ToString();

				//Shounendo
				strReadedShonendo = words[shounendo_index].ToString();

				//型式記号編号
				strReadedType = words[type_index].ToString();

				strReadedTypeEngine = words[type_engine_index].ToString();

				strReadedYuukou = words[yuukou_kigen_index].ToString();

				strReadedSitei = words[sitei_ruibetsu_index].ToString();
				// Splits the field at its fifth character: "ABCDE123" gives Sitei "ABCDE" and
				// Rubetu "123", and a field of exactly five characters gives an empty Rubetu.
				strReadedRubetu = strReadedSitei.Substring(5);
				strReadedSitei = strReadedSitei.Substring(0, 5);

				// OK is set only after every field has been read without an exception.
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch (System.Exception e0)
			{
				this.DialogResult = DialogResult.Abort;
				this.Close();
			}
		}
		#endregion

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();

            // 
            // camera
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "camera";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.camera_FormClosing);
            this.Load += new System.EventHandler(this.camera_Load);
            this.ResumeLayout(false);
        }
        #endregion

		#region QR CodeFind Rectangular

		/// <summary>
		/// Divisor that scales the guide-line thickness and inset with VIDEO_WIDTH; public, so
		/// callers can change it before DrawQrCodeAreasRect runs.
		/// </summary>
		public float QrBoundaryLineWidthDevide = 160;
		/// <summary>
		/// Draws two guide rectangles, blue then red. With VIDEO_WIDTH 1280, SIZE_WIDTH 1210 and
		/// TITLE_H 100: lesserY = 260 and inset = (int)(1280*1.5/160) = 12, so the first spans x
		/// 242 to 1269 and y 12 to 260, and the second spans x 81 to 1269 and y 368 to 628, both
		/// drawn 24 pixels thick.
		/// </summary>
		public void DrawQrCodeAreasRect()
		{
			float lineWidth = 1.5f;
			int lesserY = VIDEO_WIDTH * 130 / 640;

			//I just want a rectangle circumscribes Qr Code.
			int pointX1 = VIDEO_WIDTH - SIZE_WIDTH + (SIZE_WIDTH / 7);
			int pointY1 = (int)((float)VIDEO_WIDTH * lineWidth / QrBoundaryLineWidthDevide);
			int pointX2 = (int)((float)VIDEO_WIDTH + 1 - (VIDEO_WIDTH * lineWidth / QrBoundaryLineWidthDevide));
			int pointY2 = (int)(pointY1);
			int pointX3 = pointX2;
			int pointY3 = lesserY;
			int pointX4 = pointX1;
			int pointY4 = pointY3;

			// On the graph path the square goes into the alpha bitmap, which needs
			// CreateAlphaBitmap before and UpdateAlphaBitmap after; otherwise the reader's manager
			// draws a rectangle built from the corners.
			if (IsWinVer1607)
			{
				DrawSquareOnAlphaBitmap(new Point(pointX1, pointY1), new Point(pointX2, pointY2),
				new Point(pointX3, pointY3), new Point(pointX4, pointY4), (int)((float)VIDEO_WIDTH * lineWidth * 2 / QrBoundaryLineWidthDevide), Color.Blue);
			}
			else
			{
				qrreader.manager.DrawRectangle(new Rectangle(pointX1, pointY1, pointX2 - pointX1, pointY3 - pointY1), 
					(int)((float)VIDEO_WIDTH * lineWidth * 2 / QrBoundaryLineWidthDevide), Color.Blue);
			}

			pointX1 = (VIDEO_WIDTH - SIZE_WIDTH - 1) + (int)((float)VIDEO_WIDTH * lineWidth / QrBoundaryLineWidthDevide);
			pointY1 = VIDEO_WIDTH * 3 / 8 - (TITLE_H + (int)((float)VIDEO_WIDTH * lineWidth / QrBoundaryLineWidthDevide));
			// pointX3 still holds the first rectangle's right edge here, so both rectangles share
			// it.
			pointX2 = pointX3;
			pointY2 = pointY1;
			pointX3 = pointX2;
			pointY3 = pointY1 + lesserY;
			pointX4 = pointX1;
			pointY4 = pointY3;

			if (IsWinVer1607)
			{
				DrawSquareOnAlphaBitmap(new Point(pointX1, pointY1), new Point(pointX2, pointY2),
					new Point(pointX3, pointY3), new Point(pointX4, pointY4), (int)((float)VIDEO_WIDTH * lineWidth * 2 / QrBoundaryLineWidthDevide), Color.Red);
			}
			else
			{
				qrreader.manager.DrawRectangle(new Rectangle(pointX1, pointY1, pointX2 - pointX1, pointY3 - pointY1), 
					(int)((float)VIDEO_WIDTH * lineWidth * 2 / QrBoundaryLineWidthDevide), Color.Red);
			}
		}

		#endregion

		#region Device Interface Methods

		#region Extra Device and filter creator, how to control Graph etc..
		/// <summary>
		/// Builds source pin, DmoFlip DMO, sample grabber (RGB24, BufferCB) and windowless VMR-9 in
		/// that order. Each failing HRESULT throws, which the constructor catches.
		/// </summary>
		void BuildGraph(Control hControl)
		{
			int hr;

			IBaseFilter ibfDMOWrapper = null;
			IDMOWrapperFilter iDMO = null;

			ICaptureGraphBuilder2 capGraph = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();

			graphBuilder = (IFilterGraph2)new FilterGraph();

			hr = capGraph.SetFiltergraph(graphBuilder);
			DsError.ThrowExceptionForHR(hr);

			// Always uses the first video input device found; no device is an exception.
			DsDevice[] capDevices = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
			if (capDevices.Length < 1)
			{
				throw new Exception("This sample requires a capture device.  If you don't have a capture device, change the BuildGraph routine to use AddSourceFilter and use a file.");
			}
			hr = graphBuilder.AddSourceFilterForMoniker(capDevices[0].Mon, null, "Video Input Device", out ibfSource);
			DsError.ThrowExceptionForHR(hr);

			// Still Pin
			IPin pPin1 = DsFindPin.ByCategory(ibfSource, PinCategory.Still, 0);
			IPin pPin2 = null;

			// Preview Pin.
			if (pPin1 == null )
			{
				pPin1 = DsFindPin.ByCategory(ibfSource, PinCategory.Preview, 0);
			}

			// The pin feeding the DMO is tried in order: the source's Still pin, its Preview pin,
			// then the Preview pin of a SmartTee attached to the Capture pin.
			if (pPin1 == null )
			{
				IPin pCap = null;
				IPin pTee = null;

				// A SmartTee splits the source's Capture pin into Preview and Capture outputs for
				// devices without a preview pin of their own.
				IBaseFilter iSmartTee = (IBaseFilter) new SmartTee();

				try
				{
					hr = graphBuilder.AddFilter(iSmartTee, "SmartTee");
					DsError.ThrowExceptionForHR(hr);

					// Connect our source filter to our tee. Note that the category
					// is 'capture' and not 'preview'.
					pCap = DsFindPin.ByCategory(ibfSource, PinCategory.Capture, 0);
					pTee = DsFindPin.ByDirection(iSmartTee, PinDirection.Input, 0);
					hr = graphBuilder.Connect(pCap, pTee);
					DsError.ThrowExceptionForHR(hr);

					// Get the preview pin from the smart tee
					pPin1 = DsFindPin.ByName( iSmartTee, "Preview" );

					//SmartTee の Capture ピンを取得する。
					pPin2 = DsFindPin.ByName(iSmartTee, "Capture");

					// We can now set the capture format
					SetConfigParms(pCap, QRRecognitionCamera.nVideoWidth, QRRecognitionCamera.nVideoHeight, 24);
				}
				finally
				{
					if (pCap != null)
					{
						Marshal.ReleaseComObject(pCap);
					}
					if (pCap != pTee)
					{
						Marshal.ReleaseComObject(pTee);
					}
					if (pCap != iSmartTee)
					{
						Marshal.ReleaseComObject(iSmartTee);
					}
				}
			}
			else
			{
				IAMVideoControl pAMVidControl = ibfSource as IAMVideoControl;

				pPin2 = DsFindPin.ByCategory( ibfSource, PinCategory.Capture, 0 );

				// We can now set the capture format
				SetConfigParms(pPin1, QRRecognitionCamera.nVideoWidth, QRRecognitionCamera.nVideoHeight, 24);
			}

			// The DMO wrapper hosts the DMO named "DmoFlip", found by name among video-effect
			// DMOs; SetDMOParams then sets its parameter 0 to 3.
			ibfDMOWrapper = (IBaseFilter)new DMOWrapperFilter();
			iDMO = (IDMOWrapperFilter)ibfDMOWrapper;

			Guid classID = FindGuid("DmoFlip", DMOCategory.VideoEffect);
			hr = iDMO.Init(classID, DMOCategory.VideoEffect);
			DMOError.ThrowExceptionForHR(hr);

			SetDMOParams(ibfDMOWrapper);

			IPin pIn  = DsFindPin.ByDirection(ibfDMOWrapper, PinDirection.Input, 0);
			IPin pOut = DsFindPin.ByDirection(ibfDMOWrapper, PinDirection.Output, 0);

			hr = graphBuilder.AddFilter(ibfDMOWrapper, "DMO Filter");
			DsError.ThrowExceptionForHR(hr);

			// create sample grabber filter related pins.
			ISampleGrabber sampGrabber = null;
			IPin pSmpIn = null;
			IPin pSmpOut = null;

			// The grabber's media type is set before its pins are connected, so only RGB24 video
			// can connect to it.
			sampGrabber = (ISampleGrabber) new SampleGrabber();
			IBaseFilter filter = sampGrabber as IBaseFilter;
			ConfigureSampleGrabber(sampGrabber);
			pSmpIn  = DsFindPin.ByDirection(filter, PinDirection.Input, 0);
			pSmpOut = DsFindPin.ByDirection(filter, PinDirection.Output, 0);

			// Add the sample grabber to the graph
			hr = graphBuilder.AddFilter(filter, "Ds.NET Grabber");
			DsError.ThrowExceptionForHR(hr);

			// Connections run source pin to DMO input, DMO output to grabber input, then grabber
			// output to VMR-9 input; the VMR-9 is configured before it is added and connected.
			hr = graphBuilder.Connect(pPin1, pIn);
			DsError.ThrowExceptionForHR(hr);

			// Connect the DMO output to the sample grabber.
			hr = graphBuilder.Connect(pOut, pSmpIn);
			DsError.ThrowExceptionForHR(hr);
			//create filter object.
			vmr9 = (IBaseFilter) new VideoMixingRenderer9();

			// Configure and add the VMR-9 to the graph.
			ConfigureVMR9InWindowlessMode(hControl);

			hr = graphBuilder.AddFilter(vmr9, "Video Mixing Renderer 9");
			DsError.ThrowExceptionForHR(hr);

			IPin pOut2 = DsFindPin.ByDirection(vmr9, PinDirection.Input, 0);

			//connect pins.
			hr = graphBuilder.Connect(pSmpOut, pOut2);
			DsError.ThrowExceptionForHR(hr);

			// Sets the focus only when the source exposes IAMCameraControl. Otherwise the call
			// does nothing.
			SetCameraFocusManual(300);
		}

		/// <summary>
		/// The focus value is passed to Set unchanged and in manual mode; the range from GetRange
		/// is read but not used to clamp it.
		/// </summary>
		public void SetCameraFocusManual(int nFocusLength)
		{
			IAMCameraControl pAMCameraControl = ibfSource as IAMCameraControl;
			if (pAMCameraControl == null)
			{
				return;
			}

			int min = 1000;
			int max = -1000;
			int stp = 0;
			int deff = -100;
			CameraControlFlags fl = CameraControlFlags.None;

			pAMCameraControl.GetRange(CameraControlProperty.Focus, out min, out max, out stp, out deff, out fl);
			pAMCameraControl.Set(CameraControlProperty.Focus, nFocusLength, CameraControlFlags.Manual);
		}

		/// <summary>
		/// Sets up the VMR-9 to draw without its own window, clipped to hControl, and records the
		/// scaling between the control and the capture size on the reader.
		/// </summary>
		private void ConfigureVMR9InWindowlessMode(Control hControl)
		{
			int hr = 0;

			//VMR9 filter object initializing.
			IVMRFilterConfig9 filterConfig = (IVMRFilterConfig9)vmr9;

			//set number of streams from filter way.
			hr = filterConfig.SetNumberOfStreams(2);
			DsError.ThrowExceptionForHR(hr);

			//set rendering mode.
			hr = filterConfig.SetRenderingMode(VMR9Mode.Windowless);
			DsError.ThrowExceptionForHR(hr);

			//set up interface instance.
			windowlessCtrl = (IVMRWindowlessControl9)vmr9;

			//set control's handle.
			hr = windowlessCtrl.SetVideoClippingWindow(hControl.Handle);
			DsError.ThrowExceptionForHR(hr);

			//set render position.
			hr = windowlessCtrl.SetVideoPosition(null, DsRect.FromRectangle(hControl.ClientRectangle));
			DsError.ThrowExceptionForHR(hr);

			//set view mode.
			hr = windowlessCtrl.SetAspectRatioMode(VMR9AspectRatioMode.None);
			DsError.ThrowExceptionForHR(hr);

			//set ratio.
			qrreader.xRatio = (float)hControl.ClientRectangle.Width / (float)QRRecognitionCamera.nVideoWidth;
			qrreader.yRatio = (float)hControl.ClientRectangle.Height / (float)QRRecognitionCamera.nVideoHeight;
		}

		// set configure camera mode.
		void SetConfigParms(IPin pStill, int iWidth, int iHeight, short iBPP)
		{
			// Reads the pin's current format, replaces only those of width, height and bit depth
			// that are greater than zero, and writes it back; passing 0 or less keeps the device's
			// value.
			int hr;

			AMMediaType media;

			IAMStreamConfig videoStreamConfig = pStill as IAMStreamConfig;

			hr = videoStreamConfig.GetFormat(out media);
			DsError.ThrowExceptionForHR(hr);

			try
			{
				// copy out the videoinfoheader
				VideoInfoHeader v = new VideoInfoHeader();
				Marshal.PtrToStructure(media.formatPtr, v);

				// if overriding the width, set the width
				if (iWidth > 0)
				{
					v.BmiHeader.Width = iWidth;
				}

				// if overriding the Height, set the Height
				if (iHeight > 0)
				{
					v.BmiHeader.Height = iHeight;
				}

				// if overriding the bits per pixel
				if (iBPP > 0)
				{
					v.BmiHeader.BitCount = iBPP;
				}

				// copy the data back into unmanaged memory.
				Marshal.StructureToPtr(v, media.formatPtr, false);

				// apply changes.
				hr = videoStreamConfig.SetFormat(media);
				DsError.ThrowExceptionForHR(hr);
			}
			finally
			{
				// The media type from GetFormat is freed even when SetFormat fails.
				DsUtils.FreeAMMediaType(media);
				media = null;
			}
		}

		/// <summary>
		/// SetCallback mode 1 makes the grabber call BufferCB with a pointer to each frame's bytes
		/// rather than SampleCB.
		/// </summary>
		void ConfigureSampleGrabber(ISampleGrabber sampGrabber)
		{
			int hr;

			AMMediaType media = new AMMediaType();

			media.majorType = MediaType.Video;
			media.subType = MediaSubType.RGB24;
			media.formatType = FormatType.VideoInfo;
			hr = sampGrabber.SetMediaType(media);
			DsError.ThrowExceptionForHR(hr);

			DsUtils.FreeAMMediaType(media);
			media = null;

			// Configure the samplegrabber callback
			hr = sampGrabber.SetCallback(this, 1);
			DsError.ThrowExceptionForHR(hr);
		}

		/// <summary>
		/// Enumerates DMOs of the category one at a time until a name equals gn. The loop stops on
		/// a match or when Next stops returning 0; S_FALSE at the end passes ThrowExceptionForHR,
		/// so the hr != 0 check is what reports a missing DMO.
		/// </summary>
		Guid FindGuid( string gn, Guid cat)
		{
			int hr;

			IEnumDMO ienDMO;
			Guid[] gArray = new Guid[1];
			string[] sArray = new string[1];

			hr = DMOUtils.DMOEnum(cat, DMOEnumerator.None, 0, null, 0, null, out ienDMO);
			DMOError.ThrowExceptionForHR(hr);

			try
			{
				// Locate the DMO by its name
				do
				{
					hr = ienDMO.Next(1, gArray, sArray, IntPtr.Zero);
				}
				while ((hr == 0) && (sArray[0] != gn));
				DMOError.ThrowExceptionForHR(hr);

				// If a DMO was found, return its guid.
				if (hr != 0)
				{
					throw new Exception("Cannot find " + gn);
				}
			}
			finally
			{
				Marshal.ReleaseComObject(ienDMO);
			}

			// Return the guid of the dmo.
			return gArray[0];
		}

		void ConfigVideo(IVideoWindow ivw, Control hControl)
		{
			int hr = ivw.put_Owner(hControl.Handle);
			DsError.ThrowExceptionForHR(hr);

			hr = ivw.put_WindowStyle(unchecked(WindowStyle.Child | WindowStyle.ClipSiblings | WindowStyle.ClipChildren));
			DsError.ThrowExceptionForHR(hr);

			hr = ivw.put_Visible(OABool.True);
			DsError.ThrowExceptionForHR( hr );

			Rectangle rc = hControl.ClientRectangle;
			hr = ivw.SetWindowPosition(0, 0, rc.Right, rc.Bottom);
			DsError.ThrowExceptionForHR(hr);
		}
		#endregion

		#region DMO Control code.
		/// <summary>
		/// Walks the DMO's parameter info and text and queries its time formats, each failing
		/// HRESULT throwing; only the final SetParam changes the DMO.
		/// </summary>
		void SetDMOParams(IBaseFilter dmoWrapperFilter)
		{
			int hr;
			Guid pCLSID;
			int iPropInPin;
			int iCounts;

			ParamInfo piPitch;

			IMediaParamInfo iMpInfo = dmoWrapperFilter as IMediaParamInfo;

			hr = iMpInfo.GetParamCount(out iCounts );
			DMOError.ThrowExceptionForHR(hr);

			// Iterate through the parameters.
			for (int i = 0; i < iCounts ; i++)
			{
				hr = iMpInfo.GetParamInfo(i, out piPitch);
				DMOError.ThrowExceptionForHR(hr);

				// Get the default string.
				IntPtr ip;
				hr = iMpInfo.GetParamText(0, out ip);
				DMOError.ThrowExceptionForHR(hr);

				try
				{
					string ParamName;
					string ParamUnits;
					string[] ParamEnum;

					// Parse the text, specific to each param.
					ParseParamText(ip, out ParamName, out ParamUnits, out ParamEnum);
				}
				finally
				{
					//release data.
					Marshal.FreeCoTaskMem(ip);
				}
			}

			hr = iMpInfo.GetCurrentTimeFormat(out pCLSID, out iPropInPin);
			DMOError.ThrowExceptionForHR(hr);

			hr = iMpInfo.GetSupportedTimeFormat(0, out pCLSID);
			DMOError.ThrowExceptionForHR(hr);

			// set the first parameter to 3
			MPData x = new MPData();
			x.vInt = 3;
			m_param = dmoWrapperFilter as IMediaParams;
			hr = m_param.SetParam(0, x);
			DMOError.ThrowExceptionForHR(hr);
		}

		// An art project to parse the MPT_STRING data returned by GetParamText
		void ParseParamText(IntPtr ip, out string ParamName, out string ParamUnits, out string[] ParamEnum)
		{
			// MPT_STRING text is a run of null-terminated UTF-16 strings: name, units, then enum
			// values ending with an empty string. Each step moves the pointer (Length+1)*2 bytes,
			// so a name of "Rate" moves it 10 bytes; the first loop counts the enum values, the
			// second reads them.
			int i = 0;

			ParamName = Marshal.PtrToStringUni(ip);
			ip = new IntPtr(ip.ToInt32() + (ParamName.Length + 1) * 2);

			ParamUnits = Marshal.PtrToStringUni(ip);
			ip = new IntPtr(ip.ToInt32() + (ParamUnits.Length + 1) * 2);

			string t;
			IntPtr ipTemp = ip;
			while (Marshal.ReadInt16(ipTemp) != 0)
			{
				t = Marshal.PtrToStringUni(ipTemp);
				ipTemp = new IntPtr(ipTemp.ToInt32() + (t.Length + 1) * 2);
				i++;
			}

			ParamEnum = new string[i];
			for (int j = 0; j < i; j++)
			{
				ParamEnum[j] = Marshal.PtrToStringUni(ip);
				ip = new IntPtr(ip.ToInt32() + (ParamEnum[j].Length + 1) * 2);
			}
		}
		#endregion

		#region Others

		#region Alpha Bitmap Operation.
		/// <summary>
		/// 透過ビットマップDCを初期化し、ハンドルを設定する
		/// </summary>
		private void InitAlphaBitmap()
		{
			// Only forgets the handles; it does not free them, so it belongs before any handles
			// are created.
			hAlphaDC = System.IntPtr.Zero;
			hDefaultAlphaBitmap = System.IntPtr.Zero;
			hAlphaBitmap = System.IntPtr.Zero;
		}

		/// <summary>
		/// 透過ビットマップDCを開放するルーチン
		/// </summary>
		private void DeleteAlphaBitmap()
		{
			// The default bitmap is selected back into the DC before the overlay bitmap is
			// deleted, since GDI cannot delete a bitmap still selected into a DC; the fields are
			// zeroed in every case.
			if ((hAlphaDC != System.IntPtr.Zero)
				 && (hAlphaBitmap != System.IntPtr.Zero)
				 && (hDefaultAlphaBitmap != System.IntPtr.Zero))
			{
				SelectObject(hAlphaDC, hDefaultAlphaBitmap);
				DeleteObject(hAlphaBitmap);
				DeleteDC(hAlphaDC);
			}

			hAlphaDC = System.IntPtr.Zero;
			hAlphaBitmap = System.IntPtr.Zero;
			hDefaultAlphaBitmap = System.IntPtr.Zero;
		}

		/// <summary>
		/// 透過ビットマップを作成する
		/// </summary>
		/// <param name="hControl"></param>
		private void CreateAlphaBitmap(Control hControl)
		{
			// Creates a memory DC and a bitmap the size of the control, then gives the VMR-9 an
			// overlay that covers the whole video (normalized 0 to 1), fully opaque except where
			// pixels match the source colour key.
			if (windowlessCtrl != null)
			{
				System.Drawing.Graphics gp = System.Drawing.Graphics.FromHwnd(hControl.Handle);
				IntPtr hdc = gp.GetHdc();
				IntPtr hMemDC = CreateCompatibleDC(hdc);
				IntPtr hBitmap = CreateCompatibleBitmap(hdc, hControl.ClientRectangle.Width, hControl.ClientRectangle.Height);
				IntPtr hDefaultBitmap = SelectObject(hMemDC, hBitmap);

				// 透過ビットマップの生成
				alphaBmp.dwFlags = VMR9AlphaBitmapFlags.SrcColorKey | VMR9AlphaBitmapFlags.hDC
					| VMR9AlphaBitmapFlags.FilterMode;
				alphaBmp.hdc = hMemDC;
				alphaBmp.rSrc = new DsRect(0, 0, hControl.ClientRectangle.Width, hControl.ClientRectangle.Height);
				alphaBmp.rDest = new NormalizedRect(0, 0, 1, 1);
				alphaBmp.dwFilterMode = VMRMixerPrefs.PointFiltering;
				alphaBmp.fAlpha = 1;

				// mixerBitmap is assigned here, and UpdateAlphaBitmap relies on it.
				mixerBitmap = (IVMRMixerBitmap9)vmr9;
				int hr = mixerBitmap.SetAlphaBitmap(ref alphaBmp);
				DsError.ThrowExceptionForHR(hr);
				gp.ReleaseHdc(hdc);
				gp.Dispose();
			}
		}

		/// <summary>
		/// EVRウインドウをリサイズした時に呼び出す
		/// </summary>
		/// <param name="hControl"></param>
		public void ResetAlphaBitmap(Control hControl)
		{
			// Replaces the overlay DC and bitmap with new ones sized to the control, keeping the
			// first default bitmap and deleting the previous overlay bitmap and DC. The mixer only
			// sees the change after UpdateAlphaBitmap.
			if (windowlessCtrl != null)
			{
				System.Drawing.Graphics gp = System.Drawing.Graphics.FromHwnd(hControl.Handle);
				IntPtr hdc = gp.GetHdc();
				IntPtr hMemDC = CreateCompatibleDC(hdc);
				IntPtr hBitmap = CreateCompatibleBitmap(hdc, hControl.ClientRectangle.Width, hControl.ClientRectangle.Height);
				IntPtr hDefaultBitmap = SelectObject(hMemDC, hBitmap);

				if (hDefaultAlphaBitmap == System.IntPtr.Zero)
					hDefaultAlphaBitmap = hDefaultBitmap;
				if (hAlphaBitmap != System.IntPtr.Zero)
				{
					DeleteObject(hAlphaBitmap);
				}
				hAlphaBitmap = hBitmap;

				if (hAlphaDC != System.IntPtr.Zero)
					DeleteDC(hAlphaDC);
				hAlphaDC = hMemDC;

				alphaBmp.rSrc = new DsRect(0, 0, hControl.ClientRectangle.Width, hControl.ClientRectangle.Height);
				alphaBmp.hdc = hMemDC;

				gp.ReleaseHdc(hdc);
				gp.Dispose();
			}
		}

		/// <summary>
		/// ビットマップを設定する
		/// </summary>
		public void UpdateAlphaBitmap()
		{
			// Pushes the current alphaBmp to the mixer; the returned HRESULT is not checked.
			int hr = mixerBitmap.SetAlphaBitmap(ref alphaBmp);
		}

		/// <summary>
		/// 透過ビットマップに四角を描画する
		/// </summary>
		public void DrawSquareOnAlphaBitmap(Point ptLeftTop, Point ptRightTop, Point ptRightBottom, Point ptLeftBottom, int iLineWidth, Color color)
		{
			// Draws into the overlay's memory DC; nothing shows on the video until
			// UpdateAlphaBitmap pushes the bitmap again.
			if (windowlessCtrl != null)
			{
				Graphics gp = Graphics.FromHdc(alphaBmp.hdc);
				SolidBrush br = new SolidBrush(color);
				Pen pen = new Pen(br, iLineWidth);
				gp.DrawPolygon(pen, new Point[] { ptLeftTop, ptRightTop, ptRightBottom, ptLeftBottom });
				gp.Dispose();
			}
		}
		#endregion

		#region Sample Grabber Callback
		/// <summary>
		/// With callback mode 1 the grabber calls BufferCB instead; this only releases the sample
		/// and returns.
		/// </summary>
		int ISampleGrabberCB.SampleCB(double SampleTime, IMediaSample pSample)
		{
			Marshal.ReleaseComObject( pSample );
			return 0;
		}

		/// <summary>
		/// Runs on the streaming thread for every frame but copies only when the reader has set
		/// WantImageCapture, clearing it first so each request gets one frame. The buffer is copied
		/// BufferLen bytes at a time into bmpCapture, flipped vertically (Rotate180FlipX) because
		/// RGB24 frames arrive bottom-up, and ImageReady wakes the reader; a failed copy is
		/// swallowed and ImageReady is not set.
		/// </summary>
		int ISampleGrabberCB.BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen)
		{
			if (qrreader.WantImageCapture)
			{
				qrreader.WantImageCapture = false;

				try
				{
					System.Drawing.Imaging.BitmapData bmp = qrreader.bmpCapture.LockBits(qrreader.bmpCaptureRect,
						System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					CopyMemory(bmp.Scan0, pBuffer, BufferLen);
					qrreader.bmpCapture.UnlockBits(bmp);
					qrreader.bmpCapture.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipX);
					qrreader.ImageReady.Set();
				}
				catch (Exception er)
				{
				}
			}
			return 0;
		}
		#endregion

		#region import move startup...

		/// <summary>
		/// RtlMoveMemory copies Length bytes between unmanaged pointers; BufferCB uses it to move
		/// frame data into the locked bitmap.
		/// </summary>
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
		private static extern void CopyMemory(IntPtr Destination, IntPtr Source, [MarshalAs(UnmanagedType.U4)] int Length);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int cx, int cy);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("user32.dll", EntryPoint = "#2507")]
		private static extern bool SetAutoRotation(bool bEnable);
		#endregion

		#region Use on form loaded event

		private void camera_Load(object sender, EventArgs e)
		{
			//Windows 10 1607 or higher versions use this transitional solution.
			if (IsWinVer1607 == true)
			{
				// The constructor could not start the camera and has told the user. Closing here,
				// not in the constructor, lets the caller's ShowDialog return, and FormClosing stops
				// the reader's timer.
				if (isReaderOk == false)
				{
					Close();
					return;
				}
				// Starting the graph can fail after construction succeeded; the user then gets the
				// same initialization message and the form closes.
				try
				{
					IMediaControl mc = graphBuilder as IMediaControl;

					// Start the graph
					int hr = mc.Run();
					DsError.ThrowExceptionForHR(hr);
				}
				catch (Exception e0)
				{
					Common.imessage msg = new Common.imessage("", TXT_ERR_INIT, Common.imessage.iIMessageButtons.OK);
					msg.ShowDialog();

					Close();
					return;
				}

				//Alpha channel
				InitAlphaBitmap();
				// The order matters: handles are zeroed, the overlay DC is created and handed to
				// the mixer, rectangles are drawn into it, then UpdateAlphaBitmap makes the mixer
				// pick up the drawing.
				CreateAlphaBitmap(qrreader.screenToBlit);

				DrawQrCodeAreasRect();
				UpdateAlphaBitmap();
			}
		}

		/// <summary>
		/// Close the IGraphBuilder interface
		/// </summary>
		private void CloseInterfaces()
		{
			// Stops the graph, then releases the COM objects one by one inside a single try.
			// Marshal.ReleaseComObject throws on null, so once a field is already null (as on the
			// second FormClosing call) the rest are skipped and the catch ends it quietly.
			try
			{
				//IGraphBuilder.
				if (graphBuilder != null)
				{
					IMediaControl mc = graphBuilder as IMediaControl;

					//Must call Stop event.
					int hr = mc.StopWhenReady();
				}

				//release resources
				if (m_rot != null)
				{
					m_rot.Dispose();
					m_rot = null;
				}

				//release resources
				Marshal.ReleaseComObject(ibfSource);
				ibfSource = null;

				//release resources
				Marshal.ReleaseComObject(graphBuilder);
				graphBuilder = null;

				//release resources
				Marshal.ReleaseComObject(m_param);
				m_param = null;

				//released VideoMixingRenderer.
				Marshal.ReleaseComObject(vmr9);
				vmr9 = null;

				//released VMR9MixerBitmap.
				Marshal.ReleaseComObject(mixerBitmap);
				mixerBitmap = null;

				//released VMR9WindowlessControl.
				Marshal.ReleaseComObject(windowlessCtrl);
				windowlessCtrl = null;
			}
			catch (Exception e0)
			{
			}
		}
		#endregion

		#endregion

		#endregion
	}
}
