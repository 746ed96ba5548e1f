/*
 * Shows a scrollable diagnosis list: a fixed header with four column titles, and one row per entry
 * holding a system-name combo box, a status combo box, an error-code label and a comment label.
 * Add_Sindan builds the row controls, and Add_Item wraps them in a row panel with divider lines
 * and stacks it under the previous rows. Several lists from this class and the base class run in
 * parallel, indexed by row, so adding, removing and clearing must update all of them together.
 * Combo box changes are reported by row index through two public delegates. Mouse handlers on the
 * labels drive drag-scrolling, selection and ListDoubleClick.
 */
using fenmevik.Common.OriginalControl;
using fenmevik.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
	class ipanel_list_sindan : ipanel_list
	{
		// ListSelected, ListUnselectedに加えて
		public delegate void ItemSystemNameChangedHandler(int index, String name);
		public delegate void MouseDoubleClickHandler(object sender, int index_clicked);
		public event MouseDoubleClickHandler ListDoubleClick;


		public delegate void SystemItemStatusChangedHandler(int index, int status);

		/// <summary>
		/// These are public delegate fields, not events, so assigning with = replaces any earlier
		/// handler.
		/// </summary>
		public ItemSystemNameChangedHandler ItemSystemNameChanged;
		public SystemItemStatusChangedHandler ItemStatusChanged;

		/// <summary>
		/// All sizes are in unscaled design units and pass through Program.GetDpiSize, GetDpiWidth
		/// or GetDpiHeight before use.
		/// </summary>
		private Size SIZE_HEADER			= new Size(1004, 40);
		private Size SIZE_SINDANITEM		= new Size(1004, 38);
		private Size SIZE_NAME				= new Size(140, 38);
		private Size SIZE_ICON				= new Size(70, 38);
		private Size SIZE_ICON_BUTTON		= new Size(33, 33);
		private Size SIZE_ERROR				= new Size(100, 38);
		private Size SIZE_COMMENT			= new Size(584, 38);
		private Size SIZE_IMAGE_STRING		= new Size(67, 67);

		/// <summary>
		/// Font sizes are multiplied by Program.SCALING_FACTOR, so text scales with the same factor
		/// as the layout.
		/// </summary>
		private Font FONT_IMAGE_STRING		= new Font(Resources.DefaultFont, 38.0f * Program.SCALING_FACTOR, FontStyle.Bold);
		private Font FONT_SINDAN_LABEL		= new Font(Resources.DefaultFont, 10.0f * Program.SCALING_FACTOR, FontStyle.Regular);
		private Font FONT_SINDAN_TITLE		= new Font(Resources.DefaultFont, 12.0f * Program.SCALING_FACTOR, FontStyle.Bold);

		private Color COLOR_TITLE_LINE		= Color.FromArgb(191, 213, 226);
		private Color COLOR_TITLE_BACK		= Color.FromArgb(168, 197, 219);
		private int WIDTH_TITLE_LINE		= 1;

		/// <summary>
		/// Flag-style status values; the status combo offers index 0 (circle), 1 (triangle) and
		/// 2 (cross), the row statuses OK, CHECK and NG.
		/// </summary>
		public static int sindan_good		= 0;
		public static int sindan_notgood	= 1;
		public static int sindan_tenken		= 2;
		public static int sindan_simetuke	= 4;
		public static int sindan_chosei		= 8;
		public static int sindan_koukan		= 16;
		public static int sindan_kyunyu		= 128;
		public static int sindan_seiso		= 256;
		public static int sindan_bunkai		= 1024;

		private string TITLE_KOUMOKU		= "システム系統";
		private string TITLE_HANBETU		= "判定";
		private string TITLE_ERROR			= "故障コード";
		private string TITLE_COMMENT		= "故障コード系統名";

		/// <summary>
		/// listError, listComment and both combo-box lists hold one entry per row, at the same
		/// index as the base lists listBase, listFlow and listControl; RemoveAt and Clear keep them
		/// aligned.
		/// </summary>
		private List<Label> listLabel = new List<Label>();
		private List<PictureBox> listIcon = new List<PictureBox>();
		private List<Label> listName = new List<Label>();
		private List<DiagReportComboBox> listDiagComboBoxSystemName = new List<DiagReportComboBox>();
		private List<DiagReportComboBox> listDiagComboBoxStatus = new List<DiagReportComboBox>();
		private List<Label> listError = new List<Label>();
		private List<Label> listComment = new List<Label>();


		/// <summary>
		/// Builds the header panel and installs it as Header before hooking the size and selection
		/// events.
		/// </summary>
		public ipanel_list_sindan() : base()
		{
			// ヘッダ設定
			ipanel panelHead = new ipanel();
			panelHead.Size = Program.GetDpiSize(SIZE_HEADER);
			panelHead.BorderWidth = 0;
			panelHead.BackColor = COLOR_TITLE_BACK;
			panelHead.Location = new Point(0, 0);

			// 仕切り線
			Panel dummy1 = new Panel();
			Panel dummy2 = new Panel();
			Panel dummy3 = new Panel();
			dummy1.Size = new Size(Program.GetDpiWidth(WIDTH_TITLE_LINE), panelHead.Height);
			dummy2.Size = new Size(Program.GetDpiWidth(WIDTH_TITLE_LINE), panelHead.Height);
			dummy3.Size = new Size(Program.GetDpiWidth(WIDTH_TITLE_LINE), panelHead.Height);
			dummy1.BackColor = COLOR_TITLE_LINE;
			dummy2.BackColor = COLOR_TITLE_LINE;
			dummy3.BackColor = COLOR_TITLE_LINE;
			// The dividers sit on the column boundaries at design x = 140, 210 and 310 (name 140,
			// plus icon 70, plus error 100), matching the row dividers drawn in Add_Item.
			dummy1.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width, 0));
			dummy2.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width + SIZE_ICON.Width, 0));
			dummy3.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width + SIZE_ICON.Width + SIZE_ERROR.Width, 0));

			// タイトル
			Label title_item = new Label();
			Label title_hanbetu = new Label();
			Label title_code = new Label();
			Label title_comment = new Label();

			title_item.Font = FONT_SINDAN_TITLE;
			title_hanbetu.Font = FONT_SINDAN_TITLE;
			title_code.Font = FONT_SINDAN_TITLE;
			title_comment.Font = FONT_SINDAN_TITLE;

			title_item.Text = TITLE_KOUMOKU;
			title_hanbetu.Text = TITLE_HANBETU;
			title_code.Text = TITLE_ERROR;
			title_comment.Text = TITLE_COMMENT;

			title_item.TextAlign = ContentAlignment.MiddleCenter;
			title_hanbetu.TextAlign = ContentAlignment.MiddleCenter;
			title_code.TextAlign = ContentAlignment.MiddleCenter;
			title_comment.TextAlign = ContentAlignment.MiddleCenter;

			// The four title widths are 140, 70, 100 and 584, which sum to 894 of the 1004-unit
			// header width.
			title_item.Size = new Size(Program.GetDpiWidth(SIZE_NAME.Width), panelHead.Height);
			title_hanbetu.Size = new Size(Program.GetDpiWidth(SIZE_ICON.Width), panelHead.Height);
			title_code.Size = new Size(Program.GetDpiWidth(SIZE_ERROR.Width), panelHead.Height);
			title_comment.Size = new Size(Program.GetDpiWidth(SIZE_COMMENT.Width), panelHead.Height);

			title_item.Location = new Point(0, 0);
			title_hanbetu.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width, 0));
			title_code.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width + SIZE_ICON.Width, 0));
			title_comment.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width + SIZE_ICON.Width + SIZE_ERROR.Width, 0));

			title_item.BackColor = Color.Transparent;
			title_hanbetu.BackColor = Color.Transparent;
			title_code.BackColor = Color.Transparent;
			title_comment.BackColor = Color.Transparent;		

			// ヘッダパネルにコントロールを追加
			panelHead.Controls.Add(dummy1/*name*/);
			panelHead.Controls.Add(dummy2/*icon*/);
			panelHead.Controls.Add(dummy3);
			panelHead.Controls.Add(title_item);
			panelHead.Controls.Add(title_hanbetu);
			panelHead.Controls.Add(title_code);
			panelHead.Controls.Add(title_comment);

			// ヘッダ設定完了
			this.Header = panelHead;

			// ipanel_list_SizeChanged is an override, so this subscription runs this class's
			// version, which resizes the header before calling the base handler.
			SizeChanged += ipanel_list_SizeChanged;
			ListSelected += Ipanel_list_sindan_ListSelected;
			ListUnselected += Ipanel_list_sindan_ListUnselected;
		}

		/// <summary>
		/// Copies the row's current flow-panel BackColor onto both combo boxes so they match the
		/// row; a negative index means no row and is ignored.
		/// </summary>
		private void Ipanel_list_sindan_ListUnselected(object sender, int index)
		{
			// 解除されたら背景色を元に戻す
			if (index >= 0)
			{
				listDiagComboBoxSystemName[index].imagedComboBox.BackColor = listFlow[index].BackColor;
				listDiagComboBoxStatus[index].imagedComboBox.BackColor = listFlow[index].BackColor;
			}
		}

		/// <summary>
		/// Applies the row's flow-panel background to both combo boxes so they follow its
		/// highlight, ignoring negative indexes.
		/// </summary>
		private void Ipanel_list_sindan_ListSelected(object sender, int index)
		{
			// 選択されたら背景色を適用
			if (index >= 0)
			{
				listDiagComboBoxSystemName[index].imagedComboBox.BackColor = listFlow[index].BackColor;
				listDiagComboBoxStatus[index].imagedComboBox.BackColor = listFlow[index].BackColor;
			}
		}


		// ipanel_listと処理が違う
		override public void ipanel_list_SizeChanged(object sender, EventArgs e)
		{
			// Header width is the design width minus the border on both sides; with BorderWidth 2
			// it is 1004 - 4 = 1000 before DPI scaling.
			panelHeader.Size = Program.GetDpiSize(new Size((SIZE_HEADER.Width - this.BorderWidth * 2),
				SIZE_HEADER.Height));

			base.ipanel_list_SizeChanged(sender, e);
		}

		private void ipanel_list_sindan_SizeChanged(object sender, EventArgs e)
		{
			panelHeader.Size = Program.GetDpiSize(new Size((SIZE_HEADER.Width - this.BorderWidth * 2),
				SIZE_HEADER.Height));
		}


		/// <summary>
		/// Wraps a row control in a fixed-size white panel, draws the row's dividers, appends it to
		/// listBase and to Content, and grows the scroll range by one row.
		/// </summary>
		override public void Add_Item(Control ctrl)
		{
			// 仕切り線
			ipanel dummy12 = new ipanel();
			dummy12.Size = Program.GetDpiSize(new Size(SIZE_ITEM.Width, 1));
			dummy12.BorderWidth = 0;
			dummy12.BackColor = Color.FromArgb(191, 213, 226);
			// A one-unit line at the row's bottom edge separates consecutive rows.
			dummy12.Location = Program.GetDpiPoint(new Point(0, SIZE_ITEM.Height - 1));

			Panel dummy = new Panel();
			Panel dummy2 = new Panel();
			Panel dummy3 = new Panel();
			dummy.Size = Program.GetDpiSize(new Size(1, SIZE_ITEM.Height));
			dummy2.Size = Program.GetDpiSize(new Size(1, SIZE_ITEM.Height));
			dummy3.Size = Program.GetDpiSize(new Size(1, SIZE_ITEM.Height));
			dummy.BackColor = Color.FromArgb(191, 213, 226);
			dummy2.BackColor = Color.FromArgb(191, 213, 226);
			dummy3.BackColor = Color.FromArgb(191, 213, 226);
			// Vertical dividers at the same column boundaries as the header (140, 210, 310 before
			// scaling).
			dummy.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width, 0));
			dummy2.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width + SIZE_ICON.Width, 0));
			dummy3.Location = Program.GetDpiPoint(new Point(SIZE_NAME.Width + SIZE_ICON.Width + SIZE_ERROR.Width, 0));

			// アイテムの作成
			ipanel panelItem = new ipanel();
			panelItem.Size = Program.GetDpiSize(SIZE_ITEM);
			// Placing the row at Content's current height stacks it directly under the existing
			// rows; Content grows after the add.
			panelItem.Location = new Point(0, this.Content.Size.Height);
			panelItem.BackColor = Color.White;
			panelItem.BorderWidth = 0;

			panelItem.Controls.Add(ctrl);
			panelItem.Controls.Add(dummy12);
			panelItem.Controls.Add(dummy);
			panelItem.Controls.Add(dummy2);
			panelItem.Controls.Add(dummy3);

			// The row control was added first and can cover the dividers, so they are brought to
			// the front to stay visible.
			dummy12.BringToFront();
			dummy.BringToFront();
			dummy2.BringToFront();
			dummy3.BringToFront();

			listBase.Add(panelItem);
			this.Content.Controls.Add(panelItem);
			// Content becomes one row taller, and resizing_ScrollButton updates the scroll buttons
			// for the new height.
			this.Content.Size = new Size(Program.GetDpiWidth(SIZE_ITEM.Width), this.Content.Height + Program.GetDpiWidth(SIZE_ITEM.Height));
			resizing_ScrollButton();
		}

		/// <summary>
		/// Returns a stock image for type 0 or 1; for every other type it draws a single orange
		/// glyph on a new bitmap, with one glyph for each of types 2 to 7 and a dash for anything
		/// else.
		/// </summary>
		private Image ImageFromIconType(int type)
		{
			// OK
			if (type == 0)
			{
				return Resources.circle_S;
			}

			// NG
			if (type == 1)
			{
				return Resources.triangle_S;
			}

			// The bitmap is 67 by 67 design units, scaled for DPI, and the glyph is drawn at its
			// top-left corner in the large bold font.
			Bitmap image = new Bitmap(Program.GetDpiWidth(SIZE_IMAGE_STRING.Width), Program.GetDpiHeight(SIZE_IMAGE_STRING.Height));
			Graphics graph = Graphics.FromImage(image);

			Brush brush = new SolidBrush(Color.Orange);

			String str;

			// 点検
			if (type == 2)
			{
				str = "レ";
			}

			// 据付
			else if (type == 3)
			{
				str = "Ａ";
			}

			// 調整
			else if (type == 4)
			{
				str = "Ｔ";
			}

			// 交換
			else if (type == 5)
			{
				str = "Ｘ";
			}

			// 給脂
			else if (type == 6)
			{
				str = "Ｌ";
			}

			// 清掃
			else if (type == 7)
			{
				str = "Ｃ";
			}

			else
			{
				str = "ー";
			}

			graph.DrawString(str, FONT_IMAGE_STRING, brush, 0, 0);

			return image;
		}

		/// <summary>
		/// Removes one row from every parallel list, moves the later rows up and shrinks the scroll
		/// range; index must be a valid row index.
		/// </summary>
		public void RemoveAt(int index)
		{
			// Deselecting before removal lets the deselect logic run while the row still exists.
			if (index == this.index_selected)
			{
				DeselectItem(index);
			}
			else if (index < this.index_selected)
			{
				// Removing a row above the selection shifts the selection down with it: selected
				// 5, remove 2, selected becomes 4.
				this.index_selected--;
			}

			Control control = listBase[index];
			// The row panel is hidden; the loop below moves only the rows that remain in listBase.
			control.Hide();

			listBase.RemoveAt(index);
			listFlow.RemoveAt(index);
			listControl.RemoveAt(index);
			listComment.RemoveAt(index);
			listError.RemoveAt(index);
			listDiagComboBoxSystemName.RemoveAt(index);
			listDiagComboBoxStatus.RemoveAt(index);

			// Each later row moves up by one row height into the gap, and Update repaints after
			// each move.
			if (index < listBase.Count)
			{
				for (int k = index; k < listBase.Count; k++)
				{
					Control targetControl = listBase[k];
					targetControl.Location = new Point(targetControl.Location.X, targetControl.Location.Y - Program.GetDpiHeight(SIZE_ITEM.Height));

					// Labels map clicks back to rows through Tag, so Tags are reset to match the
					// new index k after the shift.
					listComment[k].Tag = k;
					listError[k].Tag = k;
					listDiagComboBoxSystemName[k].Tag = k;
					listDiagComboBoxStatus[k].Tag = k;

					this.Update();
				}
			}

			// Content loses one row of height, and the scroll buttons are recalculated to match.
			Content.Size = new Size(Content.Width, Content.Height - Program.GetDpiHeight(SIZE_ITEM.Height));
			resizing_ScrollButton();
		}

		/// <summary>
		/// Overwrites an existing row in place; the system name is set as combo text, so it need
		/// not match one of the four list entries.
		/// </summary>
		public void Set_Sindan(int index, String name, int typeIcon, String error, String comment)
		{
			listDiagComboBoxSystemName[index].imagedComboBox.Text = name;
			// typeIcon must be 0, 1 or 2, the items in the status combo, or setting
			// SelectedIndex throws.
			listDiagComboBoxStatus[index].imagedComboBox.SelectedIndex = typeIcon;
			listError[index].Text = error;
			listComment[index].Text = comment;
		}

		/// <summary>
		/// Creates one row: the four cells go into a fill-docked flow panel, which is registered in
		/// listControl and listFlow and then passed to Add_Item, which adds it to listBase.
		/// </summary>
		public void Add_Sindan(String name, int typeIcon, String error, String comment)
		{
			// アイテムの作成
			ipanel_flow panelItem = new ipanel_flow();
			panelItem.Size = Program.GetDpiSize(SIZE_ITEM);
			panelItem.Dock = DockStyle.Fill;

			// Read before Add_Item appends the row, so it equals the new row's index; with three
			// rows present, the tag is 3.
			int tag = this.listBase.Count;

			DiagReportComboBox cbSystemName = new DiagReportComboBox();
			cbSystemName.imagedComboBox.Items.Add(new ComboBoxItem("パワートレイン"));
			cbSystemName.imagedComboBox.Items.Add(new ComboBoxItem("シャーシ"));
			cbSystemName.imagedComboBox.Items.Add(new ComboBoxItem("ボディ"));
			cbSystemName.imagedComboBox.Items.Add(new ComboBoxItem("その他"));
			cbSystemName.Size = Program.GetDpiSize(SIZE_NAME);
			// Text is set before SelectedIndexChanged is hooked, so the initial value raises no
			// ItemSystemNameChanged.
			cbSystemName.imagedComboBox.Text = name;

			cbSystemName.Click += ComboBoxSystemName_Click;
			cbSystemName.imagedComboBox.DropDown += ComboBoxSystemNameComboBox_DropDown;
			cbSystemName.imagedComboBox.SelectedIndexChanged += ComboBoxSystemNameImagedComboBox_SelectedIndexChanged;

			listDiagComboBoxSystemName.Add(cbSystemName);
			
			DiagReportComboBox cbStatus = new DiagReportComboBox();

			cbStatus.imagedComboBox.Font = new Font(Resources.DefaultFont, 18.0f * Program.SCALING_FACTOR, FontStyle.Regular);

			Bitmap image = Resources.circle_S;
			// White pixels become transparent so the icon blends with the combo's background.
			image.MakeTransparent(Color.White);
			cbStatus.imagedComboBox.Items.Add(new ComboBoxItem("", image));

			image = Resources.triangle_S;
			image.MakeTransparent(Color.White);
			cbStatus.imagedComboBox.Items.Add(new ComboBoxItem("", image));

			image = Resources.cross_S;
			image.MakeTransparent(Color.White);
			cbStatus.imagedComboBox.Items.Add(new ComboBoxItem("", image));

			cbStatus.Size = Program.GetDpiSize(SIZE_ICON);
			// The initial status is set before SelectedIndexChanged is hooked, so it raises no
			// ItemStatusChanged; index 0, 1 or 2 selects circle, triangle or cross.
			cbStatus.imagedComboBox.SelectedIndex = typeIcon;

			cbStatus.Click += ComboBoxItemStatus_Click;
			cbStatus.imagedComboBox.DropDown += ComboBoxItemStatusImagedComboBox_DropDown;
			cbStatus.imagedComboBox.SelectedIndexChanged += ComboBoxItemStatusImagedComboBox_SelectedIndexChanged;

			cbStatus.SizeRecalculate();
			listDiagComboBoxStatus.Add(cbStatus);
		

			Label lblItemError = new Label();
			lblItemError.Tag = tag;
			lblItemError.Size = Program.GetDpiSize(SIZE_ERROR);
			lblItemError.TextAlign = ContentAlignment.MiddleCenter;
			lblItemError.Font = FONT_SINDAN_LABEL;
			lblItemError.Text = error;
			lblItemError.Margin = new Padding(0, 0, 0, 0);
			lblItemError.ForeColor = Color.Black;
			lblItemError.BackColor = Color.Transparent;
			lblItemError.BorderStyle = BorderStyle.None;
			listError.Add(lblItemError);

			lblItemError.MouseLeave += Control_MouseLeave;
			lblItemError.MouseUp += Control_MouseUp;
			lblItemError.MouseDown += Control_MouseDown;
			lblItemError.MouseMove += Control_MouseMove;
			lblItemError.MouseDoubleClick += Control_MouseDoubleClick;
			// Both single clicks and double clicks go to Control_MouseDoubleClick, so a single
			// click also raises ListDoubleClick.
			lblItemError.MouseClick += Control_MouseDoubleClick;

			Label lblItemComment = new Label();
			lblItemComment.Tag = tag;
			lblItemComment.Size = Program.GetDpiSize(SIZE_COMMENT);
			lblItemComment.TextAlign = ContentAlignment.MiddleLeft;
			lblItemComment.Font = FONT_SINDAN_LABEL;
			lblItemComment.Text = comment;
			lblItemComment.Margin = new Padding(0, 0, 0, 0);
			lblItemComment.ForeColor = Color.Black;
			lblItemComment.BackColor = Color.Transparent;
			lblItemComment.BorderStyle = BorderStyle.None;
	
			listComment.Add(lblItemComment);

			lblItemComment.MouseLeave += Control_MouseLeave;
			lblItemComment.MouseUp += Control_MouseUp;
			lblItemComment.MouseDown += Control_MouseDown;
			lblItemComment.MouseMove += Control_MouseMove;
			lblItemComment.MouseDoubleClick += Control_MouseDoubleClick;
			lblItemComment.MouseClick += Control_MouseDoubleClick;

			panelItem.Controls.Add(cbSystemName);
			panelItem.Controls.Add(cbStatus);
			panelItem.Controls.Add(lblItemError);
			panelItem.Controls.Add(lblItemComment);
		
			this.listControl.Add(panelItem);
			this.listFlow.Add(panelItem);

			Add_Item(panelItem);
		}

		/// <summary>
		/// Finds the row by locating the combo's parent DiagReportComboBox in the parallel list,
		/// then reports that index with the combo's text.
		/// </summary>
		private void ComboBoxSystemNameImagedComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ItemSystemNameChanged != null && sender != null)
			{
				ImagedComboBox cbsn = (ImagedComboBox)sender;
				ItemSystemNameChanged(this.listDiagComboBoxSystemName.IndexOf((DiagReportComboBox)cbsn.Parent), cbsn.Text);
			}
		}


		/// <summary>
		/// Reports the row index and the new status index (0 to 2) to whatever ItemStatusChanged
		/// holds.
		/// </summary>
		private void ComboBoxItemStatusImagedComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ItemStatusChanged != null && sender != null)
			{
				ImagedComboBox cbsn = (ImagedComboBox)sender;
				ItemStatusChanged(this.listDiagComboBoxStatus.IndexOf((DiagReportComboBox)cbsn.Parent), cbsn.SelectedIndex);
			}
		}


		/// <summary>
		/// Opening a combo's dropdown selects its row, just as a click on the combo does.
		/// </summary>
		private void ComboBoxItemStatusImagedComboBox_DropDown(object sender, EventArgs e)
		{
			if (sender != null)
			{
				ImagedComboBox ctrl = (ImagedComboBox)sender;
				SelectItem(this.listDiagComboBoxStatus.IndexOf((DiagReportComboBox)ctrl.Parent));
			}
		}

		private void ComboBoxItemStatus_Click(object sender, EventArgs e)
		{
			if (sender != null)
			{
				DiagReportComboBox ctrl = (DiagReportComboBox)sender;
				SelectItem(this.listDiagComboBoxStatus.IndexOf(ctrl));
			}
		}

		private void ComboBoxSystemNameComboBox_DropDown(object sender, EventArgs e)
		{
			if (sender != null)
			{
				ImagedComboBox ctrl = (ImagedComboBox)sender;
				SelectItem(this.listDiagComboBoxSystemName.IndexOf((DiagReportComboBox)ctrl.Parent));
			}
		}

		private void ComboBoxSystemName_Click(object sender, EventArgs e)
		{
			if (sender != null)
			{
				DiagReportComboBox ctrl = (DiagReportComboBox)sender;
				SelectItem(this.listDiagComboBoxSystemName.IndexOf(ctrl));
			}
		}

		// 一括追加の後に呼ぶ: スクロールを合わせて再描画
		public void UpdateListSindanInfo()
		{
			resizing_ScrollButton();
			Invalidate(true);
		}

		/// <summary>
		/// Content shrinks to zero height and moves back to the top, so scrolling starts fresh for
		/// the next rows.
		/// </summary>
		public override void resizeWhenClear()
		{
			Content.Size = Program.GetDpiSize(new Size(SIZE_ITEM.Width, 0));
			Content.Location = new Point(0, 0);
			resizing_ScrollButton();
		}

		/// <summary>
		/// Base state is cleared first; then every row list is emptied and Content's child controls
		/// are removed, so no stale row survives.
		/// </summary>
		public override void Clear()
		{
			base.Clear();

			listName.Clear();
			listIcon.Clear();
			listError.Clear();
			listComment.Clear();

			listBase.Clear();
			listFlow.Clear();
			listControl.Clear();

			listDiagComboBoxSystemName.Clear();
			listDiagComboBoxStatus.Clear();

			this.Content.Controls.Clear();
			resizeWhenClear();
		}

		/// <summary>
		/// Ends drag-scroll detection, then toggles selection: releasing on the selected row hides
		/// the special function and deselects it, and any other row becomes selected.
		/// </summary>
		public override void Control_MouseUp(object sender, MouseEventArgs e)
		{
			base.panel_DetectScrollEnableStateChanged(this, false);
			Control control = (Control)sender;
			// Tag holds the row index set in Add_Sindan or reset in RemoveAt.
			int tag = int.Parse(control.Tag.ToString());

			if (tag == this.index_selected)
			{
				HideSpecialFunction();
				DeselectItem(tag);
			}
			else
			{
				SelectItem(tag);
			}
		}

		public override void Control_MouseLeave(object sender, EventArgs e)
		{
			panel_DetectScrollEnableStateChanged(this, false);
		}

		public override void Control_MouseDown(object sender, MouseEventArgs e)
		{
			panel_DetectScrollEnableStateChanged(this, true);
		}

		/// <summary>
		/// The delta is measured from the last recorded point, so each move scrolls by the step
		/// since the previous event; from y 100 to y 112 gives dY = 12. Only vertical movement
		/// scrolls, and only while CheckEnableScroll allows it.
		/// </summary>
		public override void Control_MouseMove(object sender, MouseEventArgs e)
		{
			int dX = e.X - ptForCheckScroll.X;
			int dY = e.Y - ptForCheckScroll.Y;
			if (dY != 0 && CheckEnableScroll())
			{
				base.panel_DetectScroll(this, dX, dY);
				resizing_ScrollButton();

			}
			// The point is recorded on every move, even one that did not scroll, so the next delta
			// stays incremental.
			ptForCheckScroll = e.Location;
		}

		/// <summary>
		/// Runs only when ListDoubleClick has a subscriber; the row index comes from the label's
		/// Tag.
		/// </summary>
		private void Control_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (this.ListDoubleClick != null)
			{
				Control control = (Control)sender;
				int tag = int.Parse(control.Tag.ToString());


				// Sets index_selected directly, without SelectItem, before notifying the
				// subscriber.
				index_selected = tag;


				this.ListDoubleClick(this, tag);
			}
		}
	}
}
