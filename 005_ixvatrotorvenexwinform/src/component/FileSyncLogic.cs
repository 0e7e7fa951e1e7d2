/*
 * Lists the full paths of the entries directly inside a folder, files and subfolders alike,
 * without recursing, in the order the directory enumeration returns them.
 */
using System.IO;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.winform.component
{
    class FileSyncLogic
    {
        public static string[] GetLocalFolderNameDict(string folderName)
        {
            DirectoryInfo dicInfo = new DirectoryInfo(folderName);
            string[] localFolderNames = new string[dicInfo.GetFileSystemInfos().Length];
            int j = 0;
            foreach (FileSystemInfo item in dicInfo.GetFileSystemInfos())
            {

                localFolderNames[j] = item.FullName;
                j++;
            }
            return localFolderNames;
        }
    }
}
