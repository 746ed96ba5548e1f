using fenmevik.Common;
using fenmevik.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace fenmevik
{
	internal partial class window_report_0_1_02 : Common.iwindow
	{
		private Control AddDateboxCustom_YYMMDD(fenmevik.Common.ipanel flow, string title, int width, Color color)
		{
			fenmevik.Common.idatepicker custom = new fenmevik.Common.idatepicker(Parent);
			custom.TabStop = false;
			custom.BorderWidth = 0;
			picker_YYMMDD_ValueChanged(custom, new EventArgs());
			custom.Kind = fenmevik.Common.idatepicker_Kind.day;
			custom.Size = new Size(width, Program.GetDpiHeight(HEIGHT_CALENDAR_CTRL));
			custom.Anchor = AnchorStyles.None;
			fenmevik.Common.ilayout_title_top ilayout_title_top = new fenmevik.Common.ilayout_title_top(title, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_TITLE)), custom, new Size(width, Program.GetDpiHeight(HEIGHT_KOUMOKU_CTRL)));
			ilayout_title_top.Tag = title;
			ilayout_title_top.BorderColor = color;
			ilayout_title_top.TitleColor = color;
			ilayout_title_top.Margin = Program.GetDpiPadding(new Padding(3, 3, 3, 5));
			ilayout_title_top.TabStop = false;
			flow.Controls.Add(ilayout_title_top);
			return ilayout_title_top;
		}

		private void picker_YYMMDD_ValueChanged(object sender, EventArgs e)
		{
			System.Globalization.Calendar calendar = new System.Globalization.JapaneseCalendar();
			System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("ja-JP");
			cultureInfo.DateTimeFormat.Calendar = calendar;
			fenmevik.Common.idatepicker idatepicker = (fenmevik.Common.idatepicker)sender;
		}

		private void ListSindan_ListInnerButtonDelete(object sender, EventArgs e)
		{
			int index = listSindan.index_selected;
			if (index < 0)
			{
				return;
			}
			fenmevik_report1_list row = listCurrent[index];
			int verdict = int.Parse(row.ok);
			switch (row.name)
			{
			case "パワートレイン":
				if (verdict == 0)
				{
					P_PassItemTotal--;
				}
				else if (verdict == 1)
				{
					P_CheckItemTotal--;
				}
				else if (verdict == 2)
				{
					P_NGItemTotal--;
				}
				break;
			case "シャーシ":
				if (verdict == 0)
				{
					C_PassItemTotal--;
				}
				else if (verdict == 1)
				{
					C_CheckItemTotal--;
				}
				else if (verdict == 2)
				{
					C_NGItemTotal--;
				}
				break;
			case "ボディ":
				if (verdict == 0)
				{
					B_PassItemTotal--;
				}
				else if (verdict == 1)
				{
					B_CheckItemTotal--;
				}
				else if (verdict == 2)
				{
					B_NGItemTotal--;
				}
				break;
			case "その他":
				if (verdict == 0)
				{
					Other_PassItemTotal--;
				}
				else if (verdict == 1)
				{
					Other_CheckItemTotal--;
				}
				else
				{
					if (verdict == 2)
					{
						Other_NGItemTotal--;
					}
				}
				break;
			}
			listCurrent.RemoveAt(index);
			listSindan.RemoveAt(index);
			UpdateSystemStatus();
		}

		public void ItemSystemNameChanged(int index, string name)
		{
			fenmevik_report1_list row = listCurrent[index];
			int status = -1;
			int groupStatus = -1;
			if (name != row.name)
			{
				int verdict = int.Parse(row.ok);
				switch (row.name)
				{
				case "パワートレイン":
					if (verdict == 0)
					{
						P_PassItemTotal--;
					}
					else if (verdict == 1)
					{
						P_CheckItemTotal--;
					}
					else if (verdict == 2)
					{
						P_NGItemTotal--;
					}
					status = ((P_NGItemTotal > 0) ? 2 : ((P_CheckItemTotal > 0) ? 1 : ((P_PassItemTotal == 0) ? (-1) : 0)));
					break;
				case "シャーシ":
					if (verdict == 0)
					{
						C_PassItemTotal--;
					}
					else if (verdict == 1)
					{
						C_CheckItemTotal--;
					}
					else if (verdict == 2)
					{
						C_NGItemTotal--;
					}
					status = ((C_NGItemTotal > 0) ? 2 : ((C_CheckItemTotal > 0) ? 1 : ((C_PassItemTotal == 0) ? (-1) : 0)));
					break;
				case "ボディ":
					if (verdict == 0)
					{
						B_PassItemTotal--;
					}
					else if (verdict == 1)
					{
						B_CheckItemTotal--;
					}
					else if (verdict == 2)
					{
						B_NGItemTotal--;
					}
					status = ((B_NGItemTotal > 0) ? 2 : ((B_CheckItemTotal > 0) ? 1 : ((B_PassItemTotal == 0) ? (-1) : 0)));
					break;
				case "その他":
					if (verdict == 0)
					{
						Other_PassItemTotal--;
					}
					else if (verdict == 1)
					{
						Other_CheckItemTotal--;
					}
					else if (verdict == 2)
					{
						Other_NGItemTotal--;
					}
					status = ((Other_NGItemTotal > 0) ? 2 : ((Other_CheckItemTotal > 0) ? 1 : ((Other_PassItemTotal == 0) ? (-1) : 0)));
					break;
				}
				switch (name)
				{
				case "パワートレイン":
					if (verdict == 0)
					{
						P_PassItemTotal++;
					}
					else if (verdict == 1)
					{
						P_CheckItemTotal++;
					}
					else if (verdict == 2)
					{
						P_NGItemTotal++;
					}
					groupStatus = ((P_NGItemTotal > 0) ? 2 : ((P_CheckItemTotal > 0) ? 1 : ((P_PassItemTotal == 0) ? (-1) : 0)));
					break;
				case "シャーシ":
					if (verdict == 0)
					{
						C_PassItemTotal++;
					}
					else if (verdict == 1)
					{
						C_CheckItemTotal++;
					}
					else if (verdict == 2)
					{
						C_NGItemTotal++;
					}
					groupStatus = ((C_NGItemTotal > 0) ? 2 : ((C_CheckItemTotal > 0) ? 1 : ((C_PassItemTotal == 0) ? (-1) : 0)));
					break;
				case "ボディ":
					if (verdict == 0)
					{
						B_PassItemTotal++;
					}
					else if (verdict == 1)
					{
						B_CheckItemTotal++;
					}
					else if (verdict == 2)
					{
						B_NGItemTotal++;
					}
					groupStatus = ((B_NGItemTotal > 0) ? 2 : ((B_CheckItemTotal > 0) ? 1 : ((B_PassItemTotal == 0) ? (-1) : 0)));
					break;
				case "その他":
					if (verdict == 0)
					{
						Other_PassItemTotal++;
					}
					else if (verdict == 1)
					{
						Other_CheckItemTotal++;
					}
					else if (verdict == 2)
					{
						Other_NGItemTotal++;
					}
					groupStatus = ((Other_NGItemTotal > 0) ? 2 : ((Other_CheckItemTotal > 0) ? 1 : ((Other_PassItemTotal == 0) ? (-1) : 0)));
					break;
				}
				InvalidateSystemStatus(row.name, status);
				InvalidateSystemStatus(name, groupStatus);
				row.name = name;
				UpdateSystemStatus();
			}
		}

		public void SystemItemStatusChanged(int index, int status)
		{
			fenmevik_report1_list row = listCurrent[index];
			int groupStatus = -1;
			int verdict = int.Parse(row.ok);
			if (status == verdict)
			{
				return;
			}
			switch (row.name)
			{
			case "パワートレイン":
				if (verdict == 0)
				{
					P_PassItemTotal--;
					switch (status)
					{
					case 1:
						P_CheckItemTotal++;
						break;
					case 2:
						P_NGItemTotal++;
						break;
					}
				}
				else if (verdict == 1)
				{
					P_CheckItemTotal--;
					switch (status)
					{
					case 0:
						P_PassItemTotal++;
						break;
					case 2:
						P_NGItemTotal++;
						break;
					}
				}
				else if (verdict == 2)
				{
					P_NGItemTotal--;
					switch (status)
					{
					case 0:
						P_PassItemTotal++;
						break;
					case 1:
						P_CheckItemTotal++;
						break;
					}
				}
				groupStatus = ((P_NGItemTotal > 0) ? 2 : ((P_CheckItemTotal > 0) ? (-1) : ((P_PassItemTotal == 0) ? 1 : 0)));
				break;
			case "シャーシ":
				if (verdict == 0)
				{
					C_PassItemTotal--;
					if (status == 1)
					{
						C_CheckItemTotal++;
					}
					else if (status == 2)
					{
						C_NGItemTotal++;
					}
				}
				else if (verdict == 1)
				{
					C_CheckItemTotal--;
					if (status == 0)
					{
						C_PassItemTotal++;
					}
					else if (status == 2)
					{
						C_NGItemTotal++;
					}
				}
				else if (verdict == 2)
				{
					C_NGItemTotal--;
					if (status == 0)
					{
						C_PassItemTotal++;
					}
					else if (status == 1)
					{
						C_CheckItemTotal++;
					}
				}
				groupStatus = ((C_NGItemTotal > 0) ? 2 : ((C_CheckItemTotal > 0) ? (-1) : ((C_PassItemTotal == 0) ? 1 : 0)));
				break;
			case "ボディ":
				if (verdict == 0)
				{
					B_PassItemTotal--;
					if (status == 1)
					{
						B_CheckItemTotal++;
					}
					else if (status == 2)
					{
						B_NGItemTotal++;
					}
				}
				else if (verdict == 1)
				{
					B_CheckItemTotal--;
					if (status == 0)
					{
						B_PassItemTotal++;
					}
					else if (status == 2)
					{
						B_NGItemTotal++;
					}
				}
				else if (verdict == 2)
				{
					B_NGItemTotal--;
					if (status == 0)
					{
						B_PassItemTotal++;
					}
					else if (status == 1)
					{
						B_CheckItemTotal++;
					}
				}
				groupStatus = ((B_NGItemTotal > 0) ? 2 : ((B_CheckItemTotal > 0) ? (-1) : ((B_PassItemTotal == 0) ? 1 : 0)));
				break;
			case "その他":
				if (verdict == 0)
				{
					Other_PassItemTotal--;
					if (status == 1)
					{
						Other_CheckItemTotal++;
					}
					else if (status == 2)
					{
						Other_NGItemTotal++;
					}
				}
				else if (verdict == 1)
				{
					Other_CheckItemTotal--;
					if (status == 0)
					{
						Other_PassItemTotal++;
					}
					else if (status == 2)
					{
						Other_NGItemTotal++;
					}
				}
				else if (verdict == 2)
				{
					Other_NGItemTotal--;
					if (status == 0)
					{
						Other_PassItemTotal++;
					}
					else if (status == 1)
					{
						Other_CheckItemTotal++;
					}
				}
				groupStatus = ((Other_NGItemTotal > 0) ? 2 : ((Other_CheckItemTotal > 0) ? (-1) : ((Other_PassItemTotal == 0) ? 1 : 0)));
				break;
			}
			row.ok = status.ToString();
			InvalidateSystemStatus(row.name, groupStatus);
			UpdateSystemStatus();
		}

		private void CbBoxUserName_DropDownClosed(object sender, EventArgs e)
		{
			cbBoxUserName.ForeColor = Color.Blue;
		}

		private void CbBoxUserName_DropDown(object sender, EventArgs e)
		{
			cbBoxUserName.ForeColor = Color.Blue;
		}

		private void CbBoxUserName_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void UpdateSystemStatus()
		{
			P_Status = ((P_NGItemTotal > 0) ? 2 : ((P_CheckItemTotal > 0) ? 1 : ((P_PassItemTotal == 0) ? (-1) : 0)));
			if (P_Status == -1)
			{
				labelP_GroupStatus.Text = "";
				if (DebugMode)
				{
					Label label = labelP_GroupStatus;
					label.Text = label.Text + " " + P_PassItemTotal.ToString() + " ";
					Label label2 = labelP_GroupStatus;
					label2.Text = label2.Text + P_CheckItemTotal.ToString() + " ";
					Label label3 = labelP_GroupStatus;
					label3.Text += P_NGItemTotal.ToString();
					labelP_GroupStatus.ForeColor = Color.Blue;
				}
			}
			else
			{
				labelP_GroupStatus.ForeColor = ((P_Status != 2) ? ((P_Status == 0) ? Color.Green : Color.Red) : Color.Black);
				labelP_GroupStatus.Text = ((P_Status == 2) ? "NG" : ((P_Status == 0) ? "OK" : "CHECK"));
				if (DebugMode)
				{
					labelP_GroupStatus.Text = ((P_Status == 0) ? "" : "");
					Label label4 = labelP_GroupStatus;
					label4.Text = label4.Text + " " + P_PassItemTotal.ToString() + " ";
					Label label5 = labelP_GroupStatus;
					label5.Text = label5.Text + P_CheckItemTotal.ToString() + " ";
					Label label6 = labelP_GroupStatus;
					label6.Text = label6.Text + P_NGItemTotal.ToString() + " ";
				}
			}
			C_Status = ((C_NGItemTotal > 0) ? 2 : ((C_CheckItemTotal > 0) ? 1 : ((C_PassItemTotal == 0) ? (-1) : 0)));
			if (C_Status == -1)
			{
				labelC_GroupStatus.Text = "";
				if (DebugMode)
				{
					Label label7 = labelC_GroupStatus;
					label7.Text = label7.Text + " " + C_PassItemTotal.ToString() + " ";
					Label label8 = labelC_GroupStatus;
					label8.Text = label8.Text + C_CheckItemTotal.ToString() + " ";
					Label label9 = labelC_GroupStatus;
					label9.Text += C_NGItemTotal.ToString();
					labelC_GroupStatus.ForeColor = Color.Blue;
				}
			}
			else
			{
				labelC_GroupStatus.ForeColor = ((C_Status != 2) ? ((C_Status == 0) ? Color.Green : Color.Red) : Color.Black);
				labelC_GroupStatus.Text = ((C_Status == 2) ? "NG" : ((C_Status == 0) ? "OK" : "CHECK"));
				if (DebugMode)
				{
					labelC_GroupStatus.Text = ((C_Status == 0) ? "" : "");
					Label label10 = labelC_GroupStatus;
					label10.Text = label10.Text + " " + C_PassItemTotal.ToString() + " ";
					Label label11 = labelC_GroupStatus;
					label11.Text = label11.Text + C_CheckItemTotal.ToString() + " ";
					Label label12 = labelC_GroupStatus;
					label12.Text = label12.Text + C_NGItemTotal.ToString() + " ";
				}
			}
			B_Status = ((B_NGItemTotal > 0) ? 2 : ((B_CheckItemTotal > 0) ? 1 : ((B_PassItemTotal == 0) ? (-1) : 0)));
			if (B_Status == -1)
			{
				labelB_GroupStatus.Text = "";
				if (DebugMode)
				{
					Label label13 = labelB_GroupStatus;
					label13.Text = label13.Text + " " + B_PassItemTotal.ToString() + " ";
					Label label14 = labelB_GroupStatus;
					label14.Text = label14.Text + B_CheckItemTotal.ToString() + " ";
					Label label15 = labelB_GroupStatus;
					label15.Text += B_NGItemTotal.ToString();
					labelB_GroupStatus.ForeColor = Color.Blue;
				}
			}
			else
			{
				labelB_GroupStatus.ForeColor = ((B_Status != 2) ? ((B_Status == 0) ? Color.Green : Color.Red) : Color.Black);
				labelB_GroupStatus.Text = ((B_Status == 2) ? "NG" : ((B_Status == 0) ? "OK" : "CHECK"));
				if (DebugMode)
				{
					labelB_GroupStatus.Text = ((B_Status == 0) ? "" : "");
					Label label16 = labelB_GroupStatus;
					label16.Text = label16.Text + " " + B_PassItemTotal.ToString() + " ";
					Label label17 = labelB_GroupStatus;
					label17.Text = label17.Text + B_CheckItemTotal.ToString() + " ";
					Label label18 = labelB_GroupStatus;
					label18.Text = label18.Text + B_NGItemTotal.ToString() + " ";
				}
			}
			Other_Status = ((Other_NGItemTotal > 0) ? 2 : ((Other_CheckItemTotal > 0) ? 1 : ((Other_PassItemTotal == 0) ? (-1) : 0)));
			if (Other_Status == -1)
			{
				labelOther_GroupStatus.Text = "";
				if (DebugMode)
				{
					Label label19 = labelOther_GroupStatus;
					label19.Text = label19.Text + " " + Other_PassItemTotal.ToString() + " ";
					Label label20 = labelOther_GroupStatus;
					label20.Text = label20.Text + Other_CheckItemTotal.ToString() + " ";
					Label label21 = labelOther_GroupStatus;
					label21.Text += Other_NGItemTotal.ToString();
					labelOther_GroupStatus.ForeColor = Color.Blue;
				}
				return;
			}
			labelOther_GroupStatus.ForeColor = ((Other_Status != 2) ? ((Other_Status == 0) ? Color.Green : Color.Red) : Color.Black);
			labelOther_GroupStatus.Text = ((Other_Status == 2) ? "NG" : ((Other_Status == 0) ? "OK" : "CHECK"));
			if (DebugMode)
			{
				labelOther_GroupStatus.Text = ((Other_Status == 0) ? "" : "");
				Label label22 = labelOther_GroupStatus;
				label22.Text = label22.Text + " " + Other_PassItemTotal.ToString() + " ";
				Label label23 = labelOther_GroupStatus;
				label23.Text = label23.Text + Other_CheckItemTotal.ToString() + " ";
				Label label24 = labelOther_GroupStatus;
				label24.Text = label24.Text + Other_NGItemTotal.ToString() + " ";
			}
		}

		private void InvalidateSystemStatus(string sysName, int itemStatus)
		{
			switch (sysName)
			{
			case "パワートレイン":
				if (itemStatus == -1)
				{
					labelP_GroupStatus.Text = "";
					break;
				}
				labelP_GroupStatus.ForeColor = ((itemStatus != 1) ? ((itemStatus == 0) ? Color.Green : Color.Black) : Color.Red);
				labelP_GroupStatus.Text = ((itemStatus == 1) ? "CHECK" : ((itemStatus == 0) ? "OK" : "NG"));
				break;
			case "シャーシ":
				if (itemStatus == -1)
				{
					labelC_GroupStatus.Text = "";
					break;
				}
				labelC_GroupStatus.ForeColor = ((itemStatus != 1) ? ((itemStatus == 0) ? Color.Green : Color.Black) : Color.Red);
				labelC_GroupStatus.Text = ((itemStatus == 1) ? "CHECK" : ((itemStatus == 0) ? "OK" : "NG"));
				break;
			case "ボディ":
				if (itemStatus == -1)
				{
					labelB_GroupStatus.Text = "";
					break;
				}
				labelB_GroupStatus.ForeColor = ((itemStatus != 1) ? ((itemStatus == 0) ? Color.Green : Color.Black) : Color.Red);
				labelB_GroupStatus.Text = ((itemStatus == 1) ? "CHECK" : ((itemStatus == 0) ? "OK" : "NG"));
				break;
			case "その他":
				if (itemStatus == -1)
				{
					labelOther_GroupStatus.Text = "";
					break;
				}
				labelOther_GroupStatus.ForeColor = ((itemStatus != 1) ? ((itemStatus == 0) ? Color.Green : Color.Black) : Color.Red);
				labelOther_GroupStatus.Text = ((itemStatus == 1) ? "CHECK" : ((itemStatus == 0) ? "OK" : "NG"));
				break;
			}
		}

		private void CbBoxSampleIndex_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!isG2RLoaded[0])
			{
				return;
			}
			int selectedIndex = cbBoxSampleIndex.comboBox.SelectedIndex;
			currentIdx[0] = selectedIndex;
			slider.labelMin.Text = currentIdx[0].ToString();
			int count = g2r[0].listItem.Count;
			for (int i = 0; i < count; i++)
			{
				DrawItem(i, selectedIndex);
			}
			List<int> checkedIndex = listEngine.GetCheckedIndex();
			initCheckedList(checkedIndex.Count);
			int index_draw = 0;
			foreach (int index in checkedIndex)
			{
				DrawSelectedListItem(index, index_draw, currentIdx[0]);
				index_draw++;
			}
		}

		private void Window_report_0_1_02_Load(object sender, EventArgs e)
		{
			UpdateCarInfoToScreen();
		}

		private void PanelAddCar_ClickClose(object sender, EventArgs e)
		{
			SindanContext.GetCurrentContext().hideTransBackground();
		}

		private void CarInfo_Comment_Tab_TabChanged(object sender, EventArgs e)
		{
			if (tab_carinfo_comment.Selected == 0)
			{
				labelCustomerNameTitle.Visible = true;
				textBoxCustomerName.Visible = true;
				labelUserNameTitle.Visible = false;
				cbBoxUserName.Visible = false;
			}
			else
			{
				labelCustomerNameTitle.Visible = false;
				textBoxCustomerName.Visible = false;
				labelUserNameTitle.Visible = true;
				cbBoxUserName.Visible = true;
			}
		}

		private void PanelSearchCar_ClickClose(object sender, EventArgs e)
		{
			SindanContext.GetCurrentContext().hideTransBackground();
		}

		private void BtnFileRead_Click(object sender, EventArgs e)
		{
			if (tab.Selected == 0)
			{
                OpenDTC("");
            }
			else if (tab.Selected == 1)
			{
				btnAdd_Click(this, new EventArgs());
			}
			else
			{
                OpenIMG("");

			}
			
		}

		private void BtnCarSearch_Click(object sender, EventArgs e)
		{
			panelSearchCar.initList();
			SindanContext.GetCurrentContext().showUsingTransBackground(this, panelSearchCar);
		}

		private void BtnCarReg_Click(object sender, EventArgs e)
		{
			panelAddCar.ClearData();
			SindanContext.GetCurrentContext().showUsingTransBackground(this, panelAddCar);
		}

		private bool isLengthOkay(byte[] barr, int length)
		{
			int byteCount = barr.Length;
			int limit = length * 2;
			int wideCount = 0;
			for (int i = 0; i < barr.Length; i++)
			{
				if (i % 2 == 1 && barr[i] != 0)
				{
					wideCount++;
				}
			}
			if (limit < wideCount * 2 + (byteCount - wideCount * 2) / 2)
			{
				return false;
			}
			return true;
		}

		private void box_TextChanged(object sender, EventArgs e)
		{
		}

		public int GetSelectedListItemDataIndex(int index)
		{
			if (index >= 0 && index < listSelected.Rows.Count)
			{
				return listEngine.FindIndexWithName(listSelected.Get_Item_Name(index));
			}
			return -1;
		}

		private void list_ListChecked(int number, bool state)
		{
			int selectedRow = -1;
			if (listSelected.Rows.Count > 0)
			{
				selectedRow = listSelectedIndex.IndexOf(number);
			}
			if (selectedRow >= 0 && listSelected.GetCheck(selectedRow) != state)
			{
				listSelected.Rows.RemoveAt(selectedRow);
				listSelectedIndex.RemoveAt(selectedRow);
				if (listSelected.Rows.Count == 0)
				{
					listSelected.checkedAll = false;
					listSelected.InvalidateCell(0, -1);
				}
			}
			else
			{
				if (selectedRow >= 0 || !state)
				{
					return;
				}
				if (!isG2RLoaded[0])
				{
					return;
				}
				fenmevik.Common.G2RItem g2RItem = g2r[0].listItem[number];
				string value = g2RItem.gstrData[currentIdx[0]];
				string desc = g2RItem.strDesc.Trim(' ', '\0');
				string unit = g2RItem.strUnit.Trim(' ', '\0');
				int i;
				for (i = 0; i < listSelected.Rows.Count && listSelectedIndex[i] <= g2RItem.index; i++)
				{
				}
				listSelected.Insert_Engine(i, false, "", "", "");
				listSelected.SetEngine(0, i, true, desc, "", "", value, unit);
				listSelectedIndex.Insert(i, g2RItem.index);
			}
		}

		private void listSelected_ListChecked(int number, bool state)
		{
			if (state)
			{
				string name = listSelected.Get_Item_Name(number);
				int index = listSelectedIndex[number];
				listEngine.SetUnCheck(index);
			}
		}

		private void listSelected_ListUnCheckedALL(object sender)
		{
			listSelected.Clear();
			listSelectedIndex.Clear();
			listEngine.SetUncheckAll();
			listSelected.SetCheckAllStatus(false);
			listEngine.SetCheckAllStatus(false);
		}

		private void listSelected_ListCheckedALL(object sender)
		{
			listSelectedIndex.Clear();
			listEngine.SetCheckAllStatus(false);
		}

		private void listEngine_ListUnCheckedALL(object sender)
		{
			listSelected.Clear();
			listSelectedIndex.Clear();
			listSelected.SetCheckAllStatus(false);
		}

		private void listEngine_ListCheckedALL(object sender)
		{
			listSelected.SetCheckAllStatus(true);
		}

		private void btnFinish_Click(object sender, EventArgs e)
		{
			fenmevik.Common.imessage msg = new fenmevik.Common.imessage("", "完了をするとレポートは編集が出来なくなります。\nOKボタンを押すと完了させます。", fenmevik.Common.imessage.iIMessageButtons.OKCANCEL);
			DialogResult dialogResult = msg.ShowDialog();
			if (dialogResult == DialogResult.Cancel)
			{
				return;
			}
			if (save(true))
			{
				Close();
			}
		}

		private void window_report_Shown(object sender, EventArgs e)
		{
			PrepareShowReport();
			FindUser();
			reload_list();
		}

		private void window_report_FormClosing(object sender, FormClosingEventArgs e)
		{
			listSindan.Dispose();
			listEngine.Dispose();
			listSelected.Dispose();
		}

		private void slider_SliderValueChanged(int value)
		{
			if (!isG2RLoaded[0])
			{
				return;
			}
			currentIdx[0] = value;
			slider.labelMin.Text = currentIdx[0].ToString();
			int count = g2r[0].listItem.Count;
			for (int i = 0; i < count; i++)
			{
				DrawItem(i, value);
			}
			List<int> checkedIndex = listEngine.GetCheckedIndex();
			initCheckedList(checkedIndex.Count);
			int index_draw = 0;
			foreach (int index in checkedIndex)
			{
				DrawSelectedListItem(index, index_draw, currentIdx[0]);
				index_draw++;
			}
		}

		private bool CheckDTCPath()
		{
			string path = Common.Data.PathDTCFolder();
			if (!Directory.Exists(path))
			{
				return false;
			}
			int found = 0;
			DirectoryInfo directoryInfo = new DirectoryInfo(path);
			foreach (FileInfo item in directoryInfo.EnumerateFiles())
			{
				if (item.Extension.Equals(".txt") && item.FullName.Contains("DTC"))
				{
					found++;
					break;
				}
			}
			if (found == 0)
			{
				return false;
			}
			return true;
		}

		private bool CheckIMGPath()
		{
			string path = Common.Data.PathIMGFolder();
			if (!Directory.Exists(path))
			{
				return false;
			}
			int found = 0;
			DirectoryInfo directoryInfo = new DirectoryInfo(path);
			foreach (FileInfo item in directoryInfo.EnumerateFiles())
			{
				if (item.Extension.Equals(".jpg"))
				{
					found++;
					break;
				}
			}
			if (found == 0)
			{
				return false;
			}
			return true;
		}

		private bool CheckGTRPath()
		{
			string path = Common.Data.PathG2RFolder();
			if (!Directory.Exists(path))
			{
				return false;
			}
			int found = 0;
			DirectoryInfo directoryInfo = new DirectoryInfo(path);
			foreach (FileInfo item in directoryInfo.EnumerateFiles())
			{
				if (item.Extension.Equals(".GTR"))
				{
					found++;
					break;
				}
			}
			if (found == 0)
			{
				return false;
			}
			return true;
		}

	}
}
