/*
 * Handles one part of the report window: DTC import, photo pages with comments, editing of the
 * system list, tab-dependent buttons, launching external tools, status summaries and reading the
 * last vehicle's details. A DTC file is parsed by GText_DTC, and each row goes through
 * panelSystem_AddSystem into both listCurrent and the listSindan control, which are kept at the
 * same positions. The per-system item totals feed UpdateSystemStatus and isSystemOK. Photo pages
 * share the 1-based nowimg with parallel per-page arrays of picture boxes, comment boxes and
 * buttons. Editing depends on current_edit_index being set before the panel is shown, because the
 * save and delete handlers read it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using System.Diagnostics;
using fenmevik.Common;
using fenmevik.Properties;

namespace fenmevik {
    partial class window_report_0_1_02 : iwindow {

        #region Functions
        /// <summary>
        /// DTCファイルリード処理。
        /// </summary>
        /// <param name="name">該当システム名称</param>
        private void OpenDTC (string name) {
            // When CheckDTCPath fails, only a message is shown and nothing is read. The PC build's
            // message also tells the user to check which SD card is chosen in the diagnosis report
            // settings.
            if (!CheckDTCPath ()) {
                imessage msg = new imessage ("", "", imessage.iIMessageButtons.OK);
                if (!Program.forpc) {
                    msg = new imessage ("", "DTCファイルが存在しません。", imessage.iIMessageButtons.OK);
                } else {
                    msg = new imessage ("", "DTCファイルが存在しません。「環境設定」の「診断レポート設定」で\n正しいSDカードが選択されているか確認して下さい。", imessage.iIMessageButtons.OK);
                }
                msg.ShowDialog ();
                return;
            }

            List<String> errorCodes = new List<string> ();
            List<String> errorTexts = new List<string> ();
            String systemName = null;

            // The dialog opens in the DTC folder and uses a different filter resource on PC and
            // non-PC builds. Only one file can be picked.
            OpenFileDialog openFileDialog = new OpenFileDialog ();

            openFileDialog.InitialDirectory = Data.PathDTCFolder ();
            openFileDialog.Title = "DTCファイル読込み";
            if (!Program.forpc) {
                openFileDialog.Filter = Resources.FILTER_LOAD_DTC;
            } else {
                openFileDialog.Filter = Resources.FILTER_LOAD_DTC2;
            }
            openFileDialog.FilterIndex = 1;
            openFileDialog.Multiselect = false;
            openFileDialog.ShowHelp = false;
            openFileDialog.ShowReadOnly = true;
            openFileDialog.ReadOnlyChecked = true;
            DialogResult result = openFileDialog.ShowDialog ();

            if (result == DialogResult.OK) {
                try {
                    if (errorCodes == null) {
                        errorCodes = new List<string> ();
                    }
                    if (errorTexts == null) {
                        errorTexts = new List<string> ();
                    }

                    // GText_DTC parses the chosen file. count_error bounds the loop, and listCode
                    // and listText are read at the same index, so errorCodes and errorTexts stay
                    // parallel.
                    GText_DTC infoDTC = new GText_DTC (openFileDialog.FileName);
                    for (int i = 0; i < infoDTC.count_error; i++) {
                        string code = infoDTC.listCode [i];
                        string text = infoDTC.listText [i];
                        // systemName is fixed by the first row with a non-empty code, and later
                        // rows keep it even if their codes start with another letter. On non-PC
                        // builds, a non-empty code in row 0 hits continue, so that row is neither
                        // used to pick the system nor added to the lists, and row 1 decides
                        // instead.
                        if (systemName == null && code != "" && i >= 0) {
                            if (i == 0 && !Program.forpc) {
                                continue;
                            }
                            // The first letter of the code selects the system: 'P', 'C' and 'B'
                            // have their own systems, and every other letter falls to system 4.
                            switch (code[0]) {
                                case 'C':
                                    systemName = TXT_SYS2;
                                    break;
                                case 'B':
                                    systemName = TXT_SYS3;
                                    break;
                                case 'P':
                                    systemName = TXT_SYS1;
                                    break;
                                default:
                                    systemName = TXT_SYS4;
                                    break;
                            }
                        }
                        errorCodes.Add (code);
                        errorTexts.Add (text);
                    }
                    // The radio button chosen follows the name passed in by the clicked add
                    // button, not the system picked from the codes. When no rows were read, no
                    // button is selected.
                    if (errorCodes.Count > 0) {
                        if (name.Equals (TXT_SYS1)) {
                            rbFail1.Select ();
                        } else if (name.Equals (TXT_SYS2)) {
                            rbFail2.Select ();
                        } else if (name.Equals (TXT_SYS3)) {
                            rbFail3.Select ();
                        } else if (name.Equals (TXT_SYS4)) {
                            rbFail4.Select ();
                        }
                    }
                } catch (Exception ex) {
                    MessageBox.Show (ex.ToString ());
                }

                int defaultOkValue = 1;// 1 -> it means normal
                if (errorCodes != null && errorTexts != null) {

                    // A single row whose text is "故障ｺｰﾄﾞ なし" (no fault code) is a clean result. It
                    // is listed under system 4 with ok value 0 and counts as a pass item, not a
                    // check item. Because of the &&, errorTexts[0] is read only when exactly one
                    // row exists.
                    if (errorCodes.Count == 1 && errorTexts [0] == "故障ｺｰﾄﾞ なし") {
                        panelSystem_AddSystem (this, TXT_SYS4, 0, errorCodes [0], errorTexts [0], "file");
                        Other_PassItemTotal++;
                        UpdateSystemStatus ();
                    } else {
                        // Otherwise every row is added under systemName with ok value 1. An empty
                        // file reaches here with iSize 0, so nothing is added and the totals grow
                        // by zero. Example: three rows starting with 'C' add three entries under
                        // system 2 and raise C_CheckItemTotal by 3.
                        int iSize = errorCodes.Count;
                        for (int i = 0; i < iSize; i++) {
                            panelSystem_AddSystem (this, systemName, defaultOkValue, errorCodes [i], errorTexts [i], "file");
                        }
                        // The file's rows are added to the check-item total, so a second file for
                        // the same system counts the rows of both. A null systemName matches no
                        // case.
                        switch (systemName) {
                            case TXT_SYS1:
                                P_CheckItemTotal += iSize;
                                break;
                            case TXT_SYS2:
                                C_CheckItemTotal += iSize;
                                break;
                            case TXT_SYS3:
                                B_CheckItemTotal += iSize;
                                break;
                            case TXT_SYS4:
                                Other_CheckItemTotal += iSize;
                                break;
                        }
                        UpdateSystemStatus ();
                    }
                    // After a read, the list summary is refreshed and the read button switches to
                    // its add-file label and image. Both are stored in fields so that
                    // checkTabState can restore them whenever tab 0 is shown again.
                    listSindan.UpdateListSindanInfo ();
                    strDiagReportFileReadBtnName = TEXT_ADD_FILE;
                    imgDiagReportFileReadBtnImage = Resources.file_add;

                    this.btnFileRead.BackgroundImage = this.btnFileRead.RollOverImage = this.btnFileRead.PressedImage = Resources.file_add;

                }
            }

            // The dialog is disposed on every path past the DTC check, including when the user
            // cancels.
            openFileDialog.Dispose ();
            errorCodes = null;
            errorTexts = null;
        }

        #region image open
        private void Image_Click (object sender, EventArgs e) {
            OpenIMG ("");
        }

        /// <summary>
        /// The chosen picture is copied into the temp folder given by kksdb.read_temp_path,
        /// overwriting any file with the same name, and the path of that copy is kept in
        /// strLoadedImageReport. The current page's picture box shows the original file through
        /// ImageLocation, not the copy. Any exception is swallowed, so the page stays as it was.
        /// </summary>
        private void OpenIMG (String name) {
            CheckIMGPath ();
            OpenFileDialog openimageFileDialog = new OpenFileDialog ();

            openimageFileDialog.InitialDirectory = Data.PathPictureFolder ();
            openimageFileDialog.Title = "画像ファイル読込み";
            openimageFileDialog.Filter = Resources.FILTER_LOAD_IMG;
            openimageFileDialog.FilterIndex = 1;
            openimageFileDialog.Multiselect = false;
            openimageFileDialog.ShowHelp = false;
            openimageFileDialog.ShowReadOnly = true;
            openimageFileDialog.ReadOnlyChecked = true;
            DialogResult result = openimageFileDialog.ShowDialog ();
            if (result == DialogResult.OK) {
                try {
                    String tempLocation = kksdb.read_temp_path ();

                    System.IO.FileInfo fi = new System.IO.FileInfo (openimageFileDialog.FileName);
                    string sImageSourcePath = tempLocation + fi.Name;
                    System.IO.File.Copy (openimageFileDialog.FileName, sImageSourcePath, true);

                    // The copy is decoded through a read-shared stream that is closed right after
                    // decoding.
                    System.IO.FileStream fs = new System.IO.FileStream (sImageSourcePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                    Bitmap bitmap = (Bitmap) Bitmap.FromStream (fs);
                    fs.Close ();

                    // nowimg is a 1-based page number, so page 1 uses element 0 of each per-page
                    // array.
                    image[nowimg - 1].ImageLocation = openimageFileDialog.FileName;
                    image[nowimg - 1].BackgroundImageLayout = ImageLayout.Stretch;

                    strLoadedImageReport = sImageSourcePath;
                    openimageFileDialog.Dispose ();
                } catch (Exception) {
                }
            }
        }
        /// <summary>
        /// The current page's image path is saved in tempimgpass so REVIMG can restore it. Each
        /// page has one saved slot, and the click handlers disable delete once it is used, so a
        /// second delete cannot overwrite the slot before a revert.
        /// </summary>
        private void DELIMG () {
            tempimgpass[nowimg - 1] = image[nowimg - 1].ImageLocation;
            image[nowimg - 1].ImageLocation = "";
            image[nowimg - 1].Image = null;  // Mono keeps showing the picture when ImageLocation is cleared
        }
        /// <summary>
        /// Works like DELIMG but for the comment text, saved in tempcomment and restored by REVCOM.
        /// </summary>
        private void DELCOM () {
            tempcomment[nowimg - 1] = commentbox[nowimg - 1].Text;
            commentbox[nowimg - 1].Text = "";
        }
        private void REVIMG () {
            image[nowimg - 1].ImageLocation = tempimgpass[nowimg - 1];
        }
        private void REVCOM () {
            commentbox[nowimg - 1].Text = tempcomment[nowimg - 1];
        }
        #endregion 
        #endregion


        /// <summary>
        /// Each add button opens the same DTC dialog. The system name it passes only decides which
        /// radio button OpenDTC selects.
        /// </summary>
        private void btnAdd4_Click (object sender, EventArgs e) {
            OpenDTC (TXT_SYS4);
        }
        private void btnAdd3_Click (object sender, EventArgs e) {
            OpenDTC (TXT_SYS3);
        }
        private void btnAdd2_Click (object sender, EventArgs e) {
            OpenDTC (TXT_SYS2);
        }
        private void btnAdd1_Click (object sender, EventArgs e) {
            OpenDTC (TXT_SYS1);
        }

        /// <summary>
        /// After a delete only revert is enabled, and after a revert only delete is enabled, so on
        /// each page the two buttons alternate.
        /// </summary>
        private void btndelimg_Click (object sender, EventArgs e) {
            DELIMG ();
            btnDelimg[nowimg - 1].Enabled = false;
            btnRevimg[nowimg - 1].Enabled = true;

        }

        private void btndelcom_Click (object sender, EventArgs e) {
            DELCOM ();
            btnDelcom[nowimg - 1].Enabled = false;
            btnRevcom[nowimg - 1].Enabled = true;
        }

        private void btnrevimg_Click (object sender, EventArgs e) {
            REVIMG ();
            btnRevimg[nowimg - 1].Enabled = false;
            btnDelimg[nowimg - 1].Enabled = true;
        }
        private void btnrevcom_Click (object sender, EventArgs e) {
            REVCOM ();
            btnRevcom[nowimg - 1].Enabled = false;
            btnDelcom[nowimg - 1].Enabled = true;
        }

        /// <summary>
        /// After the decrement, the page being left sits at index nowimg and is hidden. Example:
        /// from page 3, nowimg becomes 2, element 1 is shown and element 2 is hidden. The button is
        /// disabled on page 1, so nowimg never drops below 1.
        /// </summary>
        private void btnLeft_Click (object sender, EventArgs e) {
            btnRight.Enabled = true;
            --nowimg;
            if (nowimg == 1) {
                btnLeft.Enabled = false;
            }

            countimg.Text = "ページ " + nowimg + " / " + MAXIMG;
            image[nowimg - 1].Show ();
            image[nowimg].Hide ();
            commentbox[nowimg - 1].Show ();
            commentbox[nowimg].Hide ();
            btnDelimg[nowimg - 1].Show ();
            btnDelimg[nowimg].Hide ();
            btnDelcom[nowimg - 1].Show ();
            btnDelcom[nowimg].Hide ();
            btnRevimg[nowimg - 1].Show ();
            btnRevimg[nowimg].Hide ();
            btnRevcom[nowimg - 1].Show ();
            btnRevcom[nowimg].Hide ();
        }


        /// <summary>
        /// After the increment, the page being left sits at index nowimg - 2. Example: from page 1,
        /// nowimg becomes 2, element 1 is shown and element 0 is hidden. The button is disabled
        /// once nowimg reaches MAXIMG.
        /// </summary>
        private void btnRight_Click (object sender, EventArgs e) {
            btnLeft.Enabled = true;
            ++nowimg;
            if (nowimg == MAXIMG) {
                btnRight.Enabled = false;
            }

            countimg.Text = "ページ " + nowimg + " / " + MAXIMG;
            image[nowimg - 1].Show ();
            image[nowimg - 2].Hide ();
            commentbox[nowimg - 1].Show ();
            commentbox[nowimg - 2].Hide ();
            btnDelimg[nowimg - 1].Show ();
            btnDelimg[nowimg - 2].Hide ();
            btnDelcom[nowimg - 1].Show ();
            btnDelcom[nowimg - 2].Hide ();
            btnRevimg[nowimg - 1].Show ();
            btnRevimg[nowimg - 2].Hide ();
            btnRevcom[nowimg - 1].Show ();
            btnRevcom[nowimg - 2].Hide ();
        }

        /// <summary>
        /// On non-PC builds the on-screen keyboard is shown on entry and hidden again in
        /// commentbox_Leave. The text of all MAXIMG comment boxes is selected, not only the box
        /// that was entered.
        /// </summary>
        private void commentbox_Enter (object sender, EventArgs e) {

            if (!Program.forpc) {
                ikeyboard.ShowKeyboard ();
            }
            for (int i = 0; i < MAXIMG; i++) {
                commentbox[i].SelectAll ();
            }
        }
        private void commentbox_Leave (object sender, EventArgs e) {
            if (!Program.forpc) {
                ikeyboard.HideKeyboard ();
            }
        }

        #region Panels' events

        /// <summary>
        /// This event is raised when mouse button is double clicked on a list 
        /// item.
        /// </summary>
        /// <param name="sender">Event caller.</param>
        /// <param name="index_clicked">The index of the clicked item on the list.</param>
        private void listSindan_ListDoubleClick (object sender, int index_clicked) {
            // A negative index means no item was hit, so the double click is ignored.
            if (index_clicked < 0) {
                return;
            }

            ShowPanelSystem (false, index_clicked);
        }
        #endregion

        #region Display Panels
        /// <summary>
        /// システム情報入力パネルを表示する。
        /// </summary>
        private void ShowPanelSystem (bool bNewSystem, int index) {
            // For a new entry, both lists are created if missing and the panel is prepared for a
            // file import. For an edit, index is first stored in current_edit_index, even when
            // negative, because panelSystem_SaveSystem and panelSystem_DeleteSystem read it later.
            if (bNewSystem) {
                if (listCurrent == null) {
                    listCurrent = new List<fenmevik_report1_list> ();
                }
                if (listBackup == null) {
                    listBackup = new List<fenmevik_report1_list> ();
                }

                panelSystem.PrepareFileImport ();
            } else {
                current_edit_index = index;
                if (index < 0) {
                    return;
                }

                // The list row index is used directly on listCurrent, which relies on the add and
                // delete methods keeping the two lists aligned.
                fenmevik_report1_list curSystem = listCurrent [index];
                panelSystem.PrepareEditSystem (curSystem);
            }

            panelSystem.bNew = bNewSystem;
            panelSystem.BringToFront ();
            panelSystem.Show ();
        }
        /// <summary>
        /// This overload takes the index from the list's current selection and does not set
        /// current_edit_index. btnEditSys_Click sets that field before calling it.
        /// </summary>
        private void ShowPanelSystem (bool bNewSystem) {
            int index = listSindan.index_selected;

            if (bNewSystem) {
                if (listCurrent == null) {
                    listCurrent = new List<fenmevik_report1_list> ();
                }
                if (listBackup == null) {
                    listBackup = new List<fenmevik_report1_list> ();
                }

                panelSystem.PrepareFileImport ();
            } else {
                if (index < 0) {
                    return; // Normally, it's impossible to enter here
                }

                fenmevik_report1_list curSystem = listCurrent [index];
                panelSystem.PrepareEditSystem (curSystem);
            }

            panelSystem.bNew = bNewSystem;
            panelSystem.BringToFront ();
            panelSystem.Show ();
        }

        #region Panels' events
        /// <summary>
        /// システム情報を一覧に追加する。
        /// </summary>
        private bool panelSystem_AddSystem (object sender, String title, int ok, String error, String comment, String file) {
            // The record takes the car number and report sequence from report and is tagged with
            // TYPE_SYSTEM. ok is stored as text, which panelSystem_DeleteSystem later parses back
            // with int.Parse.
            fenmevik_report1_list sys = new fenmevik_report1_list ();
            sys.name = title;
            sys.number_car = report.number_car;
            sys.number_report = report.seq.ToString ();
            sys.type = TYPE_SYSTEM.ToString ();
            sys.ok = ok.ToString ();
            sys.error = error;
            sys.comment = comment;

            // Adding to listCurrent and listSindan in the same call keeps their positions equal.
            // The method always returns true.
            listCurrent.Add (sys);
            listSindan.Add_Sindan (title, ok, error, comment);
            return true;
        }


        /// <summary>
        /// 選択中のシステム情報を更新する。
        /// </summary>
        private bool panelSystem_SaveAddSystem (object sender, String title, int ok, String error, String comment, String file) {

            // List rows 0 to 3 are saved into the fixed report1 fields. Any later row maps to
            // listCurrent at index - 4, so row 5 updates listCurrent[1].
            int index = listSindan.index_selected;

            listSindan.Set_Sindan (index, title, ok, error, comment);
            if (index == 0) {
                report1.name1 = title;
                report1.ok1 = ok.ToString ();
                report1.error1 = error;
                report1.comment1 = comment;
            } else if (index == 1) {
                report1.name2 = title;
                report1.ok2 = ok.ToString ();
                report1.error2 = error;
                report1.comment2 = comment;
            } else if (index == 2) {
                report1.name3 = title;
                report1.ok3 = ok.ToString ();
                report1.error3 = error;
                report1.comment3 = comment;
            } else if (index == 3) {
                report1.name4 = title;
                report1.ok4 = ok.ToString ();
                report1.error4 = error;
                report1.comment4 = comment;
            } else {
                index -= 4;
                listCurrent [index].name = title;
                listCurrent [index].type = TYPE_SYSTEM.ToString ();
                listCurrent [index].ok = ok.ToString ();
                listCurrent [index].error = error;
                listCurrent [index].comment = comment;
            }
            return true;
        }

        /// <summary>
        /// 編集中のシステム情報を保存する。
        /// </summary>
        private bool panelSystem_SaveSystem (object sender, String title, int ok, String error, String comment, String file) {
            // The list row and the listCurrent entry at current_edit_index are both updated. Then
            // a "修正しました" (modified) message is shown and the system status is recomputed.
            int index = current_edit_index;
            /// Update SindanListBox
            listSindan.Set_Sindan (index, title, ok, error, comment);
            /// Update the list of current
            listCurrent [index].name = title;
            listCurrent [index].type = TYPE_SYSTEM.ToString ();
            listCurrent [index].ok = ok.ToString ();
            listCurrent [index].error = error;
            listCurrent [index].comment = comment;

            imessage msg = new imessage ("", "修正しました", imessage.iIMessageButtons.OK);
            msg.ShowDialog ();

            UpdateSystemStatus ();
            return true;
        }

        /// <summary>
        /// 編集中のシステム情報を削除する。
        /// </summary>
        private bool panelSystem_DeleteSystem (object sender) {
            // A negative index returns false and changes nothing. Otherwise the list control is
            // cleared and rebuilt from listCurrent after the removal, so every later row moves up
            // by one in both lists and they stay aligned.
            int index = current_edit_index;
            if (index < 0) {
                return false;
            }
            listSindan.Clear ();
            listCurrent.RemoveAt (index);
            foreach (var item in listCurrent) {
                listSindan.Add_Sindan (item.name, int.Parse (item.ok), item.error, item.comment);
            }
            listSindan.UpdateListSindanInfo ();

            return true;
        }


        #endregion

        #endregion

        /// <summary>
        /// 編集ボタンのクリックイベント。
        /// </summary>
        private void btnEditSys_Click (object sender, EventArgs e) {
            // The selection is stored before the check, so a failed check leaves
            // current_edit_index negative.
            current_edit_index = listSindan.index_selected;

            int index = current_edit_index;
            if (index < 0) {
                imessage msg = new imessage ("", "編集する項目を選択してください。", imessage.iIMessageButtons.OK);
                msg.ShowDialog ();
                return;
            }
            ShowPanelSystem (false);
        }
        #region Import, Export functions

        /// <summary>
        /// GscanTab起動
        /// </summary>
        private void btnLaunchGscanTab_Click (object sender, EventArgs e) {

            // If the launcher file is missing, a message is shown and nothing is started.
            // Exceptions from Process.Start are ignored, so a failed start shows nothing to the
            // user.
            if (!System.IO.File.Exists (Data.PathGscanTabLauncherFile ())) {
                imessage msg1 = new imessage ("", "G-scanTabが正しくインストールされていません。", imessage.iIMessageButtons.OK);
                msg1.ShowDialog ();
                return;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo ();
            startInfo.FileName = Data.PathGscanTabLauncherFile ();
            startInfo.WorkingDirectory = Data.PathGscanMainBin ();

            try {
                Process.Start (startInfo);
            } catch (Exception) {
            }
        }

        #endregion

        #region Navigation functions
        /// <summary>
        /// ギアアイコン。
        /// </summary>
        private void btnNone_Click (object sender, EventArgs e) {
            // The settings panel is placed 60 units from the top, scaled by Program.GetDpiHeight.
            // It is shown over a translucent background, and panel_ClickClose handles closing it.
            int lcdHeight = 60;
            panel_settings panel = new panel_settings ();
            panel.Location = new Point (this.Width / 2 - panelAddCar.Width / 2, Program.GetDpiHeight (lcdHeight));
            panel.ClickClose += panel_ClickClose;

            panel.InitShow ();
            SindanContext.GetCurrentContext ().showUsingTransBackground (this, panel);
        }
        #endregion
        #region ViewPlayCap
        ///// <summary>
        ///// ViewPlayCapを起動するボタン。
        ///// </summary>
        private void btnViewPlayCap_Click (object sender, EventArgs e) {
            // Every path here goes through Common.Data.MapPath. The executable is first copied
            // from the install folder into Program Files, using the x86 folder on 64-bit systems
            // and overwriting any copy already there. A failed copy is ignored, and the existence
            // check below decides what happens next.
            string sousrcepath = Common.Data.MapPath("C:\\INS\\fenmevik\\ViewPlayCap\\ViewPlayCap_JPN_02.exe");
            string destinationpath = "";
            if (Environment.Is64BitOperatingSystem) {
                destinationpath = Common.Data.MapPath("C:\\Program Files (x86)\\ViewPlayCap\\ViewPlayCap_JPN_02.exe");
            } else {
                destinationpath = Common.Data.MapPath("C:\\Program Files\\ViewPlayCap\\ViewPlayCap_JPN_02.exe");
            }
            try {
                System.IO.File.Copy (sousrcepath, destinationpath, true);
            } catch (System.Exception) { }
            if (Environment.Is64BitOperatingSystem) {
                // If the executable is still missing, the user is asked whether to run setup.exe.
                // The method returns after the question whatever the answer, so ViewPlayCap itself
                // is not started in that call.
                if (!System.IO.File.Exists (Common.Data.MapPath("C:\\Program Files (x86)\\ViewPlayCap\\ViewPlayCap_JPN_02.exe"))) {
                    imessage msg1 = new imessage ("", "ViewPlayCapが正しくインストールされていません。\r\nインストールを開始してよろしいですか？", imessage.iIMessageButtons.YESNO);
                    msg1.ShowDialog ();
                    if (msg1.DialogResult.ToString () == "Yes") {
                        ProcessStartInfo startInfo = new ProcessStartInfo ();
                        startInfo.FileName = Common.Data.MapPath("C:\\INS\\fenmevik\\ViewPlayCap\\setup.exe");
                        startInfo.WorkingDirectory = Common.Data.MapPath("C:\\INS\\fenmevik\\ViewPlayCap");

                        try {
                            Process.Start (startInfo);
                        } catch (Exception) {
                        }
                    }
                    return;
                }

            } else if (!System.IO.File.Exists (Common.Data.MapPath("C:\\Program Files\\ViewPlayCap\\ViewPlayCap_JPN_02.exe"))) {
                imessage msg1 = new imessage ("", "ViewPlayCapが正しくインストールされていません。\r\nインストールを開始してよろしいですか？", imessage.iIMessageButtons.YESNO);
                msg1.ShowDialog ();
                if (msg1.DialogResult.ToString () == "Yes") {
                    ProcessStartInfo startInfo = new ProcessStartInfo ();
                    startInfo.FileName = Common.Data.MapPath("C:\\INS\\fenmevik\\ViewPlayCap\\setup.exe");
                    startInfo.WorkingDirectory = Common.Data.MapPath("C:\\INS\\fenmevik\\ViewPlayCap");

                    try {
                        Process.Start (startInfo);
                    } catch (Exception) {
                    }
                }
                return;
            }

            // The program starts with its own install folder as the working directory, and a
            // failed start is ignored.
            ProcessStartInfo startInfo1 = new ProcessStartInfo ();
            if (Environment.Is64BitOperatingSystem) {
                startInfo1.FileName = Common.Data.MapPath("C:\\Program Files (x86)\\ViewPlayCap\\ViewPlayCap_JPN_02.exe");
                startInfo1.WorkingDirectory = Common.Data.MapPath("C:\\Program Files (x86)\\ViewPlayCap");
            } else {
                startInfo1.FileName = Common.Data.MapPath("C:\\Program Files\\ViewPlayCap\\ViewPlayCap_JPN_02.exe");
                startInfo1.WorkingDirectory = Common.Data.MapPath("C:\\Program Files\\ViewPlayCap");
            }


            try {
                Process.Start (startInfo1);
            } catch (Exception) {
            }
        }
        #endregion

        #region Tab events
        /// <summary>
        /// タブ状態の確認。
        /// </summary>
        private void checkTabState () {
            // Tabs 0 and 1 swap the add and change buttons by isG2RLoaded[0], and tab 2 swaps them
            // by isIMGLoaded[0]. Each tab restores the read button's label and image from its own
            // stored pair. Only tab 0 shows the edit button and focuses the list. Tab 2 swaps the
            // GscanTab button for ViewPlayCap, and any other index changes nothing.
            if (tab.Selected == 0) {
                btnFileRead.Text = strDiagReportFileReadBtnName;
                btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgDiagReportFileReadBtnImage;
                if (isG2RLoaded[0]) {
                    btnAdd.Hide ();
                    btnChange.Show ();
                } else {
                    btnAdd.Show ();
                    btnChange.Hide ();
                }
                btnEditSys.Show ();
                listSindan.Focus ();
                btnLaunchGscanTab.Show ();
                btnViewPlayCap.Hide ();
            } else if (tab.Selected == 1) {
                btnFileRead.Text = strEngineReportFileReadBtnName;
                btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgEngineReportFileReadBtnImage;
                if (isG2RLoaded[0]) {
                    btnAdd.Hide ();
                    btnChange.Show ();
                } else {
                    btnAdd.Show ();
                    btnChange.Hide ();
                }
                btnLaunchGscanTab.Show ();
                btnViewPlayCap.Hide ();
                btnEditSys.Hide ();
            } else if (tab.Selected == 2) {
                btnFileRead.Text = strNewReportFileReadBtnName;
                btnFileRead.BackgroundImage = btnFileRead.RollOverImage = btnFileRead.PressedImage = imgNewReportFileReadBtnImage;
                if (isIMGLoaded[0]) {
                    btnAddtwo.Hide ();
                    btnChange.Show ();
                } else {
                    btnAddtwo.Show ();
                    btnChange.Hide ();
                }
                btnLaunchGscanTab.Hide ();
                btnViewPlayCap.Show ();

            }
        }

        /// <summary>
        /// Event raised when the selected tab has been changed.
        /// </summary>
        private void tab_TabChanged (object sender, EventArgs e) {
            checkTabState ();
        }
        #endregion

        /// <summary>
        /// システム診断レポートステータス取得
        /// </summary>
        /// <returns>未入力:-1 ／ 問題あり:２ ／ 問題なし:０　 </returns>
        private int GetOverallStatus () {
            // When the sum is -4 (for example, all four statuses at -1), the result is -1.
            // Otherwise a 2 anywhere wins, then a 1, then 0. Example: P=-1, C=1, B=0, Other=-1
            // sums to -1, has no 2 but has a 1, so the result is 1.
            int retVal = P_Status + C_Status + B_Status + Other_Status;

            if (retVal == -4) {
                return -1;
            } else {
                if (P_Status == 2 || C_Status == 2 || B_Status == 2 || Other_Status == 2) {
                    return 2;
                } else if (P_Status == 1 || C_Status == 1 || B_Status == 1 || Other_Status == 1) {
                    return 1;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 処理工程の指標となるシステム診断結果の値
        /// </summary>
        /// <returns>不備がなければ true</returns>
        private Boolean isSystemOK () {
            int P_Result = 0;
            int C_Result = 0;
            int B_Result = 0;
            int Other_Result = 0;

            // A system's result is 2 when it has any check items; otherwise it is 1 when it has
            // pass items and 0 when it has neither. The method therefore returns false as soon as
            // any system has a check item. Example: P_CheckItemTotal=3 gives P_Result=2, and the
            // method returns false.
            P_Result = P_CheckItemTotal > 0 ? 2 : P_PassItemTotal == 0 ? 0 : 1;
            C_Result = C_CheckItemTotal > 0 ? 2 : C_PassItemTotal == 0 ? 0 : 1;
            B_Result = B_CheckItemTotal > 0 ? 2 : B_PassItemTotal == 0 ? 0 : 1;
            Other_Result = Other_CheckItemTotal > 0 ? 2 : Other_PassItemTotal == 0 ? 0 : 1;

            Boolean ok_P = (P_Result == 0 || P_Result == 1);
            Boolean ok_C = (C_Result == 0 || C_Result == 1);
            Boolean ok_B = (B_Result == 0 || B_Result == 1);
            Boolean ok_Other = (Other_Result == 0 || Other_Result == 1);

            return ok_P && ok_C && ok_B && ok_Other;

        }

        public bool GetLastDiagVehicleInfo () {
            if (!File.Exists (lastVehicleInfoFilePath)) {
                return false;
            }
            string [] lines = File.ReadAllLines (lastVehicleInfoFilePath, System.Text.Encoding.Unicode);
            if (lines.Length < 10) {
                return false;
            }
            lastVehicleMaker = lines [1];
            lastVehicleName = lines [2];
            lastVehicleType = lines [4];
            lastVehicleYears = lines [6];
            lastVehicleEngineType = lines [7];
            // The years text is split on '～', '(' and ')'. With fewer than five pieces the date is
            // cleared. Otherwise piece 3 is used, or piece 2 when piece 3 is blank after trimming.
            string [] dates = lastVehicleYears.Split (new char [] { '～', '(', ')' });
            if (dates.Length >= 5) {
                string firstDate = dates [3].Trim ();
                if (firstDate == "") {
                    firstDate = dates [2].Trim ();
                }
                // firstDate is expected as an era letter followed by the year, then '.', then the
                // month. For example "H15.04" becomes "平成 15年04月". Empty text or text with no '.'
                // clears the date to an empty string.
                string [] yearMonthDate = firstDate.Split (new char [] { '.' });
                if (yearMonthDate.Length < 2 || yearMonthDate [0].Length == 0) {
                    lastVehicleYears = "";
                    return true;
                }
                string era;
                switch (yearMonthDate [0] [0]) {
                    case 'M': era = "明治 "; break;
                    case 'T': era = "大正 "; break;
                    case 'S': era = "昭和 "; break;
                    case 'H': era = "平成 "; break;
                    case 'R': era = "令和 "; break;
                    // A letter not in the list uses "非表示" as the era text. The year digits are
                    // whatever follows the first character, taken through Substring(1).
                    default: era = "非表示"; break;
                }
                lastVehicleYears = era + yearMonthDate [0].Substring (1, yearMonthDate [0].Length - 1) + "年" + yearMonthDate [1] + "月";
            } else {
                lastVehicleYears = "";
            }
            return true;
        }
    }
}
