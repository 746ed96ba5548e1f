namespace fenmevik
{
    /// <summary>
    /// レポートのシステム/点検の 1 行 (table report1_list)。seq 0 = 未登録
    /// </summary>
    public class fenmevik_report1_list
    {
        public int seq;
        public string number_car = "";
        public string number_report = "";   // report1 の seq
        public string type = "";            // "1" システム, "2" 点検
        public string name = "", ok = "", error = "", comment = "";

        public fenmevik_report1_list() { }

        public fenmevik_report1_list(fenmevik_report1_list list)
        {
            kksdb.copy(list, this);
        }
    }
}
