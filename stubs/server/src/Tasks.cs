// Stand-in for the document server that the client talks to (can't be had)
using System.Collections.Concurrent;

namespace Server
{
    /// <summary>
    /// 异步任务：复制、移动、删除、粉碎、回收站还原/删除/清空、建文件夹树。请求 async:true 时
    /// 回 {taskId}，工作在后台线程（Store.Sync 锁内）完成；客户端以 GET A`sc/task/status?key=` 轮询：
    /// 未完成 errorTaskRunning，完成 OK（data = 工作的返回值），失败为其错误码。
    /// 选项 --taskdelay MS：每个任务开工前等这么久（忙碌的服务器）。
    /// </summary>
    public static class Tasks
    {
        private class Job { public long userId; public bool done; public string code; public object result; }

        private static readonly ConcurrentDictionary<string, Job> _jobs = new ConcurrentDictionary<string, Job>();
        private static int _delay;

        public static void Map(WebApplication app)
        {
            int.TryParse(app.Configuration["taskdelay"], out _delay);
            Api.Get(app, Api.A, "sc/task/status", r =>
            {
                string key = r.Q("key") ?? "";
                if (!_jobs.TryGetValue(key, out Job job) || job.userId != r.User.userId) throw new ApiError("errorRequestData");
                if (!job.done) throw new ApiError("errorTaskRunning");
                if (job.code != null) throw new ApiError(job.code);
                return job.result;
            });
        }

        /// <summary>开始一个任务，返回 AsyncTask {taskId}；请求不是 async 时就地完成并直接应答</summary>
        public static object Start(Req r, Func<object> work)
        {
            if (!r.Async) return work();
            var job = new Job { userId = r.User.userId };
            string id = Guid.NewGuid().ToString("N");
            _jobs[id] = job;
            Task.Run(async () =>
            {
                if (_delay > 0) await Task.Delay(_delay);
                lock (Store.Sync)
                {
                    try { job.result = work(); }
                    catch (ApiError e) { job.code = e.Code; }
                    catch (Exception e) { job.code = "error500"; Console.Error.WriteLine(e); }
                    Store.Save();
                    job.done = true;
                }
            });
            return new { taskId = id };
        }
    }
}
