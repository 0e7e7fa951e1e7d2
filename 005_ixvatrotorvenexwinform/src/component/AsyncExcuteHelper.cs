/*
 * Runs a piece of work on a new background thread while the calling UI thread keeps pumping
 * messages, and shows a shared loading form over a window or control while the work runs. Each run
 * resets one static event so it has a single handler, which stores any worker exception in
 * AsyncException. The setter of that property then does one of two things: if the caller waits, it
 * only stores the exception and the caller rethrows it after the thread ends; if the caller
 * returns at once, it turns the exception into a message box straight away. The loading forms are
 * created once and are only shown and hidden.
 */
using System;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.winform;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Frm;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// All state here is static and shared, so each run first clears the event, the stored
    /// exception and the throw mode, and only then starts its thread.
    /// </summary>
    public class AsyncExcuteHelper
    {
        /// <summary>
        /// Created once with the class and reused by every run; StartWaiting sizes, places and
        /// shows it, and the StopWaiting overloads only hide it.
        /// </summary>
        private static FrmLoding frmloding = new FrmLoding();//加载窗口
        /// <summary>
        /// Each of these two forms is driven only by its own StartWaiting/StopWaiting pair below,
        /// apart from frmloding.
        /// </summary>
        private static FrmModel frmModelTran = new FrmModel();//加载窗口-公司传输专用
        private static FrmModel frmModelHome = new FrmModel();//加载窗口-官方传输专用
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();//错误提示框
        /// <summary>
        /// Set from outside to make the instance overload stop waiting early; that overload clears
        /// it at the start, and again at the end when it waits.
        /// </summary>
        public static bool IsStopWaiting = false;

        private delegate void AsyncExcuteThreadExceptionHandler(Exception ex);

        /// <summary>
        /// This is the only subscriber; it passes the exception through the AsyncException setter,
        /// which is where the throw-or-show rule is applied.
        /// </summary>
        private static void AsyncExcuteHelper_AsyncExcuteThreadException(Exception ex)
        {
            AsyncException = ex;
        }

        private static Exception asyncException;
        private static bool isThrowException;

        private static event AsyncExcuteThreadExceptionHandler AsyncExcuteThreadException;

        public static Exception AsyncException
        {
            get
            {
                return asyncException;
            }
            set
            {
                // Throwing and catching inside the setter turns the exception into a message box
                // through ErrInfo.GetErrInfo when no caller will rethrow it; assigning null never
                // reaches the throw, so the reset at the start of each run shows nothing.
                try
                {
                    asyncException = value;
                    if (isThrowException && asyncException != null)
                    {
                        throw asyncException;
                    }
                }
                catch (Exception ex)
                {
                    string msg = ErrInfo.GetErrInfo(ex.Message);
                    _opreatorDoc.ShowMsgInfo(msg, "Information", false);
                }
            }
        }

        protected static void OnAsyncExcuteThreadException(Exception ex)
        {
            // Raised from the worker thread, so the handler and the setter run on that thread.
            AsyncExcuteThreadException?.Invoke(ex);
        }

        /// <summary>
        /// With waitComplete true, the call blocks until the action ends, keeps the UI responsive
        /// with DoEvents, and rethrows any exception from the action; with false, it shows the
        /// loading form at once and returns right after starting the thread.
        /// </summary>
        public static void AsyncExcuteWithWaitingBar(Form parentForm, Action action, bool waitComplete = true)
        {
            try
            {
                // When the caller does not wait, no one is left to rethrow, so the setter must
                // report the error itself.
                isThrowException = !waitComplete;
                if (!waitComplete)
                {
                    StartWaiting(parentForm);
                }
                // Setting the event to null first drops subscribers left by earlier runs, so the
                // handler is attached exactly once.
                AsyncExcuteThreadException = null;
                AsyncExcuteThreadException += AsyncExcuteHelper_AsyncExcuteThreadException;
                AsyncException = null;
                System.Threading.Thread th = new System.Threading.Thread(() =>
                {
                    try
                    {
                        action();
                        // The worker hides the form itself on success and on failure; in the
                        // non-waiting mode this is the normal path by which the form is hidden.
                        StopWaiting(parentForm);
                    }
                    catch (Exception ex)
                    {
                        StopWaiting(parentForm);
                        OnAsyncExcuteThreadException(ex);
                    }
                });
                th.Start();
                if (waitComplete)
                {
                    int i = 0;
                    bool isStarted = false;
                    // Each pass sleeps 10 ms, so the form appears only if the action is still
                    // running after 100 passes, about one second; shorter actions finish without
                    // showing it.
                    while (th.IsAlive)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                        i++;
                        if (i == 100)
                        {
                            StartWaiting(parentForm);
                            isStarted = true;
                        }
                    }
                    if (isStarted)
                    {
                        // If the form was shown, messages are pumped for about one more second,
                        // 100 passes of 10 ms, and then the form is hidden again from this thread.
                        for (int k = 0; k < 100; k++)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(10);
                        }
                        StopWaiting(parentForm);
                    }
                    // This is read only after the thread has ended, so it holds the worker's
                    // exception, or null if the action completed.
                    if (AsyncException != null)
                    {
                        throw AsyncException;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception on this path, including the rethrown worker exception, hides the
                // loading form before it propagates.
                StopWaiting(parentForm);
                throw ex;
            }
        }


        /// <summary>
        /// 同步执行工作线程
        /// </summary>
        /// <param name="parentForm">父窗体</param>
        /// <param name="action">线程执行内容</param>
        /// <param name="WaitTimeBeforeLoading">执行线程后等候窗口打开时间（毫秒）</param>
        /// <param name="margin">间距</param>
        /// <param name="waitComplete">是否等候线程执行结束</param>
        public void AsyncExcuteWithWaitingBar(Form parentForm, Action action, int WaitTimeBeforeLoading, int margin, bool waitComplete = true)
        {
            // Same flow as the static overload, with three differences: the delay before the form
            // appears is WaitTimeBeforeLoading, the form is inset by margin, and IsStopWaiting can
            // end the wait early.
            try
            {
                isThrowException = !waitComplete;
                IsStopWaiting = false;
                if (!waitComplete)
                {
                    StartWaiting(parentForm, margin);
                }
                AsyncExcuteThreadException = null;
                AsyncExcuteThreadException += AsyncExcuteHelper_AsyncExcuteThreadException;
                AsyncException = null;
                System.Threading.Thread th = new System.Threading.Thread(() =>
                {
                    try
                    {
                        action();
                        StopWaiting(parentForm);
                    }
                    catch (Exception ex)
                    {
                        StopWaiting(parentForm);
                        OnAsyncExcuteThreadException(ex);
                    }
                });
                th.Start();
                if (waitComplete)
                {
                    int i = 0;
                    bool isStarted = false;
                    while (th.IsAlive)
                    {
                        System.Threading.Thread.Sleep(10);
                        i++;
                        // The pass count is WaitTimeBeforeLoading / 10, so 500 ms shows the form
                        // at pass 50; a value below 10 gives 0, which i never equals after its
                        // first increment, so the form never appears.
                        if (i == WaitTimeBeforeLoading / 10)
                        {
                            StartWaiting(parentForm, margin);
                            isStarted = true;
                        }
                        Application.DoEvents();
                        // Breaking out here leaves the worker thread running; it still hides the
                        // form when its action ends.
                        if (IsStopWaiting) break;
                    }
                    if (isStarted)
                    {
                        for (int k = 0; k < 100 && !IsStopWaiting; k++)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(10);
                        }
                        StopWaiting(parentForm);
                    }
                    IsStopWaiting = false;
                    if (AsyncException != null)
                    {
                        throw AsyncException;
                    }
                }
            }
            catch (Exception ex)
            {
                StopWaiting(parentForm);
                throw ex;
            }
        }

        /// <summary>
        /// Here the form is shown at once when isStart is true, with no delay threshold. isStop
        /// false leaves the form up after a successful action, so StopWaiting() can hide it later;
        /// a failing action always hides it. waitComplete defaults to false, so by default the
        /// setter reports errors instead of throwing them.
        /// </summary>
        public static void AsyncExcuteWithSetWaitingBar(Control parentForm, Action action, bool waitComplete = false, bool isStart = true, bool isStop = true)
        {
            try
            {
                isThrowException = !waitComplete;
                if (isStart)
                {
                    StartWaiting(parentForm);
                }

                AsyncExcuteThreadException = null;
                AsyncExcuteThreadException += AsyncExcuteHelper_AsyncExcuteThreadException;
                AsyncException = null;
                System.Threading.Thread th = new System.Threading.Thread(() =>
                {
                    try
                    {
                        if (action != null)
                            action();

                        if (isStop)
                            StopWaiting(parentForm);
                    }
                    catch (System.Exception ex)
                    {
                        StopWaiting(parentForm);
                        OnAsyncExcuteThreadException(ex);
                    }
                });
                th.Start();
                if (waitComplete)
                {
                    while (th.IsAlive)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }

                    if (isStop)
                        StopWaiting(parentForm);

                    if (AsyncException != null)
                    {
                        throw AsyncException;
                    }
                }
            }
            catch (System.Exception ex)
            {
                StopWaiting(parentForm);
                throw ex;
            }
        }

        /// <summary>
        /// Makes the form cover the parent, inset by margin on each side: an 800 by 600 parent with
        /// margin 10 gives a 780 by 580 form placed 10 pixels in from the parent's corner. A Form's
        /// Location is already in screen coordinates; a child control's origin is converted with
        /// PointToScreen. Show is called directly, so this must run on the thread that owns the
        /// form.
        /// </summary>
        private static void StartWaiting(Control parentForm, int margin = 0)
        {
            //此处控制子窗口的长宽，增加以下代码， 使子窗口铺满且不遮盖 
            frmloding.W = parentForm.Width - 2 * margin;
            frmloding.H = parentForm.Height - 2 * margin;
            //计算要出现的这个长方形的左上角坐标
            if (parentForm is Form)
            {
                frmloding.X = parentForm.Location.X + margin;
                frmloding.Y = parentForm.Location.Y + margin;
            }
            else
            {
                frmloding.X = parentForm.PointToScreen(System.Drawing.Point.Empty).X + margin;
                frmloding.Y = parentForm.PointToScreen(System.Drawing.Point.Empty).Y + margin;
            }
            frmloding.SetFormValue();
            frmloding.Show();
        }


        /// <summary>
        /// Can be called from the worker thread: when the form belongs to another thread, Hide is
        /// queued with BeginInvoke and runs later on that thread, so the form may still be visible
        /// when this returns.
        /// </summary>
        private static void StopWaiting(Control parentForm)
        {
            if (frmloding != null)
            {
                if (frmloding.InvokeRequired)
                {
                    frmloding.BeginInvoke(new MethodInvoker(() =>
                    {
                        frmloding.Hide();
                    }));
                }
                else
                {
                    frmloding.Hide();
                }
            }
        }

        //外部可以直接调用关闭加载动画
        public static void StopWaiting()
        {
            if (frmloding != null)
            {
                if (frmloding.InvokeRequired)
                {
                    frmloding.BeginInvoke(new MethodInvoker(() =>
                    {
                        frmloding.Hide();
                    }));
                }
                else
                {
                    frmloding.Hide();
                }
            }
        }

        /// <summary>
        /// 开始传输物理文件等待事件
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="margin"></param>
        /// <param name="isModle"></param>
        public static void StartWaitingHome(Control parentForm, int margin = 0, bool isModle = false)
        {
            // Same inset and placement as StartWaiting, applied to frmModelHome.
            frmModelHome.W = parentForm.Width - 2 * margin;
            frmModelHome.H = parentForm.Height - 2 * margin;
            //计算要出现的这个长方形的左上角坐标
            if (parentForm is Form)
            {
                frmModelHome.X = parentForm.Location.X + margin;
                frmModelHome.Y = parentForm.Location.Y + margin;
            }
            else
            {
                frmModelHome.X = parentForm.PointToScreen(System.Drawing.Point.Empty).X + margin;
                frmModelHome.Y = parentForm.PointToScreen(System.Drawing.Point.Empty).Y + margin;
            }
            frmModelHome.SetFormValue();
            frmModelHome.Show();
        }

        /// <summary>
        /// 关闭传输物理文件等待事件
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="isModle"></param>
        public static void StopWaitingHome(Control parentForm, bool isModle = false)
        {
            // Hides only frmModelHome, queuing the call on its owning thread when needed.
            if (frmModelHome != null)
            {
                if (frmModelHome.InvokeRequired)
                {
                    frmModelHome.BeginInvoke(new MethodInvoker(() =>
                    {
                        frmModelHome.Hide();
                    }));
                }
                else
                {
                    frmModelHome.Hide();
                }
            }
        }

        /// <summary>
        /// 开始传输物理文件等待事件(公司版专用)
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="margin"></param>
        /// <param name="isModle"></param>
        public static void StartWaitingTran(Control parentForm, int margin = 0, bool isModle = false)
        {
            // Mirror of StartWaitingHome for frmModelTran; neither pair touches the other pair's
            // form.
            frmModelTran.W = parentForm.Width - 2 * margin;
            frmModelTran.H = parentForm.Height - 2 * margin;
            //计算要出现的这个长方形的左上角坐标
            if (parentForm is Form)
            {
                frmModelTran.X = parentForm.Location.X + margin;
                frmModelTran.Y = parentForm.Location.Y + margin;
            }
            else
            {
                frmModelTran.X = parentForm.PointToScreen(System.Drawing.Point.Empty).X + margin;
                frmModelTran.Y = parentForm.PointToScreen(System.Drawing.Point.Empty).Y + margin;
            }
            frmModelTran.SetFormValue();
            frmModelTran.Show();
        }

        /// <summary>
        /// 关闭传输物理文件等待事件(公司版专用)
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="isModle"></param>
        public static void StopWaitingTran(Control parentForm, bool isModle = false)
        {
            if (frmModelTran != null)
            {
                if (frmModelTran.InvokeRequired)
                {
                    frmModelTran.BeginInvoke(new MethodInvoker(() =>
                    {
                        frmModelTran.Hide();
                    }));
                }
                else
                {
                    frmModelTran.Hide();
                }
            }
        }
    }
}
