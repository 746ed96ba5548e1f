using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace fenmevik
{
	/// <summary>
	/// Holds one result row: a status code, a name, an error code and a comment.
	/// </summary>
	public class fenmevik_print_report1_system_data
	{
		public int m_Status;
		public string m_Name = "";
		public string m_ErrorCode = "";
		public string m_Comment = "";
	
		public fenmevik_print_report1_system_data()
		{

		}

		public fenmevik_print_report1_system_data(string textName, int status, string textErrorCode, string textComment)
		{
			FillData(textName, status, textErrorCode, textComment);
		}
		public void FillData(string textName, int status, string textErrorCode, string textComment)
		{
			m_Name = textName;
			m_Status = status;
			m_ErrorCode = textErrorCode;
			m_Comment = textComment;
		}
	}

	/// <summary>
	/// Holds a group name together with one system result.
	/// </summary>
	public class fenmevik_print_report1_group_data
	{
		public string m_GroupName = "";
		public fenmevik_print_report1_system_data m_SystemData = new fenmevik_print_report1_system_data();

		public fenmevik_print_report1_group_data()
		{

		}

		public fenmevik_print_report1_group_data(string textGroupName, string textName, int status, string textErrorCode, string textComment)
		{
			FillData(textGroupName, textName, status, textErrorCode, textComment);
		}
		public void FillData(string textGroupName, string textName, int status, string textErrorCode, string textComment)
		{
			m_GroupName = textGroupName;
			m_SystemData.FillData(textName, status, textErrorCode, textComment);
		}
	}

	/// <summary>
	/// Holds the cell layout for page one and the later-page table, along with the icons the
	/// setters place into those cells.
	/// </summary>
	public class fenmevik_print_report1_page_content
	{
		// 1 페이지 프린팅 내용.
		Bitmap m_CheckIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\result-01.png"));
		Bitmap m_PassIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\result-02.png"));
		Bitmap m_NGIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\result-03.png"));

		Bitmap m_GroupCheckImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\result-triangle-01.png"));
		Bitmap m_GroupPassImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\result-circle-01.png"));
		Bitmap m_GroupNGImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\result-cross-01.png"));

		Bitmap m_ItemCheckImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\triangle-S.png"));
		Bitmap m_ItemPassImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\circle-S.png"));
		Bitmap m_ItemNGImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\cross-S.png"));

		Bitmap m_RecoderIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\Recorder.png"));
		Bitmap m_WhiteCarIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\WhiteCar.png"));
		Bitmap m_BlackCarIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\BlackCar.png"));
		Bitmap m_EtcIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\Etc.png"));
		Bitmap m_PassCheckIconImg = new Bitmap(Common.Data.MapPath(Common.Data.PathApplication() + "\\Images\\PassCheck.png"));

		report_image_cell m_CheckPassIconCell;
		report_image_cell m_PassCheckDefImgCell;
		report_text_cell m_OverallCommentCell;
		report_text_cell m_CustomerOrderTitleCell, m_CustomerOrderCell;

		List<List<report_cell>> m_GroupTableCells = new List<List<report_cell>>();
		List<List<report_cell>> m_OtherSystemTableCells = new List<List<report_cell>>();

		List<List<report_cell>> m_OtherPageTableCells = new List<List<report_cell>>();

		public BasicDrawingTable mGroupTable = new BasicDrawingTable(fenmevik_print_report.mTableLineColor);
		public BasicDrawingTable mOtherSystemTable = new BasicDrawingTable(fenmevik_print_report.mTableLineColor);

		public BasicDrawingTable mOtherPageTable = new BasicDrawingTable(fenmevik_print_report.mTableLineColor);
		public BasicDrawingTable mCustomerOrderTable = new BasicDrawingTable(fenmevik_print_report.mTableLineColor);

		public bool DebugMode = false;

		/// <summary>
		/// Page-one and later-page layouts are both built here, so every setter can be called right
		/// after construction.
		/// </summary>
		public fenmevik_print_report1_page_content()
		{
			// 이미지 로딩 후 이미지에 색 변경.
			m_CheckIconImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);
			m_PassIconImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);

			m_GroupCheckImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);
			m_GroupPassImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);

			m_ItemCheckImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);
			m_ItemPassImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);

			m_RecoderIconImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);
			m_WhiteCarIconImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);
			m_BlackCarIconImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);
			m_EtcIconImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);
			m_PassCheckIconImg.MakeTransparent(fenmevik_print_report.mPrintImagesBackgroundColor);

			prepare_to_print_page_one();

			prepare_to_print_other_page();
		}

		// Die Group 별로 표시되는 첫 번째 페이지 표 만들기.
		private void create_group_table()
		{
			// Six x positions make five columns. Column 0 is 77 wide for the titles, and columns 1
			// to 4 are 189 wide each. The outer borders are 2 thick and the inner lines are 1.
			float[] arrX = { 45.0f, 122.0f, 311.0f, 500.0f, 689.0f, 878.0f };
			float[] arrXLine = { 2, 1, 1, 1, 1, 2 };
			bool[] bArrXLine = { true, true, true, true, true, true };
			
			mGroupTable.Set_X_Coordinates(arrX, arrXLine, bArrXLine);

			// Four y positions make three rows: a 51-unit name row, a 92-unit picture row and a
			// 57-unit row for the error text, the three cells create_group_table_column_cells
			// builds in each column.
			float[] arrY = { 187.0f, 238.0f, 330.0f, 387.0f };
			float[] arrYLine = { 2, 1, 1, 2 };
			bool[] bArrYLine = { true, true, true, true };

			mGroupTable.Set_Y_Coordinates(arrY, arrYLine, bArrYLine);
		}

		private void create_group_table_column_cells(int columnIndex)
		{
			// 지정된 열의 세 개 셀을 만든다.
			List<report_cell> cells;
			report_text_cell cell;
			report_image_cell imageCell;
			string fontName = Properties.Resources.DefaultFont;
			string boldFontName = Properties.Resources.DefaultFont;
			float titleTextSize = 18.0f, summaryTextSize = 9.0f;
			float textSize = 12.0f;
			int i;

			// Die Group 테이블의 첫 번째 세로 줄 즉 0열은 완성된 타이틀 문구 부터 아래 3x2 육면체 이미지 표시 문구까지 세로로 3개 셀 추가.
			if (0 == columnIndex)
			{
				cells = new List<report_cell>();

				for (i = 0; i < 3; i++)					
				{
					RectangleF rectf = mGroupTable.GetCellRectF(i, columnIndex);
					float leftMargin = 10.0f, topMargin = 5.0f, rightMargin = 10.0f, bottomMargin = 5.0f;
					bool bLineOnOff = (0 == i) ? true : false;

					cell = new report_text_cell(rectf, leftMargin, topMargin, rightMargin, bottomMargin, bLineOnOff, ((0 == i) ? fenmevik_print_report.m_HeaderCellsBckgrdFillColor : fenmevik_print_report.m_BckgrdFillColor));
					// Title-column cells start empty and are filled by
					// set_group_table_title_column_text. Only the top cell has its line turned on.
					cell.AddText("", fontName, textSize + 1, 5f, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, true, false);

					cells.Add(cell);
				}

				m_GroupTableCells.Add(cells);
			}
			// Die Group 테이블의 나머지는 이름-이미지-문구 로 세로로 3개 셀 추가.
			else
			{
				cells = new List<report_cell>();

				// 1열 Die Group 명 제목 문구.
				cell = new report_text_cell(mGroupTable.GetCellRectF(0, columnIndex), 5f, 5f, 5f, 5f, true, fenmevik_print_report.m_HeaderCellsBckgrdFillColor);
				cell.AddText("", fontName, titleTextSize, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, false, false);

				cells.Add(cell);

				{
					// 2열 Die Group 의 이미지.
					imageCell = new report_image_cell(mGroupTable.GetCellRectF(1, columnIndex), 0f, 0f, 0f, 0f, false, fenmevik_print_report.m_BckgrdFillColor);
					switch (columnIndex)
					{
						case 1:
							imageCell.AddImage(m_RecoderIconImg, false, StringAlignment.Center, StringAlignment.Center);
							break;
						case 2:
							imageCell.AddImage(m_WhiteCarIconImg, false, StringAlignment.Center, StringAlignment.Center);
							break;
						case 3:
							imageCell.AddImage(m_BlackCarIconImg, false, StringAlignment.Center, StringAlignment.Center);
							break;
						default: // case 4:
							imageCell.AddImage(m_EtcIconImg, false, StringAlignment.Center, StringAlignment.Center);
							break;

					}
					// A blank 150x150 image is added as slot 1. set_group_table_column_data later
					// replaces it with the status icon drawn over the group picture.
					imageCell.AddImage(new Bitmap(150, 150), false, StringAlignment.Center, StringAlignment.Center);

					cells.Add(imageCell);

					// 3열 Die Group 이상표시 문구.
					cell = new report_text_cell(mGroupTable.GetCellRectF(2, columnIndex), 5f, 18f, 5f, 15f, false, fenmevik_print_report.m_BckgrdFillColor);
					cell.AddText("", boldFontName, textSize + 5, -2f, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, true, false);

					cells.Add(cell);
				}

				m_GroupTableCells.Add(cells);
			}
		}

		public void set_group_table_title_column_text(string[] titleColumnTexts)
		{
			// 타이틀 문구 표기.
			int titleTextArrayCount = (titleColumnTexts.Length < m_GroupTableCells[0].Count) ? titleColumnTexts.Length : m_GroupTableCells[0].Count;
			report_text_cell cell;
			for (int i = 0; i < titleTextArrayCount; i++)
			{
				cell = (report_text_cell)m_GroupTableCells[0][i];
				cell.listText[0].m_Text = titleColumnTexts[i];
			}
		}

		public void set_group_table_column_data(int columnIndex, string textGroupName, string textSystemName, int status, string textErrorCode, string textComment)
		{
			// columnIndex==0 열은 테이블 제목 열 이므로 제외.
			if (columnIndex <= 0 || columnIndex >= 5)
				return;

			// 첫 번째 셀. DieGroup 명칭 데이터.
			report_text_cell cell = (report_text_cell)m_GroupTableCells[columnIndex][0];
			cell.listText[0].m_Text = textGroupName;

			// 두 번째 셀. DieGroup 체크-패스-NG 이미지 데이터.
			report_image_cell imageCell = (report_image_cell)m_GroupTableCells[columnIndex][1];
			// The icon goes into slot 1, not 0: slot 0 holds the group picture added in
			// create_group_table_column_cells, and slot 1 is the 150x150 placeholder that is
			// overwritten here. Status 0 is pass, 1 is check, -1 is no result, and any other value
			// is NG.
			if (Program.mbNoItemSystemPassMarkPrint)
			{
				// With mbNoItemSystemPassMarkPrint set, a group with no result (-1) prints the
				// pass mark instead of staying blank.
				imageCell.listImage[1].m_Img = (status == -1 || status == 0) ? m_GroupPassImg : (status == 1) ? m_GroupCheckImg : m_GroupNGImg;
			}
			else
			{
				// Without the flag, -1 leaves slot 1 null, so only the group picture shows.
				imageCell.listImage[1].m_Img = (status == -1) ? null : (status == 1) ? m_GroupCheckImg : (status == 0) ? m_GroupPassImg : m_GroupNGImg;
			}
			
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			imageCell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;

			// 세 번째 셀. DieGroup 문구 데이터.
			cell = (report_text_cell)m_GroupTableCells[columnIndex][2];
			cell.listText[0].m_Text = textErrorCode;
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			cell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;
		}
		
		private void prepare_to_print_group_table()
		{
			// 그룹 표 준비.
			create_group_table();
			// Clearing first keeps the list index equal to the column index, which
			// print_group_table_column and the setters rely on.
			m_GroupTableCells.Clear();
			// Die Group 표 열 별 세로 줄 한줄씩 셀 객체 만들기.
			for (int columnIndex = 0; columnIndex < (int)mGroupTable.GetSize().Width; columnIndex++)
			{
				create_group_table_column_cells(columnIndex);
			}
		}

		/// <summary>
		/// Prints the three cells of one group column in the order they were built.
		/// </summary>
		public void print_group_table_column(int columnIndex, PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
		{
			foreach (report_cell cell in m_GroupTableCells[columnIndex])
			{
				cell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
			}
		}

		// 다른 시스템들 결과까지 포함하여 표시되는 첫 번째 페이지 표 만들기.
		private void create_other_system_table()
		{
			// Five x positions make four columns: name, icon, code and comment, ending at 878 to
			// leave room for the right-hand boxes of page one.
			float[] arrX = { 45.0f, 150.0f, 220.0f, 320.0f, 878.0f  };
			float[] arrXLine = { 2, 1, 1, 1, 2 };
			bool[] bArrXLine = { true, true, true, true, true };

			mOtherSystemTable.Set_X_Coordinates(arrX, arrXLine, bArrXLine);

			// Horizontal lines are appended in order: the header top at 411, nine lines from 441
			// in 38-unit steps, then a bold bottom line at 441 + 38*9 = 783. That gives one
			// 30-unit header row and nine data rows.
			mOtherSystemTable.Add_Y_Coordinate(411, 2, true);

			int i = 0;
			float fHeight = 38;
			// 표에 내용이 자동 삽입될 수 있도록 모든 줄을 다 만든다.
			for (; i < 9; i++)
			{
				mOtherSystemTable.Add_Y_Coordinate(441 + (fHeight * i), 1, true);
			}

			mOtherSystemTable.Add_Y_Coordinate(441 + (fHeight * i), 2, true);
		}

		private void create_other_system_table_row_cells(int rowIndex)
		{
			// 지정된 행의 네 개 셀을 만든다.
			List<report_cell> cells;
			report_text_cell cell;
			report_image_cell imageCell;
			string fontName = Properties.Resources.DefaultFont;
			string boldFontName = Properties.Resources.DefaultFont;
			float titleTextSize = 12.0f;
			float textSize = 11.0f;

			int i;

			// Die Group 테이블의 첫 번째 세로 줄 즉 0행은 완성된 타이틀 문구 부터 아래 3x2 육면체 이미지 표시 문구까지 세로로 3개 셀 추가.
			if (0 == rowIndex)
			{
				cells = new List<report_cell>();

				for (i = 0; i < 4; i++)
				{
					cell = new report_text_cell(mOtherSystemTable.GetCellRectF(rowIndex, i), 5f, 8f, 5f, 5f, true, fenmevik_print_report.m_HeaderCellsBckgrdFillColor);
					cell.AddText("", fontName, titleTextSize, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, false, false);

					cells.Add(cell);
				}

				m_OtherSystemTableCells.Add(cells);
			}
			// Die Group 테이블의 나머지는 이름-이미지-문구 로 세로로 3개 셀 추가.
			else
			{
				cells = new List<report_cell>();

				for (i = 0; i < 4; i++)
				{
					// Die Group 의 의 이름-이미지-문구 시스템별 note 추가.
					if (0 == i || 3 == i)
					{
						// 1행 Systme 명.
						cell = new report_text_cell(mOtherSystemTable.GetCellRectF(rowIndex, i), 5f, 17f, 5f, 13f, false, fenmevik_print_report.m_BckgrdFillColor);
						cell.AddText("", boldFontName, textSize, 3, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, true, false);

						cells.Add(cell);
					}
					else if (2 == i)
					{
						// 3행 Die Group 이상표시 문구.
						cell = new report_text_cell(mOtherSystemTable.GetCellRectF(rowIndex, i), 5f, 17f, 5f, 13f, false, fenmevik_print_report.m_BckgrdFillColor);
						cell.AddText("", boldFontName, textSize, -3f, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, true, false);

						cells.Add(cell);
					}
					else if (1 == i)
					{
						// 2행 Die Group 의 이미지.
						imageCell = new report_image_cell(mOtherSystemTable.GetCellRectF(rowIndex, i), 3f, 3f, 3f, 3f, false, fenmevik_print_report.m_BckgrdFillColor);
						// This blank image is slot 0, which the row-data setter replaces with the
						// status icon. It is aligned Far, unlike the same cell on later pages.
						imageCell.AddImage(new Bitmap(150, 150), false, StringAlignment.Center, StringAlignment.Far);

						cells.Add(imageCell);
					}
				}

				m_OtherSystemTableCells.Add(cells);
			}
		}

		public void set_other_system_table_title_row_text(string[] titleRowTexts)
		{
			// 타이틀 문구 표기.
			int titleTextArrayCount = (titleRowTexts.Length < m_OtherSystemTableCells[0].Count) ? titleRowTexts.Length : m_OtherSystemTableCells[0].Count;
			report_text_cell cell;
			for (int i = 0; i < titleTextArrayCount; i++)
			{
				cell = (report_text_cell)m_OtherSystemTableCells[0][i];
				cell.listText[0].m_Text = titleRowTexts[i];
			}
		}

		public void set_other_system_table_row_data(int rowIndex, string textSystemName, int status, string textErrorCode, string textComment)
		{
			// rowIndex==0 행은 테이블 제목 행 이므로 제외.
			if (rowIndex <= 0 || rowIndex >= 10)
				return;

			// 첫 번째 셀. 시스템 명칭 데이터.
			report_text_cell cell = (report_text_cell)m_OtherSystemTableCells[rowIndex][0];
			cell.listText[0].m_Text = textSystemName;
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			cell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;

			// 두 번째 셀. DieGroup 체크-패스-NG 이미지 데이터.
			report_image_cell imageCell = (report_image_cell)m_OtherSystemTableCells[rowIndex][1];
			// Same status mapping as the group icon, but -1 always leaves the cell blank here; the
			// mbNoItemSystemPassMarkPrint flag is not consulted.
			imageCell.listImage[0].m_Img = (status == -1) ? null : (status == 1) ? m_ItemCheckImg : (status == 0) ? m_ItemPassImg : m_ItemNGImg;

			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			imageCell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;
			
			// 세 번째 셀. DieGroup 문구 데이터.
			cell = (report_text_cell)m_OtherSystemTableCells[rowIndex][2];
			cell.listText[0].m_Text = textErrorCode;
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			cell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;

			// 네 번째 셀. DieGroup comment 데이터.
			cell = (report_text_cell)m_OtherSystemTableCells[rowIndex][3];
			cell.listText[0].m_Text = textComment;
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			cell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;
		}

		private void prepare_to_print_other_system_table()
		{
			// 그룹 표 준비.
			create_other_system_table();
			// Clearing first keeps the list index equal to the row index.
			m_OtherSystemTableCells.Clear();
			// Die Group 표 열 별 세로 줄 한줄씩 셀 객체 만들기.
			for (int rowIndex = 0; rowIndex < (int)mOtherSystemTable.GetSize().Height; rowIndex++)
			{
				create_other_system_table_row_cells(rowIndex);
			}
		}

		/// <summary>
		/// Prints the four cells of one row; rowIndex must be below the number of rows built.
		/// </summary>
		public void print_other_system_table_row(int rowIndex, PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
		{
			foreach (report_cell cell in m_OtherSystemTableCells[rowIndex])
			{
				cell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
			}
		}

		// 첫 번째 페이지 Pass-Check 용 이미지 준비.
		private void prepare_to_print_check_pass_icon()
		{
			m_CheckPassIconCell = new report_image_cell(RectangleF.FromLTRB(903.0f, 178.0f, 1130.0f, 361.0f), 0.0f, 0.0f, 0.0f, 0.0f, false, fenmevik_print_report.m_BckgrdFillColor);
			m_CheckPassIconCell.AddImage(new Bitmap(210, 160), false, StringAlignment.Center, StringAlignment.Center);

			m_PassCheckDefImgCell = new report_image_cell(RectangleF.FromLTRB(903.0f, 759.0f, 1130.0f, 784.0f), 0.0f, 0.0f, 0.0f, 0.0f, false, fenmevik_print_report.m_BckgrdFillColor);
			m_PassCheckDefImgCell.AddImage(m_PassCheckIconImg, false, StringAlignment.Center, StringAlignment.Center);
		}

		// 첫 번째 페이지 Pass-Check 용 이미지 설정.
		public void set_check_pass_icon(int overallStatus)
		{
			if (Program.mbNoItemSystemPassMarkPrint)
			{
				// With the flag set, no result (-1) prints the pass icon; otherwise the mapping is
				// 0 pass, 1 check, anything else NG.
				m_CheckPassIconCell.listImage[0].m_Img = (overallStatus == -1 || overallStatus == 0) ? m_PassIconImg : (overallStatus == 1) ? m_CheckIconImg : m_NGIconImg;
			}
			else
			{
				m_CheckPassIconCell.listImage[0].m_Img = (overallStatus == -1) ? null : (overallStatus == 1) ? m_CheckIconImg : (overallStatus == 0) ? m_PassIconImg : m_NGIconImg;
			}
		}

		public void prepare_to_print_overall_comment()
		{
			m_OverallCommentCell = new report_text_cell(RectangleF.FromLTRB(903.0f, 559.0f, 1128.0f, 734.0f), 5.0f, 10.0f, 5.0f, 15.0f, false, fenmevik_print_report.m_BckgrdFillColor);
			m_OverallCommentCell.AddText("", Properties.Resources.DefaultFont, 12.0f, 2f, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Near, false, true, false); 
		}

		public void set_overall_comment_text(string textTitle, string textOverallComment) // 첫 번째 페이지.
		{
			m_OverallCommentCell.listText[0].m_Text = textOverallComment;
		}

		public void prepare_to_print_order()
		{
			float[] arrX = { 903.0f, 1130.0f };
			float[] arrXLine = { 1, 1};
			bool[] bArrXLine = { false, false };

			mCustomerOrderTable.Set_X_Coordinates(arrX, arrXLine, bArrXLine);

			// Lines run from 363 to 363 + 24*7 = 531, giving seven 24-unit rows. The top line is
			// not drawn.
			mCustomerOrderTable.Add_Y_Coordinate(363, 0.5f, false);

			int i = 1;
			float fHeight = 24;
			for (; i < 7; i++)
			{
				mCustomerOrderTable.Add_Y_Coordinate(363 + (fHeight * i), 0.5f, true);
			}

			mCustomerOrderTable.Add_Y_Coordinate(363 + (fHeight * i), 0.5f, true);

			// head.
			m_CustomerOrderTitleCell = new report_text_cell(RectangleF.FromLTRB(0, 0, 0, 0), 5.0f, 2.0f, 5.0f, 0.0f, true, Color.Gray);
			m_CustomerOrderTitleCell.AddText("", Properties.Resources.DefaultFont, 13f, 0, FontStyle.Bold, Color.White, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, false, false);

			// tail.
			m_CustomerOrderCell = new report_text_cell(mCustomerOrderTable.GetCombinedCellRectF(0, 0, 7, 1), 0f, 10f, 0f, 0f, false, fenmevik_print_report.m_BckgrdFillColor);
			m_CustomerOrderCell.AddText("", Properties.Resources.DefaultFont, 12f, 12f, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Near, false, true, false);
		}

		public void set_order(string textTitle, string textOrder) // 첫 번째 페이지.
		{
			m_CustomerOrderTitleCell.listText[0].m_Text = textTitle;
			m_CustomerOrderCell.listText[0].m_Text = textOrder;
		}

		public void prepare_to_print_page_one()
		{
			// 첫 번째 페이지에서 그룹 표 프린트.
			prepare_to_print_group_table();
			// 첫 번째 페이지에서 다른 것들 프린트.
			prepare_to_print_other_system_table();
			prepare_to_print_check_pass_icon();
			
			// The icon starts out in the no-result state until set_check_pass_icon is called with
			// a real status.
			set_check_pass_icon(-1);
			prepare_to_print_overall_comment();
			prepare_to_print_order();
		}

		public void print_page_one_other_content(PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
		{
			// 체크-패스 아이콘 그리기
			m_CheckPassIconCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

			m_PassCheckDefImgCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

			// 항목별 코멘트 틀 그리기
			m_OverallCommentCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
			// 코멘트 틀 테두리 바로 그리기.
			m_OverallCommentCell.PrintCellRect(e, paperSizeZoomRatio, fenmevik_print_report.mTableLineColor, 0.5f, true, 10.0f);

			m_CustomerOrderTitleCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
			m_CustomerOrderCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

			// Serial Number 틀 바로 그리기.
			mCustomerOrderTable.Draw(e.Graphics, e.PageSettings.Color, paperSizeZoomRatio);
		}

		// 두 번째 이후 페이지 표 만들기.
		private void create_other_pages_table()
		{
			// 표 좌표 대입.
			float[] arrX = { 45.0f, 170.0f, 240.0f, 360.0f, 1125.0f};
			float[] arrXLine = { 2, 1, 1, 1, 2 };
			bool[] bArrXLine = { true, true, true, true, true };

			mOtherPageTable.Set_X_Coordinates(arrX, arrXLine, bArrXLine);

			// The header runs from 187 to 212. Fifteen lines follow at 38-unit steps, and the bold
			// bottom line falls at 212 + 38*15 = 782, giving sixteen rows in all.
			mOtherPageTable.Add_Y_Coordinate(187, 2, true);

			int i = 0;
			float fHeight = 38;
			// 표에 내용이 자동 삽입될 수 있도록 모든 줄을 다 만든다.
			for (; i < 15; i++)
			{
				mOtherPageTable.Add_Y_Coordinate(212 + (fHeight * i), 1, true);
			}

			mOtherPageTable.Add_Y_Coordinate(212 + (fHeight * i), 2, true);

		}

		private void create_other_page_table_row_cells(int rowIndex)
		{
			// 지정된 행의 네 개 셀을 만든다.
			List<report_cell> cells;
			report_text_cell cell;
			report_image_cell imageCell;
			string fontName = Properties.Resources.DefaultFont;
			string boldFontName = Properties.Resources.DefaultFont;
			float titleTextSize = 12.0f;
			float textSize = 11.5f;
			int i;

			// Die Group 테이블의 첫 번째 세로 줄 즉 0행은 완성된 타이틀 문구 부터 아래 3x2 육면체 이미지 표시 문구까지 세로로 3개 셀 추가.
			if (0 == rowIndex)
			{
				cells = new List<report_cell>();

				for (i = 0; i < 4; i++)
				{
					cell = new report_text_cell(mOtherPageTable.GetCellRectF(rowIndex, i), 5f, 5f, 5f, 0f, true, fenmevik_print_report.m_HeaderCellsBckgrdFillColor);
					cell.AddText("", fontName, titleTextSize, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, false, false);

					cells.Add(cell);
				}

				m_OtherPageTableCells.Add(cells);
			}
			// Die Group 테이블의 나머지는 이름-이미지-문구 로 세로로 3개 셀 추가.
			else
			{
				cells = new List<report_cell>();

				for (i = 0; i < 4; i++)
				{
					// 첫 번째와 세 번째 셀. Die Group 의 의 이름-이미지-문구 시스템별 note 추가.
					if (0 == i || 3 == i)
					{
						// 1행 Systme 명.
						cell = new report_text_cell(mOtherPageTable.GetCellRectF(rowIndex, i), 5f, 17f, 5f, 13f, false, fenmevik_print_report.m_BckgrdFillColor);
						cell.AddText("", boldFontName, textSize, 3, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, true, false);

						cells.Add(cell);
					}
					else if (2 == i)
					{
						// 3행 Die Group 이상표시 문구.
						cell = new report_text_cell(mOtherPageTable.GetCellRectF(rowIndex, i), 5f, 17f, 5f, 13f, false, fenmevik_print_report.m_BckgrdFillColor);
						cell.AddText("", boldFontName, textSize, -3f, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, true, false);

						cells.Add(cell);
					}
					else if (1 == i)
					{
						// 2행 Die Group 의 이미지.
						imageCell = new report_image_cell(mOtherPageTable.GetCellRectF(rowIndex, i), 3f, 3f, 3f, 3f, false, fenmevik_print_report.m_BckgrdFillColor);
						imageCell.AddImage(new Bitmap(150, 150), false, StringAlignment.Center, StringAlignment.Center);

						cells.Add(imageCell);
					}
				}

				m_OtherPageTableCells.Add(cells);
			}

		}

		public void set_other_page_table_title_row_text(string[] titleRowTexts)
		{
			// 타이틀 문구 표기.
			int titleTextArrayCount = (titleRowTexts.Length < m_OtherPageTableCells[0].Count) ? titleRowTexts.Length : m_OtherPageTableCells[0].Count;
			report_text_cell cell;
			for (int i = 0; i < titleTextArrayCount; i++)
			{
				cell = (report_text_cell)m_OtherPageTableCells[0][i];
				cell.listText[0].m_Text = titleRowTexts[i];
			}
		}

		public void set_other_page_table_row_data(int rowIndex, string textSystemName, int status, string textErrorCode, string textComment)
		{
			// rowIndex==0 행은 테이블 제목 행 이므로 제외.
			if (rowIndex <= 0 || rowIndex >= 16)
				return;

			// 첫 번째 셀. 나머지 명칭 데이터.
			report_text_cell cell = (report_text_cell)m_OtherPageTableCells[rowIndex][0];
			cell.listText[0].m_Text = textSystemName;
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			cell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;

			// 두 번째 셀. 나머지 체크-패스-NG 이미지 데이터.
			report_image_cell imageCell = (report_image_cell)m_OtherPageTableCells[rowIndex][1];

			// Same status mapping as on page one: -1 is blank, 0 is pass, 1 is check, and anything
			// else is NG.
			imageCell.listImage[0].m_Img = (status == -1) ? null : (status == 1) ? m_ItemCheckImg : (status == 0) ? m_ItemPassImg : m_ItemNGImg;

			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			imageCell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;

			// 세 번째 셀. 나머지 문구 데이터.
			cell = (report_text_cell)m_OtherPageTableCells[rowIndex][2];
			cell.listText[0].m_Text = textErrorCode;
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			cell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;

			// 네 번째 셀. 나머지 comment 데이터.
			cell = (report_text_cell)m_OtherPageTableCells[rowIndex][3];
			cell.listText[0].m_Text = textComment;
			// 1이면 빨간색 상자라인 빨간색 글씨, 1이 아니면 검은색 상자라인 검은색 글씨.
			cell.m_bBkgrdColorMixing = (status == 1 || status == 2) ? true : false;
		}

		private void prepare_to_print_other_page_table()
		{
			// 그룹 표 준비.
			create_other_pages_table();
			// Clearing first keeps the list index equal to the row index.
			m_OtherPageTableCells.Clear();
			// Die Group 표 열 별 세로 줄 한줄씩 셀 객체 만들기.
			for (int rowIndex = 0; rowIndex < (int)mOtherPageTable.GetSize().Height; rowIndex++)
			{
				create_other_page_table_row_cells(rowIndex);
			}
		}

		public void prepare_to_print_other_page()
		{
			// 두 번째 이후 페이지 프린트 준비.
			prepare_to_print_other_page_table();
		}

		public void print_other_page_table_row(int rowIndex, PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
		{
			foreach (report_cell cell in m_OtherPageTableCells[rowIndex])
			{
				cell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
			}
		}

		/// <summary>
		/// Page two is built only in DebugMode; otherwise the call does nothing and its cells stay
		/// as set up for page one.
		/// </summary>
		public void prepare_to_print_page_two()
		{
			// 2페이지는 사용하지 않으므로 막는다.
			if (DebugMode)
			{
				prepare_to_print_group_table();

				// 다른 시스템 테이블 구현.
				prepare_to_print_other_system_table();

				prepare_to_print_check_pass_icon();

				set_check_pass_icon(-1);
				prepare_to_print_overall_comment();
				prepare_to_print_order();
			}
		}

		/// <summary>
		/// Page two is drawn only in DebugMode, which matches prepare_to_print_page_two.
		/// </summary>
		public void print_page_two_other_content(PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
		{
			if (DebugMode)
			{
				// 체크-패스 아이콘 그리기
				m_CheckPassIconCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

				m_PassCheckDefImgCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

				// 항목별 코멘트 틀 그리기
				m_OverallCommentCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
				// 코멘트 틀 테두리 바로 그리기.
				m_OverallCommentCell.PrintCellRect(e, paperSizeZoomRatio, fenmevik_print_report.mTableLineColor, 0.5f, true, 10.0f);

				m_CustomerOrderTitleCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
				m_CustomerOrderCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

				// Serial Number 틀 바로 그리기.
				mCustomerOrderTable.Draw(e.Graphics, e.PageSettings.Color, paperSizeZoomRatio);
			}
		}
	}

	/// <summary>
	/// Holds one item row made of a name, a value and a unit.
	/// </summary>
	public class fenmevik_print_report2_data
	{
		public string m_ItemName = "";
		public string m_Value = "";
		public string m_Unit = "";

		public fenmevik_print_report2_data()
		{

		}

		public fenmevik_print_report2_data(string textItemName, string textValue, string textUnit)
		{
			m_ItemName = textItemName;
			m_Value = textValue;
			m_Unit = textUnit;
		}
	}
}
