/*
 * Lays out and prints a report page made of two tables placed side by side. The page content class
 * builds two BasicDrawingTable grids from fixed coordinates. It then creates one text cell per
 * grid cell and stores them row by row in one flat list, which the text setters and the print
 * method all index into. BasicDrawingTable keeps each line's unzoomed coordinate and width next to
 * working copies that Zoom rescales, works out cell and inner-cell rectangles from adjacent lines,
 * and draws its lines. CombineDrawingTable groups several grids so they can be drawn together and
 * their cell rectangles listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Management;
using System.Net.NetworkInformation;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Printing;

using Microsoft.VisualBasic;

using System.IO.Compression;

using System.Security.Principal;
using System.Security.Permissions;

namespace fenmevik
{
  public class fenmevik_print_report2_page_content
  {
    /// <summary>
    /// The constructor builds the tables while this is still false, so it only affects builds made
    /// after it is set. It drops one data row (9 instead of 10) and switches the cells to enlarged,
    /// coloured debug styling.
    /// </summary>
    public bool DebugMode = false;

    /// <summary>
    /// Flat list of cell rows: table 0's rows come first, then table 1's. The list index is
    /// tableIndex * Height + rowIndex, so with Height 11, index 11 is table 1's header row.
    /// </summary>
    List<List<report_cell>> m_DataTableCells = new List<List<report_cell>>();
    /// <summary>
    /// Left and right grids, both drawn in the report's table line colour; create_data_table gives
    /// them the same row lines and different column lines.
    /// </summary>
    public BasicDrawingTable[] mDataTables = new BasicDrawingTable[2] { new BasicDrawingTable(fenmevik_print_report.mTableLineColor),
                                                                        new BasicDrawingTable(fenmevik_print_report.mTableLineColor) };

    public fenmevik_print_report2_page_content()
    {
      prepare_to_print_data_table();
    }

    void create_data_table()
    {
      // Four vertical lines make three columns 366, 92 and 75 units wide (411-45, 503-411,
      // 578-503), with 2-wide outer borders and 1-wide inner lines.
      float[] X_Coordinates = { 45f, 411f, 503f, 578f };
      float[] LinesWidth = { 2f, 1f, 1f, 2f };
      bool[] bLinesVisible = { true, true, true, true };
      mDataTables[0].Set_X_Coordinates(X_Coordinates, LinesWidth, bLinesVisible);

      // The first horizontal line is the top border. The next one, at 212, closes a 25-unit header
      // row.
      mDataTables[0].Add_Y_Coordinate(187f, 2f, true);
      mDataTables[1].Add_Y_Coordinate(187f, 2f, true);
      int row_count = 0;
      // Each pass adds the top line of a 57-unit data row: 212, 269, … up to 725 when max is 10,
      // or 668 when max is 9.
      for (int max = 10 + (DebugMode==true ? (-1) : 0); row_count < max; row_count++) //max=10 or max=9
      {
        mDataTables[0].Add_Y_Coordinate(212f + 57f * (row_count + 0), 1f, true);
        mDataTables[1].Add_Y_Coordinate(212f + 57f * (row_count + 0), 1f, true);
      }
      // After the loop, row_count equals max, so this adds the closing bottom border at 782 (or
      // 725). Together with the lines above, that gives GetSize().Height of 11 rows: 1 header and
      // 10 data rows.
      mDataTables[0].Add_Y_Coordinate(212f + 57f * (row_count + 0), 2f, true);
      mDataTables[1].Add_Y_Coordinate(212f + 57f * (row_count + 0), 2f, true);

      // The right table's lines are shifted by 547, giving 605, 958, 1050 and 1125. Its first line
      // starts from 58 rather than 45, so its first column is 353 wide instead of 366.
      float second_column_factor = 547f;
      float[] X_Coordinates2 = { 58f+second_column_factor, 411f + second_column_factor, 503f + second_column_factor, 578f + second_column_factor };
      float[] LinesWidth2 = { 2f, 1f, 1f, 2f };
      bool[] bLinesVisible2 = { true, true, true, true };
      mDataTables[1].Set_X_Coordinates(X_Coordinates2, LinesWidth2, bLinesVisible2);
    }

    /// <summary>
    /// Appends exactly one list of cells to m_DataTableCells per call, so the call order fixes the
    /// flat index. Calls must go table by table with rows in ascending order, as
    /// prepare_to_print_data_table makes them. Cell rectangles are taken from the grid's current,
    /// unzoomed coordinates.
    /// </summary>
    void create_data_table_row_cells(int tableIndex, int rowIndex)
    {
      //create cells of table row1
      if (rowIndex == 0)
      {
        // Row 0 is the header row: bold 11-point centred text in the header fill colour, one cell
        // per column.
        List<report_cell> cells = new List<report_cell>();
        for (int col = 0; col < mDataTables[tableIndex].GetSize().Width; col++)
        {
          if (DebugMode)
          {
            report_text_cell cell; cell = new report_text_cell(mDataTables[tableIndex].GetCellRectF(rowIndex, col),
                                                                                 5f,   5f, 5f,  0, true, fenmevik_print_report.m_HeaderCellsBckgrdFillColor);
            // Text starts empty; set_data_table_title_row_text later replaces it through the
            // cell's first text entry.
            cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 11f * 2, 0, FontStyle.Bold, Color.Red, 0,
                                                      StringAlignment.Center, StringAlignment.Center, false, false, false);
            cells.Add(cell);
          }
          else
          {
            report_text_cell cell; cell = new report_text_cell(mDataTables[tableIndex].GetCellRectF(rowIndex, col),
                                                                                 5f,   5f, 5f,  0, true, fenmevik_print_report.m_HeaderCellsBckgrdFillColor);
            cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 11f, 0, FontStyle.Bold, Color.Black, 0,
                                                      StringAlignment.Center, StringAlignment.Center, false, false, false);
            cells.Add(cell);
          }
        }

        m_DataTableCells.Add(cells);
        return;
      }
      //create cells of table row2
      {
        // Data rows style the first column differently from the other columns.
        List<report_cell> cells = new List<report_cell>();
        for (int col = 0; col < mDataTables[tableIndex].GetSize().Width; col++)
        {
          // The first column holds the item name, left-aligned (Near) in normal mode, with padding
          // different from the value and unit columns.
          if (col == 0)
          {
            if(DebugMode)
            {
              report_text_cell cell; cell = new report_text_cell(mDataTables[tableIndex].GetCellRectF(rowIndex, col), 5f, 22f, 5f, 15f, false,
                                                                                                                   fenmevik_print_report.m_BckgrdFillColorRed);
              cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 13 * 1.5f, -5f, FontStyle.Regular, Color.Black, 0, StringAlignment.Far,
                                                                                                                        StringAlignment.Center, false, true, false);
              cells.Add(cell);
            }
            else
            {
              report_text_cell cell; cell = new report_text_cell(mDataTables[tableIndex].GetCellRectF(rowIndex, col), 5f, 22f, 5f, 15f, false,
                                                                                                                   fenmevik_print_report.m_BckgrdFillColor);
              cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 13f, -5f, FontStyle.Regular, Color.Black, 0, StringAlignment.Near,
                                                                                                                        StringAlignment.Center, false, true, false);
              cells.Add(cell);
            }
            continue;
          }

          if(DebugMode)
          {
            report_text_cell cell; cell = new report_text_cell(mDataTables[tableIndex].GetCellRectF(rowIndex, col), 5f, 10f, 5f, 10f, false,
                                                                                                                   fenmevik_print_report.m_BckgrdFillColorRed);
            cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 13 * 2f, 10f, FontStyle.Regular, Color.Green, 0, StringAlignment.Center,
                                                                                              StringAlignment.Center, false, false, true);

            cells.Add(cell);
          }
          else
          {
            report_text_cell cell; cell = new report_text_cell(mDataTables[tableIndex].GetCellRectF(rowIndex, col), 5f, 10f, 5f, 10f, false,
                                                                                                                   fenmevik_print_report.m_BckgrdFillColor);
            cell.AddText("", fenmevik.Properties.Resources.DefaultFont, 13f, 10f, FontStyle.Regular, Color.Black, 0, StringAlignment.Center,
                                                                                              StringAlignment.Center, false, false, true);

            cells.Add(cell);
          }
        }
        m_DataTableCells.Add(cells);

        return;
      }
    }

    /// <summary>
    /// Writes the same titles into the header row of every table. The count is the smaller of the
    /// titles given and the header cells, so extra titles are ignored and missing ones leave the
    /// remaining headers unchanged.
    /// </summary>
    public void set_data_table_title_row_text(string[] titleRowTexts)
    {
      {
        int for_count = titleRowTexts.Length < m_DataTableCells[0].Count ? titleRowTexts.Length : m_DataTableCells[0].Count;
        for (int tableIndex = 0; tableIndex < mDataTables.Length; tableIndex++)
        {
          for (int col = 0; col < for_count; col++)
          {
            // The header of table t sits at flat index Height * t (0 and 11 here). Table 0's
            // height is used for both tables because they are built with identical rows. The cast
            // holds because every cell is created as a report_text_cell.
            report_text_cell cell = (report_text_cell)m_DataTableCells[mDataTables[0].GetSize().Height * tableIndex][col];
            cell.listText[0].m_Text = titleRowTexts[col];
          }
        }
      }
    }

    // rowIndex : (rowIndex article = row in the same colummn)/(number of table) ///// rowIndex : ((0,1)番目の行記事)/(テーブル数)
    // rowIndex : (行索引/表格索引) ///// rowIndex : [(0行、1行)/表格数]号内文章
    public void set_data_table_row_data(int rowIndex, string textMeasurementItem, string textValue, string textUnit)
    {
      // rowIndex is the flat index over both tables, so only 1 to 2*Height-1 is accepted; anything
      // else is silently ignored. For example, with Height 11, index 12 is table 1's first data
      // row.
      if(rowIndex > 0 && rowIndex < mDataTables[0].GetSize().Height*mDataTables.Length)
      {
        // The three texts map in order to the item, value and unit columns. The loop reads one
        // text per column of table 0, which has three.
        string[] rowTexts = {textMeasurementItem, textValue, textUnit};
        for (int col = 0; col < mDataTables[0].GetSize().Width; col++)
        {
          report_text_cell cell = (report_text_cell)m_DataTableCells[rowIndex][col];
          cell.listText[0].m_Text = rowTexts[col];
        }
        return;
      }
    }

    /// <summary>
    /// Rebuilds the grid lines, then regenerates every cell from them. The grids must exist first
    /// because each cell copies its rectangle from them.
    /// </summary>
    public void prepare_to_print_data_table()
    {
      create_data_table();

      // Cleared before rebuilding so the flat indices restart at 0 for table 0's header.
      m_DataTableCells.Clear();
      for(int tableIndex = 0; tableIndex < mDataTables.Length; tableIndex++)
      {
        for (int rowIndex = 0; rowIndex < mDataTables[tableIndex].GetSize().Height; rowIndex++)
        {
          create_data_table_row_cells(tableIndex, rowIndex);
        }
      }
    }

    /// <summary>
    /// rowIndex is the flat index used by the setters. Each cell in that row is printed in column
    /// order, and the page zoom ratio is passed on to each cell.
    /// </summary>
    public void print_data_table_row(int rowIndex, PrintPageEventArgs e, float paperSizeZoomRatio, bool bDrawBoundRect, bool bDrawCellRect)
    {
      foreach (report_cell cell in m_DataTableCells[rowIndex])
      {
        if(rowIndex%mDataTables[0].GetSize().Height == 0)
          cell.Print(e, paperSizeZoomRatio , bDrawBoundRect, bDrawCellRect);
        else
          cell.Print(e, paperSizeZoomRatio , bDrawBoundRect, bDrawCellRect);
      }
    }
  }

  /// <summary>
  /// A grid defined only by its line positions. n vertical and m horizontal lines give (n-1) ×
  /// (m-1) cells, and each line carries its own width and visibility at the same list index.
  /// </summary>
  public class BasicDrawingTable
  {
    /// <summary>
    /// Working (zoomed) positions, read by every rectangle getter and by Draw.
    /// </summary>
    private List<float> m_X_Coordinates = new List<float>();
    private List<float> m_X_LinesWidth = new List<float>();
    private List<bool> m_X_LinesVisible = new List<bool>();

    private List<float> m_Y_Coordinates = new List<float>();
    private List<float> m_Y_LinesWidth = new List<float>();
    private List<bool> m_Y_LinesVisible = new List<bool>();

    /// <summary>
    /// Unzoomed positions and widths. Zoom always scales from these, so zooming again never
    /// compounds, and GetSize counts cells from them.
    /// </summary>
    private List<float> m_orgX_Coordinates = new List<float>();
    private List<float> m_orgX_LinesWidth = new List<float>();

    private List<float> m_orgY_Coordinates = new List<float>();
    private List<float> m_orgY_LinesWidth = new List<float>();

    private Color mLineColor = Color.Black;
    public Color LineColor
    {
      set { this.mLineColor = value; }
      get { return this.mLineColor; }
    }
    public BasicDrawingTable(Color color)
    {
      this.mLineColor = color;
    }

    /// <summary>
    /// Luminance grey using weights 0.3, 0.59 and 0.11, truncated to int, keeping alpha. For
    /// example, pure red (255,0,0) gives 76.5, which becomes grey 76.
    /// </summary>
    static public Color ColorToGray(Color color)
    {
      int value = (int)(color.R * 0.3 + color.G * 0.59 + color.B * 0.11);
      return Color.FromArgb(color.A, value, value, value);
    }
    public Size GetSize()
    {
      // Width is columns and Height is rows: one fewer than the number of lines. With no lines
      // this gives -1.
      return new Size(m_orgX_Coordinates.Count - 1, m_orgY_Coordinates.Count - 1);
    }

    /// <summary>
    /// Rewrites each working coordinate and width from the unzoomed list at the same index. This
    /// relies on the Add and Set methods keeping both list sets the same length.
    /// </summary>
    public void Zoom(float ratio)
    {
      for (int i = 0; i < m_X_Coordinates.Count; i++)
      {
        m_X_Coordinates[i] = m_orgX_Coordinates[i] * ratio;
        m_X_LinesWidth[i] = m_orgX_LinesWidth[i] * ratio;
      }
      for (int i = 0; i < m_Y_Coordinates.Count; i++)
      {
        m_Y_Coordinates[i] = m_orgY_Coordinates[i] * ratio;
        m_Y_LinesWidth[i] = m_orgY_LinesWidth[i] * ratio;
      }
    }

    public void Add_X_Coordinate(float X_Coordinate, float LineWidth, bool bLineVisible)
    {
      m_orgX_Coordinates.Add(X_Coordinate);
      m_orgX_LinesWidth.Add(LineWidth);

      m_X_Coordinates.Add(X_Coordinate);
      m_X_LinesWidth.Add(LineWidth);
      m_X_LinesVisible.Add(bLineVisible);
    }
    /// <summary>
    /// Replaces all lines on this axis. The unzoomed and working lists are built as separate list
    /// copies of the arrays, so zooming one does not change the other.
    /// </summary>
    public void Set_X_Coordinates(float[] X_Coordinates, float[] LinesWidth, bool[] bLinesVisible)
    {
      m_orgX_Coordinates = X_Coordinates.ToList<float>();
      m_orgX_LinesWidth = LinesWidth.ToList<float>();

      m_X_Coordinates = X_Coordinates.ToList<float>();
      m_X_LinesWidth = LinesWidth.ToList<float>();
      m_X_LinesVisible = bLinesVisible.ToList<bool>();
    }

    public void Add_Y_Coordinate(float Y_Coordinate, float LineWidth, bool bLineVisible)
    {
      m_orgY_Coordinates.Add(Y_Coordinate);
      m_orgY_LinesWidth.Add(LineWidth);

      m_Y_Coordinates.Add(Y_Coordinate);
      m_Y_LinesWidth.Add(LineWidth);
      m_Y_LinesVisible.Add(bLineVisible);
    }
    public void Set_Y_Coordinates(float[] Y_Coordinates, float[] LinesWidth, bool[] bLinesVisible)
    {
      m_orgY_Coordinates = Y_Coordinates.ToList<float>();
      m_orgY_LinesWidth = LinesWidth.ToList<float>();

      m_Y_Coordinates = Y_Coordinates.ToList<float>();
      m_Y_LinesWidth = LinesWidth.ToList<float>();
      m_Y_LinesVisible = bLinesVisible.ToList<bool>();
    }

    /// <summary>
    /// One integer rectangle per column of the given row, each spanning from its line to the next
    /// line. nRowIndex must be at most the line count minus 2, or the list index throws.
    /// </summary>
    public List<Rectangle> GetRowCellsRect(int nRowIndex)
    {
      List<Rectangle> cellRects = new List<Rectangle>();
      for (int X_Index = 0; X_Index < m_X_Coordinates.Count - 1; X_Index++)
      {
        Rectangle cell = new Rectangle(
          (int)m_X_Coordinates[X_Index],
          (int)m_Y_Coordinates[nRowIndex],
          (int)(m_X_Coordinates[X_Index + 1] - m_X_Coordinates[X_Index]),
          (int)(m_Y_Coordinates[nRowIndex + 1] - m_Y_Coordinates[nRowIndex])
          );
        cellRects.Add(cell);
      }
      return cellRects;
    }
    /// <summary>
    /// Insets each cell by half of each bounding line's width, rounded up by (w+1)/2. For a 2-wide
    /// left line and a 1-wide right line over 45 to 411, this gives x 46 and width 366-(3+1)/2 =
    /// 364.
    /// </summary>
    public List<Rectangle> GetRowInnerCellsRect(int nRowIndex)
    {
      List<Rectangle> cellRects = new List<Rectangle>();
      for (int X_Index = 0; X_Index < m_X_Coordinates.Count - 1; X_Index++)
      {
        Rectangle cell = new Rectangle(
          (int)m_X_Coordinates[X_Index] + ((int)m_X_LinesWidth[X_Index ]+1) / 2,
          (int)m_Y_Coordinates[nRowIndex] + ((int)m_Y_LinesWidth[nRowIndex]+1) / 2,
          (int)(m_X_Coordinates[X_Index + 1] - m_X_Coordinates[X_Index]) - ((int)(m_X_LinesWidth[X_Index + 1] + m_X_LinesWidth[X_Index])+1) / 2,
          (int)(m_Y_Coordinates[nRowIndex + 1] - m_Y_Coordinates[nRowIndex]) - ((int)(m_Y_LinesWidth[nRowIndex + 1] + m_Y_LinesWidth[nRowIndex])+1) / 2
          );
        cellRects.Add(cell);
      }
      return cellRects;
    }
    /// <summary>
    /// Same as GetRowCellsRect but walks down one column instead of across one row.
    /// </summary>
    public List<Rectangle> GetColumnCellsRect(int nColumnIndex)
    {
      List<Rectangle> cellRects = new List<Rectangle>();
      for (int Y_Index = 0; Y_Index < m_Y_Coordinates.Count - 1; Y_Index++)
      {
        Rectangle cell = new Rectangle(
          (int)m_X_Coordinates[nColumnIndex],
          (int)m_Y_Coordinates[Y_Index],
          (int)(m_X_Coordinates[nColumnIndex + 1] - m_X_Coordinates[nColumnIndex]),
          (int)(m_Y_Coordinates[Y_Index + 1] - m_Y_Coordinates[Y_Index])
          );
        cellRects.Add(cell);
      }
      return cellRects;
    }
    public List<Rectangle> GetColumnInnerCellsRect(int nColumnIndex)
    {
      List<Rectangle> cellRects = new List<Rectangle>();
      for (int Y_Index = 0; Y_Index < m_Y_Coordinates.Count - 1; Y_Index++)
      {
        Rectangle cell = new Rectangle(
          (int)m_X_Coordinates[nColumnIndex] + ((int)m_X_LinesWidth[nColumnIndex]+1) / 2,
          (int)m_Y_Coordinates[Y_Index] + ((int)m_Y_LinesWidth[Y_Index]+1) / 2,
          (int)(m_X_Coordinates[nColumnIndex + 1] - m_X_Coordinates[nColumnIndex]) - ((int)(m_X_LinesWidth[nColumnIndex + 1] + m_X_LinesWidth[nColumnIndex])+1) / 2,
          (int)(m_Y_Coordinates[Y_Index + 1] - m_Y_Coordinates[Y_Index]) - ((int)(m_Y_LinesWidth[Y_Index + 1] + m_Y_LinesWidth[Y_Index])+1) / 2
          );
        cellRects.Add(cell);
      }
      return cellRects;
    }
    /// <summary>
    /// Out-of-range indices return an empty rectangle at (-100,-100) instead of throwing. The extra
    /// 0.5 makes the rectangle reach half a unit past the next line, so header cell (0,0) of the
    /// left table is (45,187,366.5,25.5).
    /// </summary>
    public RectangleF GetCellRectF(int nRowIndex, int nColumnIndex)
    {
      if ((nRowIndex < 0 || nRowIndex > m_Y_Coordinates.Count - 2) || (nColumnIndex < 0 || nColumnIndex > m_X_Coordinates.Count - 2))
      {
        return new RectangleF(-100, -100, 0, 0);
      }
      return new RectangleF(
                                    m_X_Coordinates[nColumnIndex],
                                    m_Y_Coordinates[nRowIndex],
                                    m_X_Coordinates[nColumnIndex + 1] - m_X_Coordinates[nColumnIndex] + 0.5f,
                                    m_Y_Coordinates[nRowIndex + 1] - m_Y_Coordinates[nRowIndex] + 0.5f
                                    );
    }
    /// <summary>
    /// Spans nRowNumber rows and nColumnNumber columns from the start cell; the last covered cell
    /// must still be inside the grid. A count of 0 passes the check and gives a 0.5-wide span.
    /// </summary>
    public RectangleF GetCombinedCellRectF(int nStartRowIndex, int nStartColumnIndex, int nRowNumber, int nColumnNumber)
    {
      if ((nStartRowIndex < 0 || nStartRowIndex > m_Y_Coordinates.Count - 2) || (nStartColumnIndex < 0 || nStartColumnIndex > m_X_Coordinates.Count - 2)
            || (nRowNumber<0 || nStartRowIndex+nRowNumber-1 > m_Y_Coordinates.Count - 2) || (nColumnNumber<0 || nStartColumnIndex + nColumnNumber - 1 > m_X_Coordinates.Count - 2))
      {
        return new RectangleF(-100, -100, 0, 0);
      }
      return new RectangleF(
                                    m_X_Coordinates[nStartColumnIndex],
                                    m_Y_Coordinates[nStartRowIndex],
                                    m_X_Coordinates[nStartColumnIndex+ nColumnNumber] - m_X_Coordinates[nStartColumnIndex] + 0.5f,
                                    m_Y_Coordinates[nStartRowIndex+ nRowNumber] - m_Y_Coordinates[nStartRowIndex] + 0.5f
                                    );
    }
    public Rectangle GetCellRect(int nRowIndex, int nColumnIndex)
    {
      if ((nRowIndex < 0 || nRowIndex > m_Y_Coordinates.Count - 2) || (nColumnIndex < 0 || nColumnIndex > m_X_Coordinates.Count - 2))
      {
        return new Rectangle(-100, -100, 0, 0);
      }
      return new Rectangle(
                                    (int)m_X_Coordinates[nColumnIndex],
                                    (int)m_Y_Coordinates[nRowIndex],
                                    (int)(m_X_Coordinates[nColumnIndex + 1] - m_X_Coordinates[nColumnIndex]),
                                    (int)(m_Y_Coordinates[nRowIndex + 1] - m_Y_Coordinates[nRowIndex])
                                    );
    }
    /// <summary>
    /// Integer inset: each edge moves in by (w+1)/2 truncated, so both 1- and 2-wide lines shift
    /// the edge by 1, and the size shrinks by half the two widths summed, rounded up.
    /// </summary>
    public Rectangle GetCellInnerRect(int nRowIndex, int nColumnIndex)
    {
      if ((nRowIndex < 0 || nRowIndex > m_Y_Coordinates.Count - 2) || (nColumnIndex < 0 || nColumnIndex > m_X_Coordinates.Count - 2))
      {
        return new Rectangle(-100, -100, 0, 0);
      }
      Rectangle cell = GetCellRect(nRowIndex, nColumnIndex);
      return new Rectangle(
                                    cell.X+(int)((m_X_LinesWidth[nColumnIndex]+1) / 2),
                                    cell.Y+(int)((m_Y_LinesWidth[nRowIndex]+1) / 2),
                                    cell.Width - ((int)(m_X_LinesWidth[nColumnIndex] + m_X_LinesWidth[nColumnIndex + 1])+1) / 2,
                                    cell.Height - ((int)(m_Y_LinesWidth[nRowIndex] + m_Y_LinesWidth[nRowIndex + 1])+1) / 2
                                    );
    }
    /// <summary>
    /// Unlike GetCellInnerRect, the inset here is (int)w/2, which does not round up, so a 1-wide
    /// line moves the edge by 0. For left-table row 1, column 0 this gives x 46, width 365.5, y 212
    /// and height 56.5.
    /// </summary>
    public RectangleF GetCellInnerRectF(int nRowIndex, int nColumnIndex)
    {
      if ((nRowIndex < 0 || nRowIndex > m_Y_Coordinates.Count - 2) || (nColumnIndex < 0 || nColumnIndex > m_X_Coordinates.Count - 2))
      {
        return (RectangleF)new Rectangle(-100, -100, 0, 0);
      }
      RectangleF cell = GetCellRectF(nRowIndex, nColumnIndex);
      return new RectangleF(
                                   cell.X + (int)m_X_LinesWidth[nColumnIndex] / 2,
                                   cell.Y + (int)m_Y_LinesWidth[nRowIndex] / 2,
                                   cell.Width - (int)(m_X_LinesWidth[nColumnIndex] + m_X_LinesWidth[nColumnIndex + 1]) / 2,
                                   cell.Height - (int)(m_Y_LinesWidth[nRowIndex] + m_Y_LinesWidth[nRowIndex + 1]) / 2
                                   );
    }
    /// <summary>
    /// Insets use float division without truncation, so a 2-wide line moves the edge by 1.5 and a
    /// 1-wide line by 1.
    /// </summary>
    public RectangleF GetCombinedCellInnerRectF(int nStartRowIndex, int nStartColumnIndex, int nRowNumber, int nColumnNumber)
    {
      if ((nStartRowIndex < 0 || nStartRowIndex > m_Y_Coordinates.Count - 2) || (nStartColumnIndex < 0 || nStartColumnIndex > m_X_Coordinates.Count - 2)
            || (nRowNumber < 0 || nStartRowIndex + nRowNumber - 1 > m_Y_Coordinates.Count - 2) || (nColumnNumber < 0 || nStartColumnIndex + nColumnNumber - 1 > m_X_Coordinates.Count - 2))
      {
        return new RectangleF(-100, -100, 0, 0);
      }
      RectangleF cell = GetCombinedCellRectF(nStartRowIndex, nStartColumnIndex, nRowNumber, nColumnNumber);
      return new RectangleF(
                                    cell.X + (m_X_LinesWidth[nStartColumnIndex] + 1) / 2,
                                    cell.Y + (m_Y_LinesWidth[nStartRowIndex] + 1) / 2,
                                    cell.Width - (m_X_LinesWidth[nStartColumnIndex] + m_X_LinesWidth[nStartColumnIndex + nColumnNumber]+1) / 2,
                                    cell.Height - (m_Y_LinesWidth[nStartRowIndex] + m_Y_LinesWidth[nStartRowIndex + nRowNumber]+1) / 2
                                    );
    }

    public void Draw(Graphics gr, bool bColor, float zoomRatio)
    {
      m_X_Coordinates.Sort();
      m_Y_Coordinates.Sort();

      // Working coordinates are recomputed here from the unzoomed values on every draw, so the
      // ratio applies to original positions each time.
      Zoom(zoomRatio);
      for (int X_Index = 0; X_Index < m_X_Coordinates.Count; X_Index++)
      {
        if (m_X_LinesVisible[X_Index])
        {
          Pen pen = new Pen(new SolidBrush(bColor == true ? this.mLineColor : ColorToGray(this.mLineColor)), m_X_LinesWidth[X_Index]);
          // A line thicker than 1 is lengthened by half the outer border widths at both ends so
          // thick borders meet cleanly at the corners. For example, the 2-wide line at x 45 runs
          // from y 186 to 783.
          if (m_X_LinesWidth[X_Index] > 1)
          {
            gr.DrawLine(
                                pen,
                                new Point((int)m_X_Coordinates[X_Index], (int)m_Y_Coordinates[0] - (int)m_Y_LinesWidth[0] / 2),
                                new Point((int)m_X_Coordinates[X_Index], (int)m_Y_Coordinates[m_Y_Coordinates.Count - 1] + (int)m_Y_LinesWidth[m_Y_Coordinates.Count - 1] / 2)
                                );
          }
          else
          {
            gr.DrawLine(
                                pen,
                                new Point((int)m_X_Coordinates[X_Index], (int)m_Y_Coordinates[0]),
                                new Point((int)m_X_Coordinates[X_Index], (int)m_Y_Coordinates[m_Y_Coordinates.Count - 1])
                                );
          }
        }
      }
      for (int Y_Index = 0; Y_Index < m_Y_Coordinates.Count; Y_Index++)
      {
        if (m_Y_LinesVisible[Y_Index])
        {
          // bColor false draws the same lines in the grey form of the line colour.
          Pen pen = new Pen(new SolidBrush(bColor == true ? this.mLineColor : ColorToGray(this.mLineColor)), m_Y_LinesWidth[Y_Index]);
          // Mirrors the vertical case: a thick horizontal line extends past the first and last
          // vertical lines by half their widths.
          if (m_Y_LinesWidth[Y_Index] > 1)
          {
            gr.DrawLine(
                                pen,
                                new Point((int)m_X_Coordinates[0] - (int)m_X_LinesWidth[0] / 2, (int)m_Y_Coordinates[Y_Index]),
                                new Point((int)m_X_Coordinates[m_X_Coordinates.Count - 1] + (int)m_X_LinesWidth[m_X_Coordinates.Count - 1] / 2, (int)m_Y_Coordinates[Y_Index])
                                );
          }
          else
          {
            gr.DrawLine(

                                pen,
                                new Point((int)m_X_Coordinates[0], (int)m_Y_Coordinates[Y_Index]),
                                new Point((int)m_X_Coordinates[m_X_Coordinates.Count - 1], (int)m_Y_Coordinates[Y_Index])
                                );
          }
        }
      }
    }
  }
  /// <summary>
  /// Holds tables in the order they were added; its list and draw methods visit them in that order.
  /// </summary>
  public class CombineDrawingTable
  {
    private List<BasicDrawingTable> mBasicTables = new List<BasicDrawingTable>();
    public CombineDrawingTable() { }

    public void Add(BasicDrawingTable basicTable)
    {
      this.mBasicTables.Add(basicTable);
    }
    /// <summary>
    /// Flattens the inner cells of all tables into one list, table by table and row by row, with
    /// columns left to right. A cell's list position therefore depends on the sizes of the tables
    /// added before it.
    /// </summary>
    public List<Rectangle> GetInnerCellsRect()
    {
      List<Rectangle> cells = new List<Rectangle>();
      foreach (BasicDrawingTable table in mBasicTables)
      {
        Size size = table.GetSize();
        for (int row = 0; row < size.Height; row++)
        {
          for (int col = 0; col < size.Width; col++)
          {
            cells.Add(table.GetCellInnerRect(row, col));
          }
        }
      }
      return cells;
    }
    public List<RectangleF> GetCellsRectF()
    {
      List<RectangleF> cells = new List<RectangleF>();
      foreach (BasicDrawingTable table in mBasicTables)
      {
        Size size = table.GetSize();
        for (int row = 0; row < size.Height; row++)
        {
          for (int col = 0; col < size.Width; col++)
          {
            cells.Add(table.GetCellRectF(row, col));
          }
        }
      }
      return cells;
    }

    /// <summary>
    /// Each table applies the zoom ratio to its own unzoomed lines, so passing the same ratio to
    /// all keeps the tables aligned.
    /// </summary>
    public void Draw(Graphics gr, bool bColor, float zoomRatio)
    {
      foreach (BasicDrawingTable table in mBasicTables)
      {
        table.Draw(gr, bColor, zoomRatio);
      }
    }
  }
}
