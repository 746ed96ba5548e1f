/*
 * These tests print the diagnosis report to preview controllers and to a PDF print queue, then
 * check page orientation, pixel positions and extracted text. Each print test first fills the
 * static photo and comment arrays of window_report_0_1_02, then builds a fenmevik_print_report,
 * gives it data with set_data and prints. Every test gets a fresh drive from TestDrive, removed in
 * Dispose. The FENMEVIK_DRIVE collection keeps these tests from running alongside the others that
 * share the program's static fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using fenmevik.Common;
using Xunit;

namespace fenmevik.Tests
{
    /// <summary>
    /// The report as the report window's print button fills it, paged through the preview's page settings and
    /// printed from the preview. Needs the stand-in printer: setup/printer.sh (CUPS queue PDF, output in ~/PDF).
    /// </summary>
    [Collection("FENMEVIK_DRIVE")]
    public class PrintTests : IDisposable
    {
        private readonly string drive;

        public PrintTests()
        {
            drive = TestDrive.Make();
            // The field is static, so it is set here before any test prints.
            Program.forpc = false;
        }

        public void Dispose()
        {
            TestDrive.Remove(drive);
        }

        // Notes each page's orientation as the preview renders it.
        private class Pages : PreviewPrintController
        {
            public readonly List<bool> Landscape = new List<bool>();
            public override System.Drawing.Graphics OnStartPage(PrintDocument document, PrintPageEventArgs e)
            {
                // The flag is noted before delegating, giving one entry per page in print order
                // while the base controller still renders each page.
                Landscape.Add(e.PageSettings.Landscape);
                return base.OnStartPage(document, e);
            }
        }

        [Fact]
        public void PagesFollowSystemRecordedPhotoOrder()
        {
            // These static fields of the report window are replaced with fresh controls, so no
            // earlier test's photos or comments end up in this print.
            window_report_0_1_02.textBoxCreatedDate = new TextBoxUserControl();
            for (int i = 0; i < window_report_0_1_02.MAXIMG; i++)
            {
                window_report_0_1_02.image[i] = new PictureBox();
                window_report_0_1_02.commentbox[i] = new TextBox { Text = i < 4 ? "写真" + i : "" };  // 4 photos: 2 pages
            }
            fenmevik_print_report report = new fenmevik_print_report();
            report.fenmevik_print_default.Car_Number = "品川 300 あ 12-34";
            report.fenmevik_print_default.User_Company = "テスト自動車";
            report.fenmevik_print_default.User_Address3 = "";
            // One group per diagnosis system, each with "88" as its count, so "88" must appear in
            // the PDF text.
            var groups = window_report_0_1_02.SindanSystem.Select(n => new fenmevik_print_report1_group_data(n, "", 0, "88", "")).ToArray();  // 88 errors a group
            // The codes run P00 to P019. P05 is one of them, and the PDF check below looks for it.
            var systems = Enumerable.Range(0, 20).Select(i => new fenmevik_print_report1_system_data("系統" + i, 1, "P0" + i, "")).ToArray();  // 9 + 11: 2 pages
            var recorded = new[] { new fenmevik_print_report2_data("回転数", "800", "rpm") };
            report.set_data(groups, systems, recorded);
            report.PrinterSettings.PrinterName = "PDF";
            // The preview form is built but not shown. Its constructor is what assigns the
            // orientations that the Print below reports.
            new fenmevik_printpreview(null, report, report);  // sets each page's orientation

            Pages pages = new Pages();
            report.PrintController = pages;
            report.Print();

            // Five pages: the two system pages and the recorded-data page are landscape, then the
            // two photo pages are portrait.
            Assert.Equal(new[] { true, true, true, false, false }, pages.Landscape);

            // 印刷 in the shown preview, OK to its messages: a job on the PDF queue carries the report's text
            string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // Files already in ~/PDF are set aside, so only the job printed here is read below.
            var before = new HashSet<string>(Directory.Exists(pdfs) ? Directory.GetFiles(pdfs) : new string[0]);
            bool clicked = false;
            // printPreview does not return while the preview is open, so this timer drives it:
            // every 200 ms it OKs a message box or clicks the preview's print button.
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last visible open form is taken as the one on top.
                    Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    // The assignment inside the condition sets clicked the first time the preview
                    // is seen, so no later tick queues a second print. BeginInvoke lets the tick
                    // return before the print runs.
                    if (top is imessage)
                        top.DialogResult = DialogResult.OK;
                    else if (top is fenmevik_printpreview && !clicked && (clicked = true))
                        top.BeginInvoke((Action)(() => TestDrive.Call(top, "btnPrint_Click", null, EventArgs.Empty)));
                };
                timer.Start();
                report.printPreview(null, "PDF", fenmevik_print_paper_size.A4, true);
            }
            string text = "";
            // The queue writes the PDF in its own time, so the loop polls up to 60 times, 500 ms
            // apart (30 s). Each pass runs pdftotext with "-" on every new file and appends the
            // text until the plate's "12-34" appears.
            for (int i = 0; i < 60 && !text.Contains("12-34"); i++, System.Threading.Thread.Sleep(500))
                foreach (string pdf in Directory.Exists(pdfs) ? Directory.GetFiles(pdfs).Where(f => !before.Contains(f)) : new string[0])
                    using (var p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
                        text += p.StandardOutput.ReadToEnd();
            // The printed text must include the car number, a code from the system pages and the
            // group count.
            Assert.Contains("品川 300 あ 12-34", text);
            Assert.Contains("P05", text);
            Assert.Contains("88", text);
        }

        // The photo page and header as the print lays them out: a 1920x1080 photo fits its 457x257 slot,
        // a comment's second line goes on the next row, a shortened 住所3 keeps no tail of the print before.
        [Fact]
        public void PhotoScaleCommentRowsAndAddressTail()
        {
            // The photo is all black, so any part of it drawn on the page counts as ink under the
            // R < 100 test.
            string photo = Path.Combine(drive, "wide.png");
            using (var b = new Bitmap(1920, 1080))
            {
                using (var g = Graphics.FromImage(b))
                    g.Clear(Color.Black);
                b.Save(photo);
            }
            window_report_0_1_02.textBoxCreatedDate = new TextBoxUserControl();
            for (int i = 0; i < window_report_0_1_02.MAXIMG; i++)
            {
                // Only slot 0 has a photo and a two-line comment. Every other slot is empty.
                window_report_0_1_02.image[i] = new PictureBox { ImageLocation = i == 0 ? photo : null };
                window_report_0_1_02.commentbox[i] = new TextBox { Text = i == 0 ? "A\r\nB" : "" };
            }
            fenmevik_print_report report = new fenmevik_print_report();
            report.fenmevik_print_default.User_Address3 = "一二三四五六七八九十一二三四五六七";
            report.set_data(window_report_0_1_02.SindanSystem.Select(n => new fenmevik_print_report1_group_data(n, "", 0, "ー", "")).ToArray(),
                new fenmevik_print_report1_system_data[0], new fenmevik_print_report2_data[0]);
            // The first print, with the long address, leaves its layout in the report before the
            // short address is printed.
            report.PrintController = new PreviewPrintController();
            report.Print();
            report.fenmevik_print_default.User_Address3 = "一二三";
            var pages = new PreviewPrintController();
            report.PrintController = pages;
            report.Print();

            var cells = TestDrive.Get<List<report_cell>>(report, "m_HeaderCells");
            // The test expects cell 17 to carry the overflow of 住所3. Here it must be empty, since
            // 一二三 leaves no tail.
            Assert.Equal("", ((report_text_cell)cells[17]).listText[0].m_Text);
            // The last preview page is the photo page. At one pixel per 1/100 inch, pixel and
            // report coordinates match.
            var page = (Bitmap)pages.GetPreviewPageInfo().Last().Image;  // 1/100 inch a pixel
            // ink is true when any pixel in the w x h box at x0, y0 has red below 100, which is
            // dark on the white page.
            Func<int, int, int, int, bool> ink = (x0, y0, w, h) =>
                Enumerable.Range(x0, w).Any(x => Enumerable.Range(y0, h).Any(y => page.GetPixel(x, y).R < 100));
            Assert.True(ink(500, 450, 1, 1));        // the photo's bottom right corner, at 50+457, 200+257
            // Scaling 1920x1080 by 457/1920 (about 0.238) gives 457x257, so the right edge is at
            // 507. Blank columns from 510 to 524 show the photo was scaled, not drawn at full
            // size.
            Assert.False(ink(510, 200, 15, 300));    // nothing between the photo and the comment column
            Assert.True(ink(530, 248, 15, 11));      // B on the comment's second row (y 247)
        }

        // Bottom-aligned wrapped text shows its last line in its box, alone and after another run; a box
        // narrower than one character takes a character a line and the print ends
        [Fact]
        public void TextCellBottomLinesAndBoxNarrowerThanACharacter()
        {
            string font = Properties.Resources.DefaultFont;
            // cell makes a 100-high text cell of the given width. add appends size-20 black text
            // with the given vertical alignment.
            Func<float, report_text_cell> cell = width => new report_text_cell(new RectangleF(0, 0, width, 100), 5, 0, 5, 0, false, Color.White);
            Action<report_text_cell, string, StringAlignment> add = (c, text, vert) =>
                c.AddText(text, font, 20, 0, FontStyle.Regular, Color.Black, 0, StringAlignment.Near, vert, false, true, false);
            using (var page = new Bitmap(400, 100))
            using (var g = Graphics.FromImage(page))
            {
                var e = new PrintPageEventArgs(g, new Rectangle(0, 0, 400, 100), new Rectangle(0, 0, 400, 100), new PageSettings());
                // ink checks every column from x0 to the right edge, over all 100 rows.
                Func<int, bool> ink = x0 => Enumerable.Range(x0, 400 - x0).Any(x => Enumerable.Range(0, 100).Any(y => page.GetPixel(x, y).R < 100));

                g.Clear(Color.White);
                var alone = cell(400);
                add(alone, "A\nWWWW", StringAlignment.Far);
                alone.Print(e, 1, false, false);
                // Ink anywhere shows that the bottom-aligned lines are drawn inside the 100-high
                // box.
                Assert.True(ink(0));

                g.Clear(Color.White);
                var after = cell(400);
                after.AddText("X", font, 20, 0, FontStyle.Regular, Color.Black, 0, StringAlignment.Near, StringAlignment.Center, false, false, false);
                add(after, "A\nWWWW", StringAlignment.Far);
                after.Print(e, 1, false, false);
                // Starting at x 40 leaves out the X at the left edge, so ink here comes from the
                // bottom-aligned run that follows it.
                Assert.True(ink(40));
            }

            // A box 10 wide is narrower than one size-20 character, so each character has to take
            // its own line.
            var narrow = cell(10);
            add(narrow, "AB", StringAlignment.Near);
            var narrowAfter = cell(100);
            narrowAfter.AddText("WWWWWWWWWW", font, 20, 0, FontStyle.Regular, Color.Black, 0, StringAlignment.Near, StringAlignment.Center, false, false, false);
            add(narrowAfter, "AB", StringAlignment.Near);
            // The prints run on a task with a 20 s limit, so a layout that never finishes placing
            // its characters fails the test instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() =>
            {
                using (var page = new Bitmap(100, 100))
                using (var g = Graphics.FromImage(page))
                {
                    var e = new PrintPageEventArgs(g, new Rectangle(0, 0, 100, 100), new Rectangle(0, 0, 100, 100), new PageSettings());
                    narrow.Print(e, 1, false, false);
                    narrowAfter.Print(e, 1, false, false);
                }
            }).Wait(20000));
        }
    }
}
