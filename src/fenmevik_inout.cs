namespace fenmevik
{
    /// <summary>
    /// 入出庫 (table inout)
    /// </summary>
    public class fenmevik_inout
    {
        public int seq;
        public string number_car = "";
    }
}
