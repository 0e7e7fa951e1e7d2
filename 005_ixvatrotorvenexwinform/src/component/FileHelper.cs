/*
 * Computes MD5 digests of local files and prepares a folder's desktop.ini. GetMD5 hashes a whole
 * file in 1 MB blocks. GetSuperiorFileMd5 hashes a task's file with a block size that follows disk
 * load, then writes the digest into the task. GetQMD5 hashes only the first and last 4 MB. All
 * three produce lowercase 32-character hex. InitPelrafenRoot creates the root folder and, through
 * CreateDisktopFile, its hidden desktop.ini, while GetUploadType picks an upload mode from a
 * configured size.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using NLog;
using ixvatro.component;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.winform.component
{
    public class FileHelper
    {
        /// <summary>
        /// Disktop.ini文件名，配置文件夹缩略图
        /// </summary>
        public static readonly string DesktopIniFile = "desktop.ini";
        static NLog.Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取文件md5码
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetMD5(string fileName)
        {
            // A missing path throws ArgumentException instead of returning an empty digest.
            if (!File.Exists(fileName))
            {
                throw new ArgumentException(string.Format("<{0}>, 不存在", fileName));
            }
            string strResult = string.Empty;
            int nBufferLen = 1024 * 1024;
            byte[] buffer = new byte[nBufferLen];
            // FileShare.Read lets other readers keep the file open, but File.Open throws if
            // another handle already holds it for writing.
            using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (HashAlgorithm hasher = new MD5CryptoServiceProvider())
                {
                    int readLen = 0;
                    byte[] outbuffer = new byte[nBufferLen];
                    while ((readLen = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        // Blocks go to the hash in read order. The 10 ms pause after each one
                        // means a 100 MB file spends about one second sleeping across its 100
                        // blocks.
                        hasher.TransformBlock(buffer, 0, readLen, outbuffer, 0);
                        Thread.Sleep(10);
                    }
                    // A zero-length final block completes the digest, and Hash can only be read
                    // after this call.
                    hasher.TransformFinalBlock(buffer, 0, 0);
                    strResult = BitConverter.ToString(hasher.Hash);
                    hasher.Clear();
                }
                stream.Close();
            }
            // BitConverter produces dash-separated pairs, so dropping the dashes and lowering
            // gives the same 32-character form that GetQMD5 returns.
            strResult = strResult.Replace("-", "");
            strResult = strResult.ToLower();
            return strResult;
        }

        /// <summary>
        /// This is the drive of the application folder with its backslash removed, so "C:\" becomes
        /// "C:". It is declared before sysInfo because static initializers run in textual order and
        /// sysInfo is built from it.
        /// </summary>
        static string driveName = Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory).Replace("\\", "");
        static SystemInfo sysInfo = new SystemInfo(driveName);
        static BufferManager bufferManager = new BufferManager();
        static BufferManager outputBufferManager = new BufferManager();

        public static void GetSuperiorFileMd5(TaskEntity task)
        {
            try
            {
                // The two parts are joined by plain concatenation, so LocalPath must already end
                // with a separator. A missing file leaves the task untouched.
                string filename = task.LocalPath + task.LocalFileName;
                if (File.Exists(filename))
                {
                    string strResult = string.Empty;
                    int nBufferLen = 1024 * 1024;
                    // The block size starts at 1 MB, or at 8 KB when either disk-time reading from
                    // sysInfo is above 80.
                    if (sysInfo.GetDiskTime() > 80 || sysInfo.GetCurrentDiskTime() > 80)
                    {
                        nBufferLen = 8 * 1024;
                    }
                    int count = 0;
                    using (Stream stream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (HashAlgorithm hasher = new MD5CryptoServiceProvider())
                        {
                            int readLen = 0;

                            //declare output buffer manager

                            var outbuffer = outputBufferManager.GetBuffer(nBufferLen / 1024);
                            // GetBuffer receives the size in KB, 1024 for 1 MB or 8 for 8 KB. The
                            // loop reads buffer.Length bytes, so the array returned here sets the
                            // real block size.
                            var buffer = bufferManager.GetBuffer(nBufferLen / 1024);
                            while ((readLen = stream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                hasher.TransformBlock(buffer, 0, readLen, outbuffer, 0);
                                Thread.Sleep(10);
                                #region 调整hash计算时的buffer大小
                                // After each block the size is recomputed. Any reading above 80
                                // drops it to 8 KB; otherwise it doubles up to 1 MB and stays
                                // there, so from 8 KB it climbs through 16, 32, 64, 128, 256 and
                                // 512 to 1024 KB in seven blocks.
                                if (sysInfo.GetDiskTime() > 80 || sysInfo.GetCurrentDiskTime() > 80)
                                {
                                    nBufferLen = 8 * 1024;
                                }
                                else if (nBufferLen >= 1 * 1024 * 1024)
                                {
                                    nBufferLen = 1 * 1024 * 1024;
                                }
                                else
                                {
                                    nBufferLen *= 2;
                                }
                                buffer = bufferManager.GetBuffer(nBufferLen / 1024);
                                outbuffer = outputBufferManager.GetBuffer(nBufferLen / 1024);
                                count++;
                                #endregion
                            }
                            hasher.TransformFinalBlock(buffer, 0, 0);
                            strResult = BitConverter.ToString(hasher.Hash);
                            hasher.Clear();
                        }
                        stream.Close();
                    }
                    strResult = strResult.Replace("-", "");
                    strResult = strResult.ToLower();
                    task.FileMd5 = strResult;
                    // count is the number of blocks read, so a file finished in fewer than five
                    // reads gets an extra 20 ms pause. An empty file reads zero blocks and takes
                    // the pause too.
                    if(count<5)
                    {
                        Thread.Sleep(20);
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure FileMd5 keeps its previous value, IsCalculationMd5 is set to
                // false and the error is logged. Nothing is rethrown.
                task.IsCalculationMd5 = false;
                LogHelper.WriterLog(
                                     LogHelper.LogType.严重错误, "BaseOperation_GetSuperiorFileMd5",
                                     ex.Message);
            }
        }

        /// <summary>
        /// c#计算快速md5算法
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static string GetQMD5(string filePath)
        {
            string strResult = string.Empty;
            // 读取用于快速计算的片段的大小  
            const long QMD5_FLAG = 1048576 * 4L;
            FileInfo fi = new FileInfo(filePath);
            // Offset where the tail segment starts. For a 10 MB file it is 6 MB, and for a file
            // under 4 MB it is 0.
            long FILE_LENGTH = Math.Max(fi.Length - QMD5_FLAG, 0);
            using (FileStream sourceFile = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                int READ_MAX_COUNT = 1024 * 1024;//每次读取的字节数  
                byte[] buffer = new byte[READ_MAX_COUNT];
                MD5CryptoServiceProvider MD5Create = new MD5CryptoServiceProvider();
                MD5Create.Initialize();
                //计算文件头部  
                long QMD5_HEADER = 0;
                // Chunk lengths come from the counters alone, so the head loop always passes four
                // 1 MB chunks, 4 MB in total, to TransformBlock.
                while (QMD5_HEADER < QMD5_FLAG)
                {
                    long _READ_MAX_COUNT = READ_MAX_COUNT;
                    if ((QMD5_HEADER + _READ_MAX_COUNT) >= QMD5_FLAG)
                    {
                        _READ_MAX_COUNT = QMD5_FLAG - QMD5_HEADER;
                    }
                    sourceFile.Read(buffer, 0, Convert.ToInt32(_READ_MAX_COUNT));
                    MD5Create.TransformBlock(buffer, 0, Convert.ToInt32(_READ_MAX_COUNT), buffer, 0);
                    QMD5_HEADER += _READ_MAX_COUNT;
                }

                //计算文件尾部  
                QMD5_HEADER = 0;
                // For a 6 MB file the tail starts at 2 MB, so the bytes from 2 MB to 4 MB are
                // hashed in both the head pass and the tail pass.
                sourceFile.Position = FILE_LENGTH;
                while (QMD5_HEADER < QMD5_FLAG)
                {
                    long _READ_MAX_COUNT = READ_MAX_COUNT;
                    if ((QMD5_HEADER + _READ_MAX_COUNT) >= QMD5_FLAG)
                    {
                        _READ_MAX_COUNT = QMD5_FLAG - QMD5_HEADER;
                    }
                    sourceFile.Read(buffer, 0, Convert.ToInt32(_READ_MAX_COUNT));
                    // Only the fourth tail chunk, the one that brings the counter to 4 MB, goes
                    // through TransformFinalBlock and completes the digest that Hash is read from
                    // below.
                    if ((QMD5_HEADER + _READ_MAX_COUNT) < QMD5_FLAG)
                    {
                        MD5Create.TransformBlock(buffer, 0, Convert.ToInt32(_READ_MAX_COUNT), buffer, 0);
                    }
                    else
                    {
                        MD5Create.TransformFinalBlock(buffer, 0, Convert.ToInt32(_READ_MAX_COUNT));
                    }
                    QMD5_HEADER += _READ_MAX_COUNT;
                }

                sourceFile.Close();
                byte[] retVal = MD5Create.Hash;
                MD5Create.Clear();
                var sb = new System.Text.StringBuilder(32);
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("X2"));
                }
                strResult = sb.ToString();
                strResult = strResult.ToLower();
            }

            return strResult;
        }
        /// <summary>
        /// 初始化OatosRoot根目录
        /// </summary>
        /// <param name="locaRoot"></param>
        public static void InitPelrafenRoot(string locaRoot)
        {
            // A new folder always gets a desktop.ini. An existing folder gets one only when the
            // file is absent, so an existing desktop.ini is never overwritten.
            DirectoryInfo dicInfo = new DirectoryInfo(locaRoot);
            if (!dicInfo.Exists)
            {
                dicInfo.Create();
                CreateDisktopFile(dicInfo.FullName);
                return;
            }
            string desktopInipath = Path.Combine(dicInfo.FullName, FileHelper.DesktopIniFile);
            if (!File.Exists(desktopInipath))
            {
                CreateDisktopFile(dicInfo.FullName);
            }
        }
        /// <summary>
        /// 创建Desktop.ini文件
        /// </summary>
        /// <param name="folderName"></param>
        private static void CreateDisktopFile(string folderName)
        {
            // Explorer applies desktop.ini settings only to folders marked System or ReadOnly,
            // which is why the folder attribute is changed after the file is written.
            DirectoryInfo diFolder = new DirectoryInfo(folderName);
            string disktopiniPath = Path.Combine(folderName, FileHelper.DesktopIniFile);
            string fileContext = @"[.ShellClassInfo]" + Environment.NewLine + @"IconResource=D:\DotNet\project\ixvatro.synclient\ixvatro.synclient.winform\logo.ico,0" + Environment.NewLine;
            // Both callers reach this only when the file is absent. File.WriteAllText on an
            // existing hidden file throws UnauthorizedAccessException.
            File.WriteAllText(disktopiniPath, fileContext);
            // 将desktop.ini文件设置为隐藏、系统
            File.SetAttributes(disktopiniPath, File.GetAttributes(disktopiniPath) | FileAttributes.Hidden | FileAttributes.System);
            // 将文件夹设置为系统
            diFolder.Attributes = diFolder.Attributes | FileAttributes.System;
        }
        /// <summary>
        /// 获取文件上传类型
        /// </summary>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        public static string GetUploadType(long fileSize)
        {
            // GetMinSize is taken as megabytes, so a setting of 10 gives 10485760 bytes. Only
            // files strictly larger than that are sent as "section", and a file of exactly
            // 10485760 bytes is "single".
            long minSize = Convert.ToInt64(MySetting.GetMinSize()) * 1048576;
            if (fileSize > minSize)
            {
                return "section";
            }
            return "single";
        }

    }
}
