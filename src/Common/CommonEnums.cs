using System;

namespace fenmevik.Common
{
    /// <summary>
    /// 枠線種類
    /// </summary>
    public enum BorderType
    {
        /// <summary>
        /// Values start at 0 and follow declaration order in every enum here, and code comparing
        /// them as integers depends on that order.
        /// </summary>
        BorderNormal = 0,
        BorderUp,
    }

    /// <summary>
    /// カレンダー選択単位
    /// </summary>
    public enum icalendar_selection
    {
        month = 0,
        year,
    }

    /// <summary>
    /// 日付選択種類
    /// </summary>
    public enum idatepicker_Kind
    {
        month = 0,
        day,
    }

    /// <summary>
    /// キーボード入力モード
    /// </summary>
    public enum ikeyboard_mode
    {
        number = 0,
        alpha,
        hiragana,
        katakana,
    }

    /// <summary>
    /// データリスト列種類
    /// </summary>
    public enum ipanel_datalist_column_type
    {
        string_type = 0,
        check_type,
        button_type,
    }

    /// <summary>
    /// フローパネル配置
    /// </summary>
    public enum ipanel_flow_items_align
    {
        Left = 0,
        Right,
        Center,
    }

    // ウィンドウを閉じる
    internal delegate void iwindow_close(object sender, EventArgs e);
}
