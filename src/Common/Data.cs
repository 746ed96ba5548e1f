/*
 * Maps the fixed Windows-style paths the program uses onto the local file system, and supplies the
 * fixed name, prefecture and maker lists. Every path getter passes its literal through MapPath. On
 * Windows the literal comes back unchanged. Elsewhere it is rebuilt under the drive folder, with
 * each existing segment matched ignoring case, and the file system is queried again on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace fenmevik.Common
{
    /// <summary>
    /// パスと固定リスト
    /// </summary>
    public static class Data
    {
        /// <summary>
        /// Windows ではそのまま返す。それ以外ではドライブ (C:\ 等) を環境変数 FENMEVIK_DRIVE のフォルダ
        /// (未設定ならカレント) に置き、\ を / にし、既存の名前は大文字小文字を問わず探す。
        /// </summary>
        public static string MapPath(string path)
        {
            if (Path.DirectorySeparatorChar == '\\')
                return path;
            string p = path.Replace('\\', '/');
            // Only a leading letter, colon and slash counts as a drive. Example with
            // FENMEVIK_DRIVE set to /srv/d/: C:\INS\fenmevik\Temp becomes C:/INS/fenmevik/Temp,
            // then /srv/d plus /INS/fenmevik/Temp gives /srv/d/INS/fenmevik/Temp. The trailing
            // slash is trimmed so no double slash appears.
            if (p.Length >= 3 && char.IsLetter(p[0]) && p[1] == ':' && p[2] == '/')
                p = (Environment.GetEnvironmentVariable("FENMEVIK_DRIVE") ?? Directory.GetCurrentDirectory()).TrimEnd('/') + p.Substring(2);
            // An absolute path splits with an empty first segment, and a trailing separator gives
            // an empty last one. Both are kept, so the joined result starts and ends as the input
            // did.
            string[] names = p.Split('/');
            string dir = "";
            for (int i = 0; i < names.Length; i++)
            {
                // A segment is looked up only if its parent folder exists and the exact name is
                // missing as file or folder. The first entry equal to it ignoring case replaces
                // it; otherwise the name stays. Once a folder is missing, later segments stay as
                // written. An empty prefix stands for the current directory.
                if (names[i] != "" && Directory.Exists(dir == "" ? "." : dir) && !File.Exists(dir + names[i]) && !Directory.Exists(dir + names[i]))
                    names[i] = Directory.EnumerateFileSystemEntries(dir == "" ? "." : dir).Select(Path.GetFileName)
                        .FirstOrDefault(n => string.Equals(n, names[i], StringComparison.OrdinalIgnoreCase)) ?? names[i];
                dir += names[i] + "/";
            }
            return string.Join("/", names);
        }

        public static string PathApplication() { return MapPath(@"C:\INS\fenmevik"); }
        public static string PathKKSDBPath() { return MapPath(@"C:\INS\fenmevik\fenmevik.db3"); }
        public static string PathTemp() { return MapPath(@"C:\INS\fenmevik\Temp"); }
        public static string PathFiles() { return MapPath(@"C:\INS\fenmevik\Files"); }
        public static string PathLogoFile() { return MapPath(@"C:\INS\fenmevik\Temp\LOGO.png"); }
        public static string PathUpdateInfoFile() { return MapPath(@"C:\INS\fenmevik\Updater\UpdateInfo.txt"); }
        public static string PathIMGFolder() { return MapPath(@"C:\INS\fenmevik\UserImages"); }
        // 診断機ソフトのフォルダ
        public static string PathGscanMainBin() { return MapPath(@"C:\Gscan\MainBin"); }
        public static string PathGscanTabLauncherFile() { return MapPath(@"C:\Gscan\MainBin\GscanTabLauncher.exe"); }
        public static string PathDTCFolder() { return MapPath(@"C:\Gscan\Data\DTC"); }
        public static string PathG2RFolder() { return MapPath(@"C:\Gscan\Data\G2R"); }
        public static string PathPictureFolder() { return MapPath(@"C:\Gscan\Data\Picture"); }

        public static string NameApp() { return "顧客管理ソフト"; }

        public static IEnumerable<string> AddressList()
        {
            // Forty-seven entries in a fixed order; each call builds a new array.
            return new string[] {
                "北海道", "青森県", "岩手県", "宮城県", "秋田県", "山形県", "福島県",
                "茨城県", "栃木県", "群馬県", "埼玉県", "千葉県", "東京都", "神奈川県",
                "新潟県", "富山県", "石川県", "福井県", "山梨県", "長野県", "岐阜県", "静岡県", "愛知県",
                "三重県", "滋賀県", "京都府", "大阪府", "兵庫県", "奈良県", "和歌山県",
                "鳥取県", "島根県", "岡山県", "広島県", "山口県",
                "徳島県", "香川県", "愛媛県", "高知県",
                "福岡県", "佐賀県", "長崎県", "熊本県", "大分県", "宮崎県", "鹿児島県", "沖縄県" };
        }

        // 全角 (登録時に全角へ変換されるメーカー名と一致させる)
        public static IEnumerable<string> MakerList()
        {
            // Fourteen entries; each call builds a new array.
            return new string[] {
                "トヨタ", "レクサス", "日産", "ホンダ", "マツダ", "スバル", "三菱", "スズキ", "ダイハツ",
                "いすゞ", "日野", "三菱ふそう", "ＵＤトラックス", "光岡" };
        }
    }
}
