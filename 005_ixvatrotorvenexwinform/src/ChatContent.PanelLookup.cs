/*
 * Finds nested panels in the chat window's control tree by their Name values and uses them to show
 * a file-transfer entry. FindRightMenu walks MainView, then userMainPanel, then msgPan, then
 * rightMenu. The other finders search only the direct children of a panel they are given.
 * SendFileM chains FindRightMenu and FindFileTranPanel, makes the right menu visible, switches it
 * to the transfer list, adds a tab for the file and then resizes. The file also holds static
 * state, disposal and the designer setup.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.Concurrent;
using ixvatro.torvenex.repository.model;
using Telerik.WinControls;
using System.Windows.Forms;
using Newtonsoft.Json;
using ixvatro.torvenex.winform.core;
using Telerik.WinControls.Primitives;
using Telerik.WinControls.Themes;
using ixvatro.torvenex.winform.component;
using Telerik.WinControls.UI;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.component;


namespace ixvatro.torvenex.winform
{
    public partial class ChatContent : RadSkinMain
    {
        #region member
        //模块名
        private static string _ModuleName = "ChatContentModule";
        private static readonly NLog.Logger _Log = NLog.LogManager.GetCurrentClassLogger();
        private static ChatContent _instance = null;
        private static readonly object lockHelper = new object();
        /// <summary>
        /// These fields are static, so every ChatContent instance in the process shares them rather
        /// than keeping its own copy.
        /// </summary>
        private static List<Panel> userPanelList = new List<Panel>();
        private static TempUserClass tmpUser = new TempUserClass();
        private static TempUserClass CurrentUser = null;
        private static RadRichTextEditor CurrentHistoryMsgRichText = null;
        //操作日志
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private static FileTransmissionTask _fileTsTask = FileTransmissionTask.CIFileTransmissionTask();
        #endregion

        //查找右侧隐藏菜单栏
        private Panel FindRightMenu()
        {
            Panel p = null;
            // Each level checks only the direct children of the current container, so the right
            // menu is found only if it sits at exactly MainView, userMainPanel, msgPan, rightMenu.
            foreach (Control ctrPanle in this.MainView.Controls)
            {
                if (ctrPanle is Panel)
                {
                    //找到xxx控件集合容器
                    Panel controlsPanel = ctrPanle as Panel;
                    if (controlsPanel.Name == "userMainPanel")
                    {
                        foreach (Control chatPanel in controlsPanel.Controls)
                        {
                            if (chatPanel is Panel)
                            {
                                Panel chatPanle = chatPanel as Panel;
                                if (chatPanle.Name.Equals("msgPan"))
                                {
                                    foreach (Control rpanel in chatPanle.Controls)
                                    {
                                        if (rpanel is Panel)
                                        {
                                            Panel rp = rpanel as Panel;
                                            if (rp.Name == "rightMenu")
                                            {
                                                // The first panel named rightMenu wins. If any level
                                                // along the path has no match, the loops end and the
                                                // null in p is returned.
                                                return rp;
                                            }
                                        }
                                    }
                                }

                            }
                        }

                    }

                }

            }
            return p;
        }

        /// <summary>
        /// 查找翻页按钮
        /// </summary>
        /// <returns></returns>
        private Panel FindTurnPageMenu()
        {
            Panel p = null;
            Panel rp = FindRightMenu();
            // Narrows the search to the historyPanle child first, since the bottom bar is looked
            // for inside it rather than directly under the right menu.
            rp = FindHistoryPanle(rp);//先查找聊天记录面板
            foreach (Control btnPanleC in rp.Controls)
            {
                if (btnPanleC is Panel)
                {
                    Panel btpc = btnPanleC as Panel;
                    if (btpc.Name == "historyBottomPanle")
                    {
                        //查找下方按钮面板
                        foreach (Control btnPanleD in btpc.Controls)
                        {
                            if (btnPanleD is Panel)
                            {
                                Panel ppd = btnPanleD as Panel;
                                // The button bar sits two levels below the history panel:
                                // historyPanle, then historyBottomPanle, then btnPanelD.
                                if (ppd.Name == "btnPanelD")
                                {
                                    return ppd;
                                }
                            }
                        }
                    }
                }
            }
            // Returns null when historyBottomPanle or btnPanelD is not found.
            return p;
        }
        /// <summary>
        /// 查找传输列表
        /// </summary>
        /// <returns></returns>
        private Panel FindFileTranPanel(Panel rightPanel)
        {
            Panel p = null;
            Panel rp = null;
            // Only immediate children are examined. A fileTranPanel nested deeper is not found,
            // and the result is null.
            foreach (Control btnPanleC in rightPanel.Controls)
            {
                if (btnPanleC is Panel)
                {
                    rp = btnPanleC as Panel;
                    if (rp.Name == "fileTranPanel")
                    {
                        return rp;
                    }
                }
            }
            return p;
        }
        /// <summary>
        /// 查找历史搜索区域
        /// </summary>
        /// <param name="rightPanel"></param>
        /// <returns></returns>
        private Panel FindHistoryPanle(Panel rightPanel)
        {
            Panel p = null;
            Panel rp = null;
            // Same one-level rule as FindFileTranPanel: the first direct child named historyPanle
            // is returned, otherwise null.
            foreach (Control btnPanleC in rightPanel.Controls)
            {
                if (btnPanleC is Panel)
                {
                    rp = btnPanleC as Panel;
                    if (rp.Name == "historyPanle")
                    {
                        return rp;
                    }
                }
            }
            return p;
        }


        private void SendFileM(string fileName, TaskEntity task)
        {
            //获得右侧文件传输面板
            Panel rightMenu = FindRightMenu();
            // The transfer list is looked up inside the right menu found just above. Each lookup
            // yields null if its panel is absent.
            Panel transPanel = FindFileTranPanel(rightMenu);

            rightMenu.Visible = true;
            // Switches the right menu to the fileTranPanel view. The tab added next shows only the
            // text after the last backslash: C:\docs\a.txt gives a.txt, and a name with no
            // backslash stays whole because LastIndexOf returns -1 and the substring starts at 0.
            ShowFileTran(rightMenu, "fileTranPanel");
            //添加文件发送成功的tab
            CreateRightMenuTab(task, fileName.Substring(fileName.LastIndexOf("\\") + 1), transPanel, "发送");

            ResizeWindow();
            // Runs after ResizeWindow, so the scrollbar check sees the new layout. If content
            // still overflows, the menu is set to a fixed 220 by 510.
            if (rightMenu.VerticalScroll.Visible)
            {
                rightMenu.Size = new Size(220, 510);
            }

        }

        protected override void Dispose(bool disposing)
        {
            // components is created in InitializeComponent. When disposing is false, managed
            // objects are left alone and only the base class runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatContent));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.office2013LightTheme2 = new Telerik.WinControls.Themes.Office2013LightTheme();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // ChatContent
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(253)))));
            this.ClientSize = new System.Drawing.Size(580, 500);
            this.MinimumSize = new System.Drawing.Size(580, 500);
            this.Name = "ChatContent";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = CultureHelper.GetValue("Message");
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion  
    }
}
