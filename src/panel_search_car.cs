/*
 * Builds the customer and vehicle search panel: a text box, a search button and a result grid,
 * plus a backup button, a restore button and their explanatory labels. A search converts the typed
 * text to half-width and full-width forms, asks kksdb.search_car for matching cars and hands the
 * result to setSearchedList, which fills the grid and keeps a copy in listBackup so that a clicked
 * row index picks the same car to open. Backup copies the two database files, the Files and Temp
 * folders and a report folder from Documents into a new timestamped folder. Restore checks a
 * chosen backup folder, copies everything back while keeping the local pass.dat, prt and
 * screen.dat, and then restarts the application.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using fenmevik.Properties;
using fenmevik.Common;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using System.IO;
using FileSystem = Microsoft.VisualBasic.FileIO.FileSystem;

namespace fenmevik
{
    /// <summary>
    /// A window panel (an ipanel_window) whose labels, buttons, search box and grid are all created
    /// in the constructor; the search state it holds is the grid contents and their listBackup
    /// copy.
    /// </summary>
    class panel_search_car : ipanel_window
    {
        private ibutton btnSearch;

        // ############## バックアップ関係の追加  ##################
        private ibutton btnBackup;
        /// <summary>
        /// Restore button; its handler overwrites local data and then restarts the program.
        /// </summary>
        private ibutton btnFukugen;
        // ############## バックアップ関係の追加ここまで ############        

        private ipanel_datalist_searchuser listSearched;

        private System.Windows.Forms.Label labelDesc;
        // ############## バックアップ関係の追加  ##################
        private System.Windows.Forms.Label labelBackup;
        // ############## バックアップ関係の追加ここまで ############        

        private List<fenmevik_car> listBackup;
        // 最初のスクリーン：検索ボタン
        private Point POS_BUTTON_SEARCH = new Point(700, 10);
        private Size SIZE_BUTTON_SEARCH = new Size(100, 40);
        private string TEXT_SEARCH = "検索";
        /// <summary>
        /// Font sizes are multiplied by Program.SCALING_FACTOR, while positions and sizes go
        /// through Program.GetDpiPoint and GetDpiSize in the constructor; with a factor of 1.5 this
        /// 12-point font becomes 18 points.
        /// </summary>
        private Font FONT_SEARCH = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

        // ############## バックアップ関係の追加  ##################
        private Point POS_BUTTON_BACKUP = new Point(590, 300);
        private Size SIZE_BUTTON_BACKUP = new Size(100, 40);
        private string TEXT_BACKUP = "バックアップ";
        private Font FONT_BACKUP = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

        // 復元ボタン
        private Point POS_BUTTON_FUKUGEN = new Point(700, 300);
        private Size SIZE_BUTTON_FUKUGEN = new Size(100, 40);
        private string TEXT_FUKUGEN = "復元";
        private Font FONT_FUKUGEN = new Font(Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);

        // ############## バックアップ関係の追加ここまで ############        

        // 基本色
        private Color COLOR_BASIC_BLUE = Color.FromArgb(0, 89, 139);
        // バックアップ説明用
        private Color COLOR_BASIC_RED = Color.FromArgb(139, 5, 0);


        // 左リストテキストBOX
        private Point LOCATION_LIST = new Point(80, 80);
        /// <summary>
        /// The grid spans 720 x 200 design units from (80, 80), so it ends at y = 280, just above
        /// the backup row at y = 300.
        /// </summary>
        private Size SIZE_LIST = new Size(720, 200);

        // 検索の説明
        private Point POS_TEXT_DESC = new Point(80, 55);
        private Size SIZE_TEXT_DESC = new Size(500, 60);
        /// <summary>
        /// Tells the user which four fields a search covers; the actual matching is done by
        /// kksdb.search_car.
        /// </summary>
        private string TEXT_DESC = "「車両番号、車台番号、顧客名、電話番号」の中から検索します。";

        private Font FONT_DESC = new Font(Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Regular);

        // ############## バックアップ関係の追加  ##################
        // ボタンの説明
        private Point POS_BACKUP_DESC = new Point(80, 300);
        private Size SIZE_BACKUP_DESC = new Size(500, 60);
        /// <summary>
        /// Five sentences joined into one label; they warn that restoring erases current data and
        /// restarts, which is what btnFukugen_Click does.
        /// </summary>
        private string BACKUP_DESC = "バックアップボタンを押すと、顧客・車両情報をバックアップすることができます。" +
            "バックアップ先のフォルダーを指定し、OKボタンでバックアップが開始されます。" +
            "復元ボタンを押すと、バックアップしたデータを復元することができます。" +
            "※データを復元した際、現在保存されているデータは消去されます。" +
            "その後、再起動しますのでご注意下さい。";

        private Font FONT_BACKUP_DESC = new Font(Resources.DefaultFont, 10 * Program.SCALING_FACTOR, FontStyle.Regular);
        // ############## バックアップ関係の追加ここまで ############

        // 検索テキストボックスエリア
        private Point POS_TEXT_SEARCH = new Point(80, 11);
        private Size SIZE_TEXT_SEARCH = new Size(610, 38);

        /// <summary>
        /// Search input; initList clears it, and btnSearch_Click and FukugenUpdate read its text
        /// through itextbox.
        /// </summary>
        private TextBoxUserControl searchbox;

        public event FindHandler Finded;
        public delegate void FindHandler(String strSeqCar);

        /// <summary>
        /// Creates every child control at fixed design coordinates converted by Program.GetDpiPoint
        /// and GetDpiSize, wires the three button clicks and the grid's CellClick, and adds them
        /// all to Controls; each button and the search box has TabStop turned off, so Tab does not
        /// move between them.
        /// </summary>
        public panel_search_car()
        {
            this.Title = "顧客・車両検索";

            this.labelDesc = new System.Windows.Forms.Label();
            this.labelDesc.AutoSize = false;
            this.labelDesc.Location = Program.GetDpiPoint(this.POS_TEXT_DESC);
            this.labelDesc.Size = Program.GetDpiSize(this.SIZE_TEXT_DESC);
            this.labelDesc.Font = this.FONT_DESC;
            this.labelDesc.Text = this.TEXT_DESC;
            this.labelDesc.ForeColor = this.COLOR_BASIC_BLUE;
            
            // ############## バックアップ関係の追加  ##################
            this.labelBackup = new System.Windows.Forms.Label();
            this.labelBackup.AutoSize = false;
            this.labelBackup.Location = Program.GetDpiPoint(this.POS_BACKUP_DESC);
            this.labelBackup.Size = Program.GetDpiSize(this.SIZE_BACKUP_DESC);
            this.labelBackup.Font = this.FONT_BACKUP_DESC;
            this.labelBackup.Text = this.BACKUP_DESC;
            this.labelBackup.ForeColor = this.COLOR_BASIC_RED;
            // ############## バックアップ関係の追加ここまで ############

            this.searchbox = new TextBoxUserControl();
            this.searchbox.Location = Program.GetDpiPoint(this.POS_TEXT_SEARCH);
            this.searchbox.Size = Program.GetDpiSize(this.SIZE_TEXT_SEARCH);
            // The inner text box gets its own bold 12-point font scaled by SCALING_FACTOR,
            // separate from the font of the surrounding control.
            this.searchbox.itextbox.Font = new Font(Properties.Resources.DefaultFont, 12 * Program.SCALING_FACTOR, FontStyle.Bold);
            this.searchbox.TabStop = false;
            this.searchbox.SizeRecalculate();

            // ibutton receives the converted size in its constructor and again through Size; both
            // use SIZE_BUTTON_SEARCH.
            this.btnSearch = new ibutton(Program.GetDpiSize(SIZE_BUTTON_SEARCH), Color.LightGray);
            this.btnSearch.Size = Program.GetDpiSize(SIZE_BUTTON_SEARCH);
            this.btnSearch.Location = Program.GetDpiPoint(POS_BUTTON_SEARCH);
            this.btnSearch.Text = TEXT_SEARCH;
            this.btnSearch.Font = FONT_SEARCH;
            this.btnSearch.TabStop = false;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);

            // ############## バックアップ関係の追加  ##################
            // バックアップボタンを追加
            this.btnBackup = new ibutton(Program.GetDpiSize(SIZE_BUTTON_BACKUP), Color.LightGray);
            this.btnBackup.Size = Program.GetDpiSize(SIZE_BUTTON_BACKUP);
            this.btnBackup.Location = Program.GetDpiPoint(POS_BUTTON_BACKUP);
            this.btnBackup.Text = TEXT_BACKUP;
            this.btnBackup.Font = FONT_BACKUP;
            this.btnBackup.TabStop = false;
            this.btnBackup.Click += new EventHandler(this.btnBackup_Click);

            // 復元ボタンを追加
            this.btnFukugen = new ibutton(Program.GetDpiSize(SIZE_BUTTON_FUKUGEN), Color.LightGray);
            this.btnFukugen.Size = Program.GetDpiSize(SIZE_BUTTON_FUKUGEN);
            this.btnFukugen.Location = Program.GetDpiPoint(POS_BUTTON_FUKUGEN);
            this.btnFukugen.Text = TEXT_FUKUGEN;
            this.btnFukugen.Font = FONT_FUKUGEN;
            this.btnFukugen.TabStop = false;
            this.btnFukugen.Click += new EventHandler(this.btnFukugen_Click);
            // ############## バックアップ関係の追加ここまで ############

            this.listSearched = new ipanel_datalist_searchuser();
            this.listSearched.Location = Program.GetDpiPoint(this.LOCATION_LIST);
            this.listSearched.Size = Program.GetDpiSize(this.SIZE_LIST);
            this.listSearched.BorderColor = this.COLOR_BASIC_BLUE; 
            this.listSearched.BorderWidth = 0;
            // Clicking any grid cell opens the car for that row; see listSearched_CellClick.
            this.listSearched.CellClick += new DataGridViewCellEventHandler(this.listSearched_CellClick);

            this.Controls.Add(this.listSearched);

            this.Controls.Add(this.labelDesc);

            this.Controls.Add(this.searchbox);
            this.Controls.Add(this.btnSearch);

            // ############## バックアップ関係の追加  ##################
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.labelBackup);
            // 復元ボタン追加
            this.Controls.Add(this.btnFukugen);
            // ############## バックアップ関係の追加ここまで ############
        }

        /// <summary>
        /// Resets the panel: empties the search box and the grid, then calls search_car with two
        /// empty terms and shows whatever it returns. A null or empty result returns early and
        /// leaves the grid empty, since it was already cleared; the using block disposes kksdb on
        /// every path.
        /// </summary>
        public void initList()
        {
            searchbox.itextbox.Text = "";
            this.listSearched.Clear();

            using (kksdb kdb = new kksdb())
            {
                List<fenmevik_car> list = kdb.search_car("", "");
                if (list == null)
                    return;
                if (list.Count == 0)
                    return;
                this.setSearchedList(list);
            }
        }

        /// <summary>
        /// Maps the clicked row straight to listBackup[selRow], which works because setSearchedList
        /// adds grid rows in the same order as the list it copies. A header click gives RowIndex -1
        /// and returns before anything happens; for a real row the hosting form is hidden and
        /// hideTransBackground is called before SindanContext opens the car.
        /// </summary>
        private void listSearched_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int selRow = e.RowIndex;
            if (selRow < 0)
                return;

            this.FindForm().Hide();
            SindanContext.GetCurrentContext().hideTransBackground();
            fenmevik_car c = listBackup[selRow];
            SindanContext.GetCurrentContext().openCar(c);
        }

        /// <summary>
        /// Keeps listBackup and the grid in step: listBackup becomes a new list holding the same
        /// cars in the same order, the grid is cleared, and each car adds one row of number_car,
        /// shatai, kname and ktel. For example three cars give grid rows 0 to 2, and clicking row 1
        /// opens list[1].
        /// </summary>
        private void setSearchedList(List<fenmevik_car> list)
        {
            listBackup = new List<fenmevik_car>(list);
            this.listSearched.Clear();
            foreach (fenmevik_car c in list)
            {
                String text = c.number_car + "  " + c.kname + "  " + c.ktel;
                this.listSearched.Add_String(c.number_car, c.shatai, c.kname, c.ktel);
            }
        }


        // 検索終わりに起こるハンドラ
        void Database_WhenFinishedJob(Job job, bool success)
        {
            // Only a successful job that this panel itself sent as a SearchCarInfo request
            // replaces the grid contents; successful jobs from other senders or of other types are
            // ignored, while any failure shows job.result as text in a message box.
            if (success)
            {
                if (job.sender == this && job.job == JobReqeust.SearchCarInfo)
                {
                    this.setSearchedList((List<fenmevik_car>)job.result);
                }
            }
            else
                MessageBox.Show(job.result.ToString());
        }

        void listSearched_ListInnerButtonDisplay(object sender, EventArgs e)
        {
        }
        
        // 検索ボタンが押された時の動作
        private void btnSearch_Click(object sender, EventArgs e)
        {            
            // The same input is sent in two forms: number is converted to half-width
            // (VbStrConv.Narrow) and kname to full-width (VbStrConv.Wide), both with locale 1041
            // (Japanese). For example typing ＡＢ１２ gives number "AB12" and kname "ＡＢ１２", and
            // search_car receives both.
            String number = Strings.StrConv(this.searchbox.itextbox.Text, VbStrConv.Narrow, 1041);
            String kname = Strings.StrConv(this.searchbox.itextbox.Text, VbStrConv.Wide, 1041);
            using (kksdb kdb = new kksdb())
            {
                List<fenmevik_car> list = kdb.search_car(number, kname);
                // A null result and an empty result show the same "could not search" message and
                // leave the previous grid contents as they were, because setSearchedList is not
                // called.
                if (list == null)
                {
                    imessage imessage = new imessage("", "検索できませんでした。", imessage.iIMessageButtons.OK);
                    imessage.ShowDialog();
                    return;
                }
                if (list.Count == 0)
                {
                    imessage imessage = new imessage("", "検索できませんでした。", imessage.iIMessageButtons.OK);
                    imessage.ShowDialog();
                    return;
                }
                this.setSearchedList(list);
            }
        }

        /// <summary>
        /// Copies the current data into a new timestamped folder under a FenmevikBackup folder
        /// inside the chosen destination. Nothing is copied unless the folder dialog returns OK;
        /// all copies run inside one try, so the first exception skips the remaining steps and
        /// shows a single failure message, and files already copied stay where they are.
        /// </summary>
        private void btnBackup_Click(object sender, EventArgs e)
        {
            // 　「バックアップ」ボタンを押すと　バックアップ先を指定するダイアログが開きます。
            //  　バックアップは「FenmevikBackup_日付_時間」でフォルダーを生成しています。
            //  　 フォルダーの構成は、以下になります。
            //  　バックアップ先が指定された状態で「OK」ボタンを押すと、バックアップが開始されます。
            //  　フォルダーの中身
            //  　Temp、fenmevik.db3、check.db3,Files,顧客管理ソフト					
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "バックアップ先のフォルダーを指定して下さい。";
            fbd.RootFolder = Environment.SpecialFolder.Desktop;

            // The dialog starts at the path MapPath returns for the default Backup folder, and
            // ShowNewFolderButton lets the user create a destination folder from inside the
            // dialog.
            string makefolder = Common.Data.MapPath(@"C:\INS\fenmevik\Backup");
            fbd.SelectedPath = makefolder;

            fbd.ShowNewFolderButton = true;
            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                // 処理開始
                try
                {
                    // Each run writes to a fresh FenmevikBackup_yyyyMMdd_HHmmss subfolder, so an
                    // earlier backup is never overwritten; for example, 2024-03-05 14:07:09 gives
                    // FenmevikBackup_20240305_140709.
                    string BackupDate = "\\FenmevikBackup\\FenmevikBackup_" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss");
                    // フォルダーを作る
                    System.IO.Directory.CreateDirectory(Common.Data.MapPath(fbd.SelectedPath + BackupDate));

                    // バックアップファイルを作る。
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\check.db3"), Common.Data.MapPath(fbd.SelectedPath + BackupDate + @"\check.db3"));
                    // Both database copies use File.Copy without overwrite, which suits a target
                    // folder that was created moments earlier for this timestamp; an existing file
                    // there would throw into the catch below.
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\fenmevik.db3"), Common.Data.MapPath(fbd.SelectedPath + BackupDate + @"\fenmevik.db3"));

                    // Filesをコピーする
                    FileSystem.CopyDirectory(Common.Data.MapPath(@"C:\INS\fenmevik\Files"), Common.Data.MapPath(fbd.SelectedPath + BackupDate + @"\Files"), UIOption.AllDialogs, UICancelOption.DoNothing);


                    // Tempをコピーする
                    FileSystem.CopyDirectory(Common.Data.MapPath(@"C:\INS\fenmevik\Temp"), Common.Data.MapPath(fbd.SelectedPath + BackupDate + @"\Temp"), UIOption.AllDialogs, UICancelOption.DoNothing);

                    // The report folder lives under the user's Documents folder and its name
                    // depends on Program.forpc. It is created first when missing, so CopyDirectory
                    // always has a source even on a machine with no reports. These copies use
                    // UICancelOption.ThrowException, so cancelling their progress dialog throws
                    // and ends in the failure message, whereas cancelling the Files or Temp copy
                    // (DoNothing) lets the backup continue.
                    string strDocumentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    if (Program.forpc)
                    {                     
                        System.IO.Directory.CreateDirectory(Common.Data.MapPath(strDocumentPath + @"\顧客管理ソフト\診断レポート"));
                        FileSystem.CopyDirectory(Common.Data.MapPath(strDocumentPath + @"\顧客管理ソフト\診断レポート"), Common.Data.MapPath(fbd.SelectedPath + BackupDate + @"\顧客管理ソフト\診断レポート"), UIOption.AllDialogs, UICancelOption.ThrowException);
                    } else
                    {
                        System.IO.Directory.CreateDirectory(Common.Data.MapPath(strDocumentPath + @"\G-scanTab顧客管理\診断レポート"));
                        FileSystem.CopyDirectory(Common.Data.MapPath(strDocumentPath + @"\G-scanTab顧客管理\診断レポート"), Common.Data.MapPath(fbd.SelectedPath + BackupDate + @"\G-scanTab顧客管理\診断レポート"), UIOption.AllDialogs, UICancelOption.ThrowException);
                    }

                    // バックアップが正常に完了しましたという表示
                    imessage imessage = new imessage("", "バックアップが正常に完了しました。", imessage.iIMessageButtons.OK);
                    imessage.ShowDialog();

                }
                catch (Exception ex)
                {
                    // Every exception, including a cancelled report copy, ends here with the same
                    // message; the exception text is not shown.
                    imessage imessage = new imessage("", "バックアップが正常に行われませんでした。", imessage.iIMessageButtons.OK);
                    imessage.ShowDialog();
                }
            }
        }

        // 復元ボタンが押された時の動作
        private void btnFukugen_Click(object sender, EventArgs e)
        {
            // Asks for confirmation before anything else; only Cancel stops here, and any other
            // result of the OK/Cancel dialog goes on to the folder picker.
            imessage imessageConfirm = new imessage("", "復元を実行した場合、現在残っているデータは消去されます。\r\nよろしければ、OKボタンを押して復元を続行させて下さい。", imessage.iIMessageButtons.OKCANCEL);
            DialogResult dr = imessageConfirm.ShowDialog();
            if (dr == DialogResult.Cancel)
                return;
            // 　「復元」ボタンを押すと　復元で使用するフォルダーを指定するダイアログが開きます。
            //  　復元をキャンセルする場合は、「キャンセル」ボタン
            //  　　ここで指定するフォルダーは「バックアップ」ボタンで生成される「FenmevikBackup」の中を指定する。

            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.Description = "復元で使用するフォルダーを指定して下さい。\r\n※「FenmevikBackup_日付_時間」形式のフォルダー";
            fbd.RootFolder = Environment.SpecialFolder.Desktop;

            // デフォルトパスを指定
            string makefolder = Common.Data.MapPath(@"C:\INS\fenmevik\Backup");
            fbd.SelectedPath = makefolder;
            // The user has to pick the timestamped FenmevikBackup_ folder itself, because the
            // checks below look for Files, Temp and the database files directly inside it; no new
            // folder can be created from this dialog.
            fbd.ShowNewFolderButton = false;

            // 指定したフォルダーが存在するかのチェック　内容を確認する
            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                // bDefault stays true only when the chosen folder holds Files, Temp, check.db3,
                // fenmevik.db3 and one of the two report folders, and bchangepc is set when only
                // the report folder named for the other value of Program.forpc is present. For
                // example, with forpc true, a backup made with forpc false has no 顧客管理ソフト folder
                // but has the other one, so bchangepc becomes true.
                bool bDefault = true;
                bool bchangepc = false;
                
                if (!Directory.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\Files")))
                    bDefault = false;
                if (!Directory.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\Temp")))
                    bDefault = false;

                if (Program.forpc)
                {
                    if (!Directory.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\顧客管理ソフト")))
                    {
                        if (Directory.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\G-scanTab顧客管理")))
                            bchangepc = true;
                        else
                            bDefault = false;

                    }
                }
                else
                {
                    if (!Directory.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\G-scanTab顧客管理")))
                    {
                        if (Directory.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\顧客管理ソフト")))
                            bchangepc = true;
                        else
                            bDefault = false;
                    }
                }


                if (!System.IO.File.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\check.db3")))
                    bDefault = false;
                if (!System.IO.File.Exists(Common.Data.MapPath(fbd.SelectedPath + "\\fenmevik.db3")))
                    bDefault = false;


                // Any missing item stops the restore before a single file has been changed.
                if (!bDefault)
                {
                    imessage imessage = new imessage("", "復元を開始することができませんでした。\r\n指定したフォルダーにデータが存在するか確認して下さい。", imessage.iIMessageButtons.OK);
                    imessage.ShowDialog();
                    return;
                }


                // Order matters here: pass.dat, prt and screen.dat are first copied out of the
                // local Temp into the fenmevik root, the backup's Temp is copied over the local
                // Temp, and near the end the saved copies are written back into Temp and removed
                // from the root. As a result Temp comes from the backup except for those three
                // files, which keep this machine's versions; all three must exist in the local
                // Temp, or File.Copy throws right after the Files copy.
                try
                {
                    // データ移行　１
                    // Filesフォルダーをコピー
                    FileSystem.CopyDirectory(Common.Data.MapPath(fbd.SelectedPath + @"\Files"), Common.Data.MapPath(@"C:\INS\fenmevik\Files"), UIOption.OnlyErrorDialogs, UICancelOption.DoNothing);

                    // Tempフォルダー
                    // pass.datとprtとscreen-dat の置き場所を変更する
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\Temp\pass.dat"), Common.Data.MapPath(@"C:\INS\fenmevik\pass.dat"), true);
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\Temp\prt"), Common.Data.MapPath(@"C:\INS\fenmevik\prt"), true);
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\Temp\screen.dat"), Common.Data.MapPath(@"C:\INS\fenmevik\screen.dat"), true);

                    FileSystem.CopyDirectory(Common.Data.MapPath(fbd.SelectedPath + @"\Temp"), Common.Data.MapPath(@"C:\INS\fenmevik\Temp"), UIOption.OnlyErrorDialogs, UICancelOption.DoNothing);

                    string strDocumentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                    // The report folder is restored into Documents under the same name it has in
                    // the backup: the name for the current Program.forpc value normally, or the
                    // other name when bchangepc is set. Cancelling these copies throws, so the
                    // databases further down are not replaced.
                    if (Program.forpc)
                    {
                        if (!bchangepc)
                        {
                            FileSystem.CopyDirectory(
                                Common.Data.MapPath(fbd.SelectedPath + @"\顧客管理ソフト\診断レポート"), 
                                Common.Data.MapPath(strDocumentPath + @"\顧客管理ソフト\診断レポート"), 
                                UIOption.OnlyErrorDialogs, UICancelOption.ThrowException);
                        }
                        else {
                            FileSystem.CopyDirectory(
                                Common.Data.MapPath(fbd.SelectedPath + @"\G-scanTab顧客管理\診断レポート"),
                                Common.Data.MapPath(strDocumentPath + @"\G-scanTab顧客管理\診断レポート"),
                                UIOption.OnlyErrorDialogs, UICancelOption.ThrowException);
                        }
                    }
                    else
                    {
                        if (!bchangepc)
                        {
                            FileSystem.CopyDirectory(
                                Common.Data.MapPath(fbd.SelectedPath + @"\G-scanTab顧客管理\診断レポート"),
                                Common.Data.MapPath(strDocumentPath + @"\G-scanTab顧客管理\診断レポート"), 
                                UIOption.OnlyErrorDialogs, UICancelOption.ThrowException);
                        }
                        else
                        {
                            FileSystem.CopyDirectory(
                                Common.Data.MapPath(fbd.SelectedPath + @"\顧客管理ソフト\診断レポート"),
                                Common.Data.MapPath(strDocumentPath + @"\顧客管理ソフト\診断レポート"),
                                UIOption.OnlyErrorDialogs, UICancelOption.ThrowException);
                        }
                    }

                    // 最後にデータベースを上書きする。
                    System.IO.File.Copy(Common.Data.MapPath(fbd.SelectedPath + @"\check.db3"), Common.Data.MapPath(@"C:\INS\fenmevik\check.db3"), true);
                    // The two databases are overwritten only after every folder copy has
                    // succeeded, so an exception in an earlier step leaves the current databases
                    // in place.
                    System.IO.File.Copy(Common.Data.MapPath(fbd.SelectedPath + @"\fenmevik.db3"), Common.Data.MapPath(@"C:\INS\fenmevik\fenmevik.db3"), true);

                    // ロゴを反映する
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\Temp\LOGO.png"), Common.Data.MapPath(@"C:\INS\fenmevik\logo.png"), true);


                    // 最後に移動して終わる
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\pass.dat"), Common.Data.MapPath(@"C:\INS\fenmevik\Temp\pass.dat"), true);
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\prt"), Common.Data.MapPath(@"C:\INS\fenmevik\Temp\prt"), true);
                    System.IO.File.Copy(Common.Data.MapPath(@"C:\INS\fenmevik\screen.dat"), Common.Data.MapPath(@"C:\INS\fenmevik\Temp\screen.dat"), true);
                    // Deleting the root copies leaves pass.dat, prt and screen.dat only inside
                    // Temp, which is where they were before the restore started.
                    System.IO.File.Delete(Common.Data.MapPath(@"C:\INS\fenmevik\pass.dat"));
                    System.IO.File.Delete(Common.Data.MapPath(@"C:\INS\fenmevik\prt"));
                    System.IO.File.Delete(Common.Data.MapPath(@"C:\INS\fenmevik\screen.dat"));

                    // Waits one second before the completion message; the restart follows once the
                    // user closes that message.
                    Thread.Sleep(1000);

                    imessage imessage = new imessage("", "復元が正常に完了しました。データ反映のため再起動します。\r\n※再起動しない場合は、お手数ですが手動で再起動お願い致します。", imessage.iIMessageButtons.OK);
                    imessage.ShowDialog();

                    // Rebuilds the command line without args[0], which is the executable path,
                    // adding a space after each argument; for example {"app.exe", "/a", "b"} gives
                    // "/a b ".
                    string argString = String.Empty;
                    string[] args = System.Environment.GetCommandLineArgs();
                    for (int i = 1; i < args.Length; i++)
                    {
                        argString += args[i] + " ";
                    }

                    // Application.Exit is requested first and the new instance is started
                    // afterwards with the rebuilt arguments; if starting fails, only a plain
                    // message box appears and the exit already requested still goes ahead.
                    Application.Exit();
                    try
                    {
                        Process.Start(Application.ExecutablePath, argString);
                    }
                    catch (System.Exception)
                    {
                        MessageBox.Show("再起動失敗");
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in the steps above ends here; files copied before the failure
                    // stay as they are, with nothing rolled back.
                    imessage imessage = new imessage("", "復元が正常に行われませんでした。", imessage.iIMessageButtons.OK);
                    imessage.ShowDialog();
                }

            }
        }

        /// <summary>
        /// Runs the current search box query again, converting the text the same way
        /// btnSearch_Click does, but without any message: every branch passes the search_car result
        /// straight to setSearchedList.
        /// </summary>
        private void FukugenUpdate() {

            String number = Strings.StrConv(searchbox.itextbox.Text, VbStrConv.Narrow, 1041);
            String kname = Strings.StrConv(searchbox.itextbox.Text, VbStrConv.Wide, 1041);
            using (kksdb kdb = new kksdb())
            {
                List<fenmevik_car> list = kdb.search_car(number, kname);
                if (list == null) 
                {
                    setSearchedList(list);
                    return;
                }
                if (list.Count == 0)
                {                    
                    setSearchedList(list);
                    return;
                }
                
                setSearchedList(list);
            }
        }
    }
}
