namespace fenmevik
{
    /// <summary>
    /// 作業項目列挙
    /// </summary>
    public enum report_cell_type
    {
        /// <summary>
        /// No explicit values are given, so general is 0, text 1 and image 2.
        /// </summary>
        general,// 全般
        text, // テキスト
        image // 写真
    }
}
