/*
 * Turns an error identifier string into localized text for display. GetErrInfo parses the string
 * into an ErrorType member. When parsing fails, it logs the failure and keeps errorDefault. It
 * then maps the member to a resource key and asks CultureHelper for that key's text. Most keys are
 * the member name with its first letter capitalized, but a few cases use a different key. Adding a
 * member therefore needs both a new case and a matching resource entry.
 */
using ixvatro.component;

namespace ixvatro.torvenex.domain.model.status {
    /// <summary>
    /// 系统错误信息服务类
    /// </summary>
    public class ErrInfo {
        /// <summary>
        /// 获取系统错误信息
        /// </summary>
        /// <param name="errorInfo">错误标识</param>
        /// <returns>错误描述</returns>
        public static string GetErrInfo(string errorInfo) {
            // Starting at errorDefault means a failed parse leaves a value that reaches the
            // default branch and yields the ErrorDefault text.
            var errorType = ErrorType.errorDefault;
            try {
                // Enum.Parse is case-sensitive here, so "Error404" fails while "error404" matches.
                // It also accepts numeric text: a number with no named member parses without error
                // and later reaches the default branch.
                errorType = (ErrorType)System.Enum.Parse(typeof(ErrorType), errorInfo);
            } catch (System.Exception ex) {
                // This runs for null, empty or unknown text and for numbers too large for the
                // enum. The raw text and the exception message are logged under the current user's
                // name, and errorType keeps errorDefault.
                LogHelper.WriterLog(LogHelper.LogType.Err, DomainCache.UserInfo.userName, "ErrInfo", "错误信息未知:" + errorInfo + "-----" + ex.Message);
            }
            // Each branch, default included, overwrites this with a CultureHelper lookup, so the
            // returned text always comes from a resource key.
            var result = string.Empty;
            // Each case maps one ErrorType member to one resource key. errorDefault has no case of
            // its own and is handled by default.
            switch (errorType) {
                // These are request-level failures. The key follows the usual pattern, for example
                // error404 becomes Error404.
                case ErrorType.error404:
                    result = CultureHelper.GetValue("Error404");
                    break;
                case ErrorType.error500:
                    result = CultureHelper.GetValue("Error500");
                    break;
                case ErrorType.errorCheckToken:
                    result = CultureHelper.GetValue("ErrorCheckToken");
                    break;
                case ErrorType.errorNoFileSize:
                    result = CultureHelper.GetValue("ErrorNoFileSize");
                    break;
                case ErrorType.errorRequestData:
                    result = CultureHelper.GetValue("ErrorRequestData");
                    break;
                case ErrorType.errorCheckHashkey:
                    result = CultureHelper.GetValue("ErrorCheckHashkey");
                    break;
                // Account, password and dynamic password failures each have their own key.
                case ErrorType.errorWrongAccount:
                    result = CultureHelper.GetValue("ErrorWrongAccount");
                    break;
                case ErrorType.errorWrongPWD:
                    result = CultureHelper.GetValue("ErrorWrongPWD");
                    break;
                case ErrorType.errorDynamicPwd:
                    result = CultureHelper.GetValue("ErrorDynamicPwd");
                    break;
                // Name clashes for files and folders, and the space limits, follow. errorNoSpace
                // and errorNoDiskSpace are separate members with separate keys.
                case ErrorType.errorSameFile:
                    result = CultureHelper.GetValue("ErrorSameFile");
                    break;
                case ErrorType.errorSameFolder:
                    result = CultureHelper.GetValue("ErrorSameFolder");
                    break;
                case ErrorType.errorNoSpace:
                    result = CultureHelper.GetValue("ErrorNoSpace");
                    break;
                case ErrorType.errorParentDeleted:
                    // This key keeps the lowercase member name errorParentDeleted instead of the
                    // capitalized pattern, so the resource entry must be spelled exactly that way.
                    result = CultureHelper.GetValue("errorParentDeleted");
                    break;
                case ErrorType.errorProcessing:
                    result = CultureHelper.GetValue("ErrorProcessing");
                    break;
                case ErrorType.errorNoDiskSpace:
                    result = CultureHelper.GetValue("ErrorNoDiskSpace");
                    break;
                case ErrorType.errorUserNoOver:
                    result = CultureHelper.GetValue("ErrorUserNoOver");
                    break;
                // Duplicate employee and enterprise records map to their own keys.
                case ErrorType.errorEmployeeAlreadyExist:
                    result = CultureHelper.GetValue("ErrorEmployeeAlreadyExist");
                    break;
                case ErrorType.errorEnterpriseAlreadyExist:
                    result = CultureHelper.GetValue("ErrorEnterpriseAlreadyExist");
                    break;
                case ErrorType.errorFileNotFound:
                    result = CultureHelper.GetValue("ErrorFileNotFound");
                    break;
                case ErrorType.errorFileLocked:
                    result = CultureHelper.GetValue("ErrorFileLocked");
                    break;
                // Permission, user lock and unsupported-operation errors follow the usual pattern.
                case ErrorType.errorNoPermission:
                    result = CultureHelper.GetValue("ErrorNoPermission");
                    break;
                case ErrorType.errorUserLocked:
                    result = CultureHelper.GetValue("ErrorUserLocked");
                    break;
                case ErrorType.errorNotSupported:
                    result = CultureHelper.GetValue("ErrorNotSupported");
                    break;
                case ErrorType.errorUnSupportedFileType:
                    result = CultureHelper.GetValue("ErrorUnSupportedFileType");
                    break;
                // The folder size limits are three distinct members and three distinct keys.
                case ErrorType.errorFolderSpaceOver:
                    result = CultureHelper.GetValue("ErrorFolderSpaceOver");
                    break;
                case ErrorType.errorFolderMaxSize:
                    result = CultureHelper.GetValue("ErrorFolderMaxSize");
                    break;
                case ErrorType.errorNoParentMaxSize:
                    result = CultureHelper.GetValue("ErrorNoParentMaxSize");
                    break;
                case ErrorType.errorConferenceMemberOver:
                    result = CultureHelper.GetValue("ErrorConferenceMemberOver");
                    break;
                // Download count and expiration limits map straight to ErrorDownCountOver and
                // ErrorExpirationTimeOver.
                case ErrorType.errorDownCountOver:
                    result = CultureHelper.GetValue("ErrorDownCountOver");
                    break;
                case ErrorType.errorExpirationTimeOver:
                    result = CultureHelper.GetValue("ErrorExpirationTimeOver");
                    break;
                case ErrorType.errorVersionConflict:
                    result = CultureHelper.GetValue("ErrorVersionConflict");
                    break;
                case ErrorType.errorAuditFail:
                    result = CultureHelper.GetValue("ErrorAuditFail");
                    break;
                case ErrorType.errorSameName:
                    result = CultureHelper.GetValue("ErrorSameName");
                    break;
                case ErrorType.errorOrderNotExist:
                    result = CultureHelper.GetValue("ErrorOrderNotExist");
                    break;
                // Deleted targets and moves into a subfolder or onto the item itself each have
                // their own key.
                case ErrorType.errorFolderDeleted:
                    result = CultureHelper.GetValue("ErrorFolderDeleted");
                    break;
                case ErrorType.errorFileDeleted:
                    result = CultureHelper.GetValue("ErrorFileDeleted");
                    break;
                case ErrorType.errorMoveToSubFolder:
                    result = CultureHelper.GetValue("ErrorMoveToSubFolder");
                    break;
                case ErrorType.errorMoveToOwn:
                    result = CultureHelper.GetValue("ErrorMoveToOwn");
                    break;
                case ErrorType.errorEditSysFolder:
                    // errorEditSysFolder uses the InfoSysFileCantRename key rather than an
                    // Error-prefixed one, so changing that resource text also changes this
                    // message.
                    result = CultureHelper.GetValue("InfoSysFileCantRename");
                    break;
                case ErrorType.errorEditAdmin:
                    result = CultureHelper.GetValue("ErrorEditAdmin");
                    break;
                case ErrorType.errorDiskUsedOver:
                    result = CultureHelper.GetValue("ErrorDiskUsedOver");
                    break;
                // The file MD5 and block MD5 check failures are kept apart.
                case ErrorType.errorCheckFileMd5:
                    result = CultureHelper.GetValue("ErrorCheckFileMd5");
                    break;
                case ErrorType.errorCheckBlockMd5:
                    result = CultureHelper.GetValue("ErrorCheckBlockMd5");
                    break;
                case ErrorType.errorCopyToSubFolder:
                    // This key has an extra FFSP suffix beyond the member name, so the resource
                    // file must contain ErrorCopyToSubFolderFFSP, not ErrorCopyToSubFolder.
                    result = CultureHelper.GetValue("ErrorCopyToSubFolderFFSP");
                    break;
                case ErrorType.errorOverMaxSize:
                    result = CultureHelper.GetValue("ErrorOverMaxSize");
                    break;
                case ErrorType.errorPersonalDiskDisabled:
                    result = CultureHelper.GetValue("ErrorPersonalDiskDisabled");
                    break;
                case ErrorType.errorAdminExists:
                    result = CultureHelper.GetValue("ErrorAdminExists");
                    break;
                case ErrorType.errorLdapConnection:
                    result = CultureHelper.GetValue("ErrorLdapConnection");
                    break;
                case ErrorType.errorExistAttending:
                    result = CultureHelper.GetValue("ErrorExistAttending");
                    break;
                // License, account and validation code errors follow the usual pattern.
                case ErrorType.errorLicense:
                    result = CultureHelper.GetValue("ErrorLicense");
                    break;
                case ErrorType.errorAccountExpired:
                    result = CultureHelper.GetValue("ErrorAccountExpired");
                    break;
                case ErrorType.errorAccountUsed:
                    result = CultureHelper.GetValue("ErrorAccountUsed");
                    break;
                case ErrorType.errorValidationCode:
                    result = CultureHelper.GetValue("ErrorValidationCode");
                    break;
                case ErrorType.errorUserNotActive:
                    result = CultureHelper.GetValue("ErrorUserNotActive");
                    break;
                case ErrorType.errorWaiting:
                    result = CultureHelper.GetValue("ErrorWaiting");
                    break;
                case ErrorType.errorEmptyFile:
                    // errorEmptyFile maps to the unprefixed key EmptyFile, which breaks the
                    // Error-prefix pattern.
                    result = CultureHelper.GetValue("EmptyFile");
                    break;
                case ErrorType.errorUserDeleted:
                    result = CultureHelper.GetValue("ErrorUserDeleted");
                    break;
                case ErrorType.errorAlreadyAuthed:
                    result = CultureHelper.GetValue("ErrorAlreadyAuthed");
                    break;
                case ErrorType.errorNotAuthed:
                    result = CultureHelper.GetValue("ErrorNotAuthed");
                    break;
                // The three zip failures each map to their own key.
                case ErrorType.errorZipNoFiles:
                    result = CultureHelper.GetValue("ErrorZipNoFiles");
                    break;
                case ErrorType.errorZipFail:
                    result = CultureHelper.GetValue("ErrorZipFail");
                    break;
                case ErrorType.errorZipMaxSize:
                    result = CultureHelper.GetValue("ErrorZipMaxSize");
                    break;
                // Mail and SMS count limits map to ErrorMailOver and ErrorSmsOver.
                case ErrorType.errorMailOver:
                    result = CultureHelper.GetValue("ErrorMailOver");
                    break;
                case ErrorType.errorSmsOver:
                    result = CultureHelper.GetValue("ErrorSmsOver");
                    break;
                case ErrorType.errorAlreadyActived:
                    result = CultureHelper.GetValue("ErrorAlreadyActived");
                    break;
                case ErrorType.errorFreeCode:
                    result = CultureHelper.GetValue("ErrorFreeCode");
                    break;
                case ErrorType.errorTodayApplyOver:
                    result = CultureHelper.GetValue("ErrorTodayApplyOver");
                    break;
                case ErrorType.errorMeetingNotExist:
                    result = CultureHelper.GetValue("ErrorMeetingNotExist");
                    break;
                case ErrorType.errorTaskRunning:
                    result = CultureHelper.GetValue("ErrorTaskRunning");
                    break;
                case ErrorType.errorDepartmentNotExist:
                    result = CultureHelper.GetValue("ErrorDepartmentNotExist");
                    break;
                case ErrorType.errorEntLabelOver:
                    result = CultureHelper.GetValue("ErrorEntLabelOver");
                    break;
                case ErrorType.errorFileLabelOver:
                    result = CultureHelper.GetValue("ErrorFileLabelOver");
                    break;
                // The surprise code errors cover an invalid, expired or used code and an exhausted
                // count.
                case ErrorType.errorSurpriseCode:
                    result = CultureHelper.GetValue("ErrorSurpriseCode");
                    break;
                case ErrorType.errorSurpriseCodeExpired:
                    result = CultureHelper.GetValue("ErrorSurpriseCodeExpired");
                    break;
                case ErrorType.errorSurpriseCodeUsed:
                    result = CultureHelper.GetValue("ErrorSurpriseCodeUsed");
                    break;
                case ErrorType.errorSurpriseOver:
                    result = CultureHelper.GetValue("ErrorSurpriseOver");
                    break;
                case ErrorType.errorHasReceived:
                    result = CultureHelper.GetValue("ErrorHasReceived");
                    break;
                case ErrorType.errorSaveFile:
                    result = CultureHelper.GetValue("ErrorSaveFile");
                    break;
                // Approval flow errors and folder and file count limits follow.
                case ErrorType.errorFlowNotExist:
                    result = CultureHelper.GetValue("ErrorFlowNotExist");
                    break;
                case ErrorType.errorFolderEmpty:
                    result = CultureHelper.GetValue("ErrorFolderEmpty");
                    break;
                case ErrorType.errorFileInApproval:
                    result = CultureHelper.GetValue("ErrorFileInApproval");
                    break;
                case ErrorType.errorFileCountOver:
                    result = CultureHelper.GetValue("ErrorFileCountOver");
                    break;
                case ErrorType.errorFolderLevelOver:
                    result = CultureHelper.GetValue("ErrorFolderLevelOver");
                    break;
                case ErrorType.errorNoFileMd5:
                    result = CultureHelper.GetValue("ErrorNoFileMd5");
                    break;
                case ErrorType.errorFileTooLarge:
                    result = CultureHelper.GetValue("ErrorFileTooLarge");
                    break;
                // The TorveNexID members keep their spelling in the keys.
                case ErrorType.errorNoTorveNexID:
                    result = CultureHelper.GetValue("ErrorNoTorveNexID");
                    break;
                case ErrorType.errorTorveNexIDExpire:
                    result = CultureHelper.GetValue("ErrorTorveNexIDExpire");
                    break;
                // Logon service call and response body failures have separate keys.
                case ErrorType.errorCallServiceLogon:
                    result = CultureHelper.GetValue("ErrorCallServiceLogon");
                    break;
                case ErrorType.errorResponseBodyLogon:
                    result = CultureHelper.GetValue("ErrorResponseBodyLogon");
                    break;
                case ErrorType.errorClientTime:
                    result = CultureHelper.GetValue("ErrorClientTime");
                    break;
                case ErrorType.errorAccountOrPassword:
                    result = CultureHelper.GetValue("ErrorAccountOrPassword");
                    break;
                case ErrorType.errorPwdCountOver:
                    result = CultureHelper.GetValue("ErrorPwdCountOver");
                    break;
                case ErrorType.errorEntNotAuthed:
                    result = CultureHelper.GetValue("ErrorEntNotAuthed");
                    break;
                // This is the last named case. A new member needs a case added above default.
                case ErrorType.errorNewVersion:
                    result = CultureHelper.GetValue("ErrorNewVersion");
                    break;
                // Default handles errorDefault itself, a number that parsed without a named
                // member, and any member without a case above. A new ErrorType member shows the
                // generic ErrorDefault text until its case is added.
                default:
                    result = CultureHelper.GetValue("ErrorDefault");
                    break;
            }
            // The method returns whatever CultureHelper gives for the chosen key and adds no
            // formatting or fallback of its own.
            return result;
        }
    }
}
