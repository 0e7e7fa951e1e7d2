/*
 * Decides which file operations the current selection allows and turns the matching controls on or
 * off: the Mouse* entries of mouMenuTool, the btn* toolbar buttons and the radMenuItem* entries of
 * btnMoreOpreation. PermissionLoad first folds the rights of each selected FileEntity into
 * instance flags such as fileWrite, deleteFile, fileLock and isShareToMeFile, starting from
 * ParentFolder's rights for the current folder. It then handles the controls group by group. Each
 * group first gets RemoveClick and a grey (*_g) image or glayColor, and only where the flags allow
 * gets a CMSItem_Click or OpreationBtn_Click handler, a *_d image and blackColor. Because the
 * flags are fields, any value held on entry carries into the result wherever this method does not
 * assign it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Telerik.WinControls.UI;
using Newtonsoft.Json;
using System.Windows.Forms;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.repository.model;
using NLog;
using ixvatro.component;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.Res;
using System.Drawing.Text;
using ixvatro.torvenex.winform.Res.button;
using ixvatro.torvenex.domain.model;
using WebSocket4Net;
using Telerik.WinControls;
using ixvatro.torvenex.domain.model.param;
using System.Linq.Expressions;
using System.Reflection;
using System.Web;
using Telerik.WinControls.Data;
using Telerik.WinControls.Primitives;

namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class GvDocInfo : PelrafenListView
    {
        /// <summary>
        /// selectFileEntity is the current selection and isSelect says whether items are selected.
        /// Download, links, lock, copy/move, delete and attributes need isSelect as well as a
        /// non-empty selection. The flag pass and add-tab look only at the list.
        /// </summary>
        public void PermissionLoad(List<FileEntity> selectFileEntity, bool isSelect)
        {
            // Layout stays suspended until ResumeLayout further down, so the many image and state
            // changes are laid out once. The smash, cancel-task, add-tab, paste and repair-upload
            // updates come after ResumeLayout and run outside that window.
            this.SuspendLayout();
            // fileNum counts the entries the loop has processed. It stays 0 when nobody is logged
            // in, so every selection-dependent item below is then disabled even if
            // selectFileEntity has entries.
            int fileNum = 0;
            isFolder = false;
            // With no logged-in user, every flag except isFolder keeps the value it had before the
            // call.
            if (MyCache.tmpLoginUser != null)
            {
                this.loadAllPermission(false);
                // Inside a folder (CurrentFolderId > 0), create-folder and upload are copied from
                // the parent folder's own rights.
                if (CurrentFolderId > 0)
                {
                    creatFolder = ParentFolder.createFolder;
                    uploadFile = ParentFolder.upload;
                    // In a folder shared to the user with a positive view type, creating a folder
                    // also needs the share to grant CAN_PREVIEW_DOWNLOAD_EDIT. Any other share
                    // operation turns it off even when ParentFolder.createFolder was true.
                    if (_selType > 0 && ParentFolder.shareId > 0&& ParentFolder.mode==FileModeType.BOSS_SHARE)
                    {
                        creatFolder = ParentFolder.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                    }
                }
                else
                {
                    // At the top level (CurrentFolderId <= 0), upload is off and create-folder
                    // keeps its earlier value. The exceptions are the File_PDoc and File_POwnerDoc
                    // views, which allow both.
                    uploadFile = false;
                    if (_selType == AllViewType.File_PDoc || _selType == AllViewType.File_POwnerDoc)
                    {
                        creatFolder = true;
                        uploadFile = true;
                    }
                }
                // A null or empty selection leaves the per-file flags as they were. In that case
                // only the shared-to-me view marks isShareToMeFile.
                if (selectFileEntity != null && selectFileEntity.Count > 0)
                {
					
                    // fileLock is cleared first so it reflects only this selection. The first
                    // locked file sets it and records the lock holder's name, and later files
                    // cannot clear it.
                    fileLock = false;
                    foreach (FileEntity file in selectFileEntity)
                    {
                        // isFolder latches true as soon as any selected entry is a folder.
                        // isIncludeSystemFile latches the same way on the first system file.
                        if (!isFolder) isFolder = file.IsFolder;
                        if (!fileLock)
                        {
                            fileLock = file.FileLock;
                            if (fileLock)
                            {
                                fileLockByUserName = file.lockByDTO.lockByUser;
                            }
                        }
						if (!isIncludeSystemFile) 
						{
							isIncludeSystemFile = file.IsSystem;
						}
						
                        // The first file (fileNum == 0, the else-branch) seeds the rights, and
                        // each later file can only turn a right off, so the result is the
                        // intersection over the selection. Example: write true on the first file
                        // and false on the second gives fileWrite false, and a third writable file
                        // does not restore it.
                        if (fileNum > 0)
                        {
                            // openFile stays true only while every later file is local; one
                            // non-local file turns it off for the rest of the loop.
                            if (openFile)
                            {
                                if (file.local)
                                {
                                    openFile = true;
                                }
                                else
                                {
                                    openFile = false;
                                }
                            }
                            if (fileRead )
                            {
                                fileRead = file.read;
                            }
                            if (downLoadFile)
                            {
                                downLoadFile = file.download;
                            }
                            if (fileWrite)
                            {
                                fileWrite = file.write;
                            }
                            if (fileReName)
                            {
                                // Rename has no right of its own and follows each file's write
                                // flag.
                                fileReName = file.write;
                            }
                            if (deleteFile)
                            {
                                deleteFile = file.delete;
                            }
                            if (fileLinks)
                            {
                                fileLinks = file.links;
                            }
                            if (remind)
                            {
                                remind = file.Remind;
                            }
                            // isShareToMeFile marks that some selected file has mode BOSS_SHARE.
                            // isShareToMePartenFile marks a BOSS_SHARE file with a shareId whose
                            // fullPath has its last '/' at index 0, a path with one leading slash
                            // only. Example: "/Docs" gives 0 and sets it, "/Docs/a.txt" gives 5
                            // and does not. This method sets both flags only to true.
                            if (!isShareToMeFile && file.mode == FileModeType.BOSS_SHARE)
                            {
                                isShareToMeFile = true;
                            }
                            if (file.mode == FileModeType.BOSS_SHARE && file.shareId > 0 && file.fullPath.LastIndexOf('/') == 0)
                            {
                                isShareToMePartenFile = true;
                            }
                            // A shared-to-me file sets read and download to true whatever earlier
                            // files left. Write, rename, delete and, inside a folder,
                            // create-folder survive only if its share operation is
                            // CAN_PREVIEW_DOWNLOAD_EDIT.
                            if (file.mode == FileModeType.BOSS_SHARE)
                            {
                                fileRead = true;
                                downLoadFile = true;
                                if (CurrentFolderId > 0 && creatFolder)
                                {
                                    creatFolder = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                                }
                              
                                if (fileWrite)
                                {
                                    fileWrite = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                                }
                                if (fileReName)
                                {
                                    fileReName = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                                }
                                if (deleteFile)
                                {
                                    deleteFile = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                                }
                            }
                        }
                        else
                        {
                            // The first file's rights are copied directly, with rename mirroring
                            // write.
                            fileRead = file.read;
                            downLoadFile = file.download;
                            fileWrite = file.write;
                            fileReName = file.write;
                            deleteFile = file.delete;
                            fileLinks = file.links;
                            // openFile is raised here only for a local first file; a non-local
                            // first file leaves it at its value on entry.
                            if (file.local)
                            {
                                openFile = true;
                            }
                            // remind is read from the first file only when that file is readable;
                            // otherwise it keeps its prior value.
                            if (fileRead)
                            {
                                remind = file.Remind;
                            }
                            if (file.mode == FileModeType.BOSS_SHARE)
                            {
                                isShareToMeFile = true;
                            }
                            if (file.mode == FileModeType.BOSS_SHARE && file.shareId > 0 && file.fullPath.LastIndexOf('/') == 0)
                            {
                                isShareToMePartenFile = true;
                            }
                            if (file.mode == FileModeType.BOSS_SHARE)
                            {
                                fileRead = true;
                                downLoadFile = true;
                                // Unlike the later-file branch, this assigns creatFolder outright
                                // instead of only narrowing it, so an editable share can switch
                                // folder creation on.
                                if (CurrentFolderId > 0)
                                {
                                    creatFolder = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                                }
                                fileWrite = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                                fileReName = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                                deleteFile = file.shareOperation == ShareOperationType.CAN_PREVIEW_DOWNLOAD_EDIT ? true : false;
                            }
                        }
                        fileNum++;
                    }
                }
                else
                {
                    if (_selType == AllViewType.File_PShareToMeDoc)
                    {
                        isShareToMeFile = true;
                    }
                }
            }
            // Create folder: the button is disabled and RemoveClick is called on both controls
            // before deciding whether to re-attach handlers.
            this.RemoveClick(null, this.btnCreateFolder, this.MouseCreatFolder);
            btnCreateFolder.IsEnable = false;
            this.MouseCreatFolder.Image = Res.button.cms.add_g;
            // The second clause repeats the first with an extra test, so in effect the condition
            // is creatFolder and not search mode. The inner test then needs a positive view type,
            // or view type 0 while inside a folder.
            if ((creatFolder && !_isSearchModel) || (_selType > 0 && creatFolder && !_isSearchModel))
             {
                 if ((_selType == 0 && CurrentFolderId > 0) || _selType > 0)
                 {
                     this.MouseCreatFolder.Click += new EventHandler(CMSItem_Click);
                     this.MouseCreatFolder.IsEnable = true;
                     this.MouseCreatFolder.Image = Res.button.cms.add_d;
                     this.btnCreateFolder.Click += new EventHandler(this.OpreationBtn_Click);
                     this.btnCreateFolder.Image = Res.button.normal.add_d;
                     btnCreateFolder.IsEnable = true;
                 }
                 else
                 {
                     this.MouseCreatFolder.IsEnable = false;
                     this.btnCreateFolder.Image = Res.button.normal.add_g;
                     btnCreateFolder.IsEnable = false;
                 }
             }
             else
             {
                 this.MouseCreatFolder.IsEnable = false;
                 this.btnCreateFolder.Image = Res.button.normal.add_g;
                 btnCreateFolder.IsEnable = false;
             }

            // Remind and share are handled together. With a non-empty selection, a FILE list
            // updates only remind and any other list only share, so the other pair gets nothing
            // beyond RemoveClick in that branch.
            this.RemoveClick(null, this.btnRemind, this.MouseRemind);
            this.RemoveClick(null, this.btnShare, this.MouseShare);
            this.RemoveClick(this.radMenuItemtag, null, this.MouseTag);
            this.LoadRemind();
            if (fileNum > 0)
            {
                if (_fileType == FileEntityType.FILE)
                {
                    LoadRemind();
                    // Remind needs read access. The remind flag picks the image: uncollect when
                    // the file already has a remind, collect when not. Example: a readable file
                    // with Remind true gets enabled controls with the uncollect_d images.
                    if (fileRead)
                    {
                        if (remind)
                        {
                            this.MouseRemind.Click += new EventHandler(CMSItem_Click);
                            this.MouseRemind.IsEnable = true;
                            this.MouseRemind.Image = Res.button.cms.uncollect_d;
                            this.btnRemind.Click += new EventHandler(this.OpreationBtn_Click);
                            btnRemind.IsEnable = true;
                            this.btnRemind.Image = Res.button.normal.uncollect_d;
                        }
                        else
                        {
                            this.MouseRemind.Click += new EventHandler(CMSItem_Click);
                            this.MouseRemind.IsEnable = true;
                            this.MouseRemind.Image = Res.button.cms.collect_d;
                            this.btnRemind.Click += new EventHandler(this.OpreationBtn_Click);
                            btnRemind.IsEnable = true;
                            this.btnRemind.Image = Res.button.normal.collect_d;
                        }
                    }
                    else
                    {
                        if (remind)
                        {
                            this.MouseRemind.IsEnable = false;
                            this.MouseRemind.Image = Res.button.cms.uncollect_g;
                            btnRemind.IsEnable = false;
                            this.btnRemind.Image = Res.button.normal.uncollect_g;
                        }
                        else
                        {
                            this.MouseRemind.IsEnable = false;
                            this.MouseRemind.Image = Res.button.cms.collect_g;
                            btnRemind.IsEnable = false;
                            this.btnRemind.Image = Res.button.normal.collect_g;
                        }

                    }
                }
                else
                {
                    // Sharing is offered only for a single selected entry that is not shared to
                    // the user; multi-selection greys it.
                    if (fileNum == 1)
                    {
                        if (!isShareToMeFile)
                        {
                            this.MouseShare.Click += new EventHandler(CMSItem_Click);
                            this.MouseShare.IsEnable = true;
                            this.MouseShare.Image = Res.button.cms.share_d;
                            this.btnShare.Click += new EventHandler(this.OpreationBtn_Click);
                            btnShare.IsEnable = true;
                            this.btnShare.Image = Res.button.normal.share_d;
                        }
                        else
                        {
                            this.MouseShare.IsEnable = false;
                            this.MouseShare.Image = Res.button.cms.share_g;
                            btnShare.IsEnable = false;
                            this.btnShare.Image = Res.button.normal.share_g;
                        }
                    }
                    else
                    {
                        this.MouseShare.IsEnable = false;
                        this.MouseShare.Image = Res.button.cms.share_g;
                        btnShare.IsEnable = false;
                        this.btnShare.Image = Res.button.normal.share_g;
                    }
                }
            }
            else
            {
                // When nothing was counted, remind and share are both greyed, showing the collect
                // and share images.
                this.MouseRemind.IsEnable = false;
                this.MouseShare.IsEnable = false;
                this.MouseRemind.Image = Res.button.cms.collect_g;
                this.MouseShare.Image = Res.button.cms.share_g;
                btnRemind.IsEnable = false;
                btnShare.IsEnable = false;
                this.btnRemind.Image = Res.button.normal.collect_g;
                this.btnShare.Image = Res.button.normal.share_g;
            }
            // Tag needs exactly one readable entry in a FILE list. With one entry in any other
            // list the tag items are left as they are; with zero or several they are greyed.
            if (fileNum == 1)
            {
                if (_fileType == FileEntityType.FILE)
                {

                    if (fileRead)
                    {
                        this.MouseTag.Click += new EventHandler(CMSItem_Click);
                        this.MouseTag.IsEnable = true;
                        this.MouseTag.Image = Res.button.cms.tag_d;
                        this.radMenuItemtag.Click += new EventHandler(this.CMSItem_Click);
                        this.radMenuItemtag.Image = Res.button.cms.tag_d;
                        this.radMenuItemtag.ForeColor = blackColor;
                    }
                    else
                    {
                        this.MouseTag.IsEnable = false;
                        this.MouseTag.Image = Res.button.cms.tag_g;
                        this.radMenuItemtag.Image = Res.button.cms.tag_g;
                        this.radMenuItemtag.ForeColor =glayColor;
                    }
                }
            }
            else
            {
                this.MouseTag.IsEnable = false;
                this.MouseTag.Image = Res.button.cms.tag_g;
                this.radMenuItemtag.Image = Res.button.cms.tag_g;
                this.radMenuItemtag.ForeColor = glayColor;
            }
            // Upload depends only on uploadFile and search mode, not on the selection. Both the
            // button and the menu entry use the cms image set.
            this.RemoveClick(null, this.btnUpload, this.MouseUploadFile);
            this.MouseUploadFile.Image = Res.button.cms.upload_d;
            if (uploadFile && !_isSearchModel)
            {
                this.MouseUploadFile.Click += new EventHandler(CMSItem_Click);
                this.MouseUploadFile.IsEnable = true;
                this.btnUpload.Image = Res.button.cms.upload_d;
                this.btnUpload.Click += new EventHandler(this.OpreationBtn_Click);
                btnUpload.IsEnable = true;
            }
            else
            {
                this.MouseUploadFile.IsEnable = false;
                this.MouseUploadFile.Image = Res.button.cms.upload_g;
                this.MouseUploadFile.ForeColor =Color.LightGray;
                this.btnUpload.Image = Res.button.cms.upload_g;
                btnUpload.IsEnable = false;
            }

            // Download is disabled before RemoveClick, then enabled only for a non-empty selection
            // whose download right survived the intersection.
            MouseDownLoadFile.IsEnable = false;
            this.btnDownLoad.Image = Res.button.normal.download_g;
            btnDownLoad.IsEnable = false;
            this.RemoveClick(null, this.btnDownLoad, this.MouseDownLoadFile);
            // The menu image is set to the enabled variant here and switched back to grey in both
            // disabling branches, so it ends grey whenever the entry stays disabled.
            MouseDownLoadFile.Image = Res.button.cms.download_d;
            if (isSelect && fileNum > 0)
            {
                if (downLoadFile)
                {
                    this.MouseDownLoadFile.Click += new EventHandler(CMSItem_Click);
                    this.MouseDownLoadFile.IsEnable = true;
                    this.btnDownLoad.Click += new EventHandler(this.OpreationBtn_Click);
                    this.btnDownLoad.Image = Res.button.normal.download_d;
                    btnDownLoad.IsEnable = true;
                }
                else
                {
                    this.MouseDownLoadFile.IsEnable = false;
                    this.MouseDownLoadFile.Image = Res.button.cms.download_g;
                    this.btnDownLoad.Image = Res.button.normal.download_g;
                    btnDownLoad.IsEnable = false;
                }
            }
            else
            {
                this.MouseDownLoadFile.IsEnable = false;
                this.MouseDownLoadFile.Image = Res.button.cms.download_g;
                this.btnDownLoad.Image = Res.button.normal.download_g;
                btnDownLoad.IsEnable = false;
            }
            this.MouseFileLinks.IsEnable = false;
            btnLinks.IsEnable = false;
            this.btnLinks.Image = Res.button.normal.link_g;
            this.RemoveClick(null, this.btnLinks, this.MouseFileLinks);
            // The single & evaluates both sides but gives the same result as &&. Links need the
            // links right, no shared-to-me file and exactly one entry. With several entries only
            // the menu image is greyed; the enabled states are already false from the reset above.
            if (fileNum > 0 & isSelect)
            {
                if (fileLinks && !isShareToMeFile)
                {
                    if (fileNum == 1)
                    {
                        this.MouseFileLinks.Click += new EventHandler(CMSItem_Click);
                        this.MouseFileLinks.IsEnable = true;
                        this.MouseFileLinks.Image = Res.button.cms.link_d;
                        this.btnLinks.Click += new EventHandler(this.OpreationBtn_Click);
                        this.btnLinks.Image = Res.button.normal.link_d;
                        btnLinks.IsEnable = true;
                    }
                    else
                    {
                        this.MouseFileLinks.Image = Res.button.cms.link_g;
                    }
                }
                else
                {
                    this.MouseFileLinks.IsEnable = false;
                    this.MouseFileLinks.Image = Res.button.cms.link_g;
                    this.btnLinks.Image = Res.button.normal.link_g;
                    btnLinks.IsEnable = false;
                }

            }
            else
            {
                this.MouseFileLinks.IsEnable = false;
                this.MouseFileLinks.Image = Res.button.cms.link_g;
                this.btnLinks.Image = Res.button.normal.link_g;
                btnLinks.IsEnable = false;
            }


            //锁定解锁
            this.RemoveClick(radMenuItemLock, null, MouseFileLock);
            this.RemoveClick(radMenuItemUnLock, null, MouseFileUnLock);
            // Lock and unlock are taken out of both menus on every call and at most one of them is
            // reinserted below, so repeated calls do not pile up entries.
            this.btnMoreOpreation.Items.Remove(radMenuItemLock);
            this.btnMoreOpreation.Items.Remove(radMenuItemUnLock);
            this.mouMenuTool.Items.Remove(MouseFileLock);
            this.mouMenuTool.Items.Remove(MouseFileUnLock);
            this.MouseFileLock.Image = Res.button.cms.lock_g;
            // Only a single writable entry that is not a folder can be locked or unlocked. fileNum
            // == 1 means the list holds one element, so selectFileEntity[0] exists. The chosen
            // item goes back at index 0 of btnMoreOpreation and index 21 of mouMenuTool.
            if (fileNum == 1 & isSelect && !isFolder && fileWrite)
            {
                bool uploadingFileWorking = false;
                if (selectFileEntity[0].lockByDTO != null)
                {
                    // A lockByUserId of -2 suppresses both lock and unlock for this file.
                    if (selectFileEntity[0].lockByDTO.lockByUserId == -2) {
                        uploadingFileWorking = true;
                    }
                }

                if (!uploadingFileWorking)
                {
                    // An unlocked file gets the lock entry and a locked one gets the unlock entry.
                    if (!fileLock)
                    {
                        btnMoreOpreation.Items.Insert(0, radMenuItemLock);
                        this.radMenuItemLock.Click += new EventHandler(CMSItem_Click);
                        this.radMenuItemLock.ForeColor = blackColor;
                        this.mouMenuTool.Items.Insert(21, MouseFileLock);
                        this.MouseFileLock.Click += new EventHandler(CMSItem_Click);
                        this.MouseFileLock.IsEnable = true;
                        this.MouseFileLock.Image = Res.button.cms.lock_d;
                    }
                    else
                    {
                        btnMoreOpreation.Items.Insert(0, radMenuItemUnLock);
                        this.radMenuItemUnLock.Click += new EventHandler(CMSItem_Click);
                        this.radMenuItemUnLock.ForeColor = blackColor;
                        this.mouMenuTool.Items.Insert(21, MouseFileUnLock);
                        this.MouseFileUnLock.Click += new EventHandler(CMSItem_Click);
                        this.MouseFileUnLock.IsEnable = true;
                    }
                }
            }
            // Copy, cut, copy-to, move-to, rename and approve are all greyed and passed to
            // RemoveClick first; the block below re-enables a subset by permission.
            this.MouseCopyFile.IsEnable = false;
            this.MouseShearFile.IsEnable = false;
            this.MouseFileReName.IsEnable = false;
            this.MouseMoveTo.IsEnable = false;
            this.radMenuItemCopyFileTo.ForeColor = glayColor;
            this.radMenuItemMove.ForeColor = glayColor;
            this.radMenuItemReName.ForeColor = glayColor;
            this.radMenuItemCopyFileTo.Image = Res.button.cms.copy_g;
            this.radMenuItemMove.Image = Res.button.cms.tran_g;
            this.radMenuItemReName.Image = Res.button.cms.edit_g;
            this.RemoveClick(null, null, MouseCopyFile);
            this.RemoveClick(null, null, MouseShearFile);
            this.RemoveClick(radMenuItemReName, null, MouseFileReName);
            this.RemoveClick(radMenuItemCopyFileTo, null, MouseCopyFileTo);
            this.RemoveClick(radMenuItemMove, null, MouseMoveTo);
            this.MouseCopyFile.Image = Res.button.cms.copy_g;
            this.MouseShearFile.Image = Res.button.cms.tran_g;
            this.MouseCopyFileTo.Image = Res.button.cms.att_g;
            this.MouseMoveTo.Image = Res.button.cms.att_g;
            this.MouseFileReName.Image = Res.button.cms.edit_g;
            this.MouseApprove.IsEnable = false;
            this.btnApprove.ForeColor = glayColor;
            this.btnApprove.Image = Res.button.normal.approve_g;
            this.MouseApprove.Image = Res.button.normal.approve_g;
            this.RemoveClick(btnApprove, null, MouseApprove);
            // Copy needs only a selection with write on every file. Cut and move also need no
            // locked file, no top-level shared-to-me entry and no system file.
            if (isSelect && fileNum > 0 && fileWrite)
            {
                this.MouseCopyFile.Click += new EventHandler(CMSItem_Click);
                this.MouseCopyFile.IsEnable = true;
                this.MouseCopyFile.Image = Res.button.cms.copy_d;
                this.MouseCopyFileTo.Click += new EventHandler(CMSItem_Click);
                this.MouseCopyFileTo.Image = Res.button.cms.att_d;
                this.radMenuItemCopyFileTo.Click += new EventHandler(CMSItem_Click);
                this.radMenuItemCopyFileTo.ForeColor = blackColor;
                this.radMenuItemCopyFileTo.Image = Res.button.cms.copy_d;

                if (!fileLock && !isShareToMePartenFile && !isIncludeSystemFile)
                {
                    this.MouseShearFile.Click += new EventHandler(CMSItem_Click);
                    this.MouseShearFile.IsEnable = true;
                    this.MouseShearFile.Image = Res.button.cms.tran_d;
                    this.MouseMoveTo.IsEnable = true;
                    this.MouseMoveTo.Click += new EventHandler(CMSItem_Click);
                    this.MouseMoveTo.Image = Res.button.cms.att_d;
                    this.radMenuItemMove.Click += new EventHandler(CMSItem_Click);
                    this.radMenuItemMove.ForeColor = blackColor;
                    this.radMenuItemMove.Image = Res.button.cms.tran_d;
                }

                // Approve needs a single unlocked entry. Rename additionally needs that entry to
                // be neither a top-level shared-to-me entry nor a system file. Example: one
                // writable, unlocked system file gets copy and approve but neither move nor
                // rename.
                if (fileNum == 1 && !fileLock)
                {
                    MouseApprove.Click += new EventHandler(CMSItem_Click);
                    MouseApprove.IsEnable = true;
                    MouseApprove.Image = Res.button.normal.approve_b;
                    btnApprove.Click += new EventHandler(CMSItem_Click);
                    btnApprove.ForeColor = blackColor;
                    btnApprove.Image = Res.button.normal.approve_b;
                    if (!isShareToMePartenFile && !isIncludeSystemFile)
                    {

                        this.MouseFileReName.Click += new EventHandler(CMSItem_Click);
                        this.MouseFileReName.IsEnable = true;
                        this.MouseFileReName.Image = Res.button.cms.edit_d;
                        this.radMenuItemReName.Click += new EventHandler(CMSItem_Click);
                        this.radMenuItemReName.ForeColor = blackColor;
                        this.radMenuItemReName.Image = Res.button.cms.edit_d;

                    }
                }
            }
            // Delete needs all conditions at once: a selection, the delete right on every file, no
            // lock, no top-level shared-to-me entry and no system file.
            this.MouseDeleteFile.IsEnable = false;

            this.radMenuItemDelete.ForeColor = glayColor;
            this.radMenuItemDelete.Image = Res.button.cms.rec_g;
            this.RemoveClick(radMenuItemDelete, null, MouseDeleteFile);
            this.MouseDeleteFile.Image = Res.button.cms.rec_g;
            if (isSelect && fileNum > 0 && !fileLock && deleteFile && !isShareToMePartenFile && !isIncludeSystemFile)
            {
                this.MouseDeleteFile.Click += new EventHandler(CMSItem_Click);
                this.MouseDeleteFile.IsEnable = true;
                this.radMenuItemDelete.Click += new EventHandler(CMSItem_Click);
                this.radMenuItemDelete.ForeColor = blackColor;
                this.radMenuItemDelete.Image = Res.button.cms.rec_d;
                this.MouseDeleteFile.Image = Res.button.cms.rec_d;
            }

            // Attributes are offered for exactly one selected entry regardless of its rights; the
            // fileNum > 0 test is already implied by fileNum == 1.
            this.MouseFileAttribute.IsEnable = false;

            this.radMenuItemAttribute.ForeColor = glayColor;
            this.radMenuItemAttribute.Image = Res.button.cms.att_g;
            this.RemoveClick(radMenuItemAttribute, null, MouseFileAttribute);
            this.MouseFileAttribute.Image = Res.button.cms.att_g;
            if (fileNum > 0 & isSelect && fileNum == 1)
            {
                this.MouseFileAttribute.Click += new EventHandler(CMSItem_Click);
                this.MouseFileAttribute.IsEnable = true;
                this.radMenuItemAttribute.Click += new EventHandler(CMSItem_Click);
                this.radMenuItemAttribute.ForeColor = blackColor;
                this.radMenuItemAttribute.Image = Res.button.cms.att_d;
                this.MouseFileAttribute.Image = Res.button.cms.att_d;
            }

            // SetOfflineEditButtonState must run on the UI thread. When called from a worker thread, it is
            // marshalled with a blocking Invoke.
            if (!this.InvokeRequired) {
                SetOfflineEditButtonState(isSelect, blackColor, glayColor, fileNum);
            }else
            {
                // The lambda captures fileNum and the colors. Because Invoke waits, the
                // offline-edit state is set before ResumeLayout runs.
                this.Invoke(new MethodInvoker(() => {
                    SetOfflineEditButtonState(isSelect, blackColor, glayColor, fileNum);
                }));
            }
            this.ResumeLayout();

            // Removing the handlers with -= before the conditional += keeps at most one of each on
            // the smash controls across repeated calls. Removing a handler that is not attached
            // has no effect.
            MouseSmash.Click -= new EventHandler(CMSItem_Click);
            btnSmash.Click -= new EventHandler(OpreationBtn_Click);
            btnSmash.ButtonElement.TextElement.ForeColor = Color.White;
            
            // The smash button's visibility follows DomainCache.ActivationBossModel alone. Its
            // click handler is attached only when the menu entry is shown too: with that mode
            // active, isSelect true and a non-empty selection.
            if (DomainCache.ActivationBossModel)
            {
                btnSmash.Visible = true;
            }
            else { btnSmash.Visible = false; }
            if (!DomainCache.ActivationBossModel || !isSelect || fileNum<=0)
            {
                MouseSmash.Visible = false;
            }
            else
            {
                MouseSmash.Visible = true;
                MouseSmash.Click += new EventHandler(CMSItem_Click);
                btnSmash.Click += new EventHandler(OpreationBtn_Click);
            }

            MouseCancelIsinteractTask.Visible = false;
            // The cancel entry appears only when the single selected file is the one whose id
            // MyCache.IsinteractDownloadFileId holds.
            if (isSelect && selectFileEntity != null && fileNum == 1 && selectFileEntity[0].FileId == MyCache.IsinteractDownloadFileId)
            {
                MouseCancelIsinteractTask.Visible = true;
            }

            MouseAddTab.IsEnable = false;
            RemoveClick(null, null, MouseAddTab);
            // Add-tab reads selectFileEntity directly rather than fileNum or isSelect, so it does
            // not depend on the login check above. It needs exactly one entry, and that entry must
            // be a folder.
            if(selectFileEntity!=null && selectFileEntity.Count == 1 && selectFileEntity[0].IsFolder)
            {
                MouseAddTab.IsEnable = true;
                MouseAddTab.Click += CMSItem_Click;
            }


            //粘贴菜单状态
            PasterMenuItemState(_fileType);

            //需要上传云端完成修改
            MouseFileRepaireUpload.Visible = false;
            // Shown only for a logged-in user whose UserType is 2, in a FILE list, when
            // CurrentFolderId is not -100. The -= before += keeps a single handler across repeated
            // calls.
            if (MyCache.tmpLoginUser != null && MyCache.tmpLoginUser.UserType == 2 && this.CurrentFolderId != -100 && this._fileType == FileEntityType.FILE)
            {
                MouseFileRepaireUpload.Click -= new EventHandler(CMSItem_Click);
                MouseFileRepaireUpload.Visible = true;
                MouseFileRepaireUpload.Click += new EventHandler(CMSItem_Click);
            }
        }
    }
}
