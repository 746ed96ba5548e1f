namespace fenmevik
{
    /// <summary>
    /// 内視鏡画像の 1 枠 (table report3, 列 imagepass)
    /// </summary>
    public class fenmevik_report3
    {
        public string imgpass = "";
        public int updateflg;
        public string comment = "";
    }
}
