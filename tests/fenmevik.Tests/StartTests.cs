/*
 * Runs Program.Main end to end on its own STA thread, in a fresh drive folder for each test, and
 * answers every dialog from a queue of scripted replies. In Start, a WinForms timer created on
 * that thread ticks inside Main's message loops. On each tick it finds the newest unanswered
 * visible form, records its texts and clicks the scripted button. Afterwards the tests read
 * check.db3 and the Temp and Backup folders to see what the run stored.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static fenmevik.Tests.TestDrive;

namespace fenmevik.Tests
{
    /// <summary>
    /// Program.Main as the program starts, in a drive folder made by setup/install.sh. The dialogs are answered
    /// in order by a timer on the thread of Main: a button text to click, or "=text" to type into the input box.
    /// </summary>
    [Collection("FENMEVIK_DRIVE")]
    public class StartTests : IDisposable
    {
        /// <summary>
        /// The temporary drive from TestDrive.Make, also set in FENMEVIK_DRIVE; the shared
        /// collection keeps other tests from changing that variable while these run.
        /// </summary>
        readonly string drive;
        string App { get { return Path.Combine(drive, "INS", "fenmevik"); } }

        public StartTests()
        {
            drive = TestDrive.Make();
            Program.dataBackup = new Backup.DataBackup();
            // Static state is cleared because Main runs several times in one process, and each run
            // must not see what an earlier test left.
            typeof(Program).GetField("bChecked", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(SindanContext).GetField("_context", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            TestDrive.Remove(drive);
        }

        /// <summary>Runs Main; returns the texts of the dialogs met, "START" for the start screen (closed at once).</summary>
        static List<string> Start(params string[] answers)
        {
            var seen = new List<string>();
            var answer = new Queue<string>(answers);
            var done = new HashSet<Form>();
            Exception error = null;
            var t = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    // LastOrDefault takes the most recently opened visible form; done makes sure
                    // each form is answered only once, even though it stays open across later
                    // ticks.
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !done.Contains(x));
                    if (f == null) return;
                    done.Add(f);
                    if (f is window_start_0_1_02) { seen.Add("START"); f.BeginInvoke((Action)f.Close); return; }
                    seen.Add(string.Join("|", All(f).Select(c => c.Text).Where(x => x != "")));
                    // When the script runs out, "?" matches no button, so an unexpected extra
                    // dialog shows up in seen as "no button ?" and breaks the exact counts the
                    // tests assert.
                    string a = answer.Count > 0 ? answer.Dequeue() : "?";
                    Control box = All(f).FirstOrDefault(c => c is TextBox);
                    if (a.StartsWith("=") && box != null) { box.Text = a.Substring(1); a = "OK"; }
                    Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text == a);
                    if (b == null) { seen.Add("no button " + a); return; }
                    // The click is posted, not called, so a click that opens a modal dialog runs
                    // after this tick returns instead of nesting inside it.
                    f.BeginInvoke((Action)b.PerformClick);
                };
                timer.Start();
                try { typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null); }
                catch (Exception ex) { error = ex; }
                timer.Dispose();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // After 60 seconds the run is treated as hung, and the texts seen so far go into the
            // exception.
            if (!t.Join(60000)) { t.Abort(); throw new TimeoutException(string.Join("\n", seen)); }
            if (error != null) throw error;
            return seen;
        }

        string Agreement()
        {
            using (var con = new SQLiteConnection("Data Source=" + Path.Combine(App, "check.db3")))
            {
                con.Open();
                return (string)new SQLiteCommand("SELECT checked FROM checked", con).ExecuteScalar();
            }
        }

        [Fact]
        public void AgreementIsNeededAndStoredWhenAccepted()
        {
            List<string> seen = Start("キャンセル");
            Assert.Contains("使用承諾契約書に同意が必要です", Assert.Single(seen));
            Assert.Equal("", Agreement());

            // 契約書を読む → window_syodaku → 同意して保存 → 保存しました; then the password set-up, declined: the end
            seen = Start("契約書を読む", "同意して保存", "閉じる", "キャンセル");
            Assert.Contains("同意して保存", seen[1]);
            Assert.Contains("保存しました", seen[2]);
            Assert.Contains("パスワードの設定", seen[3]);
            Assert.Equal(4, seen.Count);
            Assert.NotEqual("", Agreement());
        }

        [Fact]
        public void PasswordIsSetAtFirstStartAndAWrongOneRefused()
        {
            using (var con = new SQLiteConnection("Data Source=" + Path.Combine(App, "check.db3")))
            {
                con.Open();
                // A stored date in checked gets the run past the agreement dialog, so this test
                // begins at the password set-up.
                new SQLiteCommand("UPDATE checked SET checked = '2024-01-01 00:00:00'", con).ExecuteNonQuery();
            }
            List<string> seen = Start("ＯＫ", "=secret", "閉じる", "OK", "閉じる");
            Assert.Equal("START", seen.Last());
            // The first start writes the password and a 0 line to pass.dat and makes exactly one
            // backup file.
            Assert.Equal(new[] { "secret", "0" }, File.ReadAllLines(Path.Combine(App, "Temp", "pass.dat")));
            Assert.Single(Directory.GetFiles(Path.Combine(App, "Backup", "DB")));

            seen = Start("閉じる", "=wrong", "キャンセル");
            Assert.Contains("パスワードを入力して下さい", seen[0]);
            Assert.Contains("パスワードが異なります", seen[2]);
            // There are three dialogs and no START: a wrong password followed by a cancel ends the
            // run before the start screen.
            Assert.Equal(3, seen.Count);
        }
    }
}
