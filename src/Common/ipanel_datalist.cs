/*
 * Base DataGridView for the lists. It sets the shared look (white background, header colours, row
 * heights, single full-row selection) and blocks user editing, adding, deleting and column
 * reordering. It also turns a touch pan gesture or a mouse drag into vertical scrolling by whole
 * rows. WndProc reads WM_GESTURE through GetGestureInfo, and the mouse overrides track a pressed
 * point; both feed VerticalScroll a start point that it moves forward each time rows scroll.
 * Subclasses set listHeader and call reloadHeader to build the columns, and OnPaint adds an
 * optional border from BorderColor, BorderWidth and BorderType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace fenmevik.Common
{
    /// <summary>
    /// 汎用テーブルコントロール
    /// すべてのリストコントロールの親コントロール。
    /// Control for all list
    /// </summary>
    class ipanel_datalist : DataGridView
    {
        #region 親タッチ動作対応

        #region 親タッチ動作対応のAPI処理

        //===============================================================================
        // Windows のWM_GESTUREメッセージの解析に使用する構造体の定義
        //===============================================================================
        public const uint GF_BEGIN = 0x00000001;
        /// <summary>
        /// Of these flag values only GF_BEGIN is tested, and WndProc compares it with dwFlags by
        /// equality, so a begin message carrying any other flag as well is handled as a move.
        /// </summary>
        public const uint GF_INERTIA = 0x00000002;
        public const uint GF_END = 0x00000004;
        /// <summary>
        /// Gesture IDs compared with GESTUREINFO.dwID in the switch in WndProc; only GID_PAN leads
        /// to any action there.
        /// </summary>
        public const uint GID_BEGIN = 1;
        public const uint GID_END = 2;
        public const uint GID_ZOOM = 3;
        public const uint GID_PAN = 4;
        public const uint GID_ROTATE = 5;
        public const uint GID_TWOFINGERTAP = 6;
        public const uint GID_PRESSANDTAP = 7;
        /// <summary>
        /// GID_ROLLOVER is another name for the press-and-tap ID and has the same value.
        /// </summary>
        public const uint GID_ROLLOVER = GID_PRESSANDTAP;

        //===============================================================================
        // Winodws のWM_GESTUREメッセージの解析に使用する構造体の定義
        // ジェスチャ情報
        //===============================================================================
        public struct GESTUREINFO
        {
            /// <summary>
            /// The field order and types make up the native layout that GetGestureInfo fills, so
            /// they must not be reordered. cbSize must hold the marshalled size of the struct
            /// before the call; WndProc sets it with Marshal.SizeOf.
            /// </summary>
            public uint cbSize;
            public uint dwFlags;
            public uint dwID;
            public IntPtr hwndTarget;
            /// <summary>
            /// Gesture position in screen coordinates, as two 16-bit values; WndProc widens them to
            /// int and converts them with PointToClient.
            /// </summary>
            public POINTS ptsLocation;
            public uint dwInstanceID;
            public uint dwSequenceID;
            public UInt64 ullArguments;
            public uint cbExtraArguments;
        }

        //===============================================================================
        // POINTS構造体
        //===============================================================================
        public struct POINTS
        {
            /// <summary>
            /// Two 16-bit fields, matching the native POINTS layout inside GESTUREINFO.
            /// </summary>
            public Int16 x;
            public Int16 y;
        }

        //===============================================================================
        // GetGestureInfo()のAPIインポート宣言
        // WM_GESTUREメッセージのlParamにはジェスチャ情報オブジェクトのハンドルが格納されている。
        // このハンドルはメッセージが破棄される前に使用しなければならない。厳守。
        // メッセージループやメッセージハンドラー内でジェスチャ情報を取得するときは、
        // ジェスチャ情報オブジェクトへのポインタをGetGestureInfo()に渡す。
        //===============================================================================
        [DllImport("user32", CharSet = CharSet.Auto)]
        public static extern bool GetGestureInfo(
            IntPtr hGesture,         // ジェスチャ情報ハンドル（WM_GESTUREメッセージのlParam）
            ref GESTUREINFO lGesture// ジェスチャ情報オブジェクト
            );

        /// <summary>
        /// Releases the gesture handle passed in lParam. WndProc calls it only on the path that
        /// returns without passing the message to base.WndProc.
        /// </summary>
        [DllImport("user32")]
        private static extern bool CloseGestureInfoHandle(IntPtr hGesture);

        /// <summary>
        /// Message number compared with Message.Msg at the top of WndProc.
        /// </summary>
        public static uint WM_GESTURE = 0x0119;
        //===============================================================================
        #endregion

        // ジェスチャーの起点と、指定点
        Point _ptFirst;
        /// <summary>
        /// _ptFirst is the pan anchor and _ptSecond the latest pan position, both in client
        /// coordinates. The anchor moves to _ptSecond whenever VerticalScroll scrolls at least one
        /// row.
        /// </summary>
        Point _ptSecond;

        /// <summary>
        /// Anchor and pressed flag for mouse dragging. OnMouseDown sets both, OnMouseUp clears the
        /// flag, and VerticalScroll moves the anchor as rows scroll, just as it does with _ptFirst
        /// for gestures.
        /// </summary>
        Point mMouseDownPt;
        bool bMouseDown;


        /// <summary>
        /// ウィンドウメッセージ呼び出しメソッド Call Windows Message Method
        /// </summary>
        /// <param name="m">windows message</param>
        protected override void WndProc(ref Message m)
        {
            // Any other message, and any gesture except a pan move, goes on to base.WndProc at the
            // end.
            if (m.Msg == WM_GESTURE)
            {
                GESTUREINFO gi = new GESTUREINFO();
                gi.cbSize = (uint)Marshal.SizeOf(typeof(GESTUREINFO));
                // The handle in LParam is valid only while this message is being handled, so the
                // information is read at once. If the read fails, the switch is skipped.
                bool handled = GetGestureInfo(m.LParam, ref gi);

                if (handled)
                {
                    switch (gi.dwID)
                    {
                        case GID_ZOOM:
                            break;
                        case GID_PAN:
                            // ジェスチャー開始点をpoint /* in client coordinates */
                            if (gi.dwFlags == GF_BEGIN)
                            {
                                // A pan begin only records the anchor, then falls through to
                                // base.WndProc like the other gestures.
                                _ptFirst.X = (int)gi.ptsLocation.x;
                                _ptFirst.Y = (int)gi.ptsLocation.y;
                                _ptFirst = PointToClient(_ptFirst);
                            }
                            else
                            {
                                // 前回のPOINTより移動した場合、その距離に応じた行数分上下左右にスクロール。
                                _ptSecond.X = (int)gi.ptsLocation.x;
                                _ptSecond.Y = (int)gi.ptsLocation.y;
                                _ptSecond = PointToClient(_ptSecond);
                                // The anchor is passed by ref so VerticalScroll can move it once
                                // rows have scrolled. A movement smaller than one row leaves it in
                                // place, so such movements add up over later messages.
                                VerticalScroll(ref _ptFirst, _ptSecond, true);
                                // This path returns without calling base.WndProc, so it closes the
                                // gesture handle itself.
                                CloseGestureInfoHandle(m.LParam);
                                return;
                            }
                            break;
                        case GID_ROTATE:
                            break;
                        case GID_TWOFINGERTAP:
                            break;
                        case GID_PRESSANDTAP:
                            break;
                    }
                }
                else
                {
                    int ErrorNo = Marshal.GetLastWin32Error();
                }
            }

            base.WndProc(ref m);
        }
        #endregion

        /// <summary>
        /// マウス操作条件 機能
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="condition"></param>
        public void VerticalScroll(ref Point pt1, Point pt2, Boolean condition)
        {
            // Nothing happens with no rows or when condition is false. The mouse path passes
            // bMouseDown, so moves without a pressed button are ignored; the gesture path passes
            // true.
            if (Rows.Count > 0 & condition == true)
            {
                // Positive when the pointer moved up from the anchor, which scrolls toward later
                // rows, and negative when it moved down. For example, anchor Y 200 and current Y
                // 130 give 70.
                int num_scroll = pt1.Y - pt2.Y;

                if (num_scroll > 0) //押したときより広い場合
                {
                    // Converted to whole rows, with the height of row 0 taken as the height of
                    // every row: with 30-pixel rows, 70 becomes 2 and a 20-pixel move becomes 0.
                    num_scroll /= Rows[0].Height;
                    // Forward scrolling happens only while the last row is not yet fully shown,
                    // since DisplayedRowCount(false) counts only fully visible rows.
                    if ((FirstDisplayedScrollingRowIndex +
                         this.DisplayedRowCount(false)) < Rows.Count)
                    {
                        // Capped at the last row index. The anchor moves to the current point only
                        // when at least one row was scrolled, so a partial row of movement is kept
                        // for the next call.
                        FirstDisplayedScrollingRowIndex = Math.Min(FirstDisplayedScrollingRowIndex + num_scroll, Rows.Count - 1);
                        if (num_scroll > 0)
                            pt1 = pt2;
                    }
                }
                else if (num_scroll < 0) //押したときよりせまい場合
                {
                    // The negation runs before the division and gives a positive row count: anchor
                    // Y 100 and current Y 170 give 70, which is 2 rows at 30 pixels.
                    num_scroll = -num_scroll / Rows[0].Height;
                    // If the count reaches the top or past it, the view snaps to row 0. When row 0
                    // is already first, a count of 0 also meets this test, so the anchor follows
                    // every downward move there.
                    if (num_scroll >= FirstDisplayedScrollingRowIndex)
                    {
                        FirstDisplayedScrollingRowIndex = 0;
                        pt1 = pt2;
                        return;
                    }
                    if (num_scroll > 0)
                    {
                        // For example, first shown row 5 and a count of 2 leave row 3 first.
                        FirstDisplayedScrollingRowIndex -= num_scroll;
                        pt1 = pt2;
                    }

                }
            }
        }


        // マウスをダウンしている時か
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mMouseDownPt = e.Location; // ダウン座標を覚える
            bMouseDown = true; // ダウン中にする
        }

        // マウスを押しながら移動した時に行選択が移動するのを抑止し、スクロールにする
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e); 
            // base.OnMouseMove runs first, then the row scroll. The anchor is passed by ref and
            // moves forward with each whole row scrolled.
            VerticalScroll(ref mMouseDownPt, e.Location, bMouseDown);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            bMouseDown = false; // ダウン中解除
        }


        /// <summary>
        /// listHeader is still null here, so reloadHeader only clears the columns and a subclass
        /// builds them later.
        /// </summary>
        public ipanel_datalist()
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            AllowUserToResizeRows = false;
            ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            reloadHeader();

            BackgroundColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // Header and row heights are passed through Program.GetDpiHeight. A subclass may
            // change the row template after this constructor has run.
            ColumnHeadersHeight = Program.GetDpiHeight(40);
            RowTemplate.Height = Program.GetDpiHeight(30);
            RowTemplate.MinimumHeight = Program.GetDpiHeight(30);
            // Header visual styles are turned off so the header back colours set below take
            // effect.
            EnableHeadersVisualStyles = false;
            ColumnHeadersDefaultCellStyle.BackColor = DEFAULT_HEADER_BACK;
            RowHeadersDefaultCellStyle.BackColor = DEFAULT_HEADER_BACK;
            RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            DefaultCellStyle.SelectionBackColor = Color.LightGray;
            // Cells enter edit mode only when code starts an edit.
            EditMode = DataGridViewEditMode.EditProgrammatically;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;

            GridColor = DEFAULT_GRID_LINE;
        }

        /// <summary>
        /// Field initialisers run before any constructor body, so both constructors can use these
        /// colours.
        /// </summary>
        public Color DEFAULT_HEADER_BACK = Color.FromArgb(168, 197, 219);
        public Color DEFAULT_GRID_LINE = Color.FromArgb(191, 213, 226);

        /// <summary>
        /// カラムヘッダーの事前定義
        /// </summary>
        public List<ipanel_datalist_column_header> listHeader;

        /// <summary>
        /// 独自データ
        /// </summary>
        public List<object> listData;

        /// <summary>
        /// Extra border that OnPaint draws over the grid. Nothing is drawn while BorderWidth is 0
        /// or less.
        /// </summary>
        public Color BorderColor;
        public int BorderWidth;
        public BorderType BorderType;

        /// <summary>
        /// カラムヘッダーの事前定義とのコンストラクター
        /// </summary>
        /// <param name="listHeader">カラムヘッダーの事前定義</param>
        public ipanel_datalist(List<ipanel_datalist_column_header> listHeader)
        {
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            AllowUserToResizeRows = false;
            ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // listHeader must be stored before reloadHeader, which reads the field. Apart from
            // this step, the setup matches the parameterless constructor.
            this.listHeader = listHeader;
            reloadHeader();

            BackgroundColor = Color.White;
            BorderStyle = BorderStyle.FixedSingle;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            ColumnHeadersHeight = Program.GetDpiHeight(40);
            RowTemplate.Height = Program.GetDpiHeight(30);
            RowTemplate.MinimumHeight = Program.GetDpiHeight(30);
            EnableHeadersVisualStyles = false;
            ColumnHeadersDefaultCellStyle.BackColor = DEFAULT_HEADER_BACK;
            RowHeadersDefaultCellStyle.BackColor = DEFAULT_HEADER_BACK;
            RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            DefaultCellStyle.SelectionBackColor = Color.LightGray;
            EditMode = DataGridViewEditMode.EditProgrammatically;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            GridColor = DEFAULT_GRID_LINE;
        }

        /// <summary>
        /// カラムヘッダーの事前定義をテーブルコントロールに反映する。
        /// </summary>
        protected void reloadHeader()
        {
            // Columns are cleared first, so each call replaces the whole column set. With a null
            // listHeader the grid is left with no columns.
            Columns.Clear();
            if (listHeader == null)
                return;
            foreach (ipanel_datalist_column_header h in listHeader)
            {
                // Only check_type gives a checkbox column. Any other type gives a text column that
                // uses h.name as both its name and its header text.
                if (h.type == ipanel_datalist_column_type.check_type)
                {
                    DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn();
                    col.Name = h.name;
                    col.ThreeState = false;
                    col.TrueValue = true;
                    col.FalseValue = false;
                    // Read-only, so a tap starts no cell edit: Mono starts one whatever the EditMode
                    // and writes its stale value back when the grid loses focus. The grids set the
                    // value in code.
                    col.ReadOnly = true;
                    Columns.Add(col);
                }
                else
                    Columns.Add(h.name, h.name);

                // Each width is set by looking the column up by name after adding it, which works
                // for both column kinds.
                Columns[h.name].Width = h.width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Drawn after base.OnPaint so the border lies over the grid's contents.
            if (BorderWidth > 0)
            {
                // BorderUp draws only the top edge at BorderWidth; any other BorderType draws all
                // four edges.
                if (BorderType == BorderType.BorderUp)
                    ControlPaint.DrawBorder(e.Graphics, ClientRectangle,
                                        BorderColor, 0, ButtonBorderStyle.Solid, //left
                                        BorderColor, BorderWidth, ButtonBorderStyle.Solid, //top
                                        BorderColor, 0, ButtonBorderStyle.Solid, //right
                                        BorderColor, 0, ButtonBorderStyle.Solid);//bottom
                else
                    ControlPaint.DrawBorder(e.Graphics, ClientRectangle,
                                        BorderColor, BorderWidth, ButtonBorderStyle.Solid, //left
                                        BorderColor, BorderWidth, ButtonBorderStyle.Solid, //top
                                        BorderColor, BorderWidth, ButtonBorderStyle.Solid, //right
                                        BorderColor, BorderWidth, ButtonBorderStyle.Solid);//bottom
            }
        }
    }
}
