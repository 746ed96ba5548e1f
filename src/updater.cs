/*
 * Checks for application updates, starts the external updater, and migrates the local database
 * after an update. The constructor first picks the update server, where a local
 * TestEnvironment.txt overrides the default host and path. It then reads the installed version
 * from Updater\UpdateInfo.txt and the latest version from the server's UpdateInfo.txt, sets
 * has_newerversion, and caches a newer version in NewVersion.txt. Every version file holds three
 * lines: a dotted major.minor.dev version, a date and a time. launch passes the arguments built
 * during server selection to the updater program.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Security.Cryptography;

namespace fenmevik
{
    class updater
    {
        /// <summary>
        /// Default host, path and file name of the server's version file; CheckTestServer builds
        /// the updater arguments from them unless the test file supplies its own host and path.
        /// </summary>
        private static string HOSTINFO = "www.updates.example";
        private static string FILE_UPDATEPATH = "/update/fenmevik";
        private static string FILE_UPDATEINFO = "UpdateInfo.txt";
        /// <summary>
        /// External updater executable that launch starts.
        /// </summary>
        private static string FILE_UPDATER = Common.Data.MapPath(Common.Data.PathApplication() + "\\Updater\\K-Updater.exe");
        /// <summary>
        /// URL that check_version_from_server actually fetches; it stays empty until
        /// CheckTestServer sets it, so CheckTestServer has to run first, as the constructor does.
        /// </summary>
        private static string REALUPDATEINFO = "";
        private static string SERVER_UPDATEINFO = "https://updates.example/update/fenmevik/UpdateInfo.txt";
        /// <summary>
        /// Shared by the reachability request in netcheck and the version request in
        /// check_version_from_server.
        /// </summary>
        private static int TIME_OUT = 5000;  // アップデートチェックのタイムアウト [ms]
        /// <summary>
        /// Installed version, in the three-line layout (version, date, time).
        /// </summary>
        private string TEXT_FILE_VERSION = Common.Data.MapPath(Common.Data.PathApplication() + "\\Updater\\UpdateInfo.txt");
        /// <summary>
        /// Cache of the latest server version, written only when that version is newer and read
        /// back by reload_version_file and after a failed request.
        /// </summary>
        private string TEXT_FILE_NEWVERSION = Common.Data.MapPath(Common.Data.PathApplication() + "\\Updater\\NewVersion.txt");
        /// <summary>
        /// When this file exists, its first line is used as the host and its second line as the
        /// path in place of the defaults.
        /// </summary>
        private string TEXT_TEST_PATH = Common.Data.MapPath(Common.Data.PathApplication() + "\\TestEnvironment.txt");
        private string TEXT_ERROR_NETWORK = "アップデートチェックをキャンセルしました。";
        public bool IsTestServer = false;
        /// <summary>
        /// Command line for the updater, built by CheckTestServer.
        /// </summary>
        private string paramLaunchUpdater;
        public bool has_newerversion = false;
        /// <summary>
        /// The three fields below are set only by check_version_from_server, from the installed
        /// version.
        /// </summary>
        public int version_major;
        public int version_minor;
        public int version_dev;
        public string version_current;
        public string date_current;
        public string time_current;
        public string version_newer;
        public string date_newer;
        public string time_newer;
        /// <summary>
        /// Set before the updater is started and reset only if starting it throws.
        /// </summary>
        public bool mbUpdating = false;
        public string date_string_current { get { return date_current + " " + time_current; } }
        public string date_string_newer { get { return date_newer + " " + time_newer; } }
        /// <summary>
        /// One parsed version file; the numeric parts are what comparisons use.
        /// </summary>
        public class version
        {
            public string strVersion;
            public string strDate;
            public string strTime;
            public int nMajor;
            public int nMinor;
            public int nDev;
            /// <summary>
            /// Parsed date and time, not read by CheckNew or CheckSame.
            /// </summary>
            private DateTime time;
            /// <summary>
            /// Reads the first three lines; a shorter file gives null lines, and FromString then
            /// fails when it splits the version.
            /// </summary>
            public static version FromFile(string strPath)
            {
                FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                StreamReader sr = new StreamReader(fs);
                string tmpVersion = sr.ReadLine();
                string tmpDate = sr.ReadLine();
                string tmpTime = sr.ReadLine();
                sr.Close();
                fs.Close();

                return FromString(tmpVersion, tmpDate, tmpTime);
            }
            /// <summary>
            /// Splits on '.' and needs at least three integer parts; any extra parts are ignored.
            /// For example, "0.1.05" gives 0, 1 and 5. int.Parse and DateTime.Parse throw on
            /// malformed text, and the date is parsed with the current culture.
            /// </summary>
            public static version FromString(string strVersion, string strDate, string strTime)
            {
                string[] str_version = strVersion.Split('.');
                int major = int.Parse(str_version[0]);
                int minor = int.Parse(str_version[1]);
                int dev = int.Parse(str_version[2]);

                version vtmp = new version();
                vtmp.nMajor = major;
                vtmp.nMinor = minor;
                vtmp.nDev = dev;
                vtmp.time = DateTime.Parse(strDate + " " + strTime);
                vtmp.strVersion = strVersion;
                vtmp.strDate = strDate;
                vtmp.strTime = strTime;
                return vtmp;
            }
            /// <summary>
            /// True only when the argument is strictly newer, comparing major, then minor, then
            /// dev. For example, this 1.2.3 against 1.3.0 is decided at minor (3 &gt; 2) and gives
            /// true. Equal versions give false, and because the parts are numbers, 0.1.10 counts as
            /// newer than 0.1.9.
            /// </summary>
            public bool CheckNew(updater.version version)
            {
                bool tmp = false;
                if (version.nMajor > this.nMajor)
                {
                    tmp = true;
                }
                else if (version.nMajor < this.nMajor)
                {
                    tmp = false;
                }
                else if (version.nMinor > this.nMinor)
                {
                    tmp = true;
                }
                else if (version.nMinor < this.nMinor)
                {
                    tmp = false;
                }
                else if (version.nDev > this.nDev)
                {
                    tmp = true;
                }
                else if (version.nDev < this.nDev)
                {
                    tmp = false;
                }
                else
                    tmp = false;

                return tmp;
            }
            /// <summary>
            /// Compares the numbers only, so "0.1.05" and "0.1.5" match, and date and time are
            /// ignored.
            /// </summary>
            public bool CheckSame(updater.version version)
            {
                if (version.nMajor == this.nMajor && version.nMinor == this.nMinor && version.nDev == this.nDev)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// The presence of Temp\UpdateInfo.txt marks an update that still needs its database
        /// migration; that file records the version installed before the update.
        /// </summary>
        public static void database_updater()
        {
            if (File.Exists(Common.Data.MapPath("c:\\INS\\fenmevik\\Temp\\UpdateInfo.txt")))
            {
                version ver_crnt = version.FromFile(Common.Data.MapPath("c:\\INS\\fenmevik\\temp\\UpdateInfo.txt"));
                version ver_updater = version.FromFile(Common.Data.MapPath("c:\\INS\\fenmevik\\Updater\\UpdateInfo.txt"));

                // Exact string matches, so a version written as "0.1.5" would not match here.
                if (ver_updater.strVersion.Equals("0.1.02") ||
                    ver_updater.strVersion.Equals("0.1.03") ||
                    ver_updater.strVersion.Equals("0.1.04") ||
                    ver_updater.strVersion.Equals("0.1.05"))
                {
                    // Coming from 0.1.00, the database saved under Temp\0.1.00 first overwrites
                    // the live one, if that copy exists, and then it is migrated.
                    if (ver_crnt.strVersion.Equals("0.1.00"))
                    {
                        if (File.Exists(Common.Data.MapPath("c:\\INS\\fenmevik\\Temp\\0.1.00\\fenmevik.db3")))
                        {
                            File.Copy(Common.Data.MapPath("c:\\INS\\fenmevik\\Temp\\0.1.00\\fenmevik.db3"), Common.Data.MapPath("c:\\INS\\fenmevik\\fenmevik.db3"), true);
                        }
                        kksdb db = new kksdb();
                        SqliteReturn rtn = db.update_database_0_1_02();
                        // A failed migration returns before the marker is deleted, so the next
                        // call tries again.
                        if (rtn != SqliteReturn.OK)
                        {
                            Common.imessage imessage = new Common.imessage(
                                                                            "",
                                                                            "ソフトアップデートを行った際、データ移植が失敗されました。",
                                                                            Common.imessage.iIMessageButtons.OK);
                            imessage.ShowDialog();
                            return;
                        }
                        File.Delete(Common.Data.MapPath("c:\\INS\\fenmevik\\temp\\UpdateInfo.txt"));
                    }
                    else if (ver_crnt.strVersion.Equals("0.1.01"))
                    {
                        kksdb db = new kksdb();
                        SqliteReturn rtn = db.update_database_0_1_02();
                        if (rtn != SqliteReturn.OK)
                        {
                            Common.imessage imessage = new Common.imessage(
                                                                            "",
                                                                            "ソフトアップデートを行った際、データ移植が失敗されました。",
                                                                            Common.imessage.iIMessageButtons.OK);
                            imessage.ShowDialog();
                            return;
                        }
                        File.Delete(Common.Data.MapPath("c:\\INS\\fenmevik\\temp\\UpdateInfo.txt"));
                    }
                    // Also clears the marker when the previous version is neither 0.1.00 nor
                    // 0.1.01; when the updater version is not listed, the marker stays.
                    File.Delete(Common.Data.MapPath("c:\\INS\\fenmevik\\temp\\UpdateInfo.txt"));
                }
            }
        }

        /// <summary>
        /// The order matters: CheckTestServer sets the URL that the version check requests. A
        /// failing check is only shown in a message box, and the object keeps whatever fields were
        /// set before the failure.
        /// </summary>
        public updater()
        {
            IsTestServer = CheckTestServer();

            try
            {
                check_version_from_server();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        /// <summary>
        /// Returns true and uses the test file's host and path when the file exists; otherwise it
        /// uses the defaults. Either way it sets both REALUPDATEINFO and paramLaunchUpdater.
        /// </summary>
        public bool CheckTestServer()
        {
            if (File.Exists(TEXT_TEST_PATH))
            {
                // These initial values are replaced by the file's first two lines; a missing line
                // reads as null, which concatenates as an empty string.
                string tmpHOST = "updates.example";
                string tmpPATH = "/update/testtesttest";
                FileStream fsTest = new FileStream(TEXT_TEST_PATH, FileMode.Open, FileAccess.Read, FileShare.Read);
                StreamReader srTest = new StreamReader(fsTest);
                tmpHOST = srTest.ReadLine();
                tmpPATH = srTest.ReadLine();
                srTest.Close();
                fsTest.Close();
                // Produces "/host H /path P /file UpdateInfo.txt /version V /date D /time T" from
                // the version fields as they stand at this call.
                paramLaunchUpdater = "/host " + tmpHOST + " /path " + tmpPATH + " /file " + FILE_UPDATEINFO + " /version " + version_current + " /date " + date_current + " /time " + time_current;
                REALUPDATEINFO = "https://" + tmpHOST + tmpPATH + "/" + FILE_UPDATEINFO;
                return true;
            }
            else
            {
                REALUPDATEINFO = SERVER_UPDATEINFO;
                paramLaunchUpdater = "/host " + HOSTINFO + " /path " + FILE_UPDATEPATH + " /file " + FILE_UPDATEINFO + " /version " + version_current + " /date " + date_current + " /time " + time_current;
                return false;
            }

        }
        /// <summary>
        /// Returns 0 once the process has started, without waiting for it, and -1 when
        /// Process.Start throws.
        /// </summary>
        public int launch()
        {
            try
            {
                mbUpdating = true;  // 更新中
                
                Process.Start(FILE_UPDATER, paramLaunchUpdater);
            }
            catch (Exception)
            {
                mbUpdating = false; // 更新ファイル実行失敗
                MessageBox.Show("アップデートソフトを実行できません。");
                return -1;
            }

            return 0;
        }
        /// <summary>
        /// A reachability test: requests the root of the test host, or of the default host, and
        /// only checks that a response arrives. The body is never read, and any exception,
        /// including a timeout, is shown and returns false. The security-protocol setting applies
        /// to the whole process.
        /// </summary>
        public static bool netcheck()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            Encoding enc = Encoding.UTF8;
            
            // TestEnvironment.txt があればそのサーバー (CheckTestServer と同じ)
            string test = Common.Data.MapPath(Common.Data.PathApplication() + "\\TestEnvironment.txt");
            WebRequest wrq = WebRequest.Create(File.Exists(test) ? "https://" + File.ReadAllLines(test)[0] + "/" : "https://updates.example/");
            wrq.Timeout = TIME_OUT;
            try
            {
                WebResponse wrs = wrq.GetResponse();
                Stream st = wrs.GetResponseStream();
                StreamReader sr = new StreamReader(st, enc);
                sr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            return true;
        }
        public void check_version_from_server()
        {
            string str_bcs = "", str_blp = "";
            try
            {
                str_bcs = SystemInformation.PowerStatus.BatteryChargeStatus.ToString();
                str_blp = SystemInformation.PowerStatus.BatteryLifePercent.ToString();
            }
            catch (NotImplementedException) { } /* 電源情報の無い環境(Mono) */
            bool b_sn = SystemInformation.Network;

            // Installed version first; a missing or unreadable file throws out of this method.
            FileStream fs = new FileStream(this.TEXT_FILE_VERSION, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader sr = new StreamReader(fs);
            version_current = sr.ReadLine();
            date_current = sr.ReadLine();
            time_current = sr.ReadLine();
            sr.Close();
            fs.Close();

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            Encoding enc = Encoding.UTF8;
            
            // The server file has the same three-line layout as the local one.
            WebRequest wrq = WebRequest.Create(REALUPDATEINFO);
            wrq.Timeout = TIME_OUT;
            try
            {
                WebResponse wrs = wrq.GetResponse();
                Stream st = wrs.GetResponseStream();
                StreamReader sr2 = new StreamReader(st, enc);
                version_newer = sr2.ReadLine();
                date_newer = sr2.ReadLine();
                time_newer = sr2.ReadLine();
                sr2.Close();
            }
            catch (WebException ex)
            {
                MessageBox.Show(REALUPDATEINFO + "\r\n" + ex.ToString());
                WebExceptionStatus webExceptionStatus1 = ex.Status;
                Common.imessage m = new Common.imessage("", TEXT_ERROR_NETWORK, Common.imessage.iIMessageButtons.OK);
                m.ShowDialog();
                bool b = File.Exists(this.TEXT_FILE_NEWVERSION);
                
                if (has_newerversion)
                {
                    FileStream fsnew = new FileStream(this.TEXT_FILE_NEWVERSION, FileMode.Open, FileAccess.Read, FileShare.Read);
                    sr = new StreamReader(fsnew);
                    version_newer = sr.ReadLine();
                    date_newer = sr.ReadLine();
                    time_newer = sr.ReadLine();
                    sr.Close();
                    fsnew.Close();
                }
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }


            // The same major, minor, dev order as version.CheckNew. For example, installed 0.1.05
            // against server 0.2.00 is decided at minor (2 > 1), and has_newerversion becomes
            // true.
            string[] str_version_current = this.version_current.Split('.');
            string[] str_version_newer = this.version_newer.Split('.');
            int i_str_version_current_major = int.Parse(str_version_current[0]);
            int i_str_version_current_minor = int.Parse(str_version_current[1]);
            int i_str_version_current_dev = int.Parse(str_version_current[2]);
            this.version_major = i_str_version_current_major;
            this.version_minor = i_str_version_current_minor;
            this.version_dev = i_str_version_current_dev;
            int i_str_version_newer_major = int.Parse(str_version_newer[0]);
            int i_str_version_newer_minor = int.Parse(str_version_newer[1]);
            int i_str_version_newer_dev = int.Parse(str_version_newer[2]);

            if (i_str_version_newer_major > i_str_version_current_major)
            {
                has_newerversion = true;
            }
            else if (i_str_version_newer_major < i_str_version_current_major)
            {
                has_newerversion = false;
            }
            else if (i_str_version_newer_minor > i_str_version_current_minor)
            {
                has_newerversion = true;
            }
            else if (i_str_version_newer_minor < i_str_version_current_minor)
            {
                has_newerversion = false;
            }
            else if (i_str_version_newer_dev > i_str_version_current_dev)
            {
                has_newerversion = true;
            }
            else if (i_str_version_newer_dev < i_str_version_current_dev)
            {
                has_newerversion = false;
            }
            else
            {
                has_newerversion = false;
            }

            // Caches the newer server version so that reload_version_file and later offline checks
            // can see it without the network.
            if (has_newerversion)
            {
                FileStream fsnew = null;
                if (File.Exists(TEXT_FILE_NEWVERSION))
                {
                    fsnew = new FileStream(this.TEXT_FILE_NEWVERSION, FileMode.Open);
                }
                else
                {
                    fsnew = new FileStream(this.TEXT_FILE_NEWVERSION, FileMode.Create);
                }
                StreamWriter srnew = new StreamWriter(fsnew);
                srnew.WriteLine(this.version_newer);
                srnew.WriteLine(this.date_newer);
                srnew.WriteLine(this.time_newer);
                srnew.Flush();
                srnew.Close();
                fsnew.Close();
            }
        }
        public void reload_version()
        {
        }
        /// <summary>
        /// Recomputes has_newerversion from local files only, with no network request, and unlike
        /// check_version_from_server leaves version_major, version_minor and version_dev unchanged.
        /// </summary>
        public void reload_version_file()
        {
            FileStream fsnew = new FileStream(this.TEXT_FILE_VERSION, FileMode.Open, FileAccess.Read, FileShare.Read);
            StreamReader sr = new StreamReader(fsnew);
            version_current = sr.ReadLine();
            date_current = sr.ReadLine();
            time_current = sr.ReadLine();
            sr.Close();
            fsnew.Close();
            if (File.Exists(TEXT_FILE_NEWVERSION))
            {
                fsnew = new FileStream(this.TEXT_FILE_NEWVERSION, FileMode.Open, FileAccess.Read, FileShare.Read);
                sr = new StreamReader(fsnew);
                version_newer = sr.ReadLine();
                date_newer = sr.ReadLine();
                time_newer = sr.ReadLine();
                sr.Close();
                fsnew.Close();
            }
            else
            {
                // With no cache, "0.0.01" parses to 0.0.1, which counts as newer only than an
                // installed 0.0.0.
                version_newer = "0.0.01";
                date_newer = "1900-01-01";
                time_newer = "12:00:00";
            }
            // The same comparison as in check_version_from_server, on the installed version and
            // the cached or fallback one.
            string[] str_version_current = this.version_current.Split('.');
            string[] str_version_newer = this.version_newer.Split('.');
            int i_str_version_current_major = int.Parse(str_version_current[0]);
            int i_str_version_current_minor = int.Parse(str_version_current[1]);
            int i_str_version_current_dev = int.Parse(str_version_current[2]);
            int i_str_version_newer_major = int.Parse(str_version_newer[0]);
            int i_str_version_newer_minor = int.Parse(str_version_newer[1]);
            int i_str_version_newer_dev = int.Parse(str_version_newer[2]);

            if (i_str_version_newer_major > i_str_version_current_major)
            {
                has_newerversion = true;
            }
            else if (i_str_version_newer_major < i_str_version_current_major)
            {
                has_newerversion = false;
            }
            else if (i_str_version_newer_minor > i_str_version_current_minor)
            {
                has_newerversion = true;
            }
            else if (i_str_version_newer_minor < i_str_version_current_minor)
            {
                has_newerversion = false;
            }
            else if (i_str_version_newer_dev > i_str_version_current_dev)
            {
                has_newerversion = true;
            }
            else if (i_str_version_newer_dev < i_str_version_current_dev)
            {
                has_newerversion = false;
            }
            else
            {
                has_newerversion = false;
            }
        }
    }
}
