/*
 * Tests kksdb against a fresh database per test: the constructor makes a temporary drive folder
 * with TestDrive.Make and Dispose removes it, so no rows carry over between tests. Car builds cars
 * that differ only in number and owner name. The report tests first create a car and a temporary
 * report, then save through update_report, which takes separate lists of rows to add, delete and
 * update, and check the result through the report1 and report2 lookups. Sharing the FENMEVIK_DRIVE
 * collection keeps xUnit from running these tests in parallel with the other tests in that
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using fenmevik.Common;
using Xunit;

namespace fenmevik.Tests
{
    /// <summary>
    /// kksdb on a database made by setup/install.sh in a temporary drive folder (FENMEVIK_DRIVE).
    /// </summary>
    [Collection("FENMEVIK_DRIVE")]
    public class KksdbTests : IDisposable
    {
        private readonly string drive;
        /// <summary>
        /// xUnit makes a new class instance for each test, so each test gets its own kksdb.
        /// </summary>
        private readonly kksdb db = new kksdb();

        public KksdbTests()
        {
            drive = TestDrive.Make();
        }

        public void Dispose()
        {
            TestDrive.Remove(drive);
        }

        private static fenmevik_car Car(string number, string kname)
        {
            // Passes seq 0 for a row that is not stored yet; the year, month and day strings
            // "2025", "3", "31" come back as date_val 2025-03-31.
            return new fenmevik_car(0, number, "2020", "4", "トヨタ", "ABC-123", "", "", "", "", "2025", "3", "31",
                kname, "", "", "", "03-0000-0000", "", "", "プリウス", "", "", "");
        }

        [Fact]
        public void InsertedCarIsFoundByNumberAndBySearch()
        {
            Assert.Equal(SqliteReturn.SQLITE_OK, db.insert_car(Car("品川３００あ１２－３４", "山田")));
            fenmevik_car car = db.find_by_car_number("品川３００あ１２－３４");
            Assert.True(car.seq > 0);
            Assert.Equal(new DateTime(2025, 3, 31), car.date_val);
            // A number that was never inserted gives null, not an empty car.
            Assert.Null(db.find_by_car_number("品川３００あ９９－９９"));
            // the search screen passes the typed text narrowed (number) and widened (name)
            Assert.Equal(car.seq, db.search_car("12-34", "１２－３４").Single().seq);
            Assert.Equal(car.seq, db.search_car("xx", "山田").Single().seq);
            // Neither the number text nor the name text matches, so no car is returned.
            Assert.Empty(db.search_car("99", "鈴木"));
        }

        [Fact]
        public void SecondCarWithSameNumberIsRefused()
        {
            Assert.Equal(SqliteReturn.SQLITE_OK, db.insert_car(Car("１２－３４", "A")));
            // insert_car reports success as SQLITE_OK, while the update and delete calls report it
            // as SqliteReturn.OK. The second insert fails and only the first car stays.
            Assert.NotEqual(SqliteReturn.SQLITE_OK, db.insert_car(Car("１２－３４", "B")));
            Assert.Single(db.read_car_all());
        }

        [Fact]
        public void UpdateCarChangesLastUpdated()
        {
            db.insert_car(Car("１", "A"));
            // A second car is inserted after the first, so read_car_lastupated must pick the
            // updated car "１", not the one inserted last.
            db.insert_car(Car("２", "B"));
            fenmevik_car car = db.find_by_car_number("１");
            car.kname = "C";
            Assert.Equal(SqliteReturn.OK, db.update_car(car));
            fenmevik_car last = db.read_car_lastupated();
            Assert.Equal(car.seq, last.seq);
            Assert.Equal("C", last.kname);
        }

        [Fact]
        public void StaffInsertedUpdatedDeleted()
        {
            // A fresh database starts with no staff rows.
            Assert.Empty(db.read_user_all());
            Assert.Equal(SqliteReturn.OK, db.insert_sub_user(new fenmevik_user(0, "", "佐藤", "0", "", "", "", "", "", "")));
            fenmevik_user user = db.read_last_updated();
            Assert.Equal("佐藤", user.user);
            user.user = "鈴木";
            Assert.Equal(SqliteReturn.OK, db.update_user(user));
            Assert.Equal("鈴木", db.read_user_all().Single().user);
            Assert.Equal(SqliteReturn.OK, db.delete_user(user));
            Assert.Empty(db.read_user_all());
        }

        [Fact]
        public void CompanyReadAndUpdated()
        {
            // A fresh database already has a company row, with an empty name.
            Assert.Equal("", db.read_company().name);
            fenmevik_company company = new fenmevik_company("", "", "", "", "", "") { name = "INS", address1 = "東京都" };
            Assert.Equal(SqliteReturn.OK, db.update_company(company));
            Assert.Equal("東京都", db.read_company().address1);
        }

        private fenmevik_report NewReport()
        {
            // Creates a car, then a temporary report for it; reading the report back gives the
            // report1 and report2 seqs that the stored row points to.
            db.insert_car(Car("１", "A"));
            fenmevik_car car = db.find_by_car_number("１");
            Assert.Equal(SqliteReturn.OK, db.insert_report_temp(new fenmevik_report(0, car.seq.ToString(), "0", car.number_car, "0", "0", "", "", "", "", "", "")));
            return db.read_report_all(car.seq.ToString(), "0")[0];
        }

        private static fenmevik_report1_list Row(string name, string ok)
        {
            return new fenmevik_report1_list { name = name, ok = ok, type = "1" };
        }

        private List<fenmevik_report1_list> Rows(fenmevik_report report, fenmevik_report1 report1)
        {
            // Rows are looked up by the car number and the report1 seq.
            return db.read_report1_list_for_current_report(report.number_car, report1.seq.ToString());
        }

        [Fact]
        public void ReportSavedWithUpdateReportReadsBack()
        {
            fenmevik_report report = NewReport();
            fenmevik_report1 report1 = db.read_report1_by_seq(report.report1);
            fenmevik_report2 report2 = db.read_report2_by_seq(report.report2);
            Assert.Empty(Rows(report, report1));

            var rows = new List<fenmevik_report1_list> { Row("ボディ", "0"), Row("シャーシ", "1") };
            rows.ForEach(r => { r.number_car = report.number_car; r.number_report = report1.seq.ToString(); });
            report.yome = "点検";
            report1.comment = "異常なし";
            report2.file1_name = "記録";
            var none = new List<fenmevik_report1_list>();
            // The first save only adds both rows; the delete and update lists are empty.
            Assert.Equal(SqliteReturn.OK, db.update_report(report, report1, rows, none, none, report2));

            List<fenmevik_report1_list> saved = Rows(report, report1);
            saved[0].ok = "2";
            var added = new List<fenmevik_report1_list> { Row("その他", "0") };
            added[0].number_car = report.number_car;
            added[0].number_report = report1.seq.ToString();
            report.flag_delete = "1";
            // The second save adds その他, deletes シャーシ (saved[1]) and updates ボディ (saved[0]) to ok
            // "2" in a single call.
            Assert.Equal(SqliteReturn.OK, db.update_report(report, report1, added, new List<fenmevik_report1_list> { saved[1] }, new List<fenmevik_report1_list> { saved[0] }, report2));

            // read_report_all with "0" still returns the report after flag_delete is set to "1".
            fenmevik_report back = db.read_report_all(report.seq_car, "0").Single();
            Assert.Equal(new[] { "点検", "1" }, new[] { back.yome, back.flag_delete });
            Assert.Equal("異常なし", db.read_report1_by_seq(back.report1).comment);
            Assert.Equal("記録", db.read_report2_by_seq(back.report2).file1_name);
            // The updated row comes before the added one: ボディ:2, then その他:0.
            Assert.Equal(new[] { "ボディ:2", "その他:0" }, Rows(back, report1).Select(r => r.name + ":" + r.ok));
        }

        [Fact]
        public void DeleteReportRemovesItsRows()
        {
            fenmevik_report report = NewReport();
            fenmevik_report1 report1 = db.read_report1_by_seq(report.report1);
            var rows = new List<fenmevik_report1_list> { Row("ボディ", "0") };
            rows[0].number_car = report.number_car;
            rows[0].number_report = report1.seq.ToString();
            var none = new List<fenmevik_report1_list>();
            db.update_report(report, report1, rows, none, none, db.read_report2_by_seq(report.report2));

            // A report with one row is deleted, and all four lookups below must come back empty or
            // null.
            Assert.Equal(SqliteReturn.OK, db.delete_report(report));
            Assert.Empty(db.read_report_all(report.seq_car, "0"));
            Assert.Null(db.read_report1_by_seq(report.report1));
            Assert.Null(db.read_report2_by_seq(report.report2));
            // The one-argument overload looks up the rows by report1 seq alone.
            Assert.Empty(db.read_report1_list_for_current_report(report.report1));
        }
    }
}
