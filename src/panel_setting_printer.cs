/*
 * Lets the user pick a default printer and a color or black-and-white mode, and keeps that choice
 * in a small text file. The constructor builds the description label, the printer combo box, the
 * color group and the save button. It fills the combo with the printers installed on the machine,
 * then calls FindPrinterIndex to restore the saved choice. btnSave_Click writes the current
 * selection back to the same file: the printer name on the first line, then "0" for color or "1"
 * otherwise.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Net.NetworkInformation;

namespace fenmevik
{
    /// <summary>
    /// Settings panel whose saved state is the file at PRINTER_SETTING, shared by FindPrinterIndex
    /// and btnSave_Click.
    /// </summary>
    class panel_setting_printer : Common.ipanel_window
    {
        Common.ibutton btnSave;
        Common.ipanel_list listBackup;
        Label labelDesc;
        Common.icombobox comboBoxPrinterName;

        string TITLE = "プリンター選択";
        int WIDTH_BORDER = 2;
        Color COLOR_LIST_BORDER = Color.FromArgb(0, 89, 139);
        Point POINT_BACKUP_LIST = new Point(40, 20);
        Size SIZE_BACKUP_LIST = new Size(420, 200);
        int WIDTH_TITLE = 30;

        Size SIZE_BUTTON_SAVE = new Size(150, 30);
        Point POS_BUTTON_SAVE = new Point(720, 250);

        string TEXT_SAVE = "保存";
        string TEXT_FAIL_BACKUP = "バックアップを失敗しました。";
        string TEXT_FAIL_DELETE = "削除を失敗しました。";
        string TEXT_TRY_DELETE = "一覧から削除すると当時のデータは復活できません。\n実行しますか？";
        string TEXT_TRY_RECOVER = "過去のデータで復元すると当時から今までのデータは失われてしまいます。\n実行しますか？";
        string TEXT_FAIL_RECOVER = "復元が失敗しました。";
        string TEXT_SETTING_USER_ICHIRAN = "■ バックアップ時刻";

        Font FONT_LIST_TITLE = new Font(Properties.Resources.DefaultFont, 11 * Program.SCALING_FACTOR, FontStyle.Bold);
        Color COLOR_LIST_TITLE = Color.FromArgb(0, 89, 139);
        int HEIGHT_LIST_TITLE = 20;
        string TEXT_ERROR_SELECT = "ボックスからプリンターを選択してください。";

        private Point POS_TEXT_DESC = new Point(80, 30);
        private Size SIZE_TEXT_DESC = new Size(850, 100);
        private string TEXT_DESC = "■診断レポートに使う基本プリンターを設定できます。\r\n\r\n■診断レポートは「A4印刷紙」のみを対応します。\r\n\r\n■一覧から印刷するプリンターが表示できない場合はこの画面を閉じてWindowsプリンター設定を行ってください。\r\n\r\n■ネットワークプリンターを選択した場合、プリンターと通信できなかった場合は印刷できませんので注意してください。";
        private Font FONT_DESC = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
        
        Font FONT_BUTTON = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);

        private Point POS_COMBO_PRINTER = new Point(80, 150);
        private Size SIZE_COMBO_PRINTER = new Size(740, 50);

        private Size SIZE_GROUP = new Size(230, 65);
        private Point POS_GROUP = new Point(80, 200);
        private Size SIZE_RADIO_COLOR = new Size(80, 50);
        private Point POS_RADIO_COLOR = new Point(130, 180);
        private Size SIZE_RADIO_BW = new Size(80, 50);
        private Point POS_RADIO_BW = new Point(230, 180);
        /// <summary>
        /// Created when the field is initialized, so FindPrinterIndex can check one of them while
        /// the constructor is still running.
        /// </summary>
        RadioButton radioColor = new RadioButton();
        RadioButton radioBlack = new RadioButton();

        /// <summary>
        /// Path of the settings file; its first line is the printer name and its second line is the
        /// color mode.
        /// </summary>
        string PRINTER_SETTING = Common.Data.MapPath(Common.Data.PathApplication() + "\\temp\\prt");

        private static Color COLOR_MAIN_PANE = Color.White;

        public panel_setting_printer()
            : base()
        {
            Title = TITLE;

            labelDesc = new Label();
            labelDesc.Text = TEXT_DESC;
            labelDesc.Location = Program.GetDpiPoint(POS_TEXT_DESC);
            labelDesc.Size = Program.GetDpiSize(SIZE_TEXT_DESC);
            labelDesc.Font = FONT_DESC;

            // The DPI-adjusted size goes both to the ibutton constructor and to the Size property.
            btnSave = new Common.ibutton(Program.GetDpiSize(SIZE_BUTTON_SAVE), Color.LightGray);
            btnSave.Size = Program.GetDpiSize(SIZE_BUTTON_SAVE);
            btnSave.Location = Program.GetDpiPoint(POS_BUTTON_SAVE);
            btnSave.Text = TEXT_SAVE;
            btnSave.Font = FONT_BUTTON;
            btnSave.TabStop = false;
            btnSave.Click += btnSave_Click;


            comboBoxPrinterName = new Common.icombobox();
            comboBoxPrinterName.Location = Program.GetDpiPoint(POS_COMBO_PRINTER);
            comboBoxPrinterName.Size = Program.GetDpiSize(SIZE_COMBO_PRINTER);
            comboBoxPrinterName.Font = new Font(Properties.Resources.DefaultFont, 15 * Program.SCALING_FACTOR, FontStyle.Bold);
            // DropDownList stops the user from typing, so Text is always an item from the list or
            // empty.
            comboBoxPrinterName.DropDownStyle = ComboBoxStyle.DropDownList;
            

            GroupBox gbox = new GroupBox();
            gbox.Font = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
            gbox.Text = "印刷カラー";
            gbox.BackColor = Color.White;
            gbox.Size = Program.GetDpiSize(SIZE_GROUP);
            gbox.Location = Program.GetDpiPoint(POS_GROUP);
            
            radioColor.Text = "カラー";
            radioColor.Font = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
            radioColor.Size = Program.GetDpiSize(SIZE_RADIO_COLOR);
            radioColor.Location = Program.GetDpiPoint(POS_RADIO_COLOR);
            radioBlack.Text = "白黒";
            radioBlack.Font = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Regular);
            radioBlack.Size = Program.GetDpiSize(SIZE_RADIO_BW);
            radioBlack.Location = Program.GetDpiPoint(POS_RADIO_BW);
            
            // Both radio buttons share this one container, which makes them mutually exclusive.
            // The flow layout positions its children itself, so the Locations set above do not
            // decide where the buttons appear.
            FlowLayoutPanel lay = new FlowLayoutPanel();
            lay.Dock = DockStyle.Fill;
            lay.Controls.Add(radioColor);
            lay.Controls.Add(radioBlack);
            gbox.Controls.Add(lay);
            this.Controls.Add(gbox);

            this.Controls.Add(labelDesc);
            this.Controls.Add(btnSave);
            this.Controls.Add(comboBoxPrinterName);
            
            // InstalledPrinters enumerates printer names as strings; Cast turns them into an array
            // for the filter below.
            string[] printerName = PrinterSettings.InstalledPrinters.Cast<string>().ToArray();

            foreach (string prn in printerName)
            {
                // Equals is exact and case-sensitive, so only a printer named exactly Fax is
                // dropped. IndexOf drops any name that contains OneNote anywhere in it.
                if (!prn.Equals("Fax") && prn.IndexOf("OneNote") < 0)
                {
                    comboBoxPrinterName.Items.Add(prn);
                }
            }
            // Must run after the combo is filled, because FindString can only match items that
            // have already been added.
            FindPrinterIndex();
        }

        public void FindPrinterIndex()
        {
            // Defaults stay in place if opening or reading the file throws; a type of "0" then
            // leads to color being checked.
            string name = "";
            string type = "0";
            string backup = "No";
            string repair = "";

            try
            {
                // OpenOrCreate creates an empty file on first use. Reading an empty file gives
                // null for every line, so no printer is selected and color is checked.
                FileStream fs = new FileStream(PRINTER_SETTING,
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                StreamReader reader = new StreamReader(fs);
                //先頭から1行目の文字列を返す
                name = reader.ReadLine();
                type = reader.ReadLine();
                backup = reader.ReadLine();
                repair = reader.ReadLine();
                reader.Close();
                fs.Close();
            }
            catch (Exception)
            {
            }
            
            if(name != null)
            {
                // FindString returns the first item whose name begins with the saved text,
                // ignoring case, so a saved "HP" selects the first printer starting with HP. If
                // the saved printer is no longer installed, index is -1 and the selection is left
                // unchanged.
                int index = comboBoxPrinterName.FindString(name);
                if (index >= 0)
                    comboBoxPrinterName.SelectedIndex = index;
            }

            if (type != null)
            {
                // Zero selects color; any other number selects black and white, matching the "0"
                // and "1" written by btnSave_Click.
                if (int.Parse(type) == 0)
                {
                    radioColor.Checked = true;
                }
                else
                {
                    radioBlack.Checked = true;
                }
            }
            else
            {
                radioColor.Checked = true;
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                FileStream fs = new FileStream(PRINTER_SETTING,
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                StreamWriter writer = new StreamWriter(fs);
                // Text is the selected printer name, or empty when nothing is selected.
                writer.WriteLine(comboBoxPrinterName.Text);
                // Exactly one of the two radio buttons is checked after FindPrinterIndex, so this
                // choice always writes a mode.
                if(radioColor.Checked)
                {
                    writer.WriteLine("0");
                }
                else
                {
                    writer.WriteLine("1");
                }
                writer.Close();
                fs.Close();

                // Shown only when every write succeeded; any exception skips it and is swallowed
                // without a message.
                Common.imessage imessage = new Common.imessage("", "保存しました。", Common.imessage.iIMessageButtons.OK);
                imessage.ShowDialog();
            }
            catch (Exception)
            {
            }
        }
    }
}
