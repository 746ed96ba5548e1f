namespace fenmevik
{
    /// <summary>
    /// 印刷エラー列挙
    /// </summary>
    public enum fenmevik_print_error
    {
        success = 0, // 成功
        type_not_supported, // プリンターがサポートしていない印刷タイプ
        paper_size_not_supported, // プリンターがサポートしていない用紙サイズ
        /// <summary>
        /// max equals the number of real values, here 3.
        /// </summary>
        max, // 列挙値最大
    }

    /// <summary>
    /// 用紙サイズ列挙
    /// </summary>
    public enum fenmevik_print_paper_size
    {
        /// <summary>
        /// A0 is 0 through A6 as 6, so max is 7, the number of sizes.
        /// </summary>
        A0 = 0,
        A1,
        A2,
        A3,
        A4,
        A5,
        A6,
        max, // 列挙値最大
    }
}
