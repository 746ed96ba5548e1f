/*
 * Runs a popup for inspection entries. The constructor builds a name combo that also accepts typed
 * text, a verdict combo, content and comment text boxes, and delete and save buttons, then fills
 * both combos from window_sindan.Tenken and Tenken_Kigou. Picking a name copies its content text
 * from Tenken, and picking a verdict copies its comment from Tenken_Kigou. PrepareNewTenken clears
 * the fields and PrepareEditTenken loads a stored entry. Save then raises AddTenken or SaveTenken
 * depending on bNew, and the popup hides when the handler returns true.
 */
using fenmevik.Common;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik
{
    /// <summary>
    /// Positions and sizes here are used as given in pixels; only the fonts scale with
    /// Program.SCALING_FACTOR.
    /// </summary>
    class panel_tenken : ipanel_popup
    {
        /// <summary>
        /// Handlers return true to accept, and btnDel_Click and btnSave_Click hide the popup only
        /// then. ok is the verdict combo index, -1 when none is chosen.
        /// </summary>
        public delegate bool AddTenkenHandler(object sender, string title, int ok, string error, string comment, string file);
        public delegate bool DeleteTenkenHandler(object sender);
        public delegate bool SaveTenkenHandler(object sender, string title, int ok, string error, string comment, string file);

        private Font FONT_TEXTBOX = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

        private BorderStyle BORDERSTYLE_TEXTBOX = BorderStyle.Fixed3D;
        private HorizontalAlignment ALIGN_TEXTBOX = HorizontalAlignment.Center;

        private string TITLE = "点検";
        private int WIDTH_NAME = 500;
        /// <summary>
        /// Static because other field initializers read it, and C# field initializers may refer
        /// only to static members.
        /// </summary>
        private static int POS_NAME_Y = 10;
        private Point POS_NAME = new Point(30, POS_NAME_Y);
        private string TITLE_NAME = "項目";
        private int WIDTH_TYPE = 140;
        private Point POS_TYPE = new Point(550, POS_NAME_Y);
        private string TITLE_TYPE = "判定";

        private int WIDTH_ERROR = 300;
        /// <summary>
        /// Static for the same reason as POS_NAME_Y: POS_ERROR, POS_COMMENT and POS_LIST read it.
        /// </summary>
        private static int POS_INFO_Y = 90;
        private Point POS_ERROR = new Point(30, POS_INFO_Y);
        private string TITLE_ERROR = "内容";
        private int WIDTH_COMMENT = 300;
        private Point POS_COMMENT = new Point(370, POS_INFO_Y);
        private string TITLE_COMMENT = "コメント";

        private int HEIGHT_KOUMOKU_TITLE = 25;
        /// <summary>
        /// Body heights of the content and comment boxes (70) and of the combos (34), each placed
        /// under a 25-unit title strip.
        /// </summary>
        private int HEIGHT_KOUMOKU_CTRL = 70;
        private int HEIGHT_INOUT_CTRL = 34;

        private string TEXT_BUTTON_ADD = "読込み";
        private string TEXT_BUTTON_SAVE = "保存";
        private string TEXT_BUTTON_DEL = "削除";

        private Size SIZE_BUTTON_ADD = new Size(120, 38);
        private Size SIZE_BUTTON_SAVE = new Size(120, 38);
        private Size SIZE_BUTTON_DEL = new Size(120, 38);

        private int MARGIN_BUTTON = 20;
        private int POS_BUTTON_Y = 240;

        private Color COLOR_BORDER = Color.LightGray;

        private ipanel_window panel = new ipanel_window();

        // List display variables
        private Point POS_LIST = new Point(250, POS_INFO_Y);

        // ComboBox variables
        private Font FONT_DROP = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

        // Button variables
        private Font PANEL_BUTTON_FONT = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
        /// <summary>
        /// Offset between the stored verdict code and the boxOK index. PrepareEditTenken subtracts
        /// it, so a stored "3" selects item 1 and a stored "2" selects item 0.
        /// </summary>
        private int COUNT_OF_SINDAN_SYMBOL = 2;

        /* Inout */
        public fenmevik_inout inout;

        /* Users */
        private List<fenmevik_user> user;

        /* CONTROLS */
        private icombobox boxName;
        private icombobox boxOK;
        private itextbox boxError;
        private itextbox boxComment;
        private Button btnDel;
        private Button btnSave;
        public event DeleteTenkenHandler DeleteTenken;
        public event SaveTenkenHandler SaveTenken;
        public event AddTenkenHandler AddTenken;

        /* Flag */
        public bool bNew;
        public bool bDataChanged;

        public panel_tenken(Control ctrlParent)
            : base(ctrlParent)
        {
            panel.Title = TITLE;
            // Centres the window horizontally; the top offset of 60 is not DPI-scaled here.
            panel.Location = new Point((this.Width - panel.Width) / 2, 60);
            panel.BackColor = Color.White;

            panel.ClickClose += panel_ClickClose;

            /**
             * Name
             */
            boxName = new icombobox();
            boxName.TabStop = false;
            boxName.AllowDrop = true;
            boxName.Font = FONT_DROP;
            // DropDown lets the user type a name that is not in the list. Such text leaves no
            // selection, so boxName_TextChanged empties the content box, which stays editable.
            boxName.DropDownStyle = ComboBoxStyle.DropDown;
            // Each text change refills the content box from the selected Tenken row.
            boxName.TextChanged += new EventHandler(boxName_TextChanged);

            ilayout_title_top ctrlName = new ilayout_title_top(TITLE_NAME, new Size(WIDTH_NAME, HEIGHT_KOUMOKU_TITLE), boxName, new Size(WIDTH_NAME - 10, HEIGHT_INOUT_CTRL));
            ctrlName.Tag = "";
            ctrlName.TitleBorderColor = COLOR_BORDER;
            ctrlName.BorderColor = COLOR_BORDER;
            ctrlName.TitleColor = COLOR_BORDER;
            ctrlName.BorderWidth = 3;
            ctrlName.Margin = new Padding(6, 6, 6, 10);
            ctrlName.TabStop = false;
            ctrlName.Location = POS_NAME;

            /**
             * OK?
             */
            boxOK = new icombobox();
            boxOK.TabStop = false;
            boxOK.DropDownStyle = ComboBoxStyle.DropDownList;
            boxOK.AllowDrop = true;
            boxOK.Font = FONT_DROP;
            // Choosing a verdict overwrites the comment box with that verdict's text from the
            // table.
            boxOK.SelectedValueChanged += new EventHandler(boxOK_SelectedValueChanged);

            ilayout_title_top ctrlOK = new ilayout_title_top(TITLE_TYPE, new Size(WIDTH_TYPE, HEIGHT_KOUMOKU_TITLE), boxOK, new Size(WIDTH_TYPE - 10, HEIGHT_INOUT_CTRL));
            ctrlOK.Tag = "";
            ctrlOK.TitleBorderColor = COLOR_BORDER;
            ctrlOK.BorderColor = COLOR_BORDER;
            ctrlOK.TitleColor = COLOR_BORDER;
            ctrlOK.BorderWidth = 3;
            ctrlOK.Margin = new Padding(6, 6, 6, 10);
            ctrlOK.TabStop = false;
            ctrlOK.Location = POS_TYPE;

            /**
             * Error code
             */
            boxError = new itextbox();
            boxError.TabStop = false;
            boxError.BorderStyle = BORDERSTYLE_TEXTBOX;
            boxError.TextAlign = ALIGN_TEXTBOX;
            boxError.Font = FONT_TEXTBOX;
            boxError.Multiline = true;
            boxError.WordWrap = true;

            ilayout_title_top ctrlError = new ilayout_title_top(TITLE_ERROR, new Size(WIDTH_ERROR, HEIGHT_KOUMOKU_TITLE), boxError, new Size(WIDTH_ERROR, HEIGHT_KOUMOKU_CTRL));
            ctrlError.Location = POS_ERROR;
            ctrlError.BorderColor = COLOR_BORDER;
            ctrlError.TitleColor = COLOR_BORDER;
            ctrlError.TitleBorderColor = COLOR_BORDER;
            ctrlError.TabStop = false;

            boxComment = new itextbox();
            boxComment.TabStop = false;
            boxComment.BorderStyle = BORDERSTYLE_TEXTBOX;
            boxComment.TextAlign = ALIGN_TEXTBOX;
            boxComment.Font = FONT_TEXTBOX;
            boxComment.Multiline = true;
            boxComment.WordWrap = true;

            ilayout_title_top ctrlComment = new ilayout_title_top(TITLE_COMMENT, new Size(WIDTH_COMMENT, HEIGHT_KOUMOKU_TITLE), boxComment, new Size(WIDTH_COMMENT, HEIGHT_KOUMOKU_CTRL));
            ctrlComment.Location = POS_COMMENT;
            ctrlComment.BorderColor = COLOR_BORDER;
            ctrlComment.TitleColor = COLOR_BORDER;
            ctrlComment.TabStop = false;

            /*
             * Set buttons.
             */
            btnSave = new Button();
            btnSave.TabStop = false;
            btnSave.Text = this.TEXT_BUTTON_SAVE;
            btnSave.Size = SIZE_BUTTON_SAVE;
            btnSave.Font = PANEL_BUTTON_FONT;
            // Right-aligns save with raw pixel margins; delete is placed one button width and one
            // margin further left.
            btnSave.Location = new Point(panel.Width - btnSave.Width - MARGIN_BUTTON, POS_BUTTON_Y);
            btnSave.Click += btnSave_Click;

            btnDel = new Button();
            btnDel.TabStop = false;
            btnDel.Text = this.TEXT_BUTTON_DEL;
            btnDel.Size = SIZE_BUTTON_DEL;
            btnDel.Font = PANEL_BUTTON_FONT;
            btnDel.Location = new Point(panel.Width - btnDel.Width - MARGIN_BUTTON - btnSave.Width - MARGIN_BUTTON, POS_BUTTON_Y);
            btnDel.Click += btnDel_Click;

            panel.Controls.Add(ctrlName);
            panel.Controls.Add(ctrlOK);
            panel.Controls.Add(ctrlError);
            panel.Controls.Add(ctrlComment);
            panel.Controls.Add(this.btnDel);
            panel.Controls.Add(this.btnSave);

            // Fills the combos without selecting a verdict, so boxOK stays empty until a Prepare
            // method sets it.
            this.SetButtonsState();
            this.View = panel;
        }
        public void PrepareNewTenken()
        {
            // boxOK_SelectedValueChanged ignores index -1 and leaves the comment unchanged, so
            // both text boxes are cleared explicitly below.
            this.boxName.SelectedIndex = -1;
            this.boxOK.SelectedIndex = -1;
            this.boxError.Text = "";
            this.boxComment.Text = "";
        }
        public void PrepareEditTenken(ref fenmevik_report1_list data)
        {
            // int.Parse throws on non-numeric data.ok. After the offset, "1" gives -1 (no
            // selection); a value below "1", or above the verdict item count plus one, makes
            // SelectedIndex throw.
            int ok = int.Parse(data.ok) - COUNT_OF_SINDAN_SYMBOL;
            int selected_index = -1;
            // Looks for an exact, case-sensitive match among the listed names; IndexOf returns the
            // position of the first equal item.
            foreach (string s in this.boxName.Items)
            {
                if (data.name.Equals(s))
                {
                    selected_index = boxName.Items.IndexOf(s);
                    break;
                }
            }

            if (selected_index >= 0)
            {
                boxName.SelectedIndex = selected_index;
            }
            else
            {
                // An unlisted name is shown as free text with no selection, so boxName_TextChanged
                // empties the content box before the stored text is put back below.
                boxName.SelectedIndex = -1;
                boxName.Text = data.name;
            }

            // Order matters: both selections fire handlers that fill the content and comment boxes
            // from the tables. The stored error and comment must be written after them, or they
            // would be replaced.
            this.boxOK.SelectedIndex = ok;
            this.boxError.Text = data.error;
            this.boxComment.Text = data.comment;
        }
        private void boxName_TextChanged(object sender, EventArgs e)
        {
            int index = this.boxName.SelectedIndex;
            if (index < 0)
            {
                this.boxError.Text = "";
                return;
            }
            // Column 1 of the selected Tenken row is the content text. The index matches the row
            // order in which SetButtonsState added the names.
            string str = window_sindan.Tenken[index, 1];
            this.boxError.Text = str;
        }
        private void boxOK_SelectedValueChanged(object sender, EventArgs e)
        {
            int ok = this.boxOK.SelectedIndex;
            if (ok >= 0)
            {
                // Column 2 of the Tenken_Kigou row; the combo itself shows only columns 0 and 1.
                string comment = window_sindan.Tenken_Kigou[ok, 2];
                this.boxComment.Text = comment;
            }
        }
        private void SetButtonsState()
        {
            string[,] Tenken = window_sindan.Tenken;
            // Length counts every cell of the two-dimensional array, so dividing by two gives the
            // row count of a two-column table. For example, 5 rows hold 10 cells and 10 / 2 = 5
            // names.
            for (int i = 0; i < Tenken.Length / 2; i++)
            {
                string s = Tenken[i, 0];
                boxName.Items.Add(s);
            }
            string[,] Tenken_Kigou = window_sindan.Tenken_Kigou;
            // Same row count rule for a three-column table: 3 rows hold 9 cells, giving 9 / 3 = 3
            // verdict items.
            for (int i = 0;i < Tenken_Kigou.Length / 3;i++)
            {
                string s1 = Tenken_Kigou[i, 0];
                string s2 = Tenken_Kigou[i, 1];
                string s3 = Tenken_Kigou[i, 2];
                boxOK.Items.Add(s1 + " : " + s2);
            }
        }

        private void btnDel_Click(Object sender, EventArgs e)
        {
            bool result = false;
            // No confirmation is asked here. Without a subscriber, or when the handler refuses,
            // the popup stays open.
            if (DeleteTenken != null)
            {
                result = DeleteTenken(this);
            }
            if (!result)
            {
                return;
            }
            this.Hide();
        }
        private void btnSave_Click(Object sender, EventArgs e)
        {
            bool result = false;
            
            // The title is the combo text, so a typed name that is not in the list is sent as is.
            // ok is the raw combo index, with no offset added.
            string title = boxName.Text;
            int ok = this.boxOK.SelectedIndex;
            string error = boxError.Text;
            string comment = boxComment.Text;
            // bNew picks the event: AddTenken for a new entry, SaveTenken for an edit.
            if(this.bNew)
            {
                if (this.AddTenken != null)
                {
                    result = AddTenken(this, title, ok, error, comment, "file");
                }
            }
            else
            {
                if (this.SaveTenken != null)
                {
                    result = SaveTenken(this, title, ok, error, comment, "file");
                }
            }
            if (!result)
            {
                return;
            }
            this.Hide();
        }
        private void panel_ClickClose(Object sender, EventArgs e)
        {
            // Closing drops the edits without raising any event.
            this.Hide();
        }
    }
}
