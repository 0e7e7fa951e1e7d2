/*
 * Checks that BaseOpreator's folder listing and search keep fetching pages until the server's
 * count is reached, against a local HTTP listener serving numbered files. The listener records
 * each requested skip, so tests assert both the combined result and the exact page requests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.core;
using Newtonsoft.Json.Linq;
using Xunit;

[Collection("DomainCache")]
public class WinformCoreTests
{
    /// <summary>
    /// A local listener answering the client's sc/files queries with `total` numbered files,
    /// at most the requested page size from the requested offset, and the total; it records each offset asked.
    /// </summary>
    private static HttpListener ServeFiles(int total, List<int> skips)
    {
        // Binding a probe to port 0 lets the OS choose a free port, which is then given to the
        // HttpListener.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                // GetContext throws once the listener is disposed, which ends the serving thread.
                try { ctx = listener.GetContext(); } catch { return; }
                var data = JObject.Parse(new StreamReader(ctx.Request.InputStream).ReadToEnd())["data"];
                // The client's serializer leaves out zero values, so a first page has no skip.
                int skip = (int?)data["skip"] ?? 0, max = (int)data["max"];
                lock (skips) skips.Add(skip);
                // The page holds min(max, total - skip) files, never fewer than zero: with total
                // 200, skip 160 and max 80 it serves 40 files, ids 161 to 200.
                var files = Enumerable.Range(skip, Math.Max(0, Math.Min(max, total - skip)))
                    .Select(i => new JObject { ["fileId"] = i + 1, ["fileName"] = "f" + i + ".txt", ["fileType"] = "personal" });
                byte[] body = Encoding.UTF8.GetBytes(new JObject { ["statusCode"] = "OK", ["data"] = new JObject { ["files"] = new JArray(files), ["resultCount"] = total } }.ToString());
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }) { IsBackground = true }.Start();
        // The client is pointed at the listener by setting the cached server name.
        DomainCache.ServerName = "127.0.0.1:" + port;
        return listener;
    }

    [Fact]
    public void FolderListLoadsEveryPageOnce()
    {
        var skips = new List<int>();
        using (var listener = ServeFiles(200, skips))
        {
            var docs = BaseOpreator.CIOpreatorFLogic().LoadGridOrderByType(0, FileEntityType.PERSONAL, false, 0, 0, FileModeType.All, 0, 0, out int pageIndex, out bool isLastPage);
            Assert.Equal(Enumerable.Range(1, 200).Select(i => (long)i), docs.Select(d => d.FileId));
            // Two hundred files at 80 per page need three requests, at skips 0, 80 and 160, each
            // asked for once.
            Assert.Equal(new[] { 0, 80, 160 }, skips);
            Assert.Equal(3, pageIndex);
            Assert.True(isLastPage);
        }
    }

    [Fact]
    public void SearchGathersEveryHitAndTheServersCount()
    {
        var skips = new List<int>();
        using (var listener = ServeFiles(100, skips))
        {
            var docs = BaseOpreator.CIOpreatorFLogic().QueryFile("f", 0, false, 0, 0, FileEntityType.PERSONAL, FileModeType.All, out int pageIndex, out bool isLastPage, out long resultCount);
            Assert.Equal(Enumerable.Range(1, 100).Select(i => (long)i), docs.Select(d => d.FileId));
            // A hundred hits take two requests, the second returning the last 20, and the count
            // comes from resultCount.
            Assert.Equal(new[] { 0, 80 }, skips);
            Assert.True(isLastPage);
            Assert.Equal(100, resultCount);
            Assert.Equal(2, pageIndex);
        }
    }
}
