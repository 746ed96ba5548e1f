/*
 * Holds one row of the car table. Each public field except seq is a column that kksdb writes by
 * reflection, and seq is the key the database assigns. Rows are built from form strings, copied,
 * or filled by kksdb.select.
 */
using System;

namespace fenmevik
{
    /// <summary>
    /// 車両 (table car)
    /// </summary>
    public class fenmevik_car
    {
        public int seq;
        public string number_car = "";   // 全角で登録
        public DateTime date_first;      // 初年度登録 (年月、日は 1)
        public DateTime date_val;        // 有効期限
        public string maker = "", shatai = "", katasiki = "", engine = "", sitei = "", ruibetu = "";
        public string kname = "", kname2 = "", kubing = "", kaddress = "", ktel = "", kfax = "", kemail = "";
        public string ketc = "";         // 車名

        /// <summary>
        /// Copies every public field, seq included, so the copy refers to the same row.
        /// </summary>
        public fenmevik_car(fenmevik_car car)
        {
            kksdb.copy(car, this);
        }

        // etc1-etc3 は保存されない
        public fenmevik_car(int seq, string number_car, string date_first_year, string date_first_month,
            string maker, string shatai, string katasiki, string engine, string sitei, string ruibetu,
            string date_val_year, string date_val_month, string date_val_day,
            string kname, string kname2, string kubing, string kaddress, string ktel, string kfax, string kemail,
            string ketc, string etc1, string etc2, string etc3)
        {
            this.seq = seq;
            this.number_car = number_car;
            // int.Parse and the DateTime constructor throw on non-numeric or out-of-range parts;
            // year "2019" and month "4" give 2019-04-01. Both dates are saved as yyyy-MM-dd text,
            // without time.
            this.date_first = new DateTime(int.Parse(date_first_year), int.Parse(date_first_month), 1);
            this.date_val = new DateTime(int.Parse(date_val_year), int.Parse(date_val_month), int.Parse(date_val_day));
            this.maker = maker;
            this.shatai = shatai;
            this.katasiki = katasiki;
            this.engine = engine;
            this.sitei = sitei;
            this.ruibetu = ruibetu;
            this.kname = kname;
            this.kname2 = kname2;
            this.kubing = kubing;
            this.kaddress = kaddress;
            this.ktel = ktel;
            this.kfax = kfax;
            this.kemail = kemail;
            this.ketc = ketc;
        }

        /// <summary>
        /// Lets kksdb.select create rows, since it asks Activator for non-public constructors too.
        /// </summary>
        private fenmevik_car() { }
    }
}
