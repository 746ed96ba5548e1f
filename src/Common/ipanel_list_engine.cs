/*
 * Builds and manages a scrollable table in which each row holds a checkbox, a name, three groups
 * of minimum, maximum and value cells, and a unit cell, under a two-tier header whose three group
 * titles raise RequireList with 0, 1 or 2 when clicked. Add_Engine creates a row's controls,
 * appends each one to its own column list, and passes the row's flow panel to Add_Item, which
 * frames it with grid lines and stacks it below the existing rows in Content. Each Add_Engine call
 * adds exactly one entry to every column list, so the same index addresses a row across all of
 * them. SetEngine, SetTitle and the Get_Item_ methods read or rewrite cells and header counters by
 * that index, DataList and GetCheckedIndex collect rows, and Clear empties all lists together so
 * indexes restart from zero. Mouse handlers on the row labels turn a press-and-drag into vertical
 * scrolling and a release into selecting or deselecting the row under the pointer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using fenmevik.Properties;

namespace fenmevik.Common
{
  // ==================================================
  // ipanel_list_engine Class
  // ==================================================
  internal class ipanel_list_engine : ipanel_list
  {
    // ==================================================
    // コントロール・定数
    // ==================================================
    public Label name1;
    public Label name2;
    public Label name3;
    /// <summary>
    /// val1 to val3 are borderless text boxes in the lower header tier that show each group's frame
    /// number; SetTitle writes them and they are left out of Tab navigation.
    /// </summary>
    public itextbox val1;
    public itextbox val2;
    public itextbox val3;
    /// <summary>
    /// labelCount1 to labelCount3 sit to the right of the matching text box and show "/ total" for
    /// that group, starting as "/ -".
    /// </summary>
    public Label labelCount1;
    public Label labelCount2;
    public Label labelCount3;

    /// <summary>
    /// Header fill colour; the header text boxes reuse it so they blend into the header rather than
    /// showing a white box.
    /// </summary>
    private Color COLOR_HEADER_BACKGROUND = Color.FromArgb(168, 197, 219);
    private Color COLOR_HEADER_LINE = Color.FromArgb(191, 213, 226);
    /// <summary>
    /// The header is 1004x60, and its lower tier begins halfway down at y = 30, which is where
    /// every lower-tier caption, divider and text box is placed.
    /// </summary>
    private Size SIZE_HEADER = new Size(1004, 60);
    private Size SIZE_SINDANITEM = new Size(1004, 38);
    /// <summary>
    /// Widths shared by header and rows: checkbox 40 plus name 254 make the 294-pixel left block,
    /// and every min, max, value and unit cell is 70 wide, so the nine group cells span 630 pixels.
    /// </summary>
    private Size SIZE_CHECK = new Size(40, 38);
    private Size SIZE_NAME_WITHCHECK = new Size(254, 38);
    private Size SIZE_NAME_WITHNOCHECK = new Size(316, 38);
    private Size SIZE_OTHER = new Size(70, 38);
    /// <summary>
    /// Point sizes are multiplied by Program.SCALING_FACTOR; FONT_LABEL_SMALL is the 8-point
    /// fallback SetEngine switches to when a cell's text is too wide for FONT_LABEL.
    /// </summary>
    private Font FONT_HEADER_TITLE = new Font(Resources.DefaultFont, 10f * Program.SCALING_FACTOR, FontStyle.Bold);
    private Font FONT_LABEL_SMALL = new Font(Resources.DefaultFont, 8f * Program.SCALING_FACTOR, FontStyle.Bold);
    private Font FONT_LABEL = new Font(Resources.DefaultFont, 10f * Program.SCALING_FACTOR, FontStyle.Bold);

    /// <summary>
    /// Parallel column lists: entry i of each list belongs to row i, in the order rows were added;
    /// Control_MouseUp maps a control to its row through them and SetEngine maps a row back to its
    /// controls.
    /// </summary>
    private List<CheckBox> listCheck = new List<CheckBox>();
    private List<Label> listName = new List<Label>();
    private List<Label> listMax1 = new List<Label>();
    private List<Label> listMin1 = new List<Label>();
    private List<Label> listVal1 = new List<Label>();
    private List<Label> listMax2 = new List<Label>();
    private List<Label> listMin2 = new List<Label>();
    private List<Label> listVal2 = new List<Label>();
    private List<Label> listMax3 = new List<Label>();
    private List<Label> listMin3 = new List<Label>();
    private List<Label> listVal3 = new List<Label>();
    private List<Label> listTani = new List<Label>();

    // ==================================================
    // イベントハンドラの定義
    // ==================================================
    public delegate void RequireListHandler(int number);
    /// <summary>
    /// Raised with 0, 1 or 2 when the first, second or third group title in the header is clicked;
    /// with no subscriber the click does nothing.
    /// </summary>
    public event RequireListHandler RequireList;

    // ==================================================
    // コンストラクタ
    // ==================================================
    public ipanel_list_engine()
    {
      // ボタンは無し
      inner = InnerButton.None;

      // ヘッダの作成
      ipanel panelHeader = new ipanel();
      // Fixed 1004x60 header with no border, pinned to the top-left corner.
      panelHeader.Size = SIZE_HEADER;       // サイズ
      panelHeader.BorderWidth = 0;          // 枠なしパネル
      panelHeader.BackColor = COLOR_HEADER_BACKGROUND;  // パネルの背景色
      panelHeader.Location = new Point(0, 0);           // 常に０固定

      // Eleven one-pixel panels act as header grid lines: four full-height dividers, one
      // horizontal line splitting the group area into two tiers, and six short dividers in the
      // lower tier only.
      Panel lineHeader1 = new Panel();
      Panel lineHeader2 = new Panel();
      Panel lineHeader3 = new Panel();
      Panel lineHeader4 = new Panel();
      Panel lineHeader5 = new Panel();
      Panel lineHeader6 = new Panel();
      Panel lineHeader7 = new Panel();
      Panel lineHeader8 = new Panel();
      Panel lineHeader9 = new Panel();
      Panel lineHeader10 = new Panel();
      Panel lineHeader11 = new Panel();

      // 罫線の設定
      lineHeader1.BackColor = COLOR_HEADER_LINE;
      lineHeader2.BackColor = COLOR_HEADER_LINE;
      lineHeader3.BackColor = COLOR_HEADER_LINE;
      lineHeader4.BackColor = COLOR_HEADER_LINE;
      lineHeader5.BackColor = COLOR_HEADER_LINE;
      lineHeader6.BackColor = COLOR_HEADER_LINE;
      lineHeader7.BackColor = COLOR_HEADER_LINE;
      lineHeader8.BackColor = COLOR_HEADER_LINE;
      lineHeader9.BackColor = COLOR_HEADER_LINE;
      lineHeader10.BackColor = COLOR_HEADER_LINE;
      lineHeader11.BackColor = COLOR_HEADER_LINE;

      // 罫線のサイズ設定
      lineHeader1.Size = new Size(1, panelHeader.Height);
      lineHeader2.Size = new Size(1, panelHeader.Height);
      lineHeader3.Size = new Size(1, panelHeader.Height);
      lineHeader4.Size = new Size(1, panelHeader.Height);
      // The horizontal divider spans all nine group cells: 70 * 3 * 3 = 630 pixels.
      lineHeader5.Size = new Size(SIZE_OTHER.Width * 3 * 3, 1);
      // Short dividers are 30 pixels tall so they cut only the lower tier and leave each group
      // title undivided above.
      lineHeader6.Size = new Size(1, panelHeader.Height / 2);
      lineHeader7.Size = new Size(1, panelHeader.Height / 2);
      lineHeader8.Size = new Size(1, panelHeader.Height / 2);
      lineHeader9.Size = new Size(1, panelHeader.Height / 2);
      lineHeader10.Size = new Size(1, panelHeader.Height / 2);
      lineHeader11.Size = new Size(1, panelHeader.Height / 2);

      // 罫線の位置設定
      lineHeader1.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, 0);
      // Full-height dividers start at x = 40 + 254 = 294 and repeat every 210 pixels (three
      // 70-wide cells): 294, 504, 714 and 924, bounding the three groups and the unit column.
      lineHeader2.Location = new Point(lineHeader1.Location.X + SIZE_OTHER.Width * 3, 0);
      lineHeader3.Location = new Point(lineHeader2.Location.X + SIZE_OTHER.Width * 3, 0);
      lineHeader4.Location = new Point(lineHeader3.Location.X + SIZE_OTHER.Width * 3, 0);
      // The horizontal line lies at y = 30, starting at the left edge of the group area, x = 294.
      lineHeader5.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, panelHeader.Height / 2);
      // Short dividers fall between cells inside each group at 294 plus 70 times 1, 2, 4, 5, 7 and
      // 8, giving 364, 434, 574, 644, 784 and 854; multiples 3 and 6 are already covered by
      // full-height dividers.
      lineHeader6.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width, panelHeader.Height / 2);
      lineHeader7.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 2, panelHeader.Height / 2);
      lineHeader8.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 4, panelHeader.Height / 2);
      lineHeader9.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 5, panelHeader.Height / 2);
      lineHeader10.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 7, panelHeader.Height / 2);
      lineHeader11.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 8, panelHeader.Height / 2);

      // ヘッダへの追加
      panelHeader.Controls.Add(lineHeader1);
      panelHeader.Controls.Add(lineHeader2);
      panelHeader.Controls.Add(lineHeader3);
      panelHeader.Controls.Add(lineHeader4);
      panelHeader.Controls.Add(lineHeader5);
      panelHeader.Controls.Add(lineHeader6);
      panelHeader.Controls.Add(lineHeader7);
      panelHeader.Controls.Add(lineHeader8);
      panelHeader.Controls.Add(lineHeader9);
      panelHeader.Controls.Add(lineHeader10);
      panelHeader.Controls.Add(lineHeader11);

      // name1 to name3, labelCount1 to labelCount3 and val1 to val3 are kept in fields so SetTitle
      // and outside callers can change them later; the remaining header labels are locals because
      // nothing here changes their text afterwards.
      Label labelMeikou = new Label();
      name1 = new Label();
      name2 = new Label();
      name3 = new Label();
      Label labelTani = new Label();
      Label labelMinIn = new Label();
      Label labelMaxIn = new Label();
      Label labelMinOut = new Label();
      Label labelMaxOut = new Label();
      Label labelMinIdol = new Label();
      Label labelMaxIdol = new Label();
      labelCount1 = new Label();
      labelCount2 = new Label();
      labelCount3 = new Label();
      val1 = new itextbox();
      val2 = new itextbox();
      val3 = new itextbox();

      // title_min and title_max are each reused for all three groups' caption pairs.
      String title_item = "項目";
      String title_noState = "---";
      String title_tani = "単位";
      String title_min = "最小";
      String title_max = "最大";

      labelMeikou.Text = title_item;
      name1.Text = "入庫";     // "入庫"
      name2.Text = "出庫";     // "出庫"
      name3.Text = title_noState;   // "---"
      labelTani.Text = title_tani;
      labelMinIn.Text = title_min;
      labelMaxIn.Text = title_max;
      labelMinOut.Text = title_min;
      labelMaxOut.Text = title_max;
      labelMinIdol.Text = title_min;
      labelMaxIdol.Text = title_max;
      // "/ -" and the empty text boxes are placeholders until SetTitle supplies a frame number and
      // a total for the group.
      labelCount1.Text = "/ -";    // 入庫のフレーム数と総フレーム数表示用
      labelCount2.Text = "/ -";    // 出庫のフレーム数と総フレーム数表示用
      labelCount3.Text = "/ -";    // アイドルのフレーム数と総フレーム数表示用
      val1.Text = "";       // 入庫のフレーム数表示用
      val2.Text = "";       // 出庫のフレーム数表示用
      val3.Text = "";       // アイドルのフレーム数表示用

      // フォントの設定
      labelMeikou.Font = FONT_HEADER_TITLE;
      name1.Font = FONT_HEADER_TITLE;
      name2.Font = FONT_HEADER_TITLE;
      name3.Font = FONT_HEADER_TITLE;
      labelTani.Font = FONT_HEADER_TITLE;
      labelMinIn.Font = FONT_HEADER_TITLE;
      labelMaxIn.Font = FONT_HEADER_TITLE;
      labelMinOut.Font = FONT_HEADER_TITLE;
      labelMaxOut.Font = FONT_HEADER_TITLE;
      labelMinIdol.Font = FONT_HEADER_TITLE;
      labelMaxIdol.Font = FONT_HEADER_TITLE;
      val1.Font = FONT_HEADER_TITLE;
      val2.Font = FONT_HEADER_TITLE;
      val3.Font = FONT_HEADER_TITLE;
      labelCount1.Font = FONT_HEADER_TITLE;
      labelCount2.Font = FONT_HEADER_TITLE;
      labelCount3.Font = FONT_HEADER_TITLE;

      // 背景色の設定
      labelMeikou.BackColor = Color.Transparent;
      name1.BackColor = Color.Transparent;
      name2.BackColor = Color.Transparent;
      name3.BackColor = Color.Transparent;
      labelTani.BackColor = Color.Transparent;
      labelMinIn.BackColor = Color.Transparent;
      labelMaxIn.BackColor = Color.Transparent;
      labelMinOut.BackColor = Color.Transparent;
      labelMaxOut.BackColor = Color.Transparent;
      labelMinIdol.BackColor = Color.Transparent;
      labelMaxIdol.BackColor = Color.Transparent;
      val1.BackColor = COLOR_HEADER_BACKGROUND;    // 入庫のフレーム数の背景色
      val2.BackColor = COLOR_HEADER_BACKGROUND;    // 出庫のフレーム数の背景色
      val3.BackColor = COLOR_HEADER_BACKGROUND;    // アイドルのフレーム数の背景色
      labelCount1.BackColor = Color.Transparent;
      labelCount2.BackColor = Color.Transparent;
      labelCount3.BackColor = Color.Transparent;

      // テキストボックスに付属の罫線無し
      val1.BorderStyle = BorderStyle.None;
      val2.BorderStyle = BorderStyle.None;
      val3.BorderStyle = BorderStyle.None;

      // With TabStop off, keyboard Tab navigation skips the header text boxes.
      val1.TabStop = false;
      val2.TabStop = false;
      val3.TabStop = false;

      // 配置の設定
      labelMeikou.TextAlign = ContentAlignment.MiddleCenter;
      name1.TextAlign = ContentAlignment.MiddleCenter;
      name2.TextAlign = ContentAlignment.MiddleCenter;
      name3.TextAlign = ContentAlignment.MiddleCenter;
      labelTani.TextAlign = ContentAlignment.MiddleCenter;
      labelMinIn.TextAlign = ContentAlignment.MiddleCenter;
      labelMaxIn.TextAlign = ContentAlignment.MiddleCenter;
      labelMinOut.TextAlign = ContentAlignment.MiddleCenter;
      labelMaxOut.TextAlign = ContentAlignment.MiddleCenter;
      labelMinIdol.TextAlign = ContentAlignment.MiddleCenter;
      labelMaxIdol.TextAlign = ContentAlignment.MiddleCenter;
      val1.TextAlign = HorizontalAlignment.Center;
      val2.TextAlign = HorizontalAlignment.Center;
      val3.TextAlign = HorizontalAlignment.Center;
      labelCount1.TextAlign = ContentAlignment.MiddleLeft;
      labelCount2.TextAlign = ContentAlignment.MiddleLeft;
      labelCount3.TextAlign = ContentAlignment.MiddleLeft;

      // サイズの設定
      int offsetAlignCenter = 5;      // 中央を調節するときに利用
      // offsetAlignCenter trims 5 pixels from each side of a text box's half-cell, and offsetTop
      // lowers text boxes and count labels 3 pixels inside the 30-pixel lower tier.
      int offsetTop = 3;          // TextBoxで微調整するときの上下
      // The item title covers the whole 294x60 left block, both tiers, above the checkbox and name
      // columns.
      labelMeikou.Size = new Size(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, panelHeader.Height);
      name1.Size = new Size(SIZE_OTHER.Width * 3, panelHeader.Height / 2);
      name2.Size = new Size(SIZE_OTHER.Width * 3, panelHeader.Height / 2);
      name3.Size = new Size(SIZE_OTHER.Width * 3, panelHeader.Height / 2);
      // The unit title takes the width left after the left block and groups: 1004 - (294 + 630) =
      // 80 pixels, full height.
      labelTani.Size = new Size(panelHeader.Width - (SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 3 * 3), panelHeader.Height);
      labelMinIn.Size = new Size(SIZE_OTHER.Width, panelHeader.Height / 2);
      labelMaxIn.Size = new Size(SIZE_OTHER.Width, panelHeader.Height / 2);
      labelMinOut.Size = new Size(SIZE_OTHER.Width, panelHeader.Height / 2);
      labelMaxOut.Size = new Size(SIZE_OTHER.Width, panelHeader.Height / 2);
      labelMinIdol.Size = new Size(SIZE_OTHER.Width, panelHeader.Height / 2);
      labelMaxIdol.Size = new Size(SIZE_OTHER.Width, panelHeader.Height / 2);
      // Each text box is 70 / 2 - 5 * 2 = 25 pixels wide, fitting inside the left half of its
      // group's third cell.
      val1.Size = new Size(SIZE_OTHER.Width / 2 - offsetAlignCenter * 2, panelHeader.Height / 2);
      val2.Size = new Size(SIZE_OTHER.Width / 2 - offsetAlignCenter * 2, panelHeader.Height / 2);
      val3.Size = new Size(SIZE_OTHER.Width / 2 - offsetAlignCenter * 2, panelHeader.Height / 2);
      labelCount1.Size = new Size(SIZE_OTHER.Width / 2, panelHeader.Height / 2);
      labelCount2.Size = new Size(SIZE_OTHER.Width / 2, panelHeader.Height / 2);
      labelCount3.Size = new Size(SIZE_OTHER.Width / 2, panelHeader.Height / 2);

      // AutoSize lets each count label resize to its text, so the 35-pixel width set above is only
      // a starting size.
      labelCount1.AutoSize = true;
      labelCount2.AutoSize = true;
      labelCount3.AutoSize = true;

      // 位置の設定
      labelMeikou.Location = new Point(0, 0);
      // Group titles sit in the upper tier at x = 294, 504 and 714, each 210 wide; the unit title
      // starts at 294 + 630 = 924.
      name1.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width, 0);
      name2.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 3, 0);
      name3.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 6, 0);
      labelTani.Location = new Point(SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width + SIZE_OTHER.Width * 9, 0);

      // offsetSumuX is the 294-pixel left edge of the group area, from which every lower-tier item
      // is placed.
      int offsetSumuX = SIZE_CHECK.Width + SIZE_NAME_WITHCHECK.Width;
      labelMinIn.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 0, panelHeader.Height / 2);
      labelMaxIn.Location = new Point(offsetSumuX + SIZE_OTHER.Width, panelHeader.Height / 2);
      // For the first group the text box lands at x = 294 + 140 + 5 = 439, y = 30 + 3 = 33, and
      // its count label at x = 294 + 140 + 35 = 469, the right half of the third cell.
      val1.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 2 + offsetAlignCenter, panelHeader.Height / 2 + offsetTop);
      labelCount1.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 2 + SIZE_OTHER.Width / 2, panelHeader.Height / 2 + offsetTop);

      labelMinOut.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 3, panelHeader.Height / 2);
      labelMaxOut.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 4, panelHeader.Height / 2);
      // The second and third groups repeat the same pattern shifted by 210 pixels each, for
      // example val2 at 294 + 350 + 5 = 649.
      val2.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 5 + offsetAlignCenter, panelHeader.Height / 2 + offsetTop);
      labelCount2.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 5 + SIZE_OTHER.Width / 2, panelHeader.Height / 2 + offsetTop);

      labelMinIdol.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 6, panelHeader.Height / 2);
      labelMaxIdol.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 7, panelHeader.Height / 2);
      val3.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 8 + offsetAlignCenter, panelHeader.Height / 2 + offsetTop);
      labelCount3.Location = new Point(offsetSumuX + SIZE_OTHER.Width * 8 + SIZE_OTHER.Width / 2, panelHeader.Height / 2 + offsetTop);

      // ヘッダへ追加
      panelHeader.Controls.Add(labelMeikou);
      panelHeader.Controls.Add(name1);
      panelHeader.Controls.Add(name2);
      panelHeader.Controls.Add(name3);
      panelHeader.Controls.Add(labelTani);
      panelHeader.Controls.Add(labelMinIn);
      panelHeader.Controls.Add(labelMaxIn);
      panelHeader.Controls.Add(val1);
      panelHeader.Controls.Add(labelMinOut);
      panelHeader.Controls.Add(labelMaxOut);
      panelHeader.Controls.Add(val2);
      panelHeader.Controls.Add(labelMinIdol);
      panelHeader.Controls.Add(labelMaxIdol);
      panelHeader.Controls.Add(val3);
      panelHeader.Controls.Add(labelCount1);
      panelHeader.Controls.Add(labelCount2);
      panelHeader.Controls.Add(labelCount3);

      // 入庫、出庫、---の見出しにクリックイベントを設定
      name1.Click += new EventHandler(name1_Click);
      // Each group title reports its own group number, 0, 1 or 2, through RequireList.
      name2.Click += new EventHandler(name2_Click);
      name3.Click += new EventHandler(name3_Click);

      Header = panelHeader;

      // Subscribing the override here means every resize reapplies the header width before the
      // base handling runs.
      this.SizeChanged += new EventHandler(ipanel_list_SizeChanged);
    }

    // ==================================================
    // コントロール
    // ==================================================
    private void name1_Click(Object sender, EventArgs e)
    {
      // 親フォームから指定された次の処理を実行する
      if (RequireList != null)
        RequireList(0);
    }
    /// <summary>
    /// Forwards a click on the second group title as group number 1; the null check lets the click
    /// pass silently when nobody has subscribed.
    /// </summary>
    private void name2_Click(Object sender, EventArgs e)
    {
      // 親フォームから指定された次の処理を実行する
      if (RequireList != null)
        RequireList(1);
    }
    private void name3_Click(Object sender, EventArgs e)
    {
      // 親フォームから指定された次の処理を実行する
      if (RequireList != null)
        RequireList(2);
    }
    // ==================================================
    // ipanel_list_SizeChanged メソッド
    // 概要  : リサイズの際に再配置
    // 引数  : sender : 呼び出し元
    //        : e : 発生したイベント
    // 戻り値 :
    // ==================================================
    public override void ipanel_list_SizeChanged(Object sender, EventArgs e)
    {
      // ヘッダのサイズ変更
      panelHeader.Size = new Size(SIZE_HEADER.Width - BorderWidth * 2, SIZE_HEADER.Height);
      // The header width is set first, as the 1004-pixel width minus both borders (1004 - 2 * 2 =
      // 1000 for a 2-pixel border), and only then does the base handler run.
      base.ipanel_list_SizeChanged(sender, e);
    }

    private void ipanel_list_engine_SizeChanged(Object sender, EventArgs e)
    {
      // ヘッダのサイズ変更
      panelHeader.Size = new Size(SIZE_HEADER.Width - BorderWidth * 2, SIZE_HEADER.Height);
    }

    // ==================================================
    // DataList メソッド
    // 概要  : リストのデータを返す
    // 引数  :
    // 戻り値 : listData : リストのデータ
    // ==================================================
    public List<ipanel_list_engine_data> DataList()
    {
      // Builds one data object per row from the same index in each column list; rows keep
      // insertion order, and an empty table gives an empty list.
      List<ipanel_list_engine_data> listData = new List<ipanel_list_engine_data>();
      for (Int32 i = 0; i < listCheck.Count; ++i)
      {
        // Only the check state, name, the three value cells and the unit are copied; the min and
        // max cells are not part of the result.
        ipanel_list_engine_data data = new ipanel_list_engine_data(
          listCheck[i].Checked,  // チェックボックスのチェックされているかの情報
          listName[i].Text,      // アイテム名
          listVal1[i].Text,       // 入庫
          listVal2[i].Text,       // 出庫
          listVal3[i].Text,       // ---
          listTani[i].Text       // 単位
        );
        listData.Add(data);
      }
      return listData;
    }

    // ==================================================
    // エンジンのデータを取得する
    // ==================================================
    public String Get_Item_Name(int index)
    {
      // An index at or past the row count returns an empty string instead of throwing.
      if (index < listName.Count)
        return listName[index].Text;
      else
        return "";
    }
    public String Get_Item_Value(int index, int number)
    {
      // number picks the group (0, 1 or 2) and index the row; an unknown group or a row past the
      // end falls through every branch to "". For example, index 3 with number 1 in a three-row
      // table fails the second test, and since number is not 2 the result is "".
      if (index < listVal1.Count && number == 0)
        return listVal1[index].Text;
      else if (index < listVal2.Count && number == 1)
        return listVal2[index].Text;
      else if (index < listVal3.Count && number == 2)
        return listVal3[index].Text;
      else
        return "";
    }
    public String Get_Item_Tani(int index)
    {
      // Same range guard as Get_Item_Name, reading the unit column.
      if (index < listTani.Count)
        return listTani[index].Text;
      else
        return "";
    }

    // ==================================================
    // Add_Item メソッド
    // 概要  : アイテムを追加する
    // 引数  : ctrl : 追加するアイテム
    // 戻り値 :
    // ==================================================
    public override void Add_Item(Control ctrl)
    {
      ipanel line = new ipanel();
      // A one-pixel strip placed at y = SIZE_ITEM.Height - 1 draws the bottom edge of the row,
      // separating it from the next row.
      line.Size = new Size(SIZE_ITEM.Width, 1);
      line.BorderWidth = 0;
      line.BackColor = Color.FromArgb(191, 213, 226);
      line.Location = new Point(0, SIZE_ITEM.Height - 1);

      // Eleven vertical lines are laid over the row so its cells appear boxed, lining up with the
      // header's dividers.
      Panel lineIn = new Panel();
      Panel lineOut = new Panel();
      Panel lineSmoking = new Panel();
      Panel lineValIn = new Panel();
      Panel lineValOut = new Panel();
      Panel lineValSmoking = new Panel();
      Panel lineTani = new Panel();
      Panel lineEdge = new Panel();
      Panel lineMinMaxCount = new Panel();
      Panel lineErrorMinMaxCount = new Panel();
      Panel lineError = new Panel();

      // 罫線のサイズ
      lineIn.Size = new Size(1, SIZE_ITEM.Height);
      lineOut.Size = new Size(1, SIZE_ITEM.Height);
      lineSmoking.Size = new Size(1, SIZE_ITEM.Height);
      lineValIn.Size = new Size(1, SIZE_ITEM.Height);
      lineValOut.Size = new Size(1, SIZE_ITEM.Height);
      lineValSmoking.Size = new Size(1, SIZE_ITEM.Height);
      lineTani.Size = new Size(1, SIZE_ITEM.Height);
      lineEdge.Size = new Size(1, SIZE_ITEM.Height);
      lineMinMaxCount.Size = new Size(1, SIZE_ITEM.Height);
      lineErrorMinMaxCount.Size = new Size(1, SIZE_ITEM.Height);
      lineError.Size = new Size(1, SIZE_ITEM.Height);

      // 色指定
      lineIn.BackColor = Color.FromArgb(191, 213, 226);
      lineOut.BackColor = Color.FromArgb(191, 213, 226);
      lineSmoking.BackColor = Color.FromArgb(191, 213, 226);
      lineValIn.BackColor = Color.FromArgb(191, 213, 226);
      lineValOut.BackColor = Color.FromArgb(191, 213, 226);
      lineValSmoking.BackColor = Color.FromArgb(191, 213, 226);
      lineTani.BackColor = Color.FromArgb(191, 213, 226);
      lineEdge.BackColor = Color.FromArgb(191, 213, 226);
      lineMinMaxCount.BackColor = Color.FromArgb(191, 213, 226);
      lineErrorMinMaxCount.BackColor = Color.FromArgb(191, 213, 226);
      lineError.BackColor = Color.FromArgb(191, 213, 226);

      // 罫線の位置
      lineIn.Location = new Point(SIZE_CHECK.Width, 0);
      // Each line is placed relative to the previous one: 40, then 40 + 254 = 294, then steps of
      // 70 to 364, 434, 504, 574, 644, 714, 784, 854 and 924, where the zero-margin cells of
      // Add_Engine's flow panel meet.
      lineOut.Location = new Point(lineIn.Location.X + SIZE_NAME_WITHCHECK.Width, 0);
      lineSmoking.Location = new Point(lineOut.Location.X + SIZE_OTHER.Width, 0);
      lineValIn.Location = new Point(lineSmoking.Location.X + SIZE_OTHER.Width, 0);
      lineValOut.Location = new Point(lineValIn.Location.X + SIZE_OTHER.Width, 0);
      lineValSmoking.Location = new Point(lineValOut.Location.X + SIZE_OTHER.Width, 0);
      lineTani.Location = new Point(lineValSmoking.Location.X + SIZE_OTHER.Width, 0);
      lineEdge.Location = new Point(lineTani.Location.X + SIZE_OTHER.Width, 0);
      lineMinMaxCount.Location = new Point(lineEdge.Location.X + SIZE_OTHER.Width, 0);
      lineErrorMinMaxCount.Location = new Point(lineMinMaxCount.Location.X + SIZE_OTHER.Width, 0);
      lineError.Location = new Point(lineErrorMinMaxCount.Location.X + SIZE_OTHER.Width, 0);

      ipanel panel = new ipanel();
      panel.Size = SIZE_ITEM;
      // The row goes at the current bottom of Content, which must be read before Content grows
      // below; with two rows of height H already present, the third lands at y = 2H.
      panel.Location = new Point(0, Content.Size.Height);
      panel.BackColor = Color.White;
      panel.BorderWidth = 0;
      // ctrl is added before the lines, and the BringToFront calls below keep the lines drawn over
      // ctrl, which in Add_Engine is docked to fill the whole row.
      panel.Controls.Add(ctrl);

      panel.Controls.Add(line);

      // 罫線をパネルに追加
      panel.Controls.Add(lineIn);
      panel.Controls.Add(lineOut);
      panel.Controls.Add(lineSmoking);
      panel.Controls.Add(lineValIn);
      panel.Controls.Add(lineValOut);
      panel.Controls.Add(lineValSmoking);
      panel.Controls.Add(lineTani);
      panel.Controls.Add(lineEdge);
      panel.Controls.Add(lineMinMaxCount);
      panel.Controls.Add(lineErrorMinMaxCount);
      panel.Controls.Add(lineError);


      // 罫線を前面に
      line.BringToFront();
      lineIn.BringToFront();
      lineOut.BringToFront();
      lineSmoking.BringToFront();
      lineValIn.BringToFront();
      lineValOut.BringToFront();
      lineValSmoking.BringToFront();
      lineTani.BringToFront();
      lineEdge.BringToFront();
      lineMinMaxCount.BringToFront();
      lineErrorMinMaxCount.BringToFront();
      lineError.BringToFront();


      // bases
      listBase.Add(panel);
      // For rows made by Add_Engine, listBase entry i is the row panel of row i, matching the
      // column lists.
      Content.Controls.Add(panel);

      // サイズを変更
      Content.Size = new Size(SIZE_ITEM.Width, Content.Height + SIZE_ITEM.Height);

      // Content has just grown by one row height, so the scroll buttons are recomputed for the new
      // size.
      resizing_ScrollButton();
    }
    // ==================================================
    // Add_Engine メソッド
    // 概要  : アイテムを追加する
    // 引数  :
    // 戻り値 :
    // ==================================================
    public void Add_Engine(Boolean check, String name,
                String min1, String max1, String val1,
                String min2, String max2, String val2,
                String min3, String max3, String val3,
                String tani)
    {
      // Layout is suspended while the row's twelve controls are created and added, then resumed
      // once at the end so the flow panel arranges them in a single pass.
      this.SuspendLayout();
      // The flow panel fills the row and lays its children out left to right in the order they are
      // added, so that order fixes each column's x position.
      ipanel_flow panelFlow = new ipanel_flow();  // この中に項目を入れていく
      panelFlow.Size = SIZE_ITEM;
      panelFlow.Dock = DockStyle.Fill;

      // --------------------------------------------------
      // チェック箱
      // --------------------------------------------------
      CheckBox checkbox = new CheckBox();
      // The Tag strings name the column; Control_MouseUp compares them to decide which list to
      // search for the control's row index.
      checkbox.Tag = "check";
      checkbox.Size = SIZE_CHECK;
      checkbox.Margin = new Padding(0);
      checkbox.BackColor = Color.Transparent;
      checkbox.Text = "";
      checkbox.CheckAlign = ContentAlignment.MiddleCenter;
      // Each column list receives this row's control at the same index, equal to the number of
      // rows that existed before this call.
      listCheck.Add(checkbox);

      Label labelName = new Label();
      labelName.Tag = "name";
      labelName.Size = SIZE_NAME_WITHCHECK;
      labelName.TextAlign = ContentAlignment.MiddleLeft;
      labelName.Font = FONT_LABEL;
      labelName.Text = name;
      // Zero margins keep cells flush, so widths 40 + 254 + 70 * 10 = 994 match the grid-line
      // positions used in Add_Item exactly.
      labelName.Margin = new Padding(0);
      labelName.ForeColor = Color.Black;
      labelName.BackColor = Color.Transparent;
      labelName.AutoSize = false;
      listName.Add(labelName);
      // Each label forwards its mouse events to the shared handlers, so pressing and dragging on
      // any cell scrolls the list and releasing on it selects or deselects the row.
      labelName.MouseLeave += new EventHandler(Control_MouseLeave);
      labelName.MouseUp += new MouseEventHandler(Control_MouseUp);
      labelName.MouseDown += new MouseEventHandler(Control_MouseDown);
      labelName.MouseMove += new MouseEventHandler(Control_MouseMove);

      // --------------------------------------------------
      // 最小、最大、値他
      // --------------------------------------------------
      Label label1Min = new Label();
      label1Min.Tag = "min1";
      label1Min.Size = SIZE_OTHER;
      label1Min.TextAlign = ContentAlignment.MiddleCenter;
      label1Min.Font = FONT_LABEL;
      label1Min.Text = min1;
      label1Min.Margin = new Padding(0);
      label1Min.ForeColor = Color.Black;
      label1Min.BackColor = Color.Transparent;
      label1Min.AutoSize = false;
      listMin1.Add(label1Min);
      label1Min.MouseLeave += new EventHandler(Control_MouseLeave);
      label1Min.MouseUp += new MouseEventHandler(Control_MouseUp);
      label1Min.MouseDown += new MouseEventHandler(Control_MouseDown);
      label1Min.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label1Max = new Label();
      label1Max.Tag = "max1";
      label1Max.Size = SIZE_OTHER;
      label1Max.TextAlign = ContentAlignment.MiddleCenter;
      label1Max.Font = FONT_LABEL;
      label1Max.Text = max1;
      label1Max.Margin = new Padding(0);
      label1Max.ForeColor = Color.Black;
      label1Max.BackColor = Color.Transparent;
      label1Min.AutoSize = false;
      listMax1.Add(label1Max);
      label1Max.MouseLeave += new EventHandler(Control_MouseLeave);
      label1Max.MouseUp += new MouseEventHandler(Control_MouseUp);
      label1Max.MouseDown += new MouseEventHandler(Control_MouseDown);
      label1Max.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label1Val = new Label();
      label1Val.Tag = "val1";
      label1Val.Size = SIZE_OTHER;
      label1Val.TextAlign = ContentAlignment.MiddleCenter;
      label1Val.Font = FONT_LABEL;
      label1Val.Text = val1;
      label1Val.Margin = new Padding(0);
      label1Val.ForeColor = Color.Black;
      // The first group's value cell gets its own fill colour, while the second and third groups'
      // value cells below use LightGray.
      label1Val.BackColor = Color.FromArgb(227, 239, 243);
      label1Val.AutoSize = false;
      listVal1.Add(label1Val);
      label1Val.MouseLeave += new EventHandler(Control_MouseLeave);
      label1Val.MouseUp += new MouseEventHandler(Control_MouseUp);
      label1Val.MouseDown += new MouseEventHandler(Control_MouseDown);
      label1Val.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label2Min = new Label();
      label2Min.Tag = "min2";
      label2Min.Size = SIZE_OTHER;
      label2Min.TextAlign = ContentAlignment.MiddleCenter;
      label2Min.Font = FONT_LABEL;
      label2Min.Text = min2;
      label2Min.Margin = new Padding(0);
      label2Min.ForeColor = Color.Black;
      label2Min.BackColor = Color.Transparent;
      label2Min.AutoSize = false;
      listMin2.Add(label2Min);
      label2Min.MouseLeave += new EventHandler(Control_MouseLeave);
      label2Min.MouseUp += new MouseEventHandler(Control_MouseUp);
      label2Min.MouseDown += new MouseEventHandler(Control_MouseDown);
      label2Min.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label2Max = new Label();
      label2Max.Tag = "max2";
      label2Max.Size = SIZE_OTHER;
      label2Max.TextAlign = ContentAlignment.MiddleCenter;
      label2Max.Font = FONT_LABEL;
      label2Max.Text = max2;
      label2Max.Margin = new Padding(0);
      label2Max.ForeColor = Color.Black;
      label2Max.BackColor = Color.Transparent;
      label2Max.AutoSize = false;
      listMax2.Add(label2Max);
      label2Max.MouseLeave += new EventHandler(Control_MouseLeave);
      label2Max.MouseUp += new MouseEventHandler(Control_MouseUp);
      label2Max.MouseDown += new MouseEventHandler(Control_MouseDown);
      label2Max.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label2Val = new Label();
      label2Val.Tag = "val2";
      label2Val.Size = SIZE_OTHER;
      label2Val.TextAlign = ContentAlignment.MiddleCenter;
      label2Val.Font = FONT_LABEL;
      label2Val.Text = val2;
      label2Val.Margin = new Padding(0);
      label2Val.ForeColor = Color.Black;
      label2Val.BackColor = Color.LightGray;
      label2Val.AutoSize = false;
      listVal2.Add(label2Val);
      label2Val.MouseLeave += new EventHandler(Control_MouseLeave);
      label2Val.MouseUp += new MouseEventHandler(Control_MouseUp);
      label2Val.MouseDown += new MouseEventHandler(Control_MouseDown);
      label2Val.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label3Min = new Label();
      label3Min.Tag = "min3";
      label3Min.Size = SIZE_OTHER;
      label3Min.TextAlign = ContentAlignment.MiddleCenter;
      label3Min.Font = FONT_LABEL;
      label3Min.Text = min3;
      label3Min.Margin = new Padding(0);
      label3Min.ForeColor = Color.Black;
      label3Min.BackColor = Color.Transparent;
      label3Min.AutoSize = false;
      listMin3.Add(label3Min);
      label3Min.MouseLeave += new EventHandler(Control_MouseLeave);
      label3Min.MouseUp += new MouseEventHandler(Control_MouseUp);
      label3Min.MouseDown += new MouseEventHandler(Control_MouseDown);
      label3Min.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label3Max = new Label();
      label3Max.Tag = "max3";
      label3Max.Size = SIZE_OTHER;
      label3Max.TextAlign = ContentAlignment.MiddleCenter;
      label3Max.Font = FONT_LABEL;
      label3Max.Text = max3;
      label3Max.Margin = new Padding(0);
      label3Max.ForeColor = Color.Black;
      label3Max.BackColor = Color.Transparent;
      label3Max.AutoSize = false;
      listMax3.Add(label3Max);
      label3Max.MouseLeave += new EventHandler(Control_MouseLeave);
      label3Max.MouseUp += new MouseEventHandler(Control_MouseUp);
      label3Max.MouseDown += new MouseEventHandler(Control_MouseDown);
      label3Max.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label label3Val = new Label();
      label3Val.Tag = "val3";
      label3Val.Size = SIZE_OTHER;
      label3Val.TextAlign = ContentAlignment.MiddleCenter;
      label3Val.Font = FONT_LABEL;
      label3Val.Text = val3;
      label3Val.Margin = new Padding(0);
      label3Val.ForeColor = Color.Black;
      label3Val.BackColor = Color.LightGray;
      label3Val.AutoSize = false;
      listVal3.Add(label3Val);
      label3Val.MouseLeave += new EventHandler(Control_MouseLeave);
      label3Val.MouseUp += new MouseEventHandler(Control_MouseUp);
      label3Val.MouseDown += new MouseEventHandler(Control_MouseDown);
      label3Val.MouseMove += new MouseEventHandler(Control_MouseMove);

      Label labelTani = new Label();
      labelTani.Tag = "tani";
      labelTani.Size = SIZE_OTHER;
      labelTani.TextAlign = ContentAlignment.MiddleCenter;
      labelTani.Font = FONT_LABEL;
      labelTani.Text = tani;
      labelTani.Margin = new Padding(0);
      labelTani.ForeColor = Color.Black;
      labelTani.BackColor = Color.Transparent;
      labelTani.AutoSize = false;
      listTani.Add(labelTani);
      labelTani.MouseLeave += new EventHandler(Control_MouseLeave);
      labelTani.MouseUp += new MouseEventHandler(Control_MouseUp);
      labelTani.MouseDown += new MouseEventHandler(Control_MouseDown);
      labelTani.MouseMove += new MouseEventHandler(Control_MouseMove);

      // フローに追加
      panelFlow.Controls.Add(checkbox);
      panelFlow.Controls.Add(labelName);
      panelFlow.Controls.Add(label1Min);
      panelFlow.Controls.Add(label1Max);
      panelFlow.Controls.Add(label1Val);
      panelFlow.Controls.Add(label2Min);
      panelFlow.Controls.Add(label2Max);
      panelFlow.Controls.Add(label2Val);
      panelFlow.Controls.Add(label3Min);
      panelFlow.Controls.Add(label3Max);
      panelFlow.Controls.Add(label3Val);
      panelFlow.Controls.Add(labelTani);

      // コントロール類のリスト
      listControl.Add(panelFlow);
      // The flow panel is recorded in both listControl and listFlow; Clear empties both.
      listFlow.Add(panelFlow);

      // Add_Item wraps the flow panel in a grid-lined row panel and appends it below the existing
      // rows.
      Add_Item(panelFlow);

      this.ResumeLayout();
      // Update repaints the control straight away so the new row is drawn before this method
      // returns.
      this.Update();
    }

    // ==================================================
    // 汎用関数など
    // ==================================================
    public override void resizeWhenClear()
    {
      // Collapses Content to zero height and moves it back to the top, so the next row added lands
      // at y = 0, then recomputes the scroll buttons.
      Content.Size = new Size(SIZE_ITEM.Width, 0);
      Content.Location = new Point(0, 0);
      resizing_ScrollButton();
    }

    // ==================================================
    // Clear メソッド
    // 概要  : アイテムをリセットする
    // 引数  :
    // 戻り値 :
    // ==================================================
    public override void Clear()
    {
      // The base clear runs first; afterwards every column list is emptied together so their
      // counts stay equal and new rows start again at index 0.
      base.Clear();


      // リスト
      listCheck.Clear();
      listName.Clear();
      listMax1.Clear();
      listMin1.Clear();
      listVal1.Clear();
      listMax2.Clear();
      listMin2.Clear();
      listVal2.Clear();
      listMax3.Clear();
      listMin3.Clear();
      listVal3.Clear();
      listTani.Clear();
      listBase.Clear();

      listFlow.Clear();
      listControl.Clear();

      // パネル
      Content.Controls.Clear();

      // Runs after Content's children are removed, so the now-empty Content returns to height 0 at
      // the top.
      resizeWhenClear();
    }

    // ==================================================
    // GetCheckedIndex メソッド
    // 概要  : チェックされたパネルのリストを返します。
    // 引数  :
    // 戻り値 :
    // ==================================================
    public List<int> GetCheckedIndex()
    {
      // Walks the checkboxes in row order, so indexes come out ascending; IndexOf finds each
      // checked box's own row because every row has a distinct CheckBox. No rows or nothing
      // checked gives an empty list.
      List<int> indexes = new List<int>();
      foreach (CheckBox cb in listCheck)
        if (cb.Checked)
          indexes.Add(listCheck.IndexOf(cb));

      return indexes;
    }

    // ==================================================
    // GetCheckedIndexString メソッド
    // 概要  : チェックされたパネルのインデックスを文字列で返します。
    // ==================================================
    public List<String> GetCheckedIndexString()
    {
      // Same scan as GetCheckedIndex but returns the indexes as text; with rows 0 and 2 checked
      // the result is "0" and "2".
      List<String> indexes = new List<String>();
      foreach (CheckBox cb in listCheck)
        if (cb.Checked)
          indexes.Add(listCheck.IndexOf(cb).ToString());

      return indexes;
    }

    // ==================================================
    // SetTitle メソッド
    // 概要  : iPanelListヘッダーのタイトルを設定
    // 引数  : index : インデックス
    //        : name : 名前
    //        : frame : フレーム数
    //        : count_frame : 総フレーム数
    // 戻り値 :
    // ==================================================
    public void SetTitle(int index, String name, int frame, int count_frame)
    {
      // index picks header group 0, 1 or 2; any other value leaves the header unchanged.
      if (index == 0)
      {
        val1.Text = frame.ToString();
        // For frame 12 and count_frame 300, the group shows 12 in its text box and "/ 300" beside
        // it.
        labelCount1.Text = "/ " + count_frame.ToString();
      }
      else if (index == 1)
      {
        val2.Text = frame.ToString();
        labelCount2.Text = "/ " + count_frame.ToString();
      }
      else if (index == 2)
      {
        val3.Text = frame.ToString();
        labelCount3.Text = "/ " + count_frame.ToString();
      }
    }
    // ==================================================
    // SetEngine メソッド
    // 概要  : iPanelListの内容を変更する
    // 引数  : index :       入庫・出庫・アイドル状態の内どれを変更するか
    //        : index_item : 何行目を変更するか
    //        : check :      チェック状態
    //        : name :       アイテム名
    //        : min :        最小
    //        : max :        最大
    //        : val :        値
    //        : tani :       単位
    // 戻り値 :
    // ==================================================
    public void SetEngine(int index, int index_item, Boolean check, String name,
      String min, String max, String val, String tani)
    {
      // The six references start null; only those the chosen branch needs are filled in.
      CheckBox checkbox = null;
      Label labelName = null;
      Label labelMin = null;
      Label labelMax = null;
      Label labelVal = null;
      Label labelTani = null;
      // Group 0 also owns the row's shared cells: it rewrites the checkbox, name and unit, which
      // groups 1 and 2 leave as they are.
      if (index == 0)
      {
        // index_item is used directly as a list index, so a row number outside the table throws
        // from the List indexer.
        checkbox = listCheck[index_item];
        labelName = listName[index_item];
        labelMin = listMin1[index_item];
        labelMax = listMax1[index_item];
        labelVal = listVal1[index_item];
        labelTani = listTani[index_item];

        checkbox.Checked = check;
        labelName.Text = name;
        labelTani.Text = tani;
      }
      else if (index == 1)
      {
        // Groups 1 and 2 only touch their own min, max and value cells.
        labelMin = listMin2[index_item];
        labelMax = listMax2[index_item];
        labelVal = listVal2[index_item];
      }
      else if (index == 2)
      {
        labelMin = listMin3[index_item];
        labelMax = listMax3[index_item];
        labelVal = listVal3[index_item];
      }
      else
        return;

      // Any index other than 0 to 2 has already returned, so all three labels are set here. The
      // font is then chosen anew for each: text measured in FONT_LABEL wider than the 70-pixel
      // cell switches to FONT_LABEL_SMALL, otherwise FONT_LABEL is restored, so a short value
      // written after a long one gets the normal font back.
      labelMin.Text = min;
      labelMax.Text = max;
      labelVal.Text = val;

      // 最小
      if (TextRenderer.MeasureText(min, FONT_LABEL, labelMin.Size).Width > labelMin.Size.Width)
        labelMin.Font = FONT_LABEL_SMALL;
      else
        labelMin.Font = FONT_LABEL;

      // 最大
      if (TextRenderer.MeasureText(max, FONT_LABEL, labelMax.Size).Width > labelMax.Size.Width)
        labelMax.Font = FONT_LABEL_SMALL;
      else
        labelMax.Font = FONT_LABEL;

      // 値
      if (TextRenderer.MeasureText(val, FONT_LABEL, labelVal.Size).Width > labelVal.Size.Width)
        labelVal.Font = FONT_LABEL_SMALL;
      else
        labelVal.Font = FONT_LABEL;
    }

    // ==================================================
    // イベント
    // ==================================================
    // パネルのクリック
    public override void Control_MouseUp(object sender, MouseEventArgs e)
    {
      // Releasing the button turns drag-scrolling off before the release is handled, pairing with
      // Control_MouseDown, which turned it on.
      panel_DetectScrollEnableStateChanged(this, false);

      // The sender's Tag names its column, and IndexOf on the matching list gives its row; a Tag
      // matching none of these leaves idx at -1.
      Control ctrl = (Control)sender;
      int idx = -1;

      if (ctrl.Tag.Equals("check"))
      {
        idx = listCheck.IndexOf((CheckBox)sender);
      }
      else if (ctrl.Tag.Equals("name"))
      {
        idx = listName.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("min1"))
      {
        idx = listMin1.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("max1"))
      {
        idx = listMax1.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("val1"))
      {
        idx = listVal1.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("min2"))
      {
        idx = listMin2.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("max2"))
      {
        idx = listMax2.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("val2"))
      {
        idx = listVal2.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("min3"))
      {
        idx = listMin3.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("max3"))
      {
        idx = listMax3.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("val3"))
      {
        idx = listVal3.IndexOf((Label)sender);
      }
      else if (ctrl.Tag.Equals("tani"))
      {
        idx = listTani.IndexOf((Label)sender);
      }

      // Releasing on the row that is already selected hides the special function and deselects it;
      // any other row becomes selected, so repeated releases on one row toggle its selection.
      if (idx == index_selected)
      {
        HideSpecialFunction();
        DeselectItem(idx);
      }
      else
        SelectItem(idx);
    }

    public override void Control_MouseLeave(object sender, EventArgs e)
    {
      // Leaving a cell turns drag detection off, so a drag that exits the cell stops scrolling.
      panel_DetectScrollEnableStateChanged(this, false);
    }

    public override void Control_MouseDown(object sender, MouseEventArgs e)
    {
      // Pressing on a cell turns drag detection on, so the following moves may scroll.
      panel_DetectScrollEnableStateChanged(this, true);
    }

    public override void Control_MouseMove(object sender, MouseEventArgs e)
    {
      // 移動
      int delta_x = e.X - ptForCheckScroll.X;
      // The move is measured from the last stored point: going from (10, 50) to (12, 44) gives
      // delta_x 2 and delta_y -6.
      int delta_y = e.Y - ptForCheckScroll.Y;

      // Only vertical movement scrolls; a purely horizontal move with delta_y 0 is ignored,
      // although delta_x is passed along when scrolling does happen.
      if (delta_y != 0)
        if (CheckEnableScroll())
        {
          // When CheckEnableScroll allows it, the list is shifted by the deltas and the scroll
          // buttons are updated to match the new position.
          panel_DetectScroll(this, delta_x, delta_y);
          resizing_ScrollButton();
        }

      // The point is stored on every move, scrolled or not, so each delta is relative to the
      // previous event rather than to the press.
      ptForCheckScroll = e.Location;
    }
  }
}
