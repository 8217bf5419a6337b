/*
 * Builds the main bar window: it hides from the taskbar, fills the primary working area and shows
 * a row of tool balls, four extra-function buttons, a central ball with share controls, and tiled
 * connector lines around the row. The constructor runs in a fixed order: language strings, the
 * single-instance exit, killing helper processes, a board manufacturer check through WMI, a
 * background update thread, screen measurement, InitializeComponent, then building and placing the
 * controls. Layout reads the shared fields MoveBalls, iInitIndex, iVisibile and iShowCount, and
 * divides most sizes by the factor from DPIGet. The controls and flags are then published into the
 * window's Resources, and the polling DispatcherTimers start last.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.IO.IsolatedStorage;
using System.Management;
using DRAVAVIK.Animation;
using DRAVAVIK.Class;

namespace DRAVAVIK
{
    /// <summary>
    /// Interaction logic for Main_Window.xaml
    /// </summary>
    public partial class Main_Window : System.Windows.Window
    {
        bool bOCGenie=true;
	    /// <summary>
	    /// Default charger request value. It seeds SuperCharger.ini when the constructor creates
	    /// that file, and it is replaced by the text after '=' on any ChargerRequest line whenever
	    /// the existing file is read.
	    /// </summary>
	    string ChargerRequest="2";

        //宣告
        Boolean bBallAnimation = true;
        /// <summary>
        /// Holds the MoveBall entries filled by the fast-boot and browser detection calls. Each
        /// entry's list index is stored as a string in the Tag of all four of its controls, and the
        /// list itself is published under the key MoveBalls.
        /// </summary>
        ArrayList MoveBalls = new ArrayList();

        PointAPI OldPosition;
        int iMovingIndex = -1;
        DispatcherTimer T_DragBall = new DispatcherTimer();

        /// <summary>
        /// Every DispatcherTimer raises Tick on the UI thread, so its handler can touch controls
        /// directly, but input waits while the handler runs.
        /// </summary>
        DispatcherTimer T_ShowNowImage = new DispatcherTimer();
        DispatcherTimer T_SuperCharger = new DispatcherTimer();
        DispatcherTimer T_LiveUpdate = new DispatcherTimer();
        DispatcherTimer T_CommandCenter = new DispatcherTimer();
        DispatcherTimer T_FileScan = new DispatcherTimer();
	    DispatcherTimer T_Share_Status=new DispatcherTimer();
        DispatcherTimer T_Sharing = new DispatcherTimer();
	    DispatcherTimer T_DeiveceService=new DispatcherTimer();
        DispatcherTimer T_VNConnected = new DispatcherTimer();

        System.Windows.Controls.Image RemoveImage = new System.Windows.Controls.Image();
        System.Windows.Controls.Image PELRAVELBall = new System.Windows.Controls.Image();
        Rectangle Rectangle_PELRAVELBall = new Rectangle();

        /// <summary>
        /// Upper bound on how many balls the row shows at once. iShowCount is clamped to this value
        /// once the visible count is known.
        /// </summary>
        int iMaxCount = 8;
        /// <summary>
        /// Starts at 8. The ball slots and the first line geometry are laid out with whatever value
        /// it holds at that point. Further down it is recomputed as min(iVisibile - iInitIndex,
        /// iMaxCount) before being published.
        /// </summary>
        int iShowCount = 8;

        #region "PELRAVELBall 天線"
        /// <summary>
        /// There are six frame pieces, four straight Lines and two Bezier Paths, plus two short
        /// Bezier stubs. Together they trace the outline around the ball row, and the constructor
        /// gives all of them one tiled brush and a thickness of 3.
        /// </summary>
        Line Line_01 = new Line();
        System.Windows.Shapes.Path Line_02 = new System.Windows.Shapes.Path();
        Line Line_03 = new Line();
        Line Line_04 = new Line();
        System.Windows.Shapes.Path Line_05 = new System.Windows.Shapes.Path();
        Line Line_06 = new Line();
        System.Windows.Shapes.Path Moveable_Left = new System.Windows.Shapes.Path();
        System.Windows.Shapes.Path Moveable_Right = new System.Windows.Shapes.Path();
        #endregion
        /// <summary>
        /// The floating name tip: Canvas_Name holds a rounded rectangle, a label that wraps
        /// TextBlock_Name, and the APFunction_BG canvas.
        /// </summary>
        System.Windows.Controls.Canvas Canvas_Name = new System.Windows.Controls.Canvas();
        System.Windows.Shapes.Rectangle Rectangle_Name = new System.Windows.Shapes.Rectangle();
        Label Label_Name = new Label();
        TextBlock TextBlock_Name = new TextBlock();
        Canvas APFunction_BG = new Canvas();

        /// <summary>
        /// DiskClear, DiskDefrag, DeleteTemptFile and SystemRecovery are created in the constructor
        /// and added to ExtraFunction_ALL. ShareButton sits on BG_ALL under the central ball
        /// instead.
        /// </summary>
        System.Windows.Controls.Image DeleteTemptFileButton = new System.Windows.Controls.Image();
        System.Windows.Controls.Image DiskClearButton = new System.Windows.Controls.Image();
        System.Windows.Controls.Image DiskDefragButton = new System.Windows.Controls.Image();
        System.Windows.Controls.Image PersonHotspotButton = new System.Windows.Controls.Image();
        System.Windows.Controls.Image SystemRecoveryButton = new System.Windows.Controls.Image();
        System.Windows.Controls.Image ShareButton = new System.Windows.Controls.Image();
        System.Windows.Controls.Image imgBallMouseEnter = new System.Windows.Controls.Image();
        System.Collections.Generic.List<System.Collections.Hashtable> LiveUpdateData = new System.Collections.Generic.List<System.Collections.Hashtable>();
        /// <summary>
        /// Starts at -1. The constructor sets it to -2 after the helper processes are killed, and
        /// Resources receives whatever value it holds when it is published.
        /// </summary>
        int iNow_Status = -1;

        System.Windows.Forms.ContextMenuStrip ContextMenuStrip_PELRAVEL = new System.Windows.Forms.ContextMenuStrip();
        #region "For Facebook Data"
        private string ClipboardText = "";
        private int iTempClickIndex = -1;


        System.Collections.ArrayList ConnectedIPs = new System.Collections.ArrayList();

        #endregion

        #region "Function"

        /// <summary>
        /// Every step runs on the UI thread before the window is shown. A slow WMI query, the
        /// installer wait in the charger block or a blocking file read here therefore delays the
        /// whole window.
        /// </summary>
        public Main_Window()
        {
            // Languages are loaded first because every later message, tooltip and menu caption
            // goes through Lang.sLangGetString.
            Lang = new Class_Lang();
            Lang.LoadLanguage();

            // The duplicate instance check comes first, before anything that touches the running
            // instance's helpers or files, and after language loading, because its message uses a
            // localized string. Environment.Exit ends the whole process at once; the return is
            // never reached.
            System.Diagnostics.Process currRunningInstance = GetRunningInstance();
            if (currRunningInstance != null)
            {
                System.Windows.Forms.MessageBox.Show(Lang.sLangGetString("IDS_windows1_1"), "PELRAVEL SUITE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                System.Environment.Exit(0);
                return;
            }

            //close all process
            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("LiveUtil"))
            {
                p.Kill();
            }

            // GetProcessesByName matches on the name without extension, and every match of each
            // listed name is killed. Kill only requests termination and returns without waiting
            // for the process to exit.
            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("LiveUtil2"))
            {
                p.Kill();
            }

            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("PELRAVELBackupManager"))
            {
                p.Kill();
            }

            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("64bit_os"))
            {
                p.Kill();
            }

            foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcessesByName("PELRAVELDevices"))
            {
                p.Kill();
            }
            iNow_Status = -2;
            // The Error folder under the current directory must exist before the board check,
            // because that check's exception handler writes a log file into it. CreateDirectory
            // does nothing when the folder already exists.
            System.IO.Directory.CreateDirectory(System.Environment.CurrentDirectory + @"\Error");

            #region "Google Chrome"

            // c_Common stays in use for the whole constructor: the browser detection and the
            // charger block read its sOS, MBID and MarketName later on.
            Common c_Common = new Common();
            String OSVersion = c_Common.getOSInfo();
            bool IsXP = false;

            // IsXP becomes true when the OS string from getOSInfo contains "XP" anywhere;
            // IndexOf(string) is a case-sensitive, culture-sensitive search.
            if (OSVersion.IndexOf("XP") > -1)
                IsXP = true;

            #endregion

            #region "MotherBoard check"
            try
            {
                string sManufacturer = "";
                // Queries every Win32_BaseBoard instance. A failed Manufacturer read on one
                // instance is ignored, so sManufacturer ends as the last value read, or stays
                // empty when no read succeeds.
                System.Management.ManagementObjectSearcher searcher = new System.Management.ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_BaseBoard");
                foreach (System.Management.ManagementObject mo in searcher.Get())
                {
                    try
                    {
                        sManufacturer = mo.GetPropertyValue("Manufacturer").ToString();
                    }
                    catch
                    {
                    }
                }

                // An empty or non-matching manufacturer fails both substring tests and leads to
                // the message and a shutdown request. Application.Shutdown does not end this
                // constructor, which keeps running to its end.
                if (sManufacturer.IndexOf("PELRAVEL") == -1 && sManufacturer.IndexOf("SYVANO") == -1)
                {
                    System.Windows.MessageBox.Show("only support PELRAVEL MotherBoard", "PELRAVEL SUITE");
                    System.Windows.Application.Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                // A failure of the WMI query itself is logged here, overwriting the same file each
                // time. The manufacturer test is then skipped and startup continues.
                System.IO.File.WriteAllText(System.Environment.CurrentDirectory + "\\Error\\only support PELRAVEL MotherBoard_EX", "EX : " + ex.Message);
            }
            #endregion

            // BiosUpdate.txt under LU5 works as a one-shot flag. It triggers the scan only when
            // its first line is exactly "1", and it is deleted whether or not a scan ran. An empty
            // file yields no lines, so the Length test stops the check before [0] is read.
            if (System.IO.File.Exists(System.Environment.CurrentDirectory + "\\LU5\\BiosUpdate.txt"))
            {
                if (System.IO.File.ReadAllLines(System.Environment.CurrentDirectory + "\\LU5\\BiosUpdate.txt").Length > 0 && System.IO.File.ReadAllLines(System.Environment.CurrentDirectory + "\\LU5\\BiosUpdate.txt")[0] == "1")
                {
                    //所有LiveUpdate項目Scan
                    Setting.Device_Scan();
                }
                System.IO.File.Delete(System.Environment.CurrentDirectory + "\\LU5\\BiosUpdate.txt");
            }

            // SystemEvents is static, so this subscription keeps a reference from that event to
            // the window until the handler is removed.
            SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

            // dad is reused for every zero-duration animation below. Each of these animations
            // holds its end value, and a held value outranks any local value later set through
            // SetLeft or a property setter until the animation is replaced or removed.
            System.Windows.Media.Animation.DoubleAnimation dad = null;

            #region "liveUpdate"

            // thread_Liveupdate runs on a new foreground thread. Calling Start() with no argument
            // passes null as its parameter, and a foreground thread keeps the process alive until
            // it returns.
            ParameterizedThreadStart pts = new ParameterizedThreadStart(thread_Liveupdate);
            Thread tLiveUpdate = new Thread(pts);
            try
            {
                tLiveUpdate.Start();
            }
            catch (Exception error)
            {
                Console.WriteLine("ex : " + error.Message);
            }
            #endregion

            // Lowers the default DesiredFrameRate of every Timeline to 20 frames per second, so
            // animations that set no rate of their own redraw less often.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 20 });

            // The screen size comes from the primary screen's full bounds, while the Real* edges
            // come from the working area, which leaves out the taskbar.
            ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            RealLeft = System.Windows.Forms.SystemInformation.WorkingArea.Left;
            RealRight = System.Windows.Forms.SystemInformation.WorkingArea.Right;
            RealTop = System.Windows.Forms.SystemInformation.WorkingArea.Top;
            RealBottom = System.Windows.Forms.SystemInformation.WorkingArea.Bottom;

            // TopShift records how far the taskbar moves the top edge. With the taskbar at the
            // top, RealTop (e.g. 40) is the shift. With a bottom taskbar, say height 1080 and
            // working bottom 1040, the shift is 1040 - 1080 = -40. A side taskbar matches neither
            // branch and leaves TopShift unchanged.
            if (RealTop > 0)
            {
                TopShift = RealTop;
            }
            else if (ScreenHeight > RealBottom)
            {
                TopShift = RealBottom - ScreenHeight;
            }

            // InitializeComponent must run before any use of the XAML elements, such as
            // ExtraFunction_ALL, BG, BG_ALL and rectangle1, all of which are used from here on.
            InitializeComponent();
            UpdateToOnlineVersion uov = new UpdateToOnlineVersion();
            #region "Window size & location"
            // The window covers exactly the working area. For example, a 1920 x 1080 screen with a
            // 40-high bottom taskbar gives 1920 x 1040 at (0, 0).
            this.Height = RealBottom - RealTop;
            this.Width = RealRight - RealLeft;
            this.Top = RealTop;
            Left = RealLeft;
            #endregion

            // The window stays off the taskbar; the notify icon created below carries its menu
            // instead.
            ShowInTaskbar = false;

            DRAVAVIK.Animation.ClassMouseOver c_MouseOver = new DRAVAVIK.Animation.ClassMouseOver();
            // dDPI divides most widths, heights and offsets below. The helper object is dropped as
            // soon as the value is read.
            double dDPI = c_MouseOver.DPIGet();
            c_MouseOver = null;
            ImageSource imgSource = null;

            #region "DiskClearButton"

            imgSource = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\DiskClear_default.png"));
            DiskClearButton.Source = imgSource;

            DiskClearButton.Height = 40;
            // Only the width is divided by dDPI; the height stays at 40 for all four
            // extra-function buttons.
            DiskClearButton.Width = 40 / dDPI;

            DiskClearButton.ToolTip=Lang.sLangGetString("IDS_DiskClear");
            // The four buttons subscribe to the same four ExtraFunction_* handlers and differ only
            // in image, tooltip and this Tag string.
            DiskClearButton.Tag = "DiskClear";
            DiskClearButton.MouseUp += new MouseButtonEventHandler(ExtraFunction_MouseUp);
            DiskClearButton.MouseDown += new MouseButtonEventHandler(ExtraFunction_MouseDown);
            DiskClearButton.MouseEnter += new MouseEventHandler(ExtraFunction_MouseEnter);
            DiskClearButton.MouseLeave += new MouseEventHandler(ExtraFunction_MouseLeave);
            DiskClearButton.Cursor = System.Windows.Input.Cursors.Hand;

            ExtraFunction_ALL.Children.Add(DiskClearButton);

            #endregion

            #region "DiskDefragButton"

            imgSource = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\DiskDefrag_default.png"));
            DiskDefragButton.Source = imgSource;

            DiskDefragButton.Height = 40;
            DiskDefragButton.Width = 40 / dDPI;

            DiskDefragButton.ToolTip=Lang.sLangGetString("IDS_DiskDefrag");
            DiskDefragButton.Tag = "DiskDefrag";
            DiskDefragButton.MouseUp += new MouseButtonEventHandler(ExtraFunction_MouseUp);
            DiskDefragButton.MouseDown += new MouseButtonEventHandler(ExtraFunction_MouseDown);
            DiskDefragButton.MouseEnter += new MouseEventHandler(ExtraFunction_MouseEnter);
            DiskDefragButton.MouseLeave += new MouseEventHandler(ExtraFunction_MouseLeave);
            DiskDefragButton.Cursor = System.Windows.Input.Cursors.Hand;

            ExtraFunction_ALL.Children.Add(DiskDefragButton);

            #endregion

            #region "DeleteTemptFileButton"

            imgSource = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\DeleteTemptFile_default.png"));
            DeleteTemptFileButton.Source = imgSource;

            DeleteTemptFileButton.Height = 40;
            DeleteTemptFileButton.Width = 40 / dDPI;


            DeleteTemptFileButton.ToolTip=Lang.sLangGetString("IDS_DeleteTemptFile");
            DeleteTemptFileButton.Tag = "DeleteTemptFile";
            DeleteTemptFileButton.MouseUp += new MouseButtonEventHandler(ExtraFunction_MouseUp);
            DeleteTemptFileButton.MouseDown += new MouseButtonEventHandler(ExtraFunction_MouseDown);
            DeleteTemptFileButton.MouseEnter += new MouseEventHandler(ExtraFunction_MouseEnter);
            DeleteTemptFileButton.MouseLeave += new MouseEventHandler(ExtraFunction_MouseLeave);
            DeleteTemptFileButton.Cursor = System.Windows.Input.Cursors.Hand;

            ExtraFunction_ALL.Children.Add(DeleteTemptFileButton);

            #endregion

            #region "SystemRecovery"

            imgSource = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\SystemRecovery_default.png"));
            SystemRecoveryButton.Source = imgSource;

            SystemRecoveryButton.Height = 40;
            SystemRecoveryButton.Width = 40 / dDPI;

            SystemRecoveryButton.ToolTip=Lang.sLangGetString("IDS_SystemRecovery");
            SystemRecoveryButton.Tag = "SystemRecovery";
            SystemRecoveryButton.MouseUp += new MouseButtonEventHandler(ExtraFunction_MouseUp);
            SystemRecoveryButton.MouseDown += new MouseButtonEventHandler(ExtraFunction_MouseDown);
            SystemRecoveryButton.MouseEnter += new MouseEventHandler(ExtraFunction_MouseEnter);
            SystemRecoveryButton.MouseLeave += new MouseEventHandler(ExtraFunction_MouseLeave);
            SystemRecoveryButton.Cursor = System.Windows.Input.Cursors.Hand;

            ExtraFunction_ALL.Children.Add(SystemRecoveryButton);

            #endregion

            #region "開啟右鍵菜單"
            // The tray menu has About, Shared folder, Backup manager and Exit. Each icon is loaded
            // through System.Drawing.Bitmap from a path relative to the current directory, so
            // those image files must be found there at this point.
            m_contextMenu = new System.Windows.Forms.ContextMenuStrip();


            System.Windows.Forms.ToolStripMenuItem m_contextMenu_About = new System.Windows.Forms.ToolStripMenuItem(Lang.sLangGetString("IDS_About"), new System.Drawing.Bitmap(@"Image\About.png"), new EventHandler(MenuItem_Information_Click));
            m_contextMenu.Items.Add(m_contextMenu_About);

            System.Windows.Forms.ToolStripMenuItem m_contextMenu_SharedFolder = new System.Windows.Forms.ToolStripMenuItem(Lang.sLangGetString("IDS_SharedFolder"), new System.Drawing.Bitmap(@"Image\sharefolder.png"), new EventHandler(MenuItem_Sharedfolder_Click));
            m_contextMenu.Items.Add(m_contextMenu_SharedFolder);

            System.Windows.Forms.ToolStripMenuItem m_contextMenu_BackupSettting = new System.Windows.Forms.ToolStripMenuItem(Lang.sLangGetString("IDS_BackupManager"), new System.Drawing.Bitmap(@"Image\backup.png"), new EventHandler(MenuItem_BackupSetting_Click));
            m_contextMenu.Items.Add(m_contextMenu_BackupSettting);

            System.Windows.Forms.ToolStripMenuItem m_contextMenu_Exit = new System.Windows.Forms.ToolStripMenuItem(Lang.sLangGetString("IDS_Exit"), new System.Drawing.Bitmap(@"Image\Exit.png"), new EventHandler(MenuItem_Exit_Click));
            m_contextMenu.Items.Add(m_contextMenu_Exit);



            // A second, smaller menu holds only the shared-folder item, with no icon. It is kept
            // in cm_PELRAVELBallMenu, apart from the tray menu.
            cm_PELRAVELBallMenu = new System.Windows.Forms.ContextMenuStrip();
            System.Windows.Forms.ToolStripMenuItem m_contextMenu_PELRAVELSharedFolder = new System.Windows.Forms.ToolStripMenuItem(Lang.sLangGetString("IDS_SharedFolder"), null, new EventHandler(MenuItem_Sharedfolder_Click));
            cm_PELRAVELBallMenu.Items.Add(m_contextMenu_PELRAVELSharedFolder);

            // The notify icon becomes visible at once with the tray menu attached. Its Click event
            // fires for any mouse button, and the attached strip opens on a right click.
            m_notifyIcon = new System.Windows.Forms.NotifyIcon();
            m_notifyIcon.Text = "PELRAVEL SUITE";

            m_notifyIcon.Icon = new System.Drawing.Icon(@"PELRAVEL SUITE.ico");
            m_notifyIcon.ContextMenuStrip = m_contextMenu;
            m_notifyIcon.Visible = true;
            m_notifyIcon.Click += new EventHandler(notifyIcon_MouseClick);
            #endregion

            // ProgramPreLoad runs before Topmost is set, so Topmost takes bSetting_5 as it stands
            // once that call returns.
            ProgramPreLoad();

            Topmost = bSetting_5;

            ExtraFunction_BG.Height = 41;
            // ExtraFunction_BG is 578 + 90 + 57 = 725 units wide, divided by dDPI, and sits at (2,
            // 0).
            ExtraFunction_BG.Width = (578 + 90 + 57) / dDPI;

            Canvas.SetLeft(ExtraFunction_BG, 2);
            Canvas.SetTop(ExtraFunction_BG, 0);


            // rectangle1 and rectangle2 get the same 693 x 210 size and the same -43 top offset,
            // all scaled by dDPI.
            rectangle1.Height = 210 / dDPI;
            rectangle1.Width = 693 / dDPI;
            Canvas.SetLeft(rectangle1, 0);
            Canvas.SetTop(rectangle1, -43 / dDPI);

            rectangle2.Height = 210 / dDPI;
            rectangle2.Width = 693 / dDPI;
            Canvas.SetLeft(rectangle2, 0);
            Canvas.SetTop(rectangle2, -43 / dDPI);

            Canvas.SetTop(DiskClearButton, 1);
            // The four buttons are 60 apart and centred on the bar. With dDPI 1, (725 - 220) / 2 =
            // 252.5, so they start at 252.5, 312.5, 372.5 and 432.5, and the last ends at 472.5.
            // That span's centre is 362.5, half of 725.
            Canvas.SetLeft(DiskClearButton, (ExtraFunction_BG.Width - 220) / dDPI / 2 + 0 / dDPI);


            Canvas.SetTop(DiskDefragButton, 1);
            Canvas.SetLeft(DiskDefragButton, (ExtraFunction_BG.Width - 220) / dDPI / 2 + 60 / dDPI);

            Canvas.SetTop(DeleteTemptFileButton, 1);
            Canvas.SetLeft(DeleteTemptFileButton, (ExtraFunction_BG.Width - 220) / dDPI / 2 + 120 / dDPI);

            Canvas.SetTop(SystemRecoveryButton, 1);
            Canvas.SetLeft(SystemRecoveryButton, (ExtraFunction_BG.Width - 220) / dDPI / 2 + 180 / dDPI);

            #region "球"
            // Detection fills MoveBalls through ref parameters: fast boot is detected first, then
            // the browser entry, which uses c_Common.sOS.
            DRAVAVIK.Class.Class_FastBoot c_FastBoot = new Class.Class_FastBoot();
            c_FastBoot.Detect_FastBoot(ref MoveBalls);

            c_FastBoot = null;
            Class.Class_GoogleChrome.Detect_GoogleChrome(ref MoveBalls, c_Common.sOS);
            // Google_Chrome_Visibile reports how many entries count as visible. Zero or a negative
            // result falls back to the whole list length.
            Class.Class_GoogleChrome.Google_Chrome_Visibile(MoveBalls, ref iVisibile);
            if (iVisibile <= 0)
                iVisibile = MoveBalls.Count;

            // BG_ALL is sized for the shown balls plus one extra slot: with n = min(iVisibile -
            // iInitIndex, iShowCount), width = ((n + 1) * 76 + 70) / dDPI. For example, 6 visible
            // balls from index 0 with iShowCount 8 give 7 * 76 + 70 = 602.
            BG_ALL.Width = (((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) + 1) * 76 + 70) / dDPI;

            // Centres BG_ALL in the working area using the unscaled width, then scales the offset.
            // On a 1920-wide area with width 602, (1920 - 602) / 2 = 659.
            double dGetLeft = (RealRight - RealLeft - (((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) + 1) * 76 + 70)) / 2;
            dGetLeft /= dDPI;
            Canvas.SetLeft(BG_ALL, dGetLeft);
            Canvas.SetTop(BG_ALL, 0);

            #region "DIVE DLL"
            // Every entry gets its four controls built here. Only entries whose index lies in
            // [iInitIndex, iInitIndex + iShowCount) are added to BG; the others are built but not
            // attached.
            for (int i = 0; i < MoveBalls.Count; i++)
            {
                MoveBall MB = (MoveBall)MoveBalls[i];

                // Each ball has four parts that share the same mouse handlers: a translucent
                // ellipse, its icon, a status badge image and a status count label. The label and
                // badge have no MouseLeave handler; only the ellipse does.
                MB.Label_Status = new Label();
                MB.Image_Status_BG = new System.Windows.Controls.Image();
                MB.Image_BG = new System.Windows.Controls.Image();

                MB.Ellipse_BG = new System.Windows.Shapes.Ellipse();

                MB.Label_Status.Content = MB.iStatus + "";

                MB.Label_Status.Width = 24 / dDPI;

                MB.Label_Status.Foreground = System.Windows.Media.Brushes.White;

                MB.Label_Status.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                MB.Label_Status.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                MB.Label_Status.Cursor = System.Windows.Input.Cursors.Hand;
                MB.Label_Status.MouseMove += new MouseEventHandler(Ellipse_BG_MouseMove);
                MB.Label_Status.MouseLeftButtonDown += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonDown);
                MB.Label_Status.MouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonUp);
                MB.Label_Status.MouseEnter += new MouseEventHandler(Ellipse_BG_MouseEnter);


                imgSource = new BitmapImage(new Uri(@"Pack://application:,,,/Image\Status_BG.png"));
                MB.Image_Status_BG.Source = imgSource;
                MB.Image_Status_BG.Width = 20 / dDPI;
                MB.Image_Status_BG.Cursor = System.Windows.Input.Cursors.Hand;
                MB.Image_Status_BG.MouseMove += new MouseEventHandler(Ellipse_BG_MouseMove);
                MB.Image_Status_BG.MouseLeftButtonDown += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonDown);
                MB.Image_Status_BG.MouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonUp);
                MB.Image_Status_BG.MouseEnter += new MouseEventHandler(Ellipse_BG_MouseEnter);

                // The display name is compared including its trailing space. Icons load through
                // SiteOfOrigin, so they are loose files rather than embedded resources. When the
                // icon is missing from the current directory's Image folder, unknown.png is used
                // instead.
                if (MB.sDisplayName == "Control Center ")
                    imgSource = new BitmapImage(new Uri(@"Pack://SiteOfOrigin:,,,/Image\" + MB.sName + "II.png"));
                else if (!System.IO.File.Exists(System.Environment.CurrentDirectory + @"\Image\" + MB.sName + ".png"))
                    imgSource = new BitmapImage(new Uri(@"Pack://SiteOfOrigin:,,,/Image\unknown.png"));
                else
                    imgSource = new BitmapImage(new Uri(@"Pack://SiteOfOrigin:,,,/Image\" + MB.sName + ".png"));
                MB.Image_BG.Source = imgSource;

                MB.Image_BG.Width = 48 / dDPI;
                MB.Image_BG.Height = 48 / dDPI;
                MB.Image_BG.Cursor = System.Windows.Input.Cursors.Hand;
                MB.Image_BG.MouseMove += new MouseEventHandler(Ellipse_BG_MouseMove);
                MB.Image_BG.MouseLeftButtonDown += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonDown);
                MB.Image_BG.MouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonUp);
                MB.Image_BG.MouseEnter += new MouseEventHandler(Ellipse_BG_MouseEnter);

                MB.Ellipse_BG.Width = 71 / dDPI;
                MB.Ellipse_BG.Height = 71 / dDPI;


                MB.Ellipse_BG.Fill = System.Windows.Media.Brushes.White;

                // Opacity is pinned to 0.1 by a zero-duration animation that holds its value.
                // Later opacity changes must come from another animation on the same property,
                // because a plain assignment stays masked by the held value.
                MB.Ellipse_BG.Opacity = 0.1;
                dad = new DoubleAnimation(0.1, new Duration(new TimeSpan(0)));
                MB.Ellipse_BG.BeginAnimation(OpacityProperty, dad);
                MB.Ellipse_BG.MouseMove += new MouseEventHandler(Ellipse_BG_MouseMove);
                MB.Ellipse_BG.MouseLeftButtonDown += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonDown);
                MB.Ellipse_BG.MouseLeftButtonUp += new MouseButtonEventHandler(Ellipse_BG_MouseLeftButtonUp);
                MB.Ellipse_BG.MouseEnter += new MouseEventHandler(Ellipse_BG_MouseEnter);
                MB.Ellipse_BG.MouseLeave += new MouseEventHandler(Ellipse_BG_MouseLeave);
                MB.Ellipse_BG.Cursor = System.Windows.Input.Cursors.Hand;

                // The same index string goes into all four Tags, so any of the four controls maps
                // back to MoveBalls[i].
                MB.Ellipse_BG.Tag = "" + i;
                MB.Image_BG.Tag = "" + i;
                MB.Image_Status_BG.Tag = "" + i;
                MB.Label_Status.Tag = "" + i;

                #region "Status & position"
                // A status of 0 hides the badge and its count. Any other value, negative ones
                // included, shows the badge with that number as its text.
                if (MB.iStatus == 0)
                {
                    MB.Image_Status_BG.Visibility = System.Windows.Visibility.Hidden;
                    MB.Label_Status.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    MB.Label_Status.Content = MB.iStatus + "";
                    MB.Image_Status_BG.Visibility = System.Windows.Visibility.Visible;
                    MB.Label_Status.Visibility = System.Windows.Visibility.Visible;
                }

                MoveBalls[i] = MB;

                // Slots fill right to left, with slot number iShowCount - (i - iInitIndex) - 1.
                // With iShowCount 8 and iInitIndex 0, entry 0 lands at 40 + 76 * 7 = 572 and entry
                // 7 at 40, before dividing by dDPI.
                if (i >= iInitIndex && i < iInitIndex + iShowCount)
                {
                    BG.Children.Add(MB.Ellipse_BG);
                    BG.Children.Add(MB.Image_BG);
                    BG.Children.Add(MB.Image_Status_BG);
                    BG.Children.Add(MB.Label_Status);

                    // The label sits 3 units left of the ellipse, and the icon 11 units right of
                    // it, which centres the 48-unit icon in the 71-unit ellipse. The held
                    // Canvas.Left animations below override these SetLeft values for the badge
                    // image and the label. They put the badge image at the ellipse's scaled left
                    // edge and the label 3 units to the left of that.
                    Canvas.SetLeft(MB.Label_Status, (40 + 76 * (iShowCount - i + iInitIndex - 1) - 3) / dDPI);
                    Canvas.SetLeft(MB.Image_Status_BG, 40 + 76 * (iShowCount - i + iInitIndex - 1) / dDPI);
                    Canvas.SetLeft(MB.Image_BG, (40 + 76 * (iShowCount - i + iInitIndex - 1) + 11) / dDPI);
                    Canvas.SetLeft(MB.Ellipse_BG, (40 + 76 * (iShowCount - i + iInitIndex - 1)) / dDPI);

                    Canvas.SetTop(MB.Label_Status, 86);
                    Canvas.SetTop(MB.Image_Status_BG, 90 / dDPI);
                    Canvas.SetTop(MB.Image_BG, 101 / dDPI);
                    Canvas.SetTop(MB.Ellipse_BG, 90 / dDPI);

                    dad = new DoubleAnimation((40 + 76 * (iShowCount - i + iInitIndex - 1)) / dDPI, new Duration(new TimeSpan(0)));
                    MB.Image_Status_BG.BeginAnimation(Canvas.LeftProperty, dad);
                    dad = new DoubleAnimation((40 + 76 * (iShowCount - i + iInitIndex - 1) - 3) / dDPI, new Duration(new TimeSpan(0)));
                    MB.Label_Status.BeginAnimation(Canvas.LeftProperty, dad);

                    // ZIndex 1 keeps all four ball parts above the rollover image, which is added
                    // to BG later with ZIndex 0.
                    Panel.SetZIndex(MB.Label_Status, 1);
                    Panel.SetZIndex(MB.Image_Status_BG, 1);
                    Panel.SetZIndex(MB.Image_BG, 1);
                    Panel.SetZIndex(MB.Ellipse_BG, 1);
                }
                #endregion

                #region "SuperCharger"
                // Charger setup runs only for the entry named SuperCharger, and only when
                // Super-Charger.ini exists under the current directory's Super-Charger folder.
                if (MB.sName == "SuperCharger" && System.IO.File.Exists("Super-Charger\\Super-Charger.ini"))
                {
                    string[] sSuperChargerIni = System.IO.File.ReadAllLines("Super-Charger\\Super-Charger.ini");
                    System.Collections.Generic.List<string> MSSKU = new System.Collections.Generic.List<string>();
                    // A line counts when it contains ";0;1". The text between the first '=' and
                    // the first ';' is taken, and "(MS-" and ")" are removed from it. For example,
                    // A=(MS-1234);0;1 yields 1234.
                    foreach (string ss_MBID in sSuperChargerIni)
                    {
                        if (ss_MBID.IndexOf(";0;1") != -1)
                        {
                            MSSKU.Add((ss_MBID.Substring(ss_MBID.IndexOf("=") + 1, ss_MBID.IndexOf(";") - ss_MBID.IndexOf("=") - 1)).Replace("(MS-", "").Replace(")", ""));
                        }
                    }

                    foreach (string sSKU in MSSKU)
                    {
                        // bSupportSuperCharger is overwritten for each SKU, so after the loop it
                        // reflects the last SKU tested. The setup block below runs once for every
                        // SKU that is a substring of MBID or equals MarketName.
                        if (c_Common.MBID.IndexOf(sSKU) != -1 || sSKU == c_Common.MarketName)
                        {
                            bSupportSuperCharger = true;
                        }
                        else
                        {
                            bSupportSuperCharger = false;
                        }

                        if (bSupportSuperCharger == true)
                        {
                            // When SuperCharger.ini is missing, it is created with the current
                            // ChargerRequest and s_CHarger stays empty, so that value is kept.
                            // Otherwise the last ChargerRequest line in the file wins, with its
                            // value trimmed.
                            string[] s_CHarger = new string[0];
                            if (!System.IO.File.Exists("SuperCharger.ini"))
                            {
                                System.IO.StreamWriter SW = System.IO.File.CreateText(@"SuperCharger.ini");
                                SW.Write("[Super]\r\nChargerRequest=" + ChargerRequest);
                                SW.Close();
                            }
                            else
                            {
                                s_CHarger = System.IO.File.ReadAllLines(@"SuperCharger.ini");
                            }

                            foreach (string s_charg in s_CHarger)
                            {
                                if (s_charg.StartsWith("ChargerRequest"))
                                {
                                    ChargerRequest = s_charg.Substring(s_charg.IndexOf("=") + 1).Trim();
                                }
                            }

                            // The installer path is built from the first character of the system
                            // folder: for C:\Windows\system32 that gives C. If that executable is
                            // missing, continue moves on to the next SKU and skips the final save
                            // for this one.
                            if (!IsInstalledChargerService())
                            {
								if (!System.IO.File.Exists(System.Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 1) + ":\\PELRAVEL\\PELRAVEL SUITE\\Super-Charger\\SuiteChargeService.exe"))
									continue;
								
                                System.IO.StreamWriter SW = System.IO.File.CreateText(@"SuperCharger.ini");
                                SW.Write("[Super]\r\nChargerRequest=" + ChargerRequest);
                                SW.Close();

                                string currentPath = System.IO.Directory.GetCurrentDirectory();
                                // The current directory switches into the Super-Charger subfolder
                                // for the installer run. The restore sits after the try and catch,
                                // so it also runs after a swallowed Win32Exception.
                                System.IO.Directory.SetCurrentDirectory("Super-Charger");

                                try
                                {
                                    ProcessStartInfo startInfo = new ProcessStartInfo();
                                    startInfo.UseShellExecute = true;
                                    startInfo.CreateNoWindow = true;
                                    startInfo.RedirectStandardOutput = false;
                                    startInfo.RedirectStandardInput = false;
                                    startInfo.ErrorDialog = true;
                                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;
									
                                    startInfo.FileName = System.Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 1) + ":\\PELRAVEL\\PELRAVEL SUITE\\Super-Charger\\SuiteChargeService.exe";
									
                                    startInfo.Arguments = "-msiinstall";
                                    // The runas verb with UseShellExecute asks for elevation.
                                    // Declining the prompt surfaces as a Win32Exception, which is
                                    // swallowed so that startup continues. WaitForExit holds the
                                    // UI thread until the installer ends.
                                    startInfo.Verb = "runas";
                                    Process process = Process.Start(startInfo);
                                    process.WaitForExit();
                                }
                                catch (System.ComponentModel.Win32Exception)
                                {
                                }

                                System.IO.Directory.SetCurrentDirectory(currentPath);
                            }

                            // For every matched SKU that reaches this point, the ini is rewritten
                            // so that it holds only the section header and the final
                            // ChargerRequest.
                            System.IO.StreamWriter SW_Save = System.IO.File.CreateText(@"SuperCharger.ini");
                            SW_Save.Write("[Super]\r\nChargerRequest=" + ChargerRequest);
                            SW_Save.Close();
                        }
                    }
                }
                #endregion

			}//for END
            #endregion

            #region "0218 Add-In"
            #region "Set Line"
            // One tiled brush serves all eight line shapes. Its 3 x 3 absolute viewport repeats
            // the LineBG image every 3 units, matching the stroke thickness of 3.
            System.Windows.Media.ImageBrush backgroundBrush = new System.Windows.Media.ImageBrush(new BitmapImage(new Uri(@"Pack://application:,,,/image\LineBG.png")));
            backgroundBrush.TileMode = TileMode.Tile;
            backgroundBrush.Viewport = new Rect(0, 0, 3, 3);
            backgroundBrush.ViewportUnits = BrushMappingMode.Absolute;

            Line_01.Stroke = backgroundBrush;
            Line_02.Stroke = backgroundBrush;
            Line_03.Stroke = backgroundBrush;
            Line_04.Stroke = backgroundBrush;
            Moveable_Left.Stroke = backgroundBrush;
            Moveable_Right.Stroke = backgroundBrush;

            Line_05.Stroke = backgroundBrush;
            Line_06.Stroke = backgroundBrush;
            Line_01.StrokeThickness = 3;
            Line_02.StrokeThickness = 3;
            Line_03.StrokeThickness = 3;
            Line_04.StrokeThickness = 3;
            Line_05.StrokeThickness = 3;
            Line_06.StrokeThickness = 3;
            Moveable_Left.StrokeThickness = 3;
            Moveable_Right.StrokeThickness = 3;

            // With dDPI 1 the pieces chain into one outline. Line_01 drops from (0, 0) to (0,
            // 127). Line_02, placed at top 127, curves from there to (40, 165), where Line_03 and
            // Line_04 start. Line_05, placed at (n * 76 + 80, 127), curves from (n * 76 + 80, 165)
            // up to (n * 76 + 120, 127). Line_06 runs from there to the top at x = n * 76 + 120.
            Line_01.X1 = 0;
            Line_01.Y1 = 0;
            Line_01.X2 = 0;
            Line_01.Y2 = 127 / dDPI;

            PathGeometry pathGeometry = new PathGeometry();
            PathFigure pathFigure = new PathFigure();
            BezierSegment bezierSegment = new BezierSegment();

            pathFigure.StartPoint = new Point(0, 0);
            bezierSegment.Point1 = new Point(5 / dDPI, 15 / dDPI);
            bezierSegment.Point2 = new Point(10 / dDPI, 35 / dDPI);
            bezierSegment.Point3 = new Point(40 / dDPI, 38 / dDPI);

            pathFigure.Segments.Add(bezierSegment);
            pathGeometry.Figures.Add(pathFigure);
            Line_02.Data = pathGeometry;

            Line_03.X1 = 0;
            Line_03.Y1 = 0;
            Line_03.X2 = 0;
            Line_03.Y2 = 0;

            // X2 is first given a full-row length, but held animations then pin both X1 and X2 to
            // 0. The bottom line therefore has no length until another animation on X2 runs.
            Line_04.X1 = 0;
            Line_04.Y1 = 0;
            Line_04.X2 = (iShowCount * 76 + 40) / dDPI;
            dad = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
            Line_04.BeginAnimation(Line.X2Property, dad);
            dad = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
            Line_04.BeginAnimation(Line.X1Property, dad);
            Line_04.Y2 = 0;

            pathGeometry = new PathGeometry();
            pathFigure = new PathFigure();
            bezierSegment = new BezierSegment();

            pathFigure.StartPoint = new Point(0, 38 / dDPI);
            bezierSegment.Point1 = new Point(5 / dDPI, 38 / dDPI);
            bezierSegment.Point2 = new Point(35 / dDPI, 30 / dDPI);
            bezierSegment.Point3 = new Point(40 / dDPI, 0);

            pathFigure.Segments.Add(bezierSegment);
            pathGeometry.Figures.Add(pathFigure);
            Line_05.Data = pathGeometry;
            Line_06.X1 = 0;
            Line_06.Y1 = 0;
            Line_06.X2 = 0;
            Line_06.Y2 = 127 / dDPI;
            #endregion

            pathGeometry = new PathGeometry();
            pathFigure = new PathFigure();
            bezierSegment = new BezierSegment();


            // These two stubs are 5-unit Bezier curves whose control points coincide with their
            // start points, and their coordinates are not divided by dDPI. Placed at Left 40 and
            // Top 165, the left stub spans x 340 to 345 and the right stub 345 to 350 on the
            // bottom line.
            pathFigure.StartPoint = new Point(300, 0);
            bezierSegment.Point1 = new Point(300, 0);
            bezierSegment.Point2 = new Point(300, 0);
            bezierSegment.Point3 = new Point(305, 0);
            pathFigure.Segments.Add(bezierSegment);
            pathGeometry.Figures.Add(pathFigure);
            Moveable_Left.Data = pathGeometry;

            pathGeometry = new PathGeometry();
            pathFigure = new PathFigure();
            bezierSegment = new BezierSegment();
            pathFigure.StartPoint = new Point(305, 0);
            bezierSegment.Point1 = new Point(305, 0);
            bezierSegment.Point2 = new Point(305, 0);
            bezierSegment.Point3 = new Point(310, 0);
            pathFigure.Segments.Add(bezierSegment);
            pathGeometry.Figures.Add(pathFigure);
            Moveable_Right.Data = pathGeometry;

            // All line pieces go into BG_ALL rather than BG, so their coordinates are relative to
            // the centred bar.
            BG_ALL.Children.Add(Line_01);
            BG_ALL.Children.Add(Line_02);
            BG_ALL.Children.Add(Line_03);
            BG_ALL.Children.Add(Line_04);
            BG_ALL.Children.Add(Line_05);
            BG_ALL.Children.Add(Line_06);
            BG_ALL.Children.Add(Moveable_Left);
            BG_ALL.Children.Add(Moveable_Right);

            Canvas.SetLeft(Line_01, 0);
            Canvas.SetTop(Line_01, 0);

            Canvas.SetLeft(Line_02, 0);
            Canvas.SetTop(Line_02, 127 / dDPI);

            Canvas.SetLeft(Line_03, 40 / dDPI);
            Canvas.SetTop(Line_03, 165 / dDPI);

            Canvas.SetLeft(Line_04, 40 / dDPI);
            Canvas.SetTop(Line_04, 165 / dDPI);

            Canvas.SetLeft(Line_05, ((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 80) / dDPI);
            Canvas.SetTop(Line_05, 127 / dDPI);

            Canvas.SetLeft(Line_06, ((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 120) / dDPI);
            Canvas.SetTop(Line_06, 0);
            Panel.SetZIndex(Line_05, 2);
            Panel.SetZIndex(Line_06, 2);

            // A held animation pins Line_04's Canvas.Left to 40 / dDPI, so any later move of this
            // line must also be made through an animation.
            dad = new DoubleAnimation(40 / dDPI, new Duration(new TimeSpan(0)));
            Line_04.BeginAnimation(Canvas.LeftProperty, dad);

            Canvas.SetLeft(Moveable_Left, 40 / dDPI);
            Canvas.SetTop(Moveable_Left, 165 / dDPI);

            Canvas.SetLeft(Moveable_Right, 40 / dDPI);
            Canvas.SetTop(Moveable_Right, 165 / dDPI);



            // The central ball sits just after the last shown slot, at n * 76 + 40, with ZIndex 9,
            // the same as the share button and loading indicator. For example, 6 shown balls place
            // it at 496.
            PELRAVELBall.Name = "PELRAVELBall";

            PELRAVELBall.Source = new BitmapImage(new Uri(@"Pack://application:,,,/image\PELRAVEL.png"));
            PELRAVELBall.Width = 75 / dDPI;
            PELRAVELBall.Height = 75 / dDPI;
            PELRAVELBall.Cursor = System.Windows.Input.Cursors.Hand;
            PELRAVELBall.MouseEnter += new MouseEventHandler(PELRAVELBall_MouseEnter);
            PELRAVELBall.MouseLeave += new MouseEventHandler(PELRAVELBall_MouseLeave);
            PELRAVELBall.MouseDown += new MouseButtonEventHandler(PELRAVELBall_MouseDown);
            PELRAVELBall.MouseLeftButtonUp += new MouseButtonEventHandler(PELRAVELBall_MouseLeftButtonUp);
            PELRAVELBall.MouseRightButtonDown += new MouseButtonEventHandler(PELRAVELBall_MouseRightButtonDown);
            PELRAVELBall.DragEnter += new System.Windows.DragEventHandler(PELRAVELBall_DragEnter);

            BG_ALL.Children.Add(PELRAVELBall);
            Canvas.SetLeft(PELRAVELBall, ((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 40) / dDPI);
            Canvas.SetTop(PELRAVELBall, 87 / dDPI);

            Panel.SetZIndex(PELRAVELBall, 9);

            imgBallMouseEnter.Name = "imgBallMouseEnter";
            imgBallMouseEnter.Source = new BitmapImage(new Uri(@"Pack://application:,,,/image\rollover.png"));
            imgBallMouseEnter.Width = 71 / dDPI;
            imgBallMouseEnter.Height = 71 / dDPI;

            imgBallMouseEnter.Visibility = System.Windows.Visibility.Hidden;

            // The rollover image goes into BG, the canvas that holds the balls. It is hidden at
            // Left 0 with ZIndex 0, below the ball parts.
            BG.Children.Add(imgBallMouseEnter);

            Canvas.SetLeft(imgBallMouseEnter, 0);
            Canvas.SetTop(imgBallMouseEnter, 87 / dDPI);
            Panel.SetZIndex(imgBallMouseEnter, 0);

            ShareButton.Name = "ShareButton";
            // The share button starts hidden with its disabled image, under the central ball at
            // top 130. It routes its mouse and drag events to the same handlers as the central
            // ball.
            ShareButton.Source = new BitmapImage(new Uri(@"Pack://application:,,,/image\Share\share_disable.png"));
            ShareButton.Width = 75 / dDPI;
            ShareButton.Height = 35 / dDPI;
            ShareButton.Cursor = System.Windows.Input.Cursors.Hand;
            ShareButton.MouseEnter += new MouseEventHandler(PELRAVELBall_MouseEnter);
            ShareButton.MouseLeave += new MouseEventHandler(PELRAVELBall_MouseLeave);
            ShareButton.MouseDown += new MouseButtonEventHandler(PELRAVELBall_MouseDown);
            ShareButton.MouseLeftButtonUp += new MouseButtonEventHandler(PELRAVELBall_MouseLeftButtonUp);
            ShareButton.DragEnter += new System.Windows.DragEventHandler(PELRAVELBall_DragEnter);
            ShareButton.MouseRightButtonDown += new MouseButtonEventHandler(PELRAVELBall_MouseRightButtonDown);


            BG_ALL.Children.Add(ShareButton);

            Canvas.SetLeft(ShareButton, ((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 40) / dDPI);
            Canvas.SetTop(ShareButton, 130 / dDPI);

            Panel.SetZIndex(ShareButton, 9);
            ShareButton.Visibility = System.Windows.Visibility.Hidden;

            #region "10/4 update"

            // The loading indicator comes from the GIFImage helper. It sits 26 units right of the
            // central ball's left edge, level with the share button, and starts hidden.
            ImageExpenderShareLoading = new GIFImage("Pack://application:,,,/Image\\Share\\Loading\\%.png", 1000000, 8, false);
            ImageExpenderShareLoading.Width = 23 / dDPI;
            ImageExpenderShareLoading.Visibility = System.Windows.Visibility.Hidden;
            Canvas.SetLeft(ImageExpenderShareLoading, (((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 40) + 20 + 6) / dDPI);
            Canvas.SetTop(ImageExpenderShareLoading, 132 / dDPI);
            Panel.SetZIndex(ImageExpenderShareLoading, 9);

            BG_ALL.Children.Add(ImageExpenderShareLoading);
            #endregion

            #region "8/1"
            // The backdrop for the central ball is a 90 x 90 rounded rectangle at 0.6 opacity. It
            // starts 20 units left of the ball's left edge and is hidden at first.
            Rectangle_PELRAVELBall.Name = "Rectangle_PELRAVELBall";
            Rectangle_PELRAVELBall.Width = 90 / dDPI;
            Rectangle_PELRAVELBall.Height = 90 / dDPI;
            Rectangle_PELRAVELBall.RadiusX = 10;
            Rectangle_PELRAVELBall.RadiusY = 10;

            backgroundBrush = new System.Windows.Media.ImageBrush(new BitmapImage(new Uri(@"Pack://application:,,,/image\Share\bg.png")));

            Rectangle_PELRAVELBall.Fill = backgroundBrush;
            Rectangle_PELRAVELBall.Opacity = 0.6;

            Canvas.SetLeft(Rectangle_PELRAVELBall, ((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 40 - 20) / dDPI);
            Canvas.SetTop(Rectangle_PELRAVELBall, 87 / dDPI);
            Rectangle_PELRAVELBall.Visibility = System.Windows.Visibility.Hidden;
            BG_ALL.Children.Add(Rectangle_PELRAVELBall);

            #endregion
            #endregion

            #endregion
            #region "MainGrid Resources Add Value"

            #region"判?顯示數量"
            // Narrowed here to the number of balls actually in view. For example, 5 visible balls
            // from index 0 give 5, and 12 give iMaxCount, 8.
            iShowCount = (iVisibile - iInitIndex > iMaxCount ? iMaxCount : iVisibile - iInitIndex);
            #endregion
            // Resources makes these controls and values available by key. Value-type entries such
            // as iShowCount, iInitIndex and the bool flags are boxed copies taken now, so later
            // changes to the fields do not reach them. Add throws on a key that already exists,
            // while the indexer used for bSetting_1 replaces the entry.
            this.Resources.Add("ShareButton", ShareButton);
            this.Resources.Add("ImageExpenderShareLoading", ImageExpenderShareLoading);
            this.Resources.Add("Rectangle_PELRAVELBall", Rectangle_PELRAVELBall);
            this.Resources.Add("rectangle1", rectangle1);
            this.Resources.Add("rectangle2", rectangle2);
            this.Resources.Add("BG", BG);
            this.Resources.Add("BG_ALL", BG_ALL);
            this.Resources.Add("PELRAVELBall", PELRAVELBall);
            this.Resources.Add("MoveBalls", MoveBalls);
            this.Resources.Add("iShowCount", iShowCount);
            this.Resources.Add("m_contextMenu", m_contextMenu);
            this.Resources.Add("iInitIndex", iInitIndex);
            this.Resources.Add("iVisibile", iVisibile);
            this.Resources.Add("iMovingIndex", iMovingIndex);
            this.Resources["bSetting_1"] = bSetting_1;
            this.Resources.Add("bSetting_2", bSetting_2);
            this.Resources.Add("bSetting_3", bSetting_3);
            this.Resources.Add("bSetting_4", bSetting_4);
            this.Resources.Add("bSetting_5", bSetting_5);
            this.Resources.Add("bSetting_6", bSetting_6);
            this.Resources.Add("Line_01", Line_01);
            this.Resources.Add("Line_02", Line_02);
            this.Resources.Add("Line_03", Line_03);
            this.Resources.Add("Line_04", Line_04);
            this.Resources.Add("Line_05", Line_05);
            this.Resources.Add("Line_06", Line_06);
            this.Resources.Add("Moveable_Left", Moveable_Left);
            this.Resources.Add("Moveable_Right", Moveable_Right);
            this.Resources.Add("ExtraFunction_BG", ExtraFunction_BG);
            this.Resources.Add("bMoving", bMoving);
            this.Resources.Add("bSetting", bSetting);
            this.Resources.Add("ExtraFunction_ALL", ExtraFunction_ALL);
            this.Resources.Add("iNow_Status", iNow_Status);
            this.Resources.Add("Canvas_Name", Canvas_Name);
            this.Resources.Add("bSupportSuperCharger", bSupportSuperCharger);
            // SlideButton is created and added to BG_ALL before it is published, so the resource
            // refers to the instance shown on screen.
            SlideButton = new SlideButton();
            BG_ALL.Children.Add(SlideButton);
            this.Resources.Add("SlideButton", SlideButton);
            this.Resources.Add("bSupportMessageBoxClick", bSupportMessageBoxClick);
            this.Resources.Add("bPELRAVELShare_open", bPELRAVELShare_open);
            this.Resources.Add("bVNConnected", false);

            this.Resources.Add("imgBallMouseEnter", imgBallMouseEnter);

            #region"Button on BG(extend, split button)"
            // SlideButton shares Line_05's left edge, n * 76 + 80, through a held Canvas.Left
            // animation, and it starts hidden at ZIndex 0.
            Canvas.SetLeft(SlideButton, ((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 80) / dDPI);
            Canvas.SetTop(SlideButton, 1 / dDPI);
            dad = new DoubleAnimation(((iVisibile - iInitIndex > iShowCount ? iShowCount : iVisibile - iInitIndex) * 76 + 80) / dDPI, new Duration(new TimeSpan(0)));
            SlideButton.BeginAnimation(Canvas.LeftProperty, dad);
            Panel.SetZIndex(SlideButton, 0);
            SlideButton.Visibility = System.Windows.Visibility.Hidden;
            #endregion

            #region"Name of the function"
            // The name tip starts invisible at opacity 0 and sits behind every other BG_ALL child
            // with ZIndex -1.
            Canvas_Name.Opacity = 0;

            BG_ALL.Children.Add(Canvas_Name);
            Panel.SetZIndex(Canvas_Name, -1);
            System.Windows.Media.SolidColorBrush Mycolor = new SolidColorBrush();
            Mycolor.Color = System.Windows.Media.Color.FromArgb(255, 47, 65, 125);
            Rectangle_Name.Fill = Mycolor;
            Rectangle_Name.Opacity = 0.4;
            Rectangle_Name.RadiusX = 5;
            Rectangle_Name.RadiusY = 5;
            Canvas_Name.Children.Add(Rectangle_Name);
            Rectangle_Name.Width = 250 / dDPI;
            Rectangle_Name.Height = 35 / dDPI;
            TextBlock_Name.TextWrapping = TextWrapping.Wrap;
            Label_Name.Content = TextBlock_Name;
            Label_Name.Opacity = 1;
            Label_Name.Width = 250 / dDPI;
            Label_Name.Foreground = System.Windows.Media.Brushes.White;
            Label_Name.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            // The font size drops from 14 to 12 whenever dDPI is above 1.
            if (dDPI > 1)
            {
                Label_Name.FontSize = 12;
            }
            else
            {
                Label_Name.FontSize = 14;
            }
            Label_Name.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Canvas_Name.Children.Add(Label_Name);
            Canvas_Name.Children.Add(APFunction_BG);
            Canvas.SetLeft(APFunction_BG, 10 / dDPI);
            Canvas.SetTop(APFunction_BG, 25 / dDPI);

            // These timers start ticking once the dispatcher regains control after the
            // constructor: the image refresh every 300 ms and the charger check every second.
            T_ShowNowImage.Tick += new EventHandler(Timer_ShowNowImage);
            T_ShowNowImage.Interval = new TimeSpan(0, 0, 0, 0, 300);
            T_ShowNowImage.Start();

            T_SuperCharger.Tick += new EventHandler(Timer_SuperCharger);
            T_SuperCharger.Interval = new TimeSpan(0, 0, 1);
            T_SuperCharger.Start();

            // The LiveUpdate timer and the 20 ms animation timer T_DragBall are set up but not
            // started here.
            T_LiveUpdate = new DispatcherTimer();
            T_LiveUpdate.Tick += new EventHandler(Timer_LiveUpdate);
            T_LiveUpdate.Interval = new TimeSpan(0, 0, 0, 10);

            T_DragBall.Tick += new EventHandler(Timer_DragBall);
            T_DragBall.Interval = new TimeSpan(0, 0, 0, 0, 20);

            // Tag is set to "1" before ShowNowImage runs once directly, so the first refresh does
            // not wait for a 300 ms tick.
            this.Tag = "1";
            ShowNowImage();
            #endregion
            #endregion

            // The Start field and the using variable are the same object. StandBy runs on it, and
            // the using block then disposes the instance that the field still references.
            Start = new DRAVAVIK.Animation.ClassStart();
            using (DRAVAVIK.Animation.ClassStart c_ClassStart = Start)
            {
                Start.StandBy();
            }

            #region "File scan, sharing, sharing status"
            // Four more one-second timers start here, for file scan, sharing, sharing status and
            // device service.
            T_FileScan.Tick += new EventHandler(Timer_FileScan);
            T_FileScan.Interval = new TimeSpan(0, 0, 1);
            T_FileScan.Start();
            T_Sharing.Tick += new EventHandler(Timer_Sharing);
            T_Sharing.Interval = new TimeSpan(0, 0, 1);
            T_Sharing.Start();
            T_Share_Status.Tick += new EventHandler(Timer_Sharing_Status);
            T_Share_Status.Interval = new TimeSpan(0, 0, 1);
            T_Share_Status.Start();
            T_DeiveceService.Tick += new EventHandler(Timer_DeviceService);
            T_DeiveceService.Interval = new TimeSpan(0, 0, 1);
            T_DeiveceService.Start();
            // ConnectedIPs holds the viewers connected to the remote server's port (the one
            // Setting's RemoteControlInfo shows); RemoteControl stays open while there is one.
            T_VNConnected.Tick += new EventHandler(Timer_VNConnected);
            T_VNConnected.Interval = new TimeSpan(0, 0, 1);
            T_VNConnected.Start();
            // T_CommandCenter gets a new instance with a one-second interval, but it is not
            // started in the constructor.
            T_CommandCenter = new DispatcherTimer();
            T_CommandCenter.Tick += new EventHandler(Timer_CommandCenter);
            T_CommandCenter.Interval = new TimeSpan(0, 0, 0, 1);
            #endregion

            #region "initial PELRAVELShared object"
            // PELRAVELShared_Tip is called the same way for either value of bISRemoteVersion, with
            // ShareButton passed by ref after it has already been placed and published.
            PELRAVELShared = new ClassPELRAVELShared();
            if (bISRemoteVersion)
            {
                PELRAVELShared.PELRAVELShared_Tip(ref ShareButton);
            }
            else
            {
                PELRAVELShared.PELRAVELShared_Tip(ref ShareButton);
            }
            #endregion
        }
        #endregion
    }
}
