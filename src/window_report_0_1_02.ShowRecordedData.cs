/*
 * Shows a saved diagnosis report in this window and manages the recorded-data file behind it.
 * PrepareShowReport copies the report rows into the controls and loads this report's result rows
 * from the database. It counts them per system, sets the file button and, when a recommended file
 * is stored, loads it. Loading goes through GFile into slot 0 of g2r, pathG2R, isG2RTemp,
 * isG2RLoaded and currentIdx, with the shared bG2RListSet flag. initList and the Draw methods only
 * draw once those flags are set. The getTemp lists compare listCurrent with listBackup by seq
 * before saving, and the static PAGE/TOPBOTTOM fields track where report images go.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using fenmevik.Common;
using fenmevik.Properties;

namespace fenmevik
{
    internal partial class window_report_0_1_02 : iwindow
    {
        public static int UPDATEFLAG = 0;
        public static int SEQNUMBER = 0;
        //report1用
        public const int MAXIMG = 6;
        /// <summary>
        /// Layout cursor for report images, advanced by GetPageAndTopBottom: PAGE counts pages from
        /// 1 and the value 0 on both PAGE and TOPBOTTOM means nothing has been placed yet.
        /// </summary>
        public static int PAGE = 0;
        /// <summary>
        /// Position on the current page, cycling 1, 2, 3 before PAGE moves on.
        /// </summary>
        public static int TOPBOTTOM = 0;
        /// <summary>
        /// Set by GetPageAndTopBottom when the slot it was asked about has neither an image nor a
        /// comment.
        /// </summary>
        public static bool NODATA = false;
        public static bool REPORT3 = false;
        /// <summary>
        /// Both arrays have MAXIMG (six) slots, one per report image and its comment.
        /// </summary>
        public static string[] tempimgpass = new string[MAXIMG];
        public static string[] tempcomment = new string[MAXIMG];
        //PDF文字設定用変数
        public static string[] SindanSystem = { TXT_SYS1, TXT_SYS2, TXT_SYS3, TXT_SYS4 };
        /// <summary>
        /// Each row is mark, short label, sentence; row 0 is the "good" result and row 1 the "error
        /// code detected, inspection needed" result.
        /// </summary>
        public static string[,] Sindan_Kigou =
        {
            {"〇","良好","良好です。"},
            {"△","検査必要","エラーコードが検出されました。"},
        };
        /// <summary>
        /// Ten inspection items; the second column is the blank line printed after the item for
        /// values written in by hand, and an empty string means the item has no such line.
        /// </summary>
        public static string[,] Tenken =
        {
            { "エンジンオイルの状態",   "次回交換距離 _____ Km" },
            { "ATF/CVTFの状態",         "次回交換距離 _____ Km" },
            { "冷却水の状態",           "" },
            { "ウィンドウウォッシャ液量", "" }, 
            { "バッテリーの状態",       "" },
            { "タイヤ空気圧",           "調整値 _____ kPa" },
            { "タイヤ残り溝",           "前輪 _____ mm 後輪　_____ mm" },
            { "ブレーキパッド残量",     "前輪 _____ mm 後輪　_____ mm" },
            { "灯火類の状態",           "" },
            { "ワイパーブレードの状態", "" },
        };
        /// <summary>
        /// Legend of six check marks, each row being mark, action word and the sentence used for
        /// it.
        /// </summary>
        public static string[,] Tenken_Kigou =
        {
            {"レ","点検","点検しました。"},
            {"Ａ","調整","調整しました。"},
            {"Ｔ","締付","締付しました。"},
            {"Ｘ","交換","交換しました。"},
            {"Ｌ","給油","給油しました。"},
            {"Ｃ","清掃","清掃しました。"},
        };

        private static Color COLOR_TITLEBAR = Color.FromArgb(77, 77, 77);
        private static Color COLOR_BACKGROUND = Color.White;

        /// <summary>
        /// Pixel sizes and positions for the window layout; the separator is a 3-pixel-high bar.
        /// </summary>
        private static Size SIZE_SEPERATOR = new Size(1259, 3);
        private static Point POSITION_SEPERATOR = new Point(10, 350);

        private static int POS_Y_BUTTON = 663;
        private static int BUTTON_WIDTH = 171;
        private static int BUTTON_HEGHT = 50;
        private static int SMALL_BUTTON_HEGHT = 25;

        private static int WIDTH_KOUMOKU = 160;
        private static int HEIGHT_KOUMOKU_TITLE = 20;
        private static int HEIGHT_KOUMOKU_CTRL = 30;
        private static int POS_TITLE = 20;
        private static int WIDTH_TITLE = 240;

        private static int POS_OK = 230;
        private static int WIDTH_OK = 30;

        private static int POS_ERROR = 300;
        private static int WIDTH_ERROR = 120;

        private static int CAR_INFO_LABEL_WIDTH = 410;

        private static string TITLE_CUSTOMER_NAME = "顧客名前";
        private static string TITLE_CAR_NUMBER = "車両番号";
        private static string TITLE_CAR_NAME = "車両名";
        private static string TITLE_CAR_TYPE = "車両型式";
        private static string TITLE_ENGINE_TYPE = "原動機型式";

        private static int TYPE_SYSTEM_DEFAULT = 0;
        private static int TYPE_SYSTEM = 1;
        private static int TYPE_TENKEN = 2;

        /// <summary>
        /// Four systems numbered 0 to 3, the same count as the four names in SindanSystem.
        /// </summary>
        public enum TypeSystem
        {
            PowerTrain = 0,
            Chassis,
            Body,
            Network,
        }

        /// <summary>
        /// Per-system counters filled by PrepareShowReport: P for TXT_SYS1, C for TXT_SYS2, B for
        /// TXT_SYS3 and Other for TXT_SYS4, each split into pass, check and NG counts.
        /// </summary>
        public static int P_PassItemTotal = 0;
        public static int P_CheckItemTotal = 0;
        public static int P_NGItemTotal = 0;

        public static int B_PassItemTotal = 0;
        public static int B_CheckItemTotal = 0;
        public static int B_NGItemTotal = 0;

        public static int C_PassItemTotal = 0;
        public static int C_CheckItemTotal = 0;
        public static int C_NGItemTotal = 0;

        public static int U_PassItemTotal = 0;
        public static int U_CheckItemTotal = 0;
        public static int U_NGItemTotal = 0;

        public static int Other_PassItemTotal = 0;
        public static int Other_CheckItemTotal = 0;
        public static int Other_NGItemTotal = 0;

        public delegate bool TryReloadEngineListHandler(object sender);

        // Actions

        private void PrepareShowReport()
        {
            // Runs once when a stored report is opened. It fills the text boxes and radio buttons,
            // then loads this report's result rows and counts them per system. It sets the file
            // button's text and image, loads the recommended recording, restores the checked rows
            // and the slider, and locks the window when the report is finished.
            boxYome.Text = report.yome; //読め
            boxComment.Text = report1.comment; //Comment
            // 系統ごとの判定: "0" は OK、それ以外は要点検 (getTemp1FromScreen の逆)。未保存の "" はどちらも付けない
            (report1.ok1 == "0" ? rbOk1 : rbFail1).Checked = report1.ok1 != "";
            (report1.ok2 == "0" ? rbOk2 : rbFail2).Checked = report1.ok2 != "";
            (report1.ok3 == "0" ? rbOk3 : rbFail3).Checked = report1.ok3 != "";
            (report1.ok4 == "0" ? rbOk4 : rbFail4).Checked = report1.ok4 != "";
            // データベースから開いたレポートはレポート行を持っているので、保存で新しく作らない
            bBlankReportCreated = report.seq != 0;
            boxDate.Text = report.date_creation.ToLongDateString(); //Date
            // Built without zero padding, so month and day have one digit below ten.
            textBoxCreatedDate.itextbox.Text = report.date_creation.Year + "/" + report.date_creation.Month + "/" + report.date_creation.Day;

            // The database object is disposed as soon as the rows are read.
            using (kksdb db = new kksdb())
            {
                // Rows are matched by the report's car number and the report1 seq as text.
                listReport1List = db.read_report1_list_for_current_report(
                    report.number_car, report1.seq.ToString());
            }
            // Two separate lists over the same row objects: listCurrent is edited on screen while
            // listBackup keeps the rows as loaded, so getTempDeleteList can find rows removed
            // since.
            listCurrent = new List<fenmevik_report1_list>(listReport1List);
            listBackup = new List<fenmevik_report1_list>(listReport1List);

            foreach (var item in listCurrent)
            {
                //現在のシステム：エンジン、グリッド：check -->　エンジン、OK		
                int iStatus = int.Parse(item.ok);
                switch (item.name)
                {
                    case TXT_SYS1:
                        if (iStatus == 0)
                        {
                            // These totals are static; the constructor resets them, so each
                            // window counts only its own report.
                            P_PassItemTotal++;
                        }
                        else if (iStatus == 1)
                        {
                            P_CheckItemTotal++;
                        }
                        else if (iStatus == 2)
                        {
                            P_NGItemTotal++;
                        }
                        break;
                    case TXT_SYS2:
                        if (iStatus == 0)
                        {
                            C_PassItemTotal++;
                        }
                        else if (iStatus == 1)
                        {
                            C_CheckItemTotal++;
                        }
                        else if (iStatus == 2)
                        {
                            C_NGItemTotal++;
                        }
                        break;
                    case TXT_SYS3:
                        if (iStatus == 0)
                        {
                            B_PassItemTotal++;
                        }
                        else if (iStatus == 1)
                        {
                            B_CheckItemTotal++;
                        }
                        else if (iStatus == 2)
                        {
                            B_NGItemTotal++;
                        }
                        break;
                    case TXT_SYS4:
                        if (iStatus == 0)
                        {
                            Other_PassItemTotal++;
                        }
                        else if (iStatus == 1)
                        {
                            Other_CheckItemTotal++;
                        }
                        else if (iStatus == 2)
                        {
                            Other_NGItemTotal++;
                        }
                        break;
                }
            }
            // Called after the loop so it sees the final totals for every system.
            UpdateSystemStatus();

            /////////　・診断結果ファイルの読込、推奨ファイルの選択　に関して  //////////
            //■ レポートに　・診断結果ファイルがなく　かつ　・推奨ファイルもない場合

            // ・推奨ファイルが無い状態から、診断結果へ変更できないように修正
            if (listCurrent.Count > 0)
            {
                //診断結果ファイルの読込ボタンを追加したい
                //診断結果ファイルの読込ボタンのテキストを　診断結果ファイルの追加読込に変更する
                //診断結果ファイルの読込ボタンの画像を　(+のマークが入った図)　に変更する
                strDiagReportFileReadBtnName = TEXT_ADD_FILE;
                // The later blocks set btnFileRead again, and when listCurrent has rows the last
                // block leaves it as the "add file" button even if listEngine also has rows.
                btnFileRead.Text = strDiagReportFileReadBtnName;
                imgDiagReportFileReadBtnImage = Resources.file_add;
                btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgDiagReportFileReadBtnImage;
            }

            //■ レポートに　・推奨ファイルがまだ無い
            if (report2.file1_name.Equals("0") == false &&
                report2.file1_name.Length > 10)
            {
                try
                {
                    // A missing or non-numeric stored index falls back to frame 0.
                    this.currentIdx[0] = int.Parse(report2.index1);
                }
                catch (Exception)
                {
                    this.currentIdx[0] = 0;
                }

                //■ レポートに　・推奨ファイルがまだ無い　ならば　→　リストに徐々に数値が入っていく
                this.list_RequireList_FromReal(report2.file1_name, currentIdx[0]);

                //■ レポートに　・推奨ファイルがまだ無い　かつ　すでにリストに記録がある場合 → 記録を変更可能に
                if (listEngine.RowCount > 0)
                {
                    strEngineReportFileReadBtnName = TEXT_FILE_CHANGE;
                }
            }

            /////////　・診断結果ファイルの読込、推奨ファイルの選択　に関して  /end//////////

            //■ リストに記録がある場合（診断結果ファイル、推奨ファイルに関係なく）
            if (listEngine.RowCount > 0)
            {
                //データの変更ボタンのテキスト
                strEngineReportFileReadBtnName = TEXT_FILE_CHANGE;
                btnFileRead.Text = strEngineReportFileReadBtnName;
                imgEngineReportFileReadBtnImage = Resources.file_change;
                btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgEngineReportFileReadBtnImage;
            }

            //レポートに診断結果ファイルがすでにある場合
            if (listCurrent.Count > 0)
            {
                strDiagReportFileReadBtnName = TEXT_ADD_FILE;
                btnFileRead.Text = strDiagReportFileReadBtnName;
                imgDiagReportFileReadBtnImage = Resources.file_add;
                btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgDiagReportFileReadBtnImage;
            }
            //レポートに診断結果ファイルがない場合
            else
            {
                ///////　新規作成の場合　////////
                //新規作成の場合＝　初期化する
                strDiagReportFileReadBtnName = TEXT_FILE_READ;
                btnFileRead.Text = strDiagReportFileReadBtnName;
                imgDiagReportFileReadBtnImage = Resources.file_read;
                btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgDiagReportFileReadBtnImage;
            }

            string[] result;

            // Comma-separated row numbers of the checked engine rows, e.g. "0,3,7" checks rows 0,
            // 3 and 7; an empty piece such as from a trailing comma makes int.Parse throw.
            string list_index = report2.list_index;

            if (!list_index.Equals(""))
            {
                result = list_index.Split(',');
                foreach (string s in result)
                {
                    int index = int.Parse(s);
                    this.listEngine.SetCheck(index);
                }
            }

            //■ レポートに　・推奨ファイルがある場合
            if (report2.file1_name.Equals("0") == false &&
                report2.file1_name.Length > 10)
            {
                // g2r[0] stays null when the file could not be loaded, so the slider is only set
                // up for a loaded recording with at least one frame.
                if (this.g2r[0] != null && this.g2r[0].countFrame > 0)
                {                    
                    this.slider.Enabled = true;
                    this.slider.Minimum = 0;
                    // Slider positions are 0-based while the combo items are numbered from 1: with
                    // 5 frames the slider runs 0 to 4 and the items read サンプル 1 to サンプル 5, so item
                    // k sits at index k-1.
                    this.slider.Maximum = this.g2r[0].countFrame - 1;
                    this.slider.MoveSlider(currentIdx[0]);

                    cbBoxSampleIndex.comboBox.Items.Clear();
                    for (int j = 1; j <= this.g2r[0].countFrame; j++)
                    {
                        cbBoxSampleIndex.comboBox.Items.Add(new ComboBoxItem("サンプル " + j.ToString()));
                    }
                    cbBoxSampleIndex.comboBox.SelectedIndex = currentIdx[0];
                }
                else
                {
                    this.cbBoxSampleIndex.comboBox.Items.Clear();
                }
            }

            // フラグ、仮作成のまま保存する　・仮作成保存　・作成完了　 
            if (report.flag_delete == null ||
                report.flag_delete.Equals("") ||
                report.flag_delete.Equals("0"))
            {
                bFinished = false;
            }
            else
            {
                bFinished = true;
                FinishedReport();
            }
        }

        /// <summary>
        /// Makes a finished report read-only by hiding the save, finish and change buttons and
        /// disabling the slider, lists, text boxes, OK/fail radio buttons and add buttons.
        /// </summary>
        private void FinishedReport()
        {
            btnSave.Hide();
            btnFinish.Hide();
            btnChange.Hide();

            btnChange.Enabled = false;
            slider.Enabled = false;

            listSelected.Enabled = false;
            listEngine.Enabled = false;
            listSindan.Enabled = false;
            boxComment.Enabled = false;
            boxYome.Enabled = false;
            boxText.Enabled = false;
            boxKM.Enabled = false;
            boxWho.Enabled = false;
            rbOk1.Enabled = false;
            rbOk2.Enabled = false;
            rbOk3.Enabled = false;
            rbOk4.Enabled = false;
            rbFail1.Enabled = false;
            rbFail2.Enabled = false;
            rbFail3.Enabled = false;
            rbFail4.Enabled = false;
            btnAdd1.Enabled = false;
            btnAdd2.Enabled = false;
            btnAdd3.Enabled = false;
            btnAdd4.Enabled = false;
            btnAdd.Enabled = false;
            btnLaunchGscanTab.Enabled = false;
            btnViewPlayCap.Enabled = false;
            btnEditSys.Enabled = false;
        }

        #region g2r

        /// <summary>
        /// G2Rのデータを読み込みます。
        /// </summary>
        /// <param name="path">読み込むG2Rファイル名</param>
        /// <param name="frame">トリガフレームのインデックス</param>
        /// <returns>読み込みの成否</returns>
        private bool list_RequireList_FromReal(string path, int frame)
        {
            // Returns false and changes nothing when the file does not exist. Unlike SetG2R, it
            // does not check the item count and leaves currentIdx as the caller set it, so the
            // stored sample index survives.
            bool bRet = false;
            if (File.Exists(path))
            {
                // Both load flags are set before initList, since initList clears the list and
                // returns early unless both are true.
                this.g2r[0] = new GFile(path);
                pathG2R[0] = path;
                isG2RTemp[0] = false;
                isG2RLoaded[0] = true;
                bG2RListSet = true;

                initList();

                // Shown but left disabled; PrepareShowReport enables it only once it knows the
                // frame count is above zero.
                this.slider.Enabled = false;
                this.slider.Show();
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Marks slot 0 as a temporary copy before loading; SetG2R clears the mark again if the
        /// file has no items.
        /// </summary>
        private void SetG2RTempToList(string pathTemp)
        {
            isG2RTemp[0] = true;
            SetG2R(pathTemp);
        }

        /// <summary>
        /// Loads a non-temporary file and leaves the slider visible but disabled until enableSlider
        /// is called.
        /// </summary>
        private void SetG2RToList(string path)
        {
            isG2RTemp[0] = false;
            SetG2R(path);
            this.slider.Enabled = false;
            this.slider.Show();
        }

        /// <summary>
        /// Loads the file into slot 0. If it has no items, it clears the loaded flags, shows an
        /// error and returns with g2r[0] and pathG2R still pointing at that file. Otherwise it
        /// moves currentIdx to the file's trigger frame and fills listEngine.
        /// </summary>
        private void SetG2R(string path)
        {
            pathG2R[0] = path;
            g2r[0] = new GFile(path);
            if (g2r[0].countItem <= 0)
            {
                isG2RTemp[0] = false;
                isG2RLoaded[0] = false;
                bG2RListSet = false;
                MessageBox.Show(TXT_ERROR_G2R_DESC, TXT_ERROR_G2R_TITLE);
                return;
            }
            isG2RLoaded[0] = true;
            bG2RListSet = true;
            currentIdx[0] = g2r[0].indexTrigger;
            int _g = g2r[0].countFrame;

            initList();
            // Writes every row again with its trigger-frame value after initList has built the
            // rows.
            DrawColumn();
        }

        /// <summary>
        /// スライダーを有効にします。
        /// </summary>
        private void enableSlider()
        {
            // Needs g2r[0] loaded. The range is set before the value, so the value currentIdx[0]
            // falls between 0 and countFrame-1.
            this.slider.Show();
            this.slider.Enabled = true;
            this.slider.Minimum = 0;
            this.slider.Maximum = this.g2r[0].countFrame - 1;
            this.slider.Value = currentIdx[0];

            // サンプルインデックスコンボボックスを有効にする
            this.cbBoxSampleIndex.comboBox.Items.Clear();
            for (int i = 1; i <= this.g2r[0].countFrame; i++)
            {
                this.cbBoxSampleIndex.comboBox.Items.Add(new ComboBoxItem("サンプル " + i.ToString()));
            }
            this.cbBoxSampleIndex.comboBox.SelectedIndex = currentIdx[0];
        }

        /// <summary>
        /// スライダーを無効にします。
        /// </summary>
        private void disableSlider()
        {
            // Hides and disables the slider but still reads g2r[0].countFrame, so it also needs a
            // loaded file.
            this.slider.Hide();
            this.slider.Enabled = false;
            this.slider.Minimum = 0;
            this.slider.Maximum = this.g2r[0].countFrame - 1;
            this.slider.Value = currentIdx[0];
        }

        #endregion

        #region list

        private void initCheckedList(int count)
        {
            // Cleared first, so the list is empty whenever no file is loaded.
            this.listSelected.Clear();

            if (!bG2RListSet)
            {
                return;
            }

            if (!this.isG2RLoaded[0])
            {
                return;
            }

            int _countItem = g2r[0].listItem.Count;
            int indexTrigger = g2r[0].indexTrigger;
            int _countFrame = g2r[0].countFrame;

            // Adds count blank rows given by the caller, not by the file's item count, then checks
            // every row.
            for (int i = 0; i < count; i++)
            {
                this.listSelected.Add_Engine(false, "", "", "");
            }
            this.listSelected.SetCheckAllStatus(true);
        }

        /// <summary>
        /// Copies item index of the loaded file into row index_draw of listSelected, showing its
        /// value at the trigger frame and marking the row checked.
        /// </summary>
        private void DrawSelectedListItem(int index, int index_draw)
        {
            if (!this.isG2RLoaded[0])
            {
                return;
            }
            G2RItem g2rItem = g2r[0].listItem[index];
            int indexTrigger = g2r[0].indexTrigger;
            string valueTrigger = g2rItem.gstrData[indexTrigger];
            string name = g2rItem.strDesc.Trim(new char[] { ' ', '\0' });
            string unit = g2rItem.strUnit.Trim(new char[] { ' ', '\0' });
            this.listSelected.SetEngine(index_draw, true, name, valueTrigger, unit);
        }

        /// <summary>
        /// Same as the trigger-frame overload but shows the value at frame, which must be below
        /// countFrame, and uses the SetEngine overload with a leading 0 and two empty fields.
        /// </summary>
        private void DrawSelectedListItem(int index, int index_draw, int frame)
        {
            if (!this.isG2RLoaded[0])
            {
                return;
            }
            G2RItem g2rItem = g2r[0].listItem[index];
            string value = g2rItem.gstrData[frame];
            string name = g2rItem.strDesc.Trim(new char[] { ' ', '\0' });
            string unit = g2rItem.strUnit.Trim(new char[] { ' ', '\0' });
            this.listSelected.SetEngine(0, index_draw, true, name, "", "", value, unit);
        }

        private void initList()
        {
            // Always cleared first; rows are only rebuilt when both load flags are set.
            this.listEngine.Clear();

            if (!bG2RListSet)
            {
                return;
            }

            if (!this.isG2RLoaded[0])
            {
                return;
            }

            int _countItem = g2r[0].listItem.Count;
            int _indexTrigger = g2r[0].indexTrigger;
            int _countFrame = g2r[0].countFrame;
            // One row per item in the file, added blank and then filled by DrawItem with the
            // trigger-frame value, unchecked.
            for (int i = 0; i < _countItem; i++)
            {
                this.listEngine.Add_Engine(false, "", "", "");
                DrawItem(i);
            }
        }

        private void DrawColumn()
        {
            if (!this.isG2RLoaded[0])
            {
                return;
            }

            int _countItem = g2r[0].listItem.Count;
            int _countFrame = g2r[0].countFrame;
            for (int i = 0; i < _countItem; i++)
            {
                DrawItem(i);
            }
        }

        /// <summary>
        /// Overwrites row index with the item's name, trigger-frame value and unit and clears its
        /// check.
        /// </summary>
        private void DrawItem(int index)
        {
            if (!this.isG2RLoaded[0])
            {
                return;
            }
            G2RItem g2rItem = g2r[0].listItem[index];
            int indexTrigger = g2r[0].indexTrigger;
            string valueTrigger = g2rItem.gstrData[indexTrigger];
            string name = g2rItem.strDesc.Trim(new char[] { ' ', '\0' });
            string unit = g2rItem.strUnit.Trim(new char[] { ' ', '\0' });
            // The item records its own row number in listEngine.
            g2rItem.index = index;
            this.listEngine.SetEngine(index, false, name, valueTrigger, unit);
        }
        
        /// <summary>
        /// Shows the value at frame instead of the trigger frame and keeps the row's current check
        /// state, so moving through frames does not lose the user's selections.
        /// </summary>
        private void DrawItem(int index, int frame)
        {
            if (!this.isG2RLoaded[0])
            {
                return;
            }
            int _countItem = g2r[0].listItem.Count;
            G2RItem g2rItem = g2r[0].listItem[index];
            string value = g2rItem.gstrData[frame];
            string name = g2rItem.strDesc.Trim(new char[] { ' ', '\0' });
            string unit = g2rItem.strUnit.Trim(new char[] { ' ', '\0' });
            bool check = this.listEngine.GetCheck(index);
            g2rItem.index = index;
            this.listEngine.SetEngine(index, check, name, value, unit);
        }

        #endregion


        /// <summary>
        /// 変更ボタンを押したときのイベントハンドラ。
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントの引数</param>
        private void btnChange_Click(object sender, EventArgs e)
        {
            // Stops with a message when CheckGTRPath reports no saved recording folder, before any
            // dialog is shown.
            if (!CheckGTRPath())
            {
                imessage message = new imessage("", "保存した記録ファイルが存在しません。", imessage.iIMessageButtons.OK);
                message.ShowDialog();
                return;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = Data.PathG2RFolder();
            dlg.Title = this.TXT_DLG_TITLE_LOAD_RECORD;
            dlg.Filter = Resources.FILTER_LOAD_G2R;
            dlg.FilterIndex = 1;
            dlg.Multiselect = false;
            dlg.ShowHelp = false;
            dlg.ShowReadOnly = true;
            dlg.ReadOnlyChecked = true;
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    // The old rows are cleared before the new file is read, so they are gone even
                    // if loading then fails.
                    this.listEngine.Clear();
                    this.listSelected.Clear();
                    this.listSelectedIndex.Clear();
                    //読み専読み書きファイル判定作成削除
                    string pathT = kksdb.make_temp_list_item(0, dlg.FileName);
                    // A null path from make_temp_list_item means the temporary copy could not be
                    // made; the lists stay cleared.
                    if (pathT == null)
                    {
                        imessage message = new imessage("", TXT_DLG_ERROR_TEMP, imessage.iIMessageButtons.OK);
                        message.ShowDialog();
                        return;
                    }
                    initList();
                    // Loading the temporary copy runs initList again once the flags describe the
                    // new file.
                    SetG2RTempToList(pathT);
                    enableSlider();
                    // After a file is loaded, the add button gives way to the change button.
                    this.btnAdd.Hide();
                    this.btnChange.Show();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 指定したファイルを読み込み、リストに追加します。
        /// </summary>
        /// <param name="number">インデックス</param>
        private void list_RequireList(int number)
        {
            // The requested slot falls back to one that is loaded. For example, 2 becomes 0 when
            // slot 0 is not loaded, and 2 becomes 1 when slot 0 is loaded but slot 1 is not. Only
            // make_temp_list_item gets this number; the file is always loaded into slot 0.
            if (number > 0)
            {
                if (!isG2RLoaded[0])
                {
                    number = 0;
                }
                if (number == 2 && !isG2RLoaded[1])
                {
                    number = 1;
                }
            }
            
            if (!CheckGTRPath())
            {
                imessage msg = new imessage("", "保存した記録ファイルが存在しません。", imessage.iIMessageButtons.OK);
                msg.ShowDialog();
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = Data.PathG2RFolder();
            dlg.Title = this.TXT_DLG_TITLE_LOAD_RECORD;
            dlg.Filter = Resources.FILTER_LOAD_G2R;
            dlg.FilterIndex = 1;
            dlg.Multiselect = false;
            dlg.ShowHelp = false;
            dlg.ShowReadOnly = true;
            dlg.ReadOnlyChecked = true;
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                try
                {
                    // Unlike btnChange_Click, the existing rows are not cleared before the new
                    // file is loaded.
                    string pathT = kksdb.make_temp_list_item(number, dlg.FileName);
                    if (pathT == null)
                    {
                        imessage message = new imessage("", TXT_DLG_ERROR_TEMP, imessage.iIMessageButtons.OK);
                        message.ShowDialog();
                        return;
                    }
                    SetG2RTempToList(pathT);
                    // Once the file has rows the button changes to "change file", matching what
                    // PrepareShowReport does for a stored file.
                    if (this.listEngine.RowCount > 0)
                    {
                        strEngineReportFileReadBtnName = TEXT_FILE_CHANGE;
                        btnFileRead.Text = strEngineReportFileReadBtnName;
                        imgEngineReportFileReadBtnImage = Resources.file_change;
                        btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgEngineReportFileReadBtnImage;
                    }
                    enableSlider();
                    this.btnAdd.Hide();
                    this.btnChange.Show();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Rows with a nonzero seq already exist in the database and are saved as updates. For
        /// example, with backup seqs 4, 5, 6 and current rows 4, 6 and one new row with seq 0, this
        /// returns 4 and 6.
        /// </summary>
        private List<fenmevik_report1_list> getTempSaveList()
        {
            List<fenmevik_report1_list> list = null;

            list = new List<fenmevik_report1_list>();

            list = this.listCurrent.FindAll(delegate (fenmevik_report1_list t)
            {
                return t.seq != 0;
            });
            return list;
        }

        /// <summary>
        /// Rows in listBackup whose seq no longer appears in listCurrent were removed on screen; in
        /// the 4, 5, 6 example this returns the row with seq 5. Each backup row scans the whole
        /// current list.
        /// </summary>
        private List<fenmevik_report1_list> getTempDeleteList()
        {
            List<fenmevik_report1_list> list = null;

            list = new List<fenmevik_report1_list>();

            foreach (fenmevik_report1_list org in this.listBackup)
            {
                int idx = this.listCurrent.FindIndex(delegate (fenmevik_report1_list t)
                {
                    return t.seq == org.seq;
                });
                if (idx == -1)
                {
                    list.Add(org);
                }
            }

            return list;
        }

        /// <summary>
        /// Rows with seq 0 were added in this window and have no database row yet; in the same
        /// example this returns the one new row.
        /// </summary>
        private List<fenmevik_report1_list> getTempInsertList()
        {
            List<fenmevik_report1_list> list = null;

            list = new List<fenmevik_report1_list>();

            list = this.listCurrent.FindAll(delegate (fenmevik_report1_list t)
            {
                return t.seq == 0;
            });
            return list;
        }

        /// <summary>
        /// Rebuilds the diagnosis list from the rows read from the database, so edits made to
        /// listCurrent since are dropped.
        /// </summary>
        private void reload_list()
        {
            listSindan.Clear();
            SetDataList(this.listReport1List);
        }

        /// <summary>
        /// Replaces listCurrent with a fresh list before adding, so no old rows remain.
        /// </summary>
        private void SetDataList(List<fenmevik_report1_list> datas)
        {
            listCurrent = new List<fenmevik_report1_list>();
            AddDataLists(datas);
        }

        private void AddDataLists(List<fenmevik_report1_list> list)
        {
            foreach (fenmevik_report1_list data in list)
            {
                AddDataList(data);
            }

            // The list's summary is refreshed once after all rows are added, not per row.
            listSindan.UpdateListSindanInfo();
        }

        private void AddDataList(fenmevik_report1_list data)
        {
            // listCurrent gets a copy made with the copy constructor, so editing it leaves the
            // source row unchanged.
            listCurrent.Add(new fenmevik_report1_list(data));
            // The status text is parsed here, so a non-numeric status throws partway through the
            // add.
            listSindan.Add_Sindan(data.name, int.Parse(data.ok), data.error, data.comment);
        }

        // Initialization

        void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // this
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.Name = "window_report_0_1_02";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Copies what is on screen into info_print for printing; UpdateCarInfoToScreen does the
        /// reverse.
        /// </summary>
        public void UpdateCarInfoFromScreen()
        {
            info_print.Customer_Name = labelCustomerName.Text;
            // Written after the label's value, so the text box is what ends up in Customer_Name.
            info_print.Customer_Name = textBoxCustomerName.itextbox.Text;
            info_print.Car_Number = carInfoTable.infoTableCellCarPlateNumber.InfoText; //車両番号;
            info_print.Car_Maker = carMaker.Text;
            info_print.Car_Name = carInfoTable.infoTableCellCarName.InfoText; //車両名
            info_print.Car_BodyNumber = carInfoTable.infoTableCellChassisNumber.InfoText; //車体番号
            info_print.Car_Type = carInfoTable.infoTableCellCarType.InfoText; //車両型式
            info_print.Car_EngineType = carInfoTable.infoTableCellEngineType.InfoText; //原動機型式
            // The distance is stored with the km suffix appended.
            info_print.Car_Distance = carInfoTable.infoTableCellRunningDistance.InfoText + fenmevik_print_default.TEXT_KM;
            // Dates are taken as the pickers' label text, not as DateTime values.
            info_print.First_Registration_Date = this.firstRegDatePicker.labelText.Text;
            info_print.Date_Expiration = this.expirationDatePicker.labelText.Text;
        }

        /// <summary>
        /// Each group of fields is filled in its own try block, so a failure in one group still
        /// lets the later groups be filled.
        /// </summary>
        public void UpdateCarInfoToScreen()
        {
            try
            {
                this.labelCustomerName.Text = info_print.Customer_Name;
                this.textBoxCustomerName.itextbox.Text = info_print.Customer_Name;
            }
            catch (Exception) { }

            try
            {
                this.carInfoTable.infoTableCellCarPlateNumber.InfoText = info_print.Car_Number;
                this.carMaker.Text = info_print.Car_Maker;
                this.carInfoTable.infoTableCellCarName.InfoText = info_print.Car_Name;
                this.carInfoTable.infoTableCellChassisNumber.InfoText = info_print.Car_BodyNumber;
                this.carInfoTable.infoTableCellCarType.InfoText = info_print.Car_Type;
                this.carInfoTable.infoTableCellEngineType.InfoText = info_print.Car_EngineType;
            }
            catch (Exception)
            {

            }

            try
            {
                // Empty, null or "未設定" (not set) leaves the picker as it is; text that does not
                // parse sets the fixed fallback date in the catch.
                if (info_print.First_Registration_Date != null &&
                    info_print.First_Registration_Date != "" &&
                    info_print.First_Registration_Date != "未設定")
                {
                    try
                    {
                        this.firstRegDatePicker.Value = DateTime.Parse(info_print.First_Registration_Date);
                    }
                    catch (Exception)
                    {
                        this.firstRegDatePicker.Value = new DateTime(1900, 1, 1);
                    }
                }
                if (info_print.Date_Expiration != null &&
                    info_print.Date_Expiration != "" &&
                    info_print.Date_Expiration != "未設定")
                {
                    try
                    {
                        this.expirationDatePicker.Value = DateTime.Parse(info_print.Date_Expiration);
                    }
                    catch (Exception)
                    {
                        this.expirationDatePicker.Value = new DateTime(1900, 1, 1);
                    }
                }
            }
            catch (Exception)
            {
            }
            try
            {
                // The same car fields also go to the plain labels.
                this.labelCarNumber.Text = info_print.Car_Number;
                this.labelCarName.Text = info_print.Car_Name;
                this.labelCarType.Text = info_print.Car_Type;
                this.labelEngineType.Text = info_print.Car_EngineType;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The user image folder sits under PathApplication.
        /// </summary>
        public static string PathIMGFolder()
        {
            return PathApplication() + (@"\UserImages");
        }

        public static string PathApplication()
        {
            // A fixed absolute folder on drive C, not taken from where the program runs.
            string pathString = @"c:" + @"\INS" + @"\fenmevik";
            return pathString;
        }

        /// <summary>
        /// Advances PAGE and TOPBOTTOM for image slot i using the static image and commentbox
        /// arrays. A slot with neither an image location nor comment text only sets NODATA and
        /// leaves the cursor alone; a slot with either one counts. For example, six filled slots
        /// land at page 1 positions 1, 2, 3 and then page 2 positions 1, 2, 3.
        /// </summary>
        public static void GetPageAndTopBottom(int i)
        {
            if (image[i].ImageLocation == "" || image[i].ImageLocation == null)
            {
                if (commentbox[i].Text == "" || commentbox[i].Text == null)
                {
                    NODATA = true;
                    return;
                }
            }
            NODATA = false;
            // Both at 0 means a fresh layout, so the first filled slot becomes page 1, position 1.
            if (PAGE == 0 && TOPBOTTOM == 0)
            {
                PAGE = 1;
                TOPBOTTOM = 1;
                return;
            }
            if (TOPBOTTOM == 1)
            {
                TOPBOTTOM = 2;
            }
            else if (TOPBOTTOM == 2)
            {
                TOPBOTTOM = 3;
            }
            else
            {
                // After position 3 the next filled slot starts a new page at position 1.
                PAGE += 1;
                TOPBOTTOM = 1;
            }
        }

        /// <summary>
        /// Closes the overlay by hiding the current context's translucent background.
        /// </summary>
        void panel_ClickClose(object sender, EventArgs e)
        {
            SindanContext.GetCurrentContext().hideTransBackground();
        }
    }
}
