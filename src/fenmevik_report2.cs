/*
 * Holds one report2 row. insert_report_temp creates it with only number_car and date_created, and
 * update_report later writes every field.
 */
namespace fenmevik
{
    /// <summary>
    /// レポートの記録データと備考 (table report2)
    /// </summary>
    public class fenmevik_report2
    {
        public int seq;
        public string number_car = "", comment = "";
        public string file1_name = "", file1_num = "0", index1 = "0";
        public string file2_name = "", file2_num = "0", index2 = "0";
        public string list_index = "";
        public string date_created = "";

        public fenmevik_report2() { }

        public fenmevik_report2(fenmevik_report2 report2)
        {
            kksdb.copy(report2, this);
        }
    }
}
