/*
 * Prints, saves and deletes a diagnosis report, and turns on-screen values into report,
 * report-part and car records. Printing fills m_report's default header with vehicle, company and
 * user details, counts diagnosis rows per system group, collects the selected engine values, then
 * reads a printer settings file and opens a preview. Saving may first register the car and create
 * a blank report, then gathers records through the getTemp helpers, checks text lengths and writes
 * them with one update_report call. Endoscope builds then copy each image slot and record it in
 * report3. SetUser must run before FindUser, since both use listUser's order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using INSCamera;
using System.Drawing.Printing;
using fenmevik.Common;
using QrDecoder;
using ZXing;

namespace fenmevik
{
    internal partial class window_report_0_1_02 : iwindow
    {
        #region ■ボタンイベント
/// <summary>
/// Fills the print header, builds the data for both report pages, then reads the printer settings
/// before opening the preview. Each early return (declined prompt, no company record, a row with no
/// system name, missing printer settings) stops before the preview opens.
/// </summary>
private void btnPrint_Click(object sender, EventArgs e)
        {
            // The date label is taken straight from the created-date box, whatever text it holds.
            info_print.Date_Report = "診断日：" + textBoxCreatedDate.itextbox.Text;

            bool isUsedLastVehicleInfo = false;

            // GetLastDiagVehicleInfo is only called when the plate cell is empty, because && skips
            // it otherwise. When it returns true, the lastVehicle fields it exposes are offered in
            // the prompt.
            if (carInfoTable.infoTableCellCarPlateNumber.InfoText == ""
                && GetLastDiagVehicleInfo())
            {
                string content =
                    "車両情報が入力されていません。" +
                    "\r\n\r\n" +
                    "最後の診断車両情報を適用しますか。" +
                    "\r\n\r\n" +
                    "最後の診断車両情報" +
                    "\r\n\r\n" +
                    lastVehicleMaker + "      " +
                    lastVehicleName + "     " +
                    lastVehicleType;

                imessage im = new imessage("レポートを印刷",
                                            content,
                                            imessage.iIMessageButtons.LAST_VEHICLE_INFO_QUESTION);
                im.MessageAlign = ContentAlignment.MiddleLeft;
                DialogResult dr = im.ShowDialog();

                // OK applies the last vehicle's data and Cancel abandons printing. Any other
                // result falls through and the on-screen car fields are used as if the prompt had
                // not appeared.
                if (dr == DialogResult.OK)
                {
                    // はい
                    isUsedLastVehicleInfo = true;
                }
                else if (dr == DialogResult.Cancel)
                {
                    // いいえ
                    return;
                }
            }

            // The company record supplies the shop name, phone and address lines in the header.
            // Without it printing stops.
            fenmevik_company ks;
            using (kksdb sdb = new kksdb())
            {
                ks = sdb.read_company();
            }
            if (ks == null)
            {
                using (imessage im = new imessage("", "会社情報取得を失敗しました。", imessage.iIMessageButtons.OK))
                {
                    im.ShowDialog();
                    return;
                }
            }

            // The last-vehicle branch replaces only maker, name, type, engine type and expiration.
            // Plate, customer and other fields still come from info_print as it stands.
            if (isUsedLastVehicleInfo)
            {
                info_print.Car_Maker = lastVehicleMaker;
                info_print.Car_Name = lastVehicleName;
                info_print.Car_Type = lastVehicleType;
                info_print.Car_EngineType = lastVehicleEngineType;
                info_print.Date_Expiration = lastVehicleYears;
            }
            else
            {
                UpdateCarInfoFromScreen();
            }

            // The customer name gets the TEXT_SAMA suffix. The other car fields are copied one for
            // one from info_print into the printer's default header.
            m_report.fenmevik_print_default.Customer_Name = info_print.Customer_Name + fenmevik_print_default.TEXT_SAMA;
            m_report.fenmevik_print_default.Car_Number = info_print.Car_Number;
            m_report.fenmevik_print_default.Car_Type = info_print.Car_Type;
            m_report.fenmevik_print_default.Car_EngineType = info_print.Car_EngineType;
            m_report.fenmevik_print_default.Date_Expiration = info_print.Date_Expiration;
            m_report.fenmevik_print_default.First_Registration_Date = info_print.First_Registration_Date;
            m_report.fenmevik_print_default.Car_BodyNumber = info_print.Car_BodyNumber;
            m_report.fenmevik_print_default.Date_Report = info_print.Date_Report;

            m_report.fenmevik_print_default.Image_Logo = info_print.Image_Logo;


            m_report.fenmevik_print_default.User_Company = ks.name;
            m_report.fenmevik_print_default.User_Tel = ks.tel;
            m_report.fenmevik_print_default.User_Address1 = ks.address1;
            m_report.fenmevik_print_default.User_Address2 = ks.address2;
            m_report.fenmevik_print_default.User_Address3 = ks.address3;
            m_report.fenmevik_print_default.User_Address4 = "";

            String telp = ks.tel;

            // With no user list loaded the person line is left blank. Otherwise it shows the combo
            // box's current text, even if nothing in the list is selected.
            if (listUser == null || listUser.Count == 0)
            {
                info_print.User_Company = ks.name;
                m_report.fenmevik_print_default.User_Company = ks.name;
                m_report.fenmevik_print_default.User_Name = "";
            }
            else
            {
                info_print.User_Company = ks.name;
                m_report.fenmevik_print_default.User_Name = "担当 : " + cbBoxUserName.comboBox.Text;
            }
            m_report.fenmevik_print_default.Car_Distance = boxKM.Text + fenmevik_print_default.TEXT_KM;
            m_report.fenmevik_print_default.Car_Distance = info_print.Car_Distance;
            m_report.fenmevik_print_default.Car_Maker = info_print.Car_Maker;
            m_report.fenmevik_print_default.Car_Name = info_print.Car_Name;

            // With no company phone, the person line is moved into the User_Tel slot and User_Name
            // is cleared. For example, an empty tel and user "A" prints "担当 : A" on the phone
            // line.
            if (telp.Equals(""))
            {
                m_report.fenmevik_print_default.User_Tel = m_report.fenmevik_print_default.User_Name;
                m_report.fenmevik_print_default.User_Name = "";
            }
            else
            {
                m_report.fenmevik_print_default.User_Tel = "TEL : " + telp;
            }

            // Page 1 headings come from the static defaults on fenmevik_print_default. The pass
            // icon comes from GetOverallStatus. The long comment comes from boxComment and the
            // order text from boxYome, the same boxes that save stores as the report1 comment and
            // the report yome.
            m_report.m_report1_content.set_group_table_title_column_text(fenmevik_print_default.groupTableTitleColumnTexts);
            m_report.m_report1_content.set_other_system_table_title_row_text(fenmevik_print_default.otherSystemTitleRowTexts);
            m_report.m_report1_content.set_check_pass_icon(GetOverallStatus());
            string commentLong = boxComment.Text;
            m_report.m_report1_content.set_overall_comment_text(fenmevik_print_default.TITLE_COMMENT, commentLong);
            string commentShort = boxYome.Text;
            m_report.m_report1_content.set_order(fenmevik_print_default.TITLE_ORDER, commentShort);
            m_report.m_report1_content.set_other_page_table_title_row_text(fenmevik_print_default.OtherPageTitleRowTexts);

			// These are the column headings for the page 2 data table. The fifth heading is blank.
			string[] s = { "項目名", "値", "単位", "故障系統名", "" };
            m_report.m_report2_content.set_data_table_title_row_text(s);

            #region テストデータ引っ張ってくる（レポート１）
            fenmevik_print_report1_group_data[] dataGroups;
            fenmevik_print_report1_system_data[] dataOtherSys;
            #region ■レポート１　用データ作成
            List<fenmevik_print_report1_group_data> grouplist = new List<fenmevik_print_report1_group_data>();
            List<fenmevik_print_report1_system_data> syslist = new List<fenmevik_print_report1_system_data>();
            int sys1count = 0;
            int sys2count = 0;
            int sys3count = 0;
            int sys4count = 0;

            string string_TXT_SYS1 = "";
            string string_TXT_SYS2 = "";
            string string_TXT_SYS3 = "";
            string string_TXT_SYS4 = "";
            // Each current row adds to its group's count and becomes one "other system" row on
            // page 1. If listCurrent is null, every group shows the placeholder "ー".
            if(listCurrent != null)
            {
                foreach (fenmevik_report1_list datalisttmp in listCurrent)
                {
                    // A row without a system name stops the print with a prompt to pick a system.
                    // This happens before set_data, so the report data is left as it was.
                    if (datalisttmp.name == null)
                    {
                        imessage im = new imessage(""
                            , "システム系統が選択されていません。システム系統を選択してください。"
                            , imessage.iIMessageButtons.OK);
                        im.MessageAlign = ContentAlignment.MiddleCenter;
                        im.ShowDialog();
                        return;
                    }
                    // Rows matching TXT_SYS1, TXT_SYS2 or TXT_SYS3 add their error text to a
                    // comma-separated string for that group and raise its count. For example, two
                    // TXT_SYS1 rows with errors "E1" and "E2" give "E1, E2" and a count of 2.
                    if (datalisttmp.name.Equals(TXT_SYS1))
                    {
                        if (!string_TXT_SYS1.Equals(""))
                        {
                            string_TXT_SYS1 += ", ";
                        }
                        string_TXT_SYS1 += datalisttmp.error;
                        sys1count++;
                    }
                    else if (datalisttmp.name.Equals(TXT_SYS2))
                    {
                        if (!string_TXT_SYS2.Equals(""))
                        {
                            string_TXT_SYS2 += ", ";
                        }
                        string_TXT_SYS2 += datalisttmp.error;
                        sys2count++;
                    }
                    else if (datalisttmp.name.Equals(TXT_SYS3))
                    {
                        if (!string_TXT_SYS3.Equals(""))
                        {
                            string_TXT_SYS3 += ", ";
                        }
                        string_TXT_SYS3 += datalisttmp.error;
                        sys3count++;
                    }
                    else
                    {
                        // Any name that matches none of the first three systems is counted under
                        // the fourth group, TXT_SYS4.
                        sys4count++;
                    }
                    // The row's ok text is stored as "0" or "1", as getTemp1FromScreen writes the
                    // radio states, so it parses to an int for the system row.
                    int ok = int.Parse(datalisttmp.ok);
                    syslist.Add(new fenmevik_print_report1_system_data(datalisttmp.name
                        , ok
                        , datalisttmp.error
                        , datalisttmp.comment));
                }
            }

			#region システム化ステータス
			// Runs before the group rows are built. Those rows read strP_GroupText, P_Status and
			// the matching fields of the other three groups.
			UpdateSystemStatus();
            #endregion
            
			#region
            // Each of the four groups always gets exactly one row, in the order SYS1 to SYS4. A
            // zero count shows "ー" and any other count shows its number, so three TXT_SYS2 rows
            // show "3".
            if (sys1count == 0)
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS1, strP_GroupText, P_Status, "ー", ""));
            }
            else
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS1, strP_GroupText, P_Status, sys1count.ToString(), ""));
            }

            if (sys2count == 0)
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS2, strC_GroupText, C_Status, "ー", ""));
            }
            else
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS2, strC_GroupText, C_Status, sys2count.ToString(), ""));
            }

            if (sys3count == 0)
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS3, strB_GroupText, B_Status, "ー", ""));
            }
            else
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS3, strB_GroupText, B_Status, sys3count.ToString(), ""));
            }

            if (sys4count == 0)
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS4, strOther_GroupText ,Other_Status, "ー", ""));
            }
            else
            {
                grouplist.Add(new fenmevik_print_report1_group_data(
                    TXT_SYS4, strOther_GroupText, Other_Status, sys4count.ToString(), ""));
            }

            dataGroups = grouplist.ToArray();
            dataOtherSys = syslist.ToArray();
            #endregion
            #endregion
            #region ■レポート２　用データ作成
            // Page 2 takes each selected engine entry's name, first value and unit, in the order
            // DataList returns them.
            List<ipanel_list_engine_new_data> listEngineDatas = listSelected.DataList();
            List<fenmevik_print_report2_data> data_info_list = new List<fenmevik_print_report2_data>();
            foreach (ipanel_list_engine_new_data idat in listEngineDatas)
            {
                fenmevik_print_report2_data data_info = new fenmevik_print_report2_data(idat.name, idat.val1, idat.tani);
                data_info_list.Add(data_info);
            }
            fenmevik_print_report2_data[] dataInfos = data_info_list.ToArray();
            #endregion
            
            // Both pages' data is handed over in one call, after all rows have been built.
            m_report.set_data(dataGroups, dataOtherSys, dataInfos);
            #endregion
            m_report.PrinterSettings.PrintRange = PrintRange.AllPages;

            // The printer settings file is read as lines in this order: printer name, status,
            // printer type, part number. Only the name and status are used below.
            string path_config_prt = Data.MapPath(fenmevik.Common.Data.PathApplication() + "\\temp\\prt");
            string strPrinterName = "";
            string strStatus = "0";
            string strPrinterType = "No";
            string temp_partno = "";
            try
            {

                // OpenOrCreate makes an empty file if none exists. Then the first ReadLine returns
                // null and the "printer not set" message follows. Any I/O exception ends printing
                // with no message.
                FileStream fs_config =
                    new FileStream(path_config_prt, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                StreamReader sr = new StreamReader(fs_config);

                strPrinterName = sr.ReadLine();
                strStatus = sr.ReadLine();
                strPrinterType = sr.ReadLine();
                temp_partno = sr.ReadLine();
                sr.Close();
                fs_config.Close();

            }
            catch (Exception)
            {
                return;
            }

            // A missing line (null) and an empty printer name both count as "not configured", and
            // each shows the same message.
            if (strPrinterName == null)
            {
                using (imessage im = new imessage("", "プリンターの設定が出来ていません。", imessage.iIMessageButtons.OK))
                {
                    im.ShowDialog();
                    return;
                }
            }

            if (strPrinterName.Equals(""))
            {
                using (imessage im = new imessage("", "プリンターの設定が出来ていません。", imessage.iIMessageButtons.OK))
                {
                    im.ShowDialog();
                    return;
                }
            }
            bool check = false;

            // The status line sets the last printMagnetic argument, check: "0" or a missing line
            // gives true, and any other number gives false. For example, "1" gives false.
            if (strStatus != null)
            {
                int iStatus = int.Parse(strStatus);
                if (iStatus == 0)
                {
                    check = true;
                }
                else
                {
                    check = false;
                }
            }
            else
            {
                check = true;
            }

            // The window is hidden during the printPreview call and shown again once it returns.
            this.Hide();
            m_report.printPreview(viewTitle, strPrinterName, fenmevik_print_paper_size.A4,check);
            this.Show();

        }
        #endregion
        /// <summary>
        /// Counts the image slots that are loaded, starting from the first, and stops at the first
        /// unloaded one. If any are loaded, the click is handled as a change. So list_RequireList
        /// is only reached with j equal to 0.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            int j = 0;
            foreach(bool bb in isG2RLoaded)
            {
                if(bb == false)
                {
                    break;
                }
                j++;
            }

            if (j > 0)
            {
                btnChange_Click(sender, e);
                return;
            }
            list_RequireList(j);
        }
        /// <summary>
        /// Does the same as btnAdd_Click but checks isIMGLoaded instead of isG2RLoaded. It calls
        /// the same change and list handlers.
        /// </summary>
        private void btnAddtwo_Click(object sender, EventArgs e)
        {
            int j = 0;
            foreach (bool bb in isIMGLoaded)
            {
                if (bb == false)
                {
                    break;
                }
                j++;
            }

            if (j > 0)
            {
                btnChange_Click(sender, e);
                return;
            }
            list_RequireList(j);
        }

        /// <summary>
        /// Both boxes are cleared and refilled from a copy of the list, in the same order. An index
        /// in listUser therefore picks the same user in boxWho and in the combo box, which FindUser
        /// and getTempFromScreen depend on.
        /// </summary>
        public void SetUser(List<fenmevik_user> list)
        {
            boxWho.Items.Clear();

            cbBoxUserName.comboBox.Items.Clear();

            listUser = new List<fenmevik_user>(list);
            foreach (var u in listUser)
            {
                boxWho.Items.Add(u.user);
                cbBoxUserName.comboBox.Items.Add(new ComboBoxItem(u.user));
            }
        }

        /// <summary>
        /// Selects the user whose seq equals the report's num_user, parsed as an int. For example,
        /// if num_user is "5" and the user with seq 5 is third in the list, index 2 is selected.
        /// With no match the first user is selected, and with an empty list nothing is.
        /// </summary>
        public void FindUser()
        {

            int ssss = int.Parse(report.num_user);
            bool bFind = false;
            int i = 0;
            foreach (var u in listUser)
            {
                if (u.seq == ssss)
                {
                    bFind = true;
                    break;
                }
                i++;
            }

            if (bFind)
            {
                boxWho.SelectedIndex = i;
                cbBoxUserName.comboBox.SelectedIndex = i;
            }
            else 
            {
                if(listUser.Count == 0)
                {
                    boxWho.SelectedIndex = -1;
                    cbBoxUserName.comboBox.SelectedIndex = -1;
                    return;
                }
                boxWho.SelectedIndex = 0;
                cbBoxUserName.comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes the report. On success the window closes, unless a
        /// ShouldReloadEngineList handler is attached and returns false; then the window stays
        /// open. A failed delete shows the SqliteReturn name, and any exception is shown in full.
        /// </summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            try
            {
                using (imessage mes = new imessage("", TXT_DLG_DEL_DESC, imessage.iIMessageButtons.OKCANCEL))
                {
                    DialogResult dr = mes.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        using (kksdb sdb = new kksdb())
                        {
                            SqliteReturn sr = sdb.delete_report(report);
                            if (sr == SqliteReturn.SQLITE_OK)
                            {
                                bool reload = false;
                                if (ShouldReloadEngineList != null)
                                {
                                    reload = ShouldReloadEngineList(sender);
                                    if (!reload)
                                    {
                                        return;
                                    }
                                }
                                Close();
                                return;
                            }
                            MessageBox.Show(sr.ToString());
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }
        }

        /// <summary>
        /// Starts from a copy of the loaded report, so its seq and other stored fields carry over.
        /// It then overwrites the yome text, user number and running distance from the screen.
        /// </summary>
        private fenmevik_report getTempFromScreen()
        {
            fenmevik_report d1 = new fenmevik_report(report);
            d1 = new fenmevik_report(report);//自slqiteから引っ張ってくることで自分のseqなどもコピー
            d1.yome = boxYome.Text;
            try
            {
                // The combo box index maps straight to listUser because SetUser fills both in the
                // same order. With no selection, index -1 throws and the user number falls back to
                // "0".
                d1.num_user = listUser[cbBoxUserName.comboBox.SelectedIndex].seq.ToString();
            }
            catch (Exception)
            {
                d1.num_user = "0";
            }


            // The car number always comes from the loaded report, not from the plate cell, so
            // editing the plate does not change which car the report belongs to.
            d1.number_car = report.number_car;


            d1.running = carInfoTable.infoTableCellRunningDistance.InfoText;

            d1.yome = boxYome.Text;
            return d1;
        }

        /// <summary>
        /// The four radio states are stored as "0" (OK) or "1" (要点検), like the row ok values.
        /// </summary>
        private fenmevik_report1 getTemp1FromScreen()
        {
            // Starts from a copy of the loaded report1 record and overwrites only the comment and
            // the four check states.
            fenmevik_report1 d1 = new fenmevik_report1(report1);
            d1 = new fenmevik_report1(report1);
            // The comment is stored as typed. save has already checked its length, with line
            // breaks removed, before this record is written.
            d1.comment = boxComment.Text;
            d1.ok1 = rbOk1.Checked ? "0" : "1";
            d1.ok2 = rbOk2.Checked ? "0" : "1";
            d1.ok3 = rbOk3.Checked ? "0" : "1";
            d1.ok4 = rbOk4.Checked ? "0" : "1";
            return d1;
        }
        /// <summary>
        /// Only the first image slot is stored. The second slot's name, number and index are always
        /// reset to empty or "0".
        /// </summary>
        private fenmevik_report2 getTemp2FromScreen()
        {
            fenmevik_report2 d2 = new fenmevik_report2(report2);
            d2 = new fenmevik_report2(report2);
            // A temporary image is turned into a stored one through make_real_user_list_item,
            // keyed by the car number. An image that is already stored keeps its path. If no path
            // results, the method returns null instead of a record.
            if (isG2RLoaded[0])
            {
                String pathSave = null;
                if (isG2RTemp[0])
                {
                    pathSave = kksdb.make_real_user_list_item(0, pathG2R[0], report.number_car);
                }
                else
                {
                    pathSave = pathG2R[0];
                }
                if (pathSave == null)
                {
                    return null;
                }
                d2.file1_name = pathSave;
                d2.file1_num = "0";
                // index1 stores the currently shown index of slot 0 as text.
                d2.index1 = currentIdx[0].ToString();
            }
            else
            {
                d2.file1_name = "";
                d2.file1_num = "0";
                d2.index1 = "0";
            }
            d2.file2_name = "";
            d2.file2_num = "0";
            d2.index2 = "0";
            d2.comment = boxText.Text;
            return d2;
        }

        /// <summary>
        /// Inserts an empty report for the current car, then loads it back. The first entry from
        /// read_report_all is taken as the new report, and report1 and report2 are loaded by the
        /// seq numbers it references.
        /// </summary>
        private bool CreateNewReport()
        {
            using (kksdb sdb = new kksdb())
            {
                // The new report holds only the car's seq and plate. Every other field is "0" or
                // empty until save fills them.
                fenmevik_report newReport = new fenmevik_report(0, mCarInfo.seq.ToString(), "0", mCarInfo.number_car, "0", "0", "", "", "", "", "", "");
                SqliteReturn sr = sdb.insert_report_temp(newReport);
                if (sr != SqliteReturn.SQLITE_OK)
                {
                    using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "新規レポート作成が失敗しました。", fenmevik.Common.imessage.iIMessageButtons.OK))
                    {
                        mes.ShowDialog();
                        return false;
                    }
                }
                List<fenmevik_report> reports = sdb.read_report_all(mCarInfo.seq.ToString(), "0");
                report = reports[0];
                report1 = sdb.read_report1_by_seq(report.report1);
                report2 = sdb.read_report2_by_seq(report.report2);
            }
            // After creation the window is in new-report mode. bBlankReportCreated stops
            // btnSave_Click from creating a second report. Car search and registration are hidden
            // and the plate becomes read-only, so the report stays tied to this car.
            Date = DateTime.Now.ToShortDateString();
            strNumberCar = mCarInfo.number_car;
            current_number_user = 0;
            NewReport = true;
            bBlankReportCreated = true;
            btnCarSearch.Visible = false;
            btnCarReg.Visible = false;
            carInfoTable.infoTableCellCarPlateNumber.ReadOnly = true;
            return true;
        }

        /// <summary>
        /// A plate number is required. On the first save of a new report the car is looked up or
        /// registered and a blank report is created; only then does save run.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {

            if (carInfoTable.infoTableCellCarPlateNumber.InfoText == "")
            {
                using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "車両番号を入力してください", fenmevik.Common.imessage.iIMessageButtons.OK))
                {
                    mes.ShowDialog();
                    return;
                }
            }
            if (!bBlankReportCreated)
            {
                #region ■レポートを新規作成で開いた場合
                // When no car is loaded yet, the typed plate is checked for characters a number
                // plate can't hold, then looked up in its widened form.
                if(mCarInfo == null)
                {
                    if (!panel_add_car.CheckNumberPlate(carInfoTable.infoTableCellCarPlateNumber.InfoText))
                    {
                        using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "車両番号にナンバープレートで使用できない文字が入っています。", fenmevik.Common.imessage.iIMessageButtons.OK))
                        {
                            mes.ShowDialog();
                            return;
                        }
                    }
                    // Plates are stored widened, so the typed plate is widened for the lookup.
                    string _find = Microsoft.VisualBasic.Strings.StrConv(carInfoTable.infoTableCellCarPlateNumber.InfoText, Microsoft.VisualBasic.VbStrConv.Wide, 0x0411);
                    fenmevik_car findresult;
                    using (kksdb sdb = new kksdb())
                    {
                        findresult = sdb.find_by_car_number(_find);
                    }
                    // A plate that is not on file is registered from the screen fields and read
                    // back by the same widened number, so mCarInfo gets the seq the database
                    // assigned.
                    if (findresult == null)
                    {

                            fenmevik_car _car = getTempCardataFromScreen();
                            SqliteReturn sr;
                            using (kksdb sdb = new kksdb())
                            {
                                sr = sdb.insert_car(_car);
                            }
                            if (sr == SqliteReturn.SQLITE_OK)
                            {
                                fenmevik_car findresult2;
                                using (kksdb sdb = new kksdb())
                                {
                                    findresult2 = sdb.find_by_car_number(_car.number_car);
                                }
                                mCarInfo = findresult2;
                            }
                            else
                            {
                            using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "予期しないエラーで、車両追加が失敗しました。\r\n「" + _car.number_car + "」は既に登録されている可能性があります。", fenmevik.Common.imessage.iIMessageButtons.OK))
                            {
                                mes.ShowDialog();
                                return;
                            }
                        }
                    }
                    else
                    {
                        using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "車両追加が失敗しました。\r\n「" + findresult.number_car + "」は既に登録されてします。)", fenmevik.Common.imessage.iIMessageButtons.OK))
                        {
                            mes.ShowDialog();
                            return;
                        }
                    }
                }
                if (!CreateNewReport())
                {
                    return;
                }
                #endregion
            }
            save(false);
        }
        /// <summary>
        /// Writes the screen state to the database and reports the result in a dialog. It returns
        /// true only after "保存しました" is shown. finish marks the report with flag_delete "1". Length
        /// checks run before any write, but a failure in the image step returns false after
        /// update_report has already stored the report.
        /// </summary>
        private bool save(bool finish)
        {

            #region
            try
            {
                using (kksdb sdb = new kksdb())
                {
                    SqliteReturn sr = SqliteReturn.SQLITE_ABORT;
                    fenmevik_report d1 = getTempFromScreen();
                    fenmevik_report1 d2 = getTemp1FromScreen();
                    fenmevik_report2 d3 = getTemp2FromScreen();
                    List<fenmevik_report1_list> d4 = getTempInsertList();

                    #region 新規レポートの場合
                    // For a new report, the car number is copied from the report onto the report1,
                    // report2 and list rows. Each inserted list row also gets report1's seq as its
                    // report number.
                    if (NewReport)
                    {
                        d2.number_car = d1.number_car;
                        d3.number_car = d1.number_car;
                        foreach (fenmevik_report1_list list in d4)
                        {
                            list.number_report = d2.seq.ToString();
                            list.number_car = d1.number_car;
                        }
                    }
                    #endregion
                    List<fenmevik_report1_list> d5 = getTempDeleteList();
                    List<fenmevik_report1_list> d6 = getTempSaveList();
                    #region
                    //ご用命の検査
                    String yome = boxYome.Text.Replace(Environment.NewLine, "");
                    byte[] b_yome = Encoding.Unicode.GetBytes(yome);
                    if (!isLengthOkay(b_yome, 90))
                    {
                        using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "ご用命事項欄の文字数が長すぎます。\n日本語90文字以内にしてください。", fenmevik.Common.imessage.iIMessageButtons.OK))
                        {
                            mes.ShowDialog();
                            return false;
                        }
                    }
                    String comm = boxComment.Text.Replace(Environment.NewLine, "");
                    byte[] b_comm = Encoding.Unicode.GetBytes(comm);
                    if (!isLengthOkay(b_comm, 90))
                    {
                        using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "コメント欄の文字数が長すぎます。\n日本語90文字以内にしてください。", fenmevik.Common.imessage.iIMessageButtons.OK))
                        {
                            mes.ShowDialog();
                            return false;
                        }
                    }
                    String text = boxText.Text.Replace(Environment.NewLine, "");
                    byte[] b_text = Encoding.Unicode.GetBytes(text);
                    if (!isLengthOkay(b_text, 100))
                    {
                        using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "備考欄の文字数が長すぎます。\n日本語100文字以内にしてください。", fenmevik.Common.imessage.iIMessageButtons.OK))
                        {
                            mes.ShowDialog();
                            return false;
                        }
                    }
                    #endregion
                    if (finish)
                    {
                        d1.flag_delete = "1";
                    }
                    // The selected engine entries are stored as text in the report2 record, so the
                    // selection can be restored with the report.
                    var str_ = listEngine.StringListSelected;
                    d3.list_index = str_;
                    // The report, report1, the new, deleted and changed list rows, and report2 are
                    // all written in this one call. Everything after it runs only when it returns
                    // SQLITE_OK.
                    sr = sdb.update_report(d1, d2, d4, d5, d6, d3);
                    if (sr == SqliteReturn.SQLITE_OK)
                    {
                        // The in-memory copies are replaced with what was just written, and the
                        // list rows are reloaded from the database. listCurrent and listBackup
                        // then start equal, so later edits can be compared against the saved
                        // state.
                        report = new fenmevik_report(d1);
                        report1 = new fenmevik_report1(d2);
                        listReport1List = sdb.read_report1_list_for_current_report(report.number_car, report1.seq.ToString());

                        listCurrent = new List<fenmevik_report1_list>(listReport1List);
                        listBackup = new List<fenmevik_report1_list>(listReport1List);


                        listBackup = new List<fenmevik_report1_list>(listCurrent);

                        report2 = new fenmevik_report2(d3);
                        // After saving, both image paths point to the stored files and neither
                        // slot counts as temporary, so the next save does not convert them again.
                        pathG2R[0] = report2.file1_name;
                        pathG2R[1] = report2.file2_name;
                        isG2RTemp[0] = false;
                        isG2RTemp[1] = false;

                        if (ShouldReloadEngineList != null)
                        {
                            ShouldReloadEngineList(this);
                        }

                        // PAGE, TOPBOTTOM and NODATA are reset once here, before the image loop,
                        // not for each slot.
                        PAGE = 0;
                        TOPBOTTOM = 0;
                        NODATA = false;

                        if (Program.endoscope)
                        {
                            // Each image slot from 0 to MAXIMG-1 is copied into the image folder
                            // and recorded in report3 under the report's seq and a passID of
                            // slot+1.
                            for (int i = 0; i < MAXIMG; i++)
                            {
                                //db登録の前に画像を保存
                                if (!Program.forpc)
                                {
                                    GetPageAndTopBottom(i);

                                }
                            int tempp = 0;
                                int tempt = 0;
                                // The page and top-bottom values are used only when NODATA is
                                // false. Otherwise the slot records 0 for both.
                                if (!NODATA)
                                {
                                    tempp = PAGE;
                                    tempt = TOPBOTTOM;
                                }
                                int id = i + 1;
                                // The target file name is built from the report seq and the slot
                                // number. For example, seq 12 and slot 0 give userimg12-1.jpg in
                                // the image folder.
                                String passid = fenmevik.Common.Data.MapPath(fenmevik.Common.Data.PathIMGFolder() + "\\userimg" + report.seq.ToString() +"-"+ id.ToString() + ".jpg");
                                // The location and comment are kept in tempimgpass and
                                // tempcomment, and the image is copied with overwrite. A slot with
                                // no image throws here, and that is ignored so the loop can go on.
                                try
                                {
                                    tempimgpass[i] = image[i].ImageLocation;
                                    tempcomment[i] = commentbox[i].Text;
                                    File.Copy(image[i].ImageLocation, passid, true);
                                }
                                catch (System.Exception)
                                {
                                    
                                }
                                // Except on PC builds, the picture box then points at the copy, so
                                // later saves read the stored file.
                                if (!Program.forpc)
                                {
                                    if (image[i].ImageLocation != "" && image[i].ImageLocation != null)
                                    {
                                        image[i].ImageLocation = passid;
                                    }
                                }

                                bool isupd = false;

                                #region 画像情報登録

                                using (INSSQLiteNet sqlDB = new INSSQLiteNet(Data.MapPath("c:\\INS\\fenmevik\\fenmevik.db3")))
                                {
                                    String url = "";
                                    try
                                    {
                                        // Backslashes in the location are doubled. If
                                        // ImageLocation is null, the call throws, and outside PC
                                        // builds the location is set to empty instead.
                                        url = image[i].ImageLocation.Replace("\\", "\\\\");
                                    }
                                    catch (Exception)
                                    {
                                        if (!Program.forpc)
                                        {
                                            image[i].ImageLocation = "";
                                        }

                                    }

                                    // Outside PC builds, url is rebuilt from ImageLocation,
                                    // turning each run of four backslashes into two.
                                    if (!Program.forpc)
                                    {
                                        url = image[i].ImageLocation.Replace("\\\\\\\\", "\\\\");
                                    }
                                    int temp = report.seq;
                                    String com = "";
                                    if (!Program.forpc) {
                                        com = commentbox[i].Text;
                                    }
                                    int id1;
                                    // An empty url still records the slot under the same passID,
                                    // but the copied file at passid is deleted so no old image is
                                    // left for that slot.
                                    if (url != "" && url != null)
                                    {
                                        id1 = id;
                                    }
                                    else
                                    {
                                        id1 = id;
                                        File.Delete(passid);
                                    }
                                    // When UPDATEFLAG is not 1, each slot is inserted as a new
                                    // row. Slot 0 gets updateflg 1 and the other slots get 0.
                                    // Single quotes in the path and comment are doubled for the
                                    // SQL text.
                                    if (UPDATEFLAG != 1)
                                    {
                                        String sqlt = "";
                                        if (i == 0)
                                        {
                                            sqlt = "INSERT INTO report3 (seq,imagepass,passID,updateflg,comment,page,topbottom) VALUES(" + temp.ToString() + ",'" + url.Replace("'", "''") + "'," + id1.ToString() + ",1,'" + com.Replace("'", "''") + "'," + tempp.ToString() + "," + tempt.ToString() + ")";
                                        }
                                        else
                                        {
                                            sqlt = "INSERT INTO report3 (seq,imagepass,passID,updateflg,comment,page,topbottom) VALUES(" + temp.ToString() + ",'" + url.Replace("'", "''") + "'," + id1.ToString() + ",0,'" + com.Replace("'", "''") + "'," + tempp.ToString() + "," + tempt.ToString() + ")";
                                        }
                                        int res = 0;
                                        try
                                        {
                                            res = sqlDB.ExecuteNonQuery(sqlt);
                                        }
                                        catch (Exception)
                                        {
                                            using (kksdb fenmevikDB = new kksdb())
                                            {
                                                fenmevik_report3 retVal2 = fenmevikDB.create_report3();
                                                fenmevik_report3 retVal1 = fenmevikDB.read_report3(temp, id1);
                                            }
                                            res = sqlDB.ExecuteNonQuery(sqlt);
                                        }
                                        // A statement that affects no rows shows a failure dialog
                                        // and ends save with false. The remaining slots are not
                                        // processed.
                                        if (res < 1)
                                        {
                                            using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "失敗しました。", fenmevik.Common.imessage.iIMessageButtons.OK))
                                            {
                                                mes.ShowDialog();
                                                return false;
                                            }
                                        }
                                        isupd = true;
                                    }

                                    // On an update, the path, comment, page and top-bottom are set
                                    // by four separate statements, keyed by seq and passID. Each
                                    // must affect at least one row, so the row has to exist
                                    // already.
                                    if (!isupd)
                                    {
                                        #region ■画像情報アップデート
                                        String sqlt = "UPDATE report3 SET imagepass = '" + url.Replace("'", "''") + "' WHERE seq = " + temp.ToString() + " AND passID = " + id1.ToString() + ";";
                                        int res = sqlDB.ExecuteNonQuery(sqlt);
                                        if (res < 1)
                                        {
                                            using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "失敗しました。", fenmevik.Common.imessage.iIMessageButtons.OK))
                                            {
                                                mes.ShowDialog();
                                                return false;
                                            }
                                        }
                                        String sqlco = "UPDATE report3 SET comment = '" + com.Replace("'", "''") + "' WHERE seq = " + temp.ToString() + " AND passID = " + id1.ToString() + ";";
                                        int resco = sqlDB.ExecuteNonQuery(sqlco);
                                        if (resco < 1)
                                        {
                                            using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "失敗しました。", fenmevik.Common.imessage.iIMessageButtons.OK))
                                            {
                                                mes.ShowDialog();
                                                return false;
                                            }
                                        }

                                        String sqlpage = "UPDATE report3 SET page = '" + tempp.ToString() + "' WHERE seq = " + temp.ToString() + " AND passID = " + id1.ToString() + ";";
                                        int respage = sqlDB.ExecuteNonQuery(sqlpage);
                                        if (respage < 1)
                                        {
                                            using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "失敗しました。", fenmevik.Common.imessage.iIMessageButtons.OK))
                                            {
                                                mes.ShowDialog();
                                                return false;
                                            }
                                        }

                                        String sqltb = "UPDATE report3 SET topbottom = '" + tempt.ToString() + "' WHERE seq = " + temp.ToString() + " AND passID = " + id1.ToString() + ";";
                                        int restb = sqlDB.ExecuteNonQuery(sqltb);
                                        if (restb < 1)
                                        {
                                            using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "失敗しました。", fenmevik.Common.imessage.iIMessageButtons.OK))
                                            {
                                                mes.ShowDialog();
                                                return false;
                                            }
                                        }
                                        #endregion
                                    }
                                    #endregion
                                }
                            }
                        }
                        using (fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "保存しました。", fenmevik.Common.imessage.iIMessageButtons.OK))
                        {
                            mes.ShowDialog();
                            // After the success dialog, non-PC endoscope builds disable the revert
                            // buttons and enable the delete buttons, because every slot now
                            // matches what was saved.
                            if (!Program.forpc && Program.endoscope)
                            {
                                for (int i = 0; i < MAXIMG; i++)
                                {
                                    btnRevimg[i].Enabled = false;
                                    btnRevcom[i].Enabled = false;
                                    btnDelimg[i].Enabled = true;
                                    btnDelcom[i].Enabled = true;
                                }
                            }
                            return true;
                        }
                    }

                    // This is reached only when update_report returns something other than
                    // SQLITE_OK. The enum name is shown.
                    MessageBox.Show(sr.ToString());
                    return false;
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
                return false;
            }
            #endregion
        }
        /// <summary>
        /// Builds a new car record with seq 0. The plate, first registration year and month,
        /// chassis number, maker, name, type, engine type, expiration date and owner come from the
        /// screen. The remaining fields are empty strings, and origin repeats the car name.
        /// </summary>
        private fenmevik_car getTempCardataFromScreen()
        {
            int seq = 0;
            String number_car = carInfoTable.infoTableCellCarPlateNumber.InfoText;
            String carYearStr = "";
            String carMonthStr = "";
            carYearStr = firstRegDatePicker.Value.Year.ToString();
            carMonthStr = firstRegDatePicker.Value.Month.ToString();
            String carBodyNum = carInfoTable.infoTableCellChassisNumber.InfoText;
            String carMakerName = carMaker.Text;
            String carName = carInfoTable.infoTableCellCarName.InfoText;
            String carType = carInfoTable.infoTableCellCarType.InfoText;
            String carEngineType = carInfoTable.infoTableCellEngineType.InfoText;
            String carDistance = "";
            String carColor = "";
            String carExpirationYearStr = "";
            String carExpirationMonthStr = "";
            String carExpirationDayStr = "";
            carExpirationYearStr = expirationDatePicker.Value.Year.ToString();
            carExpirationMonthStr = expirationDatePicker.Value.Month.ToString();
            carExpirationDayStr = expirationDatePicker.Value.Day.ToString();

            String owner = textBoxCustomerName.itextbox.Text;
            String ownerNum = "";
            String carid = "";
            String number = "";
            String region = "";
            String category = "";
            String purpose = "";
            String origin = carName;
            // The plate and maker name are widened in the same way as the lookup in btnSave_Click,
            // so the stored plate matches the form used when searching.
            number_car = Microsoft.VisualBasic.Strings.StrConv(number_car, Microsoft.VisualBasic.VbStrConv.Wide, 0x0411);
            carMakerName = Microsoft.VisualBasic.Strings.StrConv(carMakerName, Microsoft.VisualBasic.VbStrConv.Wide, 0x0411);
            fenmevik_car _carUser = new fenmevik_car(seq, number_car, carYearStr, carMonthStr,
                carMakerName, carBodyNum, carType, carEngineType,
                carDistance, carColor, carExpirationYearStr, carExpirationMonthStr, carExpirationDayStr,
                owner, ownerNum, carid, number, region,
                category, purpose, origin, "", "", "");
            return _carUser;
        }
    }
}
