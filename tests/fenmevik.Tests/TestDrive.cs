using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace fenmevik.Tests
{
    /// <summary>
    /// A temporary drive folder laid out by setup/install.sh and named in FENMEVIK_DRIVE, reflection on the
    /// screens' private members, and the controls of a form.
    /// </summary>
    static class TestDrive
    {
        public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The checkout's root (the folder that holds setup/).</summary>
        public static string Root()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "setup", "install.sh")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }

        public static string Make()
        {
            string drive = Path.Combine(Path.GetTempPath(), "fenmevik-" + Guid.NewGuid().ToString("N"));
            using (Process p = Process.Start(new ProcessStartInfo("sh", "\"" + Path.Combine(Root(), "setup", "install.sh") + "\" \"" + drive + "\"") { UseShellExecute = false }))
                p.WaitForExit();
            Environment.SetEnvironmentVariable("FENMEVIK_DRIVE", drive);
            return drive;
        }

        public static void Remove(string drive)
        {
            try { Directory.Delete(drive, true); } catch (IOException) { }
        }

        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        public static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetField(name, Any) == null)
                t = t.BaseType;
            return (T)t.GetField(name, Any).GetValue(o);
        }

        public static IEnumerable<Control> All(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>
        /// A left click in the middle of a grid cell (row -1: the column header) as Mono's X11 driver hands
        /// it to the control: WM_LBUTTONDOWN, then WM_LBUTTONUP, through WndProc.
        /// </summary>
        public static void Click(DataGridView grid, int column, int row)
        {
            Rectangle r = grid.GetCellDisplayRectangle(column, row, false);
            IntPtr at = (IntPtr)((r.Y + r.Height / 2) << 16 | (r.X + r.Width / 2));
            foreach (int msg in new[] { 0x201, 0x202 })
                typeof(Control).GetMethod("WndProc", Any).Invoke(grid, new object[] { Message.Create(grid.Handle, msg, (IntPtr)(msg == 0x201 ? 1 : 0), at) });
        }
    }
}
