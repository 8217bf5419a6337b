/*
 * Builds a drop-target panel over the main window that sorts dropped files into category folders
 * on the current drive and lets the user scroll through and open those folders.
 * ClassPELRAVELShared_Start must run first: CreateFolder creates the folder tree and fills
 * Liststring, and PreClassPELRAVELShared_Init then builds one row per entry, positioned relative
 * to Rectangle_PELRAVELBall. It also starts a width-then-height opening animation and checks
 * whether the sync client is installed and logged in. Drops, arrow scrolling and the brief row
 * animation all share iFolderNum and the parallel row lists. Closing removes the panel, detaches
 * handlers and disposes the instance. SafeSync_State separately maps a registry session status
 * onto the share button's image, carrying state between calls in its ref argument.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using DRAVAVIK.Animation;

namespace DRAVAVIK
{
    /// <summary>
    /// Each instance serves one opening of the panel: Rectangle_PELRAVELBall_Close ends by calling
    /// Dispose, which nulls the element fields and lists, so another opening needs a new instance.
    /// </summary>
    class ClassPELRAVELShared : IDisposable
    {
        #region Object

        /// <summary>
        /// Makes Dispose act only once; it is set even when Dispose runs with false.
        /// </summary>
        private bool isDisposed = false;
        /// <summary>
        /// The ball rectangle is taken from the window resources in Init, and every panel element
        /// is placed at an offset from its Canvas left and top. Its animated size (220 wide, 360
        /// high when fully open) is what Close and the ball's DragLeave test before acting.
        /// </summary>
        Rectangle Rectangle_PELRAVELBall = null;

        /// <summary>
        /// Scroll direction for Timer_btn_UP_Down: true moves the visible window up (iFolderNum
        /// decreases), false moves it down. It is set by entering or pressing an up or down
        /// element, which is identified by its Name.
        /// </summary>
        bool bRectangleShareUP_DropEnter = true;
        /// <summary>
        /// ListRectangle, ListLabel and ListGIFImage are parallel: index i in each is the same row
        /// slot, and Init adds exactly one entry to each for every Liststring entry.
        /// </summary>
        List<System.Windows.Shapes.Rectangle> ListRectangle = new List<System.Windows.Shapes.Rectangle>();
        List<System.Windows.Controls.Label> ListLabel = new List<System.Windows.Controls.Label>();
        /// <summary>
        /// Folder names in display order, filled by CreateFolder. A row shows Liststring[slot +
        /// iFolderNum], so this list, not the rows, decides which folder a slot opens or receives.
        /// </summary>
        List<String> Liststring = new List<string>();
        /// <summary>
        /// One animated overlay per row slot. SharedFolder_playpng shows one of them after a drop,
        /// and ListGIFImage_Close hides all of them.
        /// </summary>
        List<GIFImage> ListGIFImage = new List<GIFImage>();
        Image ButtonClose = new Image();
        Rectangle RectangleShareUP = new Rectangle();
        Rectangle RectangleShareDown = new Rectangle();
        /// <summary>
        /// Repeating 300 ms timer. Each tick scrolls one row while an arrow is hovered during a
        /// drag or held with the mouse.
        /// </summary>
        DispatcherTimer T_RectangleShareDropEnter = new DispatcherTimer();
        Image ImgShareUP = new Image();
        Image ImgShareDown = new Image();
        /// <summary>
        /// Index in Liststring of the folder shown in the first row slot. It is -1 before Start, 0
        /// after Start, and scrolling keeps it between 0 and Liststring.Count - 5.
        /// </summary>
        int iFolderNum = -1;
        /// <summary>
        /// Set when an arrow element is pressed and cleared by each scroll step. If the mouse is
        /// released before the first tick, it makes the release perform one step.
        /// </summary>
        bool bTimer_btn_UP_Down = false;
        /// <summary>
        /// Drives the row animation. With a 1200 ms interval and the two-tick rule in
        /// Timer_SharedFolder_Tick, an overlay stays visible for about 2.4 seconds after a drop.
        /// </summary>
        DispatcherTimer Timer_SharedFolder = new DispatcherTimer();
        /// <summary>
        /// The last message box opened by SafeSync_State. It is closed before a new one is shown,
        /// so at most one is open from this path.
        /// </summary>
        PELRAVELMessageBox Messagebox = null;
        /// <summary>
        /// Holds every element the panel creates. Init adds it to the BG_ALL canvas, and Close
        /// removes it and clears its children.
        /// </summary>
        Canvas Canvas_PELRAVELShared = new Canvas();
        /// <summary>
        /// Copy of Main_Window.bISRemoteVersion, refreshed in Init and in SafeSync_State.
        /// </summary>
        bool bRemote = false;
        /// <summary>
        /// Set to false when an overlay starts and to true on the timer's first tick, so that only
        /// the second tick hides the overlay.
        /// </summary>
        bool bTimer_SharedFolder_Tick = false;

        /// <summary>
        /// Step of the opening animation handled by Storyboard_Animation: 0 means the width has
        /// finished, 1 means the height has finished.
        /// </summary>
        int iStoryboard_Animation = 0;
        #endregion

        #region System.Object

        public ClassPELRAVELShared()
        {

        }

        ~ClassPELRAVELShared()
        {
            // The finalizer calls the same release path that explicit disposal uses.
            Dispose(true);
        }

        /// <summary>
        /// On the first call with Diposing true, drops the references to the row lists, arrows,
        /// close button and panel canvas, resets iFolderNum to -1 and forces a collection.
        /// ListGIFImage, Timer_SharedFolder and Rectangle_PELRAVELBall keep their references. Close
        /// detaches the timer and ball handlers before it calls this method.
        /// </summary>
        protected virtual void Dispose(bool Diposing)
        {
            if (this.isDisposed == false)
            {
                if (Diposing == true)
                {
                    ListRectangle = null;
                    ListLabel = null;
                    Liststring = null;
                    RectangleShareUP = null;
                    RectangleShareDown = null;
                    T_RectangleShareDropEnter = null;
                    ButtonClose = null;
                    iFolderNum = -1;
                    ImgShareUP = null;
                    ImgShareDown = null;
                    Canvas_PELRAVELShared = null;




                    GC.Collect(1);
                    GC.WaitForPendingFinalizers();
                }
            }
            this.isDisposed = true;
        }

        /// <summary>
        /// Explicit disposal releases the instance and suppresses the finalizer, so the release
        /// path does not run again at collection.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region "public sub"
        /// <summary>
        /// The order matters. CreateFolder fills Liststring, which Init iterates to build the rows
        /// and which its animation steps index. iFolderNum is set to 0 only afterwards, so
        /// scrolling starts at the first folder.
        /// </summary>
        public void ClassPELRAVELShared_Start()
        {
            CreateFolder();
            PreClassPELRAVELShared_Init();
            iFolderNum = 0;
        }

        /// <summary>
        /// The caller passes back the value this method returned last time, and the method uses it
        /// to tell repeated states apart. Trace: session "3" with previous "0" shows the connecting
        /// image and returns "3". The next "3" hides the button, shows the loading GIF and returns
        /// "31". Later "3" calls keep "31". Session "4" with "31" shows the finished image and a
        /// message and returns "41". The next "4" shows the enabled image and returns "4".
        /// </summary>
        public void SafeSync_State(ref string sSharing_Status)
        {


            if (Application.Current == null)
            {
                Application.Current.MainWindow.Close();
                return;
            }

            // A missing key or value leaves this at "0", which selects the disabled image.
            string sessionStatus = "0";

            string sPng = null;
            string sPngOver = null;
            string sPngDown = null;
            bRemote = DRAVAVIK.Main_Window.bISRemoteVersion;
            Image Share = (Image)Application.Current.MainWindow.Resources["ShareButton"];
            GIFImage gifShare = (GIFImage)Application.Current.MainWindow.Resources["ImageExpenderShareLoading"];
            Canvas bg_all = (Canvas)Application.Current.MainWindow.Resources["BG_ALL"];
            SlideButton btn = (SlideButton)Application.Current.MainWindow.Resources["SlideButton"];
            int iShowCount = (int)Application.Current.MainWindow.Resources["iShowCount"];

            // OpenSubKey returns null when the key is absent, so every read below checks for null
            // first.
            RegistryKey reg_key_Humyo = Registry.CurrentUser.OpenSubKey("Software\\Humyo\\RFRA");
            string sTipState = "0";

            string path = null;
            Class_Lang Lang = new Class_Lang();

            DRAVAVIK.Animation.ClassMouseOver MouseOver = new DRAVAVIK.Animation.ClassMouseOver();
            double screenDPI = MouseOver.DPIGet();
            MouseOver = null;
            // The working-area edges are divided by the DPIGet value so that they are in the same
            // units as the divided offsets used for message-box placement below.
            double workingLeft = System.Windows.Forms.SystemInformation.WorkingArea.Left / screenDPI;
            double workingRight = System.Windows.Forms.SystemInformation.WorkingArea.Right / screenDPI;
            if (reg_key_Humyo != null && reg_key_Humyo.GetValue("sessionStatus") != null)
            {
                sessionStatus = reg_key_Humyo.GetValue("sessionStatus").ToString();
            }


            // "0", "1" and any unknown value give share_disable, and "3" gives share_connecting.
            // "4" gives share_finish only when the previous call returned "3"; otherwise it gives
            // share_enable.
            switch (sessionStatus)
            {
                case "0":
                    path = "share_disable";
                    break;
                case "1":
                    path = "share_disable";
                    break;
                case "3":
                    path = "share_connecting";

                    break;
                case "4":
                    if (sSharing_Status == "3")
                    {
                        path = "share_finish";
                    }
                    else
                    {
                        path = "share_enable";
                    }
                    break;
                default:
                    path = "share_disable";
                    break;
            }

            if (sessionStatus == "3")
            {
                // The pack URI builds the image path from the chosen name, for example
                // image\Share\share_connecting.png.
                Share.Source = new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\" + path + ".png"));

                // A second consecutive "3" replaces the static icon with the loading GIF and turns
                // the session value into "31". The write-back below then keeps "31" for as long as
                // the session stays at "3".
                if (sSharing_Status == "3")
                {
                    Share.Visibility = Visibility.Hidden;

                    if (bRemote)
                    {
                        gifShare.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gifShare.Visibility = Visibility.Visible;
                    }


                    btn.Visibility = Visibility.Visible;
                    btn.Slider.Visibility = Visibility.Visible;
                    sessionStatus = "31";
                }
            }
            else if (sessionStatus == "4" && sSharing_Status == "31")
            {
                gifShare.Visibility = Visibility.Hidden;

                if (bRemote)
                {
                    Share.Visibility = Visibility.Visible;
                }
                else
                {
                    Share.Visibility = Visibility.Visible;
                }
                path = "share_finish";
                Share.Source = new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\" + path + ".png"));
                btn.Visibility = Visibility.Visible;
                btn.Slider.Visibility = Visibility.Visible;

                if (Messagebox != null)
                {
                    Messagebox.Close();
                }

                Messagebox = new PELRAVELMessageBox(Lang.sLangGetString("IDS_MessageBox7"), 4);
                Messagebox.Top = 250 / screenDPI;
                // When iShowCount is 8, the box is aligned with the left of BG_ALL. Otherwise it
                // is centred: for a working area from 0 to 1920 with DPIGet 1, the left is (1920 -
                // 0 - 754) / 1 / 2 = 583.
                if (iShowCount == 8)
                {
                    Messagebox.Left = Canvas.GetLeft(bg_all);
                }
                else
                {
                    Canvas.SetLeft(Messagebox, (workingRight - workingLeft - 754) / screenDPI / 2);
                }
                // "41" differs from "31", so the next "4" call takes the default branch and does
                // not open the message again.
                sessionStatus = "41";

                Messagebox.Show();
                Share.Source = new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\" + path + ".png"));
            }
            else
            {

                Share.Source = new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\" + path + ".png"));
                gifShare.Visibility = Visibility.Hidden;

                if (bRemote)
                {
                    Share.Visibility = Visibility.Visible;
                }
                else
                {
                    Share.Visibility = Visibility.Visible;
                }
            }

            // Writes the state back to the caller. The "31" marker survives repeated "3" sessions;
            // every other case returns the session value, which is possibly the "31" or "41" set
            // above.
            if (sSharing_Status == "31" && sessionStatus == "3")
            {
                sSharing_Status = "31";
            }
            else
            {
                sSharing_Status = sessionStatus;
            }


        }

        /// <summary>
        /// When the flag is true, builds the state legend tooltip onto the share button and stores
        /// the button back in the window resources. When it is false, clears the ball image's
        /// tooltip, so a later call with true can attach a new one.
        /// </summary>
        public void Change_to_TrendMicroSafeSync(bool bISTrendMicroSafeSync)
        {
            Image Share;
            if (bISTrendMicroSafeSync)
            {
                Share = (Image)Application.Current.MainWindow.Resources["ShareButton"];
                PELRAVELShared_Tip(ref Share);
                Application.Current.MainWindow.Resources["ShareButton"] = Share;

            }
            else
            {
                Image PELRAVELBall = (Image)Application.Current.MainWindow.Resources["PELRAVELBall"];
                PELRAVELBall.ToolTip = null;
                Application.Current.MainWindow.Resources["PELRAVELBall"] = PELRAVELBall;
            }

        }
        /// <summary>
        /// Returns true as soon as the uninstall registry entry's UninstallString names an existing
        /// file. Otherwise it checks the client executable under Program Files. A key or value that
        /// is missing only skips the first check.
        /// </summary>
        public bool Share_TrendMicroSafeSync_IsInstall()
        {
            bool bPass = false;


            String location = Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Trend Micro SafeSync\\HrfsClient.exe";

            RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\HFRS_is1");
            String sUninstallString = "";

            //確認安裝
            if (key != null && key.GetValue("UninstallString") != null)
            {
                sUninstallString = key.GetValue("UninstallString").ToString();
                if (sUninstallString != null)
                {
                    // File.Exists is given the stored value as it is, so only a value that is a
                    // plain path to an existing file passes here; any other value falls through to
                    // the executable check.
                    if (File.Exists(sUninstallString))
                    {
                        bPass = true;
                        return bPass;

                    }
                }
            }
            // On a 64-bit system the Program Files (x86) part of the path is replaced, so a
            // process that receives the x86 folder still checks the native Program Files folder.
            // For example, C:\Program Files (x86)\...\HrfsClient.exe becomes C:\Program
            // Files\...\HrfsClient.exe.
            if (Environment.Is64BitOperatingSystem)
            {
                location = location.Replace("Program Files (x86)", "Program Files");
            }

            if (File.Exists(location))
            {
                bPass = true;
            }

            return bPass;
        }

        /// <summary>
        /// Adds content to a canvas the caller supplies and already shows: a grey message label and
        /// an install button, both placed at offsets divided by the DPIGet value. The button's
        /// click is wired to the installer handler below.
        /// </summary>
        public void Share_TrendMicroSafeSyncNotInstall_Show_Msg(ref Canvas Messagebox)
        {
            Canvas Canvas_Content = new Canvas();
            Class_Lang Lang = new Class_Lang();
            DRAVAVIK.Animation.ClassMouseOver MouseOver = new DRAVAVIK.Animation.ClassMouseOver();
            double screenDPI = MouseOver.DPIGet();
            MouseOver = null;
            System.Windows.Controls.Label lblMessage1 = new System.Windows.Controls.Label();
            lblMessage1.Content = Lang.sLangGetString("IDS_MessageBox10"); /* Label Name*/
            lblMessage1.Height = 30;
            lblMessage1.Width = 507;
            SolidColorBrush scb = new SolidColorBrush();
            scb.Color = Color.FromArgb(255, 112, 112, 112);
            lblMessage1.Foreground = scb;

            lblMessage1.FontSize = 14;
            lblMessage1.FontWeight = FontWeight.FromOpenTypeWeight(500);
            lblMessage1.HorizontalContentAlignment = HorizontalAlignment.Left;
            lblMessage1.FontFamily = new System.Windows.Media.FontFamily("Arial");

            Canvas_Content.Children.Add(lblMessage1);
            Canvas.SetTop(lblMessage1, 51 / screenDPI);
            Canvas.SetLeft(lblMessage1, 100 / screenDPI);

            ImageButton Image_SafeSync_Download = new ImageButton(Lang.sLangGetString("IDS_SafeSync"), 210,24);
              Canvas_Content.Children.Add(Image_SafeSync_Download);

            Canvas.SetTop(Image_SafeSync_Download, 100 / screenDPI);
            Canvas.SetLeft(Image_SafeSync_Download, 420 / screenDPI);
            // The second SetLeft replaces the first, so the button ends up at 320 divided by
            // DPIGet.
            Canvas.SetLeft(Image_SafeSync_Download, 320 / screenDPI);

            Canvas.SetLeft(Canvas_Content, 0);
            Canvas.SetTop(Canvas_Content, 0);

            Messagebox.Children.Add(Canvas_Content);

            Image_SafeSync_Download.MouseLeftButtonUp+=new MouseButtonEventHandler(Image_SafeSync_Install_MouseLeftButtonUp);
        }
        /// <summary>
        /// Runs setup.exe from \PELRAVEL\SafeSync on the root of the drive holding the current
        /// directory. If that file is absent, it opens a fixed download address through a helper
        /// class instead.
        /// </summary>
        void Image_SafeSync_Install_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string exepath = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + "\\PELRAVEL\\SafeSync\\setup.exe";

            if (System.IO.File.Exists(exepath))
            {

                Process.Start(exepath);
            }
            else
            {

                DRAVAVIK.Class.Class_GoogleChrome.Open_WebSide("http://liveupdate.example/autobios/DVD/UTILITY/OTHER/SafeSync/SUtility.exe");
            }
        }
        /// <summary>
        /// Treats the user as logged in when the Login value under the RFRA CurrentUser key exists
        /// and is not empty.
        /// </summary>
        bool Share_TrendMicroSafeSync_IsLogin()
        {
            bool bPass = false;

            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Humyo\\RFRA\\CurrentUser");
            String sDefaultEmail = null;

            if (key != null && key.GetValue("Login") != null)
            {
                sDefaultEmail = key.GetValue("Login").ToString();
                if (sDefaultEmail != null && sDefaultEmail != "")
                {
                    bPass = true;
                }

            }
            return bPass;
        }
       
        /// <summary>
        /// Builds a 200 by 165 grey tooltip that lists four states, each as an icon with a text
        /// label: three static share images and one animated loading image. The tooltip is attached
        /// to both the ball image and the given button only when the ball has no tooltip yet, so
        /// repeated calls leave the first tooltip in place.
        /// </summary>
        public void PELRAVELShared_Tip(ref Image ShareButton)
        {
            Class_Lang Lang = new Class_Lang();
            Canvas TooltipCanvas = new Canvas();
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();
            System.Windows.Controls.Label label = new System.Windows.Controls.Label();
            List<System.Windows.Controls.Image> ListImg = new List<System.Windows.Controls.Image>();
            List<System.Windows.Controls.Label> ListLable = new List<System.Windows.Controls.Label>();
            List<String> listPath = new List<string>();
            GIFImage gifLoading = null;

            DRAVAVIK.Animation.ClassMouseOver MouseOver = new DRAVAVIK.Animation.ClassMouseOver();
            double screenDPI = MouseOver.DPIGet();
            MouseOver = null;
            double workingLeft = System.Windows.Forms.SystemInformation.WorkingArea.Left / screenDPI;
            double workingRight = System.Windows.Forms.SystemInformation.WorkingArea.Right / screenDPI;

            TooltipCanvas.Children.Add(new System.Windows.Controls.Label()
            {
                Content = "Tips",
                Foreground = System.Windows.Media.Brushes.White,
                FontSize = 16
            });
            TooltipCanvas.Height = 165;
            TooltipCanvas.Width = 200;
            TooltipCanvas.Background = new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color()
            {
                A = 255,
                R = (byte)(180),
                G = (byte)(180),
                B = (byte)(180),
              
            });
            listPath.Add("share_disable");
            listPath.Add("share_enable");
            listPath.Add("share_finish");
            
            // Four rows, 35 units apart. Rows 0 to 2 hold static images at top 20, 55 and 90, and
            // row 3 holds the loading animation at top 25 + 105 = 130. ListImg only ever has three
            // entries, and it is indexed only inside the i < 3 branch.
            for (int i = 0; i < 4; i++)
            {

                if (i < 3)
                {
                    img = new System.Windows.Controls.Image();
                    img.Source = new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\" + listPath[i] + ".png"));
                    img.Width = 75;
                    img.Height = 35;
                    ListImg.Add(img);
                    TooltipCanvas.Children.Add(ListImg[i]);
                    Canvas.SetLeft(ListImg[i], 0);
                    Canvas.SetTop(ListImg[i], 20 + 35 * i);
                }
                else
                {
                    gifLoading = new GIFImage("Pack://application:,,,/Image\\Share\\Loading\\%.png", 1000000, 8, false);
                    gifLoading.Width = 75;
                    gifLoading.Height = 35;
                    Canvas.SetLeft(gifLoading, 3);
                    Canvas.SetTop(gifLoading, 25 + 35 * i);
                    TooltipCanvas.Children.Add(gifLoading);
                }

                // Every label first gets the same placeholder text and is positioned beside its
                // row at top 23 + 35 * i. The real text is assigned after the loop.
                label = new System.Windows.Controls.Label();
                label.Height = 30;
                label.Width = 100;
                label.FontSize = 12;
                label.Content = Lang.sLangGetString("IDS_Sharedstate_Connecting");
                ListLable.Add(label);
                TooltipCanvas.Children.Add(ListLable[i]);
                Canvas.SetLeft(ListLable[i], 75);
                Canvas.SetTop(ListLable[i], 23 + 35 * i);

            }
            
            // The texts are assigned by position, so they must stay in the same order as the
            // images above.
            ListLable[0].Content = Lang.sLangGetString("IDS_Sharedstate_Disconnect");

            ListLable[1].Content = Lang.sLangGetString("IDS_Sharedstate_Connecting");

            ListLable[2].Content = Lang.sLangGetString("IDS_Sharedstate_finish");
            ListLable[3].Content = Lang.sLangGetString("IDS_Sharedstate_Sync");


            Image image = (Image)(Application.Current.MainWindow.Resources["PELRAVELBall"]);
            var tooltip = new System.Windows.Controls.ToolTip();
            tooltip.Background = new System.Windows.Media.SolidColorBrush(new System.Windows.Media.Color()
            {
                A = 255,
                R = (byte)(180),
                G = (byte)(180),
                B = (byte)(180),
                
            });
            tooltip.Content = TooltipCanvas;
            // The check is made on the ball image only. If the ball already has a tooltip, the
            // button receives nothing either.
            if (image.ToolTip == null)
            {

                image.ToolTip = tooltip;
                ShareButton.ToolTip = tooltip;

            }


        }

        /// <summary>
        /// Returns true when the user had to be prompted. If the client is not installed, it shows
        /// the install box and greys rectangle2. If the client is installed but not logged in, it
        /// shows a login message and then starts the client. It returns false when the client is
        /// installed and logged in. In both prompted cases the slide button is hidden only when
        /// iShowCount is 0.
        /// </summary>
        public bool Trend_Micro_SafeSync_Message()
        {
            DRAVAVIK.Animation.ClassMouseOver MouseOver = new DRAVAVIK.Animation.ClassMouseOver();
            double screenDPI = MouseOver.DPIGet();
            Class_Lang Lang = new Class_Lang();
            bool bReturn = false;
            string path = "";

            double workingLeft = System.Windows.Forms.SystemInformation.WorkingArea.Left / screenDPI;
            double workingRight = System.Windows.Forms.SystemInformation.WorkingArea.Right / screenDPI;
            int iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
            if (!Share_TrendMicroSafeSync_IsInstall())
            { 
                PELRAVELMessageBox Messagebox = new PELRAVELMessageBox(2);
                // Centres the 684 + 70 unit wide box. For a working area from 0 to 1920 with
                // DPIGet 1, the left is (1920 - 754) / 1 / 2 = 583.
                Canvas.SetLeft(Messagebox, (workingRight - workingLeft - (684 / screenDPI + 70 / screenDPI)) / screenDPI / 2);
                SlideButton btn = (SlideButton)Application.Current.MainWindow.FindResource("SlideButton");
                if (iShowCount == 0)
                {
                    btn.Visibility = Visibility.Hidden;
                }
                else
                {
                    btn.Visibility = Visibility.Visible;
                }

               // The changed button is stored back in the window resources under the same key.
               Application.Current.MainWindow.Resources["SlideButton"]=btn;

               Rectangle rectangle2 = (Rectangle)Application.Current.MainWindow.FindResource("rectangle2");
               rectangle2.Fill = Brushes.Gray;


                Messagebox.Top = 250 / screenDPI;
                Messagebox.Visibility = Visibility.Visible;
                bReturn = true;
            }
            else
            {
                if (!Share_TrendMicroSafeSync_IsLogin())
                {
                    SlideButton btn = (SlideButton)Application.Current.MainWindow.FindResource("SlideButton");
                    if (iShowCount == 0)
                    {
                        btn.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        btn.Visibility = Visibility.Visible;
                    }
                   
                    // MessageBox.Show blocks until the user closes it, so the client is started
                    // only after the message has been dismissed.
                    MessageBox.Show(Lang.sLangGetString("IDS_MessageBox12"), "PELRAVEL SUITE");
                    Application.Current.MainWindow.Resources["SlideButton"] = btn;
                    path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Trend Micro SafeSync\\HrfsClient.exe";
                  
                    if (Environment.Is64BitOperatingSystem)
                    {
                        path = path.Replace("Program Files (x86)", "Program Files");
                    }

                    // The client is started with the /drive argument, without a window and with
                    // its standard streams redirected, but only if the executable exists. The
                    // method returns true either way.
                    if (File.Exists(path))
                    {
                      
                        Process Process_TrendMicroSafeSync_share = new Process();
                        Process_TrendMicroSafeSync_share.StartInfo.FileName = path;
                        Process_TrendMicroSafeSync_share.StartInfo.Arguments = " /drive";  //引數
                        Process_TrendMicroSafeSync_share.StartInfo.UseShellExecute = false;
                        Process_TrendMicroSafeSync_share.StartInfo.RedirectStandardInput = true;
                        Process_TrendMicroSafeSync_share.StartInfo.RedirectStandardOutput = true;
                        Process_TrendMicroSafeSync_share.StartInfo.RedirectStandardError = true;
                        Process_TrendMicroSafeSync_share.StartInfo.CreateNoWindow = true;//不跳出cmd視窗
                        Process_TrendMicroSafeSync_share.Start();

                      
                    }

                    bReturn = true;
                }
            }
            return bReturn;
        }


        #endregion

        #region "private Sub"
        /// <summary>
        /// Requires CreateFolder to have filled Liststring. It builds one row per folder, although
        /// the opening animation shows only five; scrolling later changes label text, not row
        /// positions. Rows start at top + 43 and are 56 high, so five rows end at 43 + 5 * 56 =
        /// 323, where the down arrow is placed.
        /// </summary>
        void PreClassPELRAVELShared_Init()//Start
        {
            DoubleAnimation Movedoubleanimation = null;
            Rectangle rectangle = null;
            System.Windows.Controls.Label label = null;
            ImageSource imgSource = null;
            Class_Lang Lang = new Class_Lang();
            Canvas bg_all = null;
            bRemote = DRAVAVIK.Main_Window.bISRemoteVersion;
            bg_all = (Canvas)Application.Current.MainWindow.FindResource("BG_ALL");
            Rectangle_PELRAVELBall = (Rectangle)Application.Current.MainWindow.FindResource("Rectangle_PELRAVELBall");
            // The panel canvas is added to BG_ALL here, and Close removes it again.
            bg_all.Children.Add(Canvas_PELRAVELShared);
            // rectangle2 is shown in grey while the panel is open. Its Drop event is wired to a
            // handler that closes the panel.
            Rectangle r = (Rectangle)Application.Current.MainWindow.FindResource("rectangle2");
             r.Fill =Brushes.Gray;
             r.Visibility=System.Windows.Visibility.Visible;
            r.Drop+=new DragEventHandler(rectangle2_DragEnter);
            double left = Canvas.GetLeft(Rectangle_PELRAVELBall);
            double top = Canvas.GetTop(Rectangle_PELRAVELBall);



            // The close button sits at the ball's top-right corner (left + 178, top + 1), above
            // the other elements. It stays hidden until the second step of the opening animation.
            ButtonClose.Height = 42;
            ButtonClose.Width = 42;
            imgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png"));
            ButtonClose.Source = imgSource;
            ButtonClose.MouseEnter += new MouseEventHandler(Button_Close_MouseEnter);
            ButtonClose.MouseLeave += new MouseEventHandler(Button_Close_MouseLeave);
            ButtonClose.MouseDown += new MouseButtonEventHandler(Button_Close_MouseDown);
            ButtonClose.MouseUp += new MouseButtonEventHandler(Button_Close_MouseUp);
          

            // A drop on the close button is sorted by extension, the same as a drop on the arrows
            // or the ball.
            ButtonClose.Drop += new DragEventHandler(RectangleShareUP_Drop);
            ButtonClose.DragEnter += new DragEventHandler(ButtonClose_DragEnter);
            ButtonClose.Name = "PELRAVELShared_Exit";
            Canvas_PELRAVELShared.Children.Add(ButtonClose);
            Canvas.SetLeft(ButtonClose, left+ 178);
            Canvas.SetTop(ButtonClose, top +1);
            Panel.SetZIndex(ButtonClose, 1);
            ButtonClose.Visibility = Visibility.Hidden;



            // The up arrow is 34 by 34 at left + 94, top + 5. It starts hidden because iFolderNum
            // begins at 0, where there is nothing above to scroll to.
            ImageBrush imgUp = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\UP_arrow.png")));

            // setup first state
            RectangleShareUP.Height = 34;
            RectangleShareUP.Width = 34;
            RectangleShareUP.Fill = imgUp;
            RectangleShareUP.RadiusX = 10;
            RectangleShareUP.RadiusY = 10;
            Canvas_PELRAVELShared.Children.Add(RectangleShareUP);
            Canvas.SetLeft(RectangleShareUP, left  + 94);
            Canvas.SetTop(RectangleShareUP, top  + 5);
            RectangleShareUP.Visibility = Visibility.Hidden;
            RectangleShareUP.Name = "RectangleShareUP";
            RectangleShareUP.Tag = "-1";
            RectangleShareUP.DragEnter += new DragEventHandler(RectangleShareUP_DragEnter);
            RectangleShareUP.DragLeave += new DragEventHandler(RectangleShareUP_DragLeave);
            RectangleShareUP.Drop += new DragEventHandler(RectangleShareUP_Drop);
            RectangleShareUP.MouseLeftButtonDown += new MouseButtonEventHandler(RectangleShareUP_MouseLeftButtonDown);
            // Every arrow element uses the same press and release handlers, which find the
            // direction from the sender's Name.
            RectangleShareUP.MouseLeftButtonUp += new MouseButtonEventHandler(RectangleShareDown_MouseLeftButtonUp);


            // The up strip is 220 wide, the same width as the fully opened ball, and lies along
            // the panel's top edge.
            imgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Share\\UP_area.png"));
            ImgShareUP.Height = 18;
            ImgShareUP.Width = 220;
            ImgShareUP.Source = imgSource;
            Canvas_PELRAVELShared.Children.Add(ImgShareUP);
            Canvas.SetLeft(ImgShareUP, left + 1);
            Canvas.SetTop(ImgShareUP, top + 1);
            ImgShareUP.Visibility = Visibility.Hidden;
            ImgShareUP.Name = "ImgShareUP";
            ImgShareUP.Tag = "-1";
            ImgShareUP.DragEnter += new DragEventHandler(RectangleShareUP_DragEnter);
            ImgShareUP.DragLeave += new DragEventHandler(RectangleShareUP_DragLeave);
            ImgShareUP.Drop += new DragEventHandler(RectangleShareUP_Drop);
            ImgShareUP.MouseLeftButtonDown += new MouseButtonEventHandler(RectangleShareUP_MouseLeftButtonDown);
            ImgShareUP.MouseLeftButtonUp += new MouseButtonEventHandler(RectangleShareDown_MouseLeftButtonUp);

            // The down arrow is at top + 323, and the down strip at top + 342 is 18 high, so the
            // strip ends at 360, the ball's full height.
            ImageBrush imgDown = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\Down_arrow.png")));
            RectangleShareDown.Height = 34;
            RectangleShareDown.Width = 34;
            RectangleShareDown.Fill = imgDown;
            RectangleShareDown.RadiusX = 10;
            RectangleShareDown.RadiusY = 10;
            Canvas_PELRAVELShared.Children.Add(RectangleShareDown);
            Canvas.SetLeft(RectangleShareDown, left +94);
            Canvas.SetTop(RectangleShareDown, top + 323);
            RectangleShareDown.Visibility = Visibility.Hidden;
            RectangleShareDown.Name = "RectangleShareDown";
            RectangleShareDown.Tag = "-1";
            RectangleShareDown.DragEnter += new DragEventHandler(RectangleShareUP_DragEnter);
            RectangleShareDown.DragLeave += new DragEventHandler(RectangleShareUP_DragLeave);
            RectangleShareDown.Drop += new DragEventHandler(RectangleShareUP_Drop);
            RectangleShareDown.MouseLeftButtonDown += new MouseButtonEventHandler(RectangleShareUP_MouseLeftButtonDown);
            RectangleShareDown.MouseLeftButtonUp += new MouseButtonEventHandler(RectangleShareDown_MouseLeftButtonUp);


            imgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Share\\Down_area.png"));
            ImgShareDown.Height = 18;
            ImgShareDown.Width = 220;
            ImgShareDown.Source = imgSource;
            Canvas_PELRAVELShared.Children.Add(ImgShareDown);
            Canvas.SetLeft(ImgShareDown, left + 1);
            Canvas.SetTop(ImgShareDown, top + 342);
            ImgShareDown.Visibility = Visibility.Hidden;
            ImgShareDown.Name = "ImgShareDown";
            ImgShareDown.Tag = "-1";
            ImgShareDown.DragEnter += new DragEventHandler(RectangleShareUP_DragEnter);
            ImgShareDown.DragLeave += new DragEventHandler(RectangleShareUP_DragLeave);
            ImgShareDown.Drop += new DragEventHandler(RectangleShareUP_Drop);
            ImgShareDown.MouseLeftButtonDown += new MouseButtonEventHandler(RectangleShareUP_MouseLeftButtonDown);
            ImgShareDown.MouseLeftButtonUp += new MouseButtonEventHandler(RectangleShareDown_MouseLeftButtonUp);


            GIFImage img = null;
            ImageBrush imgDefault = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\file_default.png")));
            for (int i = 0; i < Liststring.Count; i++)
            {
                rectangle = new Rectangle();
                label = new System.Windows.Controls.Label();
                rectangle.Height = 56;
                rectangle.Width = 68;
                rectangle.RadiusX = 10;
                rectangle.RadiusY = 10;
                // The tag holds the row slot as a string. Handlers parse it and add iFolderNum to
                // find the folder.
                rectangle.Tag = i + "";
                rectangle.Fill = imgDefault;
                Canvas.SetLeft(rectangle, left + 32);
                Canvas.SetTop(rectangle, top + 43 + i * 56);
                Panel.SetZIndex(rectangle, 2);
                rectangle.Visibility = Visibility.Hidden;
                ListRectangle.Add(rectangle);
                rectangle.Drop += new DragEventHandler(RectangleTemp_Drop);
                rectangle.DragEnter += new DragEventHandler(RectangleTemp_DragEnter);
                rectangle.DragLeave += new DragEventHandler(RectangleTemp_DragLeave);
                // DragOver uses the enter handler, so the highlight is applied again while a drag
                // moves across the row.
                rectangle.DragOver += new DragEventHandler(RectangleTemp_DragEnter);
                rectangle.MouseLeftButtonDown += new MouseButtonEventHandler(RectangleTemp_MouseLeftButtonDown);
                rectangle.MouseLeftButtonUp += new MouseButtonEventHandler(RectangleTemp_MouseLeftButtonUp);

                label.Height = 23;
                label.Width = 99;
                label.Tag = i + "";
                label.FontSize = 12;
                label.FontFamily = new System.Windows.Media.FontFamily("Arial");
                label.Foreground = Brushes.White;
                label.Background = Brushes.Transparent;
                Canvas.SetLeft(label, left + 100);
                Canvas.SetTop(label, top + 60 + i * 56);
                Panel.SetZIndex(label, 2);
                label.Visibility = Visibility.Hidden;
                ListLabel.Add(label);


                // Names longer than 10 characters are shown as their first 10 characters followed
                // by " ...": "Photographs" (11 characters) becomes "Photograph ...".
                // Timer_btn_UP_Down repeats this rule, and RectangleShareUP_Drop matches labels
                // against it.
                if (Liststring[i].Length > 10)
                {
                    ListLabel[i].Content = Liststring[i].Substring(0, 10) + " ...";
                }
                else
                {
                    ListLabel[i].Content = Liststring[i];
                }
                
                label.Drop += new DragEventHandler(RectangleTemp_Drop);
                label.DragEnter += new DragEventHandler(RectangleTemp_DragEnter);
                label.DragLeave += new DragEventHandler(RectangleTemp_DragLeave);
                label.DragOver += new DragEventHandler(RectangleTemp_DragEnter);
                label.MouseLeftButtonUp += new MouseButtonEventHandler(RectangleTemp_MouseLeftButtonUp);
                label.MouseLeftButtonDown += new MouseButtonEventHandler(RectangleTemp_MouseLeftButtonDown);


                // Each row gets a hidden animated overlay. SharedFolder_playpng moves it onto its
                // row when it is played.
                img = new GIFImage("Pack://application:,,,/Image\\Share\\Sharedfolderpng\\%.png", 1000000, 12, false);
                img.Width = 32;
                img.Height = 32;
                img.Visibility = Visibility.Hidden;
                Canvas.SetLeft(img, left + 26);
                // Z-index 3 keeps the overlay above the rectangle and label, which use 2, even
                // though the overlay is added to the canvas before them.
                Panel.SetZIndex(img, 3);

                Canvas.SetTop(img, top + 15);
                Canvas.SetLeft(img, left + 26);

                Canvas_PELRAVELShared.Children.Add(img);
                ListGIFImage.Add(img);


                Canvas_PELRAVELShared.Children.Add(rectangle);
                Canvas_PELRAVELShared.Children.Add(label);

            }

            // Close sets this back to 0.
            Rectangle_PELRAVELBall.Opacity = 1;

            Rectangle_PELRAVELBall.DragLeave += new DragEventHandler(Rectangle_PELRAVELBall_DragLeave);
            Rectangle_PELRAVELBall.Drop += new DragEventHandler(RectangleShareUP_Drop);


            // The ball grows to 220 wide over one second. Its Completed event starts step 0 of
            // Storyboard_Animation, which grows the height to 360 over one second, and step 1 then
            // shows the controls.
            Movedoubleanimation = new System.Windows.Media.Animation.DoubleAnimation(220, new TimeSpan(0, 0, 0, 1, 0));
            Movedoubleanimation.Completed += new EventHandler(Storyboard_Animation);
            Rectangle_PELRAVELBall.BeginAnimation(Rectangle.WidthProperty, Movedoubleanimation);

            System.Windows.Forms.ContextMenuStrip contextMenu = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");
            // While the panel is open, every context-menu item except the first and the last two
            // is disabled. Rectangle_PELRAVELBall_Close re-enables exactly the same range.
            for (int i = 1; i < contextMenu.Items.Count - 2; i++)
            {
                contextMenu.Items[i].Enabled = false;
            }
            // The timers are only configured here. The press, drag and drop handlers start them,
            // and Close detaches both Tick handlers.
            T_RectangleShareDropEnter.Tick += new EventHandler(T_RectangleShareDropEnter_Tick);
            T_RectangleShareDropEnter.Interval = new TimeSpan(0, 0, 0, 0, 300);

            Timer_SharedFolder.Tick += new EventHandler(Timer_SharedFolder_Tick);
            Timer_SharedFolder.Interval = new TimeSpan(0, 0, 0, 0, 1200);

            SlideButton btn = (SlideButton)Application.Current.MainWindow.FindResource("SlideButton");
            int iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
            // When no install or login prompt was needed and the session status is "0" or "1", a
            // not-connected message is shown. Get_sessionStatus returns "" when the value is
            // missing, which matches neither. Only in the non-remote branch is the slide button
            // made visible for other statuses.
            if (bRemote)
            {
                if (!Trend_Micro_SafeSync_Message())
                {

                    if (Get_sessionStatus() == "0" || Get_sessionStatus() == "1")
                    {
                        if (iShowCount == 0)
                        {
                            btn.Visibility = Visibility.Hidden;
                        }
                        else
                        {
                           
                            btn.Visibility = Visibility.Visible;
                        }
                       
                        MessageBox.Show(Lang.sLangGetString("IDS_MessageBox13"), "PELRAVEL SUITE");
                        
                    }
                }
            }
            else
            {
                if (!Trend_Micro_SafeSync_Message())
                {
                    if (Get_sessionStatus() == "0" || Get_sessionStatus() == "1")
                    {
                        if (iShowCount == 0)
                        {
                            btn.Visibility = Visibility.Hidden;
                        }
                        else
                        {

                            btn.Visibility = Visibility.Visible;
                        }
                     
                        MessageBox.Show(Lang.sLangGetString("IDS_MessageBox13"), "PELRAVEL SUITE");
                    }
                    else
                    {
                        btn.Visibility = Visibility.Visible;
                    }

                }
            }
            // The button is written back to the window resources whatever the branch taken.
            Application.Current.MainWindow.Resources["SlideButton"] = btn;
            btn = null;
        }

        /// <summary>
        /// Unlike SafeSync_State, which defaults to "0", this returns "" when the key or the value
        /// is missing.
        /// </summary>
        public static string Get_sessionStatus()
        {
            string sSessionStatus = "";
            RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Humyo\\RFRA");
            if (key != null && key.GetValue("sessionStatus") != null)
            {
                sSessionStatus = key.GetValue("sessionStatus").ToString();
            }
            return sSessionStatus;
        }

        /// <summary>
        /// Performs one scroll step on release only if no timer tick has done so since the press,
        /// then stops the timer. Releasing after 100 ms scrolls one row on release. Holding for 700
        /// ms scrolls at 300 and 600 ms and adds nothing on release.
        /// </summary>
        void RectangleShareDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {


            if (bTimer_btn_UP_Down)
            {
                Timer_btn_UP_Down();
            }
            bTimer_btn_UP_Down = false;
            T_RectangleShareDropEnter.Stop();
        }
        /// <summary>
        /// Hides any playing overlay first, then sets the direction from the element's Name. Types
        /// are compared by their exact type-name string.
        /// </summary>
        void RectangleShareUP_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            ListGIFImage_Close();


            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle")
            {
                System.Windows.Shapes.Rectangle r = sender as Rectangle;
                if (r.Name == "RectangleShareUP")
                {
                    bRectangleShareUP_DropEnter = true;
                }
                else if (r.Name == "RectangleShareDown")
                {
                    bRectangleShareUP_DropEnter = false;
                }
            }
            else if (sender.GetType().ToString() == "System.Windows.Controls.Image")
            {
                System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
                if (img.Name == "ImgShareUP")
                {
                    bRectangleShareUP_DropEnter = true;
                }
                else if (img.Name == "ImgShareDown")
                {
                    bRectangleShareUP_DropEnter = false;
                }
            }
            bTimer_btn_UP_Down = true;
            // A press stops the timer if it is already running, for example after a drag entered
            // the arrow; otherwise it starts the timer. The release handler stops it in every
            // case.
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle" || sender.GetType().ToString() == "System.Windows.Controls.Image")
            {
                if (T_RectangleShareDropEnter.IsEnabled)
                {
                    T_RectangleShareDropEnter.Stop();
                }
                else
                {
                    T_RectangleShareDropEnter.Start();
                }
            }
        }

        /// <summary>
        /// Highlights the pressed row's label in orange and swaps its rectangle image. The tag is
        /// used as a slot index without iFolderNum, because rows stay in place while scrolling, and
        /// it is checked against the bounds of ListLabel before use.
        /// </summary>
        void RectangleTemp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int iNumber = -1;
            Rectangle Rec = null;
            System.Windows.Controls.Label lbl = null;
            SolidColorBrush scbHighlight = new SolidColorBrush();
            scbHighlight.Color = Color.FromRgb(255, 181, 58);
            ImageBrush imgHighlight = null;
      
            imgHighlight = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\file_over_down.png")));
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle")
            {
                Rec = sender as Rectangle;
                int.TryParse(Rec.Tag as string, out iNumber);
            }
            else if (sender.GetType().ToString() == "System.Windows.Controls.Label")
            {
                lbl = sender as System.Windows.Controls.Label;
                int.TryParse(lbl.Tag as string, out iNumber);
            }
            if (Rec != null || lbl != null)
            {
                if (iNumber > -1)
                {
                    if (iNumber < ListLabel.Count)
                    {

                        ListLabel[iNumber].Foreground = scbHighlight;
                        ListRectangle[iNumber].Fill = imgHighlight;


                    }
                }
            }
        }
        /// <summary>
        /// Opens the folder behind the released row slot, Liststring[slot + iFolderNum], through
        /// the shell. For example, slot 1 with iFolderNum 2 opens Liststring[3]. Any exception from
        /// starting the process is caught and ignored, and all highlights are reset afterwards.
        /// </summary>
        void RectangleTemp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            string Path = null;
            int iNumber = -1;

            Rectangle Rec = null;
            System.Windows.Controls.Label lbl = null;
            ImageBrush imgDefault = null;
            string CurrentPath = Directory.GetCurrentDirectory();
            string rootDirectory = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory());
            Path = rootDirectory + "\\PELRAVEL\\Share Folder\\";

            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle")
            {
                Rec = sender as Rectangle;
                int.TryParse(Rec.Tag as string, out iNumber);
            }
            else if (sender.GetType().ToString() == "System.Windows.Controls.Label")
            {
                lbl = sender as System.Windows.Controls.Label;
                int.TryParse(lbl.Tag as string, out iNumber);
            }

            if (Rec != null || lbl != null)
            {
                if (iNumber != -1)
                {
                    Path = Path + "\\" + Liststring[iNumber + iFolderNum];
                    
                    try
                    {
                       Process p = new Process();

                     p.StartInfo.FileName = Path;//特定檔案名稱
                     p.StartInfo.Arguments = "";  //引數
                     p.StartInfo.WorkingDirectory = Path;
                     p.StartInfo.UseShellExecute = true;
                     p.StartInfo.CreateNoWindow = true;
                     p.Start();  //啟動應用程式
                      
                    }
                    catch (Exception ex)
                    {
                      
                       
                    }

                    imgDefault = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\file_default.png")));
                    for (int i = 0; i < ListLabel.Count; i++)
                    {
                        ListRectangle[i].Fill = imgDefault;
                        ListLabel[i].Foreground = Brushes.White;
                    }
                }
                
            }
            // Restores the current directory read at entry. Every share path in this class is
            // built from the root of that directory.
            Directory.SetCurrentDirectory(CurrentPath);
        }

        /// <summary>
        /// A drag entering the close button clears all row highlights.
        /// </summary>
        void ButtonClose_DragEnter(object sender, DragEventArgs e)
        {
            ImageBrush imgDefault = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\file_default.png")));


            for (int i = 0; i < Liststring.Count; i++)
            {
                ListRectangle[i].Fill = imgDefault;
                ListLabel[i].Foreground = Brushes.White;
            }
        }
        /// <summary>
        /// Clears every row highlight, but only when the row lists cover every Liststring entry.
        /// </summary>
        void RectangleTemp_DragLeave(object sender, DragEventArgs e)
        {

            ImageBrush imgDefault = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\file_default.png")));
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle" || sender.GetType().ToString() == "System.Windows.Controls.Label")
            {
                if (Liststring.Count <= ListRectangle.Count)
                {
                    for (int i = 0; i < Liststring.Count; i++)
                    {
                        ListRectangle[i].Fill = imgDefault;
                        ListLabel[i].Foreground = Brushes.White;
                    }
                }
            }
        }
        /// <summary>
        /// Highlights the entered rectangle and, through the shared tag, the label of the same
        /// slot, or the other way round for a label. The tag is read with ToString, so a null tag
        /// would throw here, unlike the as-string parse in the press handlers.
        /// </summary>
        void RectangleTemp_DragEnter(object sender, DragEventArgs e)
        {
            Rectangle Rec = null;
            System.Windows.Controls.Label lbl = null;
            SolidColorBrush scbHighlight = new SolidColorBrush();
            scbHighlight.Color = Color.FromRgb(255, 181, 58);
            ImageBrush imgHighlight = null;
            int iTag = -1;


            imgHighlight = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\file_over_down.png")));

            //圖片
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle")
            {
                Rec = sender as Rectangle;
                Rec.Fill = imgHighlight;
                int.TryParse(Rec.Tag.ToString(), out iTag);

                if (iTag > -1 && iTag < ListLabel.Count)
                {
                    ListLabel[iTag].Foreground = scbHighlight;
                }
            }
            //文字
            else if (sender.GetType().ToString() == "System.Windows.Controls.Label")
            {
                lbl = sender as System.Windows.Controls.Label;
                lbl.Foreground = scbHighlight;
                int.TryParse(lbl.Tag.ToString(), out iTag);

                if (iTag > -1 && iTag < ListLabel.Count)
                {
                    ListRectangle[iTag].Fill = imgHighlight;
                }

            }
        }

        /// <summary>
        /// Despite its name, this handler is attached to rectangle2's Drop event in Init, so
        /// dropping anything on rectangle2 closes the panel.
        /// </summary>
        void rectangle2_DragEnter(object sender, DragEventArgs e)
        {
            Rectangle_PELRAVELBall_Close();

        }

        void Button_Close_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ImageSource img = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png"));

            if (ButtonClose != null)
            {
                ButtonClose.Source = img;
            }
        }
        /// <summary>
        /// The panel closes on press, not on release.
        /// </summary>
        void Button_Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ImageSource img = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(down).png"));



            Rectangle_PELRAVELBall_Close();

        }



        void Button_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            ImageSource img = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png"));

            if (ButtonClose != null)
            {
                ButtonClose.Source = img;
            }
            img = null;
        }

        void Button_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            ImageSource img = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(over).png"));

            if (ButtonClose != null)
            {
                ButtonClose.Source = img;
            }
        }

        /// <summary>
        /// Copies each dropped file or folder into a category folder chosen by extension, then
        /// plays the animation on that category's row if it is visible. The ball, the arrows, both
        /// arrow strips and the close button all use this handler.
        /// </summary>
        void RectangleShareUP_Drop(object sender, DragEventArgs e)
        {
            Class_Lang Lang = new Class_Lang();
            string Path = null;
            // The drop data is read as a file list. Text, links and other data without a FileDrop
            // payload are ignored.
            String[] dragfiles = (String[])e.Data.GetData(DataFormats.FileDrop);
            if (dragfiles == null)
                return;
            string file_extension = null;
            string file_name = null;
            string strLabelText = "";
            string SharedFolder_name = null;

            // The share folder sits at the root of the drive holding the current directory, for
            // example C:\PELRAVEL\Share Folder\ when running from C:\Apps.
            string rootDirectory = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory());
            Path = rootDirectory + "\\PELRAVEL\\Share Folder\\";
            for (int i = 0; i < dragfiles.Length; i++)
            {

                // The extension is lowercased, so ".JPG" matches ".jpg". A dropped folder usually
                // has no extension and falls through to IDS_SharedFolder5.
                file_extension = System.IO.Path.GetExtension(dragfiles[i]).ToLower();
                file_name = System.IO.Path.GetFileName(dragfiles[i]);


                // The lists are tested in order: video, audio, image, document, then everything
                // else. An extension that appears in two lists, such as .asf or .voc, goes to the
                // first one. For example, "Report.PDF" gives ".pdf", which goes to
                // IDS_SharedFolder4.
                if (file_extension == ".swf" || file_extension == ".mkv" || file_extension == ".rm" || file_extension == ".rmvb" || file_extension == ".avi" || file_extension == ".mp4" || file_extension == ".mpeg" || file_extension == ".mp4" || file_extension == ".mpeg" || file_extension == ".asf" || file_extension == ".divx" || file_extension == ".mov" || file_extension == ".mpg" || file_extension == ".mv2" || file_extension == ".ogg" || file_extension == ".vob" || file_extension == ".voc" || file_extension == ".wmf" || file_extension == ".ram" || file_extension == ".fla" || file_extension == ".wmv")
                {

                    SharedFolder_name = Lang.sLangGetString("IDS_SharedFolder1");
                }
                else if (file_extension == ".mp3" || file_extension == ".wma" || file_extension == ".wav" || file_extension == ".aif" || file_extension == ".aiff" || file_extension == ".au" || file_extension == ".cda" || file_extension == ".cmf" || file_extension == ".dsp" || file_extension == ".s3u" || file_extension == ".rmi" || file_extension == ".aac" || file_extension == ".mpc" || file_extension == ".ocg" || file_extension == ".flac" || file_extension == ".pac" || file_extension == ".ape" || file_extension == ".wv" || file_extension == ".mp2" || file_extension == ".mpa" || file_extension == ".snd" || file_extension == ".mind" || file_extension == ".aifc" || file_extension == ".asf" || file_extension == ".mid" || file_extension == ".voc" || file_extension == ".mod")
                {

                    SharedFolder_name = Lang.sLangGetString("IDS_SharedFolder2");
                }
                else if (file_extension == ".bmp" || file_extension == ".gif" || file_extension == ".ico" || file_extension == ".jpg" || file_extension == ".jpeg" || file_extension == ".jpe" || file_extension == ".jfif" || file_extension == ".png" || file_extension == ".psd" || file_extension == ".tif" || file_extension == ".tiff" || file_extension == ".dib" || file_extension == ".dwg" || file_extension == ".eps" || file_extension == ".pcx")
                {

                    SharedFolder_name = Lang.sLangGetString("IDS_SharedFolder3");
                }
                else if (file_extension == ".txt" || file_extension == ".hlp" || file_extension == ".tex" || file_extension == ".ltx" || file_extension == ".rtf" || file_extension == ".pdf" || file_extension == ".doc" || file_extension == ".docx" || file_extension == ".docm" || file_extension == ".dotx" || file_extension == ".dotm" || file_extension == ".xls" || file_extension == ".xlsx" || file_extension == ".xlsm" || file_extension == ".xltx" || file_extension == ".xltm" || file_extension == ".xlsb" || file_extension == ".xlam" || file_extension == ".ppt" || file_extension == ".pptx" || file_extension == ".pptm" || file_extension == ".potx" || file_extension == ".potm" || file_extension == ".ppam" || file_extension == ".ppsx" || file_extension == ".ppsm" || file_extension == ".sldx" || file_extension == ".sldm" || file_extension == ".thmx" || file_extension == ".mdb" || file_extension == ".accdb" || file_extension == ".adp" || file_extension == ".xsn" || file_extension == ".xsf" || file_extension == ".xml" || file_extension == ".one" || file_extension == ".onepkg" || file_extension == ".mht" || file_extension == ".xps" || file_extension == ".pub" || file_extension == ".htm" || file_extension == ".html" || file_extension == ".wps" || file_extension == ".mhtml" || file_extension == ".wpd" || file_extension == ".wps")
                {
                    SharedFolder_name = Lang.sLangGetString("IDS_SharedFolder4");

                }
                else
                {

                    SharedFolder_name = Lang.sLangGetString("IDS_SharedFolder5");
                }
                // The destination is <root>\PELRAVEL\Share Folder\<category>\<name>; the dropped
                // item keeps its own name.
                file_name = Path + SharedFolder_name + "\\" + file_name;
                // A file that lies in its folder already, a locked file or a folder that would be
                // copied into itself is skipped, and its folder is not shown as filled.
                try
                {
                    if (Directory.Exists(dragfiles[i]))
                    {

                        CopyFolder(dragfiles[i], file_name);



                    }
                    else
                    {
                        // Overwrite is true, so a file with the same name in the category folder
                        // is replaced.
                        File.Copy(dragfiles[i], file_name, true);
                    }
                }
                catch (IOException)
                {
                    continue;
                }

                // Finds the category in Liststring, then finds the first label whose text matches
                // its display form.
                for (int i2 = 0; i2 < Liststring.Count; i2++)
                {
                    if (Liststring[i2] == SharedFolder_name)
                    {
                        if (Liststring[i2].Length > 10)
                        {
                            strLabelText = Liststring[i2].Substring(0, 10) + " ...";
                        }
                        else
                        {
                            strLabelText = Liststring[i2];
                        }
                        for (int i3 = 0; i3 < ListLabel.Count; i3++)
                        {
                            // The folder is found by its displayed text, so the same 10-character
                            // truncation used for the labels has to be applied to strLabelText first.
                            // Without it, long names would never match.
                            if (ListLabel[i3].Content.ToString() == strLabelText)
                            {
                                // The animation plays only when the matched label's index is below
                                // iFolderNum + 5.
                                if (i3 < iFolderNum + 5)
                                {
                                    SharedFolder_playpng(i3);
                                }
                                break;
                            }
                        }


                        break;
                    }
                }


            }



        }
        /// <summary>
        /// Returns early until the opening animation has reached both 220 wide and 360 high.
        /// </summary>
        void Rectangle_PELRAVELBall_DragLeave(object sender, DragEventArgs e)
        {
            if (Rectangle_PELRAVELBall.Height < 360 || Rectangle_PELRAVELBall.Width < 220)
            {
                return;
            }
            double left = Canvas.GetLeft(Rectangle_PELRAVELBall);
            double top = Canvas.GetTop(Rectangle_PELRAVELBall);
            Point p = new Point(0, 0);

            Rectangle r = null;
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle")
            {
                r = sender as Rectangle;
                p = e.GetPosition(r);
            }
        }

        //關閉MSIShared
        void Rectangle_PELRAVELBall_Close()
        {
            DoubleAnimation Movedoubleanimation = null;
            ListGIFImage_Close();
            if (Rectangle_PELRAVELBall.Height < 360 || Rectangle_PELRAVELBall.Width < 220)
            {
                return;
            }

            Canvas bg_all = (Canvas)Application.Current.MainWindow.FindResource("BG_ALL");
            bg_all.Children.Remove(Canvas_PELRAVELShared);
            Canvas_PELRAVELShared.Children.Clear();
            Rectangle_PELRAVELBall.Opacity = 0;
            // Zero-duration animations to 0 replace the opening animations, so the ball's width
            // and height settle at 0 at once.
            Movedoubleanimation = new System.Windows.Media.Animation.DoubleAnimation(0, new TimeSpan(0));
            Rectangle_PELRAVELBall.BeginAnimation(Rectangle.WidthProperty, Movedoubleanimation);

            Movedoubleanimation = new System.Windows.Media.Animation.DoubleAnimation(0, new TimeSpan(0));
            Rectangle_PELRAVELBall.BeginAnimation(Rectangle.HeightProperty, Movedoubleanimation);

            // The handlers added in PreClassPELRAVELShared_Init are detached from the shared window
            // elements. Without this, a later panel would also run this instance's handlers.
            Rectangle_PELRAVELBall.DragLeave -= new DragEventHandler(Rectangle_PELRAVELBall_DragLeave);
            Rectangle_PELRAVELBall.Drop -= new DragEventHandler(RectangleShareUP_Drop);
           
            Rectangle r = (Rectangle)Application.Current.MainWindow.FindResource("rectangle2");
            r.Visibility = Visibility.Hidden;
            r.Fill = Brushes.Gray;
            r.Drop -= new DragEventHandler(rectangle2_DragEnter);

            // Only the Tick handlers are removed; neither timer is stopped here.
            T_RectangleShareDropEnter.Tick -= new EventHandler(T_RectangleShareDropEnter_Tick);

            Timer_SharedFolder.Tick -= new EventHandler(Timer_SharedFolder_Tick);

            System.Windows.Forms.ContextMenuStrip contextMenu = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");
            for (int i = 1; i < contextMenu.Items.Count - 2; i++)
            {
                contextMenu.Items[i].Enabled = true;
            }
            // Clears the bPELRAVELShare_open window resource before this instance disposes itself.
            Application.Current.MainWindow.Resources["bPELRAVELShare_open"] = false;
            this.Dispose(true);
        }

        /// <summary>
        /// While a drag hovers over an arrow or a strip, the timer scrolls one row every 300 ms in
        /// that element's direction. DragLeave stops it.
        /// </summary>
        void RectangleShareUP_DragEnter(object sender, DragEventArgs e)
        {
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle")
            {
                System.Windows.Shapes.Rectangle r = sender as Rectangle;
                if (r.Name == "RectangleShareUP")
                {
                    bRectangleShareUP_DropEnter = true;
                }
                else if (r.Name == "RectangleShareDown")
                {
                    bRectangleShareUP_DropEnter = false;
                }
            }
            else if (sender.GetType().ToString() == "System.Windows.Controls.Image")
            {
                System.Windows.Controls.Image img = sender as System.Windows.Controls.Image;
                if (img.Name == "ImgShareUP")
                {
                    bRectangleShareUP_DropEnter = true;
                }
                else if (img.Name == "ImgShareDown")
                {
                    bRectangleShareUP_DropEnter = false;
                }
            }
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle" || sender.GetType().ToString() == "System.Windows.Controls.Image")
            {
                T_RectangleShareDropEnter.Start();
            }
        }
        void RectangleShareUP_DragLeave(object sender, DragEventArgs e)
        {

            T_RectangleShareDropEnter.Stop();
        }

        //執行按鈕
        void Timer_btn_UP_Down()
        {
            bTimer_btn_UP_Down = false;

            if (bRectangleShareUP_DropEnter)
            {
                if (iFolderNum > 0)
                {
                    iFolderNum--;

                    RectangleShareDown.Visibility = Visibility.Visible;
                    RectangleShareUP.Visibility = Visibility.Visible;
                    ImgShareDown.Visibility = Visibility.Visible;
                    ImgShareUP.Visibility = Visibility.Visible;
                }
                else
                {

                    iFolderNum = 0;
                    RectangleShareDown.Visibility = Visibility.Visible;
                    RectangleShareUP.Visibility = Visibility.Hidden;
                    ImgShareDown.Visibility = Visibility.Visible;
                    ImgShareUP.Visibility = Visibility.Hidden;


                }
            }
            else
            {

                if (iFolderNum < Liststring.Count - 5)
                {
                    iFolderNum++;
                    RectangleShareDown.Visibility = Visibility.Visible;
                    RectangleShareUP.Visibility = Visibility.Visible;
                    ImgShareDown.Visibility = Visibility.Visible;
                    ImgShareUP.Visibility = Visibility.Visible;
                }
                else
                {
                    iFolderNum = Liststring.Count - 5;
                    RectangleShareDown.Visibility = Visibility.Hidden;
                    RectangleShareUP.Visibility = Visibility.Visible;
                    ImgShareDown.Visibility = Visibility.Hidden;
                    ImgShareUP.Visibility = Visibility.Visible;

                }
            }
            // Rewrites the five visible labels with Liststring[iFolderNum] to
            // Liststring[iFolderNum + 4], so Liststring must have at least five entries;
            // CreateFolder always adds at least six.
            int j = 0;
            for (int i = iFolderNum; i < iFolderNum + 5; i++)
            {
                // The truncation here must stay identical to the one in
                // PreClassPELRAVELShared_Init, because RectangleShareUP_Drop finds labels by
                // comparing against this truncated text.
                if (Liststring[i].Length > 10)
                {
                    ListLabel[j].Content = Liststring[i].Substring(0, 10) + " ...";
                }
                else
                {
                    ListLabel[j].Content = Liststring[i];
                }

                j++;
            }

        }
        void T_RectangleShareDropEnter_Tick(object sender, EventArgs e)
        {
            Timer_btn_UP_Down();
        }

        /// <summary>
        /// Creates &lt;root&gt;\PELRAVEL\Share Folder and its six named category folders, then
        /// rebuilds Liststring in display order: folders 1 to 4, then 7, 8 and 9 only if they
        /// exist, then 5 and 6, then any other subfolder. With a user-made "Projects" folder
        /// present, the list ends with 5, 6, Projects.
        /// </summary>
        void CreateFolder()
        {
            Class_Lang Lang = new Class_Lang();
            string Path = null;

            string rootDirectory = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory());

            Path = rootDirectory + "\\PELRAVEL\\Share Folder";
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(rootDirectory + "\\PELRAVEL");

            }
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(Path);
            }

            if (!Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder1")))
            {
                Directory.CreateDirectory(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder1"));
            }

            if (!Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder2")))
            {
                Directory.CreateDirectory(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder2"));
            }
            if (!Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder3")))
            {
                Directory.CreateDirectory(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder3"));
            }
            if (!Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder4")))
            {
                Directory.CreateDirectory(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder4"));
            }

            if (!Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder5")))
            {
                Directory.CreateDirectory(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder5"));
            }

            if (!Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder6")))
            {
                Directory.CreateDirectory(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder6"));
            }



            // The list is cleared first, so a repeated call does not add duplicates.
            Liststring.Clear();
            Liststring.Add(Lang.sLangGetString("IDS_SharedFolder1"));
            Liststring.Add(Lang.sLangGetString("IDS_SharedFolder2"));
            Liststring.Add(Lang.sLangGetString("IDS_SharedFolder3"));
            Liststring.Add(Lang.sLangGetString("IDS_SharedFolder4"));
            if (Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder7")))
            {
                Liststring.Add(Lang.sLangGetString("IDS_SharedFolder7"));
            }
            if (Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder8")))
            {
                Liststring.Add(Lang.sLangGetString("IDS_SharedFolder8"));
            }
            if (Directory.Exists(Path + "\\" + Lang.sLangGetString("IDS_SharedFolder9")))
            {
                Liststring.Add(Lang.sLangGetString("IDS_SharedFolder9"));
            }

            Liststring.Add(Lang.sLangGetString("IDS_SharedFolder5"));

            Liststring.Add(Lang.sLangGetString("IDS_SharedFolder6"));

            DirectoryInfo theFolder = new DirectoryInfo(Path);
            string[] dirArr = Directory.GetDirectories(Path);
            string folderName = null;
            bool isSearch = false;
            foreach (string dir in dirArr)
            {

                // The last path segment is the folder name, which is compared without regard to
                // case against the names already listed.
                string[] split = dir.Split(new Char[] { '\\' });
                folderName = split[split.Length - 1];

                isSearch = false;
                for (int i = 0; i < Liststring.Count; i++)
                {
                    if (folderName.ToUpper() == Liststring[i].ToUpper())
                    {
                        isSearch = true;
                        break;
                    }
                }
                if (isSearch == false)
                {
                    Liststring.Add(folderName);
                }
            }



        }

        private void CopyFolder(string sourceFolder, string destFolder)
        {
            // The copy is recursive and merging. Files that already exist at the destination are
            // deleted and replaced, while other files already in the destination are kept. A
            // destination that is the source or lies inside it is refused, as it would delete the
            // source's files or copy the folder into itself without end.
            if ((System.IO.Path.GetFullPath(destFolder).TrimEnd('\\') + "\\").StartsWith(System.IO.Path.GetFullPath(sourceFolder).TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase))
                throw new IOException("The destination folder is the source folder or lies inside it.");
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);
            string[] files = Directory.GetFiles(sourceFolder);
            foreach (string file in files)
            {
                string name = System.IO.Path.GetFileName(file);
                string dest = System.IO.Path.Combine(destFolder, name);
                if (File.Exists(dest))
                {
                    File.Delete(dest);
                }
                File.Copy(file, dest);
            }
            // Subfolders are copied after the files, each through the same method with its own
            // destination, so the destination check runs again at every depth.
            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string name = System.IO.Path.GetFileName(folder);
                string dest = System.IO.Path.Combine(destFolder, name);
                CopyFolder(folder, dest);
            }
        }
        /// <summary>
        /// Copies every dropped file or folder into the folder behind the target row, whatever its
        /// type, skipping items that cannot be copied. It then resets all highlights and plays the
        /// animation on that row slot.
        /// </summary>
        void RectangleTemp_Drop(object sender, DragEventArgs e)
        {
            int iNumber = -1;
            Rectangle Rec = null;
            System.Windows.Controls.Label lbl = null;
            string path = null;

            string newPath = null;

            ImageBrush imgDefault = null;
            // Data without a FileDrop payload, such as text or a link, is ignored.
            String[] dragfiles = (String[])e.Data.GetData(DataFormats.FileDrop);
            if (dragfiles == null)
                return;

            string rootDirectory = Directory.GetDirectoryRoot(Directory.GetCurrentDirectory());
            path = rootDirectory + "\\PELRAVEL\\Share Folder\\";
            if (sender.GetType().ToString() == "System.Windows.Shapes.Rectangle")
            {
                Rec = sender as Rectangle;
                int.TryParse(Rec.Tag as string, out iNumber);
            }
            else if (sender.GetType().ToString() == "System.Windows.Controls.Label")
            {
                lbl = sender as System.Windows.Controls.Label;
                int.TryParse(lbl.Tag as string, out iNumber);
            }

            if (Rec != null || lbl != null)
            {
                if (iNumber != -1)
                {

                    // The slot is shifted by the scroll position: tag "2" with iFolderNum 1 copies
                    // into Liststring[3].
                    path = path + "\\" + Liststring[iNumber + iFolderNum];

                    for (int i = 0; i < dragfiles.Length; i++)
                    {

                        newPath = System.IO.Path.GetFileName(dragfiles[i]);

                        newPath = path + "\\" + newPath;


                        // As on the arrows and the ball, a file or folder that cannot be copied
                        // here is skipped.
                        try
                        {
                            if (Directory.Exists(dragfiles[i]))
                            {

                                CopyFolder(dragfiles[i], newPath);
                            }
                            else
                            {
                                File.Copy(dragfiles[i], newPath, true);
                            }
                        }
                        catch (IOException)
                        {
                        }




                    }

                }

                imgDefault = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/image\\Share\\file_default.png")));
                for (int i = 0; i < Liststring.Count; i++)
                {
                    ListRectangle[i].Fill = imgDefault;
                    ListLabel[i].Foreground = Brushes.White;
                }

                SharedFolder_playpng(iNumber);

            }
        }
        /// <summary>
        /// Moves the slot's overlay onto its rectangle (+15 down, +26 right), shows it and restarts
        /// the two-tick countdown. Overlays that are already visible stay visible until
        /// ListGIFImage_Close hides them all.
        /// </summary>
        void SharedFolder_playpng(int iNum)
        {
            double top = Canvas.GetTop(ListRectangle[iNum]);
            double left = Canvas.GetLeft(ListRectangle[iNum]);

            Canvas.SetTop(ListGIFImage[iNum], top + 15);
            Canvas.SetLeft(ListGIFImage[iNum], left + 26);

            ListGIFImage[iNum].Visibility = Visibility.Visible;
            bTimer_SharedFolder_Tick = false;
            Timer_SharedFolder.Start();
        }
        /// <summary>
        /// The first tick only records that one interval has passed. The second tick hides all
        /// overlays and stops the timer, about 2.4 seconds after the start.
        /// </summary>
        void Timer_SharedFolder_Tick(object sender, EventArgs e)
        {
            if (!bTimer_SharedFolder_Tick)
            {
                bTimer_SharedFolder_Tick = true;
                return;
            }
            ListGIFImage_Close();
        }
        /// <summary>
        /// Stops the timer and hides every overlay. It runs on close, on a press of an arrow
        /// element and at the end of the countdown.
        /// </summary>
        void ListGIFImage_Close()
        {
            Timer_SharedFolder.Stop();
            for (int i = 0; i < ListGIFImage.Count; i++)
            {
                ListGIFImage[i].Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Chained through the Completed events. Step 0 starts the height animation and sets up
        /// step 1, and step 1 shows the down controls, the close button and five rows.
        /// </summary>
        void Storyboard_Animation(object sender, EventArgs e)
        {
         
            DoubleAnimation Movedoubleanimation = null;
            switch (iStoryboard_Animation)
            {
               

                case 0:
                    iStoryboard_Animation = 1;
                    Movedoubleanimation = new System.Windows.Media.Animation.DoubleAnimation(360, new TimeSpan(0, 0, 0, 1, 0));
                    Movedoubleanimation.Completed += new EventHandler(Storyboard_Animation);
                    Rectangle_PELRAVELBall.BeginAnimation(Rectangle.HeightProperty, Movedoubleanimation);
                    break;


                case 1:
                    ImgShareDown.Visibility = Visibility.Visible;
                    RectangleShareDown.Visibility = Visibility.Visible;
                    ButtonClose.Visibility = Visibility.Visible;
                    // Exactly the first five row slots are shown. The up arrow stays hidden
                    // because the view starts at the first folder.
                    for (int i = 0; i < 5; i++)
                    {


                        ListRectangle[i].Visibility = Visibility.Visible;
                        ListLabel[i].Visibility = Visibility.Visible;
                    }
                    break;

            }
        }


        #endregion


    }
}
