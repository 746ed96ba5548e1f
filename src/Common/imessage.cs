/*
 * Builds a borderless, always-on-top message box entirely in code: a title band, a message label
 * and a bottom button strip, all placed on one outer panel. The constructor first lays everything
 * out at a default size and picks which buttons appear from the iIMessageButtons value. It then
 * calls ResizeMessageBox to fit the box to the message text while keeping a minimum size. Each
 * button's Click handler only sets DialogResult, which closes a box shown with ShowDialog and
 * tells the caller which button was chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO.Compression;
using System.Windows.Forms;

namespace fenmevik.Common
{
	class imessage : Form
	{
		/// <summary>
		/// Chooses the button layout in the constructor; every value other than OKCANCEL, YESNO and
		/// LAST_VEHICLE_INFO_QUESTION, OK included, falls through to a single button.
		/// </summary>
		public enum iIMessageButtons
		{
			OK = 0,
			OKCANCEL,
			YESNO,
			LAST_VEHICLE_INFO_QUESTION,
		}

		/// <summary>
		/// Static, so every message box shares one Font per role; the point sizes are multiplied by
		/// Program.SCALING_FACTOR once, when the class is first used.
		/// </summary>
		private static Font FONT_DEFAULT_TITLE = new Font(Properties.Resources.DefaultFont, 18 * Program.SCALING_FACTOR, FontStyle.Bold);
		private static Font FONT_DEFAULT_MSG = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
		private static Font FONT_DEFAULT_BUTTON = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
		private static ContentAlignment ALIGN_LABEL_CONTENT_TITLE = ContentAlignment.MiddleCenter;
		private static ContentAlignment ALIGN_LABEL_CONTENT_MSG = ContentAlignment.MiddleLeft;

		private static string TEXT_DEFAULT_BTN_OK = "確認";
		private static string TEXT_DEFAULT_BTN_CANCEL = "取消し";
		private static string TEXT_DEFAULT_BTN_YES = "はい";
		private static string TEXT_DEFAULT_BTN_NO = "いいえ";
		private static string TEXT_DEFAULT_BTN_APPLY = "適用";
		private static string TEXT_DEFAULT_BTN_KEEP_NOCHANGE = "そのまま印刷";
		private static string TEXT_DEFAULT_BTN_BACK = "戻る";

		/// <summary>
		/// OKの対する表示値の変更
		/// <summary>
		public string strOK
		{
			// Setting a caption after construction replaces whatever text the constructor gave
			// that button, including the captions the OKCANCEL and single-button layouts assign.
			get
			{
				return btnOK.Text;
			}
			set
			{
				btnOK.Text = value;
			}
		}

		/// <summary>
		/// Cancelの対する表示値の変更
		/// <summary>
		public string strCancel
		{
			get
			{
				return btnCancel.Text;
			}

			set
			{
				btnCancel.Text = value;
			}
		}

		/// <summary>
		/// Yesの対する表示値の変更
		/// <summary>
		public string strYes
		{
			get
			{
				return btnYes.Text;
			}

			set
			{
				btnYes.Text = value;
			}
		}

		/// <summary>
		/// Noの対する表示値の変更
		/// <summary>
		public string strNo
		{
			get
			{
				return btnNo.Text;
			}

			set
			{
				btnNo.Text = value;
			}
		}

		/// <summary>
		/// Titleの背景色の変更
		/// <summary>
		public Color TitleBackColor
		{
			get
			{
				return viewTitle.BackColor;
			}

			set
			{
				viewTitle.BackColor = value;
			}
		}

		/// <summary>
		/// Messageの位置の変更
		/// <summary>
		public System.Drawing.ContentAlignment MessageAlign
		{
			get
			{
				return lblMessage.TextAlign;
			}

			set
			{
				lblMessage.TextAlign = value;
			}
		}

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Formのボーダーの太さをます
		/// <summary>
		public int BorderWidth;

		public iIMessageButtons buttons;
		private ipanel viewMain;
		private ipanel viewTitle;
		private ipanel viewButtons;
		private TableLayoutPanel viewButtonsPanel;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblMessage;
		private ibutton btnOK;
		private ibutton btnCancel;
		private ibutton btnYes;
		private ibutton btnNo;
		private ibutton btnApply;
		private ibutton btnKeepNoChange;
		private ibutton btnBack;

		/// <summary>
		/// An int field that hides the inherited Padding Margin; it is the unscaled gap between the
		/// border and the message label on each side.
		/// </summary>
		public int Margin = 10;

		/// <summary>
		/// These sizes pass through the Program.GetDpi helpers before use, apart from the plain
		/// MARGIN_WIDTH * 2 added to the width in ResizeMessageBox.
		/// </summary>
		public int DEFAULT_BORDER_WIDTH = 2;
		public int DEFAULT_WIDTH = 500;
		public int DEFAULT_HEIGHT = 300;
		public int DEFAULT_TITLE_HEIGHT = 65;
		public int DEFAULT_BUTTONS_HEIGHT = 65;
		public Size SIZE_DEFAULT_BUTTON = new Size(170, 36);

		public Color COLOR_DEFAULT_TITLE_BACK = Color.FromArgb(0, 89, 139);
		public Color COLOR_DEFAULT_BUTTONS_BACK = Color.WhiteSmoke;
		public Color COLOR_DEFAULT_TITLE_FORE = Color.White;
		public Color COLOR_DEFAULT_LABEL_BACK = Color.Transparent;
		public Color COLOR_DEFAULT_MSG_FORE = Color.Black;
		public static int MARGIN_WIDTH = 15;
		public static int MARGIN_HEIGHT = 30;
		/// <summary>
		/// Lower bounds that ResizeMessageBox pads up to; a short message still gets a box at least
		/// this large, while a long one grows past it.
		/// </summary>
		public int MIN_WIDTH = 500;
		public int MIN_HEIGHT = 300;

		/// <summary>
		/// メッセージボックスの作成
		/// 
		/// メッセージボックスのコンポーネントの設定としては、
		/// このクラス内で全ては設定してしまおうと思いました。
		/// 引数としてメッセージ、タイトル、ボタン情報をもらっており、引数のパターンによりボタンの表示を切り替えています。
		/// メッセージボックスのサイズは最初に予約する。
		/// 
		/// （流れ）
		///  ↓メッセージボックスのフォーム生成
		///   ↓ビューの生成
		///    ↓コンポーネント生成
		///     ↓ビューにコンポーネント貼り付け
		///      ↓流動的にレイアウトするようにするため、
		///       　コンポーネントを貼り付けた後、メッセージの内容に応じてボックスのサイズを再調整する。
		/// 
		/// <summary>
		public imessage(String title, String message, iIMessageButtons buttons)
		{
			// With no system border, the outer panel's painted black border is the only frame the
			// box has.
			TopMost = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.BackColor = Color.White;  // ボーダーの色が白

			//ボーダー部分の追加
			BorderWidth = Program.GetDpiWidth(DEFAULT_BORDER_WIDTH);

			this.StartPosition = FormStartPosition.CenterParent;  // 表示位置は親の中心

			this.buttons = buttons;

			// Formサイズは固定。
			this.Size = Program.GetDpiSize(new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT));

			// フォームの生成
			viewMain = new ipanel(0 ,0 , this.Size.Width, this.Size.Height);
			viewMain.BorderWidth = BorderWidth;
			viewMain.BorderColor = Color.Black;

			//フォーム上部ビュー（タイトル部）の生成
			viewTitle = new ipanel(0, 0, this.Size.Width, Program.GetDpiHeight(DEFAULT_TITLE_HEIGHT));
			viewTitle.BorderWidth = BorderWidth;
			viewTitle.BackColor = COLOR_DEFAULT_TITLE_BACK;

			//フォーム上部ビュー（タイトル部）にコンポーネントの追加
			lblTitle = new System.Windows.Forms.Label();
			// Only the exact empty string is replaced by the default caption, which depends on
			// Program.forpc; any other title, null included, is used as given.
			if(! Program.forpc)
			{
				lblTitle.Text = title == "" ? "顧客管理ソフト" : title;
			}
			else
			{
				lblTitle.Text = title == "" ? "顧客管理ソフト for PC(G-scan2用)" : title;
			}
			lblTitle.BackColor = COLOR_DEFAULT_LABEL_BACK;
			lblTitle.ForeColor = COLOR_DEFAULT_TITLE_FORE;
			lblTitle.Size = viewTitle.Size;
			lblTitle.Font = FONT_DEFAULT_TITLE;
			lblTitle.TextAlign = ALIGN_LABEL_CONTENT_TITLE;

			// フォーム下部ビュー（ボタン領域）の生成
			viewButtons = new ipanel(0, 0, this.Size.Width - this.BorderWidth * 2, Program.GetDpiHeight(DEFAULT_BUTTONS_HEIGHT) - this.BorderWidth);
			viewButtons.Location = new Point(BorderWidth, this.Height - viewButtons.Height - BorderWidth);
			viewButtons.BackColor = Color.WhiteSmoke;

			// フォーム下部ビュー（ボタン領域）にコンポーネントの追加
			this.viewButtons.BorderWidth = 0;

			// フォームメッセージビュー（メッセージ部）の作成
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblMessage.Text = message;
			this.lblMessage.BackColor = COLOR_DEFAULT_LABEL_BACK;
			this.lblMessage.ForeColor = COLOR_DEFAULT_MSG_FORE;
			// The label starts just under the title band and is inset by the border plus Margin on
			// each side, e.g. 2 + 10 = 12 pixels, giving 476 pixels of width in a 500-pixel box.
			this.lblMessage.Location = new Point(BorderWidth + Program.GetDpiWidth(Margin), viewTitle.Size.Height);
			this.lblMessage.Size = new Size(this.Size.Width - (BorderWidth + Program.GetDpiWidth(Margin)) * 2, this.Size.Height - viewTitle.Size.Height - viewButtons.Size.Height);
			this.lblMessage.Font = FONT_DEFAULT_MSG;
			this.lblMessage.TextAlign = ALIGN_LABEL_CONTENT_MSG;

			//OKボタン
			btnOK = new ibutton(Program.GetDpiSize(SIZE_DEFAULT_BUTTON), Color.LightGray);
			btnOK.Text = TEXT_DEFAULT_BTN_OK;
			btnOK.FlatAppearance.BorderSize = 0;
			btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnOK.Font = FONT_DEFAULT_BUTTON;
			btnOK.Size = Program.GetDpiSize(SIZE_DEFAULT_BUTTON);
			btnOK.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnOK.TabStop = false;

			//キャンセルボタン
			btnCancel = new ibutton(Program.GetDpiSize(SIZE_DEFAULT_BUTTON), Color.LightGray);
			btnCancel.Text = TEXT_DEFAULT_BTN_CANCEL;
			btnCancel.FlatAppearance.BorderSize = 0;
			btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnCancel.Font = FONT_DEFAULT_BUTTON;
			btnCancel.Size = Program.GetDpiSize(SIZE_DEFAULT_BUTTON);
			btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnCancel.TabStop = false;

			//Yesボタン
			btnYes = new ibutton(Program.GetDpiSize(SIZE_DEFAULT_BUTTON), Color.LightGray);
			btnYes.Text = TEXT_DEFAULT_BTN_YES;
			btnYes.FlatAppearance.BorderSize = 0;
			btnYes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnYes.Font = FONT_DEFAULT_BUTTON;
			btnYes.Size = Program.GetDpiSize(SIZE_DEFAULT_BUTTON);
			btnYes.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnYes.TabStop = false;

			//Noボタン
			btnNo = new ibutton(Program.GetDpiSize(SIZE_DEFAULT_BUTTON), Color.LightGray);
			btnNo.Text = TEXT_DEFAULT_BTN_NO;
			btnNo.FlatAppearance.BorderSize = 0;
			btnNo.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnNo.Font = FONT_DEFAULT_BUTTON; 
			btnNo.Size = Program.GetDpiSize(SIZE_DEFAULT_BUTTON);
			btnNo.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnNo.TabStop = false;

			// 適用ボタン
			this.btnApply = new ibutton(Program.GetDpiSize(SIZE_DEFAULT_BUTTON), Color.LightGray);
			btnApply.Text = TEXT_DEFAULT_BTN_APPLY;
			btnApply.FlatAppearance.BorderSize = 0;
			btnApply.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnApply.Font = FONT_DEFAULT_BUTTON;
			btnApply.Size = Program.GetDpiSize(SIZE_DEFAULT_BUTTON);
			btnApply.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnApply.TabStop = false;

			// 印刷ボタン
			btnKeepNoChange = new ibutton(Program.GetDpiSize(SIZE_DEFAULT_BUTTON), Color.LightGray);
			btnKeepNoChange.Text = TEXT_DEFAULT_BTN_KEEP_NOCHANGE;
			btnKeepNoChange.FlatAppearance.BorderSize = 0;
			btnKeepNoChange.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnKeepNoChange.Font = FONT_DEFAULT_BUTTON;
			btnKeepNoChange.Size = Program.GetDpiSize(SIZE_DEFAULT_BUTTON);
			btnKeepNoChange.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnKeepNoChange.TabStop = false;

			// 戻るボタン
			btnBack = new ibutton(Program.GetDpiSize(SIZE_DEFAULT_BUTTON), Color.LightGray);
			btnBack.Text = TEXT_DEFAULT_BTN_BACK;
			btnBack.FlatAppearance.BorderSize = 0;
			btnBack.FlatStyle = System.Windows.Forms.FlatStyle.System;
			btnBack.Font = FONT_DEFAULT_BUTTON;
			btnBack.Size = Program.GetDpiSize(SIZE_DEFAULT_BUTTON);
			btnBack.Anchor = System.Windows.Forms.AnchorStyles.None;
			btnBack.TabStop = false;

			viewButtonsPanel = new TableLayoutPanel();
			viewButtonsPanel.Dock = DockStyle.Fill;
			viewButtonsPanel.BackColor = System.Drawing.Color.Transparent;
			viewButtonsPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.None;

			this.viewButtons.Controls.Add(this.viewButtonsPanel);

			// パターンによる場合分け
			if(buttons == iIMessageButtons.OKCANCEL)
			{
				viewButtonsPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
				viewButtonsPanel.Controls.Add(btnCancel, 0, 0);
				viewButtonsPanel.Controls.Add(btnOK, 1, 0);
				btnOK.Text = "ＯＫ";
				btnCancel.Text = "キャンセル";
			}
			else if(buttons == iIMessageButtons.YESNO)
			{
				viewButtonsPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
				viewButtonsPanel.Controls.Add(btnNo, 0, 0);
				viewButtonsPanel.Controls.Add(btnYes, 1, 0);
			}
			else if(buttons == iIMessageButtons.LAST_VEHICLE_INFO_QUESTION)
			{
				viewButtonsPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
				viewButtonsPanel.Controls.Add(btnApply, 0, 0);
				viewButtonsPanel.Controls.Add(btnKeepNoChange, 1, 0);
				viewButtonsPanel.Controls.Add(btnBack, 2, 0);

			}
			else
			{
				// The fallback uses a single column and renames the OK button, so closing the box
				// returns DialogResult.OK.
				viewButtonsPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
				viewButtonsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
				viewButtonsPanel.Controls.Add(btnOK, 0, 0);
				btnOK.Text = "閉じる";
			}

			// viewMain holds the title band, button strip and message label as siblings positioned
			// by coordinates; none of them is docked.
			this.Controls.Add(viewMain);
			viewMain.Controls.Add(viewTitle); // フォーム上部ビュー（タイトル部）の貼り付け
			viewTitle.Controls.Add(lblTitle); // フォーム上部ビュー（タイトル部）にコンポーネントの貼り付け
			viewMain.Controls.Add(viewButtons); // フォーム下部ビュー（ボタン領域）の貼り付け
			viewMain.Controls.Add(lblMessage);

			// Overrides the MiddleLeft alignment set earlier, so messages are centred unless a
			// caller sets MessageAlign again.
			this.MessageAlign = ContentAlignment.MiddleCenter;     // 表示位置は中央
			// Has to run after the text is set and the controls are attached, because it reads the
			// label's preferred size and the current title and strip heights.
			this.ResizeMessageBox();

			// Handlers are attached to every button, shown or not.
			btnOK.Click += new System.EventHandler(this.btnOK_Click);
			btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			btnYes.Click += new System.EventHandler(this.BtnYes_Click);
			btnNo.Click += new System.EventHandler(this.BtnNo_Click);
			btnApply.Click += new System.EventHandler(this.BtnApply_Click);
			btnKeepNoChange.Click += new System.EventHandler(this.BtnKeepNoChange_Click);
			btnBack.Click += new System.EventHandler(this.BtnBack_Click);

		}

		/// <summary>
		/// Back gives the same result as Cancel, so a caller of the three-button layout tells them
		/// apart only by layout: OK for Apply, Ignore for KeepNoChange and Cancel for Back.
		/// </summary>
		private void BtnBack_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		private void BtnKeepNoChange_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Ignore;
		}
		private void BtnApply_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}
		private void BtnNo_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.No;
		}

		private void BtnYes_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Yes;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		
		/// <summary>
		/// メッセージボックスのレイアウトサイズ調節
		/// <summary>
		public void ResizeMessageBox()
		{
			// Fits the box to the message: width is the label's preferred width plus 2 x
			// MARGIN_WIDTH, height is its preferred height plus twice the scaled MARGIN_HEIGHT,
			// and both are then padded to the minimums. With unscaled helpers, a 200 x 20 message
			// gives 230 x 80, and the width is padded by 270 to 500. Title 65 plus 80 plus the
			// current 63-pixel strip makes 208, so 92 is added and the label becomes 476 x 172.
			// The form ends 65 + 172 + 65 = 302 high, with the strip at 496 x 63, placed at (2,
			// 237).
			lblMessage.Margin = Program.GetDpiPadding(new Padding(MARGIN_WIDTH, MARGIN_HEIGHT, MARGIN_WIDTH, MARGIN_HEIGHT));
			Size newSize = new Size(lblMessage.PreferredWidth + MARGIN_WIDTH * 2, lblMessage.PreferredHeight + Program.GetDpiHeight(MARGIN_HEIGHT * 2));

			int plusWidth = 0;
			int plusHeight = 0;
			if(newSize.Width < Program.GetDpiWidth(MIN_WIDTH))
			{
				plusWidth = Program.GetDpiWidth(MIN_WIDTH) - newSize.Width;
			}
			int totalHeight = newSize.Height + viewTitle.Height + viewButtons.Height;
			if(totalHeight < Program.GetDpiHeight(MIN_HEIGHT))
			{
				plusHeight = Program.GetDpiHeight(MIN_HEIGHT) - totalHeight;
			}

			// タイトル部のレイアウト再調整
			viewTitle.Size = new Size(newSize.Width + plusWidth, viewTitle.Height);
			lblTitle.Size = new Size(newSize.Width + plusWidth, viewTitle.Height);
			// メッセージ部のレイアウト再調整
			lblMessage.Size = new Size(newSize.Width + plusWidth - (BorderWidth + Program.GetDpiWidth(Margin)) * 2, newSize.Height + plusHeight);
			// ボタン部のレイアウト再調整 (viewbuttons.Location, viewbuttons.Sizeの再調整)
			viewButtons.Size = new Size(newSize.Width + plusWidth, Program.GetDpiHeight(DEFAULT_BUTTONS_HEIGHT));

			viewMain.Size = new Size(newSize.Width + plusWidth, viewTitle.Height + lblMessage.Height + viewButtons.Height);
			this.Size = new Size(newSize.Width + plusWidth, viewTitle.Height + lblMessage.Height + viewButtons.Height);

			viewButtons.Size = new Size(viewButtons.Width - this.BorderWidth * 2, Program.GetDpiHeight(DEFAULT_BUTTONS_HEIGHT) - this.BorderWidth);
			viewButtons.Location = new Point(BorderWidth, this.Height - viewButtons.Height - BorderWidth);
		}

		/// <summary>
		/// 描画コントロール
		/// <summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		}
	}
}
