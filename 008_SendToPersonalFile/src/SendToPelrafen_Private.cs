/*
 * Adds a shell context-menu entry for files and folders that sends the current selection to a
 * private client account registered under HKCU. CreateMenu first fills selectedItems through
 * GetFileListTask, then reads the private accounts from the registry. With one account, the two
 * send actions sit directly under the top item; with several, each account gets its own submenu. A
 * click goes to generateInteractFile, which resets and polls the account's AccountInfo.ini logon
 * flag. If the flag turns true, the paths are written as a command file into the account's
 * SendFilesCfg folder; otherwise the client executable is started with the paths as arguments.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using SharpShell.Attributes;
using SharpShell.SharpContextMenu;
using System.Windows.Forms;

namespace SendToPersonalFile
{
    [ComVisible(true)]
    [COMServerAssociation(AssociationType.AllFiles)]
    [COMServerAssociation(AssociationType.Directory)]
    public class SendToPelrafen_Private : SharpContextMenu
    {
        /// <summary>
        /// HKCU path whose subkeys are the accounts; each subkey is expected to hold the
        /// PelrafenExecPath and TorveNexType values named below.
        /// </summary>
        public static readonly string ClientInstall = @"Software\ixvatro\torvenex";
        public static readonly string PelrafenExecPath = "PelrafenExecPath";
        public static readonly string TorveNexType = "TorveNexType";
        public static readonly string AutoStartKey = "TorveNex";

        /// <summary>
        /// Compared against an account's TorveNexType value; GetSubKeyNames keeps a subkey only
        /// when that value equals KeyPrivateClient.
        /// </summary>
        public const string KeyPublicClient = "Public";
        public const string KeyPrivateClient = "Private";

        /// <summary>
        /// Member names reach the client as text via ToString(): as the command-file prefix in
        /// createFile and as the first argument field in StartPelrafenAndSend, so renaming a member
        /// changes what the client receives.
        /// </summary>
        enum SendType
        {
            PersonalDocument,
            SelectedPath
        };

        const Boolean isLogOut = true;

        /// <summary>
        /// Filled each time the menu is built and read later by the click handlers, so a click acts
        /// on the selection captured when the menu was created.
        /// </summary>
        private List<string> selectedItems;

        /// <summary>
        /// Always true, so CreateMenu runs for every file and folder; CreateMenu returns an empty
        /// strip itself when there is nothing to offer.
        /// </summary>
        protected override bool CanShowMenu()
        {
            return true;
        }

        protected override ContextMenuStrip CreateMenu()
        {
            LogOut("ContextMenuStrip start");
            ContextMenuStrip contextMenu = new ContextMenuStrip();

            try
            {
                GetFileListTask();
                // No collected paths means no menu entry at all.
                if (selectedItems == null || selectedItems.Count==0)
                {
                    return contextMenu;
                }

                LogOut("GetSubKeyNames start");
                string[] clients = GetSubKeyNames(ClientInstall);
                // Null means the key is missing or reading failed. An empty array, where the key
                // exists but has no private accounts, falls through to the else branch, which
                // loops over no items and adds a top item with no actions.
                if (clients == null) return contextMenu;

                var itemSendToPelrafen = new ToolStripMenuItem
                { Text = "上传到燕麦私有云", Image = Properties.Resources.pelrafen3 };

                LogOut("itemSendToPelrafen.DropDownItems.Add start");

                //当只有一个账号时则不再二级菜单
                if (clients.Count() > 1)
                {
                    foreach (var client in clients)
                    {
                        ToolStripMenuItem startMenu = new ToolStripMenuItem
                        {
                            Text = client.Replace("_", ".")
                        };
                        itemSendToPelrafen.DropDownItems.Add(startMenu);
                    }
                }

                if (clients.Count() == 1)
                {
                    LogOut("clients.Count() == 1 start");
                    ToolStripSeparator seperatorClient = new ToolStripSeparator();
                    itemSendToPelrafen.DropDownItems.Add(seperatorClient);

                    var itemPersonalFile = new ToolStripMenuItem
                    {
                        Text = "我的文档",
                        Image = Properties.Resources.PersonalFile
                    };
                    var itemSendToSelectedPath = new ToolStripMenuItem
                    {
                        Text = "指定目录...",
                        Image = Properties.Resources.SelectedPath
                    };
                    itemSendToPelrafen.DropDownItems.Add(itemPersonalFile);
                    itemSendToPelrafen.DropDownItems.Add(itemSendToSelectedPath);

                    // The raw subkey name from clients[0] is captured, so no dot-to-underscore
                    // conversion is needed on this path.
                    itemPersonalFile.Click += (sender, args) => SendToPersonalDocument(clients[0]);

                    itemSendToSelectedPath.Click += (sender, args) => SendToSelectedPath(clients[0]);
                    ToolStripSeparator seperatorClient2 = new ToolStripSeparator();
                    itemSendToPelrafen.DropDownItems.Add(seperatorClient2);
                    LogOut("clients.Count() == 1 end");
                }
                else
                {
                    LogOut("clients.Count() != 1 start");
                    // Walks the per-account items added above. The cast holds because only
                    // ToolStripMenuItems were added in the multi-account case.
                    foreach (ToolStripDropDownItem itemClient in itemSendToPelrafen.DropDownItems)
                    {
                        var itemPersonalFile = new ToolStripMenuItem
                        {
                            Text = "我的文档",
                            Image = Properties.Resources.PersonalFile
                        };
                        var itemSendToSelectedPath = new ToolStripMenuItem
                        {
                            Text = "指定目录...",
                            Image = Properties.Resources.SelectedPath
                        };

                        itemClient.DropDownItems.Add(itemPersonalFile);
                        itemClient.DropDownItems.Add(itemSendToSelectedPath);

                        itemPersonalFile.Click += (sender, args) => SendToPersonalDocument(itemClient.Text.Replace(".", "_"));

                        itemSendToSelectedPath.Click += (sender, args) => SendToSelectedPath(itemClient.Text.Replace(".", "_"));
                    }
                    LogOut("clients.Count() != 1 end");
                }
                // Items are only attached after every step has succeeded; an exception before this
                // point leaves the returned strip empty.
                contextMenu.Items.Add(new ToolStripSeparator());
                contextMenu.Items.Add(itemSendToPelrafen);
                contextMenu.Items.Add(new ToolStripSeparator());
            }
            catch (Exception ex)
            {
                LogOut(ex.Message + ex.StackTrace);
            }
            LogOut("ContextMenuStrip end");
            return contextMenu;
        }

        #region 获取文件路径
        /// <summary>
        /// Collects the selected paths. A native helper writes them to a temp file, and
        /// SharpShell's SelectedItemPaths is the fallback.
        /// </summary>
        private void GetFileListTask()
        {
            // Any exception is swallowed, leaving selectedItems as far as it got, which CreateMenu
            // treats like an empty selection.
            try
            {
                LogOut("GetFileListTask start");
                // A new list on every call keeps one menu's selection from leaking into the next.
                selectedItems = new List<string>();

                /// 使用C++图片接口内部获取文件路径方式
                LogOut("SaveSelectedPathImport.GetSelectedPath begin");
                // A GUID in the file name gives every menu build its own output file.
                string SaveFilePath = Path.Combine(Path.GetTempPath(), "SelectedFilePath" + Guid.NewGuid().ToString() + ".txt");
                IntPtr intPtr = Marshal.StringToHGlobalAnsi(string.Format(SaveFilePath));
                bool result = false;
                // Picks the native export that matches the OS bitness reported by IsSys64Bit.
                if (SaveSelectedPathImport.IsSys64Bit())
                {
                    LogOut("Current system OS version is 64 bit");
                    result = SaveSelectedPathImport.SaveSelectedFilePath_x64(intPtr);
                }
                else
                {
                    LogOut("Current system OS version is 32 bit");
                    result = SaveSelectedPathImport.SaveSelectedFilePath(intPtr);
                }
                LogOut("SaveSelectedPathImport.GetSelectedPath end,result=" + result.ToString() + ",saveFilePath=" + SaveFilePath);

                //使用完Marshal.StringToHGlobalAnsi分配的指针内存后,一定要及时回收,以免造成内存泄漏 
                Marshal.FreeHGlobal(intPtr);
                // The file is read only when the native call reports success and the file exists;
                // blank lines are skipped.
                if (result)
                {
                    if (File.Exists(SaveFilePath))
                    {
                        // Read as GB2312, so the native side must write in that code page or
                        // non-ASCII paths come back garbled.
                        using (StreamReader sr = new StreamReader(SaveFilePath, Encoding.GetEncoding("GB2312")))
                        {
                            String line;
                            while (!sr.EndOfStream)
                            {
                                line = sr.ReadLine();
                                if (!string.IsNullOrEmpty(line))
                                {
                                    selectedItems.Add(line);
                                }
                            }
                        }
                    }
                }

                //作为上一方式的补充
                if (SelectedItemPaths != null && selectedItems.Count < this.SelectedItemPaths.Count())
                {
                    // The whole list is replaced, not merged, whenever SharpShell reports more
                    // items. For example, 2 native paths against 5 SharpShell paths gives the 5;
                    // at 5 against 5 the native list is kept.
                    selectedItems = SelectedItemPaths.ToList();
                }

                // Joins the paths with CRLF for a single log entry.
                string allFilePath = string.Empty;
                foreach (var item in selectedItems)
                {
                    allFilePath = allFilePath + item + "\r\n";
                }
                LogOut(allFilePath);
                LogOut("GetFileListTask end");
            } catch (Exception)
            {
            }

        }
        #endregion

        /// <summary>
        /// This appends to SendToPelrafen_Error.log in the temp folder, opening the file on every
        /// call. If writing fails, the error is shown in a message box rather than thrown.
        /// </summary>
        private void LogOut(string info)
        {
            try
            {
                using (StreamWriter SW = new StreamWriter(Path.Combine(Path.GetTempPath(), "SendToPelrafen_Error.log"), true))
                {
                    SW.WriteLine(info);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// The argument is the account's registry subkey name in underscore form.
        /// </summary>
        private void SendToPersonalDocument(string ipAddress)
        {
            LogOut("SendToPersonalDocument:ipAddress=" + ipAddress);
            generateInteractFile(SendType.PersonalDocument, ipAddress);
        }

        /// <summary>
        /// Same as SendToPersonalDocument except for the send type passed on.
        /// </summary>
        private void SendToSelectedPath(string ipAddress)
        {
            LogOut("SendToSelectedPath:ipAddress=" + ipAddress);
            generateInteractFile(SendType.SelectedPath, ipAddress);
        }

        #region 生成指令缓存文件
        /// <summary>
        /// 生成指令交互文件
        /// </summary>
        /// <param name="sendType">发送至指定目录类型</param>
        /// <param name="ipAddress">目标ip</param>
        private void generateInteractFile(SendType sendType, string ipAddress)
        {
            try
            {
                // The client executable path comes from
                // HKCU\ClientInstall\<ipAddress>\PelrafenExecPath. AccountInfo.ini is read from the
                // parent of the folder that holds the executable, which is why GetDirectoryName is
                // applied twice.
                string pelrafenPath = getTorveNexPath(ipAddress);
                var pelrafenFileName = string.Empty;
                bool isLogOn = false;

                IniHelper ini = new IniHelper(Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(pelrafenPath)), "AccountInfo.ini"));
                // Writing "false" first means that only a value set back to true after this point
                // ends the wait below as logged on.
                ini.WriteValue("AccountInfo", "IsLogOn", "false");

                // Each pass reads the flag, sleeps 100 ms and adds the elapsed time. The loop
                // stops once the flag is true or more than 400 ms have built up: about five or six
                // reads over roughly half a second.
                double currMillisecond = 0;
                while (true)
                {

                    DateTime start = DateTime.Now;

                    // An unparsable or missing value leaves isLogOn false, so the loop keeps
                    // waiting until the timeout.
                    bool.TryParse(ini.ReadValue("AccountInfo", "IsLogOn"), out isLogOn);
                    if (isLogOn || currMillisecond>400) break;

                    Thread.Sleep(100);

                    DateTime end = DateTime.Now;
                    currMillisecond +=  (end-start).TotalMilliseconds;
                }
                if (isLogOn)
                {
                    // UserName names the per-user subfolder that receives the command file.
                    pelrafenFileName = ini.ReadValue("AccountInfo", "UserName");
                    
                    // The per-account data folder is %AppData%\TorveNex<ipAddress>. If it is
                    // absent, nothing is sent and the client is not started either.
                    string currClientPath  = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorveNex" + ipAddress);
                    if (!Directory.Exists(currClientPath))
                    {
                        return;
                    }
                    // The target is %AppData%\TorveNex<subkey>\<UserName>\SendFilesCfg, created
                    // when it is missing.
                    string folderPath = Path.Combine(currClientPath, pelrafenFileName, "SendFilesCfg");
                    if (!Directory.Exists(folderPath) && Directory.CreateDirectory(folderPath) == null)
                    {
                        return;
                    }
                    createFile(sendType, folderPath);
                } else
                {
                    //燕麦云客户端未启动，先启动相应版本的客户端
                    StartPelrafenAndSend(sendType,ipAddress);
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Starts the client when it has not reported a logon, passing the send type and all paths
        /// as a single argument string.
        /// </summary>
        private void StartPelrafenAndSend(SendType sendType, string ipAddress)
        {
            try
            {
                string torveNexPath = getTorveNexPath(ipAddress);
                // An empty registry value also fails this check, since GetRegistry returns an
                // empty string when the key or value is missing.
                if (!File.Exists(torveNexPath))
                {
                    System.Windows.Forms.MessageBox.Show(string.Format("注册表中注册的客户端路径 {0} 不存在，请重新安装客户端！", torveNexPath));
                    return;
                }
                // The format is the type name followed by each path quoted and joined with "|".
                // For example, two files give PersonalDocument|"C:\a.txt"|"D:\b.doc".
                var arg = sendType.ToString();
                foreach (string path in selectedItems)
                {
                    arg += ("|\"" + path + "\"");
                }

                ProcessStartInfo pinfo = new ProcessStartInfo()
                {
                    FileName = torveNexPath,
                    Arguments = arg
                };
                var process = new Process();
                process.StartInfo = pinfo;
                process.Start();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 获取客户端路径
        /// </summary>
        /// <param name="ipAddress">客户端注册表项名称</param>
        /// <returns></returns>
        private string getTorveNexPath(string ipAddress)
        {
            // Resolves to HKCU\Software\ixvatro\torvenex\<subkey>, value PelrafenExecPath; the
            // result is empty when the key or value is absent.
            string clientKeyName = ClientInstall + "\\" + ipAddress;
            return GetRegistry(PelrafenExecPath, clientKeyName);
        }

        private string getTorveNexType(string ipAddress)
        {
            // Same lookup as getTorveNexPath but for TorveNexType; GetSubKeyNames uses it once for
            // each subkey.
            string clientKeyName = ClientInstall + "\\" + ipAddress;
            return GetRegistry(TorveNexType, clientKeyName);
        }

        /// <summary>
        /// 生成指令缓存文件
        /// </summary>
        /// <param name="sendType">发送至类型</param>
        /// <param name="folderPath">放置指令的位置</param>
        /// <returns></returns>
        private Boolean createFile(SendType sendType,  string folderPath)
        {
            try
            {
                string sendToFolder = folderPath;
                // The file is named <SendType>_<guid>.txt, e.g. SelectedPath_<guid>.txt, so
                // several sends never overwrite each other.
                var sendTypeFileName = sendType.ToString();
                string split = "_";
                var newGuid = Guid.NewGuid();

                // The file is created fresh (append false) as UTF-8 with one selected path per
                // line.
                using (StreamWriter SW = new StreamWriter(Path.Combine(sendToFolder, sendTypeFileName +
                    split +
                    newGuid.ToString() + ".txt"), false, Encoding.UTF8))
                {
                    foreach (string file in selectedItems)
                    {
                        SW.WriteLine(file);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any write failure is reported only through the false return.
                return false;
            }
        }

        #endregion

        #region 注册表操作
        /// <summary>
        /// 根据键获取路径到注册表
        /// </summary>
        /// <param name="keyName">键</param>
        /// <param name="clientInstall">注册表项路径</param>
        /// <returns>注册表路径值 </returns>
        private static string GetRegistry(string keyName, string clientInstall)
        {
            try
            {
                // The key is opened read-only under HKCU. If the value is missing, GetValue
                // returns null and ToString throws; the catch turns that into an empty string.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(clientInstall, false);
                if (registryKey != null)
                {
                    return registryKey.GetValue(keyName).ToString();
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }



        /// <summary>
        /// 获取账号
        /// </summary>
        /// <returns></returns>
        private string[] GetSubKeyNames(string clientInstall)
        {
            try
            {
                // Only subkeys whose TorveNexType value equals "Private" are returned. Public
                // and untyped accounts are left out.
                Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(clientInstall, false);
                if (registryKey != null)
                {
                    // Each subkey is reopened by its full path through getTorveNexType instead of
                    // through registryKey.
                    var clients = registryKey.GetSubKeyNames();
                    List<string> privateClients = new List<string>();
                    foreach (var client in clients)
                    {
                        var clientType = getTorveNexType(client);
                        if (!string.IsNullOrEmpty(clientType) && clientType == KeyPrivateClient)
                        {
                            privateClients.Add(client);
                        }

                    }
                    return privateClients.ToArray();
                }
                // Null separates "no key or error" from an empty array ("key present, no private
                // accounts"), and CreateMenu handles the two cases differently.
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        #endregion
    }
}
