/*
 * Shows a small topmost window that reports file-copy progress, with text such as "Copy file
 * <path>" followed by a count line. The static fields hold the single current window, its text
 * block, its progress bar and a timer, so static methods can update the display without an
 * instance. Transfer_Message_windows_show closes any open window and builds a new one.
 * SetTransfer_Message writes the text directly and also stores it in stxb_transferText, where the
 * optional timer started by Timer picks it up. DoEvents lets the dispatcher process queued work,
 * such as repainting, during long work on the UI thread.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace DRAVAVIK
{
    /// <summary>
    /// Transfer_Message.xaml 的互動邏輯
    /// </summary>  
    public partial class Transfer_Message : Window
    {
        #region Dispose
        private bool isDisposed = false;

        #region  Deconstructor
        /// <summary>
        /// Passes false, and Dispose(bool) does its work only when given true, so finalization
        /// releases nothing.
        /// </summary>
        ~Transfer_Message()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            Dispose(true);

            //tell the garbage collector not to resend
            GC.SuppressFinalize(this);
        }
        #endregion

        protected void Dispose(bool Diposing)
        {
            #region  Dispose
            if (!isDisposed)
            {
                if (Diposing)
                {
                    ProgressBar_transfer = null;
                    txb_transfer = null;
                    Transfer_MessageBG = null;
                    TransferMessage = null;
                    // Stops the timer only if one exists, so Dispose works whether or not Timer
                    // was ever called.
                    if (Timer_Transfer_Message != null)
                        Timer_Transfer_Message.Stop();
                    Timer_Transfer_Message = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
            }
            #endregion
        }
        #endregion

        public void Transfer_Message_init(string spath, int ifilecount, int itotalcount)
        {
            // InitializeComponent must run before Preload, which adds controls to the XAML-defined
            // Transfer_MessageBG. Call this once per instance, because a second call would add the
            // resource key txb_transfer again and ResourceDictionary.Add throws on a duplicate
            // key.
            InitializeComponent();
            Preload(spath, ifilecount, itotalcount);
        }

        private void Preload(string spath, int ifilecount, int itotalcount)
        {

            // The controls are built in code and stored in the static fields so that the static
            // methods can reach them.
            Canvas canvas_text = new Canvas();

            txb_transfer = new TextBlock();
            ProgressBar_transfer = new ProgressBar();
            Timer_Transfer_Message = new DispatcherTimer();

            #region set txb_transfer

            txb_transfer.Width = 300;
            txb_transfer.Height = 100;
            txb_transfer.FontSize = 12;
            txb_transfer.TextWrapping = System.Windows.TextWrapping.Wrap;
            txb_transfer.FontFamily = new FontFamily("Arial");
            // Example: "C:\a.txt", 3 and 10 give "Copy file C:\a.txt", a blank line, then "Copy 3
            // of 10 file(s)".
            txb_transfer.Text = "Copy file " + spath + "\n\nCopy " + ifilecount + " of " + itotalcount + " file(s)";
            Canvas.SetTop(txb_transfer, 20);
            Canvas.SetLeft(txb_transfer, 10);
            canvas_text.Children.Add(txb_transfer);
            this.Resources.Add("txb_transfer", txb_transfer);

            #endregion

            #region set ProgressBar
            ProgressBar_transfer.Height = 30;
            ProgressBar_transfer.Width = 500;
            // MaxWidth overrides Width in layout, so the bar is drawn at most 100 wide. A Value of
            // 100 shows the bar full on the default 0 to 100 range.
            ProgressBar_transfer.MaxWidth = 100;
            ProgressBar_transfer.Value = 100;
            canvas_text.Children.Add(ProgressBar_transfer);
            Canvas.SetLeft(ProgressBar_transfer, 20);
            Canvas.SetTop(ProgressBar_transfer, 100);
            #endregion

            Transfer_MessageBG.Children.Add(canvas_text);


            stxb_transferText = "";
        }

        static public ProgressBar ProgressBar_transfer = null;
        static public TextBlock txb_transfer = null;
        static public Transfer_Message TransferMessage = null;
        static public string stxb_transferText = "";
        static public DispatcherTimer Timer_Transfer_Message = null;

        #region  Transfer_Message_Timer
        public static void Timer()
        {
            stxb_transferText = "";

            if (Timer_Transfer_Message != null)
                Timer_Transfer_Message.Stop();
            Timer_Transfer_Message = new DispatcherTimer();
            // TimeSpan(long) counts ticks of 100 ns, so 10 ticks is one microsecond and the timer
            // fires as often as the dispatcher allows.
            Timer_Transfer_Message.Interval = new TimeSpan(10L);
            Timer_Transfer_Message.Start();
            Timer_Transfer_Message.Tick += new EventHandler(Timer_Transfer_Message_Tick);
        }

        public static void closeTimer()
        {
            // Throws NullReferenceException if Timer has not run or closeTimer has already run,
            // since the field is then null.
            Timer_Transfer_Message.Stop();
            Timer_Transfer_Message = null;
        }

        private static void Timer_Transfer_Message_Tick(object sender, EventArgs e)
        {
            // Applies only pending text and then clears it, so ticks with no new text write
            // nothing.
            if (stxb_transferText != "")
            {
                txb_transfer.Text = stxb_transferText;
                stxb_transferText = "";
            }
        }

        #endregion

        #region  Transfer_Message_windows_show
        public static void Transfer_Message_windows_show(string sRemoteNowPath, int icount, int itotal)
        {
            stxb_transferText = "";
            // Keeps one progress window at a time by closing the previous one before its static
            // reference is replaced.
            staticCloseTransfer_Message();
            TransferMessage = new Transfer_Message();
            TransferMessage.Transfer_Message_init(sRemoteNowPath, icount, itotal);
            TransferMessage.Show();
            TransferMessage.Topmost = true;
        }

        #endregion
        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            // The callback is queued at Background priority, which is below input and rendering.
            // PushFrame therefore runs a nested loop that handles that higher-priority work before
            // ExitFrames sets Continue to false and PushFrame returns.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), frame);
            Dispatcher.PushFrame(frame);
        }

        public static object ExitFrames(object f)
        {
            ((DispatcherFrame)f).Continue = false;
            return null;
        }

        #region  SetTransfer_Message
        public static void SetTransfer_Message(string spath, int ifilecount, int itotalcount)
        {

            // Keeping the text in stxb_transferText lets the timer tick or SubThreadExcuteCode
            // apply it later. The direct write below must run on the UI thread.
            stxb_transferText = "Copy file " + spath + "\n\nCopy " + ifilecount + " of " + itotalcount + " file(s)";
            if (txb_transfer != null)
            {
                txb_transfer.Text = stxb_transferText;
            }
        }
        #endregion

        private void Create_thread()
        {
            System.Threading.Thread bjthread = new System.Threading.Thread(new System.Threading.ThreadStart(SubThread));
            bjthread.Start();
        }

        #region thread
        private delegate void ThreadsSynchronization();
        private void SubThread()
        {
            // WPF controls may only be touched by their owning thread, so the worker thread only
            // queues the text update on the window's dispatcher.
            this.Dispatcher.BeginInvoke(new ThreadsSynchronization(SubThreadExcuteCode), null);
        }
        private void SubThreadExcuteCode()
        {
            txb_transfer.Text = stxb_transferText;
        }
        #endregion

        public static void staticCloseTransfer_Message()
        {
            if (TransferMessage != null)
                TransferMessage.Close();
        }
    }
}
