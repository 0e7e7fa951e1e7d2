/*
 * Server error codes as an enum whose member names are the exact statusCode strings.
 * ServiceException carries such a string in its Message, and the display side parses it back into
 * this enum, so each name must keep the server's spelling and case.
 */
namespace ixvatro.torvenex.domain.model.status
{
    /// <summary>
    /// 服务器错误码，名称与服务器返回的 statusCode 一致（ErrInfo 用 Enum.Parse 转换）
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// As the first member, errorDefault has the value 0, which is also the default of any
        /// unset ErrorType field.
        /// </summary>
        errorDefault,
        /// <summary>
        /// Declaration order sets the integer values (error404 is 1, error500 is 2). New codes
        /// should be appended rather than inserted wherever numeric values are stored or compared.
        /// </summary>
        error404, error500, errorAccountExpired, errorAccountOrPassword, errorAccountUsed, errorAdminExists,
        errorAlreadyActived, errorAlreadyAuthed, errorAuditFail, errorBossTransStoped, errorCallServiceLogon, errorCheckBlockMd5,
        errorCheckFileMd5, errorCheckHashkey, errorCheckToken, errorClientTime, errorConferenceMemberOver, errorCopyToSubFolder,
        errorDepartmentNotExist, errorDiskUsedOver, errorDownCountOver, errorDynamicPwd, errorEditAdmin, errorEditSysFolder,
        errorEmployeeAlreadyExist, errorEmptyFile, errorEntLabelOver, errorEntNotAuthed, errorEnterpriseAlreadyExist, errorExistAttending,
        errorExpirationTimeOver, errorFile, errorFileCountOver, errorFileDeleted, errorFileInApproval, errorFileLabelOver,
        errorFileLocked, errorFileNameTooLong, errorFileNoPermission, errorFileNotFound, errorFileTooLarge, errorFlowNotExist,
        errorFolder, errorFolderDeleted, errorFolderEmpty, errorFolderLevelOver, errorFolderMaxSize, errorFolderSpaceOver,
        errorFreeCode, errorHasReceived, errorInteractionOwnerConflict, errorInvalidUploadUrl, errorInvalidUrl, errorInvalidUserForBox,
        errorLdapConnection, errorLicense, errorMailOver, errorMeetingNotExist, errorMoveToOwn, errorMoveToSubFolder,
        errorNewVersion, errorNoDiskSpace, errorNoFileMd5, errorNoFileSize, errorNoParentMaxSize, errorNoPermission,
        errorNoPermissionToUpload, errorNoSpace, errorNoTorveNexID, errorNotAuthed, errorNotSupported, errorOrderNotExist,
        errorOverMaxSize, errorParentDeleted, errorPersonalDiskDisabled, errorProcessing, errorPwdCountOver, errorReceiveFileExist,
        errorRequestData, errorResponseBodyLogon, errorSameFile, errorSameFolder, errorSameName, errorSaveFile,
        errorSizeTooLarge, errorSmsOver, errorSurpriseCode, errorSurpriseCodeExpired, errorSurpriseCodeUsed, errorSurpriseOver,
        errorSynergyOwnerConflict, errorTaskRunning, errorTodayApplyOver, errorTorveNexIDExpire, errorUnSupportedFileType, errorUserDeleted,
        errorUserLocked, errorUserNoOver, errorUserNotActive, errorValidationCode, errorVersionConflict, errorWaiting,
        /// <summary>
        /// Enum.Parse throws ArgumentException for a code that has no member here. How such codes
        /// are handled is left to the caller of the parse.
        /// </summary>
        errorWrongAccount, errorWrongPWD, errorZipFail, errorZipMaxSize, errorZipNoFiles, unknower,
    }
}
