/*
 * Makes versioned copies of a database file and mirrors a data-files folder into a backup folder.
 * DoBackup runs the database step first and the folder copy second, and both rely on the
 * constructor having created the backup folders. The database step finds the highest six-digit
 * counter among the existing backups. It skips copying when the newest backup is byte-identical to
 * the live file. Otherwise it writes a timestamped copy with the next counter and deletes copies
 * that fall 100 or more counters behind. The folder copy only adds files that are not yet present
 * in the backup tree.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.IO;
using System.Data.SQLite;

namespace fenmevik.Backup
{
    public class DataBackup
    {
        private string mstrDbFilePath = fenmevik.Common.Data.MapPath(@"C:\INS\fenmevik\fenmevik.db3");
        private string mstrDbBackupFolder = fenmevik.Common.Data.MapPath(@"C:\INS\fenmevik\Backup\DB");
        private string mstrDbBackupFilePath = fenmevik.Common.Data.MapPath(@"C:\INS\fenmevik\Backup\DB\fenmevik.db3");
        private string mstrDataFilesFolder = fenmevik.Common.Data.MapPath(@"C:\INS\fenmevik\Files");
        private string mstrDataFilesBackupFolder = fenmevik.Common.Data.MapPath(@"C:\INS\fenmevik\Backup\Files");

        public DataBackup()
        {
            // CreateDirectory does nothing when the folder already exists, so constructing this
            // class again is harmless; GetFiles in FenmevikDbBackup needs the folder to exist.
            Directory.CreateDirectory(mstrDbBackupFolder);
            Directory.CreateDirectory(mstrDataFilesBackupFolder);
        }

        public void DoBackup()
        {
            this.FenmevikDbBackup();
            this.DataFilesBackup();
        }

        private void FenmevikDbBackup()
        {
            DirectoryInfo di = new DirectoryInfo(this.mstrDbBackupFolder);
            FileInfo[] fileList;

            // The listing is taken once, before copying, so the cleanup loop below never sees the
            // new backup.
            fileList = di.GetFiles();

            int nFileNoMax = 0;
            string strFileNameMax = null;
            foreach( FileInfo fi in fileList)
            {
                // The counter is the last six characters of the name, and int.Parse throws on any
                // file here whose name does not end in six digits. With no files, nFileNoMax stays
                // 0 and the first copy gets 000001.
                int nFileNo = int.Parse(fi.Name.Substring(fi.Name.Length - 6));
                if(nFileNo>nFileNoMax)
                {
                    nFileNoMax = nFileNo;
                    strFileNameMax = fi.FullName;
                }
            }

            // When the newest backup matches the live database byte for byte, neither a copy nor a
            // cleanup happens.
            if (strFileNameMax != null && File.Exists(strFileNameMax) && FileCompare(this.mstrDbFilePath, strFileNameMax))
            {
                return;
            }

            DateTime dtNow = DateTime.Now;
            // The name is the live file's name plus _YYYY_MM_DD-hh.mm.ss and the next counter, so
            // a highest counter of 41 gives the suffix .000042. File.Copy without overwrite throws
            // if that name already exists.
            string strDestFile = fenmevik.Common.Data.MapPath(this.mstrDbBackupFolder + @"\fenmevik.db3")
                + "_" + dtNow.Year.ToString("D4")
                + "_" + dtNow.Month.ToString("D2")
                + "_" + dtNow.Day.ToString("D2")
                + "-" + dtNow.Hour.ToString("D2")
                + "." + dtNow.Minute.ToString("D2")
                + "." + dtNow.Second.ToString("D2")
                + "." + (nFileNoMax+1).ToString("D6");
            File.Copy(this.mstrDbFilePath, strDestFile);

            // After the increment this equals the new copy's counter. At 151, files numbered 51
            // and below are deleted and 52 through 151 remain, which keeps 100 counters.
            nFileNoMax++;
            foreach (FileInfo fi in fileList)
            {
                int nFileNo = int.Parse(fi.Name.Substring(fi.Name.Length - 6));
                if (nFileNo <= (nFileNoMax-100))
                {
                    File.Delete(fi.FullName);
                }
            }
        }

        private void DataFilesBackup()
        {
            DirectoryCopy(this.mstrDataFilesFolder, this.mstrDataFilesBackupFolder, true);
        }

        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            // Throws when the source is missing; because DoBackup calls this second, the database
            // copy has already been made by then.
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // Destination files that already exist are left as they are even if the source
                // changed, so the backup only gains new names.
                if (!File.Exists(temppath))
                {
                    file.CopyTo(temppath, false);
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // Recurses with the same flag, mirroring the whole tree depth first.
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        private bool FileCompare(string file1, string file2)
        {
            // Identical path strings count as equal without opening either file.
            if (file1 == file2)
            {
                return true;
            }

            int file1byte;
            int file2byte;

            FileStream fs1 = new FileStream(file1, FileMode.Open, FileAccess.Read);
            FileStream fs2 = new FileStream(file2, FileMode.Open, FileAccess.Read);

            // Unequal lengths decide the result at once; equal lengths also mean both streams
            // reach end (-1) together in the loop.
            if (fs1.Length != fs2.Length)
            {
                fs1.Close();
                fs2.Close();
                return false;
            }

            do
            {
                file1byte = fs1.ReadByte();
                file2byte = fs2.ReadByte();
            }
            while ((file1byte == file2byte) && (file1byte != -1));

            fs1.Close();
            fs2.Close();

            // Zero only when the loop ended with both reads at -1, meaning every byte matched.
            return ((file1byte - file2byte) == 0);
        }
    }
}
