/*
 * Drives the start screen's flows end to end in a throwaway drive folder, with SindanContext as
 * the running application. Each test seeds kksdb or files, then calls Run, whose 100 ms timer on
 * an STA thread answers modal dialogs from the shared queues and records every imessage's text.
 * Steps and reportSteps reach private handlers and fields through the Get and Call helpers of
 * TestDrive. A queue must be filled before the call that opens the dialog consuming it, because
 * the timer dequeues as soon as that dialog is topmost. After Run returns, the tests check the
 * recorded messages and what the database or the files now hold.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using fenmevik.Common;
using Xunit;
using static fenmevik.Tests.TestDrive;

namespace fenmevik.Tests
{
    /// <summary>
    /// The start screen's jobs as SindanContext joins them, in a drive folder made by setup/install.sh.
    /// A timer answers the modal dialogs: imessage with the next queued result (else OK), the folder
    /// dialog with the queued folder, the input box with the next queued text; the steps run on the shown
    /// start screen, reportSteps on a report window it opens (closed after them).
    /// </summary>
    [Collection("FENMEVIK_DRIVE")]
    public class ScreensTests : IDisposable, IClassFixture<UpdateServerFixture>
    {
        /// <summary>
        /// Root of this test's drive folder from TestDrive.Make; Dispose deletes it.
        /// </summary>
        readonly string drive;
        readonly UpdateServerFixture server;
        /// <summary>
        /// Texts of the imessage dialogs the timer answered, in the order they appeared. The list
        /// is cleared once, when the start screen first shows, so the start-up update message is
        /// not counted.
        /// </summary>
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// Results handed to successive imessage dialogs; once the queue is empty, each dialog gets
        /// OK.
        /// </summary>
        readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        /// <summary>
        /// Paths written into successive folder dialogs, one per dialog.
        /// </summary>
        readonly Queue<string> folders = new Queue<string>();
        /// <summary>
        /// Text typed into successive input boxes; a plain Form is only treated as an input box
        /// while this queue is non-empty.
        /// </summary>
        readonly Queue<string> inputs = new Queue<string>();
        /// <summary>
        /// Steps for the next report window; the timer clears the field before running them, so
        /// each assignment runs at most once.
        /// </summary>
        Action<window_report_0_1_02> reportSteps;

        public ScreensTests(UpdateServerFixture server)
        {
            this.server = server;
            drive = TestDrive.Make();
            // the update check at start asks a closed loopback port: its network message comes at once
            File.WriteAllText(Path.Combine(drive, "INS", "fenmevik", "TestEnvironment.txt"), "localhost:1\n/update/fenmevik\n");
            // Program.forpc is static and reset here for every test; the tests that need the other
            // mode set it to true after construction.
            Program.forpc = false;
        }

        public void Dispose()
        {
            TestDrive.Remove(drive);
        }



        /// <summary>
        /// Joins a control's text with the texts of all its descendants, depth first and space
        /// separated, so a message assertion can search the whole dialog.
        /// </summary>
        static string Texts(Control c)
        {
            return c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(Texts));
        }

        /// <summary>
        /// Only the plate, customer name and telephone vary; the other vehicle fields are fixed, so
        /// searches in the tests can only match on these three.
        /// </summary>
        static fenmevik_car Car(string number, string name, string tel)
        {
            return new fenmevik_car(0, number, "2020", "4", "トヨタ", "ABC-123", "ZVW50", "2ZR", "", "", "2026", "3", "31",
                name, "", "", "", tel, "", "", "プリウス", "", "", "");
        }

        /// <summary>Starts SindanContext on an STA thread and runs steps on the start screen; fails after 30 s.</summary>
        void Run(Action<window_start_0_1_02> steps)
        {
            // Written by the steps, the report steps, the timeout branch or Application.Run, and
            // rethrown on the test thread after Join.
            Exception error = null;
            // WinForms dialogs and the context need an STA thread, so each Run gets its own thread
            // and message loop.
            var t = new Thread(() =>
            {
                SindanContext ctx = null;
                bool started = false;
                Stopwatch clock = Stopwatch.StartNew();
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // The last visible open form is taken as the topmost one, and each tick
                        // acts on at most one form.
                        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                        // After 30 s the tick records a TimeoutException listing the messages so
                        // far, closes every form and ends the loop, so Join normally returns
                        // before its own 45 s limit.
                        if (clock.Elapsed.TotalSeconds > 30)
                        {
                            timer.Stop();
                            error = error ?? new TimeoutException(string.Join("\n", messages));
                            // Forms are closed newest first and from a copied list, since closing
                            // a form can remove it from OpenForms.
                            foreach (Form f in Application.OpenForms.Cast<Form>().Reverse().ToList()) f.Close();
                            ctx?.ExitThread();
                        }
                        else if (top != null && top.GetType().Name == "MessageBoxForm")
                            top.Close();  // the update check's error report at start
                        else if (top != null && inputs.Count > 0 && top.GetType() == typeof(Form))  // Interaction.InputBox
                        {
                            // Single expects exactly one TextBox in the input box. The OK click
                            // goes through BeginInvoke so it runs from the message loop after this
                            // tick returns.
                            All(top).OfType<TextBox>().Single().Text = inputs.Dequeue();
                            top.BeginInvoke((Action)All(top).OfType<Button>().First(b => b.Text == "OK").PerformClick);
                        }
                        else if (top is imessage)
                        {
                            // The text is recorded before the answer, because setting DialogResult
                            // ends the dialog's modal loop.
                            messages.Add(Texts(top).Trim());
                            top.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.OK;
                        }
                        else if (top != null && top.GetType().Name == "DialogForm")
                        {
                            // The folder browser's own form keeps its owning dialog in a private
                            // field. The queued path is put into that dialog's selectedPath and
                            // the form closes with OK, so the caller reads the queued folder.
                            object dialog = Get<object>(top, "owner");
                            dialog.GetType().GetField("selectedPath", Any).SetValue(dialog, folders.Dequeue());
                            top.DialogResult = DialogResult.OK;
                        }
                        else if (top is window_report_0_1_02 && reportSteps != null)
                        {
                            // The steps are taken and the field cleared first, so later ticks that
                            // still see this report window do not start them again.
                            Action<window_report_0_1_02> steps2 = reportSteps;
                            reportSteps = null;
                            // BeginInvoke runs the steps inside the report window's modal loop
                            // rather than inside the timer tick.
                            top.BeginInvoke((Action)(() =>
                            {
                                try { steps2((window_report_0_1_02)top); }
                                catch (Exception ex) { error = ex; }
                                if (top.Visible) top.Close();  // a report hidden by its steps has ended its modal loop
                            }));
                        }
                        else if (!started && top is window_start_0_1_02)
                        {
                            started = true;
                            messages.Clear();  // the update check's message at start
                            top.BeginInvoke((Action)(() =>
                            {
                                try { steps((window_start_0_1_02)top); }
                                catch (Exception ex) { error = ex; }
                                // Ending the context's thread ends Application.Run whether the
                                // steps passed or threw.
                                ctx.ExitThread();
                            }));
                        }
                    };
                    timer.Start();
                    try
                    {
                        // The static _context field is set to null by reflection before a new
                        // SindanContext is built, because every test in this class runs in the
                        // same process.
                        typeof(SindanContext).GetField("_context", Any).SetValue(null, null);
                        ctx = new SindanContext();
                        Application.Run(ctx);
                    }
                    catch (Exception ex) { error = error ?? ex; }
                }
                // Forms still open after the loop are disposed on the thread that created them.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            });
            t.SetApartmentState(ApartmentState.STA);
            // As a background thread, a hung loop cannot keep the test process alive.
            t.IsBackground = true;
            t.Start();
            // 45 s is longer than the 30 s timeout, so failing here means the timer never got to
            // end the loop.
            Assert.True(t.Join(45000), "hung: " + string.Join("\n", messages));
            // The step's failure becomes the inner exception, with the recorded messages as the
            // outer text.
            if (error != null)
                throw new Exception(string.Join("\n", messages), error);
        }

        /// <summary>
        /// The form the context currently shows as main, used to check which screen a step has
        /// opened.
        /// </summary>
        static Form Shown()
        {
            return SindanContext.GetCurrentContext().MainForm;
        }

        // 車両登録: empty plate, characters a plate cannot hold (also beside a half-width space), saved (opens
        // the car card), then the same plate typed half-width is refused as registered (plates are stored widened)
        [Fact]
        public void NewCarIsCheckedSavedAndOpenedAndAHalfWidthDuplicateRefused()
        {
            Run(start =>
            {
                var add = Get<panel_add_car>(start, "panelAddCar");
                // Five passes: i=0 empty, i=1 with a '*', i=2 with a '#' beside a half-width
                // space, i=3 a valid plate that is saved, i=4 the same plate again.
                string[] plates = { "", "品川300あ12*34", "12 #34", "品川300あ1234", "品川300あ1234" };
                for (int i = 0; i < plates.Length; i++)
                {
                    // Each pass reopens the register panel from the start screen before filling it
                    // in.
                    Call(start, "btnRegister_Click", null, EventArgs.Empty);
                    Get<itextbox>(add, "number").Text = plates[i];
                    Get<itextbox>(add, "kname").Text = "山田";
                    Call(add, "btnSave_Click", null, EventArgs.Empty);
                    if (i == 3)
                        Assert.IsType<window_carinfo_0_1_02>(Shown());
                }
            });
            // The save at i=3 adds no message, so the four messages are the refusals of passes 0,
            // 1, 2 and 4.
            Assert.Equal(4, messages.Count);
            Assert.Contains("車両番号を入力", messages[0]);
            Assert.Contains("使用できない文字", messages[1]);
            Assert.Contains("使用できない文字", messages[2]);
            Assert.Contains("既に登録", messages[3]);
            using (kksdb db = new kksdb())
                Assert.Equal("山田", db.find_by_car_number("品川３００あ１２３４").kname);
        }

        // 新規診断 (a blank report): 保存 with a registered car's plate typed half-width is refused as registered,
        // not tried as a new car (plates are stored widened)
        [Fact]
        public void BlankReportSaveFindsARegisteredPlateTypedHalfWidth()
        {
            using (kksdb db = new kksdb())
                db.insert_car(Car("品川３００あ１２３４", "山田", "0312345678"));
            // Set before Run, so the timer hands these steps to the report window that
            // BtnNewReport_Click opens.
            reportSteps = w =>
            {
                w.carInfoTable.infoTableCellCarPlateNumber.InfoText = "品川300あ1234";
                Call(w, "btnSave_Click", null, EventArgs.Empty);
            };
            Run(start => Call(start, "BtnNewReport_Click", null, EventArgs.Empty));
            string message = Assert.Single(messages);
            Assert.Contains("「品川３００あ１２３４」は既に登録", message);
            // The refusal must not be the unexpected-error message, which would mean the save
            // failed some other way.
            Assert.DoesNotContain("予期しない", message);
        }

        // 新規レポート作成 → 車検証検索 → a car (the report window hidden while modal) → the car card → home: the
        // start screen is usable and opens a report again
        [Fact]
        public void BlankReportTakesItsCarFromTheSearchAndTheStartScreenWorksAfterwards()
        {
            using (kksdb db = new kksdb())
                db.insert_car(Car("品川３００あ１２３４", "山田", "0312345678"));
            bool again = false;
            reportSteps = w =>
            {
                Call(w, "BtnCarSearch_Click", null, EventArgs.Empty);
                // Clicks the first row of the search results, the only registered car.
                Call(Get<panel_search_car>(w, "panelSearchCar"), "listSearched_CellClick", null, new DataGridViewCellEventArgs(0, 0));
            };
            Run(start =>
            {
                Call(start, "BtnNewReport_Click", null, EventArgs.Empty);
                Assert.IsType<window_carinfo_0_1_02>(Shown());
                // Goes back to the start screen from the car card.
                SindanContext.GetCurrentContext().changeToIndex();
                Assert.True(start.Enabled);
                // The first steps cleared reportSteps, so the second report is detected through
                // the again flag.
                reportSteps = w => again = true;
                Call(start, "BtnNewReport_Click", null, EventArgs.Empty);
            });
            Assert.True(again);
        }

        // 新規車両登録 on the black popup panel: the maker list shown there keeps the window colour (readable)
        [Fact]
        public void MakerListOnThePopupPanelIsReadable()
        {
            Run(start =>
            {
                Call(start, "btnRegister_Click", null, EventArgs.Empty);
                var maker = Get<icombobox2>(Get<panel_add_car>(start, "panelAddCar"), "maker");
                Call(maker, "showListBox");
                // Opening the list moves it onto the popup panel, where its colour is checked.
                Assert.IsType<ipanel_popup>(maker.list.Parent);
                Assert.Equal(System.Drawing.SystemColors.Window, maker.list.BackColor);
            });
        }

        // 車両検索: all cars at first, then by plate (typed half-width) and by customer name (also one stored
        // half-width, as typed); a row opens the car card
        [Fact]
        public void SearchListsAllThenFindsByNameAndPhoneAndOpensTheCar()
        {
            using (kksdb db = new kksdb())
            {
                db.insert_car(Car("品川３００あ１２３４", "山田", "0312345678"));
                db.insert_car(Car("横浜５００い５６７８", "佐藤", "0459876543"));
                db.insert_car(Car("大阪４００う９０１２", "Tanaka Ken", "0661112222"));  // a name kept as typed
            }
            Run(start =>
            {
                Call(start, "btnSearch_Click", null, EventArgs.Empty);
                var search = Get<panel_search_car>(start, "panelSearchCar");
                var list = Get<DataGridView>(search, "listSearched");
                // With nothing typed, all three cars are listed.
                Assert.Equal(3, list.Rows.Count);
                // Each key matches exactly one car: 500 only the widened digits of the 横浜 plate
                // (the others hold 300 and 400), Tanaka the name kept as typed, 佐藤 a full-width
                // name. The last search leaves the 佐藤 row at index 0.
                foreach (string key in new[] { "500", "Tanaka", "佐藤" })
                {
                    Get<TextBoxUserControl>(search, "searchbox").itextbox.Text = key;
                    Call(search, "btnSearch_Click", null, EventArgs.Empty);
                    Assert.Equal(1, list.Rows.Count);
                }
                Call(search, "listSearched_CellClick", null, new DataGridViewCellEventArgs(0, 0));
                Assert.Equal("佐藤", Get<itextbox>(Shown(), "kname").Text);
            });
            Assert.Empty(messages);
        }

        // 顧客・車両情報: an edit is saved and read back
        [Fact]
        public void CarCardSavesAnEdit()
        {
            using (kksdb db = new kksdb())
                db.insert_car(Car("品川３００あ１２３４", "山田", "0312345678"));
            Run(start =>
            {
                using (kksdb db = new kksdb())
                    SindanContext.GetCurrentContext().openCar(db.find_by_car_number("品川３００あ１２３４"));
                Form card = Shown();
                Get<itextbox>(card, "kname").Text = "山田太郎";
                Call(card, "BtnSave_Click", null, EventArgs.Empty);
            });
            // Saving the edit shows exactly one message, the saved notice.
            Assert.Contains("保存しました", Assert.Single(messages));
            using (kksdb db = new kksdb())
                Assert.Equal("山田太郎", db.find_by_car_number("品川３００あ１２３４").kname);
        }

        // 選択診断履歴削除: a tap toggles a report's tick (a finished one is ticked at load), the header ticks and
        // unticks all; the one report ticked, focus then on the button, is deleted after the confirmation
        [Fact]
        public void CarCardDeletesTheTickedReport()
        {
            fenmevik_car car;
            using (kksdb db = new kksdb())
            {
                db.insert_car(Car("品川３００あ１２３４", "山田", "0312345678"));
                car = db.find_by_car_number("品川３００あ１２３４");
                foreach (string yome in new[] { "車検", "点検" })
                    db.insert_report_temp(new fenmevik_report(0, car.seq.ToString(), "0", car.number_car, "0", "0", yome, "", "", "", "", ""));
                fenmevik_report done = db.read_report_all(car.seq.ToString(), "0").Single(r => r.yome == "車検");
                // The 車検 report gets flag_delete "1", which the card shows ticked at load.
                done.flag_delete = "1";
                var none = new List<fenmevik_report1_list>();
                // The three empty lists are passed for the report's list data, and only the flag
                // change is written.
                db.update_report(done, db.read_report1_by_seq(done.report1), none, none, none, db.read_report2_by_seq(done.report2));
            }
            Run(start =>
            {
                SindanContext.GetCurrentContext().openCar(car);
                Form card = Shown();
                var list = Get<ipanel_datalist_vehicle_report>(card, "listReport");
                // The index of the one row ticked at load.
                int finished = list.GetCheckedIndex().Single();
                Click(list, 0, finished);
                Assert.Empty(list.GetCheckedIndex());
                // Row -1 is the header, which ticks both rows and then unticks them both.
                Click(list, 0, -1);
                Assert.Equal(new[] { 0, 1 }, list.GetCheckedIndex());
                Click(list, 0, -1);
                Assert.Empty(list.GetCheckedIndex());
                // 1 - finished picks the other row: with two rows, 0 becomes 1 and 1 becomes 0.
                Click(list, 0, 1 - finished);
                Get<Button>(card, "btnDeleteReport").Focus();
                Call(card, "BtnDeleteReport_Click", null, EventArgs.Empty);
            });
            Assert.Contains("削除されます", Assert.Single(messages));
            // Only the 車検 report is left, so the deleted report was the one ticked by tap.
            using (kksdb db = new kksdb())
                Assert.Equal("車検", db.read_report_all(car.seq.ToString(), "0").Single().yome);
        }

        // バックアップ・復元: a backup to a chosen folder, a car added afterwards is gone after the restore
        [Fact]
        public void BackupIsRestored()
        {
            string app = Path.Combine(drive, "INS", "fenmevik"), to = Path.Combine(drive, "usb");
            Directory.CreateDirectory(to);
            // Empty files in Temp that the backup has to handle.
            foreach (string f in new[] { "pass.dat", "prt", "screen.dat", "LOGO.png" })
                File.WriteAllText(Path.Combine(app, "Temp", f), "");
            File.WriteAllText(Path.Combine(app, "Files", "a.txt"), "a");
            Run(start =>
            {
                var search = Get<panel_search_car>(start, "panelSearchCar");
                folders.Enqueue(to);
                Call(search, "btnBackup_Click", null, EventArgs.Empty);
                using (kksdb db = new kksdb())
                    db.insert_car(Car("品川３００あ１２３４", "山田", "0312345678"));
                // a.txt is deleted after the backup, so its presence at the end shows the restore
                // brought it back.
                File.Delete(Path.Combine(app, "Files", "a.txt"));
                // The backup creates exactly one dated folder under FenmevikBackup, and that
                // folder is queued for the restore dialog.
                folders.Enqueue(Directory.GetDirectories(Path.Combine(to, "FenmevikBackup")).Single());
                Call(search, "btnFukugen_Click", null, EventArgs.Empty);
            });
            Assert.Contains("バックアップが正常に完了しました", messages[0]);
            // messages[1] is the dialog shown between the backup notice and the restore notice; it
            // got the default OK.
            Assert.Contains("復元が正常に完了しました", messages[2]);
            Assert.True(File.Exists(Path.Combine(app, "Files", "a.txt")));
            using (kksdb db = new kksdb())
                Assert.Null(db.find_by_car_number("品川３００あ１２３４"));
        }

        // 作業担当者: added, changed, deleted; the last one cannot be deleted
        [Fact]
        public void StaffIsAddedChangedDeletedButNotTheLastOne()
        {
            // Reads the staff names in the order the database returns them.
            Func<string[]> staff = () => { using (kksdb db = new kksdb()) return db.read_user_all().Select(u => u.user).ToArray(); };
            Run(start =>
            {
                Call(start, "btnPrinter_Click", null, EventArgs.Empty);
                var tab = Get<MyTabUserControl>(Get<panel_settings>(start, "panelSettings"), "myTabUserControl");
                var name = Get<Control>(tab, "boxName");
                var list = Get<UserListControl>(tab, "listUser");
                foreach (string n in new[] { "山田", "佐藤" })
                {
                    name.Text = n;
                    Call(tab, "BtnAddUser_Click", null, EventArgs.Empty);
                }
                Assert.Equal(new[] { "山田", "佐藤" }, staff());
                // Selects the second entry, 佐藤, for renaming.
                list.SelectItem(1);
                name.Text = "鈴木";
                Call(tab, "BtnUpdateUser_Click", null, EventArgs.Empty);
                Assert.Equal(new[] { "山田", "鈴木" }, staff());
                // The first pass deletes 山田 after its confirmation; the second is refused because
                // 鈴木 is the only one left.
                for (int i = 0; i < 2; i++)
                {
                    list.SelectItem(0);
                    Call(tab, "BtnDeleteUser_Click", null, EventArgs.Empty);
                }
            });
            Assert.Equal(new[] { "鈴木" }, staff());
            // Adding and renaming show no message; only the delete confirmation and the refusal
            // do.
            Assert.Equal(2, messages.Count);
            Assert.Contains("削除されます", messages[0]);
            Assert.Contains("削除できません", messages[1]);
        }

        // 取扱説明書: the manual PDF goes to the desktop opener (a recording xdg-open first on PATH)
        [Fact]
        public void ManualOpensThroughTheDocumentOpener()
        {
            string bin = Path.Combine(drive, "bin"), log = Path.Combine(drive, "opened.txt"), path = Environment.GetEnvironmentVariable("PATH");
            Directory.CreateDirectory(bin);
            // The stub opener writes its arguments to opened.txt.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" > " + log + "\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            // Puts the stub first on PATH; the finally restores PATH even when Run fails.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try { Run(start => Call(start, "btnTorisetu_Click", null, EventArgs.Empty)); }
            finally { Environment.SetEnvironmentVariable("PATH", path); }
            // The opener runs as its own process, so the test waits up to 5 s for its log.
            for (int i = 0; i < 50 && !File.Exists(log); i++) Thread.Sleep(100);
            Assert.Equal(Path.Combine(drive, "INS", "fenmevik", "顧客管理ソフト取扱説明書_Ver1.0.08.pdf"), File.ReadAllText(log).Trim());
        }

        // アップデート: the offer at start accepted with no updater opens the start screen; its update button shows,
        // and the footer button's flow asks the server of TestEnvironment.txt, offers the update and runs the updater
        [Fact]
        public void UpdateOfferedAtStartAndFromTheStartScreenRunsTheUpdater()
        {
            string app = Path.Combine(drive, "INS", "fenmevik");
            // Uses the fixture's TestEnvironment.txt, so the update check asks the fixture server
            // instead of the closed port set in the constructor.
            File.Copy(Path.Combine(server.Drive, "INS", "fenmevik", "TestEnvironment.txt"), Path.Combine(app, "TestEnvironment.txt"), true);
            File.WriteAllText(server.Served, "1.3.02\n2024/06/01\n09:30:00\n");
            // The updater path comes from a private static field of updater, and its log is
            // written next to it.
            string exe = (string)typeof(updater).GetField("FILE_UPDATER", Any).GetValue(null), log = Path.Combine(Path.GetDirectoryName(exe), "K-Updater.log");
            Directory.CreateDirectory(Path.GetDirectoryName(exe));
            // With no updater at start, accepting the offer leads on to the start screen.
            File.Delete(exe);
            File.Delete(log);
            Run(start =>
            {
                Button button = Get<Button>(start, "btnUpdate");
                Assert.True(button.Visible && button.FindForm() == start);
                // The stub updater is copied in only now, so the footer button's flow finds and
                // runs it.
                File.Copy(Path.Combine(Root(), "stubs", "K-Updater", "K-Updater.exe"), exe);
                Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
                Call(start, "btnCompanyUserLogo_Click", null, EventArgs.Empty);
            });
            // The start-up message was cleared when the start screen showed, so messages[0] is the
            // footer flow's offer.
            Assert.Contains("現在のバージョン:           1.3.01", messages[0]);
            Assert.Contains("アップデートバージョン:    1.3.02", messages[0]);
            for (int i = 0; i < 50 && !File.Exists(log); i++) Thread.Sleep(100);
            // The stub logs its arguments, which must name the host line of TestEnvironment.txt,
            // the update path, the info file and the current version.
            Assert.StartsWith("/host " + File.ReadLines(Path.Combine(app, "TestEnvironment.txt")).First() + " /path /update/fenmevik /file UpdateInfo.txt /version 1.3.01", File.ReadAllText(log));
        }

        // 画面サイズ設定: 3/4 chosen in the settings is the size the next start reads
        [Fact]
        public void ScreenSizeChosenInSettingsIsReadAtTheNextStart()
        {
            // The static scaling values are saved here and restored in the finally, so other tests
            // see the original values.
            float factor = Program.SCALING_FACTOR;
            double x = Program.SCREEN_RATIO_X, y = Program.SCREEN_RATIO_Y;
            Program.forpc = true;
            try
            {
                // Reads the full-size factor before the setting is changed.
                Program.getScalingFactor();
                float full = Program.SCALING_FACTOR;
                Run(start =>
                {
                    Call(start, "btnPrinter_Click", null, EventArgs.Empty);
                    var settings = Get<panel_settings>(start, "panelSettings");
                    // Index 1 is the 3/4 size in the screen combo box.
                    Get<DiagReportComboBox1>(Get<MyTabUserControl>(settings, "myTabUserControl"), "comboBoxScreen").comboBox.SelectedIndex = 1;
                    Call(settings, "Panel_settings_ClickClose", null, EventArgs.Empty);
                });
                Assert.Contains("再起動", Assert.Single(messages));
                Program.getScalingFactor();
                // On the next read, the factor is three quarters of the full one, compared to 4
                // decimal places.
                Assert.Equal(full * 0.75f, Program.SCALING_FACTOR, 4);
            }
            finally
            {
                Program.SCALING_FACTOR = factor;
                Program.SCREEN_RATIO_X = x;
                Program.SCREEN_RATIO_Y = y;
            }
        }

        // パスワード設定: changed with no form focused; one with a space is refused
        [Fact]
        public void PasswordIsChangedAndOneWithASpaceRefused()
        {
            Program.forpc = true;
            Run(start =>
            {
                Call(start, "btnPrinter_Click", null, EventArgs.Empty);
                var tab = Get<MyTabUserControl>(Get<panel_settings>(start, "panelSettings"), "myTabUserControl");
                foreach (string password in new[] { "ab cd", "newpass" })
                {
                    // Each pass answers Yes to the first dialog, then types the password into the
                    // input box.
                    answers.Enqueue(DialogResult.Yes);
                    inputs.Enqueue(password);
                    Call(tab, "pass_Click", null, EventArgs.Empty);
                }
            });
            // Messages 0 and 2 are the questions answered Yes; 1 is the refusal of the password
            // with a space and 3 the change notice.
            Assert.Contains("パスワードが無効です", messages[1]);
            Assert.Contains("パスワードを変更しました", messages[3]);
            // The accepted password is the first line of pass.dat.
            Assert.Equal("newpass", File.ReadLines(Path.Combine(drive, "INS", "fenmevik", "Temp", "pass.dat")).First());
        }

        // A new diagnosis report with a system row, saved twice, is kept once: the second save updates the first
        [Fact]
        public void NewSindanReportSavedTwiceIsKeptOnce()
        {
            // Runs on the test thread without Run or SindanContext; a report number is set
            // directly.
            var window = new window_sindan(null) { NewReport = true, Number = "１２－３４", current_number_user = 1 };
            window.SetUser(new List<fenmevik_user> { new fenmevik_user(1, "", "森", "", "", "", "", "", "", "") });
            window.Show();
            // DoEvents lets the Shown handler run, which sets the window up as a new report.
            Application.DoEvents();  // Shown: a new report
            Call(window, "panelSystem_AddSystem", null, "パワートレイン", 1, "P0300", "", "");
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // The timer only ticks while a message loop pumps, as inside an imessage shown
                // during a save, and answers every open imessage with OK.
                timer.Tick += (s, e) => Application.OpenForms.OfType<imessage>().ToList().ForEach(m => m.DialogResult = DialogResult.OK);
                timer.Start();
                Call(window, "btnSave_Click", null, EventArgs.Empty);
                Call(window, "btnSave_Click", null, EventArgs.Empty);
            }
            window.Close();
            using (var db = new kksdb())
            {
                // The first save created report1 seq 1. The second updated it instead of adding
                // seq 2, and the row list still holds one entry.
                Assert.NotNull(db.read_report1_by_seq(1));
                Assert.Null(db.read_report1_by_seq(2));
                Assert.Single(db.read_report1_list_for_current_report(1));
            }
        }
    }
}
