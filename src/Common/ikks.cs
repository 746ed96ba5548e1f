/*
 * Builds a set of composite Windows Forms controls on top of the ipanel and itablelayoutpanel
 * bases: a text box with a drop-down ListBox, two list panels with fixed layouts, a date picker
 * that shows Japanese-era dates and opens an icalendar, and a group box with a fixed title strip.
 * The drop-down list and the calendar are not kept inside their own control. While open they are
 * added to the top form, which is Program.currentTopForm or, when that is null, the current
 * SindanContext's top control, so that they paint above neighbouring controls. They are hidden or
 * removed again on selection or loss of focus. Fonts are scaled by Program.SCALING_FACTOR, but
 * pixel positions and sizes are not.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    /// <summary>
    /// A text box that fills the panel, with a ListBox that pops up over the top form when the text
    /// box is clicked. Choosing a list item hides the list and copies the item text into the text
    /// box. That change runs text_TextChanged, which raises this control's TextChanged event.
    /// </summary>
    internal class icombobox2 : ipanel
    {
        private itextbox text = new itextbox();
        // The window colour of .NET's ListBox: Mono's takes its parent's, the black popup panel's.
        public ListBox list = new ListBox { BackColor = SystemColors.Window };

        public delegate void TextChangedHandler(object sender, System.EventArgs e);

        public event TextChangedHandler TextChanged;

        /// <summary>
        /// Where the popup list is placed. The list is parented to the top form, so this point is
        /// in the top form's coordinates, not this control's. It is applied again on every show and
        /// every resize.
        /// </summary>
        public Point pointDisplay = new Point(0, 0);

        public bool ReadOnly
        {
            get
            {
                return text.ReadOnly;
            }
            set
            {
                text.ReadOnly = value;
                // Read-only text boxes take the grey control colour by default in Windows Forms,
                // so the white background is set again after each change.
                text.BackColor = Color.White;
            }
        }
        /// <summary>
        /// icombobox2_SizeChanged sets the list width to this control's width, so a width set here
        /// only lasts until the next resize.
        /// </summary>
        public int WidthListBox
        {
            get
            {
                return list.Width;
            }
            set
            {
                list.Width = value;
            }
        }
        public ListBox.ObjectCollection Items
        {
            get
            {
                return list.Items;
            }
        }
        public int DropDownHeight
        {
            get
            {
                return list.Height;
            }
            set
            {
                list.Height = value;
            }
        }
        public HorizontalAlignment TextAlign
        {
            get
            {
                return text.TextAlign;
            }
            set
            {
                text.TextAlign = value;
            }
        }
        public System.String Text
        {
            get
            {
                return (System.String)text.Text;
            }
            set
            {
                text.Text = value;
            }
        }
        /// <summary>
        /// Setting this raises list_SelectedIndexChanged, which hides the list and copies the list
        /// text into the text box, which in turn raises TextChanged.
        /// </summary>
        public int SelectedIndex {
            get {
                return list.SelectedIndex;
            }
            set {
                list.SelectedIndex = value;
            }
        }

        public icombobox2()
        {
            // The list is not added to this panel's Controls. It only gets a parent, the top form,
            // while it is shown.
            list.Visible = false;
            this.Controls.Add(text);
            this.SizeChanged += icombobox2_SizeChanged;
            this.FontChanged += icombobox2_FontChanged;

            text.TabStop = false;
            text.BorderStyle = BorderStyle.None;
            text.TextAlign = HorizontalAlignment.Center;
            // A single-line TextBox keeps a height fixed by its font. Multiline lets the
            // borderless box take the full panel height that SizeChanged gives it.
            text.Multiline = true;
            text.Anchor = AnchorStyles.Top | AnchorStyles.Bottom
                                           | AnchorStyles.Left | AnchorStyles.Right;
            text.Margin = new Padding(0);
            text.Click += text_Click;
            text.TextChanged += this.text_TextChanged;
            list.LostFocus += this.list_LostFocus;

            list.SelectedIndexChanged += list_SelectedIndexChanged;

            // Clicking the popup list moves focus out of this panel into the list on the top form,
            // so Leave must not close the list when the list itself has taken focus.
            this.Leave += Icombobox2_Leave;
        }

        private void Icombobox2_Leave(object sender, System.EventArgs e)
        {
            if (!list.Focused)
            {
                hideListBox();
            }
        }

        private void list_LostFocus(object sender, System.EventArgs e)
        {
            hideListBox();
        }

        private void icombobox2_SizeChanged(object sender, System.EventArgs e)
        {
            text.Size = this.Size;
            list.Width = this.Width;
            list.Location = pointDisplay;
        }
        private void icombobox2_FontChanged(object sender, System.EventArgs e)
        {
            text.Font = this.Font;
            list.Font = this.Font;
        }
        /// <summary>
        /// Any text change, whether typed or copied from the list, closes the popup first. The
        /// event is then passed on with the inner text box as the sender.
        /// </summary>
        private void text_TextChanged(object sender, System.EventArgs e)
        {
            hideListBox();

            if (TextChanged != null)
            {
                TextChanged(sender, e);
            }
        }
        /// <summary>
        /// Hides the list and detaches it from the top form. The host is looked up the same way as
        /// in showListBox, so the Remove targets the collection that the earlier Add used.
        /// </summary>
        private void hideListBox()
        {
            list.Hide();

            Control topForm = Program.currentTopForm;
            if (topForm == null) topForm = SindanContext.GetCurrentContext().getTopControl();
            topForm.Controls.Remove(list);
        }
        private void showListBox()
        {
            list.Location = pointDisplay;

            //if equal to null, screen = main screen;
            Control topForm = Program.currentTopForm;
            if (topForm == null) topForm = SindanContext.GetCurrentContext().getTopControl();
            // Adding the list to the top form rather than to this panel stops it from being
            // clipped to the panel's small bounds. BringToFront puts it above the form's other
            // children.
            topForm.Controls.Add(list);
            list.BringToFront();
            list.Show();
        }
        /// <summary>
        /// The list is hidden before the text is set. Setting the text runs text_TextChanged, which
        /// calls hideListBox a second time and raises TextChanged with the new item text already in
        /// place.
        /// </summary>
        private void list_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            hideListBox();

            text.Text = list.Text;
        }
        private void text_Click(object sender, System.EventArgs e)
        {
            // A read-only box never opens the list, so its value can only change through Text or
            // SelectedIndex.
            if (text.ReadOnly) return;
            showListBox();
        }
    }

    /// <summary>
    /// A fixed-layout panel, 596x185 by default, holding an icon with a title under it, an
    /// owner-drawn list, edit and new buttons with captions under them, and a count label with a
    /// caption. The buttons raise ClickEdit and ClickNew. The list draws its rows centred, with
    /// custom selection colours.
    /// </summary>
    internal class icustomlist : ipanel
    {
        #region const
        private Color COLOR_BACK = Color.FromArgb(186, 214, 240);
        private Color COLOR_FORE = Color.Black;
        private Size SIZE_DEFAULT = new Size(596, 185);

        private System.Drawing.Size SIZE_ICON = new System.Drawing.Size(108, 100);
        private System.Drawing.Size SIZE_BUTTON = new System.Drawing.Size(47, 47);

        /// <summary>
        /// Only the font sizes are multiplied by Program.SCALING_FACTOR, so on a scaled display the
        /// text grows while the pixel layout below stays the same.
        /// </summary>
        private System.Drawing.Font FONT_LBL = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);
        private System.Drawing.Font FONT_LBL_NUMBER = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 24 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);

        private System.Drawing.Point POINT_ICON = new System.Drawing.Point(18, 25);
        private System.Drawing.Point POINT_BTN_EDIT = new System.Drawing.Point(468, 14);
        private System.Drawing.Point POINT_BTN_NEW = new System.Drawing.Point(529, 14);
        private System.Drawing.Point POINT_LIST = new System.Drawing.Point(143, 14);
        private System.Drawing.Size SIZE_LIST = new System.Drawing.Size(303, 160);
        private System.Drawing.Color COLOR_LIST_BACK = System.Drawing.Color.White;
        private System.Drawing.Color COLOR_LIST_FORE = System.Drawing.Color.DodgerBlue;
        private System.Drawing.Font FONT_LIST = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular);

        private System.Drawing.Color COLOR_NUMBER_BACK = System.Drawing.Color.White;
        private System.Drawing.Color COLOR_NUMBER_FORE = System.Drawing.Color.DodgerBlue;
        private System.Drawing.Color COLOR_NUMBER_TITLE_BACK = System.Drawing.Color.DeepSkyBlue;
        private System.Drawing.Color COLOR_NUMBER_TITLE_FORE = System.Drawing.Color.White;

        private int HEIGHT_LBL_TITLE = 50;
        private int HEIGHT_LBL = 26;

        private int HEIGHT_LIST_ITEM = 30;

        private string STRING_DEFAULT_EDIT = "編集";
        private string STRING_DEFAULT_NEW = "追加";
        private string STRING_DEFAULT_NUMBER = "0";
        private string STRING_DEFAULT_NTITLE = "レポート数";
        #endregion

        #region 項目

        protected System.Windows.Forms.PictureBox icon;
        protected ibutton btnEdit;
        protected ibutton btnNew;

        public System.Windows.Forms.Label lblIcon;
        public System.Windows.Forms.Label lblEdit;
        public System.Windows.Forms.Label lblNew;

        private System.Windows.Forms.ListBox list;

        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.Label lblNumberTitle;
        #endregion

        #region プロパティ
        public String Title
        {
            get
            {
                return lblIcon.Text;
            }
            set
            {
                lblIcon.Text = value;
            }
        }
        public System.Drawing.Image TitleImage
        {
            set
            {
                icon.BackgroundImage = value;
            }
        }
        public ListBox.ObjectCollection Items
        {
            get
            {
                return list.Items;
            }
        }
        public Object SelectedItem
        {
            get
            {
                return list.SelectedItem;
            }
        }

        public object SelectedValue
        {
            get
            {
                return list.SelectedValue;
            }
        }
        public int SelectedIndex
        {
            get
            {
                return list.SelectedIndex;
            }
        }
        #endregion
        /// <summary>
        /// Used by list_DrawItem in place of the system highlight colours for the selected row.
        /// </summary>
        private Color COLOR_LIST_HIGHLIGHT_FORE = Color.Black;
        private Color COLOR_LIST_HIGHLIGHT_BACK = Color.FromArgb(0xFF, 233, 241, 250);
        /// <summary>
        /// Raised from the button click handlers. With no handler attached, the call on the null
        /// delegate throws and the empty catch discards it, so the click does nothing. Exceptions
        /// thrown by handlers are discarded in the same way.
        /// </summary>
        public event System.EventHandler ClickEdit;
        public event System.EventHandler ClickNew;

        /// <summary>
        /// Lays out every child at absolute points. Each caption sits directly below its owner: the
        /// title under the icon at y 25+100=125, the edit caption under its button at y 14+47=61,
        /// and the count caption under the count at y 89+54=143.
        /// </summary>
        public icustomlist(string title)
        {
            //バックカラー
            this.BackColor = COLOR_BACK;
            this.ForeColor = COLOR_FORE;
            BorderWidth = 0;
            this.Location = new Point(0, 0);
            this.Size = SIZE_DEFAULT;

            lblIcon = new Label();
            lblEdit = new Label();
            lblNew = new Label();

            lblNumber = new Label();
            lblNumberTitle = new Label();

            //背景透過
            lblIcon.BackColor = Color.Transparent;
            lblEdit.BackColor = Color.Transparent;
            lblNew.BackColor = Color.Transparent;

            lblNumber.BackColor = COLOR_NUMBER_BACK;
            lblNumber.ForeColor = COLOR_NUMBER_FORE;

            lblNumberTitle.BackColor = COLOR_NUMBER_TITLE_BACK;
            lblNumberTitle.ForeColor = COLOR_NUMBER_TITLE_FORE;

            //フォント
            lblIcon.Font = FONT_LBL;
            lblEdit.Font = FONT_LBL;
            lblNew.Font = FONT_LBL;

            lblNumber.Font = FONT_LBL_NUMBER;
            lblNumberTitle.Font = FONT_LBL;

            lblNumber.Size = new Size(107, 54);
            lblNumberTitle.Size = new Size(107, 30);

            lblNumber.TextAlign = ContentAlignment.MiddleCenter;
            lblNumber.Location = new Point(469, 89);
            lblNumberTitle.Location = new Point(lblNumber.Location.X, lblNumber.Location.Y + lblNumber.Height);
            lblNumberTitle.TextAlign = ContentAlignment.MiddleCenter;

            lblNumber.Text = STRING_DEFAULT_NUMBER;
            lblNumberTitle.Text = STRING_DEFAULT_NTITLE;

            lblIcon.TextAlign = ContentAlignment.TopCenter;
            lblEdit.TextAlign = ContentAlignment.MiddleCenter;
            lblNew.TextAlign = ContentAlignment.MiddleCenter;

            //アイコン
            icon = new PictureBox();
            icon.Location = POINT_ICON;
            icon.BackColor = System.Drawing.Color.Black;
            icon.BackgroundImageLayout = ImageLayout.Center;
            icon.Size = SIZE_ICON;

            btnEdit = new ibutton(SIZE_BUTTON, System.Drawing.Color.Yellow, System.Drawing.Color.White);
            btnNew = new ibutton(SIZE_BUTTON, System.Drawing.Color.Tomato, System.Drawing.Color.White);
            btnEdit.Size = SIZE_BUTTON;
            btnNew.Size = SIZE_BUTTON;
            btnEdit.Location = POINT_BTN_EDIT;
            btnNew.Location = POINT_BTN_NEW;

            //アイコンタイトル
            lblIcon.Size = new Size(icon.Width, HEIGHT_LBL_TITLE);
            lblIcon.Location = new Point(icon.Location.X, icon.Location.Y + icon.Height);
            lblIcon.Text = title;
            
            //編集
            lblEdit.Size = new Size(btnEdit.Width, HEIGHT_LBL);
            lblEdit.Location = new Point(btnEdit.Location.X, btnEdit.Location.Y + btnEdit.Height);
            lblEdit.Text = STRING_DEFAULT_EDIT;

            //ナンバーリング
            lblNew.Size = new Size(btnNew.Width, HEIGHT_LBL);
            lblNew.Location = new Point(btnNew.Location.X, btnNew.Location.Y + btnNew.Height);
            lblNew.Text = STRING_DEFAULT_NEW;

            //リスト
            list = new ListBox();
            list.BackColor = COLOR_LIST_BACK;
            list.ForeColor = COLOR_LIST_FORE;
            // OwnerDrawFixed makes every row use ItemHeight (30) and be painted by list_DrawItem
            // instead of by the ListBox itself.
            list.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            list.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.list_DrawItem);
            list.Font = FONT_LIST;
            list.ItemHeight = HEIGHT_LIST_ITEM;
            list.Location = POINT_LIST;
            list.Size = SIZE_LIST;


            //イベント
            btnEdit.Click += btnEdit_Click;
            btnNew.Click += btnNew_Click;

            //コントロールの追加
            this.Controls.Add(lblIcon);
            this.Controls.Add(lblEdit);
            this.Controls.Add(lblNew);
            this.Controls.Add(icon);
            this.Controls.Add(btnEdit);
            this.Controls.Add(btnNew);
            this.Controls.Add(lblNumber);
            this.Controls.Add(lblNumberTitle);
            this.Controls.Add(list);
        }

        #region イベント

        private void btnNew_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ClickNew(sender, e);
            }
            catch (Exception)
            {

            }
        }

        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ClickEdit(sender, e);
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region その他
        public void ClearSelected()
        {
            this.list.ClearSelected();
        }

        /// <summary>
        /// Paints one list row. It swaps the selection colours for the custom highlight pair and
        /// draws the item's ToString text centred in the row.
        /// </summary>
        private void list_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            // The ListBox raises DrawItem with index -1 when it has no items, for example to draw
            // the focus state, and Items[-1] would throw.
            if (e.Index < 0)
            {
                return;
            }

            // Clearing the Selected bit (XOR is safe because the bit is known to be set) while
            // passing the highlight colours as the normal colours makes DrawBackground and
            // e.ForeColor use COLOR_LIST_HIGHLIGHT_* instead of the system highlight.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
            {
                e = new DrawItemEventArgs(e.Graphics,
                                          e.Font,
                                          e.Bounds,
                                          e.Index,
                                          e.State ^ DrawItemState.Selected,
                                          COLOR_LIST_HIGHLIGHT_FORE, COLOR_LIST_HIGHLIGHT_BACK);
            }

            e.DrawBackground();
            e.DrawFocusRectangle();
            // The measured text size centres the string. For a 299x30 row and 100x20 text, x =
            // Left + (149 - 50) = Left + 99, because Width/2 is an integer division, and y = Top +
            // (15 - 10) = Top + 5.
            System.Drawing.SizeF sf = e.Graphics.MeasureString(this.list.Items[e.Index].ToString(),
                                                               e.Font);

            e.Graphics.DrawString(
                this.list.Items[e.Index].ToString(),
                e.Font,
                new SolidBrush(e.ForeColor),
                e.Bounds.Left + ((e.Bounds.Width / 2) - (sf.Width / 2)),
                e.Bounds.Top + ((e.Bounds.Height / 2) - (sf.Height / 2))
            );
        }
        #endregion
    }
    public class icustomlist_item
    {
        private Dictionary<string, Object> data;

        public icustomlist_item()
        {

        }

    }
    /// <summary>
    /// A panel that frames a ListView. The list fills a white inner panel, and the inner panel is
    /// inset from this panel's edges by BorderWidth, so this panel's back colour shows as the
    /// frame.
    /// </summary>
    internal class icustomlist2 : ipanel
    {
        #region const
        private Color COLOR_BACK = Color.FromArgb(186, 214, 240);
        private Color COLOR_FORE = Color.Black;
        private Size SIZE_DEFAULT = new Size(596, 185);

        private System.Drawing.Size SIZE_ICON = new System.Drawing.Size(108, 100);
        private System.Drawing.Size SIZE_BUTTON = new System.Drawing.Size(47, 47);

        private System.Drawing.Font FONT_LBL = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);
        private System.Drawing.Font FONT_LBL_NUMBER = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 24 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);

        private System.Drawing.Point POINT_ICON = new System.Drawing.Point(18, 25);
        private System.Drawing.Point POINT_BTN_EDIT = new System.Drawing.Point(468, 14);
        private System.Drawing.Point POINT_BTN_NEW = new System.Drawing.Point(529, 14);
        private System.Drawing.Point POINT_LIST = new System.Drawing.Point(143, 14);
        private System.Drawing.Size SIZE_LIST = new System.Drawing.Size(303, 160);
        private System.Drawing.Color COLOR_LIST_BACK = System.Drawing.Color.White;
        private System.Drawing.Color COLOR_LIST_FORE = System.Drawing.Color.Black;
        private System.Drawing.Font FONT_LIST = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Regular);

        private System.Drawing.Color COLOR_NUMBER_BACK = System.Drawing.Color.White;
        private System.Drawing.Color COLOR_NUMBER_FORE = System.Drawing.Color.DodgerBlue;
        private System.Drawing.Color COLOR_NUMBER_TITLE_BACK = System.Drawing.Color.DeepSkyBlue;
        private System.Drawing.Color COLOR_NUMBER_TITLE_FORE = System.Drawing.Color.White;

        private int HEIGHT_LIST_ITEM = 30;

        private string STRING_DEFAULT_EDIT = "表示";
        private string STRING_DEFAULT_NEW = "+ 追加する";
        #endregion

        #region 項目

        private ipanel borderpane = new ipanel();

        private System.Windows.Forms.ListView list;

        #endregion

        #region プロパティ

        private Color COLOR_LIST_HIGHLIGHT_FORE = Color.Black;
        private Color COLOR_LIST_HIGHLIGHT_BACK = Color.FromArgb(0xFF, 233, 241, 250);
        public event System.EventHandler ClickEdit;
        public event System.EventHandler ClickNew;

        #endregion

        #region 初期設計
        private int margin_text_left = 10;
        private int margin_text_top = 5;

        public icustomlist2()
        {
            //バックカラー
            this.BackColor = COLOR_BACK;
            this.ForeColor = COLOR_FORE;
            this.Location = new Point(0, 0);
            this.Size = SIZE_DEFAULT;

            borderpane.Anchor = AnchorStyles.None;
            borderpane.BorderWidth = 0;

            //リスト
            list = new ListView();
            list.BackColor = COLOR_LIST_BACK;
            list.ForeColor = COLOR_LIST_FORE;
            list.Font = FONT_LIST;
            list.Location = POINT_LIST;
            list.Size = SIZE_LIST;
            list.Margin = new Padding(0);
            // Dock Fill makes the list always fill borderpane, so the Location and Size set just
            // above do not decide its final bounds.
            list.Dock = DockStyle.Fill;

            borderpane.BackColor = Color.White;
            //コントロールの追加
            borderpane.Controls.Add(list);
            this.Controls.Add(borderpane);
            this.SizeChanged += icustomlist2_SizeChanged;
        }

        /// <summary>
        /// Keeps the inner panel inset by BorderWidth on every side. For example, with a size of
        /// 596x185 and a BorderWidth of 3, the inner panel becomes 590x179 at (3,3).
        /// </summary>
        private void icustomlist2_SizeChanged(object sender, System.EventArgs e)
        {
            borderpane.Size = new Size(this.Width - BorderWidth * 2, this.Height - BorderWidth * 2);
            borderpane.Location = new Point(BorderWidth, BorderWidth);
        }
        #endregion

        #region イベント

        private void btnNew_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ClickNew(sender, e);
            }
            catch (Exception)
            {

            }
        }

        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.ClickEdit(sender, e);
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region その他
        public void ClearSelected()
        {
        }
        #endregion
    }
    /// <summary>
    /// A date field that shows calendar.dateCurrent as Japanese-era text in a label. Clicking the
    /// label when not read-only opens the icalendar centred over the top form. The calendar's year,
    /// month and day change events all lead to redisplay_date, which rewrites the label and raises
    /// DateChanged. The date itself is stored only in the calendar.
    /// </summary>
    public class idatepicker : ipanel
    {
        public System.EventHandler<System.Windows.Forms.TypeValidationEventArgs> Check;

        private ibutton buttonCalendar;
        public icalendar calendar;
        public System.Windows.Forms.Label labelText;
        private ipanel_flow panelText;
        private System.Windows.Forms.Label lblYearExt;
        private itextbox tbYear;
        private System.Windows.Forms.Label lblYear;
        private itextbox tbMonth;
        private System.Windows.Forms.Label lblMonth;
        private itextbox tbDay;
        private System.Windows.Forms.Label lblDay;
        private System.Windows.Forms.Label lblWeek;
        private System.ComponentModel.IContainer components;
        private idatepicker_Kind thisKind = idatepicker_Kind.day;

        /// <summary>
        /// Checked only by the two click handlers that open the calendar. Value can still be set
        /// while this is true.
        /// </summary>
        private bool mReadOnly = false;
        public bool ReadOnly
        {
            get
            {
                return mReadOnly;
            }
            set
            {
                this.mReadOnly = value;
            }
        }
        /// <summary>
        /// Switches the calendar between picking a day (month view) and picking only a month (year
        /// view), then redraws the label in the matching format. The calendar must already exist
        /// when this is set, which is why the constructor sets Kind last.
        /// </summary>
        public idatepicker_Kind Kind
        {
            get
            {
                return thisKind;
            }
            set
            {
                thisKind = value;

                if (thisKind == idatepicker_Kind.day)
                {
                    calendar.Title = "日付選択";
                    calendar.select = icalendar_selection.month;
                    calendar.prepareCalendar(icalendar_selection.month);
                }
                else if (thisKind == idatepicker_Kind.month)
                {
                    calendar.Title = "年月選択";
                    calendar.select = icalendar_selection.year;
                    calendar.prepareCalendar(icalendar_selection.year);
                }

                redisplay_date();
            }
        }
        /// <summary>
        /// The getter reads the calendar's committed date. The setter writes both dateCurrent and
        /// dateTemp so that the calendar's working date matches, then redraws and raises
        /// DateChanged even if the date is unchanged.
        /// </summary>
        public System.DateTime Value
        {
            get
            {
                return calendar.dateCurrent;
            }
            set
            {
                calendar.dateCurrent = value;
                calendar.dateTemp = value;
                redisplay_date();
            }
        }

        public event System.EventHandler DateChanged;

        #region const
        private System.Drawing.Point LOCATION_CALENDAR = new System.Drawing.Point(150, 0);
        private System.Drawing.Size SIZE_CALENDAR = new System.Drawing.Size(50, 30);

        private System.Drawing.Font FONT_CALENDAR = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 20 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);


        private System.Drawing.Size SIZE_LABEL_TEXT = new System.Drawing.Size(150, 30);
        private System.Drawing.Font FONT_LABEL_TEXT = new System.Drawing.Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);

        #endregion
        private bool bJapaneseLocalization = false;

        /// <summary>
        /// Any date whose year is at or below this value is shown as not set instead of being
        /// formatted.
        /// </summary>
        private int NOT_SETTED_YEAR = 1901;
        private int REIWA_YEAR = 2019;

        #region 初期設計

        /// <summary>
        /// Builds the controls, but only labelText is added to this panel. The calendar is attached
        /// to the top form later, by labelText_Click. Kind is assigned after the calendar exists,
        /// which prepares the calendar and formats the label once. No handler can be attached to
        /// DateChanged yet at that point.
        /// </summary>
        public idatepicker(System.Windows.Forms.Control Parent)
        {
            this.Parent = Parent;
            buttonCalendar = new ibutton(new System.Drawing.Size(30, 20), System.Drawing.Color.DeepSkyBlue, System.Drawing.Color.DeepPink);
            calendar = new icalendar();

            labelText = new System.Windows.Forms.Label();

            this.Dock = DockStyle.None;
            this.SuspendLayout();
            // buttonCalendar
            buttonCalendar.Dock = System.Windows.Forms.DockStyle.Right;
            buttonCalendar.Location = LOCATION_CALENDAR;
            buttonCalendar.Size = SIZE_CALENDAR;
            buttonCalendar.TabIndex = 6;
            buttonCalendar.Text = "C";
            buttonCalendar.UseVisualStyleBackColor = true;
            buttonCalendar.Click += new System.EventHandler(this.buttonCalendar_Click);

            this.Click += idatepicker_Click;
            // this
            this.Font = FONT_CALENDAR;
            // calendar
            calendar.Location = new System.Drawing.Point(0, 0);
            calendar.TabStop = true;
            calendar.Visible = false;
            calendar.YearChanged += new System.EventHandler(this.calendar_YearChanged);
            calendar.MonthChanged += new System.EventHandler(this.calendar_MonthChanged);
            calendar.DayChanged += new System.EventHandler(this.calendar_DayChanged);
            calendar.CalenderHiding += calendar_CalenderHiding;
            // labelText
            labelText.BackColor = System.Drawing.Color.Transparent;
            // The label's size is set twice, and the second assignment wins until
            // idatepicker_SizeChanged resizes the label to the full control size. With Dock Left,
            // only the width matters for layout.
            labelText.Size = this.Size;
            labelText.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelText.Size = SIZE_LABEL_TEXT;
            labelText.TabStop = false;
            labelText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            labelText.Font = FONT_LABEL_TEXT;
            labelText.Dock = System.Windows.Forms.DockStyle.Left;
            labelText.TextAlign = ContentAlignment.MiddleCenter;
            labelText.Click += labelText_Click;
            
            this.Controls.Add(labelText);

            this.ResumeLayout(false);

            //初期化
            Kind = idatepicker_Kind.day;

            //イベント
            this.SizeChanged += idatepicker_SizeChanged;
        }
        #endregion

        private void idatepicker_Leave(object sender, System.EventArgs e)
        {
        }

        private void calendar_CalenderHiding(object sender, System.EventArgs e)
        {
        }

        private void idatepicker_SizeChanged(object sender, System.EventArgs e)
        {
            labelText.Size = this.Size;
        }

        /// <summary>
        /// Formats the date with the Japanese calendar in the ja-JP culture: "gg" gives the era
        /// name and "yy" gives the two-digit year within that era. The month and day are written
        /// without zero padding. For example, 5 April 2010 in day mode gives the Heisei era name, a
        /// space, then 22年4月5日.
        /// </summary>
        private string makeDateString(System.DateTime dateIn)
        {
            System.Globalization.Calendar e = new System.Globalization.JapaneseCalendar();

            System.Globalization.CultureInfo d = new System.Globalization.CultureInfo("ja-JP");
            d.DateTimeFormat.Calendar = e;

            string result;

            // In month mode the day part is left out, which matches the calendar's year view,
            // where only a month is picked.
            if (Kind == idatepicker_Kind.month)
            {
                result = dateIn.ToString("gg yy", d) + "年" + dateIn.Month.ToString() + "月";
            }
            else
            {
                result = dateIn.ToString("gg yy", d) + "年" + dateIn.Month.ToString() + "月" + dateIn.Day.ToString() + "日";
            }
            return result;
        }

    private void redisplay_date()
        {
            // Besides marking an unset date, this check keeps makeDateString away from very early
            // dates, such as DateTime.MinValue, that fall before the range the Japanese calendar
            // supports and would make ToString throw.
            if (calendar.dateCurrent.Year <= NOT_SETTED_YEAR)
            {
                labelText.Text = "未設定";
            }
            else
            {
                if (!Program.Heisei)
                {
                    string str = makeDateString(calendar.dateCurrent);
                 
                    if (calendar.dateCurrent.Year < REIWA_YEAR)
                    {
                        labelText.Text = str;
                    }
                    else
                    {
                        labelText.Text = str;
                    }
                }
                else
                {
                    labelText.Text = makeDateString(calendar.dateCurrent);
                }
            }

            // Raised on every redraw, so Kind changes and Value assignments also raise
            // DateChanged, not only user picks in the calendar.
            if (DateChanged != null)
            {
                DateChanged(this, new System.EventArgs());
            }
        }

        private void calendar_DayChanged(object sender, System.EventArgs e)
        {
            redisplay_date();
        }

        private void calendar_MonthChanged(object sender, System.EventArgs e)
        {
            redisplay_date();
        }

        private void calendar_YearChanged(object sender, System.EventArgs e)
        {
            redisplay_date();
        }

        private void buttonCalendar_Click(object sender, System.EventArgs e)
        {
            calendar.Visible = true;
            calendar.BringToFront();
            calendar.Invalidate();
        }

        /// <summary>
        /// Attaches the calendar to the top form and centres it there. For example, a 1024x768 form
        /// and a 400x300 calendar give a location of (312, 234). Focus is set so that the calendar
        /// receives keyboard input. Any exception while attaching is discarded and the calendar
        /// stays closed.
        /// </summary>
        private void labelText_Click(object sender, System.EventArgs e)
        {
            if (mReadOnly) return;

            //if equal to null, screen = main screen;
            Control topForm = Program.currentTopForm;
            if(topForm == null)topForm = SindanContext.GetCurrentContext().getTopControl();

            try
            {
                topForm.Controls.Add(calendar);
                calendar.Location = new Point((topForm.Width - calendar.Width) / 2, (topForm.Height - calendar.Height) / 2);
                calendar.Visible = true;
                calendar.BringToFront();
                calendar.Invalidate();
                calendar.Focus();
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// Unlike labelText_Click, this neither adds the calendar to the top form nor focuses it.
        /// It centres and shows the calendar wherever it is currently parented, using the top
        /// form's size.
        /// </summary>
        private void idatepicker_Click(object sender, System.EventArgs e)
        {
            if (mReadOnly) return;

            //if equal to null, screen = main screen;
            Control topForm = Program.currentTopForm;
            if (topForm == null) topForm = SindanContext.GetCurrentContext().getTopControl();

            calendar.Location = new Point((topForm.Width - calendar.Width) / 2, (topForm.Height - calendar.Height) / 2);
            calendar.Visible = true;
            calendar.BringToFront();
            calendar.Invalidate();
        }

        /// <summary>
        /// The calendar lives in the top form's Controls rather than this panel's, so base.Dispose
        /// would not reach it. It is hidden and disposed here explicitly.
        /// </summary>
        protected override void Dispose(System.Boolean disposing)
        {
            calendar.Visible = false;
            calendar.Dispose();

            base.Dispose(disposing);
        }

    }
    
    /// <summary>
    /// A group box made from a horizontal SplitContainer: Panel1 holds the title label at a fixed
    /// height, and Panel2 holds the content. Every control added to the group box after
    /// construction is moved into Panel2.
    /// </summary>
    internal class igroupbox : itablelayoutpanel
    {
        public string Text
        {
            get
            {
                return labelTitle.Text;
            }
            set
            {
                labelTitle.Text = value;
            }
        }
        public System.Drawing.Font TitleFont
        {
            get
            {
                return labelTitle.Font;
            }
            set
            {
                labelTitle.Font = value;
            }
        }
        public Color TitleBackColor
        {
            get
            {
                return labelTitle.BackColor;
            }
            set
            {
                labelTitle.BackColor = value;
            }
        }
        Label labelTitle = new Label();
        SplitContainer container = new SplitContainer();
        /// <summary>
        /// The title font is scaled by Program.SCALING_FACTOR, and the title strip height follows
        /// the label's height through Panel1MinSize and SplitterDistance.
        /// </summary>
        public igroupbox()
        {
            BorderWidth = 0;
            labelTitle.Font = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, System.Drawing.FontStyle.Bold);
            labelTitle.TextAlign = ContentAlignment.MiddleCenter;
            labelTitle.BackColor = Color.FromArgb(168, 197, 219);
            container.BackColor = Color.FromArgb(240, 245, 248);
            container.Dock = DockStyle.Fill;
            container.BorderStyle = BorderStyle.None;
            container.Panel1.Controls.Add(labelTitle);
            container.Orientation = Orientation.Horizontal;
            container.IsSplitterFixed = true;
            // FixedPanel.Panel1 together with IsSplitterFixed keeps the title strip at its height
            // when the group box is resized, so that resizing only changes the content panel.
            container.FixedPanel = FixedPanel.Panel1;
            container.Panel1MinSize = labelTitle.Height;
            container.Panel1.ClientSize = new Size(this.Width, labelTitle.Height);
            container.SplitterDistance = labelTitle.Height;
            // The container is added before ControlAdded is subscribed. Otherwise the handler
            // would try to move the container into its own Panel2, which Windows Forms rejects as
            // a circular parent reference.
            this.Controls.Add(container);

            //イベント
            ControlAdded += igroupbox_ControlAdded;
            SizeChanged += igroupbox_SizeChanged;
        }

        /// <summary>
        /// Stretches the title across the full width and sets the splitter back to the label
        /// height, so the title strip matches the label after each resize.
        /// </summary>
        private void igroupbox_SizeChanged(object sender, EventArgs e)
        {
            container.Size = this.Size;
            labelTitle.Width = this.Width;
            container.SplitterDistance = labelTitle.Height;

        }

        /// <summary>
        /// Adding the control to Panel2 removes it from the group box's own Controls, because a
        /// control has only one parent. After this, the group box directly holds only the
        /// container.
        /// </summary>
        private void igroupbox_ControlAdded(object sender, ControlEventArgs e)
        {
            container.Panel2.Controls.Add(e.Control);
        }
    }
}
