/*
 * Each test builds shared controls from fenmevik.Common in memory without calling Show, drives
 * them through their public members or TestDrive's reflection helpers, and checks the resulting
 * values, layout or callbacks. The tests share no state. The recursive Find helper is what lets
 * the diagnosis-row test reach combo boxes nested inside the list.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using fenmevik.Common;
using fenmevik.Common.OriginalControl;
using Xunit;

namespace fenmevik.Tests
{
    public class ControlsTests
    {
        // Resources.resx の全項目 (画像・アイコン・文字列) が読める
        [Fact]
        public void EveryResourceLoads()
        {
            // Reflection over the generated resource class takes each static non-public property
            // whose type is Bitmap, Icon or string, so resources of any other type are not
            // counted.
            var props = typeof(Properties.Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(Bitmap) || p.PropertyType == typeof(Icon) || p.PropertyType == typeof(string)).ToList();
            // The count is pinned, so adding or removing a resource of these three types fails
            // here until the number is changed.
            Assert.Equal(75, props.Count);
            foreach (var p in props)
            {
                object v = p.GetValue(null);
                // The property name is the failure message. For a Bitmap or Icon, ToString gives
                // the type name, so only a string resource can fail the empty check.
                Assert.True(v != null && v.ToString() != "", p.Name);
                // OpenFileDialog.Filter は「説明|パターン」の組
                if (p.Name.StartsWith("FILTER_"))
                    Assert.True(((string)v).Split('|').Length % 2 == 0, p.Name);
            }
        }

        /// <summary>
        /// Depth-first walk of the control tree: each child is yielded if it is a T, followed by
        /// its own descendants. A parent therefore comes before its children, siblings keep their
        /// Controls order, and c itself is never included.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control c) where T : Control
        {
            return c.Controls.Cast<Control>().SelectMany(x => (x is T ? new[] { (T)x } : new T[0]).Concat(Find<T>(x)));
        }

        // 診断行の系統名・判定コンボ: 選んだ値が行番号つきで通知される (判定は ○0 △1 ×2)
        [Fact]
        public void SindanRowCombosReportSelection()
        {
            var list = new ipanel_list_sindan();
            list.Add_Sindan("パワートレイン", 0, "P0001", "a");
            list.Add_Sindan("ボディ", 2, "B0001", "b");
            list.UpdateListSindanInfo();
            var names = new List<string>();
            var statuses = new List<int>();
            // The callbacks are set after the rows are built, so only the selections made below
            // are recorded. Each entry packs the row in with the value: the name is prefixed by
            // the row index, and the status becomes row*10+status.
            list.ItemSystemNameChanged = (i, name) => names.Add(i + name);
            list.ItemStatusChanged = (i, st) => statuses.Add(i * 10 + st);

            DiagReportComboBox[] combos = Find<DiagReportComboBox>(list).ToArray(); // 行ごとに 系統名, 判定
            // There are two combos per row, system name then status, so row 1's are at indexes 2
            // and 3. Row 1 was added as ボディ with status 2 (×).
            Assert.Equal(4, combos.Length);
            Assert.Equal("ボディ", combos[2].imagedComboBox.Text);
            Assert.Equal(2, combos[3].imagedComboBox.SelectedIndex);

            combos[2].imagedComboBox.SelectedIndex = 1;
            combos[1].imagedComboBox.SelectedIndex = 2;
            combos[3].imagedComboBox.SelectedIndex = 1;
            // Traced: combos[2] (row 1 name) set to 1 reports "1シャーシ". combos[1] (row 0 status)
            // set to 2 reports 0*10+2 = 2, and combos[3] (row 1 status) set to 1 reports 1*10+1 =
            // 11.
            Assert.Equal(new[] { "1シャーシ" }, names);
            Assert.Equal(new[] { 2, 11 }, statuses);
        }

        // The title bar's minimise button with no active form (Mono without a window manager) minimises its own form
        [Fact]
        public void MinimiseWithNoActiveFormMinimisesTheTitleBarsForm()
        {
            var title = new ipanel_title("t", null, false, false, false, false, true);
            var form = new Form();
            form.Controls.Add(title);
            // The form is never shown, so there is no active form: this is the case the minimise
            // handler must cover.
            Assert.Null(Form.ActiveForm);
            // The private handler is called through reflection because the unshown button cannot
            // be clicked.
            TestDrive.Call(title, "BtnMinimized_Click", null, System.EventArgs.Empty);
            Assert.Equal(FormWindowState.Minimized, form.WindowState);
        }

        // A message line wider than the default box (an error with a path) widens the box and the text area with it
        [Fact]
        public void LongMessageWidensTheBoxAndItsText()
        {
            var msg = new imessage("", "INS QRコードリーダー起動時にエラーが発生しました。\r\n\r\nエラー：Could not find a part of the path \"C:\\Gscan\\INSQRCodeReader\\INSQRCodeReader.exe\".", imessage.iIMessageButtons.OK);
            Label text = TestDrive.Get<Label>(msg, "lblMessage");
            Assert.True(msg.Width > Program.GetDpiWidth(msg.DEFAULT_WIDTH));
            // PreferredWidth is the width the label needs for its text, so a narrower label would
            // cut off the path. Both widths are in the message.
            Assert.True(text.Width >= text.PreferredWidth, text.Width + " < " + text.PreferredWidth);
        }

        // A control that wraps to a new row and is taller than the row it left puts the next row below itself
        [Fact]
        public void HscrollPlacesEachRowBelowTheTallestOfTheRowBefore()
        {
            var scroll = new ihscroll { Size = new Size(300, 400) };
            Control low = new Label { Size = new Size(100, 20) }, tall = new Label { Size = new Size(150, 60) }, next = new Label { Size = new Size(150, 20) };
            scroll.Controls.Add(low);
            scroll.Controls.Add(tall);
            scroll.Controls.Add(next);
            // No layout call is made, so the placement checked here is the one applied as each
            // label is added. The message lists all three bounds to show where each label landed.
            Assert.True(tall.Top >= low.Bottom && next.Top >= tall.Bottom, low.Bounds + " " + tall.Bounds + " " + next.Bounds);
        }

        [Fact]
        public void DiagReportComboBox1ListsAndSelects()
        {
            // With two items added and SizeRecalculate run, the box must still select by text and
            // empty out. FindString returns the first item whose text begins with the string, here
            // index 1, and Text then shows that item.
            var box = new DiagReportComboBox1 { bDownButtonLongHeight = true, Size = new Size(670, 30) };
            box.comboBox.Items.Add(new ComboBoxItem("サンプル 0"));
            box.comboBox.Items.Add(new ComboBoxItem("サンプル 1"));
            box.SizeRecalculate();
            box.comboBox.SelectedIndex = box.comboBox.FindString("サンプル 1");
            Assert.Equal(1, box.comboBox.SelectedIndex);
            Assert.Equal("サンプル 1", box.comboBox.Text);
            box.comboBox.Items.Clear();
            Assert.Equal(0, box.comboBox.Items.Count);
        }
    }
}
