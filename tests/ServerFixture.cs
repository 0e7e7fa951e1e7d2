using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.component;

namespace ixvatro.tests
{
    /// <summary>
    /// Starts the built stand-in server (stubs/server, `dotnet server.dll`) on a free 127.0.0.1 port
    /// with a fresh temporary --data folder (seeded from seed.json), and points the client at it the
    /// way the program does: ClientUser.ini ServerName (MySetting, in memory) and DomainCache.ServerName.
    /// Use as IClassFixture&lt;ServerFixture&gt;; call Point() at the start of each test (other test
    /// classes point DomainCache elsewhere). Restart() keeps the data folder (a server that was down).
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public static readonly string ServerDll = Path.Combine(Repo.Root, "stubs", "server", "bin", "Debug", "net10.0", "server.dll");
        public readonly string DataDir = Repo.TempDir();
        public int Port { get; private set; }
        public string Address => "127.0.0.1:" + Port;
        private Process _proc;
        private readonly string _extraArgs;

        public ServerFixture() : this("") { }

        /// <summary>A server started with more command-line options (e.g. "--taskdelay 1500").</summary>
        protected ServerFixture(string extraArgs)
        {
            _extraArgs = extraArgs;
            Port = FreePort();
            Start();
        }

        public void Start()
        {
            var psi = new ProcessStartInfo("dotnet", "\"" + ServerDll + "\" --urls http://" + Address + " --data \"" + DataDir + "\" " + _extraArgs)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            _proc = Process.Start(psi);
            _proc.OutputDataReceived += (s, e) => { };
            _proc.ErrorDataReceived += (s, e) => { };
            _proc.BeginOutputReadLine();
            _proc.BeginErrorReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Stop();
            for (int i = 0; i < 150; i++)
            {
                try
                {
                    using (var web = new WebClient()) web.DownloadString("http://" + Address + "/getocid");
                    Point();
                    return;
                }
                catch (WebException)
                {
                    if (_proc.HasExited) throw new InvalidOperationException("server did not start: " + ServerDll);
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("server did not answer on " + Address);
        }

        public void Stop()
        {
            try { if (_proc != null && !_proc.HasExited) { _proc.Kill(); _proc.WaitForExit(5000); } } catch (InvalidOperationException) { }
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        /// <summary>Client settings → this server.</summary>
        public void Point()
        {
            string root = FormHelper.GetIxvatroRoot();
            WriteIfMissing(Path.Combine(root, "torvenex.ini"), "FrmPageSize=80\nQuick=False\nEnableHTTPS=False\nUpLocaDB=False\n");
            foreach (string dir in new[] { Path.GetDirectoryName(root), Environment.CurrentDirectory })
            {
                WriteIfMissing(Path.Combine(dir, "pelrafen.ini"), "MainAutoStart=False\nVersion=4.5.0\n");
                WriteIfMissing(Path.Combine(dir, "ClientUser.ini"), "ServerName=\nLanguage=zh\n");
                WriteIfMissing(Path.Combine(dir, "ClientSetting.ini"), "UploadSpeedLimit=0\n");
            }
            MySetting.SetServerName(Address);
            DomainCache.ServerName = MySetting.GetServerName();
        }

        private static void WriteIfMissing(string path, string text)
        {
            if (!File.Exists(path)) File.WriteAllText(path, text);
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            Stop();
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
