/*
 * Builds and drives a settings screen where the company details (name, phone, prefecture, city,
 * other address) are edited, worker names are listed, added, renamed and deleted, a logo image is
 * chosen, and a zip backup can be written. The constructor only creates and places the controls
 * with their save and cancel buttons hidden. init_state and reload_user_list must run afterwards
 * to fill them from kksdb. The field company keeps the last loaded or saved company, which the
 * cancel button restores. currentUser holds the users in the same order as the rows of listUser,
 * so a row index from the list picks the matching user.
 */
namespace fenmevik
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.IO.Compression;
    using System.Windows.Forms;
    using fenmevik.Common;

    /// <summary>
    /// Every position and size below is in logical pixels and goes through Program.GetDpiPoint,
    /// GetDpiSize, GetDpiWidth or GetDpiHeight before it is applied, so the layout scales with the
    /// display.
    /// </summary>
    internal class panel_setting_user_0_1_02 : ipanel_window
    {
        // Activity logic const
        private String TITLE = "会社情報・作業担当者登録";

        // Activity graphic const
        private Color COLOR_LIST_BORDER = Color.FromArgb(0, 89, 139);

        // activity company
        private itextbox boxCompany = null;
        /// <summary>
        /// Filled in the constructor with the strings from Common.Data.AddressList(). Its
        /// TextChanged event goes to boxAddress1_TextChanged rather than box_TextChanged, so it has
        /// no length limit.
        /// </summary>
        private icombobox2 boxAddress1 = null;
        private itextbox boxAddress2 = null;
        private itextbox boxAddress3 = null;
        private itextbox boxTel = null;
        /// <summary>
        /// This button and the cancel button below start hidden. boxCompany_GotFocus shows them,
        /// and a successful save, a cancel or init_state hides them again.
        /// </summary>
        private ibutton btnSaveCompany = null;       //  保存
        private ibutton btnCancelCompany = null;     //  キャンセル

        private Point POINT_BACKUP_LIST = new Point(40, 20);
        private Size SIZE_BACKUP_LIST = new Size(420, 200);
        private Size SIZE_BUTTON_SAVE = new Size(120, 60);
        private Point POS_BUTTON_SAVE = new Point(750, 50);
        private Point POS_BUTTON_IMPORTSAVE = new Point(750, 120);
        private Size SIZE_BUTTON_EXPORT = new Size(200, 30);
        private Point POS_BUTTON_EXPORT = new Point(40, 250);


        // activity company graphic const
        private String TITLE_COMPANY = "会社名";
        private String TEXT_SAVECOMPANY = "保存";
        private String TEXT_CANCEL = "取消";

        // Svakivity user ///////////////////////////////////////////////////
        private ipanel_list listUser = null;
        private itextbox boxName = null;
        private ibutton btnAddUser = null;     //  作業担当者追加
        private ibutton btnSaveUser = null;
        private ibutton btnCancelUser = null;

        //  ------------------------------
        private String TEXT_SAVE = "保存";
        private String TEXT_IMPORT_SAVE = "復元";
        private String TEXT_SETTING_USER_ICHIRAN = "■ 作業者設定";
        private String TEXT_COMPANY_INFO = "■ 会社情報設定";
        private String TEXT_INFO = "■ バックアップ";

        //  ------------------------------
        private Font FONT_LIST_TITLE = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold);
        private Color COLOR_LIST_TITLE = Color.FromArgb(0, 89, 139);
        /// <summary>
        /// Title label height in logical pixels, converted with Program.GetDpiHeight where it is
        /// used.
        /// </summary>
        private int HEIGHT_LIST_TITLE = 23;

        private int WIDTH_COMPANY = 240;
        private int WIDTH_ADDRESS3 = 390;
        private int HEIGHT_KOUMOKU_TITLE = 25;
        private int HEIGHT_KOUMOKU_CTRL = 40;
        private int HEIGHT_KOUMOKU_ADDRESS3 = 50;
        private Font FONT_BUTTON = new Font(fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

        /// <summary>
        /// Top-left corners of the company field blocks. Name and TEL share row y=10, prefecture
        /// and city share y=85, and the other-address block sits alone at y=165.
        /// </summary>
        private Point POS_COMPANY = new Point(30, 10);
        private Point POS_TEL = new Point(285, 10);
        private Point POS_ADD1 = new Point(30, 85);
        private Point POS_ADD2 = new Point(170, 85);
        private Point POS_ADD3 = new Point(30, 165);

        private Size SIZE_BUTTON_COMPANY = new Size(95, 38);
        private Size SIZE_BUTTON_COMPANY_CANCEL = new Size(95, 38);

        private Point POS_BUTTON_COMPANY_SAVE = new Point(30, 245);
        private Point POS_BUTTON_COMPANY_CANCEL = new Point(139, 245);

        private Font PANEL_BUTTON_FONT = new Font(fenmevik.Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

        // Svakivity user
        private int WITH_LOGO = 200;
        private Size SIZE_THUMBNAIL = new Size(128, 60);
        private Color COLOR_THUMBNAIL_BACK = Color.LightGray;
        private Point LOCATION_COMPANY_INFO_LABEL = new Point(30, 5);

        private Size SIZE_NAME = new Size(200, 30);

        /// <summary>
        /// The add button and the save button share x=445, y=245. They are never visible together:
        /// selecting a list row hides add and shows save and cancel, and deselecting reverses that.
        /// </summary>
        private Point POS_NAMEUSER = new Point(445, 175);
        private Size SIZE_BUTTON_ADDUSER = new Size(205, 38);
        private Point POS_BUTTON_ADDUSER = new Point(445, 245);

        private Size SIZE_BUTTON_SAVEUSER = new Size(100, 38);
        private Point POS_BUTTON_SAVEUSER = new Point(445, 245);
        private Size SIZE_BUTTON_CANCELUSER = new Size(100, 38);
        private Point POS_BUTTON_CANCELUSER = new Point(550, 245);

        private Color COLOR_BORDER = Color.LightGray;
        private Font FONT_TEXTBOX = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
        private Font FONT_TEXTBOX_NAME = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);

        private Point LOCATION_PICTURE = new Point(670, 10);
        private String TEXT_SETTING_LOGO = "※ロゴイメージをタッチして\r\n変更してください。";
        private Point LOCATION_LOGO_TEXT = new Point(670, 145);
        private Font FONT_LIST_TITLE_LOGO = new Font(fenmevik.Properties.Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Bold);

        //  Layout
        private Point POINT_USER_LIST = new Point(445, 10);
        private Size SIZE_USER_LIST = new Size(205, 160);
        /// <summary>
        /// The two 1-pixel-wide, 273-high gray panels at these x positions split the screen into
        /// the company, user and logo columns.
        /// </summary>
        private Point POINT_LINE1 = new Point(434, 10);
        private Point POINT_LINE2 = new Point(658, 10);
        private Size SIZE_LINE = new Size(1, 273);
        /////////////////////////////////////////////////////////////////////

        private static Color COLOR_MAIN_PANE = System.Drawing.Color.White;

        /// <summary>
        /// Shows the current logo. Clicking it opens the file dialog in pbThumbnail_Click.
        /// </summary>
        private PictureBox pbThumbnail = null;
        /// <summary>
        /// Temp-folder path of the logo picked most recently in pbThumbnail_Click. It stays empty
        /// until a logo has been picked, and save_logo checks for that empty value to decide
        /// whether to copy a file.
        /// </summary>
        private string strLoadedImage = "";
        private string strLoadedImageReport = "";

        /// <summary>
        /// Replaced by SetUserData whenever the list is reloaded. It holds the users in the same
        /// order as the rows of listUser, so any row index from the list is also an index into this
        /// list.
        /// </summary>
        private List<fenmevik_user> currentUser = null;
        /// <summary>
        /// Last company record read by init_state or saved by btnSaveCompany_Click. It stays null
        /// while no read has succeeded, and btnCancelCompany_Click checks for that before restoring
        /// the screen.
        /// </summary>
        fenmevik_company company = null;


        /// <summary>
        /// Vertical separator lines, positioned and added in the constructor.
        /// </summary>
        private Panel panelLine1 = new Panel();
        private Panel panelLine2 = new Panel();

        /// <summary>
        /// Creates every control, wires its events and adds it to Controls, leaving both button
        /// pairs hidden. No data is loaded here, so the boxes and list stay empty until init_state
        /// and reload_user_list are called.
        /// </summary>
        public panel_setting_user_0_1_02()
        {
            this.Title = TITLE;
            this.MainBackColor = COLOR_MAIN_PANE;

            ///ロゴラベルの作成と設定しました//////////////////////////////////////
            Label lbl = new Label();
            lbl.Text = TEXT_COMPANY_INFO;
            lbl.Size = new Size(lbl.Width, Program.GetDpiHeight(HEIGHT_LIST_TITLE));
            lbl.Location = Program.GetDpiPoint(LOCATION_COMPANY_INFO_LABEL);
            lbl.ForeColor = COLOR_LIST_TITLE;
            lbl.Font = FONT_LIST_TITLE;
            lbl.AutoSize = true;

            Label lblBackUp = new Label();
            lblBackUp.Text = TEXT_INFO;

            lblBackUp.Size = Program.GetDpiSize(new Size(350, 25));
            lblBackUp.Location = Program.GetDpiPoint(new Point(750, 15));
            lblBackUp.ForeColor = COLOR_LIST_TITLE;
            lblBackUp.Font = FONT_LIST_TITLE;
            lblBackUp.AutoSize = false;
            lblBackUp.BorderStyle = System.Windows.Forms.BorderStyle.None;

            // company //////////////////////////////////////////////////////////
            ////会社名の作成と設定しました////////////////////////////////////////
            // create textbox
            this.boxCompany = new itextbox();
            // TabStop is turned off on every input box and button on this screen, so Tab does not
            // move focus between them.
            this.boxCompany.TabStop = false;
            this.boxCompany.BorderStyle = BorderStyle.None;
            this.boxCompany.TextAlign = HorizontalAlignment.Center;
            this.boxCompany.Font = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            // GotFocus shows the company save and cancel buttons. TextChanged enforces the
            // 15-character limit in box_TextChanged.
            this.boxCompany.GotFocus += new EventHandler(boxCompany_GotFocus);
            this.boxCompany.TextChanged += new EventHandler(box_TextChanged);

            //create title layout
            ilayout_title_top box_title = new ilayout_title_top(
                this.TITLE_COMPANY,
                Program.GetDpiSize(new Size(WIDTH_COMPANY, HEIGHT_KOUMOKU_TITLE)),
                this.boxCompany,
                Program.GetDpiSize(new Size(WIDTH_COMPANY, HEIGHT_KOUMOKU_CTRL)));
            // Each field is wrapped in an ilayout_title_top that draws a caption above the
            // control. The wrapper is the control that gets placed and added to Controls, not the
            // text box itself.
            box_title.Location = Program.GetDpiPoint(P1: POS_COMPANY);
            box_title.BorderColor = Color.LightGray;
            box_title.TitleColor = Color.LightGray;
            box_title.TabStop = false;
            /////////////////////住所の作成と設定しました////////////////////////
            // create textbox
            this.boxAddress1 = new icombobox2();
            this.boxAddress1.TabStop = false;
            this.boxAddress1.BorderStyle = BorderStyle.None;
            this.boxAddress1.TextAlign = HorizontalAlignment.Center;
            this.boxAddress1.Font = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            // icombobox2 uses its own TextChangedHandler delegate, so it cannot share
            // box_TextChanged. That handler also casts its sender to TextBox.
            boxAddress1.TextChanged += new icombobox2.TextChangedHandler(boxAddress1_TextChanged);

            // The drop-down height and display point are in logical pixels and are scaled here,
            // just like the layout constants.
            boxAddress1.DropDownHeight =  Program.GetDpiHeight(200);
            boxAddress1.pointDisplay = Program.GetDpiPoint(new Point(95, 270));

            //create title layout
            ilayout_title_top box_title_add1 = new ilayout_title_top(
                "都道府県",
                Program.GetDpiSize(new Size(130, HEIGHT_KOUMOKU_TITLE)),
                this.boxAddress1,
                Program.GetDpiSize(new Size(130, HEIGHT_KOUMOKU_CTRL)),
                15);
            // Set after the wrapper is built, so the combo box sits 20 logical pixels down inside
            // the wrapper, below the caption.
            boxAddress1.Location = Program.GetDpiPoint(new Point(0, 20));
            
            boxAddress1.Dock = DockStyle.None;
            boxAddress1.BackColor = Color.Red;
            box_title_add1.Location = Program.GetDpiPoint(P1: POS_ADD1);
            box_title_add1.BorderColor = Color.LightGray;
            box_title_add1.TitleColor = Color.LightGray;
            box_title_add1.TabStop = false;
            //////////////////////市区町村の作成と設定しました///////////////////
            // create textbox
            this.boxAddress2 = new itextbox();
            this.boxAddress2.TabStop = false;
            this.boxAddress2.BorderStyle = BorderStyle.None;
            this.boxAddress2.TextAlign = HorizontalAlignment.Center;
            this.boxAddress2.Font = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            this.boxAddress2.GotFocus += new EventHandler(boxCompany_GotFocus);
            this.boxAddress2.AllowDrop = true;
            this.boxAddress2.TextChanged += new EventHandler(box_TextChanged);

            //create title layout
            ilayout_title_top box_title_add2 = new ilayout_title_top(
                "市区村町",
                Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_TITLE)),
                this.boxAddress2,
                Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_CTRL)));
            box_title_add2.Location = Program.GetDpiPoint(P1: POS_ADD2);
            box_title_add2.BorderColor = Color.LightGray;
            box_title_add2.TitleColor = Color.LightGray;
            box_title_add2.TabStop = false;

            /////////////////その他の作成と設定しました//////////////////////////
            ///////////////住所項目入力ボクスを作成します///////////////////////
            // create textbox
            this.boxAddress3 = new itextbox();
            this.boxAddress3.TabStop = false;
            // Multiline is needed for the text to wrap inside the 50-pixel-high box. Line breaks
            // typed into it are stripped again in box_TextChanged, so the stored value stays on
            // one line.
            this.boxAddress3.WordWrap = true;
            this.boxAddress3.Multiline = true;
            this.boxAddress3.TextAlign = HorizontalAlignment.Left;
            this.boxAddress3.BorderStyle = BorderStyle.None;
            this.boxAddress3.Font = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            this.boxAddress3.GotFocus += new System.EventHandler(this.boxCompany_GotFocus);
            boxAddress3.TextChanged += new EventHandler(box_TextChanged);

            //create title layout
            ilayout_title_top box_title_add3 = new ilayout_title_top(
                "その他の住所",
                Program.GetDpiSize(new Size(WIDTH_ADDRESS3, HEIGHT_KOUMOKU_TITLE)),
                this.boxAddress3,
                Program.GetDpiSize(new Size(WIDTH_ADDRESS3, HEIGHT_KOUMOKU_ADDRESS3)));
            box_title_add3.Location = Program.GetDpiPoint(P1: POS_ADD3);
            box_title_add3.BorderColor = Color.LightGray;
            box_title_add3.TitleColor = Color.LightGray;
            box_title_add3.TabStop = false;

            ///////電話の作成と設定しました////////////////////////////
            ///////電話項目入力ボクスを作成します///////////////////////
            // create textbox
            this.boxTel = new itextbox();
            this.boxTel.TabStop = false;
            this.boxTel.BorderStyle = BorderStyle.None;
            this.boxTel.TextAlign = HorizontalAlignment.Center;
            this.boxTel.Font = new Font(fenmevik.Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Regular);
            this.boxTel.GotFocus += new EventHandler(boxCompany_GotFocus);
            boxTel.TextChanged += new EventHandler(box_TextChanged);

            //create title layout
            ilayout_title_top box_title_tel = new ilayout_title_top(
                "TEL",
                Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_TITLE)),
                this.boxTel,
                Program.GetDpiSize(new Size(140, HEIGHT_KOUMOKU_CTRL)));
            box_title_tel.Location = Program.GetDpiPoint(P1: POS_TEL);
            box_title_tel.BorderColor = Color.LightGray;
            box_title_tel.TitleColor = Color.LightGray;
            box_title_tel.TabStop = false;
            /// /////ピクチャーの作成と設定しました////////////////// /////////
            int heightThumbnail = Program.GetDpiHeight(60 * WITH_LOGO / 128);
            pbThumbnail = new PictureBox();
            this.pbThumbnail.Size = Program.GetDpiSize(SIZE_THUMBNAIL);
            this.pbThumbnail.BackColor = this.COLOR_THUMBNAIL_BACK;
            this.pbThumbnail.Click += new System.EventHandler(this.pbThumbnail_Click);
            this.pbThumbnail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            //create title layout
            ilayout_title_top bxLogo = new ilayout_title_top(
                "ロゴイメージ",
                Program.GetDpiSize(new Size(WITH_LOGO, HEIGHT_KOUMOKU_TITLE)),
                this.pbThumbnail,
                new Size(Program.GetDpiWidth(WITH_LOGO), heightThumbnail));
            // The control size above scales width and height separately because heightThumbnail
            // has already passed through GetDpiHeight and must not be scaled twice.
            bxLogo.Location = Program.GetDpiPoint(P1: LOCATION_PICTURE);
            bxLogo.BorderColor = Color.LightGray;
            bxLogo.TitleColor = Color.LightGray;
            bxLogo.TabStop = false;

            // Loads an image from the Images folder under the application path when the panel is
            // built. The Bitmap constructor throws if the file is missing or unreadable, so the
            // panel cannot be created without it.
            Bitmap settingImg = new Bitmap(Common.Data.MapPath(Data.PathApplication() + "\\Images\\result-02.png"));

            System.Windows.Forms.PictureBox settingImgControl = new PictureBox();
            settingImgControl.Location = Program.GetDpiPoint(new Point(550, 10));
            settingImgControl.Size = Program.GetDpiSize(new Size(336, 270));
            settingImgControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            settingImgControl.BackgroundImage = settingImg;

            Label lblLogo = new Label();
            lblLogo.Text = TEXT_SETTING_LOGO;
            lblLogo.Size = Program.GetDpiSize(new Size(200, 40));
            lblLogo.Location = Program.GetDpiPoint(LOCATION_LOGO_TEXT);
            lblLogo.ForeColor = COLOR_LIST_TITLE;
            lblLogo.Font = FONT_LIST_TITLE_LOGO;
            lblLogo.AutoSize = false;
            ///会社情報更新した
            // create button save
            btnSaveCompany = new ibutton(Program.GetDpiSize(SIZE_BUTTON_COMPANY), Color.LightGray);
            btnSaveCompany.Size = Program.GetDpiSize(SIZE_BUTTON_COMPANY);
            btnSaveCompany.Location = Program.GetDpiPoint(P1: POS_BUTTON_COMPANY_SAVE);
            btnSaveCompany.Text = TEXT_SAVECOMPANY;
            btnSaveCompany.Font = PANEL_BUTTON_FONT;
            btnSaveCompany.TabStop = false;
            btnSaveCompany.Click += new System.EventHandler(btnSaveCompany_Click);

            // create button cancel
            btnCancelCompany = new ibutton(Program.GetDpiSize(SIZE_BUTTON_COMPANY_CANCEL), Color.LightGray);
            btnCancelCompany.Size = Program.GetDpiSize(SIZE_BUTTON_COMPANY_CANCEL);
            btnCancelCompany.Location = Program.GetDpiPoint(P1: POS_BUTTON_COMPANY_CANCEL);
            btnCancelCompany.Text = TEXT_CANCEL;
            btnCancelCompany.Font = PANEL_BUTTON_FONT;
            btnCancelCompany.TabStop = false;
            btnCancelCompany.Click += new System.EventHandler(btnCancelCompany_Click);



            // Fills the prefecture drop-down once, at construction. init_state only sets its Text.
            foreach (String str in Common.Data.AddressList())
            {
                boxAddress1.Items.Add(str);
            }

            // The lines are added to Controls before the other controls.
            panelLine1.Location = Program.GetDpiPoint(POINT_LINE1);
            panelLine1.Size = Program.GetDpiSize(SIZE_LINE);
            panelLine1.BackColor = Color.Gray;

            panelLine2.Location = Program.GetDpiPoint(POINT_LINE2);
            panelLine2.Size = Program.GetDpiSize(SIZE_LINE);
            panelLine2.BackColor = Color.Gray;

            //コントロール追加しました////////////////
            this.Controls.Add(panelLine1);
            this.Controls.Add(panelLine2);
            this.Controls.Add(lblLogo);
            this.Controls.Add(bxLogo);
            this.Controls.Add(box_title);
            this.Controls.Add(btnSaveCompany);
            this.Controls.Add(btnCancelCompany);
            // Hidden right after being added, so the company buttons first appear when one of the
            // company boxes gets focus.
            btnSaveCompany.Hide();
            btnCancelCompany.Hide();
            this.Controls.Add(box_title_add1);
            this.Controls.Add(box_title_add2);
            this.Controls.Add(box_title_add3);
            this.Controls.Add(box_title_tel);

            ////ここまで作成--------------

            // user
            Label lblUser = new Label();
            lblUser.Text = TEXT_SETTING_USER_ICHIRAN;
            lblUser.Size = new Size(lbl.Width, Program.GetDpiHeight(HEIGHT_LIST_TITLE));
            lblUser.Location = Program.GetDpiPoint(new Point(600, 10));
            lblUser.ForeColor = COLOR_LIST_TITLE;
            lblUser.Font = FONT_LIST_TITLE;
            lblUser.AutoSize = true;

            this.listUser = new ipanel_list();
            // Puts a delete button inside the list, which raises ListInnerButtonDelete and is
            // handled by listUser_ListInnerButtonDelete.
            this.listUser.inner = ipanel_list.InnerButton.Delete;
            this.listUser.BorderColor = COLOR_LIST_BORDER;
            this.listUser.Location = Program.GetDpiPoint(POINT_USER_LIST);
            this.listUser.Size = Program.GetDpiSize(SIZE_USER_LIST);
            this.listUser.Font = FONT_TEXTBOX_NAME;
            this.listUser.ListInnerButtonDelete += new System.EventHandler(this.listUser_ListInnerButtonDelete);
            // Selecting a row switches the buttons under the name box to save and cancel.
            // Deselecting switches back to add.
            this.listUser.ListSelected += new ipanel_list.ListSelectedHandler(this.listUser_ListSelected);
            this.listUser.ListUnselected += new ipanel_list.ListUnselectedHandler(this.listUser_ListUnselected);
            
            // create textbox
            this.boxName = new itextbox();
            this.boxName.TabStop = false;
            this.boxName.BorderStyle = BorderStyle.None;
            this.boxName.TextAlign = HorizontalAlignment.Center;
            this.boxName.Font = FONT_TEXTBOX;

            // create title layout
            ilayout_title_top boxname_title = new ilayout_title_top(
                "作業担当者名",
                Program.GetDpiSize(new Size(205, HEIGHT_KOUMOKU_TITLE)),
                this.boxName,
                Program.GetDpiSize(new Size(205, HEIGHT_KOUMOKU_CTRL)));
            boxname_title.Location = Program.GetDpiPoint(P1: POS_NAMEUSER);
            boxname_title.BorderColor = COLOR_BORDER;
            boxname_title.TitleColor = COLOR_BORDER;
            boxname_title.TabStop = false;
            // Routed through box_TextChanged, which cuts worker names to 12 characters.
            boxName.TextChanged += new EventHandler(box_TextChanged);


            // create button user_add
            btnAddUser = new ibutton(Program.GetDpiSize(SIZE_BUTTON_ADDUSER), Color.LightGray);
            // Unlike the save and cancel buttons, the add button is left visible from the start,
            // because no row is selected when the panel opens.
            btnAddUser.Size = Program.GetDpiSize(SIZE_BUTTON_ADDUSER);
            btnAddUser.Location = Program.GetDpiPoint(P1: POS_BUTTON_ADDUSER);
            btnAddUser.Text = "作業担当者追加";
            btnAddUser.Font = this.PANEL_BUTTON_FONT;
            btnAddUser.TabStop = false;
            btnAddUser.BackColor = System.Drawing.Color.White;
            btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            
            // create button save
            this.btnSaveUser = new ibutton(Program.GetDpiSize(SIZE_BUTTON_SAVEUSER), Color.LightGray);
            this.btnSaveUser.Size = Program.GetDpiSize(SIZE_BUTTON_SAVEUSER);
            this.btnSaveUser.Location = Program.GetDpiPoint(P1: POS_BUTTON_SAVEUSER);
            this.btnSaveUser.Text = this.TEXT_SAVE;
            this.btnSaveUser.Font = this.PANEL_BUTTON_FONT;
            this.btnSaveUser.TabStop = false;
            this.btnSaveUser.Click += new System.EventHandler(this.btnSaveUser_Click);

            // create button cancel
            this.btnCancelUser = new ibutton(Program.GetDpiSize(SIZE_BUTTON_CANCELUSER), Color.LightGray);
            this.btnCancelUser.Size = Program.GetDpiSize(SIZE_BUTTON_CANCELUSER);
            this.btnCancelUser.Location = Program.GetDpiPoint(P1: POS_BUTTON_CANCELUSER);
            this.btnCancelUser.Text = this.TEXT_CANCEL;
            this.btnCancelUser.Font = this.PANEL_BUTTON_FONT;
            this.btnCancelUser.TabStop = false;
            this.btnCancelUser.Click += new System.EventHandler(this.btnCancelUser_Click);
            
            this.Controls.Add(this.listUser);
            this.Controls.Add(boxname_title);
            this.Controls.Add(btnAddUser);
            this.Controls.Add(btnSaveUser);
            this.Controls.Add(btnCancelUser);
            // Only the add button stays visible until a row is selected.
            btnSaveUser.Hide();
            btnCancelUser.Hide();
        }

        /// <summary>
        /// Any text change in the prefecture combo box counts as editing the company, so it reuses
        /// the focus handler to show the save and cancel buttons.
        /// </summary>
        private void boxAddress1_TextChanged(object sender, EventArgs e)
        {
            boxCompany_GotFocus(sender, e);
        }

        /// <summary>
        /// Enforces a maximum length for each text box: company 15, TEL 13, city 15, other address
        /// 30, worker name 12. When a box is over its limit, a message is shown and the text is
        /// cut. Setting Text raises TextChanged again, and that second pass finds the text within
        /// the limit. For example, pasting 16 characters into boxCompany shows the message once and
        /// leaves the first 15.
        /// </summary>
        private void box_TextChanged(object sender, EventArgs e)
        {
            // The direct cast throws InvalidCastException for a sender that is not a TextBox. That
            // is why the combo box has its own handler.
            TextBox box = (TextBox)sender;

            if (box == boxCompany)
            {
                if(box.Text.Length > 15)
                {
                    imessage msg = new imessage("", "会社名は15文字以上は入力できません。", imessage.iIMessageButtons.OK);
                    msg.ShowDialog();
                    boxCompany.Text = boxCompany.Text.Substring(0, 15);
                }
            }
            if (box == boxTel)
            {
                if (box.Text.Length > 13)
                {
                    imessage msg = new imessage("", "電話番号は13文字以上は入力できません。", imessage.iIMessageButtons.OK);
                    msg.ShowDialog();
                    boxTel.Text = boxTel.Text.Substring(0, 13);
                }
            }
            if (box == boxAddress2)
            {
                if (box.Text.Length > 15)
                {
                    imessage msg = new imessage("", "市区町村は15文字以上は入力できません。", imessage.iIMessageButtons.OK);
                    msg.ShowDialog();
                    boxAddress2.Text = boxAddress2.Text.Substring(0, 15);
                }
            }
            if (box == boxAddress3)
            {
                // Only the full System.Environment.NewLine sequence is removed. Setting Text
                // re-enters this handler, and by the time the length check below runs, box.Text is
                // already the cleaned text.
                if (box.Text.Contains("\n") || box.Text.Contains("\r"))
                {
                    this.boxAddress3.Text = boxAddress3.Text.Replace(System.Environment.NewLine, "");
                }

                // Checked after the line breaks are removed, so a removed pair does not count
                // toward the 30 characters.
                if (box.Text.Length > 30)
                {
                    imessage msg = new imessage("", "その他の住所は30文字以上は入力できません。", imessage.iIMessageButtons.OK);
                    msg.ShowDialog();
                    boxAddress3.Text = boxAddress3.Text.Substring(0, 30);
                }
            }
            if (box == boxName)
            {
                if (box.Text.Length > 12)
                {
                    imessage msg = new imessage("", "作業担当者名は12文字以上は入力できません。", imessage.iIMessageButtons.OK);
                    msg.ShowDialog();
                    boxName.Text = boxName.Text.Substring(0, 12);
                }
            }
        }

        /// <summary>
        /// Clears the company boxes and reloads the company from kksdb. If the read returns null,
        /// it shows a message, hides the company buttons and returns early, leaving boxName and the
        /// user buttons untouched. Otherwise it fills the boxes from the record and ends by running
        /// both cancel handlers, so both button pairs end up hidden and no list row stays selected.
        /// The worker list itself is loaded separately by reload_user_list.
        /// </summary>
        public void init_state()
        {
            // company
            boxCompany.Text = "";
            boxTel.Text = "";
            boxAddress1.Text = "";
            boxAddress2.Text = "";
            boxAddress3.Text = "";

            using (kksdb db = new kksdb())
            {
                // Overwrites the field, so a later cancel restores to this freshly read record.
                company = db.read_company();

                // Without a record there is nothing for cancel to restore, so the buttons are
                // hidden and the method returns before reading any field.
                if (company == null)
                {
                    imessage msg = new imessage("", "会社情報が読取れませんでした。", imessage.iIMessageButtons.OK);
                    msg.ShowDialog();
                    btnSaveCompany.Hide();
                    btnCancelCompany.Hide();
                    return;
                }

                boxCompany.Text = company.name;
                boxTel.Text = company.tel;
                boxAddress1.Text = company.address1;
                boxAddress2.Text = company.address2;
                boxAddress3.Text = company.address3;
            }

            boxName.Text = "";

            // Writes the same values back to the boxes and hides the company buttons, which text
            // changes made while filling the boxes may have shown.
            btnCancelCompany_Click(this, new EventArgs());
            btnCancelUser_Click(this, new EventArgs());
        }

        /// <summary>
        /// Reads every user from kksdb and rebuilds the list from them. Add, rename and delete all
        /// call this after a successful database change, so list order always comes from the
        /// database read.
        /// </summary>
        public void reload_user_list()
        {
            using (kksdb db = new kksdb())
            {
                List<fenmevik_user> user = db.read_user_all();
                // SetUserData clears the list again, so this clear only empties it before the
                // database read result is applied.
                this.listUser.Clear();

                SetUserData(user);
            }
        }

        /// <summary>
        /// Replaces both currentUser and the list rows with the given users, in the same order.
        /// Only each user's user field is shown as the row text.
        /// </summary>
        public void SetUserData(List<fenmevik_user> list)
        {
            // The List copy constructor copies the references into a new list, so later adds or
            // removes on the caller's list do not shift the indices here.
            currentUser = new List<fenmevik_user>(list);
            listUser.Clear();

            foreach (fenmevik_user ku in currentUser)
            {
                listUser.Add_String(ku.user);
            }
        }

        /// <summary>
        /// Replaces the user at index in currentUser and updates that row's text. A negative index
        /// does nothing. An index at or past the end throws from the List indexer.
        /// </summary>
        public void SetUser(int index, fenmevik_user user)
        {
            String collectData = "";

            if (index < 0)
                return;

            // Stores a new instance built from the argument, not the argument itself.
            currentUser[index] = new fenmevik_user(user);

            collectData = user.user;

            listUser.Set_String(index, collectData);
        }

        /// <summary>
        /// Builds a user with id 0 and only the name taken from boxName. Every other field is a
        /// placeholder. Add passes it to the database as is, and save copies only its name and tel.
        /// </summary>
        private fenmevik_user getTempUserFromScreen()
        {
            fenmevik_user ku = new fenmevik_user(0, "", boxName.Text, "0", "", "", "", "", "", "");

            return ku;
        }

        /// <summary>
        /// Only the name is shown, because boxName is the only user field on this screen.
        /// </summary>
        public void SetBoxUser(fenmevik_user user)
        {
            boxName.Text = user.user;
        }

        /// <summary>
        /// The row index matches currentUser because both come from the same SetUserData call.
        /// </summary>
        private void listUser_ListSelected(Object sender, int index)
        {
            fenmevik_user user = currentUser[index];

            SetBoxUser(user);

            this.btnAddUser.Hide();
            this.btnSaveUser.Show();
            this.btnCancelUser.Show();
        }

        /// <summary>
        /// Clears the name box and switches the buttons back to add.
        /// </summary>
        private void listUser_ListUnselected(Object sender, int index)
        {
            boxName.Text = "";

            this.btnAddUser.Show();
            this.btnSaveUser.Hide();
            this.btnCancelUser.Hide();
        }

        /// <summary>
        /// Deletes the selected worker after checking three things: a row is selected, more than
        /// one worker exists, and the user confirms. On success it clears the name box, deselects
        /// and reloads the list from the database. On failure it shows a message and leaves the
        /// list as it is.
        /// </summary>
        private void listUser_ListInnerButtonDelete(Object sender, EventArgs e)
        {
            // -1 or any negative value means no row is selected.
            int selIndex = listUser.index_selected;

            if (selIndex < 0)
            {
                return;
            }
            
            // Counts the in-memory list loaded by the last reload. If it holds one worker, delete
            // is refused with a message, so the count never drops from one to zero here.
            if (currentUser.Count == 1)
            {
                imessage msgbox = new imessage("", "レポートを作成するために一人以上の作業者が必要です。\r\n削除できません。", imessage.iIMessageButtons.OK);
                msgbox.ShowDialog();
                return;
            }
         
            // Only a Cancel result stops the delete. Any other result from the dialog goes on to
            // delete.
            imessage comfirm = new imessage("", "OKボタンを押すと選択した作業者が削除されます。", imessage.iIMessageButtons.OKCANCEL);
            DialogResult dr = comfirm.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.Cancel)
                return;

            // Read before the reload below replaces currentUser.
            fenmevik_user user = currentUser[selIndex];

            SqliteReturn ret;
            using (kksdb db = new kksdb())
            {
                ret = db.delete_user(user);
            }

            // The list is deselected before the reload, so the buttons can return to add mode
            // while the rows are rebuilt.
            if (ret == SqliteReturn.SUCCESS)
            {
                boxName.Text = "";

                listUser.DeselectItem();
                this.reload_user_list();
            }
            else
            {
                imessage msg = new imessage("", "削除が失敗しました。", imessage.iIMessageButtons.OK);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Inserts a worker named from boxName, then reloads the list and clears the box on
        /// success. An empty name is rejected with a message. If the insert does not succeed, no
        /// message is shown and the typed name stays in the box.
        /// </summary>
        private void btnAddUser_Click(object sender, EventArgs e)
        {
            // Only the name comes from the screen. The remaining fields are the placeholders set
            // in getTempUserFromScreen.
            fenmevik_user user = getTempUserFromScreen();

            // check
            if (user.user.Equals("") || user.user == null)
            {
                imessage msgbox = new imessage("", "名前を記入してください。", imessage.iIMessageButtons.OK);
                msgbox.ShowDialog();
                return;
            }

            // The connection is disposed by the using block before the list is reloaded, and
            // reload_user_list opens its own.
            SqliteReturn ret;
            using (kksdb db = new kksdb())
            {
                ret = db.insert_sub_user(user);
            }

            if (ret == SqliteReturn.SUCCESS)
            {
                reload_user_list();

                boxName.Text = "";
            }
        }

        /// <summary>
        /// Deselects the row and switches the buttons back to add mode. It does not clear boxName
        /// itself.
        /// </summary>
        private void btnCancelUser_Click(object sender, EventArgs e)
        {
            listUser.DeselectItem();

            this.btnAddUser.Show();
            this.btnSaveUser.Hide();
            this.btnCancelUser.Hide();
        }

        /// <summary>
        /// Renames the selected worker. The stored user is copied, then the copy's name, user and
        /// tel fields are overwritten before being passed to update_user. On success it reloads,
        /// clears and deselects, switches back to add mode and shows a message. On failure nothing
        /// changes on screen.
        /// </summary>
        private void btnSaveUser_Click(object sender, EventArgs e)
        {
            int selIndex = listUser.index_selected;

            if (selIndex < 0)
            {
                return;
            }

            // Works on a copy so currentUser keeps its old values if the update fails.
            fenmevik_user oldUser = new fenmevik_user(currentUser[selIndex]);
            fenmevik_user newUser = getTempUserFromScreen();

            // The name field is taken from the company name box, so the saved user carries the
            // company name shown on screen at that moment.
            oldUser.name = boxCompany.Text;
            oldUser.user = newUser.user;
            oldUser.tel = newUser.tel;

            SqliteReturn ret;
            using (kksdb db = new kksdb())
            {
                ret = db.update_user(oldUser);
            }

            // After a successful update the list is rebuilt from the database, and the selected
            // index is dropped along with the old rows.
            if (ret == SqliteReturn.SUCCESS)
            {
                reload_user_list();
                boxName.Text = "";

                listUser.DeselectItem();
                this.btnAddUser.Show();
                this.btnSaveUser.Hide();
                this.btnCancelUser.Hide();

                imessage msgbox = new imessage("", "保存しました。", imessage.iIMessageButtons.OK);
                msgbox.ShowDialog();
            }
        }

        /// <summary>
        /// Clears only the company name and worker name boxes. The other company fields and the
        /// stored company are left as they are.
        /// </summary>
        public void ClearTextBox()
        {
            boxCompany.Text = "";
            boxName.Text = "";
        }

        /************* <--  company 情報更新した  ---> ***************************************/
        public void setCompany(fenmevik_company com)
        {
            // Keeps its own instance built from com, so later edits to the object passed in do not
            // change what cancel restores.
            this.company = new fenmevik_company(com);
        }

        /// <summary>
        /// Writes the stored company back into the five boxes. company must not be null, which
        /// btnCancelCompany_Click checks before calling.
        /// </summary>
        public void resetCompanyToScreen()
        {
            boxCompany.Text = this.company.name;
            boxTel.Text = this.company.tel;
            boxAddress1.Text = this.company.address1;
            boxAddress2.Text = this.company.address2;
            boxAddress3.Text = this.company.address3;
        }

        /// <summary>
        /// Builds a new company from the current box texts, with every other field left at the
        /// empty value the constructor is given.
        /// </summary>
        public fenmevik_company getCompanyFromScreen()
        {
            fenmevik_company company = new fenmevik_company("", "", "", "", "", "");
            company.name = boxCompany.Text;
            company.tel = boxTel.Text;
            company.address1 = boxAddress1.Text;
            company.address2 = boxAddress2.Text;
            company.address3 = boxAddress3.Text;

            return company;
        }

        public bool try_bakcup_with_name(String strPath, String strName)
        {
            String str = strPath + "\\"
                        + strName;

            // The backup target is the folder and name joined with a backslash. For example, D:\bk
            // and data.zip give D:\bk\data.zip.
            List<String> files = new List<string>();
            String folderFiles = Common.Data.PathFiles();
            String folderTemp = Common.Data.PathTemp();
            String updateInfoFile = Common.Data.PathUpdateInfoFile();

            // The database file and the logo file are added first, each stored at the root of the
            // archive under its plain file name.
            files.Add(Common.Data.PathKKSDBPath());
            files.Add(Common.Data.PathLogoFile());

            // FileMode.Create overwrites an existing file at this path. If a later step returns
            // false, the archive is still closed by the using blocks, so a partial zip remains at
            // the path.
            using (FileStream zipToOpen = new FileStream(str, FileMode.Create))
            {
                // In ZipArchiveMode.Create only one entry stream can be open at a time, so each
                // entry's stream is closed by its using block before the next CreateEntry.
                using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                {
                    foreach (String file in files)
                    {
                        // If a file cannot be opened, the method shows a message and returns false
                        // at once, and the entries already written stay in the archive.
                        FileInfo f = new FileInfo(file);
                        FileStream fs = null;
                        try
                        {
                            fs = f.OpenRead();
                        }
                        catch (Exception e1)
                        {
                            imessage msg = new imessage("", "データ処理中です。失敗しました", imessage.iIMessageButtons.OK);
                            msg.ShowDialog();
                            return false;
                        }
                        using (fs)
                        using (MemoryStream mStream = new MemoryStream())
                        {
                            // The whole file is read into memory, then written into the entry in
                            // one Write call.
                            fs.CopyTo(mStream);
                            // Entries are named by file name only, so two source files with the
                            // same name would produce two entries with the same name.
                            ZipArchiveEntry entry = archive.CreateEntry(f.Name);
                            using (BufferedStream stream = new BufferedStream(entry.Open()))
                            {
                                stream.Write(mStream.ToArray(), 0, (int)mStream.Length);
                            }
                        }

                    }

                    // Only the direct subfolders of the files folder are read, and GetFiles
                    // without options lists only each subfolder's own files. Files placed directly
                    // in the files folder and deeper levels are not backed up.
                    DirectoryInfo folder = new DirectoryInfo(folderFiles);
                    DirectoryInfo[] subFolders = folder.GetDirectories();

                    foreach (DirectoryInfo subFolder in subFolders)
                    {
                        FileInfo[] fs = subFolder.GetFiles();
                        foreach (FileInfo file in fs)
                        {
                            // string.Equals is case-sensitive, so only files whose extension is
                            // exactly .zip in lowercase are skipped.
                            if (!file.Extension.Equals(".zip"))
                            {
                                FileStream f = null;
                                try
                                {
                                    f = file.OpenRead();
                                }
                                catch (Exception e1)
                                {
                                    imessage msg = new imessage("", "データ処理中です。失敗しました", imessage.iIMessageButtons.OK);
                                    msg.ShowDialog();
                                    return false;
                                }
                                using (f)
                                using (MemoryStream mStream = new MemoryStream())
                                {
                                    f.CopyTo(mStream);
                                    // The entry name keeps the subfolder with a backslash
                                    // separator, for example sub\photo.jpg.
                                    ZipArchiveEntry entry = archive.CreateEntry(subFolder.Name + "\\" + file.Name);
                                    using (BufferedStream stream = new BufferedStream(entry.Open()))
                                    {
                                        stream.Write(mStream.ToArray(), 0, (int)mStream.Length);
                                    }
                                }

                            }
                        }
                    }

                    // The update-info file is the last entry, placed at the archive root. Failing
                    // to open it also returns false after the earlier entries were written.
                    FileInfo updateInfo = new FileInfo(updateInfoFile);
                    FileStream fs1 = null;
                        try
                        {
                            fs1 = updateInfo.OpenRead();
                        }
                        catch (Exception e1)
                        {
                            imessage msg = new imessage("", "データ処理中です。失敗しました", imessage.iIMessageButtons.OK);
                            msg.ShowDialog();
                            return false;
                        }
                        using (fs1)
                        using (MemoryStream mStream = new MemoryStream())
                        {
                            fs1.CopyTo(mStream);
                            ZipArchiveEntry entry = archive.CreateEntry(updateInfo.Name);
                            using (BufferedStream stream = new BufferedStream(entry.Open()))
                            {
                                stream.Write(mStream.ToArray(), 0, (int)mStream.Length);
                            }
                        }
                     
                }
            }

            // Reached only when every file has been opened and written.
            return true;
        }
        
        /// <summary>
        /// Saves the on-screen company to kksdb. On success it stores it as the restore point,
        /// hides the buttons and shows a message. On failure no message is shown, the buttons stay
        /// visible and the previous restore point is kept.
        /// </summary>
        private void btnSaveCompany_Click(object sender, EventArgs e)
        {
            SqliteReturn ret;
            fenmevik_company company = getCompanyFromScreen();

            using (kksdb db = new kksdb())
            {
                ret = db.update_company(company);
            }

            // setCompany runs only after a successful update, so cancel never restores values that
            // were not stored.
            if (ret == SqliteReturn.SUCCESS)
            {
                setCompany(company);

                btnSaveCompany.Hide();
                btnCancelCompany.Hide();

                imessage msg = new imessage("", "保存しました。", imessage.iIMessageButtons.OK);
                msg.ShowDialog();
            }
        }

        /// <summary>
        /// Puts the last loaded or saved company back into the boxes and hides the buttons. When no
        /// company has been read yet, it only hides the buttons.
        /// </summary>
        private void btnCancelCompany_Click(object sender, EventArgs e)
        {
            if (this.company != null)
                resetCompanyToScreen();
            btnSaveCompany.Hide();
            btnCancelCompany.Hide();
        }

        /// <summary>
        /// Shared by the name, city, other-address and TEL boxes and called from the prefecture
        /// handler, so entering or changing any company field shows the buttons.
        /// </summary>
        private void boxCompany_GotFocus(object sender, EventArgs e)
        {
            btnSaveCompany.Show();
            btnCancelCompany.Show();
        }

        /// <summary>
        /// Copies the picked logo from the temp folder to the path given by kksdb.read_logo_path,
        /// overwriting any file there. It then reloads the thumbnail and shows a confirmation
        /// message. With no logo picked and no users in the database, it only reloads the thumbnail
        /// and returns without a message. Every path that does not throw returns true.
        /// </summary>
        public bool save_logo()
        {
            
            // Read before the branch, although only the copy branch uses it.
            String forderTempPath = kksdb.read_logo_path();

            // An empty strLoadedImage means no logo has been picked yet.
            if (strLoadedImage.Equals(""))
            {
                using (kksdb db = new kksdb())
                {
                    List<fenmevik_user> currentUser = new List<fenmevik_user>();
                    currentUser = db.read_user_all();
                    // The user list is read only to count it. A local variable hides the
                    // currentUser field here, so the field is not changed.
                    if (currentUser.Count <= 0)
                    {
                        reload_logo();
                        return true;
                    }
                }
            }
            else
            {
                // The third argument of File.Copy allows overwriting an existing logo file.
                File.Copy(strLoadedImage, forderTempPath, true);
            }
            // With no logo picked and users present, control falls through to here, so the
            // thumbnail is reloaded and the saved message appears even though nothing was copied.
            reload_logo();
            imessage msgbox = new imessage("", "ロゴイメージを保存しました。", imessage.iIMessageButtons.OK);
            msgbox.ShowDialog();
            return true;
        }

        /// <summary>
        /// Lets the user pick a logo file, copies it into the temp folder, shows it in the
        /// thumbnail, records the temp path and calls save_logo. Any exception in these steps is
        /// caught and ignored, so a failed step leaves no message and keeps whatever was already
        /// set.
        /// </summary>
        private void pbThumbnail_Click(object sender, EventArgs e)
        {
            // The dialog starts in c:\ and offers the filters from the FILTER_LOAD_LOGO resource.
            // Only one file can be selected.
            OpenFileDialog loadFile = new OpenFileDialog();
            loadFile.InitialDirectory = "c:\\";
            loadFile.Filter = fenmevik.Properties.Resources.FILTER_LOAD_LOGO;
            loadFile.FilterIndex = 1;
            loadFile.Multiselect = false;
            loadFile.ShowHelp = false;
            loadFile.ShowReadOnly = true;
            loadFile.ReadOnlyChecked = true;
            // Any result other than OK, such as closing the dialog, skips the copy and save.
            DialogResult result = loadFile.ShowDialog();

            if (result == DialogResult.OK)
            {
                try
                {
                    // The temp path is joined to the file name without adding a separator, so it
                    // must end with one for the copy to land inside the temp folder.
                    String tempPath = kksdb.read_temp_path();
                    FileInfo f = new FileInfo(loadFile.FileName);
                    // The picked file keeps its own name in the temp folder. A file of the same
                    // name there is overwritten by the copy below.
                    String destFile = tempPath + f.Name;
                    File.Copy(loadFile.FileName, destFile, true);

                    // The image is read from the temp copy, not from the file the user picked.
                    FileStream fsLogo = new FileStream(@destFile, FileMode.Open,
                                   FileAccess.Read, FileShare.Read);
                    Bitmap imgLogo = (Bitmap)Image.FromStream(fsLogo);
                    // The stream is closed right after the image is created from it.
                    fsLogo.Close();

                    pbThumbnail.BackgroundImage = imgLogo;
                    pbThumbnail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;

                    // Set before save_logo runs, so save_logo takes the copy branch.
                    strLoadedImage = destFile;

                    loadFile.Dispose();

                    // The result of save_logo is ignored.
                    this.save_logo();
                }
                catch (Exception e1)
                {
                }
            }
        }

        /// <summary>
        /// Reads the logo from the temp location through kksdb and shows it in the thumbnail. A
        /// null image leaves the current thumbnail as it is.
        /// </summary>
        public void reload_logo()
        {
            using (kksdb db = new kksdb())
            {
                // The connection is disposed by the using block right after the image is read.
                Image img = db.load_logo_image_from_temp();

                // Only a non-null image replaces the thumbnail.
                if(img != null)
                pbThumbnail.BackgroundImage = img;
            }
        }

    }
}
