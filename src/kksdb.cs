/*
 * Reads and writes the SQLite database through reflection-based helpers. columns takes an entity's
 * public fields except seq, insert and update build positional-parameter SQL from them, and select
 * fills the fields whose names match the result columns. Every public write goes through write,
 * which opens a connection, runs its job in one transaction and turns a SQLiteException into a
 * primary result code. Reads go through select or first and give null on a database error. The
 * file helpers at the end copy logo and record files under the mapped program folders.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using fenmevik.Common;
using Microsoft.VisualBasic;

namespace fenmevik
{
    /// <summary>
    /// fenmevik.db3 のデータアクセス。
    /// 呼出しごとに接続を開いて閉じる (実行中に復元でファイルが上書きされるため、ファイルを開いたままにしない)。
    /// 書込みは 1 呼出し 1 トランザクション。失敗は例外でなく SqliteReturn か null で返す。
    /// 列名はエンティティのフィールド名と同じ (seq は DB が振る)。
    /// </summary>
    public class kksdb : IDisposable
    {
        // 接続は呼出しごとに閉じているので、閉じるものはない
        public void Dispose()
        {
        }

        #region 共通
        private static SQLiteConnection open()
        {
            // The path is quoted because it may hold spaces; the caller owns the opened connection
            // and disposes it.
            SQLiteConnection con = new SQLiteConnection("Data Source=\"" + Data.PathKKSDBPath() + "\";Version=3;");
            con.Open();
            return con;
        }

        private static string now()
        {
            // This format sorts as text in time order, which the ORDER BY date_updated DESC reads
            // rely on. It also parses back in the entities' date_creation properties.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        // 保存する列 = seq 以外の公開フィールド
        private static FieldInfo[] columns(Type t)
        {
            // Only fields count, so properties such as date_creation never become columns. insert
            // and update take names and values from this one array, so they stay paired whatever
            // order GetFields returns.
            return t.GetFields().Where(f => f.Name != "seq").ToArray();
        }

        internal static void copy(object from, object to)
        {
            // Copies all public fields of from's type, seq included; to must be an instance of
            // that type, or SetValue throws.
            foreach (FieldInfo f in from.GetType().GetFields())
                f.SetValue(to, f.GetValue(from));
        }

        private static SQLiteCommand command(SQLiteConnection con, string sql, params object[] values)
        {
            SQLiteCommand cmd = con.CreateCommand();
            cmd.CommandText = sql;
            foreach (object v in values)
                cmd.Parameters.Add(new SQLiteParameter { Value = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : v });
            return cmd;
        }

        private static int execute(SQLiteConnection con, string sql, params object[] values)
        {
            using (SQLiteCommand cmd = command(con, sql, values))
                return cmd.ExecuteNonQuery();
        }

        // stamp: 現在時刻を入れる列 (エンティティにない列)
        private static int insert(SQLiteConnection con, string table, object o, string stamp = null)
        {
            FieldInfo[] f = columns(o.GetType());
            List<string> names = f.Select(x => x.Name).ToList();
            List<object> values = f.Select(x => x.GetValue(o)).ToList();
            if (stamp != null) { names.Add(stamp); values.Add(now()); }
            // For a car this gives INSERT INTO car (number_car,date_first,...,ketc,date_created)
            // VALUES (?,...,?), with now() bound last.
            execute(con, "INSERT INTO " + table + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", names.Select(x => "?")) + ")", values.ToArray());
            // The new rowid is written back into the object's seq, so the caller's object now
            // names the inserted row. A type without a seq field still gets the id as the return
            // value.
            int seq = (int)con.LastInsertRowId;
            FieldInfo fseq = o.GetType().GetField("seq");
            if (fseq != null)
                fseq.SetValue(o, seq);
            return seq;
        }

        private static void update(SQLiteConnection con, string table, object o, string stamp = null)
        {
            FieldInfo[] f = columns(o.GetType());
            List<string> names = f.Select(x => x.Name).ToList();
            List<object> values = f.Select(x => x.GetValue(o)).ToList();
            if (stamp != null) { names.Add(stamp); values.Add(now()); }
            // The seq value goes last to match the trailing WHERE seq=?. The type must have a
            // public seq field, and a seq with no row updates nothing without error.
            values.Add(o.GetType().GetField("seq").GetValue(o));
            execute(con, "UPDATE " + table + " SET " + string.Join(",", names.Select(x => x + "=?")) + " WHERE seq=?", values.ToArray());
        }

        // 1 トランザクションで書込み、結果コードを返す
        private static SqliteReturn write(Action<SQLiteConnection> job)
        {
            try
            {
                // Any SQLiteException from opening, the job or the commit lands in the catch.
                // Leaving the using block without Commit rolls the transaction back, so none of
                // the job's statements persist. Fields the job set on objects, such as seqs
                // written by insert, are not reset. Other exception types pass through to the
                // caller.
                using (SQLiteConnection con = open())
                using (SQLiteTransaction tr = con.BeginTransaction())
                {
                    job(con);
                    tr.Commit();
                }
                return SqliteReturn.SQLITE_OK;
            }
            catch (SQLiteException e)
            {
                // Extended codes are reduced to their primary code; a unique-constraint failure,
                // 2067, becomes 2067 & 0xFF = 19.
                return (SqliteReturn)(e.ErrorCode & 0xFF);
            }
        }

        // 列名と同じ名前のフィールドに読込む。失敗は null
        private static List<T> select<T>(string sql, params object[] values)
        {
            try
            {
                List<T> list = new List<T>();
                using (SQLiteConnection con = open())
                using (SQLiteCommand cmd = command(con, sql, values))
                using (SQLiteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        // The true flag lets Activator use the private parameterless constructors
                        // of the entity types.
                        T o = (T)Activator.CreateInstance(typeof(T), true);
                        for (int i = 0; i < r.FieldCount; i++)
                        {
                            // GetField is case-sensitive and public-only, so a column must match a
                            // field name exactly, which is why read_report3 renames imagepass.
                            // Unmatched columns, such as date_updated on car, are skipped.
                            FieldInfo f = typeof(T).GetField(r.GetName(i));
                            object v = r.GetValue(i);
                            if (f == null)
                                continue;
                            // Only string, int and DateTime fields are filled, and NULL becomes
                            // "", 0 or 1 January 1900. Convert.ToInt32 or DateTime.Parse failing
                            // on bad text throws past the catch, which covers SQLiteException
                            // only.
                            if (f.FieldType == typeof(string))
                                f.SetValue(o, v is DBNull ? "" : Convert.ToString(v));
                            else if (f.FieldType == typeof(int))
                                f.SetValue(o, v is DBNull ? 0 : Convert.ToInt32(v));
                            else if (f.FieldType == typeof(DateTime))
                                f.SetValue(o, v is DBNull ? new DateTime(1900, 1, 1) : DateTime.Parse(Convert.ToString(v)));
                        }
                        list.Add(o);
                    }
                }
                // No rows give an empty list; only a database error gives null.
                return list;
            }
            catch (SQLiteException)
            {
                return null;
            }
        }

        private static T first<T>(string sql, params object[] values) where T : class
        {
            List<T> list = select<T>(sql, values);
            // Null means either no row or a database error; the caller cannot tell which.
            return list == null ? null : list.FirstOrDefault();
        }
        #endregion

        #region 車両
        public List<fenmevik_car> read_car_all()
        {
            return select<fenmevik_car>("SELECT * FROM car ORDER BY seq");
        }

        public fenmevik_car find_by_car_number(string numberCar)
        {
            return first<fenmevik_car>("SELECT * FROM car WHERE number_car=?", numberCar);
        }

        public fenmevik_car read_car_lastupated()
        {
            // Sorted by the now() text, newest first, with seq breaking ties. SQLite sorts NULL
            // lowest, so rows never stamped come last.
            return first<fenmevik_car>("SELECT * FROM car ORDER BY date_updated DESC, seq DESC LIMIT 1");
        }

        // number は半角にされて来るが、車両番号は全角で登録されている。kname は全角にされて来るが、
        // 顧客名は入力のまま登録されているので number とも比べる
        public List<fenmevik_car> search_car(string number, string kname)
        {
            // Only number_car gets the full-width form, via StrConv with the Japanese locale
            // 0x0411. Example: search_car("12", "ＡＢ") matches number_car against %１２%, kname
            // against %ＡＢ% and %12%, and shatai and ktel against %12%.
            return select<fenmevik_car>("SELECT * FROM car WHERE number_car LIKE ? OR kname LIKE ? OR kname LIKE ? OR shatai LIKE ? OR ktel LIKE ? ORDER BY seq",
                "%" + Strings.StrConv(number, VbStrConv.Wide, 0x0411) + "%", "%" + kname + "%", "%" + number + "%", "%" + number + "%", "%" + number + "%");
        }

        public List<fenmevik_car> search_car(string key)
        {
            // The same key serves both parameters: kname is matched with it as given, and
            // number_car with its full-width form.
            return search_car(key, key);
        }

        public SqliteReturn insert_car(fenmevik_car car)
        {
            // Only date_created is stamped here; the insert sets no date_updated.
            return write(con => insert(con, "car", car, "date_created"));
        }

        public SqliteReturn update_car(fenmevik_car car)
        {
            // date_updated is stamped. date_created is not a car field, so update leaves it as
            // inserted.
            return write(con => update(con, "car", car, "date_updated"));
        }

        // 該当なしでも OK
        public SqliteReturn delete_car(fenmevik_car car)
        {
            // Only seq identifies the row.
            return write(con => execute(con, "DELETE FROM car WHERE seq=?", car.seq));
        }
        #endregion

        #region 作業者・会社
        // 作業者なしは空リスト、DB エラーは null
        public List<fenmevik_user> read_user_all()
        {
            return select<fenmevik_user>("SELECT * FROM user ORDER BY seq");
        }

        public fenmevik_user read_last_updated()
        {
            // insert_sub_user stamps date_updated too, so a newly added user counts as the latest.
            return first<fenmevik_user>("SELECT * FROM user ORDER BY date_updated DESC, seq DESC LIMIT 1");
        }

        public SqliteReturn insert_sub_user(fenmevik_user user)
        {
            return write(con => insert(con, "user", user, "date_updated"));
        }

        public SqliteReturn update_user(fenmevik_user user)
        {
            return write(con => update(con, "user", user, "date_updated"));
        }

        public SqliteReturn delete_user(fenmevik_user user)
        {
            return write(con => execute(con, "DELETE FROM user WHERE seq=?", user.seq));
        }

        public fenmevik_company read_company()
        {
            // Takes the lowest seq; update_company keeps the data in seq 1.
            return first<fenmevik_company>("SELECT * FROM company ORDER BY seq LIMIT 1");
        }

        public SqliteReturn update_company(fenmevik_company company)
        {
            // INSERT OR REPLACE with the fixed seq 1 creates the row on first save and replaces it
            // afterwards. The five columns are named here rather than taken from the fields.
            return write(con => execute(con, "INSERT OR REPLACE INTO company (seq,name,tel,address1,address2,address3) VALUES (1,?,?,?,?,?)",
                company.name, company.tel, company.address1, company.address2, company.address3));
        }
        #endregion

        #region レポート
        // 新しい順。flag_delete で絞らない
        public List<fenmevik_report> read_report_all(string seqCar, string seqInout)
        {
            // Both keys are bound as strings, as the report entity holds them.
            return select<fenmevik_report>("SELECT * FROM report WHERE seq_car=? AND seq_inout=? ORDER BY seq DESC", seqCar, seqInout);
        }

        public fenmevik_report1 read_report1_by_seq(int seq)
        {
            return first<fenmevik_report1>("SELECT * FROM report1 WHERE seq=?", seq);
        }

        public fenmevik_report2 read_report2_by_seq(int seq)
        {
            return first<fenmevik_report2>("SELECT * FROM report2 WHERE seq=?", seq);
        }

        public fenmevik_report1 read_report1_by_car_and_datecreated(string numberCar, string dateCreated)
        {
            // insert_report_temp gives report1 and report2 the report's date_created, so
            // number_car plus that text finds the pair belonging to a report.
            return first<fenmevik_report1>("SELECT * FROM report1 WHERE number_car=? AND date_created=?", numberCar, dateCreated);
        }

        public fenmevik_report2 read_report2_by_car_and_datecreated(string numberCar, string dateCreated)
        {
            return first<fenmevik_report2>("SELECT * FROM report2 WHERE number_car=? AND date_created=?", numberCar, dateCreated);
        }

        // null は返さない
        public List<fenmevik_report1_list> read_report1_list_for_current_report(string numberCar, string numberReport)
        {
            // A database error also yields an empty list, which looks the same as a report without
            // rows.
            return select<fenmevik_report1_list>("SELECT * FROM report1_list WHERE number_car=? AND number_report=? ORDER BY seq", numberCar, numberReport)
                ?? new List<fenmevik_report1_list>();
        }

        public List<fenmevik_report1_list> read_report1_list_for_current_report(int seqReport1)
        {
            // number_report is held as text, so the seq is bound as its string form.
            return select<fenmevik_report1_list>("SELECT * FROM report1_list WHERE number_report=? ORDER BY seq", seqReport1.ToString())
                ?? new List<fenmevik_report1_list>();
        }

        // 空の report1, report2 も作り、その seq を report に入れる
        public SqliteReturn insert_report_temp(fenmevik_report report)
        {
            // Stamped before the transaction so report1, report2 and report share one date_created
            // text.
            report.date_created = now();
            report.flag_delete = "0";
            return write(con =>
            {
                // report1 and report2 are inserted first so their new seqs can be stored in report
                // before its own insert. If any step fails, all three inserts roll back, but
                // report keeps the seqs and date_created set here.
                report.report1 = insert(con, "report1", new fenmevik_report1 { number_car = report.number_car, date_created = report.date_created });
                report.report2 = insert(con, "report2", new fenmevik_report2 { number_car = report.number_car, date_created = report.date_created });
                insert(con, "report", report);
            });
        }

        public SqliteReturn update_report(fenmevik_report report, fenmevik_report1 report1, List<fenmevik_report1_list> listInsert,
            List<fenmevik_report1_list> listDelete, List<fenmevik_report1_list> listUpdate, fenmevik_report2 report2)
        {
            // All four tables are written in one transaction, so a failure in any leaves none
            // changed. report1 and report2 must carry their seqs, since update matches on them.
            report.date_updated = now();
            return write(con =>
            {
                update(con, "report", report);
                update(con, "report1", report1);
                save_list(con, listInsert, listDelete, listUpdate);
                update(con, "report2", report2);
            });
        }

        private static void save_list(SQLiteConnection con, List<fenmevik_report1_list> listInsert,
            List<fenmevik_report1_list> listDelete, List<fenmevik_report1_list> listUpdate)
        {
            // Order is insert, delete, update, and inserted items get their new seq written back.
            // None of the lists may be null, as the resulting NullReferenceException is not caught
            // by write.
            foreach (fenmevik_report1_list l in listInsert)
                insert(con, "report1_list", l);
            foreach (fenmevik_report1_list l in listDelete)
                execute(con, "DELETE FROM report1_list WHERE seq=?", l.seq);
            foreach (fenmevik_report1_list l in listUpdate)
                update(con, "report1_list", l);
        }

        private static void delete_report1(SQLiteConnection con, int seq)
        {
            execute(con, "DELETE FROM report1 WHERE seq=?", seq);
            // List rows link to report1 by number_report text, so the seq is bound as a string.
            execute(con, "DELETE FROM report1_list WHERE number_report=?", seq.ToString());
        }

        public SqliteReturn delete_report(fenmevik_report report)
        {
            return write(con =>
            {
                // report1 and report2 use the seqs stored in report, while report3 rows are keyed
                // by the report's own seq, as read_report3 reads them. The report row goes last.
                delete_report1(con, report.report1);
                execute(con, "DELETE FROM report2 WHERE seq=?", report.report2);
                execute(con, "DELETE FROM report3 WHERE seq=?", report.seq);
                execute(con, "DELETE FROM report WHERE seq=?", report.seq);
            });
        }

        public SqliteReturn insert_report1_and_list(fenmevik_report1 report1, List<fenmevik_report1_list> listInsert)
        {
            return write(con =>
            {
                // The new report1 seq is written into each list item's number_report before the
                // items are inserted, so the caller's list objects end up linked to it.
                string seq = insert(con, "report1", report1).ToString();
                foreach (fenmevik_report1_list l in listInsert)
                    l.number_report = seq;
                // Empty lists skip the delete and update passes.
                save_list(con, listInsert, new List<fenmevik_report1_list>(), new List<fenmevik_report1_list>());
            });
        }

        public SqliteReturn save_report1_and_list(fenmevik_report1 report1, List<fenmevik_report1_list> listInsert,
            List<fenmevik_report1_list> listDelete, List<fenmevik_report1_list> listUpdate)
        {
            return write(con =>
            {
                // report1 is matched on its seq, and the list changes follow in the same
                // transaction.
                update(con, "report1", report1);
                save_list(con, listInsert, listDelete, listUpdate);
            });
        }

        public SqliteReturn delete_report1_and_list(fenmevik_report1 report1)
        {
            return write(con => delete_report1(con, report1.seq));
        }

        public fenmevik_report3 create_report3()
        {
            // The table has no primary key: seq holds the report's seq and passID the slot, as
            // read_report3 queries them. Success returns a blank report3, and any failure returns
            // null.
            return write(con => execute(con, "CREATE TABLE IF NOT EXISTS report3 (seq INTEGER, imagepass TEXT, passID INTEGER, updateflg INTEGER, comment TEXT, page INTEGER, topbottom INTEGER)"))
                == SqliteReturn.SQLITE_OK ? new fenmevik_report3() : null;
        }

        // 行がなければ null
        public fenmevik_report3 read_report3(int seqReport, int passID)
        {
            // imagepass is renamed to imgpass so select can find the field. No matching row gives
            // null, as does a database error.
            return first<fenmevik_report3>("SELECT imagepass AS imgpass, updateflg, comment FROM report3 WHERE seq=? AND passID=?", seqReport, passID);
        }
        #endregion

        #region 入出庫
        public List<fenmevik_inout> read_inout_by_carnumber_orderby_updated(string numberCar)
        {
            // Newest stamp first, using the now() text.
            return select<fenmevik_inout>("SELECT * FROM inout WHERE number_car=? ORDER BY date_updated DESC", numberCar);
        }

        public SqliteReturn update_inout(fenmevik_inout inout)
        {
            // update matches on seq alone and stamps date_updated.
            return write(con => update(con, "inout", inout, "date_updated"));
        }

        public SqliteReturn delete_inout_by_carnumber_and_seq(fenmevik_inout inout)
        {
            // Both seq and number_car must match, so a seq belonging to another car deletes
            // nothing.
            return write(con => execute(con, "DELETE FROM inout WHERE number_car=? AND seq=?", inout.number_car, inout.seq));
        }
        #endregion

        #region 更新
        // 0.1.00/0.1.01 の DB に、ないテーブルと列を足す。何度実行してもよい
        public SqliteReturn update_database_0_1_02()
        {
            // report3 is created in its own transaction first; the column pass below runs only if
            // that succeeded.
            if (create_report3() == null)
                return SqliteReturn.SQLITE_ERROR;
            return write(con =>
            {
                // Each entry names a table, the entity whose fields are its columns, and a comma
                // list of stamp columns that have no field. An empty string adds none.
                foreach (var t in new[] {
                    Tuple.Create("car", typeof(fenmevik_car), "date_created,date_updated"), Tuple.Create("user", typeof(fenmevik_user), "date_updated"),
                    Tuple.Create("company", typeof(fenmevik_company), ""), Tuple.Create("report", typeof(fenmevik_report), ""),
                    Tuple.Create("report1", typeof(fenmevik_report1), ""), Tuple.Create("report1_list", typeof(fenmevik_report1_list), ""),
                    Tuple.Create("report2", typeof(fenmevik_report2), ""), Tuple.Create("inout", typeof(fenmevik_inout), "date_updated") })
                {
                    // A missing table is created with only its key, so every other column comes
                    // from the ALTER TABLE pass.
                    execute(con, "CREATE TABLE IF NOT EXISTS " + t.Item1 + " (seq INTEGER PRIMARY KEY AUTOINCREMENT)");
                    List<string> have = new List<string>();
                    using (SQLiteCommand cmd = command(con, "PRAGMA table_info(" + t.Item1 + ")"))
                    using (SQLiteDataReader r = cmd.ExecuteReader())
                        while (r.Read())
                            have.Add(r["name"].ToString());
                    // Only absent columns are added, with no declared type, so repeated runs add
                    // nothing; a car table lacking date_updated gets ALTER TABLE car ADD COLUMN
                    // date_updated. All tables share one transaction, so a failure undoes every
                    // change of this pass.
                    foreach (string c in columns(t.Item2).Select(f => f.Name).Concat(t.Item3.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)))
                        if (!have.Contains(c))
                            execute(con, "ALTER TABLE " + t.Item1 + " ADD COLUMN " + c);
                }
            });
        }
        #endregion

        #region ファイル
        public static string read_logo_path()
        {
            // The mapped Temp\LOGO.png, which load_logo_image_from_temp copies before reading.
            return Data.PathLogoFile();
        }

        public static string read_temp_logo_path()
        {
            // The copy target; it lies in the program folder, not in Temp.
            return Data.MapPath(@"C:\INS\fenmevik\logo.png");
        }

        // 末尾に区切り付き
        public static string read_temp_path()
        {
            // MapPath keeps the empty segment after the last separator, so the trailing / survives
            // on non-Windows systems too.
            return Data.MapPath(@"C:\INS\fenmevik\Temp\");
        }

        public static string make_date_string()
        {
            // The same date text that command writes for DateTime values.
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        public static string make_time_string()
        {
            return DateTime.Now.ToString("HH:mm:ss");
        }

        // ロゴを一時ファイルにコピーしてから読む (ロゴ自体は上書きできるように開いたままにしない)。失敗は null
        public Image load_logo_image_from_temp()
        {
            try
            {
                // Overwrites any earlier copy, so the image reflects the current logo.
                File.Copy(read_logo_path(), read_temp_logo_path(), true);
                // new Bitmap copies the pixels, so the stream and the decoded image can be
                // disposed while the returned bitmap stays usable. Image.FromStream otherwise
                // needs its stream open for the image's lifetime.
                using (FileStream fs = new FileStream(read_temp_logo_path(), FileMode.Open, FileAccess.Read, FileShare.Read))
                using (Image img = Image.FromStream(fs))
                    return new Bitmap(img);
            }
            catch (Exception)
            {
                // Any failure, including a missing logo, yields null.
                return null;
            }
        }

        // 選んだ記録ファイルを Temp にコピーし、読込み専用を外す。失敗は null
        public static string make_temp_list_item(int slot, string srcPath)
        {
            // Slot 1 with D:\rec\a.csv gives Temp\list1.csv, and choosing again for the same slot
            // overwrites it.
            return copy_file(srcPath, Path.Combine(Data.PathTemp(), "list" + slot + Path.GetExtension(srcPath)));
        }

        // 保存時に一時ファイルを Files\<車両番号>\ にコピーする。失敗は null
        public static string make_real_user_list_item(int slot, string tempPath, string numberCar)
        {
            // The name is the current time to milliseconds, an underscore and the slot, plus the
            // source extension, such as <yyyyMMddHHmmssfff>_2.csv. The car number becomes a folder
            // name as given.
            return copy_file(tempPath, Path.Combine(Data.PathFiles(), numberCar, DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + slot + Path.GetExtension(tempPath)));
        }

        private static string copy_file(string from, string to)
        {
            try
            {
                // CreateDirectory does nothing if the folder exists. Copying overwrites, and
                // resetting the attributes clears a read-only flag carried over from the source.
                // Any failure returns null instead of the path.
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(from, to, true);
                File.SetAttributes(to, FileAttributes.Normal);
                return to;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
