/*
 * Holds one report row, the header that links a car to its report1 and report2 rows through their
 * seqs. Dates stay as the text kksdb writes, and date_creation parses them on demand.
 */
using System;

namespace fenmevik
{
    /// <summary>
    /// 診断レポート (table report)。report1, report2 は付随する行の seq
    /// </summary>
    public class fenmevik_report
    {
        public int seq;
        public string seq_car = "", seq_inout = "0", number_car = "";
        public string num_user = "0";       // 作業者の seq
        public string flag_delete = "0";    // "1" = 作業完了
        public string yome = "", running = "";
        public string date_created = "", date_updated = "";
        public int report1, report2;

        public DateTime date_creation
        {
            // Falls back to the current time when date_created is empty or not a date, so callers
            // always get a value.
            get { DateTime d; return DateTime.TryParse(date_created, out d) ? d : DateTime.Now; }
        }

        public fenmevik_report() { }

        public fenmevik_report(fenmevik_report report)
        {
            kksdb.copy(report, this);
        }

        public fenmevik_report(int seq, string seq_car, string seq_inout, string number_car, string num_user, string flag_delete,
            string yome, string running, string date_created, string date_updated, string report1, string report2)
        {
            this.seq = seq;
            this.seq_car = seq_car;
            this.seq_inout = seq_inout;
            this.number_car = number_car;
            this.num_user = num_user;
            this.flag_delete = flag_delete;
            this.yome = yome;
            this.running = running;
            this.date_created = date_created;
            this.date_updated = date_updated;
            // A non-numeric or empty string leaves the link at 0.
            int.TryParse(report1, out this.report1);
            int.TryParse(report2, out this.report2);
        }
    }
}
