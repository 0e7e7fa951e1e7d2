/*
 * Declares delegate types nested in PelrafenDelegate, referred to as PelrafenDelegate.X in event
 * declarations such as those of NetSocketMsg. The class has no fields or methods and keeps no
 * state.
 */
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea;
using System.Collections.Generic;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.winform.component
{
    public class PelrafenDelegate
    {
        public delegate void NotifyAddrClickHandler(string pathId, string pathName);
        public delegate void NotifySearchClickHandler(string serarchKey);
        public delegate void NotifyClosedtTabHandler(int index);
        public delegate void NotifyChangedCurrentMainSpaceHandler(int index);
        public delegate void NotifyAddMainSpaceHandler(int index);
        public delegate void NotifyRemoveMainSpaceHandler(int removeIndex, int seletedIndex);
        public delegate void NotifyChangedTitleHandler(string title, AllViewType currentTabIconImageType);
        public delegate void NotifySearchEnd(PelrafenHeaderPanel addr);
        public delegate void NotifyEndSearchHandler();

        public delegate void NotifyDocControlLoadCompleteHandler();
        public delegate void NotifyDocDataPreLoadHandler();
        public delegate void NotifyDocDataLoadCompleteHandler();
        /// <summary>
        /// NotifyOpentTabHandler, NotifyOpenFolderHandler and NotifySearchFileHandler share one
        /// signature, yet they are distinct types: a method fits any of them, but an instance of
        /// one cannot be assigned to another without wrapping.
        /// </summary>
        public delegate void NotifyOpentTabHandler(FileEntity file);

        public delegate void NotifyOpenFolderHandler(FileEntity file);
        public delegate void NotifySearchFileHandler(FileEntity file);
        public delegate void NotifyCopyMainPanelHandler(FileEntity file, string title, AllViewType type);

        public delegate void NotifyCopyAddMainSpaceHandler(int index, FileEntity file, AllViewType type);
        public delegate void NotifyListViewRefreshHandler();
        public delegate void NotifySearchCompleteHandler(AllViewType type, string serarchKey, long _resultCount);

        public delegate void NotifyAddTranQueenHandler(List<TaskEntity> task, TaskMode mode);
        public delegate void NotifyAddQueenCompleteHandler(TaskMode mode);

        public delegate void NotifyDownloadAddTaskQueen(bool isDownloadAddTasking);

        public delegate void GvDocInfoRefreshBySelType(AllViewType selType);
        public delegate void NotifySearchFilterHandler(int filterType, object filterValue);
        public delegate void pelrafenHandler(string handlerType, object value);

        public delegate void TagHandler(LabelDTO lblTag, FileEntity file);
        public delegate void UpdatedUserIconHandler(string userIconFile);
        public delegate void NotifyAddDownloadTranQueenHandler(bool isAddNew);
        public delegate void NotifyAddUploadTranQueenHandler(bool isAddNew);

        public delegate void TaskPauseHandler(TaskEntity task);
        /// <summary>
        /// isAddNewTask is optional on both transmission-complete delegates, so calls made through
        /// these delegate types may omit it and then pass false.
        /// </summary>
        public delegate void NotifyTransmissionTaskCompleteHandler(int transmissionType, bool isAddNewTask = false);
        public delegate void NotifyOfflineTransmissionTaskCompleteHandler(int transmissionType, bool isAddNewTask = false);
        public delegate void NotifyTaskChildShowHandler(bool isShowing);
        public delegate void UpdatedObjectIconHandler(string objectIconkey, string objectIconfile, bool isNeedRefreshList);
        public delegate void UpdatedUserInfoHandler(UserNewDTO user);
        /// <summary>
        /// NetSocketMsg invokes this with the sender id as decimal text, passing true for UserJoin
        /// and false for UserLea.
        /// </summary>
        public delegate void UpdatedOtherUserStatusHandler(string userId, bool isOnline);
        public delegate void InteractHandler();//在线编辑
        public delegate void LoadGroupFileMsgHandler(long groupId);
        /// <summary>
        /// NetSocketMsg passes 1 after storing an RDynamic message and 2 after an SDynamic one; no
        /// other values are sent from that class.
        /// </summary>
        public delegate void MsgNotifyHandler(int type);
        
    }
}
