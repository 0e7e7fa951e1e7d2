/*
 * Event data carrying the selected FileEntity and a string that names where the event came from.
 */
using System;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.winform.component.Contorl
{
    /// <summary>
    /// 带文件的事件参数（双击/跳转时传递所选文件和来源）
    /// </summary>
    public class EventArgsEx : EventArgs
    {
        public string EventSource { get; set; }
        public FileEntity file { get; set; }
    }
}
