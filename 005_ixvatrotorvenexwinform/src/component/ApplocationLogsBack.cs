/*
 * Packs the previous month's daily log files into a zip inside a BackLogsFolder subfolder of the
 * given log folder, then deletes the originals. IsChckeDateBack works out the month and a free
 * archive name. BackFiles fills a shared list with each file it put into the archive. That list
 * then decides what happens next: if it has entries the source files are deleted, and if it is
 * empty the archive itself is removed. Deletion starts only after BackFiles has saved the archive
 * and returned.
 */
using System;
using System.Collections.Generic;

using ixvatro.component;
using ixvatro.torvenex.domain;
using SharpCompress.Archives;
using SharpCompress.Archives.Zip;
using SharpCompress.Common;
using SharpCompress.Writers;


namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 前一月日志备份功能，压缩前一月日志文件并删除
    /// </summary>
    public class ApplocationLogsBack
    {
        /// <summary>
        /// The month backed up is always the one before time, whatever day time falls on. Failures
        /// creating the folder or writing the archive reach the caller. A failure deleting one
        /// source file is logged and the loop goes on.
        /// </summary>
        public static void IsChckeDateBack(DateTime time, string logFolderPath)
        {
            string filePath = logFolderPath;
            time = time.AddMonths(-1);
            // Pinning tmpTime to the last day of that month lets BackFiles loop from day 1 to
            // tmpTime.Day; for month 2 of a leap year DaysInMonth gives 29, so days 1 to 29 are
            // scanned.
            int numOfDays = DateTime.DaysInMonth(time.Year, time.Month);
            DateTime tmpTime = new DateTime(time.Year, time.Month, numOfDays);
            // The month is not zero-padded here, so month 2 of year Y gives the name Y-2.zip,
            // while the log file names inside use yyyy-MM.
            string backName = tmpTime.Year + "-" + tmpTime.Month + ".zip";
            string backFolderName = "\\BackLogsFolder\\";
            if (!System.IO.Directory.Exists(filePath + backFolderName))
            {
                System.IO.Directory.CreateDirectory(filePath + backFolderName);
            }
            if (System.IO.File.Exists(filePath + backFolderName + backName))
            {
                // When that name is taken, a counter is appended right after the month digits: if
                // Y-2.zip exists, Y-21.zip is tried, then Y-22.zip, until a free name turns up;
                // the loop has no upper bound.
                for (int i = 1; true; i++)
                {
                    string tmName = tmpTime.Year + "-" + tmpTime.Month + i + ".zip";
                    if (!System.IO.File.Exists(filePath + backFolderName + tmName))
                    {
                        backName = tmName;
                        break;
                    }
                }
            }
            List<string> backFileList = new List<string>();
            // BackFiles must finish first because its using block disposes the archive, which
            // closes the source file streams handed to it, and only then can the files below be
            // deleted.
            BackFiles(filePath, tmpTime, backName, backFolderName, backFileList);
            if (backFileList.Count > 0)
            {
                foreach (string fileName in backFileList)
                {
                    if (System.IO.File.Exists(fileName))
                    {
                        try
                        {
                            System.IO.File.Delete(fileName);
                        }
                        catch (Exception ex)
                        {
                            LogHelper.WriterLog(LogHelper.LogType.Error, "备份日志删除文件失败", ex.Message);
                        }
                    }
                }
            }
            else
            {
                // With no log files found, the archive written by BackFiles holds no entries and
                // is removed rather than left behind.
                System.IO.File.Delete(filePath + backFolderName + backName);
            }
        }

        private static void BackFiles(string filePath, DateTime tmpTime, string backName, string backFolderName, List<string> backFileList)
        {
            using (var archive = ZipArchive.Create())
            {
                System.IO.FileStream Fs = new System.IO.FileStream(filePath + backFolderName + backName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write);

                // Days run from 1 to the last day of the month; each day gives a zero-padded
                // yyyy-MM-dd prefix, for example day 7 ends in -07, and up to four files with that
                // prefix are looked for: Error, Normal, Slow and Interact.
                for (int i = 1; i <= tmpTime.Day; i++)
                {
                    string filetime = tmpTime.ToString("yyyy-MM") + "-";
                    if (i < 10)
                    {
                        filetime += "0";
                    }
                    filetime += i;
                    string fileName = filetime + "_Error.log";
                    if (System.IO.File.Exists(filePath + "\\" + fileName))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath + "\\" + fileName);
                        // The true argument hands the open read stream to the archive to close, so
                        // the file stays open until the archive is disposed; the full path is
                        // recorded for the later deletion.
                        archive.AddEntry(fileInfo.Name, fileInfo.OpenRead(), true);
                        backFileList.Add(filePath + "\\" + fileName);
                    }

                    fileName = filetime + "_Normal.log";
                    if (System.IO.File.Exists(filePath + "\\" + fileName))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath + "\\" + fileName);
                        archive.AddEntry(fileInfo.Name, fileInfo.OpenRead(), true);
                        backFileList.Add(filePath + "\\" + fileName);
                    }

                    fileName = filetime + "_Slow.log";
                    if (System.IO.File.Exists(filePath + "\\" + fileName))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath + "\\" + fileName);
                        archive.AddEntry(fileInfo.Name, fileInfo.OpenRead(), true);
                        backFileList.Add(filePath + "\\" + fileName);
                    }

                    fileName = filetime + "_Interact.log";
                    if (System.IO.File.Exists(filePath + "\\" + fileName))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(filePath + "\\" + fileName);
                        archive.AddEntry(fileInfo.Name, fileInfo.OpenRead(), true);
                        backFileList.Add(filePath + "\\" + fileName);
                    }
                }
                // All entries are compressed with Deflate and written here into the file opened
                // above; FileMode.OpenOrCreate creates it, because the caller chose a name that
                // did not exist yet.
                archive.SaveTo(Fs, CompressionType.Deflate);
                Fs.Close();
            }
        }
    }
}
