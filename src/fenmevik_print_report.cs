/*
 * Lays out and prints a diagnostic report in three sections as a PrintDocument: report-1 pages
 * with a group table and other-system rows, report-2 pages of recorded data values, and report-3
 * pages of photos with wrapped comments. Callers fill fenmevik_print_default, then call
 * set_data_info or set_data, which fix the per-section page counts; print or printPreview then
 * applies printer, paper and color and starts the job. OnBeginPrint refreshes the header texts and
 * zeroes the page counter. Each OnPrintPage call advances the counter, picks a section by
 * comparing it with the section totals, draws the shared header and footer cells plus that
 * section's content, and sets HasMorePages. The page counter and two of the totals are static, so
 * every instance shares them. Table rows come either from the arrays given to set_data or from
 * handlers of the PrintPage1, PrintOtherSystemPage and PrintRecordedDataPage events, and report-3
 * reads its photo slots from window_report_0_1_02.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Diagnostics;
using System.Linq;

namespace fenmevik
{
    /// <summary>
    /// Header and footer cells are built once in the constructor; after that only their texts,
    /// icon, box color and page number change from page to page. Cells and tables are drawn through
    /// Print and Draw with paperSizeZoomRatio, which compares the paper with 827x1169. Caution
    /// text, logos and photos are drawn at fixed coordinates and do not use that ratio.
    /// </summary>
    public class fenmevik_print_report : PrintDocument
    {
        /// <summary>
        /// Used as the left x of the icon block and the left footer cell, and also as the top y of
        /// the icon background and first header table, so changing it moves content both across and
        /// down.
        /// </summary>
        public const float LEFT_MARGIN = 45.0f;

        /// <summary>
        /// Holds the texts the header shows; fill_header_info copies them into the header cells at
        /// the start of each print run, so values set after construction still reach the page.
        /// </summary>
        public fenmevik_print_default fenmevik_print_default = new fenmevik_print_default();

        //コモンパートのイメージ
        Bitmap m_DiagnosticIconImg = new Bitmap(fenmevik.Common.Data.MapPath(fenmevik.Common.Data.PathApplication() + "\\Images\\Diagnostic.png"));
        /// <summary>
        /// The three icon bitmaps are read from the application's Images folder while the object is
        /// constructed; the Bitmap constructor throws if a file can't be loaded, so construction
        /// fails with it.
        /// </summary>
        Bitmap m_EngineCheckIconImg = new Bitmap(fenmevik.Common.Data.MapPath(fenmevik.Common.Data.PathApplication() + "\\Images\\EngineCheck.png"));
        /// <summary>
        /// Icon set into the title box on report-3 pages; the diagnostic icon goes on report-1 page
        /// 1 and the engine-check icon on report-2 pages.
        /// </summary>
        Bitmap m_NoIconImg = new Bitmap(fenmevik.Common.Data.MapPath(fenmevik.Common.Data.PathApplication() + "\\Images\\Work.png"));

        //コンテント
        public fenmevik_print_report1_page_content m_report1_content = new fenmevik_print_report1_page_content();
        /// <summary>
        /// The report-2 data tables decide how many records fit one page: set_data_info, set_data
        /// and OnPrintPage all read mDataTables.Length and the row count of the first table.
        /// </summary>
        public fenmevik_print_report2_page_content m_report2_content = new fenmevik_print_report2_page_content();

        //印刷ページコモンパートドロー
        public static bool printview = false;
        /// <summary>
        /// When true, print shows a message after writing a report file and offers to open it. It
        /// is static, so setting it on one instance affects all of them.
        /// </summary>
        public static bool tsuchi = false;
        public static bool backupPDF = false;
        /// <summary>
        /// Pixels of exactly this gray in the diagnostic and engine-check icons become transparent
        /// in prepare_to_print_header.
        /// </summary>
        public static Color mPrintImagesBackgroundColor = Color.FromArgb(127, 127, 127);

        //印刷ページヘッダドロー
        BasicDrawingTable mIconTitleTable = new BasicDrawingTable(fenmevik_print_report.mTableLineColor);
        /// <summary>
        /// Both icon tables are laid out in create_icon_title_table; mIconBackgrndTable ends up
        /// with a single cell over the same width as mIconTitleTable but without its top strip.
        /// </summary>
        BasicDrawingTable mIconBackgrndTable = new BasicDrawingTable(fenmevik_print_report.mTableLineColor);
        /// <summary>
        /// Translucent yellow, alpha 75 of 255, passed as the background argument to most header
        /// cells together with their fill flag.
        /// </summary>
        public static Color m_BckgrdFillColor = Color.FromArgb(75, Color.Yellow);

        //配色赤ルール
        public static Color m_BckgrdFillColorRed = Color.FromArgb(75, Color.Red);

        /// <summary>
        /// Receives the three one-row tables from create_header_table; their nine cells hold the
        /// customer and vehicle fields.
        /// </summary>
        CombineDrawingTable mHeaderTable = new CombineDrawingTable();
        /// <summary>
        /// Cell order is a contract: fill_header_info and set_report_icon_title reach cells by
        /// fixed index, so the adds in prepare_to_print_header must keep their sequence (0 icon
        /// box, 1 icon image, 2 title, 3 to 11 header fields, 12 report date, 13 image, 14 to 20
        /// user lines).
        /// </summary>
        List<report_cell> m_HeaderCells = new List<report_cell>();
        public static Color m_HeaderCellsBckgrdFillColor = Color.FromArgb(245, 245, 245);
        public static Color m_HeaderCellsBckgrdFillColorReport3 = Color.FromArgb(255, 255, 255);

        //印刷ページフッタドロー
        List<report_cell> m_FooterCells = new List<report_cell>();
        /// <summary>
        /// Copied once into the left footer cell by prepare_to_print_footer; changing it afterwards
        /// does not reach the cell.
        /// </summary>
        string m_strFooter = "";
        /// <summary>
        /// Placed before the page number in the footer cell and at the end of every caution line.
        /// </summary>
        string m_ReportVersion = "診断レポート version 1.0.09";
        /// <summary>
        /// Static line color for every BasicDrawingTable built here; static initializers run before
        /// any instance field initializer, so it is ready when the instance tables are created.
        /// </summary>
        public static Color mTableLineColor = Color.Gray;

        //印刷ページコンテントドロー
        public int GroupNumber { get { return m_GroupNumber; } }
        /// <summary>
        /// Set only by set_data_info, where it is capped at 4; the PrintPage1 path prints that many
        /// group columns after the heading column.
        /// </summary>
        int m_GroupNumber;
        public int OtherSystemNumber { get { return m_OtherSystemNumber; } }
        /// <summary>
        /// Set by set_data_info; page 1 shows at most 9 of these and each later report-1 page up to
        /// 15.
        /// </summary>
        int m_OtherSystemNumber;
        public int RecordedDataNumber { get { return m_RecordedDataNumber; } }
        /// <summary>
        /// Count of recorded data values from set_data_info; only the PrintRecordedDataPage path
        /// reads it.
        /// </summary>
        int m_RecordedDataNumber;

        /// <summary>
        /// Arrays kept by set_data; the branches of OnPrintPage that run without event handlers
        /// read rows straight from them, and a null array leaves that table with only its heading.
        /// </summary>
        fenmevik_print_report1_group_data[] m_Report1GroupData;
        fenmevik_print_report1_system_data[] m_Report1OtherSystemData;
        fenmevik_print_report2_data[] m_RecordedData;

        //ページ情報
        public int TotalPageNumber { get { return m_TotalPageNumber; } }
        public int TotalReport1PageNumber { get { return m_TotalReport1PageNumber; } }
        public int TotalReport2PageNumber { get { return m_TotalReport2PageNumber; } }
        public int TotalReport3PageNumber { get { return m_TotalReport3PageNumber; } }

        /// <summary>
        /// Static, so all instances share the current page. OnBeginPrint sets it to 0 and each
        /// OnPrintPage call adds one before drawing, which makes the first page 1.
        /// </summary>
        public static int m_CurrentPageNumber = 0;
        /// <summary>
        /// Static; the initial 1 lasts only until the constructor sums the three sections.
        /// </summary>
        public static int m_TotalPageNumber = 1;
        /// <summary>
        /// Report-1 always has at least one page, because page 1 also carries the group table.
        /// </summary>
        int m_TotalReport1PageNumber = 1;
        /// <summary>
        /// Starts at 0, so no report-2 pages are counted until set_data_info or set_data runs.
        /// </summary>
        int m_TotalReport2PageNumber;
        /// <summary>
        /// Static and recounted from window_report_0_1_02 only when Program.forpc is false;
        /// otherwise it keeps its current value, which starts at 0.
        /// </summary>
        public static int m_TotalReport3PageNumber = 0;

        public delegate void ErrorEventHandler(fenmevik_print_error print_error);
        /// <summary>
        /// Raised through handle_print_error; print uses it to report that the printer lists no
        /// matching paper size.
        /// </summary>
        public event ErrorEventHandler ErrorHandler;
        public delegate void PrintPage1EventHandler(int nFromGroupIndex, int nGroupNumber, int nFromOtherSystemIndex, int nOtherSystemNumber);
        /// <summary>
        /// With a handler attached, page 1 calls it with the group and other-system ranges to show
        /// and then prints the rows without setting their data, so the handler is where page-1 rows
        /// get their contents.
        /// </summary>
        public event PrintPage1EventHandler PrintPage1;
        public delegate void PrintOtherSystemPageEventHandler(int nFromOtherSystemIndex, int nOtherSystemNumber);
        /// <summary>
        /// Called on each report-1 page after the first with the first other-system index for that
        /// page and how many rows it holds.
        /// </summary>
        public event PrintOtherSystemPageEventHandler PrintOtherSystemPage;
        public delegate void PrintRecordedDataPageEventHandler(int nFromRecordedDataIndex, int nRecordedDataNumber);
        /// <summary>
        /// Called on each report-2 page with the first record index and the number of records on
        /// that page.
        /// </summary>
        public event PrintRecordedDataPageEventHandler PrintRecordedDataPage;

        /// <summary>
        /// Does nothing when no handler is attached, so an unsupported paper size then only shows
        /// as print returning without printing.
        /// </summary>
        void handle_print_error(fenmevik_print_error print_error)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(print_error);
            }
        }

        /// <summary>
        /// Draws the source into a new bitmap of the requested size with bicubic interpolation; the
        /// aspect ratio follows the requested size, not the source. Any exception, such as a zero
        /// size, gives null, so a caller has to test for null and owns the returned bitmap.
        /// </summary>
        public static Bitmap ResizeImage(Bitmap imgToResize, Size size)
        {
            try
            {
                Bitmap b = new Bitmap(size.Width, size.Height);
                // The Graphics is released by using before the bitmap is returned.
                using (Graphics g = Graphics.FromImage((Image)b))
                {
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.DrawImage(imgToResize, 0, 0, size.Width, size.Height);
                }
                return b;
            }
            catch
            {
                return null;
            }
        }

        //プリントドキュメントの作成
        public fenmevik_print_report()
        {
            // Name shown for the job while it is spooled or previewed.
            this.DocumentName = "fenmevik_report";

            // Paper and margins are set first, so every later step sees A4 with no margins.
            default_settings_init();

            //イベントハンドラの登録
            this.BeginPrint += new PrintEventHandler(OnBeginPrint);
            // Both handlers are attached once; each print or preview run then calls OnBeginPrint
            // once and OnPrintPage once per page.
            this.PrintPage += new PrintPageEventHandler(OnPrintPage);

            //プリントパートコモンパートの画像を作成する
            prepare_to_print_common_parts();


            // The report-1 content prepares its overall comment and order parts once per document,
            // here in the constructor.
            m_report1_content.prepare_to_print_overall_comment();
            m_report1_content.prepare_to_print_order();
            // Report-3 pages are counted only when Program.forpc is false; that count depends on
            // the photo and comment slots of window_report_0_1_02.
            if (!Program.forpc)
            {
                m_TotalReport3PageNumber = m_GetTotalReport3PageNumber();
            }
            // At this point report-1 is 1 and report-2 is 0, so the total is 1 plus any report-3
            // pages until set_data_info or set_data is called.
            m_TotalPageNumber = m_TotalReport1PageNumber + m_TotalReport2PageNumber + m_TotalReport3PageNumber;
        }

        /// <summary>
        /// 827x1169 is A4 in hundredths of an inch, the unit PaperSize uses; OnPrintPage compares
        /// the chosen paper with these same numbers to get its zoom ratio.
        /// </summary>
        void default_settings_init()
        {
            //A4/Landscape/BorderLess
            DefaultPageSettings.PaperSize = new PaperSize("A4", 827, 1169);
            set_default_page_settings();
        }

        //PageSettingsの設定
        public void set_default_page_settings()
        {
            //BorderLess
            DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
        }

        #region プリント情報の設定

        /// <summary>
        /// Takes counts instead of data, for the event-driven path. Page totals are recomputed
        /// here, and whichever of set_data_info and set_data runs last decides them.
        /// </summary>
        public void set_data_info(int nGroupNumber, int nOtherSystemNumber, int nRecordedDataNumber)
        {
            // Caps groups at 4, the most page 1 prints; other-system and record counts are stored
            // as given.
            m_GroupNumber = (nGroupNumber > 4) ? 4 : nGroupNumber;
            m_OtherSystemNumber = nOtherSystemNumber;
            m_RecordedDataNumber = nRecordedDataNumber;

            // Page 1 holds 9 other systems and each later page 15, so pages are 1 + ceil((n − 9) /
            // 15), which integer division writes as (n + 20) / 15. Example: 9 gives 29 / 15 = 1,
            // 10 gives 30 / 15 = 2, 24 gives 44 / 15 = 2 and 25 gives 45 / 15 = 3. With no other
            // systems there is still one page.
            m_TotalReport1PageNumber = (m_OtherSystemNumber > 0) ? (m_OtherSystemNumber + 20) / (7 * 2 + 1) : 1;

            // Every data table is taken to have the first table's row count, and one row of each
            // is its heading, so lineNumber is the number of records a single table holds.
            int tableNumber = m_report2_content.mDataTables.Length;
            int lineNumber = m_report2_content.mDataTables[0].GetSize().Height - 1;
            // Ceiling division of records by records per page. Example: two tables of 26 rows hold
            // 2 × 25 = 50 records, so 50 gives (50 + 49) / 50 = 1 page and 51 gives 100 / 50 = 2.
            // Zero records give no report-2 pages.
            m_TotalReport2PageNumber = (m_RecordedDataNumber > 0) ? (m_RecordedDataNumber + lineNumber * tableNumber - 1) / (lineNumber * tableNumber) : 0;
            if (!Program.forpc)
            {
                // Recounting here picks up the photo and comment slots as they are now, not as
                // they were at construction.
                m_TotalReport3PageNumber = m_GetTotalReport3PageNumber();
            }
            m_TotalPageNumber = m_TotalReport1PageNumber + m_TotalReport2PageNumber + m_TotalReport3PageNumber;
        }

        /// <summary>
        /// Keeps references to the caller's arrays, not copies, so changes to them before printing
        /// show up. The counts the event path reads (GroupNumber, OtherSystemNumber,
        /// RecordedDataNumber) are not changed here.
        /// </summary>
        public void set_data(fenmevik_print_report1_group_data[] groupData,
                                fenmevik_print_report1_system_data[] otherSystemData,
                                fenmevik_print_report2_data[] recordedData)
        {
            m_Report1GroupData = groupData;
            m_Report1OtherSystemData = otherSystemData;
            m_RecordedData = recordedData;

            // Same page rule as set_data_info but from the array length; a null array gives one
            // report-1 page, and an empty one gives (0 + 20) / 15 = 1 as well.
            m_TotalReport1PageNumber = (m_Report1OtherSystemData != null) ? (m_Report1OtherSystemData.Length + 20) / (7 * 2 + 1) : 1;

            int tableNumber = m_report2_content.mDataTables.Length;
            int lineNumber = m_report2_content.mDataTables[0].GetSize().Height - 1;
            // A null array gives no report-2 pages, and so does an empty one, since (0 + per page
            // − 1) / per page is 0.
            m_TotalReport2PageNumber = (m_RecordedData != null) ? (m_RecordedData.Length + lineNumber * tableNumber - 1) / (lineNumber * tableNumber) : 0;
            if (!Program.forpc)
            {
                m_TotalReport3PageNumber = m_GetTotalReport3PageNumber();
            }
            m_TotalPageNumber = m_TotalReport1PageNumber + m_TotalReport2PageNumber + m_TotalReport3PageNumber;
        }

        #endregion

        #region ヘッダのプリント

        /// <summary>
        /// Lays out the icon block at the top left: one column from x 45 to 260 and three rows
        /// between y 21, 45, 127 and 169. Each coordinate array has a matching widths or heights
        /// array and a flag array of the same length.
        /// </summary>
        void create_icon_title_table()
        {
            float[] x_coordinates = new float[] { fenmevik_print_report.LEFT_MARGIN, 260.0f };
            float[] widths = new float[] { 1.0f, 1.0f };
            bool[] reducibles = new bool[2];
            mIconTitleTable.Set_X_Coordinates(x_coordinates, widths, reducibles);
            float[] y_coordinates = new float[] { 21.0f, fenmevik_print_report.LEFT_MARGIN, 127.0f, 169.0f };
            float[] heights = new float[] { 1.0f, 2.0f, 1.0f, 2.0f };
            bool[] reducibles1 = new bool[4];
            mIconTitleTable.Set_Y_Coordinates(y_coordinates, heights, reducibles1);

            // The background table reuses the same x coordinates, so it spans the same width, but
            // it has one row from y 45 to 169, leaving out the strip above y 45.
            widths = new float[] { 2, 2 };
            reducibles = new bool[2] { true, true };
            mIconBackgrndTable.Set_X_Coordinates(x_coordinates, widths, reducibles);
            y_coordinates = new float[2] { fenmevik_print_report.LEFT_MARGIN, 169.0f };
            heights = new float[2] { 2, 2 };
            reducibles1 = new bool[2] { true, true };
            mIconBackgrndTable.Set_Y_Coordinates(y_coordinates, heights, reducibles1);
        }

        /// <summary>
        /// Builds three tables sharing the columns at x 261, 411, 566 and 778, so three columns
        /// each, stacked as rows 45 to 100, 100 to 134 and 134 to 169. That gives nine cells, and
        /// prepare_to_print_header uses exactly nine rectangles from them.
        /// </summary>
        void create_header_table()
        {

            BasicDrawingTable table = new BasicDrawingTable(mTableLineColor);
            float[] x_coordinates = new float[] { 261.0f, 411.0f, 566.0f, 778.0f };
            float[] widths = new float[] { 1.0f, 1.0f, 1.0f, 2.0f };
            bool[] reducibles = new bool[4] { false, true, true, true };
            table.Set_X_Coordinates(x_coordinates, widths, reducibles);
            float[] y_coordinates = new float[2] { fenmevik_print_report.LEFT_MARGIN, 100.0f };
            float[] heights = new float[2] { 2.0f, 2.0f };
            bool[] reducibles1 = new bool[2] { true, true };
            table.Set_Y_Coordinates(y_coordinates, heights, reducibles1);
            // Tables are added top to bottom; prepare_to_print_header assigns the nine rectangles
            // in the order GetCellsRectF returns them.
            mHeaderTable.Add(table);

            BasicDrawingTable table1 = new BasicDrawingTable(mTableLineColor);
            x_coordinates = new float[] { 261.0f, 411.0f, 566.0f, 778.0f };
            widths = new float[] { 1.0f, 1.0f, 1.0f, 2.0f };
            reducibles = new bool[4] { false, true, true, true };
            table1.Set_X_Coordinates(x_coordinates, widths, reducibles);
            y_coordinates = new float[2] { 100.0f, 134.0f };
            heights = new float[2] { 2.0f, 1.0f };
            reducibles1 = new bool[2] { false, false };
            table1.Set_Y_Coordinates(y_coordinates, heights, reducibles1);
            mHeaderTable.Add(table1);

            BasicDrawingTable table2 = new BasicDrawingTable(mTableLineColor);
            x_coordinates = new float[] { 261.0f, 411.0f, 566.0f, 778.0f };
            widths = new float[] { 1.0f, 1.0f, 1.0f, 2.0f };
            reducibles = new bool[4] { false, true, true, true };
            table2.Set_X_Coordinates(x_coordinates, widths, reducibles);
            y_coordinates = new float[2] { 134.0f, 169.0f };
            heights = new float[2] { 1.0f, 2.0f };
            reducibles1 = new bool[2] { true, true };
            table2.Set_Y_Coordinates(y_coordinates, heights, reducibles1);
            mHeaderTable.Add(table2);
        }

        /// <summary>
        /// Builds every header cell once, in the fixed order later code indexes. Each field cell
        /// gets its label text first and its value second, which fill_header_info relies on when it
        /// writes listText[0] and listText[1]. The texts placed here are only the values at
        /// construction; fill_header_info rewrites them at the start of each run.
        /// </summary>
        void prepare_to_print_header()
        {
            string strFontName = fenmevik.Properties.Resources.DefaultFont;
            // The sizes used below are 26, 20, 14, 12 and 11, whatever the variable names suggest.
            float fFontSize25 = 26.0f;
            float fFontSize16 = 20.0f;
            float fFontSize12 = 14.0f;
            float fFontSize10 = 12.0f;
            float fFontSize8 = 11.0f;

            // MakeTransparent changes these bitmaps in place, and this runs once per document, so
            // the icons stay transparent on every page.
            m_DiagnosticIconImg.MakeTransparent(mPrintImagesBackgroundColor);
            m_EngineCheckIconImg.MakeTransparent(mPrintImagesBackgroundColor);

            create_icon_title_table();
            // Cell 0 is the colored box behind the icon, built with its fill flag on.
            // set_report_icon_title changes its color per section: blue on report-1, orange on
            // report-2 and green on report-3.
            report_image_cell cell = new report_image_cell(mIconTitleTable.GetCombinedCellRectF(1, 0, 2, 1), 0, 0, 0, 0, true, Color.FromArgb(0, 47, 123));
            cell.AddImage(new Bitmap(150, 150), false, System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center);
            m_HeaderCells.Add((report_cell)cell);

            // Cell 1 holds the section icon; the blank 150x150 bitmap is a placeholder that
            // set_report_icon_title swaps for a real icon before a header is drawn.
            report_image_cell cell1 = new report_image_cell(mIconTitleTable.GetCombinedCellRectF(0, 0, 2, 1), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell1.AddImage(new Bitmap(150, 150), false, System.Drawing.StringAlignment.Center, System.Drawing.StringAlignment.Center);
            m_HeaderCells.Add((report_cell)cell1);

            // Cell 2 is the section title in white bold, a single text entry that
            // set_report_icon_title rewrites per section.
            report_text_cell cell2 = new report_text_cell(mIconTitleTable.GetCellRectF(2, 0), 5, 5, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell2.AddText(fenmevik_print_default.TITLE1, strFontName, fFontSize25, 0, FontStyle.Bold, Color.White, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell2);

            create_header_table();

            // The nine rectangles from the three header tables, taken in order by cells 3 to 11
            // through nIndex++.
            List<RectangleF> HeaderCellRects = mHeaderTable.GetCellsRectF();
            int nIndex = 0;

            // The first three fields show a 12-point label near the top left, with 7 units of top
            // padding, and a 20-point bold value centered below it.
            report_text_cell cell3 = new report_text_cell(HeaderCellRects[nIndex++], 5, 7, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell3.AddText(fenmevik_print_default.TITLE_Customer_Name, strFontName, fFontSize10, 7, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Near, false, false, false);
            cell3.AddText(fenmevik_print_default.Customer_Name, strFontName, fFontSize16, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, true, false, true);
            m_HeaderCells.Add((report_cell)cell3);

            report_text_cell cell4 = new report_text_cell(HeaderCellRects[nIndex++], 5, 7, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell4.AddText(fenmevik_print_default.TITLE_Car_Number, strFontName, fFontSize10, 7, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Near, false, false, false);
            cell4.AddText(fenmevik_print_default.Car_Number, strFontName, fFontSize16, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, true, false, true);
            m_HeaderCells.Add((report_cell)cell4);

            report_text_cell cell5 = new report_text_cell(HeaderCellRects[nIndex++], 5, 7, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell5.AddText(fenmevik_print_default.TITLE_Date_Expiration, strFontName, fFontSize10, 7, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Near, false, false, false);
            cell5.AddText(fenmevik_print_default.Date_Expiration, strFontName, fFontSize16, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Center, StringAlignment.Center, true, false, true);
            m_HeaderCells.Add((report_cell)cell5);

            // The next six fields use 13-point regular text (fFontSize12 − 1) for both label and
            // value, centered vertically.
            report_text_cell cell6 = new report_text_cell(HeaderCellRects[nIndex++], 5, 8, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell6.AddText(fenmevik_print_default.TITLE_Car_Maker, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            cell6.AddText(fenmevik_print_default.Car_Maker, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, true);
            m_HeaderCells.Add((report_cell)cell6);

            report_text_cell cell7 = new report_text_cell(HeaderCellRects[nIndex++], 5, 8, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell7.AddText(fenmevik_print_default.TITLE_Car_Name, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            cell7.AddText(fenmevik_print_default.Car_Name, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, true);
            m_HeaderCells.Add((report_cell)cell7);

            report_text_cell cell8 = new report_text_cell(HeaderCellRects[nIndex++], 5, 8, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell8.AddText(fenmevik_print_default.TITLE_Car_Distance, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            cell8.AddText(fenmevik_print_default.Car_Distance, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, true);
            m_HeaderCells.Add((report_cell)cell8);

            report_text_cell cell9 = new report_text_cell(HeaderCellRects[nIndex++], 5, 8, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell9.AddText(fenmevik_print_default.TITLE_Car_BodyNumber, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            cell9.AddText(fenmevik_print_default.Car_BodyNumber, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, true);
            m_HeaderCells.Add((report_cell)cell9);

            report_text_cell cell10 = new report_text_cell(HeaderCellRects[nIndex++], 5, 8, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell10.AddText(fenmevik_print_default.TITLE_Car_Type, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            cell10.AddText(fenmevik_print_default.Car_Type, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, true);
            m_HeaderCells.Add((report_cell)cell10);

            report_text_cell cell11 = new report_text_cell(HeaderCellRects[nIndex++], 5, 8, 5, 5, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell11.AddText(fenmevik_print_default.TITLE_Car_EngineType, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            cell11.AddText(fenmevik_print_default.Car_EngineType, strFontName, fFontSize12 - 1, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, true);
            m_HeaderCells.Add((report_cell)cell11);


            // From here on cells use fixed rectangles at the right of the page rather than table
            // cells; this one, cell 12, is the right-aligned report date.
            report_text_cell cell14 = new report_text_cell(RectangleF.FromLTRB(905.0f, 61.0f, 1130.0f, 78.0f), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell14.AddText(fenmevik_print_default.Date_Report, strFontName, fFontSize8, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Far, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell14);


            // Cell 13 is an image cell with a blank 150x150 placeholder in the top right corner.
            report_image_cell cell15 = new report_image_cell(RectangleF.FromLTRB(992.0f, 21.0f, 1127.0f, 61.0f), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell15.AddImage(new Bitmap(150, 150), false, System.Drawing.StringAlignment.Far, System.Drawing.StringAlignment.Far);
            m_HeaderCells.Add((report_cell)cell15);

            // Cells 14 to 20 stack the user's lines every 15 units from y 75 to 180 in 11-point
            // bold.
            report_text_cell cell16 = new report_text_cell(RectangleF.FromLTRB(960.0f, 75.0f, 1130.0f, 90.0f), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell16.AddText(fenmevik_print_default.User_Address1, strFontName, fFontSize8, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell16);

            report_text_cell cell17 = new report_text_cell(RectangleF.FromLTRB(960.0f, 90.0f, 1130.0f, 105.0f), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell17.AddText(fenmevik_print_default.User_Address2, strFontName, fFontSize8, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell17);

            // Cells 16 and 17 are built with Color.Red as their background argument instead of the
            // yellow used elsewhere; fill_header_info puts the two parts of User_Address3 into
            // them.
            report_text_cell cell18 = new report_text_cell(RectangleF.FromLTRB(960.0f, 105.0f, 1130.0f, 120.0f), 0, 0, 0, 0, false, Color.Red);
            cell18.AddText(fenmevik_print_default.User_Address3, strFontName, fFontSize8, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, true);
            m_HeaderCells.Add((report_cell)cell18);

            // Built with User_Address4, but fill_header_info puts the part of User_Address3 past
            // 15 characters into this cell at the start of every run.
            report_text_cell cell19 = new report_text_cell(RectangleF.FromLTRB(960.0f, 120.0f, 1130.0f, 135.0f), 0, 0, 0, 0, false, Color.Red);
            cell19.AddText(fenmevik_print_default.User_Address4, strFontName, fFontSize8, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell19);

            report_text_cell cell20 = new report_text_cell(RectangleF.FromLTRB(960.0f, 135.0f, 1130.0f, 150.0f), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell20.AddText(fenmevik_print_default.User_Company, strFontName, fFontSize8, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell20);

            report_text_cell cell21 = new report_text_cell(RectangleF.FromLTRB(960.0f, 150.0f, 1130.0f, 165.0f), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell21.AddText(fenmevik_print_default.User_Tel, strFontName, fFontSize8, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell21);

            report_text_cell cell23 = new report_text_cell(RectangleF.FromLTRB(960.0f, 165.0f, 1130.0f, 180.0f), 0, 0, 0, 0, false, fenmevik.fenmevik_print_report.m_BckgrdFillColor);
            cell23.AddText(fenmevik_print_default.User_Name, strFontName, fFontSize8, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            m_HeaderCells.Add((report_cell)cell23);
        }

        /// <summary>
        /// Rewrites every header text from fenmevik_print_default by fixed index into
        /// m_HeaderCells, so it depends on the add order in prepare_to_print_header; a different
        /// cell type at one of these indexes makes the cast throw InvalidCastException.
        /// </summary>
        void fill_header_info()
        {
            // Starts at the title cell; the two icon cells before it are handled by
            // set_report_icon_title.
            int nIndex = 2;

            report_text_cell cell = (report_text_cell)m_HeaderCells[nIndex + 0];
            // The title written here is replaced per section by set_report_icon_title before any
            // header is drawn.
            cell.listText[0].m_Text = fenmevik_print_default.TITLE1;

            cell = (report_text_cell)m_HeaderCells[nIndex + 1];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Customer_Name;
            cell.listText[1].m_Text = fenmevik_print_default.Customer_Name;
            cell = (report_text_cell)m_HeaderCells[nIndex + 2];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Car_Number;
            cell.listText[1].m_Text = fenmevik_print_default.Car_Number;
            cell = (report_text_cell)m_HeaderCells[nIndex + 3];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Date_Expiration;
            cell.listText[1].m_Text = fenmevik_print_default.Date_Expiration;
            cell = (report_text_cell)m_HeaderCells[nIndex + 4];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Car_Maker;
            cell.listText[1].m_Text = fenmevik_print_default.Car_Maker;
            cell = (report_text_cell)m_HeaderCells[nIndex + 5];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Car_Name;
            cell.listText[1].m_Text = fenmevik_print_default.Car_Name;
            cell = (report_text_cell)m_HeaderCells[nIndex + 6];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Car_Distance;
            cell.listText[1].m_Text = fenmevik_print_default.Car_Distance;
            cell = (report_text_cell)m_HeaderCells[nIndex + 7];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Car_BodyNumber;
            cell.listText[1].m_Text = fenmevik_print_default.Car_BodyNumber;
            cell = (report_text_cell)m_HeaderCells[nIndex + 8];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Car_Type;
            cell.listText[1].m_Text = fenmevik_print_default.Car_Type;
            cell = (report_text_cell)m_HeaderCells[nIndex + 9];
            cell.listText[0].m_Text = fenmevik_print_default.TITLE_Car_EngineType;
            cell.listText[1].m_Text = fenmevik_print_default.Car_EngineType;

            cell = (report_text_cell)m_HeaderCells[nIndex + 10];
            cell.listText[0].m_Text = fenmevik_print_default.Date_Report;


            report_image_cell cell1 = (report_image_cell)m_HeaderCells[nIndex + 11];

            cell = (report_text_cell)m_HeaderCells[nIndex + 12];
            cell.listText[0].m_Text = fenmevik_print_default.User_Address1;

            cell = (report_text_cell)m_HeaderCells[nIndex + 13];
            cell.listText[0].m_Text = fenmevik_print_default.User_Address2;

            // Index 16 gets the first part of User_Address3; the address must not be null here,
            // since its Length is read.
            cell = (report_text_cell)m_HeaderCells[nIndex + 14];

            // Address line 3 is split at 15 characters over two cells. The second cell holds the
            // rest, and is cleared when the text is 15 or shorter.
            if (fenmevik_print_default.User_Address3.Length >= 15)
            {
                cell.listText[0].m_Text = fenmevik_print_default.User_Address3.Substring(0, 15);
            }
            else
            {
                cell.listText[0].m_Text =
                    fenmevik_print_default.User_Address3.Substring(0, fenmevik_print_default.User_Address3.Length);
            }

            // Index 17 is the cell prepare_to_print_header built with User_Address4; here it
            // receives the rest of User_Address3.
            cell = (report_text_cell)m_HeaderCells[nIndex + 15];

            // Example: a 20-character address gives characters 0 to 14 to index 16 and 15 to 19 to
            // index 17, while a 10-character one gives all 10 to index 16 and an empty text to
            // index 17.
            if (fenmevik_print_default.User_Address3.Length > 15)
            {
                cell.listText[0].m_Text = fenmevik_print_default.User_Address3.Substring(15,
                    fenmevik_print_default.User_Address3.Length - 15);
            }
            else
            {
                cell.listText[0].m_Text = "";
            }

            // The last three indexes are company, phone and user name, matching the last three
            // adds in prepare_to_print_header.
            cell = (report_text_cell)m_HeaderCells[nIndex + 16];
            cell.listText[0].m_Text = fenmevik_print_default.User_Company;
            cell = (report_text_cell)m_HeaderCells[nIndex + 17];
            cell.listText[0].m_Text = fenmevik_print_default.User_Tel;
            cell = (report_text_cell)m_HeaderCells[nIndex + 18];
            cell.listText[0].m_Text = fenmevik_print_default.User_Name;

        }

        //report icon title setters
        public void set_report_icon_title(Image iconImg, Color backgrndColor, string strTitle)
        {
            // Cell 0 gets the box color, cell 1 the icon and cell 2 the title. It has to run
            // before print_common_parts on a page, because cells are drawn with whatever they
            // hold; report-1 pages after the first don't call it and keep page 1's icon, color and
            // title.
            m_HeaderCells[0].m_BkgrdColor = backgrndColor;
            report_image_cell cell = (report_image_cell)m_HeaderCells[1];
            cell.listImage[0].m_Img = iconImg;
            report_text_cell cell1 = (report_text_cell)m_HeaderCells[2];
            cell1.listText[0].m_Text = strTitle;
        }

        /// <summary>
        /// Draws the icon tables, then every header cell in list order, then the header table lines
        /// last, so those lines lie on top of any cell fill.
        /// </summary>
        void print_header(PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
        {
            mIconTitleTable.Draw(e.Graphics, e.PageSettings.Color, paperSizeZoomRatio);
            mIconBackgrndTable.Draw(e.Graphics, e.PageSettings.Color, paperSizeZoomRatio);

            foreach (var cell in m_HeaderCells)
            {
                cell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
            }

            mHeaderTable.Draw(e.Graphics, e.PageSettings.Color, paperSizeZoomRatio);
        }

        #endregion

        #region フッタのプリント
        /// <summary>
        /// Builds two footer cells along y 1091 to 1107: a bold left cell from x 45 to 865 holding
        /// m_strFooter, and a right-aligned cell from x 903 to 1130 that print_footer fills with
        /// the version and page number on each page.
        /// </summary>
        void prepare_to_print_footer()
        {
            report_text_cell cell = new report_text_cell(RectangleF.FromLTRB(LEFT_MARGIN, 1091.0f, 865.0f, 1107.0f), 0, 0, 0, 0, false, Color.FromArgb(255, 255, 255, 255));
            cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 8.0f, 0, FontStyle.Bold, Color.Black, (StringFormatFlags)0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            // The text is added empty and then set, so the cell keeps whatever m_strFooter holds
            // at construction.
            cell.listText[0].m_Text = m_strFooter;

            m_FooterCells.Add((report_cell)cell);

            cell = new report_text_cell(RectangleF.FromLTRB(903.0f, 1091.0f, 1130.0f, 1107.0f), 0, 0, 0, 0, false, Color.FromArgb(255, 255, 255, 255));
            cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 8.0f, 0, FontStyle.Regular, Color.Black, (StringFormatFlags)0, StringAlignment.Far, StringAlignment.Center, false, false, false);

            m_FooterCells.Add((report_cell)cell);

        }

        /// <summary>
        /// Rewrites footer cell 1 from the static page counters on every call, so it has to run
        /// after OnPrintPage has advanced m_CurrentPageNumber; on page 2 of 5 the text ends with
        /// 2/5 after the version.
        /// </summary>
        void print_footer(PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
        {
            report_text_cell cell = (report_text_cell)m_FooterCells[1];
            cell.listText[0].m_Text = m_ReportVersion + "   ページ " + m_CurrentPageNumber.ToString() + "/" + m_TotalPageNumber.ToString();

            foreach (var footerCell in m_FooterCells)
            {
                footerCell.Print(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
            }
        }


        #endregion

        #region ヘッダ、フッタのプリント

        /// <summary>
        /// Header before footer; both only build cells, and print_common_parts draws them later.
        /// </summary>
        void prepare_to_print_common_parts()
        {
            prepare_to_print_header();
            prepare_to_print_footer();
        }

        /// <summary>
        /// The header icon, color and title must already be set for the page, and the footer reads
        /// the static page counter.
        /// </summary>
        void print_common_parts(PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
        {
            print_header(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

            print_footer(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
        }

        #endregion

        //テーブルの描画
        void DrawTable(PrintPageEventArgs e, int[] Rows, int[] Columns, float lineWidth, Color lineColor,
                            string[][] cellTexts, Font textFont, Brush textBrush, StringAlignment textAlignment)
        {
            // Draws a grid from row and column boundary lists and writes cellTexts[i][j] into the
            // box between boundaries i and i+1 and j and j+1. Rows and Columns are sorted in
            // place, so the caller's arrays change, and cellTexts needs at least Rows.Length − 1
            // rows of Columns.Length − 1 texts (Rows.Length rows once any column swap happens).
            Pen lineP = new Pen(lineColor, lineWidth);

            //昇順に並び替え
            int Z = 0;
            string[] zText;
            String sZ;
            // Exchange sort: each pair i < j is swapped when out of order, leaving the boundaries
            // ascending. Text rows move along only when j is below the last index, since there is
            // one text row fewer than row boundaries.
            int nArrayCou = Enumerable.Count(Rows);
            for (int i = 0; i < nArrayCou - 1; i++)
            {
                for (int j = i + 1; j < nArrayCou; j++)
                {
                    if (Rows[j] < Rows[i])
                    {
                        Z = Rows[i];
                        Rows[i] = Rows[j];
                        Rows[j] = Z;
                        if (j < nArrayCou - 1)
                        {
                            zText = cellTexts[i];
                            cellTexts[i] = cellTexts[j];
                            cellTexts[j] = zText;
                        }
                    }
                }
            }

            // Same sort for column boundaries; a column swap exchanges that column's text in every
            // row k from 0 to Rows.Length − 1.
            int nColumnCou = Enumerable.Count(Columns);
            for (int i = 0; i < nColumnCou - 1; i++)
            {
                for (int j = i + 1; j < nColumnCou; j++)
                {
                    if (Columns[j] < Columns[i])
                    {
                        Z = Columns[i];
                        Columns[i] = Columns[j];
                        Columns[j] = Z;
                        if (j < nColumnCou - 1)
                        {
                            for (int k = 0; k < nArrayCou; k++)
                            {
                                sZ = cellTexts[k][i];
                                cellTexts[k][i] = cellTexts[k][j];
                                cellTexts[k][j] = sZ;
                            }
                        }
                    }
                }
            }

            // After sorting, the first and last boundaries are the outer edges, so every line
            // spans the whole grid; an empty Rows or Columns array makes these reads throw
            // IndexOutOfRangeException.
            int nTop = Rows[0];
            int nBottom = Rows[nArrayCou - 1];
            int nLeft = Columns[0];
            int nRight = Columns[nColumnCou - 1];

            foreach (int Row in Rows)
            {
                e.Graphics.DrawLine(lineP, new Point(nLeft, Row), new Point(nRight, Row));
            }
            foreach (int Column in Columns)
            {
                e.Graphics.DrawLine(lineP, new Point(Column, nTop), new Point(Column, nBottom));
            }

            // Only the horizontal alignment is set; LineAlignment keeps its default, so text
            // starts at the top of each box.
            StringFormat format = new StringFormat();
            format.Alignment = textAlignment;
            // Example: Rows {10, 30, 50} and Columns {0, 100} give two boxes, 0,10 to 100,30 and
            // 0,30 to 100,50, holding cellTexts[0][0] and cellTexts[1][0].
            for (int i = 0; i < nArrayCou - 1; i++)
            {
                for (int j = 0; j < nColumnCou - 1; j++)
                {
                    e.Graphics.DrawString(cellTexts[i][j], textFont, textBrush,
                                new RectangleF(Columns[j], Rows[i], Columns[j + 1] - Columns[j], Rows[i + 1] - Rows[i]), format);
                }
            }
        }

        /// <summary>
        /// The page counter restarts for each print run, so a preview followed by printing both
        /// count from page 1. The header text is refreshed from fenmevik_print_default at that point.
        /// </summary>
        void OnBeginPrint(object sender, PrintEventArgs e)
        {
            fill_header_info();

            //現在のページ番号を初期化
            m_CurrentPageNumber = 0;
        }

        //印刷時実行イベント
        void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // Mono's printer page takes lines in 1/100 inch but text in points, so the printer (not
            // the preview) draws in points scaled 72/100. The Graphics lasts the whole job: reset it.
            if (Type.GetType("Mono.Runtime") != null && PrintController is StandardPrintController)
            {
                // The order matters: ResetTransform clears the previous page's scale, PageUnit
                // switches to points and ScaleTransform maps hundredths to points. Without the
                // reset the scale would build up, and page 3 would be drawn at 0.72³ ≈ 0.37.
                e.Graphics.ResetTransform();
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ScaleTransform(72f / 100, 72f / 100);
            }

            // 0.95 shrinks cells and tables to 95 percent on printers other than the Fax, XPS and
            // PDF printer names, which keep 1.00; only content drawn with paperSizeZoomRatio is
            // affected.
            float LinuxHasToZoomout = 0.95f;

            string strPrinterName = PrinterSettings.PrinterName;
            if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft XPS Document Writer") || strPrinterName.Equals("Microsoft Print to PDF"))
            {
                LinuxHasToZoomout = 1.00f;
            }

            // Width and height ratios against A4's 827x1169, keeping the smaller so the layout
            // fits both ways. Example: A3 (1169x1654) gives 1.4135 and 1.4149, so 1.4135, or about
            // 1.343 after × 0.95; A5 (583x827) gives 0.7050 and 0.7074, so 0.7050.
            float paperSizeWidthZoomRatio = (float)(DefaultPageSettings.PaperSize.Width / 827.0f);
            float paperSizeHeightZoomRatio = (float)(DefaultPageSettings.PaperSize.Height / 1169.0f);
            float paperSizeZoomRatio = (paperSizeWidthZoomRatio < paperSizeHeightZoomRatio) ? paperSizeWidthZoomRatio : paperSizeHeightZoomRatio;
            paperSizeZoomRatio *= LinuxHasToZoomout; //add

            // Both flags are passed unchanged to every cell and table print call on the page.
            bool bDrawBoundRect = false;
            bool bDrawCellRect = false;

            //現在のページ番号をアップ
            m_CurrentPageNumber++;

            //報告書３情報　最初のページを調べる
            int nStartIndexReport3 = (m_TotalPageNumber - m_TotalReport3PageNumber) + 1;

            // Report-3 starts on the page after report-1 and report-2, so totals of 2 + 3 + 2
            // start it on page 6. A counter past the total draws nothing, and the last line of
            // this method then ends the job.
            if (m_CurrentPageNumber <= m_TotalPageNumber)
            {
                // Report-1 section: pages 1 to TotalReport1PageNumber, and every one of them
                // starts with the caution line.
                if (m_CurrentPageNumber <= m_TotalReport1PageNumber)
                {
                    // The Fax, XPS and PDF printer names get the caution line at y 790 with more
                    // padding before the version; other printers draw it at y 750.
                    if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft XPS Document Writer") || strPrinterName.Equals("Microsoft Print to PDF"))
                    {
                        // The caution line ends with the same version and page number as the
                        // footer, so both show on the page.
                        string Caution = "「注意事項」診断結果は参考情報であり、自動車及びその部品に関する性能を保障するものではありません。また、" +
                                                             "診断結果により生じた損害についてのいかなる責任も負いません。" +
                                                              "　　　　　　　　　　　　　　"
                                                              + m_ReportVersion + "   ページ " + m_CurrentPageNumber.ToString() + "/" + m_TotalPageNumber.ToString(); //add
                        // A size of 10 in World units means 10 units of the page's coordinate
                        // space, so the text follows any transform on the Graphics and not
                        // paperSizeZoomRatio.
                        Font CautionFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.World);
                        Brush CautionBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                        StringFormat CautionFormat = new StringFormat();
                        CautionFormat.Alignment = StringAlignment.Near;
                        CautionFormat.LineAlignment = StringAlignment.Near;
                        Rectangle CautionRect = new Rectangle(0, 0, 0, 0);
                        // The rectangle is 1200 wide and 100 tall; longer text wraps inside it,
                        // and with the default StringFormat anything beyond it is clipped.
                        CautionRect = new Rectangle(40, 790, 1200, 100);
                        e.Graphics.DrawString(Caution, CautionFont, CautionBrush, CautionRect, CautionFormat);
                    }
                    else
                    {
                        string Caution = "「注意事項」診断結果は参考情報であり、自動車及びその部品に関する性能を保障するものではありません。また、" +
                                                             "診断結果により生じた損害についてのいかなる責任も負いません。" +
                                                              "　　　　　　" + m_ReportVersion + "   ページ " + m_CurrentPageNumber.ToString() + "/" + m_TotalPageNumber.ToString(); //add 
                        Font CautionFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.World);
                        Brush CautionBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                        StringFormat CautionFormat = new StringFormat();
                        CautionFormat.Alignment = StringAlignment.Near;
                        CautionFormat.LineAlignment = StringAlignment.Near;
                        Rectangle CautionRect = new Rectangle(0, 0, 0, 0);
                        CautionRect = new Rectangle(40, 750, 1200, 100);
                        e.Graphics.DrawString(Caution, CautionFont, CautionBrush, CautionRect, CautionFormat);
                    }

                    // Page 1 carries the group table and the first nine other-system rows; later
                    // report-1 pages carry only other-system rows.
                    if (m_CurrentPageNumber == 1)
                    {
                        // Icon, blue box and TITLE1 are set here because print_common_parts below
                        // draws the header with them.
                        set_report_icon_title(m_DiagnosticIconImg, Color.FromArgb(0, 47, 123), fenmevik_print_default.TITLE1);

                        Image logo = null;
                        Image logo_Gscan = null;
                        // Both logos are loaded from file on every page that shows them, and the
                        // Bitmap constructor throws if either file can't be loaded.
                        string logopath = kksdb.read_logo_path();
                        string logopath_Gscan = Common.Data.MapPath("C:\\INS\\fenmevik\\Images\\G-scanlogo.png");

                        Bitmap iconimg = new Bitmap(logopath);
                        Bitmap iconimg_Gscan = new Bitmap(logopath_Gscan);

                        logo = iconimg;
                        logo_Gscan = iconimg_Gscan;

                        // With color off, both logos are turned gray; with color on, they are
                        // copied unchanged into new bitmaps.
                        if (!DefaultPageSettings.Color)
                        {
                            logo = fenmevik.fenmevik_print_report.CreateGrayscaleImage(iconimg);
                            logo_Gscan = fenmevik.fenmevik_print_report.CreateGrayscaleImage(iconimg_Gscan);
                        }
                        else
                        {
                            logo = fenmevik.fenmevik_print_report.CreateColorscaleImage(iconimg);
                            logo_Gscan = fenmevik.fenmevik_print_report.CreateColorscaleImage(iconimg_Gscan);
                        }

                        // Fits the logo into 316x141: each rate is the target divided by the
                        // actual size, and the smaller rate is used for both axes so the aspect
                        // ratio holds. Example: a 632x141 logo gives 0.5 and 1.0, so both become
                        // 0.5 and the fitted size is 316x70.
                        System.Drawing.Imaging.ImageAttributes imageAttribute = new System.Drawing.Imaging.ImageAttributes();
                        float image_height_zoom_rate = 1.0f;
                        float image_width_zoom_rate = 1.0f;
                        int x = logo.Width;
                        int y = logo.Height;
                        image_height_zoom_rate = (float)316.0f / logo.Width; //変更
                        x = 316; //変更
                        image_width_zoom_rate = (float)141.0f / logo.Height;
                        y = 141;
                        if (image_height_zoom_rate > image_width_zoom_rate)
                        {
                            image_height_zoom_rate = image_width_zoom_rate;
                            x = (int)((float)x * image_height_zoom_rate);
                            y = (int)((float)y * image_width_zoom_rate);
                        }
                        if (image_height_zoom_rate < image_width_zoom_rate)
                        {
                            image_width_zoom_rate = image_height_zoom_rate;
                            x = (int)((float)x * image_height_zoom_rate);
                            y = (int)((float)y * image_width_zoom_rate);
                        }

                        // These printer names place the logos 40 and 50 units further right than
                        // other printers. The first logo is drawn at half its fitted size, so
                        // 316x70 becomes 158x35; the second at one fifth of its pixel size.
                        if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft XPS Document Writer") || strPrinterName.Equals("Microsoft Print to PDF"))
                        {
                            e.Graphics.DrawImage(logo
                                                 , new Rectangle(
                                                     (int)(790)
                                                     , (int)(75)
                                                     , (int)((float)logo.Width * image_height_zoom_rate) / (int)(2.0f)
                                                     , (int)((float)logo.Height * image_width_zoom_rate) / (int)(2.0f)
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo.Width
                                                    , logo.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );

                            e.Graphics.DrawImage(logo_Gscan
                                                 , new Rectangle(
                                                     (int)(1050)
                                                     , (int)(30)
                                                     , logo_Gscan.Width / 5
                                                     , logo_Gscan.Height / 5
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo_Gscan.Width
                                                    , logo_Gscan.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );
                        }
                        else
                        {
                            e.Graphics.DrawImage(logo
                                                 , new Rectangle(
                                                     (int)(750)
                                                     , (int)(75)
                                                     , (int)((float)logo.Width * image_height_zoom_rate) / (int)(2.0f)
                                                     , (int)((float)logo.Height * image_width_zoom_rate) / (int)(2.0f)
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo.Width
                                                    , logo.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );
                            e.Graphics.DrawImage(logo_Gscan
                                                 , new Rectangle(
                                                     (int)(1000)
                                                     , (int)(30)
                                                     , logo_Gscan.Width / 5
                                                     , logo_Gscan.Height / 5
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo_Gscan.Width
                                                    , logo_Gscan.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );

                        }


                        // Header and footer come after the logos here, so any cell fill covers a
                        // logo where the two overlap.
                        print_common_parts(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

                        // With a PrintPage1 handler, the handler gets the ranges (groups from 0,
                        // other systems from 0, capped at 9) and this code prints index 0, the
                        // headings, plus that many columns and rows.
                        if (PrintPage1 != null)
                        {
                            // At most nine other-system rows fit page 1; the rest go to later
                            // report-1 pages, starting at index 9.
                            int nOSNumber = (m_OtherSystemNumber >= 9) ? 9 : m_OtherSystemNumber;
                            PrintPage1(0, m_GroupNumber, 0, nOSNumber);

                            if (m_GroupNumber > 0)
                            {
                                // i runs up to m_GroupNumber inclusive, because index 0 is the
                                // heading column and 1 to m_GroupNumber are the groups.
                                for (int i = 0; i < m_GroupNumber + 1; i++)
                                {
                                    m_report1_content.print_group_table_column(i, e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
                                }
                            }
                            // The group table's lines are drawn after its columns.
                            m_report1_content.mGroupTable.Draw(e.Graphics, DefaultPageSettings.Color, paperSizeZoomRatio);

                            if (nOSNumber > 0)
                            {
                                // Row 0 is the heading; rows 1 to nOSNumber hold systems.
                                for (int i = 0; i < nOSNumber + 1; i++)
                                {
                                    m_report1_content.print_other_system_table_row(i, e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
                                }
                            }
                        }
                        else
                        {
                            //グループ
                            if (m_Report1GroupData != null)
                            {
                                // Without a handler, each group's single system entry fills column
                                // nGroupNumber + 1 after the heading column 0 is printed.
                                int nGroupNumber = 0;

                                m_report1_content.print_group_table_column(0
                                                                               , e
                                                                               , paperSizeZoomRatio
                                                                               , bDrawBoundRect
                                                                               , bDrawCellRect
                                                                           );

                                // Only m_SystemData of each group is shown: its name, status,
                                // error code and comment.
                                foreach (var groupData in m_Report1GroupData)
                                {
                                    m_report1_content.set_group_table_column_data(nGroupNumber + 1,
                                        groupData.m_GroupName,
                                        groupData.m_SystemData.m_Name,
                                        groupData.m_SystemData.m_Status,
                                        groupData.m_SystemData.m_ErrorCode, groupData.m_SystemData.m_Comment);

                                    m_report1_content.print_group_table_column(nGroupNumber + 1, e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
                                    nGroupNumber++;

                                    // Stops after four columns, the same cap set_data_info
                                    // applies.
                                    if (nGroupNumber == 4)
                                    {
                                        break;
                                    }

                                }
                            }

                            m_report1_content.mGroupTable.Draw(e.Graphics, DefaultPageSettings.Color, paperSizeZoomRatio);

                            //個別情報１枚目
                            if (m_Report1OtherSystemData != null)
                            {
                                // At most nine rows here; indexes 9 and up go to page 2 and later.
                                int nOtherSystemNumber
                                    = (m_Report1OtherSystemData.Length >= 9) ? 9 : m_Report1OtherSystemData.Length;

                                m_report1_content.print_other_system_table_row(0
                                                                               , e
                                                                               , paperSizeZoomRatio
                                                                               , bDrawBoundRect
                                                                               , bDrawCellRect
                                                                           );

                                // Row i + 1 holds m_Report1OtherSystemData[i], because row 0 is
                                // the heading.
                                for (int i = 0; i < nOtherSystemNumber; i++)
                                {
                                    m_report1_content.set_other_system_table_row_data(i + 1,
                                        m_Report1OtherSystemData[i].m_Name,
                                        m_Report1OtherSystemData[i].m_Status,
                                        m_Report1OtherSystemData[i].m_ErrorCode,
                                        m_Report1OtherSystemData[i].m_Comment);
                                    m_report1_content.print_other_system_table_row(i + 1
                                                                                   , e
                                                                                   , paperSizeZoomRatio
                                                                                   , bDrawBoundRect
                                                                                   , bDrawCellRect
                                                                                );
                                }
                            }
                        }
                        // Drawn on page 1 in both branches, after the rows, even when there are no
                        // other-system rows.
                        m_report1_content.mOtherSystemTable.Draw(e.Graphics, DefaultPageSettings.Color, paperSizeZoomRatio);

                        m_report1_content.print_page_one_other_content(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
                    }
                    else
                    {
                        // Continuation pages draw header and footer before the logos, the reverse
                        // of page 1, so here a logo covers any cell where they overlap.
                        print_common_parts(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

                        // Same logo loading, gray or color copy and fitting as on page 1.
                        Image logo = null;
                        Image logo_Gscan = null;
                        string logopath = kksdb.read_logo_path();
                        string logopath_Gscan = Common.Data.MapPath("C:\\INS\\fenmevik\\Images\\G-scanlogo.png");

                        Bitmap iconimg = new Bitmap(logopath);
                        Bitmap iconimg_Gscan = new Bitmap(logopath_Gscan);

                        logo = iconimg;
                        logo_Gscan = iconimg_Gscan;

                        if (!DefaultPageSettings.Color)
                        {
                            logo = fenmevik.fenmevik_print_report.CreateGrayscaleImage(iconimg);
                            logo_Gscan = fenmevik.fenmevik_print_report.CreateGrayscaleImage(iconimg_Gscan);
                        }
                        else
                        {
                            logo = fenmevik.fenmevik_print_report.CreateColorscaleImage(iconimg);
                            logo_Gscan = fenmevik.fenmevik_print_report.CreateColorscaleImage(iconimg_Gscan);
                        }

                        System.Drawing.Imaging.ImageAttributes imageAttribute = new System.Drawing.Imaging.ImageAttributes();
                        float image_height_zoom_rate = 1.0f;
                        float image_width_zoom_rate = 1.0f;
                        int x = logo.Width;
                        int y = logo.Height;
                        image_height_zoom_rate = (float)316.0f / logo.Width; //変更
                        x = 316; //変更
                        image_width_zoom_rate = (float)141.0f / logo.Height;
                        y = 141;
                        if (image_height_zoom_rate > image_width_zoom_rate)
                        {
                            image_height_zoom_rate = image_width_zoom_rate;
                            x = (int)((float)x * image_height_zoom_rate);
                            y = (int)((float)y * image_width_zoom_rate);
                        }
                        if (image_height_zoom_rate < image_width_zoom_rate)
                        {
                            image_width_zoom_rate = image_height_zoom_rate;
                            x = (int)((float)x * image_height_zoom_rate);
                            y = (int)((float)y * image_width_zoom_rate);
                        }

                        if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft XPS Document Writer") || strPrinterName.Equals("Microsoft Print to PDF"))
                        {
                            e.Graphics.DrawImage(logo
                                                 , new Rectangle(
                                                     (int)(790)
                                                     , (int)(75)
                                                     , (int)((float)logo.Width * image_height_zoom_rate) / (int)(2.0f)
                                                     , (int)((float)logo.Height * image_width_zoom_rate) / (int)(2.0f)
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo.Width
                                                    , logo.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );

                            e.Graphics.DrawImage(logo_Gscan
                                                 , new Rectangle(
                                                     (int)(1050)
                                                     , (int)(30)
                                                     , logo_Gscan.Width / 5
                                                     , logo_Gscan.Height / 5
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo_Gscan.Width
                                                    , logo_Gscan.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );


                        }
                        else
                        {
                            e.Graphics.DrawImage(logo
                                                 , new Rectangle(
                                                     (int)(750)
                                                     , (int)(75)
                                                     , (int)((float)logo.Width * image_height_zoom_rate) / (int)(2.0f)
                                                     , (int)((float)logo.Height * image_width_zoom_rate) / (int)(2.0f)
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo.Width
                                                    , logo.Height
                                                        , GraphicsUnit.Pixel
                                                        , imageAttribute
                                                );
                            e.Graphics.DrawImage(logo_Gscan
                                                 , new Rectangle(
                                                     (int)(1000)
                                                     , (int)(30)
                                                     , logo_Gscan.Width / 5
                                                     , logo_Gscan.Height / 5
                                                    )
                                                    , 0
                                                    , 0
                                                    , logo_Gscan.Width
                                                    , logo_Gscan.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );
                        }

                        if (PrintOtherSystemPage != null)
                        {
                            // Page n (n ≥ 2) starts at index 9 + 15 × (n − 2). Example: page 2
                            // covers 9 to 23 and page 3 covers 24 to 38; with 30 other systems
                            // page 3 gets 30 − 24 = 6 rows.
                            int nStartIndex = (m_CurrentPageNumber - 2) * (15) + 9;
                            int nOSNumber = (m_OtherSystemNumber >= 15 + nStartIndex) ? 15 : m_OtherSystemNumber - nStartIndex;
                            PrintOtherSystemPage(nStartIndex, nOSNumber);

                            // nOSNumber + 1 rows: the heading row 0 plus the systems the handler
                            // filled.
                            for (int i = 0; i < nOSNumber + 1; i++)
                            {
                                m_report1_content.print_other_page_table_row(i, e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
                            }
                        }
                        else if (m_Report1OtherSystemData != null)
                        {
                            // Same start index as the handler path; nEndIndex stops after 15 rows
                            // or at the end of the array.
                            int nStartIndex = (m_CurrentPageNumber - 2) * (15) + 9;
                            int nEndIndex = (m_Report1OtherSystemData.Length - nStartIndex >= 15) ?
                                            nStartIndex + 15 : m_Report1OtherSystemData.Length;

                            m_report1_content.print_other_page_table_row(0
                                                                         , e
                                                                         , paperSizeZoomRatio
                                                                         , bDrawBoundRect
                                                                         , bDrawCellRect
                                                                         );

                            // Array index i goes to row i − nStartIndex + 1, leaving row 0 for the
                            // heading; on page 2, index 9 is row 1 and index 23 is row 15.
                            for (int i = nStartIndex; i < nEndIndex; i++)
                            {
                                m_report1_content.set_other_page_table_row_data(i - nStartIndex + 1,
                                    m_Report1OtherSystemData[i].m_Name,
                                    m_Report1OtherSystemData[i].m_Status,
                                    m_Report1OtherSystemData[i].m_ErrorCode,
                                    m_Report1OtherSystemData[i].m_Comment);
                                m_report1_content.print_other_page_table_row(i - nStartIndex + 1,
                                    e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
                            }
                        }

                        // The table's lines are drawn after its rows.
                        m_report1_content.mOtherPageTable.Draw(e.Graphics, DefaultPageSettings.Color, paperSizeZoomRatio);
                        m_report1_content.print_page_two_other_content(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);
                    }
                }
                else if (m_CurrentPageNumber <= m_TotalPageNumber - m_TotalReport3PageNumber)
                {
                    // Report-2 section: pages after report-1 up to the page before report-3, with
                    // the orange box, engine-check icon and TITLE2.
                    set_report_icon_title(m_EngineCheckIconImg, Color.FromArgb(237, 109, 0), fenmevik_print_default.TITLE2);

                    // Same logo steps as report-1; here the logos come before print_common_parts,
                    // so header cells are drawn over them.
                    Image logo = null;
                    Image logo_Gscan = null;
                    string logopath = kksdb.read_logo_path();
                    string logopath_Gscan = Common.Data.MapPath("C:\\INS\\fenmevik\\Images\\G-scanlogo.png");

                    Bitmap iconimg = new Bitmap(logopath);
                    Bitmap iconimg_Gscan = new Bitmap(logopath_Gscan);

                    logo = iconimg;
                    logo_Gscan = iconimg_Gscan;

                    if (!DefaultPageSettings.Color)
                    {
                        logo = fenmevik.fenmevik_print_report.CreateGrayscaleImage(iconimg);
                        logo_Gscan = fenmevik.fenmevik_print_report.CreateGrayscaleImage(iconimg_Gscan);
                    }
                    else
                    {
                        logo = fenmevik.fenmevik_print_report.CreateColorscaleImage(iconimg);
                        logo_Gscan = fenmevik.fenmevik_print_report.CreateColorscaleImage(iconimg_Gscan);
                    }

                    System.Drawing.Imaging.ImageAttributes imageAttribute = new System.Drawing.Imaging.ImageAttributes();
                    float image_height_zoom_rate = 1.0f;
                    float image_width_zoom_rate = 1.0f;
                    int x = logo.Width;
                    int y = logo.Height;
                    image_height_zoom_rate = (float)316.0f / logo.Width; //変更
                    x = 316; //変更
                    image_width_zoom_rate = (float)141.0f / logo.Height;
                    y = 141;
                    if (image_height_zoom_rate > image_width_zoom_rate)
                    {
                        image_height_zoom_rate = image_width_zoom_rate;
                        x = (int)((float)x * image_height_zoom_rate);
                        y = (int)((float)y * image_width_zoom_rate);
                    }
                    if (image_height_zoom_rate < image_width_zoom_rate)
                    {
                        image_width_zoom_rate = image_height_zoom_rate;
                        x = (int)((float)x * image_height_zoom_rate);
                        y = (int)((float)y * image_width_zoom_rate);
                    }

                    if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft XPS Document Writer") || strPrinterName.Equals("Microsoft Print to PDF"))
                    {
                        e.Graphics.DrawImage(logo
                                             , new Rectangle(
                                                 (int)(790)
                                                 , (int)(75)
                                                 , (int)((float)logo.Width * image_height_zoom_rate) / (int)(2.0f)
                                                 , (int)((float)logo.Height * image_width_zoom_rate) / (int)(2.0f)
                                                )
                                                , 0
                                                , 0
                                                , logo.Width
                                                , logo.Height
                                                , GraphicsUnit.Pixel
                                                , imageAttribute
                                            );

                        e.Graphics.DrawImage(logo_Gscan
                                             , new Rectangle(
                                                 (int)(1050)
                                                 , (int)(30)
                                                 , logo_Gscan.Width / 5
                                                 , logo_Gscan.Height / 5
                                                )
                                                , 0
                                                , 0
                                                , logo_Gscan.Width
                                                , logo_Gscan.Height
                                                , GraphicsUnit.Pixel
                                                , imageAttribute
                                            );
                    }
                    else
                    {
                        e.Graphics.DrawImage(logo
                                             , new Rectangle(
                                                 (int)(750)
                                                 , (int)(75)
                                                 , (int)((float)logo.Width * image_height_zoom_rate) / (int)(2.0f)
                                                 , (int)((float)logo.Height * image_width_zoom_rate) / (int)(2.0f)
                                                )
                                                , 0
                                                , 0
                                                , logo.Width
                                                , logo.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                            );
                        e.Graphics.DrawImage(logo_Gscan
                                             , new Rectangle(
                                                 (int)(1000)
                                                 , (int)(30)
                                                 , logo_Gscan.Width / 5
                                                 , logo_Gscan.Height / 5
                                                )
                                                , 0
                                                , 0
                                                , logo_Gscan.Width
                                                , logo_Gscan.Height
                                                , GraphicsUnit.Pixel
                                                , imageAttribute
                                            );
                    }

                    print_common_parts(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

                    // On report-2 the caution line is drawn after the header and logos, while on
                    // report-1 it is drawn first.
                    if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft XPS Document Writer") || strPrinterName.Equals("Microsoft Print to PDF"))
                    {
                        string Caution = "「注意事項」診断結果は参考情報であり、自動車及びその部品に関する性能を保障するものではありません。また、" +
                                                             "診断結果により生じた損害についてのいかなる責任も負いません。" +
                                                              "　　　　　　　　　　　　　　"
                                                                + m_ReportVersion + "   ページ " + m_CurrentPageNumber.ToString() + "/" + m_TotalPageNumber.ToString(); //add
                        Font CautionFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.World);
                        Brush CautionBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                        StringFormat CautionFormat = new StringFormat();
                        CautionFormat.Alignment = StringAlignment.Near;
                        CautionFormat.LineAlignment = StringAlignment.Near;
                        Rectangle CautionRect = new Rectangle(0, 0, 0, 0);
                        CautionRect = new Rectangle(40, 790, 1200, 100);
                        e.Graphics.DrawString(Caution, CautionFont, CautionBrush, CautionRect, CautionFormat);
                    }
                    else
                    {
                        string Caution = "「注意事項」診断結果は参考情報であり、自動車及びその部品に関する性能を保障するものではありません。また、" +
                                                             "診断結果により生じた損害についてのいかなる責任も負いません。" +
                                                              "　　　　　　"
                                                             + m_ReportVersion + "   ページ " + m_CurrentPageNumber.ToString() + "/" + m_TotalPageNumber.ToString(); //add
                        Font CautionFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.World);
                        Brush CautionBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                        StringFormat CautionFormat = new StringFormat();
                        CautionFormat.Alignment = StringAlignment.Near;
                        CautionFormat.LineAlignment = StringAlignment.Near;
                        Rectangle CautionRect = new Rectangle(0, 0, 0, 0);
                        CautionRect = new Rectangle(40, 750, 1200, 100);
                        e.Graphics.DrawString(Caution, CautionFont, CautionBrush, CautionRect, CautionFormat);
                    }

                    // A report-2 page holds nLineNumber × nTableNumber records, the same figure
                    // set_data_info and set_data used for the page count.
                    int nTableNumber = m_report2_content.mDataTables.Length;
                    int nLineNumber = m_report2_content.mDataTables[0].GetSize().Height - 1;

                    //記録データテーブル
                    if (PrintRecordedDataPage != null)
                    {
                        // Example: with one report-1 page and 50 records per page, page 2 starts
                        // at record 0 and page 3 at 50; nLineCou is 50, or whatever remains on the
                        // last page.
                        int nStartIndex = (m_CurrentPageNumber - m_TotalReport1PageNumber - 1) * nLineNumber * nTableNumber;
                        int nLineCou = (m_RecordedDataNumber >= nLineNumber * nTableNumber + nStartIndex)
                                        ? nLineNumber * nTableNumber : m_RecordedDataNumber - nStartIndex;

                        PrintRecordedDataPage(nStartIndex, nLineCou);

                        // nLineCou + nTableNumber rows: the records plus one heading row per
                        // table, because row indexes run through the tables with their headings
                        // included.
                        for (int i = 0; i < nLineCou + nTableNumber; i++)
                        {
                            m_report2_content.print_data_table_row(i
                                                                   , e
                                                                   , paperSizeZoomRatio
                                                                   , bDrawBoundRect
                                                                   , bDrawCellRect
                                                                    );
                        }
                    }
                    else if (m_RecordedData != null)
                    {
                        // Without a handler, rows are filled from m_RecordedData starting at
                        // nStartIndex and stopping before nEndIndex.
                        int nStartIndex = (m_CurrentPageNumber - m_TotalReport1PageNumber - 1) * nLineNumber * nTableNumber;
                        int nEndIndex
                            = (m_RecordedData.Length - nStartIndex >= nLineNumber * nTableNumber)
                                ? (nStartIndex + nLineNumber * nTableNumber)
                                : m_RecordedData.Length;
                        // Rows 0 and nLineNumber + 1 are the headings of the first and second
                        // tables; both are printed even on a page with no records.
                        m_report2_content.print_data_table_row(0
                                                                , e
                                                                , paperSizeZoomRatio
                                                                , bDrawBoundRect
                                                                , bDrawCellRect
                                                               );
                        m_report2_content.print_data_table_row(nLineNumber + 1
                                                               , e
                                                               , paperSizeZoomRatio
                                                               , bDrawBoundRect
                                                               , bDrawCellRect
                                                               );

                        // Maps each record offset to a row index and steps over the second
                        // heading. Example with 25 lines per table: offsets 0 to 24 give rows 1 to
                        // 25, and offset 25 gives 26, which meets the test and becomes 27, so
                        // offset 49 lands on row 51.
                        int i = 0;
                        for (int ri = nStartIndex; ri < nEndIndex; ri++)
                        {
                            i = ri - nStartIndex + 1;
                            if (i >= nLineNumber + 1)
                            {
                                i++;
                            }
                            m_report2_content.set_data_table_row_data(i,
                                m_RecordedData[ri].m_ItemName, m_RecordedData[ri].m_Value, m_RecordedData[ri].m_Unit);

                            m_report2_content.print_data_table_row(i
                                                                    , e
                                                                    , paperSizeZoomRatio
                                                                    , bDrawBoundRect
                                                                    , bDrawCellRect
                                                                  );
                        }
                    }

                    // Every data table's lines are drawn after its rows.
                    foreach (var dataTable in m_report2_content.mDataTables)
                    {
                        dataTable.Draw(e.Graphics, DefaultPageSettings.Color, paperSizeZoomRatio);
                    }
                }
                else
                {
                    // Report-3 section: the remaining pages, with a green box and TITLE3; no logos
                    // are drawn on these pages.
                    set_report_icon_title(m_NoIconImg, Color.FromArgb(0, 237, 109), fenmevik_print_default.TITLE3);

                    print_common_parts(e, paperSizeZoomRatio, bDrawBoundRect, bDrawCellRect);

                    // Begins with a newline, breaks before the second sentence and is drawn near
                    // the bottom at 50, 1080 rather than at the report-1 and report-2 positions.
                    string Caution = "\n" + "「注意事項」診断結果は参考情報であり、自動車及びその部品に関する性能を保障するものではありません。" +
                                                         "\n" + "また、" + "診断結果により生じた損害についてのいかなる責任も負いません。" +
                                                          "　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　　"
                                                          + m_ReportVersion + "   ページ " + m_CurrentPageNumber.ToString() + "/" + m_TotalPageNumber.ToString();

                    Font CautionFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.World);
                    Brush CautionBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                    StringFormat CautionFormat = new StringFormat();
                    CautionFormat.Alignment = StringAlignment.Near;
                    CautionFormat.LineAlignment = StringAlignment.Near;
                    Rectangle CautionRect = new Rectangle(0, 0, 0, 0);
                    CautionRect = new Rectangle(50, 1080, 1200, 100);
                    e.Graphics.DrawString(Caution, CautionFont, CautionBrush, CautionRect, CautionFormat);

                    // One-based position of this page inside report-3, so the first report-3 page
                    // is 1 and the next 2; each slot's page number is compared with it.
                    int nReport3PICOUNTER = 0;
                    if (m_CurrentPageNumber == nStartIndexReport3)
                    {
                        nReport3PICOUNTER = 1;
                    }
                    else
                    {
                        nReport3PICOUNTER = (m_CurrentPageNumber - nStartIndexReport3) + 1;
                    }

                    // Resets the static fields of window_report_0_1_02 before GetPageAndTopBottom
                    // sets PAGE and TOPBOTTOM for each slot; while NODATA is true a slot keeps
                    // page 0 and position 0 and is drawn nowhere.
                    window_report_0_1_02.PAGE = 0;
                    window_report_0_1_02.TOPBOTTOM = 0;
                    window_report_0_1_02.NODATA = false;

                    // Every report-3 page walks all photo slots and draws only those whose page
                    // matches this one; position 1, 2 or 3 selects the band starting at y 200, 507
                    // or 814.
                    for (int i = 0; i < window_report_0_1_02.MAXIMG; i++)
                    {
                        window_report_0_1_02.GetPageAndTopBottom(i);

                        int nPAGE = 0;
                        int nTOPBOTTOM = 0;

                        if (!window_report_0_1_02.NODATA)
                        {
                            nPAGE = window_report_0_1_02.PAGE;
                            nTOPBOTTOM = window_report_0_1_02.TOPBOTTOM;
                        }
                        // The image path and comment come from the slot's controls; the comment is
                        // read even for a slot with no image.
                        string IMGSTR = window_report_0_1_02.image[i].ImageLocation;
                        string COMSTR = window_report_0_1_02.commentbox[i].Text;

                        // Windows line endings become a single newline, so the newline test below
                        // sees one character per break.
                        COMSTR = COMSTR.Replace("\r\n", "\n");

                        char[] COMSTRC = COMSTR.ToCharArray();

                        // cou is the number printed before each comment: 1 to 3 for positions on
                        // page 1, 4 to 6 for positions on any other page, and 0 for an unknown
                        // position.
                        int cou = 0;
                        if (nPAGE == 1)
                        {
                            switch (nTOPBOTTOM)
                            {
                                case 1: //x2
                                    cou = 1;
                                    break;
                                case 2: //x2
                                    cou = 2;
                                    break;
                                case 3: //x2
                                    cou = 3;
                                    break;
                                default: //x2
                                    cou = 0;
                                    break;
                            }
                        }
                        else
                        {
                            switch (nTOPBOTTOM)
                            {
                                case 1: //x3
                                    cou = 4;
                                    break;
                                case 2: //x3
                                    cou = 5;
                                    break;
                                case 3: //x3
                                    cou = 6;
                                    break;
                                default: //x3
                                    cou = 0;
                                    break;
                            }
                        }

                        Image img = null;
                        // An empty or null path leaves img null and skips the photo, but the ruled
                        // comment area is still drawn.
                        if (IMGSTR != "" && IMGSTR != null)
                        {
                            // The loaded bitmap is copied to a gray or color version, and that
                            // copy is what gets drawn and disposed after the slot.
                            Bitmap iconimg = new Bitmap(IMGSTR);
                            img = iconimg;

                            if (!DefaultPageSettings.Color)
                            {
                                img = CreateGrayscaleImage(iconimg);
                            }
                            else
                            {
                                img = CreateColorscaleImage(iconimg);
                            }

                            // Scale factor in percent for the photo, measured against a 1280x720
                            // frame. The first pass only looks at sides larger than the frame and
                            // the second only at smaller ones, and the larger ratio wins. Example:
                            // 2560x1080 gives 200 and 150, so the rate is 200; 640x480 gives 50
                            // and 66, so the rate is 66. Equal ratios give that ratio: 1920x1080
                            // gives 150.
                            int zoomRate = 100;       //add

                            int wIursa = 100;   //add
                            int hIursa = 100;   //add
                            if (img.Width > 1280)   //add
                            {       //add
                                wIursa = (100 * img.Width) / 1280;      //add
                            }       //add
                            if (img.Height > 720)       //add
                            {       //add
                                hIursa = (100 * img.Height) / 720;      //add
                            }       //add
                            if (wIursa > hIursa)        //add
                                zoomRate = wIursa;      //add
                            else        //add
                                zoomRate = hIursa;      //add
                                                        
                            if (img.Width < 1280)       //add
                            {       //add
                                wIursa = (100 * img.Width) / 1280;      //add
                            }       //add
                            if (img.Height < 720)       //add
                            {       //add
                                hIursa = (100 * img.Height) / 720;      //add
                            }       //add
                            if (wIursa > hIursa)        //add
                                zoomRate = wIursa;      //add
                            else        //add
                                zoomRate = hIursa;      //add
                                                        

                            // The drawn size is pixels × 1000 / 28 / zoomRate in integer
                            // arithmetic. Example: 1280x720 at rate 100 becomes 457x257, and
                            // 2560x1080 at rate 200 becomes 457x192, so wide photos keep about the
                            // same width.
                            if (nReport3PICOUNTER == nPAGE && nTOPBOTTOM == 1)
                            {
                                System.Drawing.Imaging.ImageAttributes imageAttribute = new System.Drawing.Imaging.ImageAttributes();
                                e.Graphics.DrawImage(img
                                                    , new Rectangle(50, 200, (int)(img.Width * 10 * 100 / 28 / zoomRate), (int)(img.Height * 10 * 100 / 28 / zoomRate))
                                                    , 0
                                                    , 0
                                                    , img.Width
                                                    , img.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );
                            }
                            else if (nReport3PICOUNTER == nPAGE && nTOPBOTTOM == 2)
                            {
                                System.Drawing.Imaging.ImageAttributes imageAttribute = new System.Drawing.Imaging.ImageAttributes();
                                e.Graphics.DrawImage(img
                                                    , new Rectangle(50, 507, (int)(img.Width * 10 * 100 / 28 / zoomRate), (int)(img.Height * 10 * 100 / 28 / zoomRate))
                                                    , 0
                                                    , 0
                                                    , img.Width
                                                    , img.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );
                            }
                            else if (nReport3PICOUNTER == nPAGE && nTOPBOTTOM == 3)
                            {
                                System.Drawing.Imaging.ImageAttributes imageAttribute = new System.Drawing.Imaging.ImageAttributes();
                                e.Graphics.DrawImage(img
                                                    , new Rectangle(50, 814, (int)(img.Width * 10 * 100 / 28 / zoomRate), (int)(img.Height * 10 * 100 / 28 / zoomRate))
                                                    , 0
                                                    , 0
                                                    , img.Width
                                                    , img.Height
                                                    , GraphicsUnit.Pixel
                                                    , imageAttribute
                                                );
                            }
                        }


                        Pen LinePen = new Pen(Color.Gray, 1);
                        Font MessageFont = new Font("Arial", 10, FontStyle.Regular, GraphicsUnit.World);
                        Brush MessageBrush = new SolidBrush(Color.FromArgb(255, 0, 0, 0));
                        StringFormat MessageFormat = new StringFormat();
                        MessageFormat.Alignment = StringAlignment.Near;
                        MessageFormat.LineAlignment = StringAlignment.Near;
                        Rectangle MessageRect = new Rectangle(0, 0, 0, 0);


                        if (nReport3PICOUNTER == nPAGE && nTOPBOTTOM == 1)
                        {
                            for (int j = 0; j < 11; j++)
                            {
                                int v = j * 17;
                                e.Graphics.DrawLine(LinePen
                                                    , new Point(530, 244 + v)
                                                    , new Point(773, 244 + v)
                                                    );

                            }
                            MessageRect = new Rectangle(530, 200, 250, 255);
                            e.Graphics.DrawString(cou.ToString() + ".", MessageFont, MessageBrush, MessageRect, MessageFormat);

                            // Wraps the comment into rows 17 units apart starting 30 units below
                            // the band's top. Characters are added to Moji while their code page
                            // 932 (Shift-JIS) byte counts are summed, so half-width characters
                            // count 1 and full-width ones 2.
                            int Gyou = 0;
                            string Moji = "";
                            int startpos = Gyou * 17;

                            int count = 0;

                            for (int j = 0; j < COMSTRC.Length; j++)
                            {
                                int n = System.Text.Encoding.GetEncoding(932).GetByteCount(COMSTRC[j].ToString());
                                count += n;

                                // startpos is taken before Gyou changes in this step, so text
                                // drawn in this step lands on the current row and the next text on
                                // the row below.
                                startpos = Gyou * 17;

                                Moji += COMSTRC[j].ToString();

                                if (COMSTRC[j] == '\n')
                                {
                                    // At a newline the row advances unless the segment counted
                                    // exactly 1 byte, the newline alone (CRLF is folded to LF above).
                                    if (count != 1)
                                    {
                                        Gyou++;
                                    }

                                    MessageRect = new Rectangle(530, 230 + startpos, 250, 255);
                                    e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                                    Moji = "";
                                    count = 0;
                                }

                                // A row closes once it reaches 42 bytes, for instance 21
                                // full-width characters, unless the next character is '。' or '、',
                                // which then joins this row first. No cut is made at the last
                                // character or from index 299 onward.
                                if (count >= 42 && COMSTRC[j] != '\0' && j < 299 && j + 1 < COMSTRC.Length && COMSTRC[j + 1] != '。' && COMSTRC[j + 1] != '、')
                                {
                                    Gyou++;
                                    MessageRect = new Rectangle(530, 230 + startpos, 250, 255);
                                    e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                                    Moji = "";
                                    count = 0;
                                }
                            }
                            // Whatever remains after the loop is drawn on the current row; Moji
                            // may be empty here.
                            MessageRect = new Rectangle(530, 230 + startpos, 250, 255);
                            e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                            Moji = "";

                        }
                        else if (nReport3PICOUNTER == nPAGE && nTOPBOTTOM == 2)
                        {
                            // Middle band: same drawing as the top band, shifted down 307 units,
                            // with rules from y 551 and text from y 537.
                            for (int j = 0; j < 11; j++)
                            {
                                int v = j * 17;
                                e.Graphics.DrawLine(LinePen
                                                    , new Point(530, 551 + v)
                                                    , new Point(773, 551 + v)
                                                    );

                            }
                            MessageRect = new Rectangle(530, 507, 250, 255);
                            e.Graphics.DrawString(cou.ToString() + ".", MessageFont, MessageBrush, MessageRect, MessageFormat);

                            int Gyou = 0;
                            string Moji = "";
                            int startpos = Gyou * 17;

                            int count = 0;

                            for (int j = 0; j < COMSTRC.Length; j++)
                            {
                                int n = System.Text.Encoding.GetEncoding(932).GetByteCount(COMSTRC[j].ToString());
                                count += n;

                                startpos = Gyou * 17;

                                Moji += COMSTRC[j].ToString();

                                if (COMSTRC[j] == '\n')
                                {
                                    if (count != 1)
                                    {
                                        Gyou++;
                                    }

                                    MessageRect = new Rectangle(530, 537 + startpos, 250, 255);
                                    e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                                    Moji = "";
                                    count = 0;
                                }

                                if (count >= 42 && COMSTRC[j] != '\0' && j < 299 && j + 1 < COMSTRC.Length && COMSTRC[j + 1] != '。' && COMSTRC[j + 1] != '、')
                                {
                                    Gyou++;
                                    MessageRect = new Rectangle(530, 537 + startpos, 250, 255);
                                    e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                                    Moji = "";
                                    count = 0;
                                }
                            }
                            MessageRect = new Rectangle(530, 537 + startpos, 250, 255);
                            e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                            Moji = "";
                        }
                        else if (nReport3PICOUNTER == nPAGE && nTOPBOTTOM == 3)
                        {
                            // Bottom band: same drawing again, with rules from y 858 and text from
                            // y 844.
                            for (int j = 0; j < 11; j++)
                            {
                                int v = j * 17;
                                e.Graphics.DrawLine(LinePen
                                                    , new Point(530, 858 + v)
                                                    , new Point(773, 858 + v)
                                                    );

                            }
                            MessageRect = new Rectangle(530, 814, 250, 255);
                            e.Graphics.DrawString(cou.ToString() + ".", MessageFont, MessageBrush, MessageRect, MessageFormat);

                            int Gyou = 0;
                            string Moji = "";
                            int startpos = Gyou * 17;

                            int count = 0;

                            for (int j = 0; j < COMSTRC.Length; j++)
                            {
                                int n = System.Text.Encoding.GetEncoding(932).GetByteCount(COMSTRC[j].ToString());
                                count += n;

                                startpos = Gyou * 17;

                                Moji += COMSTRC[j].ToString();

                                if (COMSTRC[j] == '\n')
                                {
                                    if (count != 1)
                                    {
                                        Gyou++;
                                    }

                                    MessageRect = new Rectangle(530, 844 + startpos, 250, 255);
                                    e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                                    Moji = "";
                                    count = 0;
                                }

                                if (count >= 42 && COMSTRC[j] != '\0' && j < 299 && j + 1 < COMSTRC.Length && COMSTRC[j + 1] != '。' && COMSTRC[j + 1] != '、')
                                {
                                    Gyou++;
                                    MessageRect = new Rectangle(530, 844 + startpos, 250, 255);
                                    e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                                    Moji = "";
                                    count = 0;
                                }
                            }
                            MessageRect = new Rectangle(530, 844 + startpos, 250, 255);
                            e.Graphics.DrawString(Moji, MessageFont, MessageBrush, MessageRect, MessageFormat);
                            Moji = "";

                        }

                        // The final HasMorePages assignment after the section code replaces this
                        // value, so that assignment alone decides whether another page follows.
                        e.HasMorePages = false;
                        // Disposes the converted copy once the slot is drawn.
                        if (img != null)
                        {
                            img.Dispose();
                        }

                    }
                }
            }
            // Another page is requested while the counter is below the total, so a total of 3
            // stops after page 3.
            e.HasMorePages = (m_CurrentPageNumber < m_TotalPageNumber);
        }

        /// <summary>
        /// Sizes are portrait in hundredths of an inch, so A4's 827x1169 is 8.27 by 11.69 inches,
        /// and unknown values fall back to A4. print matches these against the printer's list with
        /// 2 units of slack, while printPreview uses them as they are.
        /// </summary>
        public PaperSize getSupportedPaperSize(fenmevik_print_paper_size papersize)
        {
            switch (papersize)
            {
                case fenmevik_print_paper_size.A0:
                    return new PaperSize("A0", 3311, 4680);

                case fenmevik_print_paper_size.A1:
                    return new PaperSize("A1", 2339, 3311);

                case fenmevik_print_paper_size.A2:
                    return new PaperSize("A2", 1654, 2339);

                case fenmevik_print_paper_size.A3:
                    return new PaperSize("A3", 1169, 1654);

                case fenmevik_print_paper_size.A4:
                    return new PaperSize("A4", 827, 1169);

                case fenmevik_print_paper_size.A5:
                    return new PaperSize("A5", 583, 827);

                case fenmevik_print_paper_size.A6:
                    return new PaperSize("A6", 413, 583);

                default:
                    return new PaperSize("A4", 827, 1169);
            }
        }

        /// <summary>
        /// Counts slots whose image path or comment is non-empty and allows three per page.
        /// Example: 7 slots give 7 / 3 = 2 plus 1 for the remainder, so 3 pages; 5 give 1 + 1 = 2;
        /// 6 give 2; none give 0.
        /// </summary>
        public int m_GetTotalReport3PageNumber()
        {
            int counter = 0;

            for (int i = 0; i < window_report_0_1_02.MAXIMG; i++)
            {
                // Any exception while reading the slots sets the count to 0 and stops the loop,
                // which leaves report-3 out of the total.
                try
                {
                    if (!(window_report_0_1_02.image[i].ImageLocation == "" || window_report_0_1_02.image[i].ImageLocation == null) ||
                        !(window_report_0_1_02.commentbox[i].Text == "" || window_report_0_1_02.commentbox[i].Text == null)
                        )
                    {
                        counter++;
                    }

                }
                catch (Exception)
                {
                    counter = 0;
                    break;
                }

            }


            // A remainder of 1 or 2 adds one page, so together with the division this is ceiling
            // division by 3.
            int amari;
            amari = counter % 3;
            if (amari == 2)
            {
                amari = 1;
            }

            counter = counter / 3;
            counter = counter + amari;
            return counter;

        }

        /// <summary>
        /// Makes a gray copy of the same pixel size: every output color channel is 0.3086 R +
        /// 0.6094 G + 0.0820 B and alpha is kept. The weights sum to 1, so white stays white, and
        /// pure red (255, 0, 0) becomes about 79 in each channel. The caller owns the returned
        /// bitmap.
        /// </summary>
        public static Image CreateGrayscaleImage(Image img)
        {
            Bitmap bmp = new Bitmap(img.Width, img.Height);
            Graphics g = Graphics.FromImage(bmp);

            //ColorMatrixオブジェクトの作成
            System.Drawing.Imaging.ColorMatrix cm = new System.Drawing.Imaging.ColorMatrix(
                new float[][]{
                new float[]{0.3086f, 0.3086f, 0.3086f, 0, 0},
                new float[]{0.6094f, 0.6094f, 0.6094f, 0, 0},
                new float[]{0.0820f, 0.0820f, 0.0820f, 0, 0},
                new float[]{0, 0, 0, 1, 0},
                new float[]{0, 0, 0, 0, 1}});

            //ImageAttributesオブジェクトの作成
            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();

            //ColorMatrixを設定する
            ia.SetColorMatrix(cm);

            //ImageAttributesを使用して、イメージを描画
            g.DrawImage(img,
                new Rectangle(0, 0, img.Width, img.Height),
                0,
                0, img.Width, img.Height,
                GraphicsUnit.Pixel,
                ia);

            g.Dispose();

            return bmp;
        }

        /// <summary>
        /// Copies the image unchanged into a new bitmap of the same pixel size, so the color path
        /// also gives the caller a separate bitmap it can dispose without touching the source.
        /// </summary>
        public static Image CreateColorscaleImage(Image img)
        {
            Bitmap bmp = new Bitmap(img.Width, img.Height);
            Graphics g = Graphics.FromImage(bmp);

            System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();

            g.DrawImage(img,
                new Rectangle(0, 0, img.Width, img.Height),
                0,
                0, img.Width, img.Height,
                GraphicsUnit.Pixel,
                ia);
            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// Sets printer, paper and color directly; unlike print, the paper size is not checked
        /// against the printer's list and the margins are not set again.
        /// </summary>
        public void printPreview(Common.ipanel_title homeTitle, string strPrinterName, fenmevik_print_paper_size papersize, bool bColor)
        {
            //プリンタの設定
            PrinterSettings.PrinterName = strPrinterName;

            //ペーパサイズの設定
            DefaultPageSettings.PaperSize = getSupportedPaperSize(papersize);

            //カラーの設定
            DefaultPageSettings.Color = bColor;

            // ShowDialog blocks until the preview closes, so printview is true only while the
            // preview window is open.
            fenmevik_printpreview printPreviewWindow = new fenmevik_printpreview(homeTitle, this, this);
            printview = true;
            printPreviewWindow.ShowDialog();
            printview = false;
        }

        /// <summary>
        /// Checks the paper size against the printer, applies zero margins and the color setting,
        /// then prints either straight to the printer or, for the Fax, XPS and PDF printer names,
        /// into a new file under the user's Documents folder.
        /// </summary>
        public void print(string strPrinterName, fenmevik_print_paper_size papersize, bool bColor)
        {
            //プリンタの設定
            PrinterSettings.PrinterName = strPrinterName;

            PaperSize newPaperSize = getSupportedPaperSize(papersize);
            bool bNotFound = false;
            // Only a paper size in the printer's own list with the same width and height (within
            // 2/100 inch: CUPS gives A4 as 826x1169) is accepted. The printer's entry is used, not the one built here.
            for (int i = 0; i < PrinterSettings.PaperSizes.Count; ++i)
            {
                if (Math.Abs(PrinterSettings.PaperSizes[i].Width - newPaperSize.Width) <= 2 &&
                        Math.Abs(PrinterSettings.PaperSizes[i].Height - newPaperSize.Height) <= 2)
                {
                    // bNotFound becomes true on a match, so the test below returns early only when
                    // no listed size matched; ErrorHandler then gets paper_size_not_supported and
                    // nothing is printed.
                    bNotFound = true;
                    //ペーパサイズの設定
                    DefaultPageSettings.PaperSize = PrinterSettings.PaperSizes[i];
                    break;
                }
            }
            if (!bNotFound)
            {
                handle_print_error(fenmevik_print_error.paper_size_not_supported);
                return;
            }

            // Margins are set again after the paper size is replaced, which keeps the page
            // borderless.
            set_default_page_settings();

            //カラーの設定
            DefaultPageSettings.Color = bColor;

            // Mono's preview leaves its own controller on the document; the printer needs the standard one.
            PrintController = new StandardPrintController();

            // Reads the name back from PrinterSettings, so the checks below use the name as stored
            // there.
            strPrinterName = PrinterSettings.PrinterName;
            if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft XPS Document Writer") || strPrinterName.Equals("Microsoft Print to PDF"))
            {
                // PDF for the Fax and PDF printer names, XPS for the XPS printer name.
                string _extension = ".pdf";
                if (strPrinterName.Equals("Fax") || strPrinterName.Equals("Microsoft Print to PDF")) _extension = ".pdf";
                else if (strPrinterName.Equals("Microsoft XPS Document Writer")) _extension = ".xps";
                // Environment.SpecialFolder.Personal is the user's Documents folder; the subfolder
                // name depends on Program.forpc.
                string _saveDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (!Program.forpc)
                {
                    _saveDirectory = Common.Data.MapPath(_saveDirectory + "\\G-scanTab顧客管理\\診断レポート");
                }
                else
                {
                    _saveDirectory = Common.Data.MapPath(_saveDirectory + "\\顧客管理ソフト\\診断レポート");
                }
                // A failure to create the folder is caught and ignored, and printing goes ahead
                // with that path.
                if (!Directory.Exists(_saveDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(_saveDirectory);
                    }
                    catch (Exception)
                    {}
                }
                // A timestamp to the second keeps file names for the same car apart when they are
                // printed at different seconds; the format's trailing space separates it from the
                // car number.
                string _now = DateTime.Now.ToString("yyyy年MM月dd日 HH時mm分ss秒 ");
                // Each of these nine characters in Car_Number becomes an underscore, so AB/12:34
                // turns into AB_12_34.
                char[] invalidCharaters = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
                string _carNumberText = this.fenmevik_print_default.Car_Number.Replace(invalidCharaters[0], '_');
                for (int i = 1; i < invalidCharaters.Length; i++)
                {
                    _carNumberText = _carNumberText.Replace(invalidCharaters[i], '_');
                }
                string _fileName = "診断レポート " + _now + _carNumberText + _extension;
                
                // With PrintToFile set, the job's output goes to PrintFileName instead of a
                // printer port.
                this.PrinterSettings.PrintToFile = true;
                this.PrinterSettings.PrintFileName = Path.Combine(_saveDirectory, _fileName);
                
                Print();
                // With tsuchi set, a message names the folder and file; OK starts the file with
                // the working directory set by PathGscanMainBin, and a failure to start it is
                // ignored.
                if (tsuchi){
                    var message = new fenmevik.Common.imessage("", "[ドキュメントフォルダ] > [G-scanTab顧客管理] > [診断レポート] の中に\r\n「" + _fileName + "」を作成しました。\r\nOKボタンを押すと開きます。", Common.imessage.iIMessageButtons.OKCANCEL);
                    // When Program.forpc is true this message replaces the first one, naming the
                    // other folder.
                    if (Program.forpc)
                    message = new fenmevik.Common.imessage("", "[ドキュメントフォルダ] > [顧客管理ソフト] > [診断レポート] の中に\r\n「" + _fileName + "」を作成しました。\r\nOKボタンを押すと開きます。", Common.imessage.iIMessageButtons.OKCANCEL);
                    var dialogResult = message.ShowDialog();
                    if (dialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        ProcessStartInfo p = new ProcessStartInfo();
                        p.FileName = PrinterSettings.PrintFileName;
                        p.WorkingDirectory = fenmevik.Common.Data.PathGscanMainBin();
                        try
                        {
                            Process.Start(p);
                        }
                        catch (Exception) {}
                    }
                }
            }
            else
            {
                // Printers other than the three names get the job directly, with no output file
                // set here.
                Print();
            }

        }
    }
}
