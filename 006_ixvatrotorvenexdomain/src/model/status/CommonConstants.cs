/*
 * Collects constant values shared by the domain layer: status marks from service replies, file
 * type tags, file format extensions, default folder names and the folder/file flags. Every public
 * member is static readonly, so it is read through the class name and can't be reassigned after
 * type initialization. The private fields at the end are instance fields instead, so they exist
 * only on an instance.
 */
namespace ixvatro.torvenex.domain.model.status
{
    /**
     * 公共变量
     */
    public class CommonConstants
    {
        /**
         * 服务返回的状态错误标记
         */
        public static readonly string ERROR_MARK = "error";
        /// <summary>
        /// This is the uppercase success text. The UserService methods compare statusCode against
        /// the literal "OK" instead of this field, some of them case-sensitively and some after
        /// ToUpper.
        /// </summary>
        public static readonly string OK_MARK = "OK";
        /// <summary>
        /// TRUE_MARK and FALSE_MARK are uppercase strings, not booleans, so an ordinary string
        /// comparison against them is case-sensitive.
        /// </summary>
        public static readonly string TRUE_MARK = "TRUE";
        public static readonly string FALSE_MARK = "FALSE";

        public static readonly string QUEUED = "QUEUED";

        /// <summary>
        /// This is the charset name in its standard text form, for places that expect an encoding
        /// or content-type name as a string.
        /// </summary>
        public static readonly string CHARSET_UTF_8 = "UTF-8";

        /// <summary>
        /// The file type tags mix lower case and camel case ("conferenceDoc" and "EntLogo" below),
        /// so they must be matched exactly as written.
        /// </summary>
        public static readonly string FILE_TYPE_ICON = "icon";
        public static readonly string FILE_TYPE_ONLINEDISK = "onlinedisk";
        public static readonly string FILE_TYPE_TEMP = "tempfile";   // 临时文件
        public static readonly string FILE_TYPE_SHAREDISK = "sharedisk";
        public static readonly string FILE_TYPE_CONFERENCE_DOC = "conferenceDoc";

        public static readonly string FILE_TYPE_ZIP_DOWN = "zip_doanload"; // 下载的压缩文件
        public static readonly string FILE_TYPE_SHAREFILE_THUMB = "sharefile_thumb"; // 共享盘图片缩略图
        public static readonly string FILE_TYPE_PRIVATEFILE_THUMB = "privatefile_thumb"; // 个人网盘图片缩略图

        public static readonly string FILE_TYPE_ENTLOGO = "EntLogo";

        /**
         * 此字段表示文件是swf格式的
         */
        public static readonly string FILE_FORMAT_SWF = "swf";
        /**
         * 此字段表示文件是pdf格式的
         */
        public static readonly string FILE_FORMAT_PDF = "pdf";
        /**
         * 此字段表示文件是html格式的
         */
        public static readonly string FILE_FORMAT_HTML = "html";
        /**
         * word格式文件后缀名
         */
        public static readonly string FILE_FORMAT_DOC = "doc,docx";
        /**
         * excel格式文件后缀名
         */
        public static readonly string FILE_FORMAT_XLS = "xlsx,xls";
        /**
         * ppt格式文件后缀名
         */
        public static readonly string FILE_FORMAT_PPT = "pptx,ppt";

        /**
         * 此字段表示文件是jpg格式的
         */
        public static readonly string FILE_FORMAT_JPG = "jpg";
        /**
         * 此字段表示文件是png格式的
         */
        public static readonly string FILE_FORMAT_PNG = "png";

        /**
         * oatw格式
         */
        public static readonly string FILE_FORMAT_OATWRI = "oatw";

        /**
         * oats格式
         */
        public static readonly string FILE_FORMAT_OATSPR = "oats";
        /**
         * oatp格式
         */
        public static readonly string FILE_FORMAT_OATPRE = "oatp";


        /// <summary>
        /// Unlike the FILE_FORMAT_* values, this list is uppercase and separated by a comma and a
        /// space. Splitting it on ',' gives entries such as " JPEG", which need trimming and a
        /// case-insensitive comparison.
        /// </summary>
        public static readonly string IMAGE_FORMATS = "JPG, JPEG, PNG, BMP, WBMP, GIF, ICO";

        /// <summary>
        /// 文件类别 doc docx xlsx xls pptx ppt txt wps ...
        /// </summary>
        public static readonly string INTERACTION_TYPE_LIST = ".doc,.docx,.xlsx,.xls,.pptx,.ppt,.txt,.wps";

        /**
         * 文件可以以TXT格式展示
         */
        public static readonly string[] VIEW_AS_TEXT_SUPPORTED_FORMAT = { "TXT", "XML" };



        /**
         * 文档
         */
        public static readonly string DocumentFolderName = "My documents";
        /**
         * 图片
         */
        public static readonly string PictureFolderName = "My pictures";
        /**
         * 收到的文件
         */
        public static readonly string ReceivedFileFolderName = "Received files";
        /**
         * 发送的文件
         */
        public static readonly string SendFileFolderName = "Send files";
        /// <summary>
        /// DEFAULT_DOMAIN_NAME
        /// </summary>
        public static readonly string DEFAULT_DOMAIN_NAME = "conlect.pelraFen.";

        /**
         * 此字段表示该资源是一个文件夹
         */
        public static readonly string FOLDER_FLAG = "d";
        /**
         * 此字段表示该资源是一个文件
         */
        public static readonly string FILE_FLAG = "-";
        /**
         * 企业文件夹名字
         */
        public static readonly string RootEnterpriseFolderName = "企业文件";
        /**
         * 个人文件夹名字
         */
        public static readonly string RootPersonalFolderName = "个人文件";

        /// <summary>
        /// PDF_SPLIT_PAGES, ENTERPRISE_DISK_SIZE, MAX_CONFERENCE_MEMBER and DEFAULT_MAX_EMPLOYEES
        /// are private instance fields, not static readonly like the rest. Nothing outside this
        /// class can read them, and each instance holds its own copy.
        /// </summary>
        private int PDF_SPLIT_PAGES = 10;

        /**
         * 企业网盘默认大小
         */
        private long ENTERPRISE_DISK_SIZE = 5242880L;

        private int MAX_CONFERENCE_MEMBER = 8;

        private int DEFAULT_MAX_EMPLOYEES = 10;
    }
}
