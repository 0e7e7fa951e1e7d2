using System;
using System.Runtime.InteropServices;


namespace ixvatro.torvenex.repository.model
{
    /// <summary>
    /// 本地文件超级目录的实体类
    /// </summary>
    public class LocaFileEntity
    {
        public String fileName { set; get; } //文件名称
        public String filePath { set; get; } //文件相对路径
        public String allPath { set; get; } //文件绝对路径
        public Boolean isFolder { set; get; } //文件类型文件不真文件夹
        public Int64 fileSize { set; get; } //文件大小
        public Int64 lastUpdateTime { set; get; } //最后一次修改时间
        public Int64 locaId { set; get; } //本地文件id
        public Int64 locaParentFolderId { set; get; } //本地文件夹id  文件父文件夹id
        public Int64 fileId { set; get; } //服务器中文件fileId
        public Int64 folderId { set; get; } //服务器中文件夹folderId
        public Int64 superiorId { set; get; } //上层id  文件的按最近同步时间排序的序号， 文件夹同步按已同步大小排序的大小
        public int fileNum { set; get; } //文件夹中的文件的数量， 与同步相关 最近同步时间相关


        public LocaFileEntity()
        {
            // Every construction calls into rpcrt4.dll, so creating this entity depends on
            // Windows.
            this.locaId = LocaFileEntity.LocaIdGen.NextId();
        }
        public static class LocaIdGen
        {
            const Int32 RPC_S_OK = 0;//UuidCreateSequential 函数正常运行

            [DllImport("rpcrt4.dll", SetLastError = true)]
            public static extern Int32 UuidCreateSequential(out Guid guid);
            private static long id = DateTime.Now.Ticks;
            public static long NextId()
            {
                return GuidToLongID();
            }

            //construct  Guid and put it to  long
            public static long GuidToLongID()
            {
                // Only the first 8 of the 16 GUID bytes are kept. Two different GUIDs can map to
                // the same id, and the result may be negative.
                return BitConverter.ToInt64(
                    CreateRpcrt4Guid().ToByteArray(), 0);
            }

            public static Guid CreateRpcrt4Guid()
            {
                Guid guid;
                // Any status other than RPC_S_OK falls back to a random GUID, so an id is always
                // produced.
                if (UuidCreateSequential(out guid) == RPC_S_OK)
                    return guid;
                else
                    return Guid.NewGuid(); //fall back on just making a new guid
            }
        }
    }
}
