/*
 * File-icon enumeration whose members take values 0 (ai) to 43 (shareFolderToMe) in declaration
 * order, so inserting or reordering members changes every later value.
 */
namespace ixvatro.torvenex.winform.component.file
{
    /// <summary>
    /// 文件图标序号（图标文件为 resource\images\filetype\48x48\序号.png）
    /// </summary>
    public enum iconName
    {
        ai, ape, apk, avi, bmp, bt, cab, doc, exe, fla, flac, flv, gif, ico, ipa, iso, java, jpg, mov, mp3, mp4, mpg, pdf, png, ppt, psd, rar, rm, rmvb, swf, txt, vsd, wmv, xls, zip, newfile, filelock, folder, personalfolder, personalfolderLock, shareFolderLock, shareFolder, shareFolderToMeLock, shareFolderToMe
    }
}
