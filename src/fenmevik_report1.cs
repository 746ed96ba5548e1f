/*
 * Holds one report1 row: a comment plus four named result groups and their file numbers.
 * insert_report_temp creates it empty with the report's date_created, and the other fields are set
 * one by one before saving.
 */
using System;

namespace fenmevik
{
    /// <summary>
    /// レポートの診断結果 (table report1)
    /// </summary>
    public class fenmevik_report1
    {
        public int seq;
        public string number_car = "", comment = "";
        public string name1 = "", name2 = "", name3 = "", name4 = "";
        public string ok1 = "", ok2 = "", ok3 = "", ok4 = "";
        public string error1 = "", error2 = "", error3 = "", error4 = "";
        public string comment1 = "", comment2 = "", comment3 = "", comment4 = "";
        public string yome = "", running = "", num_user = "", ok = "";
        public string file1_num = "", file2_num = "", file3_num = "", file4_num = "";
        public string date_created = "";

        public DateTime date_creation
        {
            // Empty or unparsable date_created yields the current time.
            get { DateTime d; return DateTime.TryParse(date_created, out d) ? d : DateTime.Now; }
        }

        public fenmevik_report1() { }

        public fenmevik_report1(fenmevik_report1 report1)
        {
            kksdb.copy(report1, this);
        }
    }
}
