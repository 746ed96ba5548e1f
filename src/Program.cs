using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.Diagnostics;

using System.Management;
using System.Security.Principal;
using Microsoft.VisualBasic;

namespace fenmevik
{
    internal static class Program
    {
        public const int REIWA = 2019;
        /// <summary>
        /// GDI export that returns one capability of a device context, selected by one of the
        /// DeviceCap index values.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("gdi32.dll")]
        public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
        /// <summary>
        /// GDI capability indexes: VERTRES is the logical screen height, DESKTOPVERTRES the
        /// physical height, and LOGPIXELSX/LOGPIXELSY the pixels per logical inch.
        /// </summary>
        public enum DeviceCap
        {
            VERTRES = 10,
            LOGPIXELSX = 88,
            LOGPIXELSY = 90,
            DESKTOPVERTRES = 117,
        }
        
        /// <summary>
        /// Device ids returned by GetTabletType and stored in mTabletType. There are gaps: 3 has no
        /// constant but is returned in test mode, and -1 means a PC.
        /// </summary>
        public static int  TABLET_TYPE_TECLAST = 0;
        public static int TABLET_TYPE_HP_PRO_10_EE = 1;
        public static int TABLET_TYPE_INTEL = 2;
        public static int TABLET_TYPE_LIVA = 4;
        public static int TABLET_TYPE_INTEL2 = 5;
        public static int TABLET_TYPE_PS = 6;
        public static int TABLET_TYPE_EPSON = 8;
        public static int TABLET_TYPE_SURFACEGO = 9;
        public static int TABLET_TYPE_SURFACEGO2 = 10;

        /// <summary>
        /// Adapter product names; GetMacAddress returns a MAC only for an adapter whose ProductName
        /// equals one of these exactly.
        /// </summary>
        private static string MAC_ADDRESS_TECLAST = "Realtek RTL8723BS Wireless LAN 802.11n SDIO Network Adapter";
        private static string MAC_ADDRESS_HP_PRO_10_EE = "Broadcom 802.11abgn Wireless SDIO Adapter";
        /// <summary>
        /// Compared with == (exact, case-sensitive) to Win32_BaseBoard.Manufacturer. The last two
        /// entries hold the same value, so only the model tells them apart.
        /// </summary>
        private static string MANUFACTURER_TECLAST = "Inter Support Co.,Ltd.";
        private static string MANUFACTURER_HP_PRO_10_EE = "Hewlett-Packard";
        private static string MANUFACTURER_INTEL = "Hampoo";
        private static string MANUFACTURER_LIVA = "AMI Corporation";
        private static string MANUFACTURER_INTEL2 = "Insyde";
        private static string MANUFACTURER_PS = "INET";
        private static string MANUFACTURER_EPSON = "EPSON DIRECT CORP.";
        private static string MANUFACTURER_SURFACEGO = "Microsoft Corporation";
        private static string MANUFACTURER_SURFACEGO2 = "Microsoft Corporation";
        /// <summary>
        /// Compared exactly to Win32_BaseBoard.Product; the two entries that share a model string
        /// are told apart only by their manufacturer string.
        /// </summary>
        private static string MODEL_TECLAST = "s-Pad";
        private static string MODEL_HP_PRO_10_EE = "8046";

        private static string MODEL_INTEL = "Cherry Trail CR";
        private static string MODEL_LIVA = "Default string";
        private static string MODEL_INTEL2 = "Cherry Trail CR";
        private static string MODEL_PS = "$J101Z";
        private static string MODEL_EPSON = "JE94";
        private static string MODEL_SURFACEGO = "Surface Go";
        private static string MODEL_SURFACEGO2 = "Surface Go 2";


        /// <summary>
        /// When true and no device matches, GetTabletType returns 3 and leaves forpc false. Main
        /// also skips the paired-device and registration gates.
        /// </summary>
        public static bool test = false;
        /// <summary>
        /// Set true by GetTabletType when no device matches and test is false. It halves
        /// SCALING_FACTOR, selects the PC wording, skips the tablet-mode registry read and turns on
        /// the password gate.
        /// </summary>
        public static bool forpc = false;
        public static bool endoscope = false;
        /// <summary>
        /// In this class it is only read, as one more bypass of the paired-device and registration
        /// gates in Main.
        /// </summary>
        public static bool liva = false;
        /// <summary>
        /// Set by GetTabletType only when one of its last two device branches matches.
        /// </summary>
        public static bool surfacego = false;
        public static bool Heisei = false;
        /// <summary>
        /// Stays -1 until Main stores GetTabletType's result. getScalingFactor and GetScalingSize
        /// branch on it, so they rely on that assignment having happened.
        /// </summary>
        public static int mTabletType = -1;
        public static bool mbNoItemSystemPassMarkPrint = false;

        /// <summary>
        /// user32 window helpers, exposed publicly.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        public static extern bool ShowWindow(IntPtr handle, int nCmdShow);

        /* 
         * 製造元、機種の取得
         * 引数: なし
         * 戻値: 成功時は、製造元、機種
         */
        private static int GetTabletType()
        {
            // If WMI throws NotImplementedException, all three strings stay empty. No device
            // branch can then match, and the test/forpc fallback decides the result.
            string mac_address = "", manufacturer = "", model = "";
            try
            {
                mac_address = GetMacAddress();
                manufacturer = GetManufacturer();
                model = GetModel();
            }
            catch (NotImplementedException) { } /* WMIの無い環境(Mono)はタブレット以外 */

            /* タブレットの種類を調査 */
            if (mac_address != "" && manufacturer == MANUFACTURER_TECLAST && model == MODEL_TECLAST)
            {
                return TABLET_TYPE_TECLAST;
            }
            if (mac_address != "" && manufacturer == MANUFACTURER_HP_PRO_10_EE && model == MODEL_HP_PRO_10_EE)
            {
                return TABLET_TYPE_HP_PRO_10_EE;
            }
            if (mac_address != "" && manufacturer == MANUFACTURER_PS && model == MODEL_PS)
            {
                return TABLET_TYPE_PS;
            }
            // These two branches don't require a matching network adapter, so mac_address may be
            // empty here.
            if (manufacturer == MANUFACTURER_SURFACEGO && model == MODEL_SURFACEGO)
            {
                surfacego = true;
                return TABLET_TYPE_SURFACEGO;
            }
            if (manufacturer == MANUFACTURER_SURFACEGO2 && model == MODEL_SURFACEGO2)
            {
                surfacego = true;
                return TABLET_TYPE_SURFACEGO2;
            }

            // Fallback when no device matched. With test false it flags a PC and returns -1. With
            // test true it returns 3, which no constant names, so getScalingFactor uses its
            // height-based branch for both results.
            if (!test)
            {
                forpc = true;
                return -1;
            }
            else
            {
                forpc = false;
                return 3;
            }
        }

        /// <summary>
        /// Queries every Win32_NetworkAdapter and returns the MACAddress of the first adapter whose
        /// ProductName matches one of the two adapter names; it returns "" when none matches.
        /// </summary>
        private static string GetMacAddress()
        {
            string result = "";

            ManagementObjectSearcher mos_nic = new ManagementObjectSearcher("Select * from Win32_NetworkAdapter");
            if (mos_nic != null)
            {
                foreach (ManagementObject myObject in mos_nic.Get())
                {
                    /* 機種名を取得 */
                    object product_name = myObject.GetPropertyValue("ProductName");
                    /* MACアドレスを取得 */
                    object mac_address = myObject.GetPropertyValue("MACAddress");
                    string product = product_name.ToString();

                    if (product == MAC_ADDRESS_TECLAST || product == MAC_ADDRESS_HP_PRO_10_EE)
                    {
                        result = mac_address.ToString();
                        break;
                    }
                }
            }

            return result;
        }

        /*
         * 製造元の取得
         * 引数：なし
         * 戻り値：製造元
         */
        private static string GetManufacturer()
        {
            string result = "";

            ManagementObjectSearcher mos_bsb = new ManagementObjectSearcher("Select * from Win32_BaseBoard");
            if (mos_bsb != null)
            {
                foreach (ManagementObject myObject in mos_bsb.Get())
                {
                    /* 製造元を取得 */
                    object manufacturer = myObject.GetPropertyValue("Manufacturer");
                    string manufacturer_str = manufacturer.ToString();
                    result = manufacturer_str;
                }
            }

            return result;
        }

        /*
         * 機種の取得
         * 引数：なし
         * 戻り値：機種
         */
        private static string GetModel()
        {
            string result = "";

            ManagementObjectSearcher mos_bsb = new ManagementObjectSearcher("Select * from Win32_BaseBoard");
            if (mos_bsb != null)
            {
                foreach (ManagementObject myObject in mos_bsb.Get())
                {
                    /* 機種を取得 */
                    object model = myObject.GetPropertyValue("Product"); ;
                    string model_str = model.ToString();

                    result = model_str;
                }
            }

            return result;
        }

        /*
        * グローバル変数
        */
        public static float SCALING_FACTOR = 1.0f;
        /// <summary>
        /// Screen height / 1440, set only in getScalingFactor's fallback branch, otherwise 1.
        /// Example: 1080 / 1440 = 0.75, and dividing by it enlarges SCALING_FACTOR by a third.
        /// </summary>
        public static float KAIZOUDO = 1;
        /// <summary>
        /// Primary-screen width / 1024 and height / 768 after the screen.dat reduction. Each axis
        /// scales independently, so aspect ratio is not kept by the helpers that use them.
        /// </summary>
        public static double SCREEN_RATIO_X = 1.0f;
        public static double SCREEN_RATIO_Y = 1.0f;
        /// <summary>
        /// getScalingFactor resets this to 1.0, so in the helpers' products it leaves the result
        /// unchanged.
        /// </summary>
        public static float DPI_RATIO = 1.0f;

        /// <summary>
        /// DPIの取得
        /// 引数: なし
        /// 戻値: 成功時は、DPI（９６、１２０、１４４）
        /// </summary>
        public static float getScalingFactor()
        {
            // The HDC from GetHdc is released before the Graphics is disposed; the catch covers
            // runtimes without gdi32.
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            IntPtr desktop = g.GetHdc();
            try
            {
            int logicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.VERTRES);
            int physicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.DESKTOPVERTRES);
            float LogicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.LOGPIXELSX);
            float PhysicalScreenHeight = GetDeviceCaps(desktop, (int)DeviceCap.LOGPIXELSY);
            }
            catch (EntryPointNotFoundException) { } /* gdi32の無い環境(Mono) */
            g.ReleaseHdc(desktop);
            g.Dispose();

            /* 常時１ */
            DPI_RATIO = 1.0f;
            /* スクリーンサイズ比計算 */
            Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;

            /* 表示領域の表示倍率設定取得 */
            string path = fenmevik.Common.Data.MapPath(@"C:\INS\fenmevik\Temp\screen.dat");
            string line_c = "";
            string line_e = "";
            try
            {
                var stream = new System.IO.FileStream(path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                var reader = new System.IO.StreamReader(stream);
                // Two lines are read, but only the second one (line_e) selects the reduction
                // below.
                line_c = reader.ReadLine();
                line_e = reader.ReadLine();

                reader.Close();
                stream.Close();
            }
            catch (Exception e)
            {
                line_c = "";
                line_e = "";
            }

            /* 下記文字で記載されている場合は、調整無し */
            float scroll_ratio_c = 1.0f;
            // Exact string match: "1" gives 0.75 and "2" gives 0.5. "", "0", a null missing line
            // (it matches no case and falls to default) or any other text such as " 1" gives 1.0.
            switch (line_e)
            {
                // 調整無しは下記  
                case "":
                    scroll_ratio_c = 1.0f;
                    break;
                // 調整無しは下記  
                case "0":
                    scroll_ratio_c = 1.0f;
                    break;
                // 下記は75％に調整        
                case "1":
                    scroll_ratio_c = 0.75f;
                    break;
                // 下記は50％に調整        
                case "2":
                    scroll_ratio_c = 0.5f;
                    break;
                default:
                    scroll_ratio_c = 1.0f;
                    break;
            }

            var bound = System.Windows.Forms.Screen.GetBounds(new Point(0, 0));
            // Example at 1920x1080 with no reduction: X = 1.875 and Y = 1.40625, so the smaller Y
            // becomes SCALING_FACTOR. With "1" the results are X = 1.40625 and Y = 1.0546875.
            SCREEN_RATIO_X = bounds.Width * scroll_ratio_c / 1024;
            SCREEN_RATIO_Y = bounds.Height * scroll_ratio_c / 768;
            /* どちらか小さい方を採用 */
            SCALING_FACTOR = SCREEN_RATIO_X <= SCREEN_RATIO_Y ? (float)SCREEN_RATIO_X : (float)SCREEN_RATIO_Y;
            // The minimum is taken again before halving, so the PC halving applies exactly once.
            // Example: 1.40625 becomes 0.703125.
            if (forpc)
            {
                SCALING_FACTOR = SCREEN_RATIO_X <= SCREEN_RATIO_Y ? (float)SCREEN_RATIO_X : (float)SCREEN_RATIO_Y;
                SCALING_FACTOR = SCALING_FACTOR / 2.0f;
            }
            /* 画像サイズ調整（タブレットの時は、1024*768） */
            if (mTabletType == TABLET_TYPE_TECLAST)
            {
                SCALING_FACTOR = SCALING_FACTOR / 2.0f;
            }
            else if (mTabletType == TABLET_TYPE_HP_PRO_10_EE)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.0f;
            }
            else if (mTabletType == TABLET_TYPE_INTEL)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.25f;
            }
            else if (mTabletType == TABLET_TYPE_LIVA)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.5f;
            }
            else if (mTabletType == TABLET_TYPE_INTEL)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.25f;
            }
            else if (mTabletType == TABLET_TYPE_PS)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.0f;
            }
            else if (mTabletType == TABLET_TYPE_EPSON)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.0f;
            }
            else if (mTabletType == TABLET_TYPE_SURFACEGO)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.5f;
            }
            else if (mTabletType == TABLET_TYPE_SURFACEGO2)
            {
                SCALING_FACTOR = SCALING_FACTOR / 1.5f;
            }
            else
            {
                // Reached for -1, 3 and any id without its own branch. A 1440-pixel-tall screen
                // leaves the factor unchanged. Example, a 1080p PC: 0.703125 / 0.75 = 0.9375.
                int height = Screen.PrimaryScreen.Bounds.Height;
                int width = Screen.PrimaryScreen.Bounds.Width;

                /* 1440に余計に大きくなるので、1440時に改造度合を対応 */
                KAIZOUDO = (float)height / 1440;
                /* この値で割る事で、文字が見やすい大きさになる感じ */
                SCALING_FACTOR = SCALING_FACTOR / KAIZOUDO;
            }

            return DPI_RATIO;
        }

        /*
         * 指定された値にDPI倍率を掛けた値を返します
        */
        public static Padding GetDpiPadding(Padding padding)
        {
            // Left and Right scale by SCREEN_RATIO_X, Top and Bottom by SCREEN_RATIO_Y, and the
            // int cast truncates. Example: Padding(10) at 1920x1080 gives Left 18 (from 18.75) and
            // Top 14 (from 14.0625).
            Padding new_padding = new Padding((int)(padding.Left * DPI_RATIO * SCREEN_RATIO_X),
                                        (int)(padding.Top * DPI_RATIO * SCREEN_RATIO_Y),
                                        (int)(padding.Right * DPI_RATIO * SCREEN_RATIO_X),
                                        (int)(padding.Bottom * DPI_RATIO * SCREEN_RATIO_Y));
            return new_padding;
        }
        /*
           * 指定された値にform倍率を掛けた値を返します
         */
        public static System.Drawing.Size GetWindowSize(System.Drawing.Size size)
        {
            // The same arithmetic as GetDpiSize: each axis by its own screen ratio, truncated
            // toward zero.
            System.Drawing.Size new_size = new System.Drawing.Size((int)(size.Width * DPI_RATIO  * SCREEN_RATIO_X),
                                      (int)(size.Height * DPI_RATIO * SCREEN_RATIO_Y));
            return new_size;
        }

        /*
         * 指定された値にDPI倍率を掛けた値を返します
         */
        public static System.Drawing.Size GetDpiSize(System.Drawing.Size size)
        {
            // Example: Size(1024,768) at 1920x1080 becomes 1920x1080, filling the screen; a
            // 1024x600 source becomes 1920x843.
            System.Drawing.Size new_size = new System.Drawing.Size((int)(size.Width * DPI_RATIO * SCREEN_RATIO_X),
                                      (int)(size.Height * DPI_RATIO * SCREEN_RATIO_Y));
            return new_size;
        }

        /*
         * 指定された値にSCALING_FACTOR倍率を掛けた値を返します
         */
        public static System.Drawing.Size GetScalingSize(System.Drawing.Size size)
        {
            // Both axes use the single SCALING_FACTOR, so aspect ratio is kept. The two branches
            // that multiply by 2 undo the halving in getScalingFactor. Example, a 1080p PC:
            // 100x100 × 0.9375 × 2 gives 187x187.
            if (mTabletType == TABLET_TYPE_TECLAST)
            {
                System.Drawing.Size new_size = new System.Drawing.Size((int)(size.Width * SCALING_FACTOR * 2),
                                      (int)(size.Height * SCALING_FACTOR * 2));
                return new_size;
            }
            else if (forpc)
            {
                System.Drawing.Size new_size = new System.Drawing.Size((int)(size.Width * SCALING_FACTOR * 2),
                                      (int)(size.Height * SCALING_FACTOR * 2));
                return new_size;
            }
            else
            {
                System.Drawing.Size new_size = new System.Drawing.Size((int)(size.Width * SCALING_FACTOR),
                                      (int)(size.Height * SCALING_FACTOR));
                return new_size;
            }
        }

        public static Point GetDpiPoint(Point P1)
        {
            // X and Y scale independently by the screen ratios, the same way GetDpiPadding scales
            // its edges.
            Point new_point = new Point((int)(P1.X * DPI_RATIO * SCREEN_RATIO_X),
                                        (int)(P1.Y * DPI_RATIO * SCREEN_RATIO_Y));
            return new_point;
        }

        public static int GetDpiHeight(int pixValue)
        {
            // Vertical counterpart of GetDpiWidth: multiplies by SCREEN_RATIO_Y and truncates.
            return (int)(pixValue * DPI_RATIO * SCREEN_RATIO_Y);
        }

        public static int GetScalingHeight(int nWidth, System.Drawing.Size size)
        {
            // Gives the height that keeps size's aspect ratio at width nWidth, with no screen
            // ratio applied. Example: width 200 for a 400x300 size gives 150.
            return (int)((float)(size.Height * nWidth) / (float)size.Width);
        }

        public static int GetDpiWidth(float pixValue)
        {
            // Takes a float so that already-fractional values are scaled before the single
            // truncation to int.
            return (int)(pixValue * DPI_RATIO * SCREEN_RATIO_X);
        }

        public static void PlaySound(string soundFilePath)
        {
            // Play returns without waiting for the sound to finish; the path is used as given.
            System.Media.SoundPlayer player = new System.Media.SoundPlayer(soundFilePath);

            player.Play();
        }

        /// <summary>
        /// Written only by UpdateModeFromRegistry: once at startup and again on each WMI
        /// registry-change event.
        /// </summary>
        private static bool mIsTabletMode = false;
        public static bool IsTabletMode
        {
            get
            {
                return mIsTabletMode;
            }
        }

        /// <summary>
        /// Assigned in Main only after the watcher is built. The ?. on each later exit handles the
        /// case where creation failed and this is still null.
        /// </summary>
        public static ManagementEventWatcher managementEventWatcher;
        private static void ManagementEventWatcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            // The event's own data is ignored; the value is read again from the registry.
            UpdateModeFromRegistry();
        }

        private static void UpdateModeFromRegistry()
        {
            // On a PC the registry isn't read, so mIsTabletMode stays false. On other devices, 1
            // sets the flag and any other number, including the 0 default for a missing value,
            // clears it.
            if(!forpc) {
                int i = (int)Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Microsoft\Windows\CurrentVersion\ImmersiveShell",
                                              "TabletMode", 0);
                if (i == 1)
                {
                    mIsTabletMode = true;
                }
                else
                {
                    mIsTabletMode = false;
                }
            }
        }

        /// <summary>
        /// GetRegisterredStatus produces only Error, Arrived and Registerred.
        /// </summary>
        private enum RegisterStatus
        {
            Error = -1,
            Arrived = 0,
            Shipping = 1,
            Registerred = 2,
            MaintenanceRequired = 100
        }

        private static RegisterStatus GetRegisterredStatus()
        {
            RegisterStatus result = RegisterStatus.Error;
            // Uses the view matching the OS bitness, so a 32-bit process on 64-bit Windows reads
            // the 64-bit key. A missing key or value leaves Error; the value 1 gives Registerred
            // and any other integer gives Arrived.
            RegistryKey local_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            if (local_key != null)
            {
                RegistryKey product_key = local_key.OpenSubKey(@"SOFTWARE\INS\G-scanTab");
                if (product_key != null)
                {
                    object T_temp = product_key.GetValue("TAB_Product_Regist");
                    if (T_temp != null)
                    {
                        int T = int.Parse(T_temp.ToString());
                        if (T == 1)
                        {
                            result = RegisterStatus.Registerred;
                        }
                        else
                        {
                            result = RegisterStatus.Arrived;
                        }
                    }
                }
            }
            return result;
        }

        public static void SetPowerTurnOffFasterOption()
        {
            // The key is opened writable in the view matching the OS bitness. If it can't be
            // opened, nothing is written and no error is shown.
            RegistryKey local_key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            if (local_key != null)
            {
                RegistryKey power_key = local_key.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Session Manager\Power", true);
                if (power_key != null)
                {
                    // 1：高速スタートアップの指定を行わない場合
                    // 0：高速スタートアップの指定を行う場合
                    power_key.SetValue("HiberbootEnabled", 0);
                }
            }
        }

        /// <summary>
        /// Main calls DoBackup just before the database updater and the main context.
        /// </summary>
        public static fenmevik.Backup.DataBackup dataBackup = new fenmevik.Backup.DataBackup();
        [STAThread]
        static void Main()
        {
            /* 顧客管理ソフト　二重起動禁止 */
            Process[] processes = Process.GetProcessesByName("fenmevik");
            // The list includes this process, so a count above one means another instance is
            // running; this one then exits silently.
            if (processes != null && processes.Length > 1)
            {
                return;
            }
            // This must stay ahead of getScalingFactor, which reads the mTabletType and forpc
            // values set here.
            mTabletType = GetTabletType();
            var he = mTabletType;
            var res = getScalingFactor();
            // Starts regasm and goes on without waiting for it to finish.
            DmoFlipRegister();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // .NET's exception dialog for an uncaught exception: Mono shows none off Windows and ends the program.
            Application.ThreadException += (s, e) => { if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort) Application.Exit(); };
            // The initial read, so the flag is right before the watcher reports any change.
            UpdateModeFromRegistry();

            // チェック表示
            using (INSSQLiteNet con = new INSSQLiteNet(fenmevik.Common.Data.MapPath(@"c:\INS\fenmevik\check.db3")))
            {
                if (con != null)
                {
                    // CallbackChecked runs once per row and sets bChecked. With no rows, bChecked
                    // stays false and the agreement loop below starts.
                    int num = con.ExcuteReader("SELECT checked FROM checked", CallbackChecked);
                }
            }
            if (bChecked == false)
            {
                // Each pass offers the agreement; Cancel exits. Otherwise the agreement window is
                // shown and the table is queried again, and the loop repeats until a non-empty
                // checked value is stored.
                do
                {
                    fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "G-scanTab顧客管理ソフトをご使用頂くには、\r\n使用承諾契約書に同意が必要です。", fenmevik.Common.imessage.iIMessageButtons.OKCANCEL);
                    if (forpc)
                    {
                        mes = new fenmevik.Common.imessage("", "顧客管理ソフトをご使用頂くには、\r\n使用承諾契約書に同意が必要です。", fenmevik.Common.imessage.iIMessageButtons.OKCANCEL);
                    }
                    // The OK button is relabeled, so OK opens the agreement window rather than
                    // accepting outright.
                    mes.strOK = "契約書を読む";
                    mes.MessageAlign = ContentAlignment.MiddleCenter;
                    DialogResult dr = mes.ShowDialog();
                    if (dr == DialogResult.Cancel) { return; }
                    window_syodaku win = new window_syodaku(null);
                    win.ShowDialog();
                    using (INSSQLiteNet con = new INSSQLiteNet(fenmevik.Common.Data.MapPath(@"c:\INS\fenmevik\check.db3")))
                    {
                        if (con != null)
                        {
                            int num = con.ExcuteReader("SELECT checked FROM checked", CallbackChecked);
                        }
                    }
                } while (bChecked == false);
            }

            /*
             * Windowsの高速スタートアップを無効にする
             */
            SetPowerTurnOffFasterOption();
            WindowsIdentity winId = WindowsIdentity.GetCurrent();
            bool hasUser;
            // Mono throws from User. The watcher query below needs User.Value again, which throws
            // inside its try, so no watcher is started there.
            try { hasUser = winId != null && winId.User != null; }
            catch (NotImplementedException) { hasUser = winId != null; } /* Mono */
            if (hasUser)
            {
                try
                {
                    // The event provider watches HKEY_USERS, so the current user's SID selects the
                    // subtree. The doubled backslashes are escapes inside the WQL string literal.
                    ManagementEventWatcher watcher = new ManagementEventWatcher(
                        new EventQuery(string.Format(
                                "SELECT * FROM RegistryValueChangeEvent " +
                                "WHERE Hive='HKEY_USERS' " +
                                @"AND KeyPath='{0}\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\ImmersiveShell' " +
                                @"AND ValueName='TabletMode'", winId.User.Value)));
                    managementEventWatcher = watcher;
                    watcher.EventArrived += new EventArrivedEventHandler(ManagementEventWatcher_EventArrived);
                    watcher.Start();
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // With no current identity, an error dialog is shown and startup stops.
                fenmevik.Common.imessage sassperkazu = new fenmevik.Common.imessage("", "エラーが発生しました。", fenmevik.Common.imessage.iIMessageButtons.OK);
                sassperkazu.ShowDialog();
                return;
            }
            /*
             * GVCI存在チェック
             */
            bool gvci_preserves = false;
            // Looks through every PnP device for a name that starts with the five-character prefix
            // tested below; one match anywhere sets gvci_preserves.
            ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * from Win32_PnPEntity");
            try
            {
            if (mos != null)
            {
                foreach (ManagementObject myObject in mos.Get())
                {
                    string pnp_name = "";
                    string pnp_status = "";
                    bool pnp_check;
                    // A null Name or Status stays "", and any exception while reading resets both,
                    // so that device fails the prefix test.
                    try
                    {
                        object tmp_name = myObject.GetPropertyValue("Name");
                        object tmp_status = myObject.GetPropertyValue("Status");
                        if (tmp_name != null)
                        {
                            pnp_name = myObject.GetPropertyValue("Name").ToString();
                        }
                        if (tmp_status != null)
                        {
                            pnp_status = myObject.GetPropertyValue("Status").ToString();
                        }
                    }
                    catch(NullReferenceException e)
                    {
                        pnp_name = "";
                        pnp_status = "";
                    }
                    catch (Exception e)
                    {
                        pnp_name = "";
                        pnp_status = "";

                    }
                    pnp_check = (pnp_status == "OK" || pnp_status == "Degraded" || pnp_status == "Pred Fail");

                    // The name must be longer than the prefix itself: the prefix plus "1234" sets
                    // the flag, but the bare five characters don't.
                    if (pnp_name.Length > 5 && pnp_name.Substring(0, 5).Equals("GVCI-"))
                    {
                        string serial = pnp_name.Substring(5, pnp_name.Length - 5);
                        gvci_preserves = true;
                    }   
                }
            }
            }
            catch (NotImplementedException) { } /* WMIの無い環境(Mono) */

            if(gvci_preserves == false)
            {
                // A missing device blocks startup only when forpc, test and liva are all false.
                if(!forpc && !test && !liva) {
                    MessageBox.Show("GVCIがペアリングされていません。");
                    return;
                }
            }
            /*
             * G-scanTabの登録確認
             */
            //仮設で評価版は登録していなくてもデータベースを使用できるようにする。
            if (GetRegisterredStatus() != RegisterStatus.Registerred && !forpc && !test && !liva)
            {
                fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "G-scan Tabの登録を行ってから実行できます。\r\nOKボタンを押すとG-scanTabを起動します。", fenmevik.Common.imessage.iIMessageButtons.OKCANCEL);
                DialogResult dr = mes.ShowDialog();
                if (dr == DialogResult.OK)
                {

                    if (!File.Exists(fenmevik.Common.Data.PathGscanTabLauncherFile())) {
                        fenmevik.Common.imessage mes2 = new fenmevik.Common.imessage("", "G-scan Tabが正しくインストールされていません。", fenmevik.Common.imessage.iIMessageButtons.OK);
                        mes2.ShowDialog();
                        return;
                    }
                    ProcessStartInfo processStartInfo = new ProcessStartInfo();

                    processStartInfo.FileName = fenmevik.Common.Data.PathGscanTabLauncherFile();
                    processStartInfo.WorkingDirectory = fenmevik.Common.Data.PathGscanMainBin();
                    try
                    {
                        Process.Start(processStartInfo);
                    }
                    catch (Exception e) {
                        
                    }

                }
                managementEventWatcher?.Stop();
                return;
            }
            /* PCパスワードがあるかを検査するよ */
            if(forpc)
            {
                string password = "";
                string pass_path = fenmevik.Common.Data.MapPath(@"C:\INS\fenmevik\Temp\pass.dat");
                // If the file has only a password line, ReadLine makes start null. Then neither
                // the setup branch nor the "0" branch below runs, and no password is asked.
                string start = "0";
                try
                {
                    var stream = new System.IO.FileStream(pass_path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                    var reader = new System.IO.StreamReader(stream);
                    password = reader.ReadLine();
                    start = reader.ReadLine();

                    reader.Close();
                    stream.Close();
                }
                catch (Exception e)
                {
                    password = "";
                }
                /* ファイルが無い、もしくはパスワードの行がなし、パスワードからっぽの場合はパスワードないよ */
                if(password == "" || password == null)
                {
                    fenmevik.Common.imessage mes = new fenmevik.Common.imessage("", "パスワードの設定を行ってから実行できます。\r\nOKボタンを押すと設定画面に移行します。", fenmevik.Common.imessage.iIMessageButtons.OKCANCEL);
                    DialogResult dr = mes.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        bool flag = false;
                        // Loops until a valid password is saved. Empty input, which InputBox
                        // returns on cancel, or any ASCII or full-width space counts as invalid
                        // and offers retry or exit.
                        while(flag == false){
                            string value;
                            bool space_flag = false;
                            value = Microsoft.VisualBasic.Interaction.InputBox("パスワードを入力して下さい。スペースは無効です。", "顧客管理ソフト for PC","",-1,-1);
                            if(value.Contains(" ") || value.Contains("　")) {
                                space_flag = true;
                            }
                            if(value == "" || value == null || space_flag == true) {
                                mes = new fenmevik.Common.imessage("", "パスワードが無効です。パスワードにスペースを含めないで下さい。\nOKボタンで再入力、キャンセルボタンで顧客管理ソフトを終了します。", fenmevik.Common.imessage.iIMessageButtons.OKCANCEL);
                                DialogResult dr2 = mes.ShowDialog();
                                if(dr2 == DialogResult.Cancel) {
                                    managementEventWatcher?.Stop();
                                    return;
                                }
                            }
                            else {
                                try
                                {
                                    // Writes the password and a "0" start flag, so the next launch
                                    // asks for this password. A write failure ends startup.
                                    var stream = new System.IO.FileStream(pass_path, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                                    System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
                                    writer.WriteLine(value);
                                    writer.WriteLine("0");

                                    writer.Close();
                                    stream.Close();
                                }
                                catch (Exception e)
                                {
                                    mes = new fenmevik.Common.imessage("", "パスワードが設定されませんでした。顧客管理ソフトを終了します。", fenmevik.Common.imessage.iIMessageButtons.OK);
                                    mes.ShowDialog();
                                    managementEventWatcher?.Stop();
                                    return;
                                }
                                mes = new fenmevik.Common.imessage("", "パスワードを設定しました。", fenmevik.Common.imessage.iIMessageButtons.OK);
                                mes.ShowDialog();
                                flag = true;
                            }
                        }
                    }
                    else {
                        managementEventWatcher?.Stop();
                        return;
                    }
                        
                }
                else if(start == "0" )
                {
                    /* パスワードを入力して下さい。 */
                    fenmevik.Common.imessage mess = new fenmevik.Common.imessage("", "パスワードを入力して下さい。", fenmevik.Common.imessage.iIMessageButtons.OK);
                    mess.ShowDialog();
                    bool flag = false;
                    while (flag == false){
                        string value;
                        bool space_flag = false;
                        value = Microsoft.VisualBasic.Interaction.InputBox("パスワードを入力して下さい。スペースは無効です。", "顧客管理ソフト for PC", "", -1, -1);
                        if (value.Contains(" ") || value.Contains("　"))
                        {
                            space_flag = true;
                        }
                        if (value == "" || value == null || space_flag == true || value != password)
                        {
                            mess = new fenmevik.Common.imessage("", "パスワードが異なります。正しいパスワードかどうか確認をして下さい。\nOKボタンで再入力、キャンセルボタンで顧客管理ソフトを終了します。", fenmevik.Common.imessage.iIMessageButtons.OKCANCEL);
                            DialogResult dr2 = mess.ShowDialog();
                            if (dr2 == DialogResult.Cancel)
                            {
                                managementEventWatcher?.Stop();
                                return;
                            }
                        }
                        else
                        {
                            flag = true;
                        }
                    }

                }
            }
            /* 起動前の最後に、そのデータが入れ替わった時に、アップデータを行う */
            dataBackup.DoBackup();
            updater.database_updater();
            {
                // If the context reports an update in progress, Run is skipped and the program
                // ends; the watcher is stopped once the message loop returns or is skipped.
                var context = new SindanContext();
                /* アップデートをかけた時には起動できないように */
                if (context.updater.mbUpdating == false)
                {
                    Application.Run(context);
                }
                managementEventWatcher?.Stop();
            }
        }

        /// <summary>
        /// Written only by CallbackChecked, and read by Main's agreement loop.
        /// </summary>
        private static bool bChecked = false;
        private static string strChecked = "";
        /// <summary>
        /// チェック確認
        /// </summary>
        /// <param name="reader"></param>
        private static void CallbackChecked(System.Data.SQLite.SQLiteDataReader reader)
        {
            try
            {
                strChecked = reader["checked"].ToString();

            }
            catch
            {
                strChecked = "";
            }
            if (strChecked.Equals(""))
            {
                bChecked = false;
            }
            else
            {
                bChecked = true;
            }
        }

        /// <summary>
        /// TeclastのDMO Flipファイルのregister
        /// Touch keyboardで必要なもので、desktop modeであっても
        /// tablet化して、タッチキーボードがでるようにするものです
        /// リソースを使うかどうか迷ったので、dll配置、RegAsmで行いました。
        /// </summary>
        private static void DmoFlipRegister()
        {
            // Runs regasm /codebase on DmoFlip.dll in the executable's folder, with no window and
            // without waiting. It uses the fixed 32-bit v4.0.30319 Framework folder, and a start
            // failure is ignored.
            Process process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = @"C:\Windows\Microsoft.NET\Framework\v4.0.30319\regasm.exe",
                    Arguments = "/nologo /codebase \"" + Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath) + "\\" + "DmoFlip.dll" + "\"",
                    UseShellExecute = false,
                    RedirectStandardOutput = false,
                    CreateNoWindow = true
                }
            };

            try
            {
                process.Start();
            }
            catch (System.ComponentModel.Win32Exception) { } /* regasmの無い環境(Mono) */

            /* 起動したら、なにもしないで、処理を戻す */
        }

        /// <summary>
        /// A public, shared slot for the current top form.
        /// </summary>
        public static System.Windows.Forms.Form currentTopForm = null;//カルテの不具合先呼び出し用

        /// <summary>
        /// タブレットモード時に、キーボード端末を有効化する
        /// </summary>
        private static void EnableKeyboardInDesktopMode()
        {
            // Writes DWORD 1 under the current user's touch-keyboard key.
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\TabletTip\1.7", @"EnableDesktopModeAutoInvoke", 1, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Public switch, true by default.
        /// </summary>
        public static bool bShowCarInfoHistory = true;//車両情報履歴の呼び出しの制御
        /// <summary>
        /// Public slot for a report window instance, null until assigned.
        /// </summary>
        public static window_report_0_1_02 blankWindowReport = null;//window_reportクラスのインスタンス(空白入力において呼び出される)
    }
}
