/*
 * Holds the state of a report window as one part of a partial class. The fields keep its buttons,
 * text boxes, labels, image and comment slots, the loaded report records, the user list and the
 * keys of the last chosen vehicle. Public string constants supply the system and group label
 * texts. Five setter-only properties copy a string straight into a control. Those controls and
 * carInfoTable must be assigned before a setter runs, or it throws NullReferenceException.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.PropertyGridInternal;
using System.Data.SQLite;
using System.Collections.Concurrent;
using System.Drawing.Drawing2D;
using fenmevik.Common;
using System.Diagnostics;
using Microsoft.Win32;
[assembly: System.Reflection.AssemblyVersion("1.3.1.0")]
namespace fenmevik {
	using Debug=System.Diagnostics.Debug;

	internal partial class window_report_0_1_02 : fenmevik.Common.iwindow {
		public bool DebugMode;
		/// <summary>
		/// These three text and image pairs, for the diagnosis, engine and new-report read buttons,
		/// start as null. They hold a value only after initialization sets them, so code that runs
		/// earlier sees null.
		/// </summary>
		string strDiagReportFileReadBtnName=null;  // 診断レポート・読込ボタン・テキスト：初期化時にセット
		Image imgDiagReportFileReadBtnImage=null;  // 診断レポート・読込ボタン・イメージ：初期化時にセット
		string strEngineReportFileReadBtnName=null;  // エンジン1号機レポート（過去実績データ）・読込ボタン・テキスト：初期化時にセット
		Image imgEngineReportFileReadBtnImage=null;  // エンジン1号機レポート（過去実績データ）・読込ボタン・イメージ：初期化時にセット
		string strNewReportFileReadBtnName=null;  // レポート（新規）・読込ボタン・テキスト：初期化時にセット
		Image imgNewReportFileReadBtnImage=null;  // レポート（新規）・読込ボタン・イメージ：初期化時にセット

		public const string TXT_SYS1="パワートレイン";
		public const string TXT_SYS2="シャーシ";
		public const string TXT_SYS3="ボディ";
		public const string TXT_SYS4="その他";

		// ボタン
		ibutton btnFileRead; // [ファイル読込]ボタン
		ibutton btnLaunchGscanTab; // [エンジン1号機レポート(過去実績データ)]ボタン
		ibutton btnNone; // [レポート（新規）]ボタン
		ibutton btnViewPlayCap; // 情報欄の拡大画像パネルを、参照⇔プレイモードの切り替え可能なボタン
		public ibutton btnCarSearch; // 車検証検索ボタン
		public ibutton btnCarReg; // 車両情報登録ボタン
		ibutton btnSave; // 保存ボタン
		ibutton btnPrint; // 出力ボタン
		System.Windows.Forms.Button btnAdd; // 画像挿入ボタンInsert
		System.Windows.Forms.Button btnAddtwo; // 画像挿入ボタン+起動キーInsert
		System.Windows.Forms.Button btnChange; // 画像編集ボタンEdit
		/// <summary>
		/// The delete, clear-comment and comment-enlarge arrays have MAXIMG slots, one per image.
		/// btnRevimg has 1+MAXIMG slots, one more than the images. Each array starts with every
		/// element null until buttons are created into it.
		/// </summary>
		System.Windows.Forms.Button[] btnDelimg=new Button[MAXIMG]; // 画像削除ボタン
		System.Windows.Forms.Button[] btnDelcom=new Button[MAXIMG]; // コメント欄のテキスト削除ボタン
		System.Windows.Forms.Button[] btnRevimg=new Button[1+MAXIMG]; // 画像拡大ボタン
		System.Windows.Forms.Button[] btnRevcom=new Button[MAXIMG]; // コメント左上の拡大ボタン
		System.Windows.Forms.Button btnLeft; // 送りボタン左
		System.Windows.Forms.Button btnRight; // 送りボタン右
		System.Windows.Forms.Button btnFinish; // 作業完了ボタン
		System.Windows.Forms.Button btnEditSys;
		System.Windows.Forms.Button btnDelSys;
		// 画像削除ボタン(トップ画面のみ)
		PictureBox picBtnPad;  // 画像削除ボタン用の背景不透過PictureBox

		// テキストボックスの枠線をデフォルトの立体格子から単線の柵に変更する為の変数
		BorderStyle BORDERSTYLE_TEXTBOX=BorderStyle.FixedSingle;

		// テキストボックス
		HorizontalAlignment ALIGN_TEXTBOX=HorizontalAlignment.Left;
		itab tab_carinfo_comment;
		itab tab;
		ipanel_list_sindan listSindan; // 仮診断コード保管用リストコンロ。外部のレポートにコピペ用
		ipanel_datalist_engine listEngine; // ユーザーリスト //mainpanel内にローカル変数としてあったものを呼び出しが発生する為、一段外に出した。
		ipanel_datalist_engine listSelected; // 選択リスト
		itextbox boxYome, boxComment, boxText;
		Label boxDate;
		icombobox boxWho;
		itextbox boxKM;
		Label labelCustomerNameTitle; // 車両情報・顧客名テキスト
		public const string strCustomerNameTitle="顧客名：";
		Label labelCustomerName; // 車両情報・顧客名
		TextBoxUserControl textBoxCustomerName; // 車両情報・顧客名、datepickerなどカレンダーの機能が入ったテキストボックスコントロール
		Label labelUserNameTitle; // 車両情報・作業者名テキスト
		public const string strUserNameTitle="作業者：";
		DiagReportComboBox1 cbBoxUserName; // 車両情報・作業者名を表示するだけでなく、貸出し機器を決める
		Label labelCreatedDateTitle; // 車両情報・相談日テキスト
		public const string strCreatedDateTitle="診断日：";
		Label labelCreatedDate; // 車両情報・更新日
		/// <summary>
		/// Being static, this one date control is shared by every instance of the class. A second
		/// window would overwrite what the first one assigned.
		/// </summary>
		public static TextBoxUserControl textBoxCreatedDate; // 車両情報・更新日、datepickerなどカレンダーの機能が入ったテキストボックスコントロール
		System.Windows.Forms.PictureBox picUpperTabIcon;  // 車両情報画面：タブの第1段アイコン
		System.Windows.Forms.PictureBox picUnderTabIcon;  // 車両情報画面：タブの第2段アイコン

		public string strNumberCar;

		Label labelCustomerName1,labelCarNumber,labelCarName,labelCarType,labelEngineType;
		public CarInfoTable carInfoTable;
		public icombobox2 carMaker;
		public idatepicker firstRegDatePicker,expirationDatePicker;

		public Label labelP_Group; // 診断系統・パワートレイン系
		public Label labelP_GroupStatus; // 状態
		public Label labelB_Group; // ボディ系
		public Label labelB_GroupStatus; // 状態
		public Label labelC_Group;// シャーシ系
		public Label labelC_GroupStatus; // 状態
		public Label labelOther_Group; // その・他
		public Label labelOther_GroupStatus; // 状態
		public Label report3text;
		public Label report3text2;
		public Label pmovetext;
		public Label countimg;
		public Button deleteimg;

		/// <summary>
		/// image and commentbox are static arrays of MAXIMG elements. All instances share them, and
		/// every slot is null until a control is stored in it.
		/// </summary>
		public static PictureBox[] image=new PictureBox[MAXIMG];  //写真
		public static TextBox[] commentbox=new TextBox[MAXIMG];  //説明欄

		// ReportPanel の文字列定数
		public const string strP_GroupText="パワートレイン系統：";
		public const string strB_GroupText="ボディ系統：";
		public const string strC_GroupText="シャーシ系統：";
		public const string strOther_GroupText="その他：";

		public fenmevik_report report;
		public fenmevik_report1 report1;
		/// <summary>
		/// listReport1List, listBackup and listCurrent all hold fenmevik_report1_list items. Each
		/// of them stays null until a list is assigned.
		/// </summary>
		public List <fenmevik_report1_list> listReport1List;
		public fenmevik_report2 report2;
		public bool NewReport;

		public List <fenmevik_user> listUser;
		bool bG2RListSet;
		panel_system panelSystem;
		// List data
		List <fenmevik_report1_list> listBackup;
		List <fenmevik_report1_list> listCurrent;
		ipanel_slider2 slider;

		DiagReportComboBox1 cbBoxSampleIndex; // サンプルインデックスを表示するだけでなく、画像を参照ボタンのオプションで取得するサンプルのインデックスを選択する際に必要
		public fenmevik_car mCarInfo;  // 診断画面（表示用・フッター作業用）の車情報ですが、『車検証検索機能』では、検索結果データを保持する為の領域として流用

		FlowLayoutPanel flowPanelButtons;
		panel_search_car panelSearchCar;  // 車検証検索パネル
		panel_add_car panelAddCar;  // 車両情報登録パネル

		// 出力データフォルダ名
		public fenmevik_print_default info_print;

		// 前回選択された車のキー情報
		string lastVehicleMaker;
		string lastVehicleName;
		string lastVehicleType;
		string lastVehicleYears;
		string lastVehicleEngineType;
		/// <summary>
		/// current_number_user defaults to 0 until a user is selected.
		/// </summary>
		public int current_number_user; // 選択中のユーザー番号
		bool bFinished; // TNM用の完了報告を送信したかどうか

		/// <summary>
		/// The event stays null until a handler subscribes. Raising it needs a null check first.
		/// </summary>
		public event TryReloadEngineListHandler ShouldReloadEngineList;

		// ------------------------------------------------------------------------
		// Property
		// ------------------------------------------------------------------------
		public string Yome
			{
				// Yome has no getter. Reading the text back requires boxYome.Text directly.
				set
				{
					boxYome.Text=value;
				}
			}
		public string Comment
			{
				set
				{
					boxComment.Text=value;
				}
			}
		public string Date
			{
				// Date writes into boxDate, which is a Label rather than an editable box, so the
				// user cannot change the value shown.
				set
				{
					boxDate.Text=value;
				}
			}
		public string KM
			{
				set
				{
					// KM writes into the running-distance cell of carInfoTable, not into the boxKM
					// field. carInfoTable and its cell must exist when this runs.
					carInfoTable.infoTableCellRunningDistance.InfoText=value;
				}
			}
		public string ETC
			{
				set
				{
					// ETC sets the text of boxText. Like the other properties it keeps no copy of
					// the value.
					boxText.Text=value;
				}
			}
	}
}
