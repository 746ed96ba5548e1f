/*
 * Runs a popup for system diagnosis entries on a report. The constructor lays out a name combo, a
 * verdict combo, disabled error-code and comment boxes, and load, delete and save buttons, then
 * fills both combos from window_sindan tables. PrepareFileImport shows only the name combo and the
 * load button, and PrepareEditSystem shows the rest and records the entry's current name and
 * verdict. Loading reads a DTC file and raises AddSystem once per code. Saving moves the
 * per-system verdict totals kept as statics on window_report_0_1_02 and then raises SaveSystem, so
 * PrepareEditSystem must run before a save.
 */
using fenmevik.Common;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik
{
    /// <summary>
    /// All controls live inside an ipanel_window that is handed to the ipanel_popup base as View,
    /// and Hide() closes the popup. Delete and save hide it only when their handler accepts; load
    /// and the close box hide it in every case.
    /// </summary>
    class panel_system : ipanel_popup
    {
        /// <summary>
        /// Font sizes are multiplied by Program.SCALING_FACTOR. The layout numbers below are
        /// unscaled and go through the Program.GetDpi* helpers where the constructor uses them.
        /// </summary>
        private Font FONT_TEXTBOX = new Font(Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
        
        private BorderStyle BORDERSTYLE_TEXTBOX = BorderStyle.Fixed3D;
        private HorizontalAlignment ALIGN_TEXTBOX = HorizontalAlignment.Center;

        private string TITLE = "システム診断";
        private int WIDTH_NAME = 655;
        /// <summary>
        /// Static because the initializers of POS_NAME and POS_TYPE read it, and a C# field
        /// initializer may refer only to static members, not to other instance fields.
        /// </summary>
        private static int POS_NAME_Y = 10;
        private Point POS_NAME = new Point(30, POS_NAME_Y);
        private string TITLE_NAME = "項目";
        private int WIDTH_TYPE = 140;
        private Point POS_TYPE = new Point(710, POS_NAME_Y);
        private string TITLE_TYPE = "判定";

        private int WIDTH_ERROR = 300;
        /// <summary>
        /// Static for the same reason: POS_ERROR, POS_COMMENT and POS_LIST read it in their
        /// initializers.
        /// </summary>
        private static int POS_INFO_Y = 100;        
        private Point POS_ERROR = new Point(30, POS_INFO_Y);
        private string TITLE_ERROR = "エラーコード";
        private int WIDTH_COMMENT = 300;
        private Point POS_COMMENT = new Point(360, POS_INFO_Y);
        private string TITLE_COMMENT = "故障系統名";

        /// <summary>
        /// Title strip height, then the body heights of the multiline text boxes (100) and the
        /// single-line combos (25). The list size adds the first two: 100 + 25 = 125.
        /// </summary>
        private int HEIGHT_KOUMOKU_TITLE = 25;
        private int HEIGHT_KOUMOKU_CTRL = 100;
        private int HEIGHT_INOUT_CTRL = 25;

        private string TEXT_BUTTON_ADD = "読込み";
        private string TEXT_BUTTON_SAVE = "修正";
        private string TEXT_BUTTON_DEL = "削除";

        private Size SIZE_BUTTON_ADD = new Size(120, 38);
        private Size SIZE_BUTTON_SAVE = new Size(120, 38);
        private Size SIZE_BUTTON_DEL = new Size(120, 38);

        /// <summary>
        /// This gap sets the load button's distance from the left edge and separates the
        /// right-aligned save and delete buttons. POS_BUTTON_Y is their shared top.
        /// </summary>
        private int MARGIN_BUTTON = 20;
        private int POS_BUTTON_Y = 240;

        private Color COLOR_BORDER = Color.LightGray;
        /// <summary>
        /// The window that actually holds every control; the constructor passes it to the base
        /// class through View.
        /// </summary>
        private ipanel_window panel = new ipanel_window();

        // List display variables
        private Point POS_LIST = new Point(250, POS_INFO_Y);

        // ComboBox variables
        private Font FONT_DROP = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

        // Button variables
        private Font PANEL_BUTTON_FONT = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

        /* Inout */
        public fenmevik_inout inout;

        /* Users */
        private List<fenmevik_user> user;

        /* CONTROLS */
        private icombobox boxName;
        /// <summary>
        /// The item index is the verdict code. btnSave_Click turns 0, 1 and 2 into the Pass, Check
        /// and NG totals.
        /// </summary>
        private icombobox boxOK;
        private itextbox boxError;
        private itextbox boxComment;
        private Button btnAdd;
        private Button btnDel;
        private Button btnSave;
        private ipanel_list listFile = null;

        /* Flag */
        public bool bNew;
        public bool bEdit;
        public bool bDataChanged;

        /* UI control */
        ilayout_title_top ctrlError;
        ilayout_title_top ctrlComment;
        ilayout_title_top ctrlType;

        /* Initial Report Data */
        fenmevik_report1 report;

        /* System name and verdict currently counted for the entry being edited */
        private string countedName;
        private int countedOK;

        /* list */
        private List<fenmevik_report1_list> list;
        /// <summary>
        /// Filled pairwise by btnAdd_Click, so index i of each list belongs to the same code. Both
        /// are set back to null after every load.
        /// </summary>
        private List<string> listCode;
        private List<string> listCodeName;

        /// <summary>
        /// Handlers return true when they accept the change. btnDel_Click and btnSave_Click close
        /// the popup only on true, while btnAdd_Click hides it whatever the handlers return.
        /// </summary>
        public delegate bool AddSystemHandler(object sender, string title, int ok, string error, string comment, string file);
        public event AddSystemHandler AddSystem;
        public delegate bool DeleteSystemHandler(object sender);
        public event DeleteSystemHandler DeleteSystem;
        public delegate bool SaveSystemHandler(object sender, string title, int ok, string error, string comment, string file);
        public event SaveSystemHandler SaveSystem;

        public panel_system(Control ctrlParent)
            : base(ctrlParent)
        {
            panel.Title = TITLE;
            // Centres the window horizontally in the popup. For example, a 1000-pixel popup and an
            // 800-pixel window give x = 100; the top offset of 60 is DPI-scaled.
            panel.Location = new Point((this.Width - panel.Width) / 2, Program.GetDpiHeight(60));
            panel.BackColor = Color.White;

            panel.ClickClose += panel_ClickClose;

            /**
             * Name
             */
            boxName = new icombobox();
            boxName.TabStop = false;
            boxName.AllowDrop = true;
            boxName.Font = FONT_DROP;

            // The combo body is 10 units narrower than its titled frame: 655 - 10 = 645 before
            // scaling.
            ilayout_title_top ctrlName = new ilayout_title_top(TITLE_NAME, Program.GetDpiSize(new Size(WIDTH_NAME, HEIGHT_KOUMOKU_TITLE)), boxName, Program.GetDpiSize(new Size(WIDTH_NAME - 10, HEIGHT_INOUT_CTRL)));
            ctrlName.Tag = "";
            ctrlName.TitleBorderColor = COLOR_BORDER;
            ctrlName.BorderColor = COLOR_BORDER;
            ctrlName.TitleColor = COLOR_BORDER;
            ctrlName.BorderWidth = Program.GetDpiWidth(3);
            ctrlName.Margin = Program.GetDpiPadding(new Padding(6, 6, 6, 10));
            ctrlName.TabStop = false;
            ctrlName.Location = Program.GetDpiPoint(POS_NAME);

            /**
             * OK?
             */
            boxOK = new icombobox();
            boxOK.TabStop = false;
            // DropDownList limits the verdict to listed items, so once set, SelectedIndex is
            // always a row of Sindan_Kigou.
            boxOK.DropDownStyle = ComboBoxStyle.DropDownList;
            boxOK.AllowDrop = true;
            boxOK.Font = FONT_DROP;

            ctrlType = new ilayout_title_top(TITLE_TYPE, Program.GetDpiSize(new Size(WIDTH_TYPE, HEIGHT_KOUMOKU_TITLE)), boxOK, Program.GetDpiSize(new Size(WIDTH_TYPE - 10, HEIGHT_INOUT_CTRL)));
            ctrlType.Tag = "";
            ctrlType.TitleBorderColor = COLOR_BORDER;
            ctrlType.BorderColor = COLOR_BORDER;
            ctrlType.TitleColor = COLOR_BORDER;
            ctrlType.BorderWidth = Program.GetDpiWidth(3);
            ctrlType.Margin = Program.GetDpiPadding(new Padding(6, 6, 6, 10));
            ctrlType.TabStop = false;
            ctrlType.Location = Program.GetDpiPoint(POS_TYPE);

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
            // Disabled, so the error code is shown but cannot be typed. Its text comes from
            // PrepareEditSystem and is passed back unchanged by btnSave_Click.
            boxError.Enabled = false;

            ctrlError = new ilayout_title_top(TITLE_ERROR, Program.GetDpiSize(new Size(WIDTH_ERROR, HEIGHT_KOUMOKU_TITLE)), boxError, Program.GetDpiSize(new Size(WIDTH_ERROR, HEIGHT_KOUMOKU_CTRL)));
            ctrlError.Location = Program.GetDpiPoint(POS_ERROR);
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
            boxComment.Enabled = false;

            ctrlComment = new ilayout_title_top(TITLE_COMMENT, Program.GetDpiSize(new Size(WIDTH_COMMENT, HEIGHT_KOUMOKU_TITLE)), boxComment, Program.GetDpiSize(new Size(WIDTH_COMMENT, HEIGHT_KOUMOKU_CTRL)));
            ctrlComment.Location = Program.GetDpiPoint(POS_COMMENT);
            ctrlComment.BorderColor = COLOR_BORDER;
            ctrlComment.TitleColor = COLOR_BORDER;
            ctrlComment.TabStop = false;

            listFile = new ipanel_list();
            listFile.Location = Program.GetDpiPoint(POS_LIST);
            listFile.Size = Program.GetDpiSize(new Size(400, HEIGHT_KOUMOKU_CTRL + HEIGHT_KOUMOKU_TITLE));
            listFile.BorderColor = COLOR_BORDER;
            listFile.TabStop = false;

            /*
             * Set buttons.
             */
            btnAdd = new Button();
            btnAdd.TabStop = false;
            btnAdd.Text = this.TEXT_BUTTON_ADD;
            btnAdd.Size = Program.GetDpiSize(SIZE_BUTTON_ADD);
            btnAdd.Font = PANEL_BUTTON_FONT;
            // The load button sits at the left margin; save and delete are measured from the
            // window's right edge below.
            btnAdd.Location = Program.GetDpiPoint(new Point(MARGIN_BUTTON, POS_BUTTON_Y));
            btnAdd.Click += btnAdd_Click;

            btnSave = new Button();
            btnSave.TabStop = false;
            btnSave.Text = this.TEXT_BUTTON_SAVE;
            btnSave.Size = Program.GetDpiSize(SIZE_BUTTON_SAVE);
            btnSave.Font = PANEL_BUTTON_FONT;
            // Right-aligns save: x = panel.Width - button width - margin. btnSave.Width is already
            // DPI-scaled because Size was set two lines above, so that assignment must come first.
            btnSave.Location = new Point(panel.Width - btnSave.Width - Program.GetDpiWidth(MARGIN_BUTTON), Program.GetDpiHeight(POS_BUTTON_Y));
            btnSave.Click += btnSave_Click;

            btnDel = new Button();
            btnDel.TabStop = false;
            btnDel.Text = this.TEXT_BUTTON_DEL;
            btnDel.Size = Program.GetDpiSize(SIZE_BUTTON_DEL);
            btnDel.Font = PANEL_BUTTON_FONT;
            // Delete sits one button width plus one margin left of save, so it relies on btnSave's
            // size being set before this line.
            btnDel.Location = new Point(panel.Width - btnDel.Width - Program.GetDpiWidth(MARGIN_BUTTON) - btnSave.Width - Program.GetDpiWidth(MARGIN_BUTTON), Program.GetDpiHeight(POS_BUTTON_Y));
            btnDel.Click += btnDel_Click;

            panel.Controls.Add(ctrlName);
            panel.Controls.Add(ctrlType);
            panel.Controls.Add(ctrlError);
            panel.Controls.Add(ctrlComment);
            panel.Controls.Add(this.btnAdd);
            panel.Controls.Add(this.btnDel);
            panel.Controls.Add(this.btnSave);

            // Fills both combos and selects the first verdict. It must run after boxName and boxOK
            // are created.
            this.SetButtonsState();
            this.View = panel;
        }
        /// <summary>
        /// Sets up the popup for loading a DTC file: only the name combo and the load button stay
        /// visible.
        /// </summary>
        public void PrepareFileImport()
        {
            this.boxName.Enabled = true;
            this.ctrlType.Hide();
            this.ctrlError.Hide();
            this.ctrlComment.Hide();
            this.btnAdd.Show();
            this.btnDel.Hide();
            this.btnSave.Hide();
        }
        public void PrepareNewSystem(fenmevik_report1 report, int index)
        {
        }
        /// <summary>
        /// The verdict index is read from data.ok as text, so data.ok must be a non-negative
        /// integer below the number of verdict items. Otherwise int.Parse or SelectedIndex throws.
        /// The entry's old name and verdict are recorded because btnSave_Click needs them to take
        /// back its tally.
        /// </summary>
        public void PrepareEditSystem(fenmevik_report1_list data)
        {
            boxName.Enabled = true;
            int ok = int.Parse(data.ok);
            countedName = data.name;
            countedOK = ok;
            this.boxOK.SelectedIndex = ok;
            this.boxError.Text = data.error;
            this.boxComment.Text = data.comment;
            // Shows the controls PrepareFileImport hid and hides the load button. The two Prepare
            // methods switch the same controls between the load and edit layouts.
            this.ctrlType.Show();
            this.ctrlError.Show();
            this.ctrlComment.Show();
            this.btnAdd.Hide();
            this.btnDel.Show();
            this.btnSave.Show();
            this.boxName.Text = data.name;
        }
        private void SetButtonsState()
        {
            // Each SindanSystem string becomes a name item. btnSave_Click compares the chosen text
            // against five fixed names, so only items equal to one of them move a total.
            string[] Sindan = window_sindan.SindanSystem;
            foreach (string s in Sindan)
            {
                boxName.Items.Add(s);
            }
            string[,] Sindan_Kigou = window_sindan.Sindan_Kigou;
            // Length of a two-dimensional array counts every cell, so dividing by three gives the
            // row count of a three-column table. For example, 4 rows hold 12 cells and 12 / 3 = 4
            // items; only columns 0 and 1 are shown.
            for (int i = 0; i < Sindan_Kigou.Length / 3; i++)
            {
                string s1 = Sindan_Kigou[i, 0];                
                string s2 = Sindan_Kigou[i, 1];
                boxOK.Items.Add(s1 + " : " + s2);
            }
            // Setting index 0 throws ArgumentOutOfRangeException if Sindan_Kigou has no rows.
            this.boxOK.SelectedIndex = 0;
        }

        private void btnAdd_Click(Object sender, EventArgs e)
        {
            // The dialog is disposed further down whether or not a file was chosen.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = fenmevik.Common.Data.PathDTCFolder();
            dialog.Title = "DTCファイル読込み";
            dialog.Filter = Properties.Resources.FILTER_LOAD_DTC;
            dialog.FilterIndex = 1;
            dialog.Multiselect = false;
            dialog.ShowHelp = false;
            dialog.ShowReadOnly = true;
            dialog.ReadOnlyChecked = true;

            DialogResult result = dialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                // A failure while reading is shown in a message box and not rethrown. Codes read
                // before the failure stay in the lists and are still sent below.
                try
                {
                    // The lists are created here and set back to null at the end, so each load
                    // starts empty.
                    if (listCode == null)
                    {
                        listCode = new List<string>();
                    }
                    if (listCodeName == null)
                    {
                        listCodeName = new List<string>();
                    }
                    // GText_DTC provides count_error paired entries in listCode and listText. Each
                    // code is appended together with its text so the two lists stay the same
                    // length.
                    GText_DTC g = new GText_DTC(dialog.FileName);
                    for (int i = 0; i < g.count_error; i++)
                    {
                        string s = g.listCode[i];
                        string s1 = g.listText[i];

                        this.listCode.Add(s);
                        this.listCodeName.Add(s1);
                    }
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            dialog.Dispose();
            bool result_add = false;
            string name = this.boxName.Text;
            // Every imported code is sent with verdict 1, whatever boxOK shows.
            int type = 1;
            // After a cancelled dialog both lists are null, so no event is raised and the popup
            // still hides. With no AddSystem subscriber the loop runs but sends nothing.
            if (listCode != null && this.listCodeName != null)
            {
                int count = this.listCode.Count;
                for (int i = 0; i < count; i++)
                {                    
                    if (AddSystem != null)
                    {
                        result_add = this.AddSystem(this, name, type, listCode[i], listCodeName[i], "file");
                    }
                }
            }
            // Cleared so that the next load does not resend these codes.
            listCode = null;
            listCodeName = null;
            this.Hide();
        }
        private void btnDel_Click(Object sender, EventArgs e)
        {
            bool result = false;
            // Asks for confirmation. Only Cancel stops here; any other result goes on to
            // DeleteSystem.
            imessage msg = new imessage("", "OKを押すと表示されているエラーコードが削除されます。", imessage.iIMessageButtons.OKCANCEL);
            DialogResult dresult = msg.ShowDialog();
            if (dresult == DialogResult.Cancel)
            {
                return;
            }
            if (DeleteSystem != null)
            {
                result = DeleteSystem(this);
            }
            // The popup stays open when there is no subscriber or the handler refuses.
            if (!result)
            {
                return;
            }
            this.Hide();
        }
        private void btnSave_Click(Object sender, EventArgs e)
        {
            bool result = false;
            
            string title = boxName.Text;
            int ok = this.boxOK.SelectedIndex;
            string error = boxError.Text;
            string comment = boxComment.Text;
            // Only an existing entry is saved. When bNew is true, result stays false, no total
            // moves and the popup stays open.
            if(!bNew)
            {
                if (this.SaveSystem != null)
                {
                    // Verdict currently counted for this entry. It starts as data.ok and follows
                    // each adjustment below, so a repeated click moves only the last count.
                    int iOK = countedOK;

                    // First removes the entry's counted verdict from its system's totals. A null
                    // countedName (PrepareEditSystem never called) matches no case, as does any
                    // name outside these five, and a verdict other than 0, 1 or 2 changes nothing.
                    switch (countedName)
                    {
                        case "パワートレイン":
                            if (iOK == 0)
                            {
                                window_report_0_1_02.P_PassItemTotal--;
                            }
                            else if (iOK == 1)
                            {
                                window_report_0_1_02.P_CheckItemTotal--;
                            }
                            else if (iOK == 2)
                            {
                                window_report_0_1_02.P_NGItemTotal--;
                            }
                            break;
                        case "ボディ":
                            if (iOK == 0)
                            {
                                window_report_0_1_02.B_PassItemTotal--;
                            }
                            else if (iOK == 1)
                            {
                                window_report_0_1_02.B_CheckItemTotal--;
                            }
                            else if (iOK == 2)
                            {
                                window_report_0_1_02.B_NGItemTotal--;
                            }
                            break;
                        case "シャーシ":
                            if (iOK == 0)
                            {
                                window_report_0_1_02.C_PassItemTotal--;
                            }
                            else if (iOK == 1)
                            {
                                window_report_0_1_02.C_CheckItemTotal--;
                            }
                            else if (iOK == 2)
                            {
                                window_report_0_1_02.C_NGItemTotal--;
                            }
                            break;
                        case "Communication":
                            if (iOK == 0)
                            {
                                window_report_0_1_02.U_PassItemTotal--;
                            }
                            else if (iOK == 1)
                            {
                                window_report_0_1_02.U_CheckItemTotal--;
                            }
                            else if (iOK == 2)
                            {
                                window_report_0_1_02.U_NGItemTotal--;
                            }
                            break;
                        case "その他":
                            if (iOK == 0)
                            {
                                window_report_0_1_02.Other_PassItemTotal--;
                            }
                            else if (iOK == 1)
                            {
                                window_report_0_1_02.Other_CheckItemTotal--;
                            }
                            else if (iOK == 2)
                            {
                                window_report_0_1_02.Other_NGItemTotal--;
                            }
                            break;
                    }

                    // Then counts the edited name and verdict. For example, an entry loaded as ボディ
                    // with verdict 2 and saved as シャーシ with verdict 0 lowers B_NGItemTotal by 1
                    // and raises C_PassItemTotal by 1.
                    switch (title)
                    {
                        case "パワートレイン":
                            if (ok == 0)
                            {
                                window_report_0_1_02.P_PassItemTotal++;
                            }
                            else if (ok == 1)
                            {
                                window_report_0_1_02.P_CheckItemTotal++;
                            }
                            else if (ok == 2)
                            {
                                window_report_0_1_02.P_NGItemTotal++;
                            }
                            break;
                        case "ボディ":
                            if (ok == 0)
                            {
                                window_report_0_1_02.B_PassItemTotal++;
                            }
                            else if (ok == 1)
                            {
                                window_report_0_1_02.B_CheckItemTotal++;
                            }
                            else if (ok == 2)
                            {
                                window_report_0_1_02.B_NGItemTotal++;
                            }
                            break;
                        case "シャーシ":
                            if (ok == 0)
                            {
                                window_report_0_1_02.C_PassItemTotal++;
                            }
                            else if (ok == 1)
                            {
                                window_report_0_1_02.C_CheckItemTotal++;
                            }
                            else if (ok == 2)
                            {
                                window_report_0_1_02.C_NGItemTotal++;
                            }
                            break;
                        case "Communication":
                            if (ok == 0)
                            {
                                window_report_0_1_02.U_PassItemTotal++;
                            }
                            else if (ok == 1)
                            {
                                window_report_0_1_02.U_CheckItemTotal++;
                            }
                            else if (ok == 2)
                            {
                                window_report_0_1_02.U_NGItemTotal++;
                            }
                            break;
                        case "その他":
                            if (ok == 0)
                            {
                                window_report_0_1_02.Other_PassItemTotal++;
                            }
                            else if (ok == 1)
                            {
                                window_report_0_1_02.Other_CheckItemTotal++;
                            }
                            else if (ok == 2)
                            {
                                window_report_0_1_02.Other_NGItemTotal++;
                            }
                            break;
                    }

                    // Records the new counts so the next click first undoes this one. Clicking
                    // again with the same choice lowers C_PassItemTotal and raises it back,
                    // leaving it unchanged.
                    countedName = title;
                    countedOK = ok;

                    // The totals have already moved when SaveSystem runs, and they stay moved
                    // whatever it returns.
                    result = SaveSystem(this, title, ok, error, comment, "file");
                }
            }
            
            if (!result)
            {
                return;
            }
            this.Hide();
        }
        /// <summary>
        /// The close box only hides the popup. No event is raised and the totals are left as they
        /// are.
        /// </summary>
        private void panel_ClickClose(Object sender, EventArgs e)
        {
            this.Hide();
        }
    }
}
