/*
 * Implements a touch-style calendar control that lets the user pick either a day or a year-month,
 * plus a combo box that toggles an on-screen keyboard. The calendar builds all its panels and
 * buttons once in the constructor and then only rewrites their text, fonts and visibility. The
 * public field select fixes what a pick commits to, while the private selection records whether
 * the day grid or the month grid is shown. dateTemp is the date being browsed and dateCurrent the
 * committed one; every redraw (CalcuMonth, CalcuYear) reads dateTemp. Showing the control copies
 * dateCurrent into dateTemp and rebuilds the view before use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenmevik.Common
{
    /// <summary>
    ///  カレンダーコントロール
    /// </summary>
    public class icalendar : ipanel_flow
    {
        // 西暦と和暦の計算基準
        public enum YearName
        {
            /// <summary>
            /// Returned by JapanYearName for any year below 1852, which JapanYearString then
            /// renders as its fallback text.
            /// </summary>
            UNKNOWN,
            Meiji,
            Taisyo,
            Showa,
            Heisei,
            Reiwa
        }

        #region 定数定義部

        /// <summary>
        /// 月のセルのヨコ数
        /// </summary>
        private int ROW_MONTH = 6;

        /// <summary>
        /// 月カレンダーのヨコ数
        /// </summary>
        private int COL_MONTH = 7;

        /// <summary>
        ///年月カレンダーのヨコ方向の並び数
        /// </summary>
        private int ROW_YEAR = 3;

        /// <summary>
        /// 年月カレンダーの縦方向の並び数
        /// </summary>
        private int COL_YEAR = 4;

        /// <summary>
        /// 年月カレンダーの10年間隔でのヨコ方向の並び数
        /// </summary>
        private int ROW_YEAR10 = 3;

        /// <summary>
        /// 年月カレンダーの10年間隔での縦方向の並び数
        /// </summary>
        private int COL_YEAR10 = 4;

        /// <summary>
        /// 年月カレンダーの100年間隔でのヨコ方向の並び数
        /// </summary>
        private int ROW_YEAR100 = 3;

        /// <summary>
        /// 年月カレンダーの100年間隔での縦方向の並び数
        /// </summary>
        private int COL_YEAR100 = 4;

        /// <summary>
        /// タイトル部分に利用するフォント
        /// </summary>
        private Font FONT_TITLE = new Font(Properties.Resources.DefaultFont, 15f * Program.SCALING_FACTOR, FontStyle.Bold);

        /// <summary>
        /// 年月の選択ボタンのフォント
        /// </summary>
        private Font FONT_SELECT = new Font(Properties.Resources.DefaultFont, 12f * Program.SCALING_FACTOR, FontStyle.Italic);

        /// <summary>
        /// カレンダー全体のサイズ
        /// </summary>
        private Size SIZE_CALENDAR = new Size(496, 530);

        /// <summary>
        /// 罫線(線)のサイズ
        /// </summary>
        private Size SIZE_SPLIT_BAR = new Size(483, 2);

        /// <summary>
        /// 空のパネルのサイズ
        /// </summary>
        private int HEIGHT_EMPTY_PANEL = 50;

        /// <summary>
        /// ヘッダー部のサイズ
        /// </summary>
        private int HEIGHT_HEADER = 50;

        /// <summary>
        /// タイトル部分(月用)のサイズ
        /// </summary>
        private int HEIGHT_TITLE_MONTH = 50;

        /// <summary>
        /// カレンダー部分のサイズ
        /// </summary>
        private int HEIGHT_CALENDAR = 300;

        /// <summary>
        /// フッター部のサイズ
        /// </summary>
        private int HEIGHT_FOOTER = 42;

        /// <summary>
        /// カレンダー下の本日データセルのサイズ
        /// </summary>
        private Size SIZE_FOOTER_DAY = new Size(485, 36);

        /// <summary>
        /// 前の月や前の年
        /// </summary>
        private Size SIZE_BTN_BEFORE = new Size(45, 45);

        /// <summary>
        /// 次の月や次の年
        /// </summary>
        private Size SIZE_BTN_AFTER = new Size(45, 45);

        /// <summary>
        /// 今日へ移動のサイズ
        /// </summary>
        private Size SIZE_BTN_TODAY = new Size(382, 45);

        /// <summary>
        /// 次の月や開始日、終了日等のフォント
        /// </summary>
        private Font FONT_BTN = new Font(Properties.Resources.DefaultFont, 20f * Program.SCALING_FACTOR, FontStyle.Bold);

        /// <summary>
        /// 今日へ移動のフォント
        /// </summary>
        private Font FONT_FOOTER_TODAY = new Font(Properties.Resources.DefaultFont, 15f * Program.SCALING_FACTOR, FontStyle.Bold);

        /// <summary>
        /// 曜日ラベルのサイズ
        /// </summary>
        private Size SIZE_BTN_MONTHTAB = new Size(64, 40);

        /// <summary>
        /// カレンダー 文字の共通フォント(一番上の曜日等)
        /// </summary>
        private Font FONT_LABEL_CAL = new Font(Properties.Resources.DefaultFont, 12f * Program.SCALING_FACTOR, FontStyle.Bold);

        /// <summary>
        /// カレンダー 日データセルのサイズ
        /// </summary>
        private Size SIZE_BTN_DAY = new Size(64, 44);

        /// <summary>
        /// カレンダー 月データセルのサイズ
        /// </summary>
        private Size SIZE_BTN_YEAR = new Size(116, 93);

        /// <summary>
        /// 日データ用のフォント
        /// </summary>
        private Font FONT_CAL_NORMAL = new Font(Properties.Resources.DefaultFont, 11f * Program.SCALING_FACTOR, FontStyle.Italic);

        /// <summary>
        /// 月データ用のフォント
        /// </summary>
        private Font FONT_CAL_HIGH = new Font(Properties.Resources.DefaultFont, 20f * Program.SCALING_FACTOR, FontStyle.Bold);

        /// <summary>
        /// 月や年度で選択された年月日のカラー
        /// </summary>
        private Color COLOR_REGION = Color.Black;

        /// <summary>
        /// 月や年度で選択されていない年月日のカラー
        /// </summary>
        private Color COLOR_NOTREGION = Color.Black;

        /// <summary>
        /// 月や年度選択で標準時の背景色
        /// </summary>
        private Color COLOR_DEFAULT = Color.White;

        /// <summary>
        /// 月や年度選択でHOVER時の背景色
        /// </summary>
        private Color COLOR_HOVER = Color.DeepSkyBlue;

        /// <summary>
        /// 月や年度選択で選択時の背景色
        /// </summary>
        private Color COLOR_ACTIVE = Color.DeepPink;

        #endregion 定数定義部

        private ipanel_title title;
        private string TITLE = "カレンダー";
        private ipanel_flow header;
        private ipanel_flow panelMonthTitle;
        private ipanel_flow panelYear;
        private ipanel_flow panelMonth;
        private ipanel_flow panelSelector;
        private ipanel_flow footer;
        /// <summary>
        /// Day buttons indexed [row, column]; listMonth holds the same 42 buttons in row-major
        /// order, so a list index equals row * 7 + column.
        /// </summary>
        private ibutton[,] arrBtnMonth;
        /// <summary>
        /// Month buttons indexed [row, column]; listYear holds them in row-major order so that list
        /// index + 1 is the month number.
        /// </summary>
        private ibutton[,] arrBtnYear;
        private System.Collections.Generic.List<ibutton> listMonth;
        private System.Collections.Generic.List<ibutton> listYear;
        private System.Collections.Generic.List<ibutton> listYear10;
        private System.Collections.Generic.List<ibutton> listYear100;

        /// <summary>
        /// Spacer shown in the month grid view in place of the weekday header row; both are HEIGHT
        /// 50 before scaling, so the panels below keep the same position when the views swap.
        /// </summary>
        private ipanel empty = new ipanel();
        private ibutton btnBefore;
        private ibutton btnToday;
        private ibutton btnAfter;

        private ibutton btnFooterBefore3;
        private ibutton btnFooterBefore2;
        private ibutton btnFooterBeforeOne;
        /// <summary>
        /// Footer button that jumps to today's month or year depending on the current view; its
        /// text is rewritten by every redraw.
        /// </summary>
        private ibutton btnFooterToday;
        private ibutton btnFooterAfterOne;
        private ibutton btnFooterAfter2;
        private ibutton btnFooterAfter3;

        public event EventHandler YearChanged;

        public event EventHandler MonthChanged;

        public event EventHandler DayChanged;

        /// <summary>
        /// Decides what a pick means: when year, clicking a month commits dateCurrent; when month,
        /// clicking a month only drills into that month's day grid and a day click commits.
        /// </summary>
        public icalendar_selection select;

        /// <summary>
        /// Write-only; forwards to the title panel, which the constructor always creates before
        /// this can be called.
        /// </summary>
        public string Title
        {
            set
            {
                title.Title = value;
            }
        }

        /// <summary>
        /// Which view is on screen: month means the 6x7 day grid, year means the 3x4 month grid.
        /// Navigation buttons branch on this, not on select.
        /// </summary>
        private icalendar_selection selection;
        private int currentYear;

        /// <summary>
        /// The committed date. Handlers of MonthChanged and DayChanged run after it is assigned, so
        /// they can read the new value here.
        /// </summary>
        public DateTime dateCurrent;
        /// <summary>
        /// The date being browsed. Navigation changes only this; it is copied from dateCurrent
        /// whenever the control is shown or prepareCalendar runs.
        /// </summary>
        public DateTime dateTemp;

        /// <summary>
        /// Day count of dateTemp's month, set by CalcuMonth and buttonDay_Click; the day grid uses
        /// it to split cells into this month and the next.
        /// </summary>
        private int currentMaxDay;

        #region イベント系 関数群

        public icalendar()
        {
            // Sizes go through Program.GetDpiWidth/GetDpiSize/GetDpiHeight so the fixed pixel
            // constants scale with the display.
            BorderWidth = Program.GetDpiWidth(1);

            BackColor = Color.White;

            Size = Program.GetDpiSize(SIZE_CALENDAR);

            title = new ipanel_title(TITLE, null, false, false, false, true, false);
            // Every inner panel copies this width, so the whole column is the control width less a
            // small scaled margin.
            title.Width = this.Width - Program.GetDpiWidth(6);
            title.BackColor = Color.FromArgb(77, 77, 77);

            header = new ipanel_flow();
            header.Width = title.Width;
            header.Height = Program.GetDpiHeight(HEIGHT_HEADER);

            panelMonthTitle = new ipanel_flow();
            panelMonthTitle.Width = title.Width;
            panelMonthTitle.Height = Program.GetDpiHeight(HEIGHT_TITLE_MONTH);

            panelYear = new ipanel_flow();
            panelYear.Width = title.Width;
            panelYear.Height = Program.GetDpiHeight(HEIGHT_CALENDAR);

            panelMonth = new ipanel_flow();
            panelMonth.Width = title.Width;
            panelMonth.Height = Program.GetDpiHeight(HEIGHT_CALENDAR);

            panelSelector = new ipanel_flow();
            panelSelector.Width = title.Width;
            panelSelector.Height = Program.GetDpiHeight(HEIGHT_CALENDAR);

            footer = new ipanel_flow();
            footer.BackColor = Color.LightGray;
            footer.Width = title.Width;
            footer.Height = Program.GetDpiHeight(HEIGHT_FOOTER);

            // The three colors passed to ibutton follow the same order as the grid buttons below:
            // normal, hover and active backgrounds.
            btnFooterToday = new ibutton(Program.GetDpiSize(SIZE_FOOTER_DAY), Color.White, Color.Gray, Color.DarkGray);
            btnFooterToday.Text = "今日または今月へ";
            btnFooterToday.TextAlign = ContentAlignment.MiddleCenter;
            btnFooterToday.Click += btnFooterToday_Click;
            btnFooterToday.ForeColor = Color.DarkGray;
            btnFooterToday.Font = FONT_FOOTER_TODAY;

            footer.Controls.Add(btnFooterToday);

            btnBefore = new ibutton(Program.GetDpiSize(SIZE_BTN_BEFORE), Color.White, Color.LightGray, Color.DeepPink);
            btnAfter = new ibutton(Program.GetDpiSize(SIZE_BTN_AFTER), Color.White, Color.LightGray, Color.DeepPink);
            // btnToday sits between the arrows and shows the browsed year or year-month; clicking
            // it switches between the day grid and the month grid.
            btnToday = new ibutton(Program.GetDpiSize(SIZE_BTN_TODAY), Color.White, Color.LightGray, Color.DeepPink);

            btnBefore.Text = "◀";
            btnAfter.Text = "▶";

            btnBefore.Font = FONT_BTN;
            btnAfter.Font = FONT_BTN;
            btnToday.Font = FONT_TITLE;

            btnToday.Click += btnToday_Click;
            btnBefore.Click += btnBefore_Click;
            btnAfter.Click += btnAfter_Click;

            header.Controls.Add(btnBefore);
            header.Controls.Add(btnToday);
            header.Controls.Add(btnAfter);

            /************************* パネル領域 **********************************/

            Label lbl = new Label();

            // Seven weekday labels, Sunday first, matching DayOfWeek numbering where Sunday is 0;
            // the grid layout in CalcuMonth relies on this order.
            lbl = new Label();
            lbl.Size = Program.GetDpiSize(SIZE_BTN_MONTHTAB);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.DeepPink;
            lbl.Font = FONT_LABEL_CAL;
            lbl.Text = "日曜日";
            panelMonthTitle.Controls.Add(lbl);

            lbl = new Label();
            lbl.Size = Program.GetDpiSize(SIZE_BTN_MONTHTAB);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.Gray;
            lbl.Font = FONT_LABEL_CAL;
            lbl.Text = "月曜日";
            panelMonthTitle.Controls.Add(lbl);

            lbl = new Label();
            lbl.Size = Program.GetDpiSize(SIZE_BTN_MONTHTAB);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.Gray;
            lbl.Font = FONT_LABEL_CAL;
            lbl.Text = "火曜日";
            panelMonthTitle.Controls.Add(lbl);

            lbl = new Label();
            lbl.Size = Program.GetDpiSize(SIZE_BTN_MONTHTAB);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.Gray;
            lbl.Font = FONT_LABEL_CAL;
            lbl.Text = "水曜日";
            panelMonthTitle.Controls.Add(lbl);

            lbl = new Label();
            lbl.Size = Program.GetDpiSize(SIZE_BTN_MONTHTAB);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.Gray;
            lbl.Font = FONT_LABEL_CAL;
            lbl.Text = "木曜日";
            panelMonthTitle.Controls.Add(lbl);

            lbl = new Label();
            lbl.Size = Program.GetDpiSize(SIZE_BTN_MONTHTAB);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.Gray;
            lbl.Font = FONT_LABEL_CAL;
            lbl.Text = "金曜日";
            panelMonthTitle.Controls.Add(lbl);

            lbl = new Label();
            lbl.Size = Program.GetDpiSize(SIZE_BTN_MONTHTAB);
            lbl.TextAlign = ContentAlignment.MiddleCenter;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.DeepSkyBlue;
            lbl.Font = FONT_LABEL_CAL;
            lbl.Text = "土曜日";
            panelMonthTitle.Controls.Add(lbl);

            ipanel sp = new ipanel();
            sp.BorderWidth = 0;
            // 曜日の下にラインを引く
            sp.Size = Program.GetDpiSize(SIZE_SPLIT_BAR);
            sp.BackColor = Color.Black;
            panelMonthTitle.Controls.Add(sp);

            // Both arrays use the row/column constants, giving 42 day cells and 12 month cells.
            arrBtnMonth = new ibutton[ROW_MONTH, COL_MONTH];
            arrBtnYear = new ibutton[ROW_YEAR, COL_YEAR];

            listMonth = new System.Collections.Generic.List<ibutton>();
            listYear = new System.Collections.Generic.List<ibutton>();
            listYear10 = new System.Collections.Generic.List<ibutton>();
            listYear100 = new System.Collections.Generic.List<ibutton>();

            panelSelector.Anchor = AnchorStyles.Left;
            panelMonth.Anchor = AnchorStyles.Left;

            ibutton ut;
            // Creates every day button once; CalcuMonth later only relabels them, so listMonth
            // must keep exactly ROW_MONTH * COL_MONTH entries in row-major order.
            for (int i = 0; i < ROW_MONTH; i++)
            {
                for (int j = 0; j < COL_MONTH; j++)
                {
                    ut = new ibutton(Program.GetDpiSize(SIZE_BTN_DAY), COLOR_DEFAULT, COLOR_HOVER, COLOR_ACTIVE);
                    ut.TextAlign = ContentAlignment.MiddleCenter;

                    ut.Font = FONT_SELECT;

                    ut.Click += new EventHandler(buttonDay_Click);

                    arrBtnMonth[i, j] = ut;
                    listMonth.Add(ut);
                    panelMonth.Controls.Add(ut);
                }
            }

            int num;

            panelYear.Anchor = AnchorStyles.Left;

            for (int i = 0; i < ROW_YEAR; i++)
            {
                for (int j = 0; j < COL_YEAR; j++)
                {
                    // Row-major month number with 4 columns, matching COL_YEAR: for example i = 2,
                    // j = 3 gives 2 * 4 + 3 + 1 = 12.
                    num = i * 4 + j + 1;

                    ibutton ut2 = new ibutton(Program.GetDpiSize(SIZE_BTN_YEAR), COLOR_DEFAULT, COLOR_HOVER, COLOR_ACTIVE);
                    ut2.TextAlign = ContentAlignment.MiddleCenter;
                    ut2.Font = FONT_SELECT;

                    ut2.Text = num.ToString() + " 月";

                    ut2.Click += new EventHandler(buttonYear_Click);

                    arrBtnYear[i, j] = ut2;
                    listYear.Add(ut2);
                    panelYear.Controls.Add(ut2);

                }
            }

            #region 年月を選択しているときの角の空のボタン

            // Starts hidden; the month-grid view shows it and hides panelMonthTitle.
            empty.Height = Program.GetDpiHeight(HEIGHT_EMPTY_PANEL);
            empty.Hide();
            empty.BorderWidth = 0;

            #endregion 年月を選択しているときの角の空のボタン

            title.ClickClose += title_ClickClose;
            // Controls are added top to bottom in display order: title, arrow header, spacer or
            // weekday row, month grid, day grid, footer; only one of the two grids is visible at a
            // time.
            Controls.Add(title);
            Controls.Add(header);
            Controls.Add(empty);
            Controls.Add(panelMonthTitle);
            Controls.Add(panelYear);
            Controls.Add(panelMonth);
            Controls.Add(footer);

            // All date setup happens on becoming visible, so a caller sets dateCurrent and select
            // before showing the control.
            VisibleChanged += icalendar_VisibleChanged;
        }

        private void btnFooterToday_Click(object sender, EventArgs e)
        {
            MoveToCurrent();
        }

        /// <summary>
        /// Jumps to today's period in whichever view is on screen without touching dateCurrent, so
        /// no change event is raised.
        /// </summary>
        public void MoveToCurrent()
        {
            if (selection == icalendar_selection.month)
            {
                MoveToCurrentMonth();
            }
            else
            {
                MoveToCurrentYear();
            }
        }

        public void MoveToCurrentMonth()
        {
            // Keeps the browsed day but clamps it to today's month length: a browsed 31st moved
            // into a 30-day month becomes the 30th.
            dateTemp = new System.DateTime(DateTime.Today.Year, DateTime.Today.Month, Math.Min(dateTemp.Day, DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month)));
            selection = icalendar_selection.month;

            panelMonthTitle.Show();
            empty.Hide();

            CalcuMonth();

            showMonth();
            hideYear();
            btnFooterToday.Text = "今月(" + DateTime.Today.Year.ToString() + "年" + DateTime.Today.Month.ToString() + "月)へ移動";
        }

        public void MoveToCurrentYear()
        {
            // Keeps the browsed month and day and only swaps in this year; a browsed February 29
            // moved into a non-leap year clamps to the 28th.
            dateTemp = new System.DateTime(DateTime.Today.Year, dateTemp.Month, Math.Min(dateTemp.Day, DateTime.DaysInMonth(DateTime.Today.Year, dateTemp.Month)));

            selection = icalendar_selection.year;

            empty.Show();
            panelMonthTitle.Hide();

            CalcuYear();

            showYear();
            hideMonth();
            btnFooterToday.Text = "今年(" + DateTime.Today.Year.ToString() + "年)へ移動";
        }

        /// <summary>
        /// カレンダーを表示する前の下準備
        /// </summary>
        public void prepareCalendar(icalendar_selection sel)
        {
            // Resets dateTemp from dateCurrent first, so any browsing done before this call is
            // discarded.
            CalcuDefault();

            if (sel == icalendar_selection.month)
            {
                selection = icalendar_selection.month;

                panelMonthTitle.Show();
                empty.Hide();

                CalcuMonth();

                showMonth();
                hideYear();
                // The footer label always names today's month or year, not the browsed one.
                btnFooterToday.Text = "今月(" + DateTime.Today.Year.ToString() + "年" + DateTime.Today.Month.ToString() + "月)へ移動";
            }
            else
            {
                selection = icalendar_selection.year;

                empty.Show();
                panelMonthTitle.Hide();

                CalcuYear();

                showYear();
                hideMonth();
                btnFooterToday.Text = "今年(" + DateTime.Today.Year.ToString() + "年)へ移動";
            }
        }

        /// <summary>
        /// 月や年度選択で選択した月
        /// </summary>

        private void buttonYear_Click(object sender, EventArgs e)
        {
            // In year mode the clicked month is committed at once; the day is clamped, so dateTemp
            // on the 31st with month button index 1 in 2020 gives February 29.
            if (select == icalendar_selection.year)
            {
                int btnVal = listYear.IndexOf((ibutton)sender);
                dateCurrent = new DateTime(dateTemp.Year, btnVal + 1, Math.Min(dateTemp.Day, DateTime.DaysInMonth(dateTemp.Year, btnVal + 1)));

                if (MonthChanged != null)
                {
                    MonthChanged(sender, e);
                }

                // Rebuilds the month grid from the new dateCurrent, which moves the highlight to
                // the chosen month.
                prepareCalendar(this.select);
            }
            else if (select == icalendar_selection.month)
            {
                selection = icalendar_selection.month;

                panelMonthTitle.Show();
                empty.Hide();
                int btnVal = listYear.IndexOf((ibutton)sender) + 1;
                dateTemp = new DateTime(dateTemp.Year, btnVal, Math.Min(dateTemp.Day, DateTime.DaysInMonth(dateTemp.Year, btnVal)));
                CalcuMonth();

                showMonth();
                hideYear();

                return;
            }
        }

        /// <summary>
        /// The header label toggles views: day grid to month grid always, and month grid back to
        /// day grid only while select is not month.
        /// </summary>
        private void btnToday_Click(object sender, EventArgs e)
        {
            if (selection == icalendar_selection.month)
            {
                selection = icalendar_selection.year;

                empty.Show();
                panelMonthTitle.Hide();

                CalcuYear();

                showYear();
                hideMonth();
            }
            else
            {
                if (selection == icalendar_selection.year)
                {
                    if (select != icalendar_selection.month)
                    {
                        selection = icalendar_selection.month;

                        panelMonthTitle.Show();
                        empty.Hide();

                        CalcuMonth();

                        showMonth();
                        hideYear();
                    }
                }
            }
        }

        private void hideMonth()
        {
            panelMonth.Hide();
        }

        private void showMonth()
        {
            panelMonth.Show();
        }

        private void hideYear()
        {
            panelYear.Hide();
        }

        private void showYear()
        {
            panelYear.Show();
        }

        /// <summary>
        /// カレンダー年月移動ボタン
        /// </summary>
        private void btnBefore_Click(object sender, EventArgs e)
        {
            if (selection == icalendar_selection.month)
            {   // 月の場合
                dateTemp = dateTemp.AddMonths(-1);
                CalcuMonth();
            }
            else
            {
                // In the month-grid view the left arrow refuses to go to a year before 1901 and
                // shows a message box instead.
                if ( dateTemp.Year <= 1901 )
                {
                    imessage msg = new imessage("エラー", "ここから先の年は選択できません。", imessage.iIMessageButtons.OK);
                    msg.MessageAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    msg.ShowDialog();
                    return;
                }
                // 年度の場合
                dateTemp = dateTemp.AddYears(-1);

                CalcuYear();
            }
        }

        /// <summary>
        /// カレンダー年月移動ボタン
        /// </summary>
        private void btnAfter_Click(object sender, EventArgs e)
        {
            if (selection == icalendar_selection.month)
            {   // 月の場合
                // AddMonths clamps the day to the target month length, for example January 31 plus
                // one month becomes the last day of February.
                dateTemp = dateTemp.AddMonths(1);
                CalcuMonth();
            }
            else
            {   // 年度の場合
                dateTemp = dateTemp.AddYears(1);
                CalcuYear();
            }
        }

        /// <summary>
        /// Recomputes the same grid split as CalcuMonth to tell which month the clicked cell
        /// belongs to; cells before dayCount are the previous month, the next currentMaxDay cells
        /// this month, the rest the next month.
        /// </summary>
        private void buttonDay_Click(object sender, EventArgs e)
        {
            int tmpLastMaxDay;
            int curDay;
            if (dateTemp.Month == 1)
            {
                tmpLastMaxDay = DateTime.DaysInMonth(dateTemp.Year, 12);
            }
            else
            {
                tmpLastMaxDay = DateTime.DaysInMonth(dateTemp.Year, dateTemp.Month - 1);
            }
            currentMaxDay = DateTime.DaysInMonth(dateTemp.Year, dateTemp.Month);
            curDay = (int)dateTemp.DayOfWeek;
            DateTime baseDate = new DateTime(dateTemp.Year, dateTemp.Month, 1);
            DayOfWeek baseWeek = baseDate.DayOfWeek;
            int dayCount = (int)baseWeek;
            // A month starting on Sunday would give 0 leading cells; forcing 7 fills the first row
            // with the previous month, which must match CalcuMonth.
            if (dayCount == 0)
            {
                dayCount = 7;
            }
            int newVal = listMonth.IndexOf((ibutton)sender);
            if (newVal < dayCount)
            {
                // The month is shifted first, and the button text is the day to use; text from a
                // previous-month cell is always valid in that month, so the new DateTime cannot
                // overflow.
                dateTemp = dateTemp.AddMonths(-1);
                int tmpDate = int.Parse(((ibutton)sender).Text);
                dateTemp = new DateTime(dateTemp.Year, dateTemp.Month, tmpDate);
                // Leading and trailing cells raise MonthChanged before DayChanged, while cells of
                // the current month raise only DayChanged.
                dateCurrent = dateTemp;
                if (MonthChanged != null)
                {
                    MonthChanged(sender, e);
                }
                if (DayChanged != null)
                {
                    DayChanged(sender, e);
                }
            }
            else if ((newVal >= dayCount) && (newVal < dayCount + currentMaxDay))
            {
                int tmpDate = int.Parse(((ibutton)sender).Text);
                dateTemp = new DateTime(dateTemp.Year, dateTemp.Month, tmpDate);
                dateCurrent = dateTemp;

                if (DayChanged != null)
                {
                    DayChanged(sender, e);
                }
            }
            else
            {
                dateTemp = dateTemp.AddMonths(1);
                int tmpDate = int.Parse(((ibutton)sender).Text);
                dateTemp = new DateTime(dateTemp.Year, dateTemp.Month, tmpDate);
                dateCurrent = dateTemp;
                if (MonthChanged != null)
                {
                    MonthChanged(sender, e);
                }
                if (DayChanged != null)
                {
                    DayChanged(sender, e);
                }
            }
            // Redraws so the clicked day becomes highlighted; after a leading or trailing cell the
            // grid now shows the new month.
            CalcuMonth();
        }
        #endregion イベント系 関数群

        private void icalendar_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Discards any leftover browsing state by copying dateCurrent into dateTemp.
                CalcuDefault();
                prepareCalendar(this.selection);
                // The second call decides the final view, since it runs with select after the
                // first used selection.
                prepareCalendar(this.select);
                // A dateCurrent below year 1901, such as an unset DateTime whose year is 1, is
                // replaced by browsing today's period.
                if (dateCurrent.Year < 1901)
                {
                    MoveToCurrent();
                }
            }
        }

        private void CalcuDefault()
        {
            // Copies only year, month and day, so dateTemp never carries a time of day.
            dateTemp = new DateTime(dateCurrent.Year, dateCurrent.Month, dateCurrent.Day);
        }

        #region 和暦計算群

        /// <summary>
        /// Maps a Gregorian year to an era by fixed year ranges, each starting on January 1 of the
        /// given year; from 2019 on, the Program.Heisei flag chooses between Heisei and Reiwa.
        /// </summary>
        public static icalendar.YearName JapanYearName( int year )
        {
            if (year >= 1852 && year < 1910)
                return YearName.Meiji;
            else if (year >= 1910 && year < 1926)
                return YearName.Taisyo;
            else if (year >= 1926 && year < 1989)
                return YearName.Showa;
            else if (year >= 1989 && year < 2019)
                return YearName.Heisei;
            else if (year >= 2019)
            {
                if (Program.Heisei )
                    return YearName.Heisei;
                else
                    return YearName.Reiwa;
            }

            return YearName.UNKNOWN;
        }

        public static int JapanYearNumber( int year)
        {
            // Era year number is the year minus the year before the era's first year: 1926 gives
            // Showa 1, 1989 gives Heisei 1, 2019 gives Reiwa 1 or, with Program.Heisei, Heisei 31.
            if (year >= 1852 && year < 1910)
                return year - 1851;
            else if (year >= 1910 && year < 1926)
                return year - 1909;
            else if (year >= 1926 && year < 1989)
                return year - 1925;
            else if(year >= 1989 && year < 2019)
                return year - 1988;
            else if (year >= 2019)
            {
                if( Program.Heisei )
                {
                    return year - 1988;
                }else
                    return year - 2018;
            }
            // Years below 1852 give 0, matching the UNKNOWN name.
            return 0;
        }

        /// <summary>
        /// Combines era name and number into a label such as "昭和 64" for 1989... no: 1989 gives "平成
        /// 1"; years below 1852 give the fallback text.
        /// </summary>
        public static string JapanYearString( int year )
        {
            YearName name = JapanYearName(year);
            int yearNumber = JapanYearNumber(year);

            if( name != YearName.UNKNOWN )
            {
                switch( name )
                {
                    case YearName.Meiji:
                        return "明治 " + yearNumber.ToString();
                    case YearName.Taisyo:
                        return "大正 " + yearNumber.ToString();
                    case YearName.Showa:
                        return "昭和 " + yearNumber.ToString();
                    case YearName.Heisei:
                        return "平成 " + yearNumber.ToString();
                    case YearName.Reiwa:
                        return "令和 " + yearNumber.ToString();
                }
            }
            return "非表示";
        }

        private void CalcuYear()
        {
            // Header text is the era label in brackets, the Gregorian year and, in this view, no
            // month.
            string yearString = JapanYearString( dateTemp.Year);
           
            btnToday.Text = "[" + yearString + "] " + dateTemp.Year.ToString() + "年 ";

            // For 2019 shown under Reiwa, the label is replaced so both era names appear for that
            // year.
            if( btnToday.Text == "[令和 1] 2019年 ")
            {
                btnToday.Text = "[平成 31/令和 1] 2019年 ";
            }

            // The committed month is highlighted only while the browsed year equals the committed
            // year; every other month cell is drawn gray and small.
            bool isSameYear = (dateCurrent.Year == dateTemp.Year);
            ibutton lbl;
            for (int i = 0; i < 12; i++)
            {
                lbl = listYear[i];
                if (isSameYear && ((dateCurrent.Month) == (i + 1)))
                {
                    lbl.ForeColor = COLOR_NOTREGION;
                    lbl.Font = this.FONT_CAL_HIGH;
                }
                else
                {
                    lbl.ForeColor = Color.LightGray;
                    lbl.Font = this.FONT_CAL_NORMAL;
                }
            }
            btnFooterToday.Text = "今年(" + DateTime.Today.Year.ToString() + "年)へ移動";
        }

        /*   -  -  -  -  -  -  -  -  -  -  -  カレンダー計算  -  -  -  -  -  -  -  -  -  -  - */

        private void CalcuMonth()
        {
            int tmpLastMaxDay;
            int curDay;
            if (dateTemp.Month == 1)
            {
                // January's previous month is December, which always has 31 days, so asking for
                // December of the same year gives the right count.
                tmpLastMaxDay = DateTime.DaysInMonth(dateTemp.Year, 12);
            }
            else
            {
                tmpLastMaxDay = DateTime.DaysInMonth(dateTemp.Year, dateTemp.Month - 1);
            }
            currentMaxDay = DateTime.DaysInMonth(dateTemp.Year, dateTemp.Month);
            curDay = (int)dateTemp.DayOfWeek;
            DateTime baseDate = new DateTime(dateTemp.Year, dateTemp.Month, 1);
            DayOfWeek baseWeek = baseDate.DayOfWeek;
            int dayCount = (int)baseWeek;
            if (dayCount == 0)
            {
                dayCount = 7;
            }

            string yearString = JapanYearString(dateTemp.Year);
            btnToday.Text = "[" + yearString + "] " + dateTemp.Year.ToString() + "年 " + dateTemp.Month.ToString() + "月";

            // For January through April 2019 under Reiwa naming, the header is rewritten to show
            // Heisei 31 instead.
            if (btnToday.Text == "[令和 1] 2019年 1月")
            {
                btnToday.Text = "[平成 31] 2019年 1月";
            }
            if (btnToday.Text == "[令和 1] 2019年 2月")
            {
                btnToday.Text = "[平成 31] 2019年 2月";
            }
            if (btnToday.Text == "[令和 1] 2019年 3月")
            {
                btnToday.Text = "[平成 31] 2019年 3月";
            }
            if (btnToday.Text == "[令和 1] 2019年 4月")
            {
                btnToday.Text = "[平成 31] 2019年 4月";
            }
            
            int beforeDate = 1;
            int afterDate = 1;
            ibutton lbl;
            for (int i = 0; i < ROW_MONTH * COL_MONTH; i++)
            {
                lbl = listMonth[i];
                if (i < dayCount)
                {
                    // Counts back from the previous month's last day: with the 1st on a Wednesday
                    // (dayCount 3) and a 31-day previous month, cells 0, 1 and 2 show 29, 30 and
                    // 31.
                    lbl.Text = (tmpLastMaxDay - (dayCount - (i + 1))).ToString();
                    lbl.ForeColor = Color.LightGray;
                    lbl.Font = this.FONT_CAL_NORMAL;
                }
                else if ((i >= dayCount) && (i < dayCount + currentMaxDay))
                {
                    // Cell i shows day i + 1 - dayCount, so with dayCount 3 cell 3 shows 1.
                    lbl.Text = ((i + 1) - dayCount).ToString();
                    lbl.ForeColor = COLOR_NOTREGION;
                    // Large font only when the browsed month is the committed month and this cell
                    // is dateTemp's day.
                    if (dateTemp.Day == ((i + 1) - dayCount) && dateTemp.Month == dateCurrent.Month && dateTemp.Year == dateCurrent.Year)
                    {
                        lbl.Font = this.FONT_CAL_HIGH;
                    }
                    else
                    {
                        lbl.Font = this.FONT_CAL_NORMAL;
                    }
                    beforeDate++;
                }
                else
                {
                    // Trailing cells count up from 1; with dayCount at most 7 and at most 31 days
                    // there are always at least 4 of them.
                    lbl.Text = afterDate.ToString();
                    lbl.ForeColor = Color.LightGray;
                    lbl.Font = this.FONT_CAL_NORMAL;
                    afterDate++;
                }
            }
            btnFooterToday.Text = "今月(" + DateTime.Today.Year.ToString() + "年" + DateTime.Today.Month.ToString() + "月)へ移動";
        }

        #endregion 和暦計算群

        public event EventHandler CalenderHiding;

        /// <summary>
        /// Hiding triggers VisibleChanged, which does nothing while not visible; CalenderHiding
        /// then tells the owner the control was closed.
        /// </summary>
        private void title_ClickClose(object sender, EventArgs e)
        {
            this.Visible = false;
            if (CalenderHiding != null)
            {
                CalenderHiding(sender, e);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

    }

    /***************************************/
    /*************  コンボボックス カスタムコントロール ****************/

    internal class icombobox : ComboBox
    {
        /// <summary>
        /// An editable combo box shows the on-screen keyboard on focus and hides it on losing
        /// focus, unless Program.forpc is true.
        /// </summary>
        public icombobox()
        {
            GotFocus += icombobox_GotFocus;
            LostFocus += icombobox_LostFocus;
        }

        private void icombobox_LostFocus(object sender, EventArgs e)
        {
            if (Program.forpc == false)
            {
                ikeyboard.HideKeyboard();
            }
        }

        private void icombobox_GotFocus(object sender, EventArgs e)
        {
            // A DropDownList allows no typing, so it never opens the keyboard.
            if ((this.DropDownStyle != ComboBoxStyle.DropDownList) && (Program.forpc == false))
            {
                ikeyboard.ShowKeyboard();
            }
        }

    }
}
