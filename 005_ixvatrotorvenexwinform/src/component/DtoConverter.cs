/*
 * Converts the DTOs received by the WinForms client into repository entities, and turns the file
 * enums into text and back. ToFileType and ToFileEntryType map FileEntityType to and from
 * identical text, and ToModeType renders FileModeType as text. ToFileEntry uses ToFileEntryType
 * while it copies a FileNewDTO into a FileEntity, along with the optional permission, lock and
 * link parts. The group methods build GroupEntity objects, and ToGroupListEntity calls the
 * two-argument ToGroupEntity for each item. No method keeps state; each returns a new object or a
 * string.
 */
using ixvatro.component;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using System;
using System.Collections.Generic;

namespace ixvatro.torvenex.winform.component
{
    public static class DtoConverter
    {
        /// <summary>
        /// Each listed value maps to its own enum name, so ToFileEntryType reverses it:
        /// FileEntityType.groupfile gives "groupfile", and "groupfile" gives groupfile back. A
        /// value not in the switch leaves the result as the empty string.
        /// </summary>
        public static string ToFileType(this FileEntityType entryType)
        {
            string type = "";
            switch (entryType)
            {
                case FileEntityType.sharedisk:
                    type = "sharedisk";
                    break;
                case FileEntityType.onlinedisk:
                    type = "onlinedisk";
                    break;
                case FileEntityType.conferenceDoc:
                    type = "conferenceDoc";
                    break;
                case FileEntityType.icon:
                    type = "icon";
                    break;
                case FileEntityType.EntLogo:
                    type = "EntLogo";
                    break;
                case FileEntityType.sendfile:
                    type = "sendfile";
                    break;
                case FileEntityType.sendvoice:
                    type = "sendvoice";
                    break;
                case FileEntityType.backup_ent_file:
                    type = "backup_ent_file";
                    break;
                case FileEntityType.groupfile:
                    type = "groupfile";
                    break;
                case FileEntityType.groupsendfile:
                    type = "groupsendfile";
                    break;
            }
            return type;
        }

        /// <summary>
        /// Unlike ToFileType, this is not an extension method. Each case returns the member's own
        /// name, so FileModeType.ShareToMe gives "ShareToMe". Any value outside the thirteen cases
        /// yields the empty string.
        /// </summary>
        public static string ToModeType(FileModeType modeType)
        {
            string type = "";
            switch (modeType)
            {
                case FileModeType.All:
                    type = "All";
                    break;
                case FileModeType.Folders:
                    type = "Folders";
                    break;
                case FileModeType.Link:
                    type = "Link";
                    break;
                case FileModeType.Manager:
                    type = "Manager";
                    break;
                case FileModeType.ManagerFolders:
                    type = "ManagerFolders";
                    break;
                case FileModeType.Owner:
                    type = "Owner";
                    break;
                case FileModeType.Picture:
                    type = "Picture";
                    break;
                case FileModeType.Remind:
                    type = "Remind";
                    break;
                case FileModeType.Share:
                    type = "Share";
                    break;
                case FileModeType.ShareToMe:
                    type = "ShareToMe";
                    break;
                case FileModeType.Sync:
                    type = "Sync";
                    break;
                case FileModeType.SyncFolders:
                    type = "SyncFolders";
                    break;
                case FileModeType.Updated:
                    type = "Updated";
                    break;
            }
            return type;
        }

        /// <summary>
        /// The result starts as sharedisk so that unknown text falls back to it. "groupfile" gives
        /// FileEntityType.groupfile, but "GroupFile" gives sharedisk because string switch matching
        /// is case-sensitive. Null also matches no case and returns sharedisk.
        /// </summary>
        public static FileEntityType ToFileEntryType(string fileType)
        {
            FileEntityType type = FileEntityType.sharedisk;
            switch (fileType)
            {
                case "onlinedisk":
                    type = FileEntityType.onlinedisk;
                    break;
                case "conferenceDoc":
                    type = FileEntityType.conferenceDoc;
                    break;
                case "icon":
                    type = FileEntityType.icon;
                    break;
                case "EntLogo":
                    type = FileEntityType.EntLogo;
                    break;
                case "sendfile":
                    type = FileEntityType.sendfile;
                    break;
                case "sendvoice":
                    type = FileEntityType.sendvoice;
                    break;
                case "backup_ent_file":
                    type = FileEntityType.backup_ent_file;
                    break;
                case "groupfile":
                    type = FileEntityType.groupfile;
                    break;
                case "groupsendfile":
                    type = FileEntityType.groupsendfile;
                    break;
                case "sharedisk":
                    type = FileEntityType.sharedisk;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Builds a FileEntity from a FileNewDTO field by field, reading the DTO's members
        /// directly, so dto must not be null. The permission, lock and link sub-objects are
        /// optional and are copied only when present.
        /// </summary>
        public static FileEntity ToFileEntry(FileNewDTO dto)
        {
            // fileType text is parsed with ToFileEntryType, so an unknown type becomes sharedisk.
            // fileId fills both FileId and PhysicalId. LastWriteTime is stamped with the current
            // UTC time instead of being taken from the DTO. Both DTO timestamps go through
            // DateHelper.JavaDateToLocaTime.
            FileEntity entry = new FileEntity()
            {
                fullPath = dto.fullPath,
                FileType = DtoConverter.ToFileEntryType(dto.fileType),
                FileId = dto.fileId,
                EntId = dto.entId,
                UserId = dto.userId,
                ParentFolderId = dto.parentId,
                FileName = dto.fileName,
                FileGuid = dto.fileGuid,
                FileSize = dto.fileSize,
                convStatus = dto.convStatus,
                Thumb = dto.thumb,
                Remark = dto.remark,
                Path = dto.Path,
                UsedSize = dto.usedSize,
                Md5 = dto.MD5,
                Version = dto.version,
                IsFolder = dto.folder,
                IsSystem = dto.sysFolder,
                CreaterName = dto.createrName,
                CreateTime = DateHelper.JavaDateToLocaTime(dto.createTime),
                UpadteUserName = dto.updateUserName,
                UpdateTime = DateHelper.JavaDateToLocaTime(dto.updateTime),
                fileCount = dto.fileCount,
                folderCount = dto.folderCount,
                maxSize = dto.maxSize,
                availableSize = dto.availableSize,
                genre = dto.genre,
                PhysicalId = dto.fileId,
                LastWriteTime = DateTime.Now.ToUniversalTime(),
                labels = dto.labels,
                Remind = dto.remind,
                mode = dto.mode,
                shareOperation = dto.shareOperation,
                shareId = dto.shareId,
                addfield = dto.addfield,
            };
           
            // Permission flags are copied one to one, except share, which lands in entry.links.
            // Without a permissionDTO these fields keep whatever FileEntity gives them.
            if (dto.permissionDTO != null)
            {
                entry.createFolder = dto.permissionDTO.createFolder;
                entry.delete = dto.permissionDTO.delete;
                entry.download = dto.permissionDTO.download;
                entry.local = dto.permissionDTO.local;
                entry.manage = dto.permissionDTO.manage;
                entry.read = dto.permissionDTO.read;
                entry.links = dto.permissionDTO.share;
                entry.upload = dto.permissionDTO.upload;
                entry.write = dto.permissionDTO.write;
            }
            // A lockByDTO marks the entry as locked by setting FileLock, and the locking user's
            // name and id are copied into a new LockByDTO. When lockByDTO is absent, FileLock is
            // not touched here.
            if (dto.lockByDTO != null)
            {
                entry.lockByDTO = new FileEntity.LockByDTO();
                entry.FileLock = true;
                entry.lockByDTO.lockByUser = dto.lockByDTO.lockByUser;
                entry.lockByDTO.lockByUserId = dto.lockByDTO.lockByUserId;
            }
            // Copies the same thirteen link fields as ToLinkEntry into a new
            // FileEntity.LinkNewDTO.
            if (dto.linkDTO != null)
            {
                entry.LinkDTO = new FileEntity.LinkNewDTO();
                entry.LinkDTO.createrName = dto.linkDTO.createrName;
                entry.LinkDTO.createTime = dto.linkDTO.createTime;
                entry.LinkDTO.downCount = dto.linkDTO.downCount;
                entry.LinkDTO.expirationTime = dto.linkDTO.expirationTime;
                entry.LinkDTO.fileId = dto.linkDTO.fileId;
                entry.LinkDTO.https = dto.linkDTO.https;
                entry.LinkDTO.linkCode = dto.linkDTO.linkCode;
                entry.LinkDTO.linkId = dto.linkDTO.linkId;
                entry.LinkDTO.password = dto.linkDTO.password;
                entry.LinkDTO.type = dto.linkDTO.type;
                entry.LinkDTO.viewCount = dto.linkDTO.viewCount;
                entry.LinkDTO.status = dto.linkDTO.status;
                entry.LinkDTO.operation = dto.linkDTO.operation;
            }
            return entry;
        }

        /// <summary>
        /// Extension counterpart of the link block in ToFileEntry: it copies thirteen fields one to
        /// one into a new FileEntity.LinkNewDTO.
        /// </summary>
        public static FileEntity.LinkNewDTO ToLinkEntry(this LinkNewDTO link)
        {
            return new FileEntity.LinkNewDTO()
            {
                createrName = link.createrName,
                createTime = link.createTime,
                downCount = link.downCount,
                expirationTime = link.expirationTime,
                fileId = link.fileId,
                https = link.https,
                linkCode = link.linkCode,
                linkId = link.linkId,
                password = link.password,
                type = link.type,
                viewCount = link.viewCount,
                status = link.status,
                operation = link.operation,
            };
        }
        /// <summary>
        /// 将群组数据传输模型转换为数据库实体
        /// </summary>
        /// <param name="groupList"></param>
        /// <returns></returns>
        public static List<GroupEntity> ToGroupListEntity(List<GroupDTO> groupList)
        {
            // The result is never null. A null or empty groupList gives an empty list; otherwise
            // the groups keep their order.
            List<GroupEntity> list = new List<GroupEntity>();
            if (groupList != null && groupList.Count > 0)
            {
                foreach (GroupDTO group in groupList)
                {
                    // Groups converted from a list carry no members, so each groupUserList is set
                    // to null.
                    list.Add(ToGroupEntity(group, null));
                }
            }
            return list;
        }
        /// <summary>
        /// 将单个数据传输模型转化为实体
        /// </summary>
        /// <param name="group"></param>
        /// <param name="userList"></param>
        /// <returns></returns>
        public static GroupEntity ToGroupEntity(GroupDTO group, List<GroupUserEntity> userList)
        {
            // userList is assigned as the same list reference, not a copy. This overload leaves
            // groupFileList unset.
            GroupEntity entity = new GroupEntity()
            {
                groupId = group.groupId,
                name = group.name,
                notice = group.notice,
                createrId = group.createrId,
                createTime = group.createTime,
                memberType = group.memberType,
                groupUserList = userList
            };
            return entity;
        }
        /// <summary>
        /// Same mapping as the two-argument overload, and it also assigns fileList by reference to
        /// groupFileList.
        /// </summary>
        public static GroupEntity ToGroupEntity(GroupDTO group, List<GroupUserEntity> userList, List<FileEntity> fileList)
        {
            GroupEntity entity = new GroupEntity()
            {
                groupId = group.groupId,
                name = group.name,
                notice = group.notice,
                createrId = group.createrId,
                createTime = group.createTime,
                memberType = group.memberType,
                groupUserList = userList,
                groupFileList = fileList
            };
            return entity;
        }
    }
}
