using System;

namespace ixvatro.torvenex.repository.model {

    /// <summary>
    /// IO事件实体
    /// </summary>
    public class IOEventEntity {
      
        /// <summary>
        /// EventType and EventTaskType are stored as a raw number and a string, so nothing here
        /// checks them against the listed values.
        /// </summary>
        private string _EventEntrance;        
        private Int32 _EventType;        
        private Int64 _EventTaskId;        
        private String _EventTaskType;        
        private DateTime _EventTime;

        /// <summary>
        /// 事件入口 
        /// as:底端/前端
        /// </summary>
        public String EventEntrance {
            get { return _EventEntrance; }
            set { _EventEntrance = value; }
        }
        /// <summary>
        /// 事件类型 
        /// 如:下载|上传
        /// </summary>
        public Int32 EventType {
            get { return _EventType; }
            set { _EventType = value; }
        }
        /// <summary>
        /// 事件关联的任务id
        /// </summary>
        public Int64 EventTaskId {
            get { return _EventTaskId; }
            set { _EventTaskId = value; }
        }
        /// <summary>
        /// 任务类型 
        /// 1.本地
        /// 2.共享
        /// 3.交互传文件-对方
        /// 4.交互传文件-本人
        /// 5.交互-单向
        /// </summary>
        public String EventTaskType {
            get { return _EventTaskType; }
            set { _EventTaskType = value; }
        }
        /// <summary>
        /// 时间发生时间
        /// </summary>
        public DateTime EventTime {
            get { return _EventTime; }
            // The assigned value is stored as given, so EventTime reflects when the event
            // happened, as passed in.
            set { _EventTime = value; }
        }

    }
}
