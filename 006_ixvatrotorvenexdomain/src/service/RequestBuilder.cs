/*
 * Builds RestSharp RestRequest objects for the client's server calls: file listing and search,
 * upload, copy, move, delete, labels, links, messages, login and profile updates. Most builders
 * fill a parameter object, wrap it in the data field of a BaseParam envelope, and create a JSON
 * POST whose resource has passed through CheckResource and whose body is written by
 * PelrafenSerializer. A few send the parameter object without the envelope, use RestSharp's
 * default serializer, issue GETs with URL segments, or build multipart uploads. Several read
 * DomainCache.UserInfo or DomainCache.LogonDTO, so those must be filled before they are called.
 * The methods only build requests; none of them sends anything.
 */
using System;
using System.Collections.Generic;
using ixvatro.torvenex.domain.model.param;
using RestSharp;
using ixvatro.torvenex.domain.model;
using System.IO;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.common;
namespace ixvatro.torvenex.domain.service
{
	/// <summary>
	/// 请求对象构建帮助类，创建一条RestSharp的请求记录，并赋予相应的参数
	/// </summary>
    public static class RequestBuilder
    {
        /// <summary>
        /// Turns a resource path into a relative one that RestSharp appends to the client's base
        /// URL instead of letting it replace the base path. Every builder except the two
        /// file-upload builders passes its url through here.
        /// </summary>
        public static string CheckResource(string resource) 
        {
            // TrimStart strips every leading '/' and '\' character in any mix, so "/api/file/list"
            // becomes "api/file/list" and "\/x" becomes "x"; separators inside or at the end are
            // kept. An empty string comes back empty, and a null resource throws
            // NullReferenceException here.
            return resource.TrimStart('/', '\\');
        }

        public static Uri CheckBaseUrl(string urlString)
        {
            if (urlString.EndsWith("/"))
            {
                return new Uri(urlString);
            }
            return new Uri(urlString + "/");
        }

        #region 文件相关
    	/// <summary>
		/// 创建文件列表请求
		/// </summary>
        public static RestRequest CreateGetFileListRequest(string url, long folderId, string fileType, int maxResults, int skipResults, Order order, string fileModeType, long labelId, long shareId, string searchKey, SearchDocType searchDocType)
        {
            // docType receives the enum member name from ToString. A null or empty searchKey is
            // sent as null rather than "", so the server sees no search key instead of an empty
            // one.
            var param = new BaseParam<FileQueryParam>()
            {
                data = new FileQueryParam()
                {
                    folderId = folderId,
                    type = fileType,
                    docType = searchDocType.ToString(),
                    max = maxResults,
                    skip = skipResults,
					mode = fileModeType,
                    searchKey = !string.IsNullOrEmpty(searchKey)?searchKey:null,
					labelId  = labelId,
                    shareId = shareId,
                    
                }
            };
            // The order is set after the initializer, on the same data object; the effect is the
            // same as setting it inside.
            param.data.order = order;
            // This is the request shape most builders repeat: POST, JSON request format,
            // PelrafenSerializer for the body, and the trimmed resource.
            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };
            // In the RestSharp API used here (the Method.POST enum), AddBody serializes the object
            // at once with the request's JsonSerializer. That is why the serializer is set in the
            // initializer before this call; a serializer assigned after AddBody would not shape
            // this body.
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 构建文件转换任务请求
        /// </summary>
        public static RestRequest CreateFileConvRequest(string url, long clientTime, long fileId, string fileType, string convType)
        {
            // The priority is fixed at 1 for every conversion job, and clientTime is passed
            // through unchanged. The property is spelled priorty on FileConvParam.
            var param = new BaseParam<FileConvParam>()
            {
                data = new FileConvParam()
                {
                    clientTime = clientTime,
                    convertType = convType,
                    fileId = fileId,
                    priorty = 1,
                    type = fileType
                }
            };

            // No JsonSerializer is set, so RestSharp's own JSON serializer writes this body,
            // unlike the neighbouring file builders.
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);

            return request;
        }

        /// <summary>
        /// 构造 '审批中文件','已审批文件', '我发起的文件'列表请求
        /// </summary>
        public static RestRequest CreatePostApprovalFiles(string url, int maxResults, int skipResults, FlowMode mode,string fileName) 
        {
            // Enum.GetName sends the FlowMode member name as a string, so the server receives the
            // name rather than a number. A numeric value that is not a defined member gives null.
            var param = new BaseParam<ApprovalQueryParam>()
                            {
                                data = new ApprovalQueryParam()
                                {
                                    mode = Enum.GetName(typeof(FlowMode), mode),
                                    max = maxResults,
                                    skip = skipResults,
                                    fileName = fileName,
                                }
                            };
            var request = new RestRequest(Method.POST)
                          {
                              RequestFormat = DataFormat.Json,
                              JsonSerializer = new PelrafenSerializer(),
                              Resource = CheckResource(url),
                          };
            request.AddBody(param);

            return request;
        }

        /// <summary>
        /// 构建提交审批请求
        /// </summary>
        public static RestRequest CreatePostApproval(string url, long flowId, long userId, long fileId, int status, string fileType, string comment, long shareId)
        {
            // The approval status is an int passed through as given. The shareId ties the approval
            // to a shared space when the file comes from one.
            var param = new BaseParam<ApprovalParam>()
            {
                data = new ApprovalParam()
                {
                    flowId = flowId,
                    userId = userId,
                    fileId = fileId,
                    fileType = fileType,
                    status = status,
                    comment = comment,
                    shareId = shareId,
                },
            };

            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };

            request.AddBody(param);

            return request;
        }
		/// <summary>
		/// 创建回收站文件列表请求
		/// </summary>
		public static RestRequest CreateGetRecyclefilesRequest(string url,  string fileType, int maxResults, int skipResults,string searchKey)
        {
			// Only type, paging and searchKey are set; other query fields keep their defaults.
			// Unlike CreateGetFileListRequest, searchKey is passed as given, so an empty string
			// stays "".
			var param = new BaseParam<FileQueryParam>()
			{
				data = new FileQueryParam()
				{
					type = fileType,
					max = maxResults,
					skip = skipResults,
					searchKey=searchKey
				}
			};
            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 根据文件id获取文件详情
        /// </summary>
        public static RestRequest CreateGetFileInfomationRequest(string url, long fileId, string fileType)
        {
            // The query object is the whole body, with no BaseParam envelope. entId and userId
            // come from DomainCache.UserInfo, which must already be filled, or this line throws
            // NullReferenceException. The language is fixed to "zh".
            var param = new FileQueryParam
            {
                entId = DomainCache.UserInfo.entId,
                fileId = fileId,
                type = fileType,
                lang = "zh",
                userId = DomainCache.UserInfo.userId
            };
            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 发送文件
        /// </summary>
        public static RestRequest CreateSendFilesRequest(string url, long groupId, long receiverId, string srcType, string desType, List<long> fileList)
        {
            // Here lang is set on the envelope, not on the data object. The caller's fileList is
            // assigned to fileIds and sent as the list of files to deliver.
            var param = new BaseParam<FileSendparam>
            {
                data = new FileSendparam
                {
                    groupId = groupId,
                    receiverId = receiverId,
                    srcType = srcType,
                    desType = desType,
                    fileIds = fileList
                },
                lang = "zh"
            };
            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 全文搜索
        /// </summary>
        public static RestRequest CreateFullTextSearchRequest(string url, int maxResults, string searchKey, int skipResults)
        {
            // Full-text search uses the maxResults and skipResults fields instead of the max and
            // skip fields used by the enveloped queries, searches every document type, and sends
            // the query without an envelope. The user ids come from DomainCache.UserInfo.
            var param = new FileQueryParam
            {
                docType = SearchDocType.all.ToString(),
				entId = DomainCache.UserInfo.entId,
                maxResults = maxResults,
                searchKey = searchKey,
                skipResults = skipResults,
				userId = DomainCache.UserInfo.userId                
            };
            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 根据文件夹id获取文件夹详情
        /// </summary>
        /// <param name="url"></param>
        /// <param name="folderId"></param>
        /// <param name="fileType"></param>
        /// <returns></returns>
        public static RestRequest CreateGetComplexFolder(string url, long folderId, string fileType)
        {
            // The folder id is carried in the fileId field. The body has no envelope and no entId
            // or userId, unlike CreateGetFileInfomationRequest.
            var param = new FileQueryParam
            {
                fileId = folderId,
                type = fileType,
                docType = SearchDocType.all.ToString(),
                lang = "zh"            
            };
            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 获取文件夹相对路径请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public static RestRequest CreateGetSubFoldersRequest(string url, long fileId, string fileType)
        {
            // This GET carries no body; the id and type are substituted into URL placeholders. The
            // url must contain placeholders named by ServiceHelp.FileId and ServiceHelp.FileType
            // (RestSharp's "{name}" form). For example, fileId 123 becomes the segment "123".
            var request = new RestRequest(Method.GET)
            {
                Resource = CheckResource(url)
            };
            request.AddUrlSegment(ServiceHelp.FileId, Convert.ToString(fileId));
            request.AddUrlSegment(ServiceHelp.FileType, fileType);
            return request;
        }
        /// <summary>
        /// 获取文件信息请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public static RestRequest CreateGetFileInfoRequest(string url, long fileId, string fileType)
        {
            // This builds the same GET with the same two URL segments as
            // CreateGetSubFoldersRequest; only the url the caller supplies tells them apart.
            var request = new RestRequest(Method.GET)
            {
                Resource = CheckResource(url)
            };
            request.AddUrlSegment(ServiceHelp.FileId, Convert.ToString(fileId));
            request.AddUrlSegment(ServiceHelp.FileType, fileType);            
            return request;
        }

        /// <summary>
        /// 构造移动的service请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="files">要移动的文件和文件夹ids集合</param>
        /// <param name="toFolderId">要移动到的目标文件夹ID</param>
        /// <param name="srcType">来源类型</param>
        /// <param name="destType">目标类型</param>
        /// <param name="shareId">来源共享ID</param>
        /// <param name="toShareId">目标共享ID</param>
        /// <returns></returns>
        public static RestRequest CreateMoveFolder(string url, List<FileParam> files, long toFolderId, string srcType, string destType,long shareId,long toShareId)
        {
            // async = true is set on the envelope, not on the data. The files list holds the files
            // and folders to move; the share ids name the source and target shared spaces.
            var param = new BaseParam<MoveEntFolderParam>()
           {
               async = true,
               data = new MoveEntFolderParam()
               {
                   files = files,
                   toFolderId = toFolderId,
                   srcType = srcType,
                   destType = destType,
                   shareId = shareId,
                   toShareId = toShareId
               }
           };
            var request = new RestRequest(Method.POST)
			{
			    Resource = CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
			};
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// Builds the rename request. The caller's version is sent along with the new name,
        /// together with the file type and share id.
        /// </summary>
        public static RestRequest CreateRenameRequest(string url, long fileId, string newName,long version,string fileType,long shareId)
        {
            var param = new BaseParam<RenameFileParam>()
            {
                data = new RenameFileParam()
                {
                    name = newName,
                    fileId = fileId,
                    version = version,
                    type=fileType,
                    shareId=shareId
                },
				
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        #endregion


        #region 用户相关
        /// <summary>
        /// Builds the enterprise logo request from the caller's type and thumb values, in the usual
        /// enveloped JSON POST.
        /// </summary>
        public static RestRequest CreateEntLogoRequest(string url, string type, string thumb)
        {
            var param = new BaseParam<EntLogoParam>()
            {
                data = new EntLogoParam()
                {
                    type = type,
                    thumb=thumb
                }
            };
            var request = new RestRequest(Method.POST)
                          {
                              Resource = CheckResource(url),
                              JsonSerializer = new PelrafenSerializer(),
                              RequestFormat = DataFormat.Json
                          };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// This is a bare GET with no body, segments or parameters. Anything else the endpoint
        /// needs must be added to the returned request by the caller.
        /// </summary>
        public static RestRequest CreateGetRequest(string url)
        {
            var request = new RestRequest(Method.GET)
                          {
                              Resource=CheckResource(url)
                          };
            return request;
        
        }

        /// <summary>
        /// The envelope's data is the id list itself, so the body's data field is a JSON array of
        /// user ids rather than an object.
        /// </summary>
        public static RestRequest CreateGetUserIconsRequest(string url,List<long> userIds)
        {
            var param = new BaseParam<List<long>>()
                        {
                            data = userIds
                        };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// With the default max of 999999 and skip of 0, one call asks for up to 999999 entries
        /// starting at the first. The body's SearchUsers object carries the max and skip values.
        /// </summary>
        public static RestRequest CreatePostGetUsersRequest(string url,List<long> deptIds,string key="",int max=999999,int skip=0,bool sub=true )
        {
            var param = new BaseParam<SearchUsers>
                       {
                           data = new SearchUsers()
                           {
                               max=max,
                               skip=skip,
                           }
                       };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #endregion


        #region 收藏相关
        /// <summary>
        /// Copies files and folders between spaces, with separate srcType and destType, and sets
        /// async = true on the envelope. This overload takes eight parameters and the next takes
        /// seven with a single type, so the compiler picks one by the number of arguments.
        /// </summary>
        public static RestRequest CreateCopyRequest(string url, List<long> fileIds, List<long> folderIds,long folderId,  string destType, string srcType, long shareId, long toShareId)
        {
            var param = new BaseParam<FileCopyParam>()
           {
               async = true,
               data = new FileCopyParam()
               {
                   fileIds = fileIds,                
                   folderIds = folderIds,
                   folderId = folderId,
                   destType = destType,
                   srcType = srcType,
                   shareId = shareId,
                   toShareId = toShareId

               }
           };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 复制单个文件/文件夹到个人网盘
        /// </summary>
        public static RestRequest CreateCopyRequest(string url, List<long> fileIds, List<long> folderIds, long folderId, string type, long shareId, long toShareId)
        {
            // Copies with a single type instead of separate source and destination types.
            // Everything else matches the eight-parameter overload, including async = true.
            var param = new BaseParam<FileCopyParam>()
           {
               async = true,
               data = new FileCopyParam()
               {
                   fileIds = fileIds,
                   folderIds = folderIds,
                   folderId = folderId,
                   type = type,
                   shareId = shareId,
                   toShareId = toShareId
               }
           };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 构造根据ID逐步删除文件请求service
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileIds"></param>
        /// <param name="type">file或collection</param>
        /// <param name="whetherCollect">个人网盘文件是否为收藏文件</param>
        /// <returns></returns>
        public static RestRequest CreatePostRequestByIds(string url, List<long> fileIds,string type,bool whetherCollect)
        {
            // The mode is left at the BatchFileParam default unless whetherCollect is true.
            var param = new BaseParam<BatchFileParam>()
            {
                data = new BatchFileParam()
                {
                     fileIds=fileIds,
                     type=type,
                    
                }
            };
            //个人网盘收藏文件问题，whetherCollect决定是否为个人网盘收藏文件
            if (whetherCollect)  
            {
                                 // When whetherCollect is true, mode "Owner" is sent to mark the
                                 // entries as collected files in the personal space.
                                 param.data.mode="Owner";
            }
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// This overload sends only the id list: no type and no mode.
        /// </summary>
        public static RestRequest CreatePostRequestByIds(string url, List<long> fileIds)
        {
            var param = new BaseParam<BatchFileParam>()
            {
                data = new BatchFileParam()
                {
                    fileIds = fileIds,                 
                }
            };
           
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #endregion

        #region 标签相关
        /// <summary>
        /// 根据浏览界面上选中的文件给直接构造更新标签service
        /// </summary>
        /// <param name="url"></param>
        /// <param name="files"></param>
        /// <param name="labels"></param>
        /// <returns></returns>
        public static RestRequest CreatePostRequestForSetFilesLabel(string url, List<FileParam> files, List<LabelParam> labels)
        {
            // Pairs a list of files with a list of labels in one call, for a selection of several
            // files.
            var param = new BaseParam<FilesLabelParam>()
            {
                data = new FilesLabelParam()
                {
                    files = files,
                    labels = labels
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 根据选中的某个文件构造设置标签请求service
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileId"></param>
        /// <param name="labels"></param>
        /// <returns></returns>
        public static RestRequest CreatePostRequestForSetFileLabel(string url, long fileId,string type, List<LabelParam> labels)
        {
            // Sets labels on a single file, identified by its id and type.
            var param = new BaseParam<FileLabelParam>()
            {
                data = new FileLabelParam()
                {
                    fileId = fileId,
                    type=type,
                    labels = labels
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 删除选中文件的标签
        /// </summary>
        /// <param name="url"></param>
        /// <param name="labels"></param>
        /// <returns></returns>
        public static RestRequest CreatePostRequestRemoveFilesLabels(string url, List<LabelParam> labels)
        {
            // Carries only the label list and no file ids, so the labels themselves say what to
            // remove.
            var param = new BaseParam<UpdatedLabelsParam>()
            {
                data = new UpdatedLabelsParam()
                {
                    labels = labels
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
         
        #endregion
        #region 删除相关

        /// <summary>
        /// 构建删除企业文件和企业文件夹的请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="type"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public static RestRequest CreateSyncDeleteRequest(string url,string type,List<FileParam> files,long shareId)
        {
            // async is always true in this overload, and the shareId is sent. With three
            // arguments, only the overload further down (bool isAsync = false) applies. A fourth
            // argument of type int or long picks this one, because an int converts to long but not
            // to bool. A fourth argument of true or false picks the other.
            var param = new BaseParam<FileDeleteParam>()
            {
                data = new FileDeleteParam() 
                {
                    type = type,
                    files = files,
                    shareId = shareId
                },
                async = true
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #endregion
        #region 日志相关
        /// <summary>
        /// generate动态请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static RestRequest CreateDynamics(string url, int skipResults, int maxResults, long startTime, long endTime, string searchKey, List<string> modes)
        {
            // modes is assigned after the initializer, on the same data object. The time range and
            // searchKey are passed as given.
            var param = new BaseParam<FetchDynamicsParam>()
            {
                data = new FetchDynamicsParam()
                {
                    skip = skipResults,
                    max = maxResults,
                    startTime = startTime,
                    endTime = endTime,
                    searchKey=searchKey,
                }
            };
            param.data.modes=modes;
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 动态已阅
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dynamicId"></param>
        /// <returns></returns>
        public static RestRequest CreateReadDynamics(string url, long dynamicId,List<string> modes)
        {
            // Marks one dynamic as read. Only dynamicId and modes are set; paging and time fields
            // keep their defaults.
            var param = new BaseParam<FetchDynamicsParam>()
            {
                data = new FetchDynamicsParam()
                {
                    dynamicId = dynamicId,
                    modes = modes
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #endregion
        #region 删除相关

        /// <summary>
        /// 构建删除企业文件和企业文件夹的请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="type"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        public static RestRequest CreateSyncDeleteRequest(string url, string type, List<FileParam> files,bool isAsync=false)
        {
            // async follows isAsync, which defaults to false, and no shareId is sent. This is the
            // counterpart of the four-argument overload above.
            var param = new BaseParam<FileDeleteParam>()
            {
                async=isAsync,
                data = new FileDeleteParam()
                {
                    type = type,
                    files = files,                    
                },
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #endregion

        /// <summary>
        /// Watch the argument mapping: fileType goes to data.type, while the argument named type
        /// goes to data.operation. https is always sent as false; linkId, expirationTime, password
        /// and status are passed through.
        /// </summary>
        public static RestRequest CreateLinkRequest(string url, long expirationTime, long fileId, string fileType, long linkId, string password,string type, long entId, long userId, int status)
        {
           
            var param = new BaseParam<FileLinkParam>()
            {
                data = new FileLinkParam()
                    {
                        type = fileType,
                        fileId = fileId,
                        operation = type,
                        password = password,
                        https = false,
                        linkId = linkId,
                        expirationTime = expirationTime,
                        status = status                      
                    }
            };           

            var request = new RestRequest(Method.POST)
            {
                Resource =CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };

            request.AddBody(param);
            return request;
        }

        public static RestRequest CreateDeleteLinksRequest(string url, string fileType, List<long> LinkIds)
        {
            // The link ids go in the linkIds list and the file type in type. No single linkId or
            // operation is set.
            var param = new BaseParam<FileLinkParam>()
            {
                data = new FileLinkParam()
                {
                    type = fileType,
                    linkIds = LinkIds,
                   
                }
            };

            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;

        }

        public static RestRequest CreateRestoreRequest(string url, long fileId, long version, long folderId, string type, string toType)
        {
            
            
            
            // SaveFileParam carries a source type and a toType, along with the file id, version
            // and target folder id.
            var param = new BaseParam<SaveFileParam>()
            {
                data = new SaveFileParam()
                {
                    fileId = fileId,
                    version = version,
                    folderId = folderId,
                    type = type,
                    toType = toType
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };

            request.AddBody(param);
            return request;
        
        }
        /// <summary>
        /// 账号绑定
        /// </summary>
        /// <param name="url"></param>
        /// <param name="account"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        public static RestRequest CreateBindAccountRequest(string url, string account,string code)
        {
            // The account and code form the whole body, with no BaseParam envelope.
            var param = new BindAccountParam()
            {
                account=account,
                code=code,
               
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #region 上传相关



		/// <summary>
		/// 构造上传文件信息修改、覆盖更新请求
		/// </summary>
		public static RestRequest CreateUpdateFileInfoRequest(string url, long fileId, long version,string fileName, string remark, string fileType ,long maxSize,long shareId ,AddField addFiled,string genre)
		{
			// The addFiled argument is stored in the addField property. The genre and maxSize
			// values are passed through unchanged with the other file fields.
			var param = new BaseParam<UpdateFileInfo>()
			{
				data = new UpdateFileInfo()
				{
                    fileId=fileId,
					type = fileType,
                    version=version,
                    name=fileName,
                    remark=remark,
                    maxSize=maxSize,
                    shareId=shareId,
                    addField=addFiled,
					genre=genre

				}
			};
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
		}
        /// <summary>
        /// 创建下载授权请求
        /// </summary>
        public static RestRequest CreateDownloadCheckRequest(string url, long fileId, string fileType ,long shareId)
        {
            // Asks the server to authorize a download of one file, identified by id, type and
            // share id.
            var param = new BaseParam<DownloadCheckParam>()
            {
                data = new DownloadCheckParam()
                {
                    fileId=fileId,
                    type=fileType,
                    shareId=shareId
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 构造预览授权请求
        /// </summary>
        public static RestRequest CreatePreviewCheckRequest(string url, long fileId, long folderId, string fileType, string mode, long shareId) 
        {
            // permission is always "Read" for a preview check. The mode and folderId come from the
            // caller.
            var param = new BaseParam<PreviewCheckParam>() 
            {
                data = new PreviewCheckParam() 
                {
                    fileId=fileId,
                    folderId=folderId,
                    type=fileType,
                    mode=mode,
                    permission="Read",
                    shareId=shareId
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 构造新命名文件夹请求
        /// </summary>
        public static RestRequest CreateNewFolderRequest(string url, long parentId, string folderName, string fileType,long shareId,bool autoRename)
        {
            // autoRename is passed to the server together with the parent folder id, the name and
            // the share id.
            var param = new BaseParam<CreateFolderParam>()
            {
                data = new CreateFolderParam()
                {
                    parentId=parentId,
                    name=folderName,
                    type=fileType,
                    shareId=shareId,
					autoRename=autoRename
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        public static RestRequest CreateNewEmptyFileRequest(string url, string fileType, long folderId, string fileName, long size, string qmd5, bool autoRename, bool ignoreSame, long shareId,string fileMd5)
        {
            
            // Sends both qmd5 and md5 for the new empty file, together with its size and the
            // autoRename and ignoreSame flags.
            var param = new BaseParam<UploadCheckParam>()
            {
                data = new UploadCheckParam()
                {
                    type = fileType,
                    folderId = folderId,
                    name = fileName,
                    size = size,
                    autoRename = autoRename,
                    ignoreSame = ignoreSame,
                    shareId = shareId,
                    qmd5 = qmd5,
                    md5=fileMd5
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        // 构建上传前检查请求
        public static RestRequest CreateUploadCheckRequest(string url, long fileSize, long folderId, string fileMd5, string fileType, bool ignoreSame, long version, string fileName, long fileId, long senderId, string senderName, long receiverId, string receiverName, long groupId,long shareId, bool autoRename,string uploadType)
        {
            // The pre-upload check carries the file identity (id, version, name, md5, size), the
            // target folder or share, sender and receiver details, and the upload type, all in one
            // UploadCheckParam.
            var param = new BaseParam<UploadCheckParam>()
            {
                data = new UploadCheckParam()
                {
                    fileId = fileId,
                    folderId = folderId,
                    name = fileName,
                    md5 = fileMd5,
                    size = fileSize,
                    type = fileType,
                    ignoreSame = ignoreSame,
                    version = version,
                    senderId=senderId,
                    senderName=senderName,
                    receiverId=receiverId,
                    receiverName=receiverName,
                    groupId=groupId,
                    shareId = shareId,
					autoRename=autoRename,
                    uploadType=uploadType
                }
            };
            // RestSharp's Timeout is in milliseconds, so this request waits up to 30 seconds.
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Timeout=30000
            };
            request.AddBody(param);
            return request;
        }
         /// <summary>
        /// 构造上传文件的请求
        /// </summary>
        public static RestRequest CreateUploadFileRequest(string url, FileInfo localFileInfo, long folderId, string fileType, bool ignoreSame, string fileName, string fileMd5,long fileId,long fileVersion,long shareId,bool isTiny)
        {
            // The url is used as given, not passed through CheckResource. The body is built from a
            // form field and a file part rather than AddBody, so no JsonSerializer is set.
            var request = new RestRequest(Method.POST)
            {
                Resource = url,           
                RequestFormat=DataFormat.Json,
                Timeout=30000
            };
            // localFileInfo.Length throws FileNotFoundException if the file does not exist. The
            // token comes from DomainCache.LogonDTO.ut, so a logon must have completed first.
            var param = new UploadParam()
            {
                folderId = folderId,
                name = fileName,
                size = localFileInfo.Length,
                type = fileType,
                token = DomainCache.LogonDTO.ut,
                ignoreSame =ignoreSame ,
                md5=fileMd5,
                fileId=fileId,
                version=fileVersion,
                shareId=shareId,
            };
            
            // Only tiny uploads set uploadType; otherwise it keeps the UploadParam default.
            if (isTiny)
            {
                param.uploadType="tiny";
            }
            // The parameters travel as one JSON string in a form field named
            // ServiceHelp.UploadParam, and the file content is read from localFileInfo.FullName
            // into a part named ServiceHelp.UploadFile.
            var serializer = new PelrafenSerializer();
            request.AddParameter(ServiceHelp.UploadParam, serializer.Serialize(param));
            request.AddFile(ServiceHelp.UploadFile, localFileInfo.FullName);
            // Setting this forces multipart/form-data, so the JSON field and the file go out as
            // separate parts of one body.
            request.AlwaysMultipartFormData = true;
            return request;
        }
        /// <summary>
        /// 构造分片上传的请求
        /// </summary>
        public static RestRequest CreateUploadSectionRequest(string url, UploadSFBlockParam uploadSectionParam, byte[] sectionBytes)
        {
            // As with the whole-file upload, the url is not trimmed, and the body is made of a
            // form field plus a byte part.
            var request = new RestRequest(Method.POST) 
            {
                Resource = url,                
                RequestFormat=DataFormat.Json,
                Timeout=30000
            };
            var serializer = new PelrafenSerializer();
            // A senderId above zero sends the whole UploadSFBlockParam. A senderId of 0 or below
            // sends only the copied block fields below.
            if (uploadSectionParam.senderId > 0)
            {
                request.AddParameter(ServiceHelp.UploadParam, serializer.Serialize(uploadSectionParam));
            }
            else {
                // Exactly seventeen fields are copied, so anything else on UploadSFBlockParam,
                // such as senderId, is not sent in this branch. A new field that should travel
                // here must be copied here as well.
                var param = new UploadBlockParam();
                param.fileId = uploadSectionParam.fileId;
                param.folderId = uploadSectionParam.folderId;
                param.name = uploadSectionParam.name;
                param.md5 = uploadSectionParam.md5;
                param.size = uploadSectionParam.size;
                param.startPosition = uploadSectionParam.startPosition;
                param.type = uploadSectionParam.type;
                param.ignoreSame = uploadSectionParam.ignoreSame;
                param.quickVerifyCode = uploadSectionParam.quickVerifyCode;
                param.repaire = uploadSectionParam.repaire;
                param.blockMd5 = uploadSectionParam.blockMd5;
                param.blockSize = uploadSectionParam.blockSize;
                param.shareId = uploadSectionParam.shareId;
                param.autoRename = uploadSectionParam.autoRename;
                param.version = uploadSectionParam.version;
                param.qmd5 = uploadSectionParam.qmd5;
                param.qmd5Conflict = uploadSectionParam.qmd5Conflict;

                request.AddParameter(ServiceHelp.UploadParam, serializer.Serialize(param));
            }
            // The section bytes come from memory, not from a file path, and the part takes
            // uploadSectionParam.name as its file name.
            request.AddFile(ServiceHelp.UploadFile, sectionBytes, uploadSectionParam.name);
            request.AlwaysMultipartFormData = true;

            return request;

        }
        #endregion

       /// <summary>
        /// 创建反馈信息请求
        /// </summary>
        public static RestRequest CreateInserFeedbackRequest(string url, FeedbackParam feed)
        {
            // The caller's feed object has its agent, module, page and userid overwritten. Its
            // content gets a fixed sentence appended, so repeated calls with the same object
            // append it again. userid is always -1.
            feed.agent = UserAgent.desktop;
            feed.module = "文件下载MD5错误";
            feed.content = feed.content + "下载本地文件MD5与云端文件数据库文件MD5值不一致";
            feed.page = "DownloadFile";
            feed.userid = -1;
            var param = new BaseParam<FeedbackParam>()
            {
                data = feed
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                RequestFormat=DataFormat.Json,
                JsonSerializer=new PelrafenSerializer()
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 个人网盘容量查看
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static RestRequest CreateGetDisksise(string url)
        {
            // The user token from DomainCache.LogonDTO.ut fills the URL placeholder named by
            // ServiceHelp.UserTokenKey.
            var request = new RestRequest(Method.GET)
            {
                Resource = CheckResource(url)
            };
            request.AddUrlSegment(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
            return request;
        }

        /// <summary>
        /// 创建登录请求
        /// </summary>
        public static RestRequest CreateLogonRequest(string url, string userName, string password, bool isQuick,long clientTime,string ocid,bool isPublic)
        {
            // A fresh six-character nonce is made on every call. The same value is used for
            // hashKey, passwordV3 and the nonce field.
            var random = Security.RandomCharString(6);
            // hashKey is SHA256 over the plain concatenation userName + password + nonce, in that
            // order, so changing the order changes the hash.
            var param = new BaseParam<LogonParam>
            {
                data = new LogonParam()
                {
                    account = userName,
                    agent = UserAgent.desktop,
                    clientTime = clientTime,
                    nonce = random,                  
                    hashKey = Security.SHA256(userName +  password + random),
                }
            };
            
			// The encryption flag is true when isPublic is set; otherwise it is the inverse of
			// isQuick. For example, isPublic false with isQuick true gives false, isPublic false
			// with isQuick false gives true, and isPublic true always gives true.
			if (!isPublic)
			{
				param.data.password = Security.EncryptPassword(password, !isQuick);
			}
			else {
				param.data.password = Security.EncryptPassword(password, true);  
			}
           
			
            // passwordV3 is the hex form of CodeDecode applied to the nonce and the password. It
            // reads param.data.nonce, so it must run after the nonce has been assigned.
            var NoncePwdStr = new Security().CodeDecode(param.data.nonce,  password);
            var hrxStr = Security.ByteStringToHexString(NoncePwdStr);
            param.data.passwordV3 = hrxStr;
            // As written, isQuick true sends mode "Ldap" and isQuick false sends mode "Quick".
            if (isQuick)
            {
                param.data.mode = "Ldap";
            }
            else {
                param.data.mode = "Quick";
            }
            // No PelrafenSerializer is set here, unlike most builders in this class, so the body is
            // written by RestSharp's default JSON serializer. Field naming or null handling may
            // therefore differ from the other requests.
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat=DataFormat.Json
            };
            // The caller's ocid goes out as a cookie named "ocid" alongside the JSON body.
            request.AddCookie("ocid", ocid);
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 校验密码
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pwd"></param>
        /// <param name="entid"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static RestRequest CreateCheckUpPwd(string url, string pwd, long entid, long userId)
        {
            // The body is UserCheckUserPwdParam itself, with no envelope, and it gets a fresh
            // six-character nonce.
            var param = new UserCheckUserPwdParam
            {
                entId = entid,
                userId = userId,
                nonce = Security.RandomCharString(6)               
            };

            // userId + pwd is long + string, so C# concatenates text. For example, userId 42, pwd
            // "ab" and nonce "xyz123" hash the string "42abxyz123".
            param.hashKey = Security.SHA256(userId + pwd + param.nonce);
            // The password field carries the hex of CodeDecode over the nonce and password, not
            // the raw password.
            var NoncePwdStr = new Security().CodeDecode(param.nonce, pwd);
            var newhrxStr = Security.ByteStringToHexString(NoncePwdStr);
            param.password = newhrxStr;
            param.agent = UserAgent.desktop;
            // No JsonSerializer is set, so RestSharp's default serializer writes this body.
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 创建修改密码的请求
        /// </summary>
        public static RestRequest CreateUpDatePwd(string url,string newpwd,string oldpwd, long entId, long userId)
        {
            // Both the old and the new password pass through EncryptPassword with true. A fresh
            // nonce is sent but is not mixed into either value.
            var param = new BaseParam<UserUpUserPwdParam>()
            {
                data = new UserUpUserPwdParam()
                {
                    entId = entId,
                    userId = userId,
                    oldPasswrod = Security.EncryptPassword(oldpwd, true),
                    newPassword = Security.EncryptPassword(newpwd, true),
                    nonce = Security.RandomCharString(6),
                }
            };
            // This request has no PelrafenSerializer, so RestSharp's default serializer writes the
            // enveloped body.
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 构建校验动态密码的请求
        /// </summary>
        public static RestRequest CreateVerifyDynamicpwdRequest(string url, long userId, long password)
        {
            // The dynamic password travels as a number (long) with the user id, inside the
            // envelope and without PelrafenSerializer.
            var param = new BaseParam<VerifyDynamicpwdParam>
            {
                data = new VerifyDynamicpwdParam()
                {
                    userId = userId,
                    password=password
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #region 消息相关

        /// <summary>
        /// 构建获取消息提醒请求
        /// </summary>
        public static RestRequest CreateGetRemindsRequest(string url, int maxResults, int skipResults, string type, string searchKey, Order orderby,string modeType)
        {
            // The reminder query reuses FileQueryParam with max and skip, type, searchKey, order
            // and mode.
            var param = new BaseParam<FileQueryParam>()
            {
                data = new FileQueryParam()
                {
                    skip = skipResults,
                    max = maxResults,
                    type = type,
                    searchKey=searchKey,
                    order=orderby,
                    mode=modeType
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;

        }
        /// <summary>
        /// 获取动态消息
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static RestRequest CreateGetReminDynamicRequest(string url, int maxResults, int skipResults, long startTime, long endTime,string searchKey)
        {
            // Paging, time range and search key are sent in a DynamicParam envelope.
            var param = new BaseParam<DynamicParam>()
            {
                data = new DynamicParam()
                {
                    skip = skipResults,
                    max = maxResults,
                    startTime = startTime,
                    endTime = endTime,
                    searchKey=searchKey
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 获取共享动态
        /// </summary>
        public static RestRequest CreateShareDynamicRequest(string url, int maxResults, int skipResults, long startTime, long endTime, string searchKey)
        {
            // The body has the same shape as CreateGetReminDynamicRequest; only the url the caller
            // passes selects shared dynamics.
            var param = new BaseParam<DynamicParam>()
            {
                data = new DynamicParam()
                {
                    skip = skipResults,
                    max = maxResults,
                    startTime = startTime,
                    endTime = endTime,
                    searchKey = searchKey
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 创建确认单一消息状态请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="senderId"></param>
        /// <param name="sendTime"></param>
        /// <returns></returns>
        public static RestRequest ConfirmMsgRequestBuilder(string url, long senderId, long sendTime)
        {
            // The receiver is always the current user from DomainCache.UserInfo, so that cache
            // must be filled. The body has no envelope.
            var param = new UserConfirmMsgParam()
            {
                entId = DomainCache.UserInfo.entId,
                receiverId = DomainCache.UserInfo.userId,
                senderId = senderId,
                sendTime = sendTime
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 构建确认消息状态请求
        /// </summary>
        public static RestRequest ConfirmMsgRequestBuilderEx(string url, string msgType, long msgId)
        {
            // Confirms a message by type and id inside the envelope, without the user ids that
            // ConfirmMsgRequestBuilder reads from the cache.
            var param = new BaseParam<UserConfirmMsgParamEx>()
            {
                data = new UserConfirmMsgParamEx()
                {
                    type = msgType,
                    msgId = msgId
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        #endregion

        #region 用户属性
        /// <summary>

        /// 构建修改用户信息的请求
        /// </summary>
        public static RestRequest CreateUpDateuserInfoRequest(string url,bool privateCloud)
        {
            // Every profile value is read from DomainCache.UserInfo, not from arguments, so the
            // caller must update the cache before building this request, or the old values are
            // sent.
            var param = new BaseParam<UserUpDateInfoParam>()
                        {
                            data = new UserUpDateInfoParam()
                                   {
                                       age = DomainCache.UserInfo.age,
                                       birthday = DomainCache.UserInfo.birthday,                                 
                                       entId = DomainCache.UserInfo.entId,                                 
                                       gender = DomainCache.UserInfo.gender,
                                       hobby = DomainCache.UserInfo.hobby,
                                       icon = DomainCache.UserInfo.icon,
                                       jobTitle = DomainCache.UserInfo.jobTitle,
                                       realName = DomainCache.UserInfo.realName,
                                       signature = DomainCache.UserInfo.signature,
                                       userId = DomainCache.UserInfo.userId
                                   }
                        };
            // mobile and mail are sent only when privateCloud is true; otherwise they keep the
            // UserUpDateInfoParam defaults.
            if (privateCloud)
            {
                param.data.mobile = DomainCache.UserInfo.mobile;
                param.data.mail = DomainCache.UserInfo.mail;
            }
            // No JsonSerializer is set, so the default RestSharp serializer writes the profile.
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

		/// <summary>
		/// 创建接受系统消息请求
		/// </summary>
		/// <returns></returns>
		public static RestRequest CreateReceiveSysmsgsRequest(string url, long skip, long max , string type = null)
        {
            // skip and max are longs here, and type defaults to null when the caller leaves it
            // out.
            var param = new BaseParam<ReceiveSysmsgsParam>()
                        {
                            data = new ReceiveSysmsgsParam()
                                   {
                                       skip = skip ,
                                       max = max ,
									   type=type
                                   }
                        };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        /// <summary>
        /// 构建修改用户在线状态请求
        /// </summary>
        public static RestRequest CreateChangeOnlineStatusRequest(string url) 
        {
            // The status is always "online" and the agent always "NewClient"; the token comes from
            // DomainCache.LogonDTO.ut. The body has no envelope.
            var param = new UserChangeOnlineStatusParam()
            {
                token=DomainCache.LogonDTO.ut,
                status="online",
                agent="NewClient"
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
  
        #endregion

        /// <summary>
        /// 构建上传头像请求
        /// </summary>
        public static RestRequest CreateUpIconInfoRequest(string url, FileInfo localFileInfo,string isinteractFileName, string fileMd5)
        {
            // The icon upload reads both DomainCache.LogonDTO and DomainCache.UserInfo. The file
            // name sent is isinteractFileName, not the local file name, and localFileInfo.Length
            // throws if the file is missing.
            var param = new UserUpIconParam()
            {
                token = DomainCache.LogonDTO.ut,
                fileName = isinteractFileName,
                fileSize = localFileInfo.Length,
                entId=DomainCache.UserInfo.entId,
                userId=DomainCache.UserInfo.userId,
                fileMd5=fileMd5
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json,
            };
            var serializer = new PelrafenSerializer();
            // Like CreateUploadFileRequest, this sends the JSON parameters as a form field and the
            // local file as a multipart part. Unlike it, the resource here is trimmed by
            // CheckResource.
            request.AddParameter(ServiceHelp.UploadParam, serializer.Serialize(param));
            request.AddFile(ServiceHelp.UploadFile, localFileInfo.FullName);
            request.AlwaysMultipartFormData = true;
            return request;
        }

        /// <summary>
        /// 构建获取图片列表请求
        /// </summary>
        public static RestRequest CreatePicturesByFolderRequest(string url, int maxResults, int skipResults, string fileType, long folderId)
        {
            // Maps the client culture to the server's language code. The initial "zh" is
            // overwritten in every branch of the switch below.
            var lang = "zh";
            // The value is lowercased before matching, so "EN-US" gives "en" and "tw-cn" gives
            // "tw", while any other value, such as "ja-jp", falls back to "zh". A null lang throws
            // at ToLower.
            switch (ixvatro.component.CultureHelper.lang.ToLower())
            {
                case "zh-cn": lang = "zh";
                    break;
                case "tw-cn": 
                    lang = "tw";
                    break;
                case "en-us": lang = "en";
                    break;
                default:
                    lang = "zh";
                    break;
            }
            // The body has no envelope and mixes the cached entId and userId with the caller's
            // paging, type and folder.
            var param= new GetPicListParam
            {
                entId = DomainCache.UserInfo.entId,
                maxResults = maxResults,
                skipResults = skipResults,
                userId = DomainCache.UserInfo.userId,
                fileType=fileType,
                folderId=folderId,
                lang = lang
                
            };
            var request = new RestRequest(Method.POST)
            {
                RequestFormat = DataFormat.Json,
                JsonSerializer = new PelrafenSerializer(),
                Resource = CheckResource(url),
            };
            request.AddBody(param);
            return request;
        }

        public static RestRequest CreateRequest(string url)
        {
            // Returns a JSON POST with no body; the local named param is the request itself.
            var param = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
                      
            return param;
        }

        public static RestRequest CreateDataRequest(string url,string dataValue)
        {
            // The envelope's data is a plain string, so the body's data field is a JSON string. No
            // PelrafenSerializer is set.
            var param = new BaseParam<string>
            {
                data = dataValue
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        #region 讨论组编辑
        public static RestRequest CreatePostRequestGroupEdit(string url, long groupId, string name, string notice, List<long> removeUserIds, List<GroupMemberParam> users)
        {
            // Sends the group id, name and notice, the ids of members to remove, and the member
            // list in one envelope.
            var param = new BaseParam<DiscussionGroupParam>()
            {
                data = new DiscussionGroupParam()
                {
                    groupId = groupId,
                    name = name,
                    notice = notice,
                    removeUserIds = removeUserIds,
                    users = users
                }

            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        
        }
        #endregion


        #region 其他请求
        public static RestRequest CreateRequest(string url, string userName, long clientTime)
        {
            // Sends a LogonParam with only account and clientTime, without an envelope, nonce or
            // password. It overloads CreateRequest(string) by taking more arguments.
            var param = new LogonParam()
            {
                account = userName,
                clientTime = clientTime
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        public static RestRequest CreatePostRequest(string url)
        {
            // Neither RequestFormat nor a serializer is set. A body the caller adds later is
            // formatted by RestSharp's defaults, not forced to JSON as in the other builders.
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
            };
            return request;
        }
        public static RestRequest CreateValidationTypeRequest(string url,String account,string type,string captcha,string ocid,long clientTime,string areaCode)
        {
            // The captcha, ocid, area code and clientTime travel together with the account and the
            // validation type.
            var param = new BaseParam<SendValidationMsgParam>()
            {
                data = new SendValidationMsgParam()
                {
                    account=account,
                    type=type,
                    captcha=captcha,
                    ocid=ocid,
                    clientTime = clientTime,
                    areaCode=areaCode
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        public static RestRequest CreateActivationMobileRequest(string url, String account, long clientTime, string code)
        {
            // Sends the account, clientTime and the received code to activate the mobile number.
            var param = new BaseParam<ActivationMobile>()
            {
                data = new ActivationMobile()
                {
                    account=account,
                    clientTime = clientTime,
                    code=code
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        public static RestRequest CreateLockPostRequest(string url, long fileId,string type, long clientTime)
        {
            // Identifies the file by id and type and adds the caller's clientTime.
            var param = new BaseParam<LockParam>
            {
                data = new LockParam()
                {
                    type = type,
                    fileId = fileId,
                    clientTime = clientTime
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource = CheckResource(url),
                JsonSerializer = new PelrafenSerializer(),
                RequestFormat = DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// The defaults (fileId, version and shareid 0, async false) let a caller send only a type.
        /// The async flag goes on the envelope.
        /// </summary>
        public static RestRequest CreateRecyclefilesPostRequest(string url, string type, long fileId =0 , long version =0, long shareid=0,bool async=false)
        {
            var param = new BaseParam<FileParam>()
            {
                async=async,
                data = new FileParam()
                {                   
                    type=type,
                    fileId=fileId,
                    version=version,
                    shareId=shareid
                    
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }

        /// <summary>
        /// 构建获取用户信息的请求
        /// </summary>
        public static RestRequest CreateGetUserInfo(string url)
        {
            // The user token from DomainCache.LogonDTO.ut fills the ServiceHelp.UserTokenKey URL
            // placeholder, as in CreateGetDisksise.
            var request = new RestRequest(Method.GET)
            {
                Resource = CheckResource(url),
            };
            request.AddUrlSegment(ServiceHelp.UserTokenKey, DomainCache.LogonDTO.ut);
            return request;
        }

        public static RestRequest CreateEditShareRequest(string url, long fileId, bool isfolder,int status,List<ShareUserParam> users,List<long> removeUserIds)
        {
            // folder says whether fileId names a folder. The users list and removeUserIds are sent
            // together in one call.
            var param = new BaseParam<ShareParam>() 
            {
                data = new ShareParam() 
                {
                    fileId=fileId,
                    folder=isfolder,
                    status=status,
                    users=users,
                    removeUserIds=removeUserIds
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
               
            };
            request.AddBody(param);
            return request;
        }

        public static RestRequest CreateVerifyDataRequest(string url, string type, long folderId, string name, long size, string qmd5)
        {
            // Sends the name, size, qmd5 and target folder so the server can check the data before
            // an upload.
            var param = new BaseParam<VerifyDataParam>() 
            {
                data = new VerifyDataParam() 
                {
                    type=type,
                    folderId=folderId,
                    name=name,
                    size=size,
                    qmd5=qmd5
                }
            };
            var request = new RestRequest(Method.POST)
            {
                Resource=CheckResource(url),
                JsonSerializer=new PelrafenSerializer(),
                RequestFormat=DataFormat.Json
            };
            request.AddBody(param);
            return request;
        }
        #endregion

    }
}
