using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using fenmevik.Common;
using Xunit;
using static fenmevik.Tests.TestDrive;

namespace fenmevik.Tests
{
    /// <summary>
    /// The report window as the car-info screen opens it (modal). A timer answers the modal dialogs:
    /// imessage with OK, the file dialogs with the next queued path; the steps run once the window is shown.
    /// </summary>
    [Collection("FENMEVIK_DRIVE")]
    public class ReportWindowTests : IDisposable
    {
        private readonly string drive;
        private readonly Queue<string> files = new Queue<string>();
        private readonly List<string> messages = new List<string>();

        public ReportWindowTests()
        {
            drive = TestDrive.Make();
            using (Bitmap logo = new Bitmap(8, 8))
                logo.Save(Data.PathLogoFile(), ImageFormat.Png);
            Program.endoscope = true;  // photos are saved with the endoscope option,
            Program.forpc = false;     // their comments on the tablet
        }

        public void Dispose()
        {
            Program.endoscope = false;
            Program.currentTopForm = null;  // set by CarInfo
            TestDrive.Remove(drive);
        }



        private static string Texts(Control c)
        {
            return c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(Texts));
        }

        private static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        // G2RV2: header1 (6 empty strings), header2 (items), string table, item table, footer, values, value size
        private static string WriteG2R(string path, string[] desc, string[][] frames, int trigger, string unitText = "km/h")
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms, Encoding.Unicode);
            var table = new MemoryStream();
            var values = new BinaryWriter(new MemoryStream());
            foreach (string[] frame in frames)
                foreach (string v in frame)
                {
                    byte[] b = Encoding.Unicode.GetBytes(v);
                    values.Write((ushort)0); values.Write(0u); values.Write((uint)table.Position); values.Write((ushort)b.Length);
                    table.Write(b, 0, b.Length);
                }
            var h2 = new BinaryWriter(new MemoryStream());
            h2.Write((uint)desc.Length);
            foreach (string d in desc)
            {
                byte[] b = Encoding.Unicode.GetBytes(d), unit = Encoding.Unicode.GetBytes(unitText);
                h2.Write((short)(4 + b.Length + unit.Length)); h2.Write((short)b.Length); h2.Write(b); h2.Write((short)unit.Length); h2.Write(unit);
            }
            byte[] header2 = ((MemoryStream)h2.BaseStream).ToArray(), valueBytes = ((MemoryStream)values.BaseStream).ToArray();
            byte[] footer = new byte[29];
            BitConverter.GetBytes(frames.Length).CopyTo(footer, 21);
            BitConverter.GetBytes(trigger).CopyTo(footer, 25);
            w.Write(Encoding.ASCII.GetBytes("G2RV2"));
            w.Write(12); w.Write(new byte[12]);
            w.Write(header2.Length); w.Write(header2);
            w.Write(table.ToArray());
            w.Write(new byte[22 * desc.Length]);
            w.Write(footer);
            w.Write(valueBytes);
            w.Write(valueBytes.Length);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, ms.ToArray());
            return path;
        }

        /// <summary>
        /// Runs open (which shows the report window modally) and runs steps on the shown window; the
        /// window is closed after the steps unless they closed it.
        /// </summary>
        private void Drive(Action open, Action<window_report_0_1_02> steps)
        {
            Exception error = null;
            bool started = false;
            Stopwatch clock = Stopwatch.StartNew();
            var others = new HashSet<Form>(Application.OpenForms.Cast<Form>());  // left open by earlier tests
            Form answered = null;  // the file dialog whose click is queued: answering it again would take the next file
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !f.InvokeRequired && !others.Contains(f));
                    if (top is imessage)
                    {
                        messages.Add(Texts(top));
                        top.DialogResult = DialogResult.OK;
                    }
                    else if (top != null && top.GetType().Name == "DialogForm")
                    {
                        if (top == answered)
                            return;
                        answered = top;
                        object dialog = Get<object>(top, "owner");
                        Get<ComboBox>(dialog, "fileNameComboBox").Text = files.Dequeue();
                        top.BeginInvoke((Action)Get<Button>(dialog, "openSaveButton").PerformClick);
                    }
                    else if (top != null && !(top is window_report_0_1_02) || clock.Elapsed.TotalSeconds > 120)
                    {
                        messages.Add("unexpected: " + (top == null ? "timeout" : Texts(top)));
                        (top ?? Program.currentTopForm)?.Close();
                    }
                    else if (!started && top != null)
                    {
                        started = true;
                        var window = (window_report_0_1_02)top;
                        window.BeginInvoke((Action)(() =>
                        {
                            try { steps(window); }
                            catch (Exception ex) { error = ex; }
                            if (!window.IsDisposed) window.Close();
                        }));
                    }
                };
                ThreadExceptionEventHandler onError = (s, e) => messages.Add("unexpected: " + e.Exception);
                Application.ThreadException += onError;
                timer.Start();
                try { open(); }
                catch (Exception ex) { error = error ?? ex; }
                Application.ThreadException -= onError;
            }
            if (error != null)
                throw new Exception(string.Join("\n", messages), error);
            Assert.True(started);
            Assert.DoesNotContain(messages, m => m.StartsWith("unexpected"));
        }

        /// <summary>A registered car's car-info screen, as the program opens it.</summary>
        private static window_carinfo_0_1_02 CarInfo(out fenmevik_car car)
        {
            using (kksdb db = new kksdb())
            {
                db.insert_car(new fenmevik_car(0, "品川３００あ１２－３４", "2020", "4", "トヨタ", "ABC-123", "ZVW50", "2ZR", "", "", "2026", "3", "31",
                    "山田", "", "", "", "", "", "", "プリウス", "", "", ""));
                car = db.find_by_car_number("品川３００あ１２－３４");
            }
            var carinfo = new window_carinfo_0_1_02(null);
            Program.currentTopForm = carinfo;  // the maker combo's list goes on the top form
            carinfo.init_database(car, new List<fenmevik_user>(), new List<fenmevik_report>());
            return carinfo;
        }

        // Report kept for the registered car: a new report from the car-info screen with DTC rows,
        // recorded data at a chosen frame and a photo with a comment, saved, read back, finished, deleted.
        [Fact]
        public void ReportForRegisteredCarIsSavedReadBackFinishedAndDeleted()
        {
            fenmevik_car car;
            var carinfo = CarInfo(out car);

            // DTC exports of the device software (the tablet's first line is a header)
            string dtc = Data.PathDTCFolder();
            files.Enqueue(Write(Path.Combine(dtc, "DTC_1.txt"), "code;text;remark\nP0101;エアフロセンサ;エンジン\nP0300;失火;エンジン\n"));
            files.Enqueue(Write(Path.Combine(dtc, "DTC_2.txt"), "code;text;remark\nC1234;車速センサ;ABS\n"));
            files.Enqueue(Write(Path.Combine(dtc, "DTC_3.txt"), "code;text;remark\n-;故障ｺｰﾄﾞ なし;-\n"));
            files.Enqueue(Write(Path.Combine(dtc, "DTC_4.txt"), "code;text;remark\nP0420;触媒;エンジン\n"));
            files.Enqueue(WriteG2R(Path.Combine(Data.PathG2RFolder(), "rec.GTR"), new[] { "車速", "回転数" },
                new[] { new[] { "10", "800" }, new[] { "20", "1500" }, new[] { "30", "2500" } }, 1));
            string photo = Path.Combine(Data.PathPictureFolder(), "tire.jpg");
            Directory.CreateDirectory(Data.PathPictureFolder());
            using (Bitmap b = new Bitmap(16, 16))
                b.Save(photo, ImageFormat.Jpeg);
            files.Enqueue(photo);

            Drive(() => Call(carinfo, "btnAddNew_Click", null, EventArgs.Empty), w =>
            {
                for (int i = 0; i < 4; i++)
                    Call(w, "BtnFileRead_Click", null, EventArgs.Empty);
                w.SystemItemStatusChanged(4, 0);  // the second P file's row set to ○: two △ rows remain
                Assert.Equal("CHECK", w.labelP_GroupStatus.Text);
                Assert.Equal("CHECK", w.labelC_GroupStatus.Text);
                Assert.Equal("", w.labelB_GroupStatus.Text);
                Assert.Equal("OK", w.labelOther_GroupStatus.Text);
                Get<RadioButton>(w, "rbOk1").Checked = true;

                // a recorded-data item ticked by a click, focus then leaving the list; the tick holds when the sample changes
                Get<itab>(w, "tab").SelectTab(1);
                Call(w, "BtnFileRead_Click", null, EventArgs.Empty);
                Click(Get<ipanel_datalist_engine>(w, "listEngine"), 0, 1);
                Get<ibutton>(w, "btnSave").Focus();
                Get<DiagReportComboBox1>(w, "cbBoxSampleIndex").comboBox.SelectedIndex = 2;

                Get<itab>(w, "tab").SelectTab(2);
                Call(w, "BtnFileRead_Click", null, EventArgs.Empty);
                window_report_0_1_02.commentbox[0].Text = "左前輪";
                Call(w, "btnSave_Click", null, EventArgs.Empty);
            });
            Assert.Contains(messages, m => m.Contains("保存しました。"));

            // read back from the car-info screen's history, saved again (an update, not a copy), then 作業完了
            Drive(() => Call(carinfo, "listReport_ListSelected", null, 0), w =>
            {
                var rows = Get<List<fenmevik_report1_list>>(w, "listCurrent");
                Assert.Equal(new[] { "パワートレイン:P0101:1", "パワートレイン:P0300:1", "シャーシ:C1234:1", "その他:-:0", "パワートレイン:P0420:0" },
                    rows.Select(r => r.name + ":" + r.error + ":" + r.ok));
                Assert.Equal("CHECK", w.labelC_GroupStatus.Text);
                Assert.Equal("OK", w.labelOther_GroupStatus.Text);
                Assert.Equal("0", w.report1.ok1);
                Assert.Equal("1", w.report1.ok2);
                Assert.Equal("2", w.report2.index1);
                var selected = Get<ipanel_datalist_engine>(w, "listSelected").DataList().Single();
                Assert.Equal("回転数 2500 km/h", selected.name + " " + selected.val1 + " " + selected.tani);
                Assert.True(File.Exists(window_report_0_1_02.image[0].ImageLocation));
                Assert.Equal("左前輪", window_report_0_1_02.commentbox[0].Text);
                Assert.True(Get<RadioButton>(w, "rbOk1").Checked && Get<RadioButton>(w, "rbFail2").Checked);
                Call(w, "btnSave_Click", null, EventArgs.Empty);
                Call(w, "btnFinish_Click", null, EventArgs.Empty);
                Assert.True(w.IsDisposed || !w.Visible);
            });
            using (kksdb db = new kksdb())
            {
                fenmevik_report1 saved = db.read_report1_by_seq(db.read_report_all(car.seq.ToString(), "0").Single().report1);
                Assert.Equal(new[] { "0", "1" }, new[] { saved.ok1, saved.ok2 });
            }

            // a finished report opens locked; then it is deleted
            Drive(() => Call(carinfo, "listReport_ListSelected", null, 0), w =>
            {
                Assert.False(Get<ibutton>(w, "btnSave").Visible);
                Assert.False(Get<ipanel_list_sindan>(w, "listSindan").Enabled);
                Call(w, "btnDel_Click", null, EventArgs.Empty);
            });
            using (kksdb db = new kksdb())
                Assert.Empty(db.read_report_all(car.seq.ToString(), "0"));
        }

        // The recorded-data list's header box, clicked as Mono delivers it (no CellClick for the header row),
        // ticks every item into the report and a second click clears them; each save updates the one report
        [Fact]
        public void RecordedDataHeaderBoxSelectsAndClearsAllItems()
        {
            fenmevik_car car;
            var carinfo = CarInfo(out car);
            files.Enqueue(WriteG2R(Path.Combine(Data.PathG2RFolder(), "rec.GTR"), new[] { "車速", "回転数", "水温" },
                new[] { new[] { "10", "800", "80" }, new[] { "20", "1500", "85" }, new[] { "30", "2500", "90" } }, 1));
            var saved = new List<string>();
            Drive(() => Call(carinfo, "btnAddNew_Click", null, EventArgs.Empty), w =>
            {
                Get<itab>(w, "tab").SelectTab(1);
                Call(w, "BtnFileRead_Click", null, EventArgs.Empty);
                var engine = Get<ipanel_datalist_engine>(w, "listEngine");
                foreach (int i in new[] { 1, 2 })
                {
                    Click(engine, 0, -1);
                    Call(w, "btnSave_Click", null, EventArgs.Empty);
                    using (kksdb db = new kksdb())
                        saved.Add(db.read_report2_by_seq(db.read_report_all(car.seq.ToString(), "0").Single().report2).list_index);
                }
            });
            Assert.Equal(new[] { "0,1,2", "" }, saved);
        }

        // The selected list's header box with an item unticked there drops every item from the report;
        // an item ticked afterwards is the only one selected
        [Fact]
        public void SelectedListHeaderBoxDropsEveryItem()
        {
            var carinfo = CarInfo(out _);
            files.Enqueue(WriteG2R(Path.Combine(Data.PathG2RFolder(), "rec.GTR"), new[] { "車速", "回転数", "水温" },
                new[] { new[] { "10", "800", "80" }, new[] { "20", "1500", "85" } }, 1));
            Drive(() => Call(carinfo, "btnAddNew_Click", null, EventArgs.Empty), w =>
            {
                Get<itab>(w, "tab").SelectTab(1);
                Call(w, "BtnFileRead_Click", null, EventArgs.Empty);
                var engine = Get<ipanel_datalist_engine>(w, "listEngine");
                var selected = Get<ipanel_datalist_engine>(w, "listSelected");
                Click(engine, 0, 0);
                Click(engine, 0, 2);
                Click(selected, 0, 0);
                Click(selected, 0, -1);
                Assert.Equal(0, selected.Rows.Count);
                Assert.Empty(engine.GetCheckedIndex());
                Click(engine, 0, 1);
                Assert.Equal("回転数", selected.DataList().Single().name);
            });
        }

        // A drag up the recorded-data list longer than the items left below stops at the last item, not past it
        [Fact]
        public void LongDragUpTheRecordedDataListStopsAtItsLastItem()
        {
            var carinfo = CarInfo(out _);
            string[] items = Enumerable.Range(1, 12).Select(i => "項目" + i).ToArray();
            files.Enqueue(WriteG2R(Path.Combine(Data.PathG2RFolder(), "rec.GTR"), items, new[] { items.Select(i => "1").ToArray(), items.Select(i => "2").ToArray() }, 1));
            Drive(() => Call(carinfo, "btnAddNew_Click", null, EventArgs.Empty), w =>
            {
                Get<itab>(w, "tab").SelectTab(1);
                Call(w, "BtnFileRead_Click", null, EventArgs.Empty);
                var engine = Get<ipanel_datalist_engine>(w, "listEngine");
                Call(engine, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, engine.Height - 10, 0));
                Call(engine, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 100, engine.Height - 10 - engine.RowTemplate.Height * 20, 0));
                Assert.InRange(engine.FirstDisplayedScrollingRowIndex, 0, engine.Rows.Count - 1);
            });
        }

        // A DTC row set to ✕ (NG) in its status combo opens in the edit panel with verdict 2, and 修正 keeps it
        [Fact]
        public void NgRowOpensInTheEditPanelAndIsKeptByItsSave()
        {
            var carinfo = CarInfo(out _);
            files.Enqueue(Write(Path.Combine(Data.PathDTCFolder(), "DTC_1.txt"), "code;text;remark\nP0300;失火;エンジン\n"));
            Drive(() => Call(carinfo, "btnAddNew_Click", null, EventArgs.Empty), w =>
            {
                Call(w, "BtnFileRead_Click", null, EventArgs.Empty);
                var list = Get<ipanel_list_sindan>(w, "listSindan");
                Get<List<Common.OriginalControl.DiagReportComboBox>>(list, "listDiagComboBoxStatus")[0].imagedComboBox.SelectedIndex = 2;
                Call(list, "Control_MouseDoubleClick", Get<List<Label>>(list, "listError")[0], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                var panel = Get<panel_system>(w, "panelSystem");
                Assert.Equal(2, Get<icombobox>(panel, "boxOK").SelectedIndex);
                Call(panel, "btnSave_Click", null, EventArgs.Empty);
                Assert.Equal("2", Get<List<fenmevik_report1_list>>(w, "listCurrent")[0].ok);
                Assert.Equal("NG", w.labelP_GroupStatus.Text);
            });
            Assert.Contains(messages, m => m.Contains("修正しました"));
        }

        // A V1 recording (.G2R, first byte 'Z') is read, not refused as unsupported
        [Fact]
        public void G2RVersion1IsRecognisedByItsExtension()
        {
            byte[] file = new byte[4 + 90 + 4 + 4 + 29];
            BitConverter.GetBytes(90).CopyTo(file, 0);      // header1 length; its first byte is 'Z'
            BitConverter.GetBytes(4).CopyTo(file, 94);      // header2: item count 0
            BitConverter.GetBytes(1).CopyTo(file, file.Length - 29 + 21);
            string path = Path.Combine(drive, "old.G2R");
            File.WriteAllBytes(path, file);
            Assert.Equal(GFile.MARKER.G2RV1, new GFile(path).marker);
        }

        // A recording read over a longer decoded copy left from before; its items' running min and max start at
        // their first values; one with no frames is refused; a broken header leaves no decoded copy behind
        [Fact]
        public void RecordingCopyMinMaxNoFramesAndBrokenHeader()
        {
            string path = WriteG2R(Path.Combine(drive, "rec.GTR"), new[] { "車速" }, new[] { new[] { "10" }, new[] { "20" } }, 0, "");
            File.WriteAllBytes(path + "_tx", new byte[new FileInfo(path).Length + 100]);
            GFile g = new GFile(path);
            Assert.Equal(new[] { "10", "10" }, g.listItem[0].listStrMin);
            Assert.Equal(new[] { "10", "20" }, g.listItem[0].listStrMax);

            Assert.Equal(0, new GFile(WriteG2R(path, new[] { "車速" }, new string[0][], 0)).countItem);

            byte[] broken = File.ReadAllBytes(path);
            broken[9] = 0xFF;  // the first header string's length runs past header1's 12 bytes
            File.WriteAllBytes(path, broken);
            Assert.Throws<IndexOutOfRangeException>(() => new GFile(path));
            Assert.False(File.Exists(path + "_tx"));
        }
    }
}
