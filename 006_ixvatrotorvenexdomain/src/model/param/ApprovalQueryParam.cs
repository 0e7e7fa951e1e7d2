/*
 * Holds the filters and paging values for listing approvals; the mode is plain text that starts as
 * a FlowMode member name.
 */
using System;

namespace ixvatro.torvenex.domain.model.param {
    internal class ApprovalQueryParam {
        private string _mode = Enum.GetName(typeof(FlowMode), FlowMode.Todo);
        public string mode {
            get { return _mode; }
            set { _mode = value; }
        }
        public string fileName { get; set; }
        public DateTime startTime { get; set; }
        public DateTime endTime { get; set; }
        public long createrId { get; set; }
        public long max { get; set; }
        public long skip { get; set; }
    }
}
