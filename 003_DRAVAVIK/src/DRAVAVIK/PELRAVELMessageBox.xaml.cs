/*
 * A popup window shows a message, then either a status icon, a row of option buttons, or content
 * built by helper classes. While it is open it changes shared main-window state: the "rectangle2"
 * overlay turns grey and visible, the SlideButton is shown, "bMoving" is cleared, and the middle
 * context-menu items are disabled. The close paths hide the overlay and re-enable the menu items.
 * Every constructor first runs Button_Init_Event, because that creates the Messagebox canvas the
 * rest of the layout draws on. Sizes and positions are divided by the factor from DPIGet. Option
 * buttons all route to one click handler, which picks a dialog result or an action from the
 * button's caption or name.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Management;
using System.ServiceProcess;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows.Shapes;
using System.IO.Compression;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DRAVAVIK
{
    /// <summary>
    /// Interaction logic for PELRAVELMessageBox.xaml
    /// </summary>
    public partial class PELRAVELMessageBox : Window
    {
        #region PELRAVEL MessageBox item Define
        /// <summary>
        /// The int constructor compares icase against this before the TM_Operating_State values, so
        /// a state whose value is 1 would take this branch.
        /// </summary>
        private const int iGOOGLE_CHOME = 1;
        #endregion        

        /// <summary>
        /// Set only by the two option-button constructors. The click handler compares it with
        /// IDS_OC1 and rebuilds the display text from it after a failed action. In the (string,
        /// int) constructor the parameter of the same name hides this field, so the field stays
        /// null there.
        /// </summary>
        string sMsg;
        /// <summary>
        /// Assigned only by the Object overload. The website and install actions read it, and with
        /// any other overload it is null.
        /// </summary>
        MoveBall TempMoveball;
        private bool isDisposed;
        /// <summary>
        /// Built in Button_Init_Event. The four mouse handlers swap its Source between the default,
        /// over and down images.
        /// </summary>
        Image Button_Close = new Image();
        /// <summary>
        /// Each text constructor hosts this inside a Label. SetDisplayString replaces its text in
        /// place, so the message can change after the window is shown.
        /// </summary>
        TextBlock Label_TextBlock = new TextBlock();
        Class_Lang Lang = new Class_Lang();

        /// <summary>
        /// Shared setup that each constructor calls first. Skipping it would leave Messagebox and
        /// the close button unbuilt and the shared main-window state untouched.
        /// </summary>
        private void Button_Init_Event()
        {

            InitializeComponent();
            
            
            this.Topmost = true;
            this.ShowInTaskbar = false;

           
            // The overlay is a resource shared with the main window. The close paths hide it
            // again, except Button_Close_MouseUp when "bSetting" is true.
            Rectangle rectangle2 = (System.Windows.Shapes.Rectangle)(Application.Current.MainWindow.Resources["rectangle2"]);
            rectangle2.Visibility = System.Windows.Visibility.Visible;
            rectangle2.Fill = System.Windows.Media.Brushes.Gray;

            // The factor scales fixed pixel sizes. For example, at 1.25 the 42-pixel close icon
            // becomes 33.6 wide.
            Animation.ClassMouseOver DPIset = new Animation.ClassMouseOver();
            DPIset.Image_Recover(true);
            Double fDPIset = DPIset.DPIGet();
            DPIset = null;

            // This runs once per instance, because each constructor calls Button_Init_Event
            // exactly once.
            this.Width = this.Width / fDPIset;
            this.Height = this.Height / fDPIset;


            SlideButton element = (SlideButton)Application.Current.MainWindow.FindResource("SlideButton");
            element.Visibility = System.Windows.Visibility.Visible;
            Application.Current.MainWindow.Resources["bMoving"] = false;


            // This replaces the Topmost value set a few lines earlier, so the final value comes
            // from the "bSetting_5" resource. The unboxing cast throws if the resource is missing
            // or not a bool.
            this.Topmost = (bool)Application.Current.MainWindow.FindResource("bSetting_5");

            System.Windows.Forms.ContextMenuStrip C_Menu_ = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");

            // Disables items 1 through Count-3 and leaves the first and last two enabled. With 6
            // items, indices 1 to 3 are disabled. The close handlers run the same range to
            // re-enable them.
            for (int iCount = 1; iCount < C_Menu_.Items.Count - 2; iCount++)
                C_Menu_.Items[iCount].Enabled = false;

            
            Messagebox.Background = new ImageBrush(new BitmapImage(new Uri(@"Pack://application:,,,/Image\PELRAVELMessageBox\PELRAVELMessageBox_BG.png")));

            //Create close icon         
            Button_Close.Width = 42 / fDPIset;
            Button_Close.Height = 43 / fDPIset;

            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\close_default.png"));
            Button_Close.Cursor = System.Windows.Input.Cursors.Hand;

            Button_Close.MouseEnter += new MouseEventHandler(Button_Close_MouseEnter);
            Button_Close.MouseLeave += new MouseEventHandler(Button_Close_MouseLeave);
            Button_Close.MouseDown += new MouseButtonEventHandler(Button_Close_MouseDown);
            Button_Close.MouseUp += new MouseButtonEventHandler(Button_Close_MouseUp);

            Button_Close.Name = "PELRAVELMessageBox_Exit";          
            Messagebox.Children.Add(Button_Close);

            // Places the icon at the top-right corner, as the scaled window width minus the scaled
            // icon width. At factor 1 it sits 42 pixels in from the right edge.
            Canvas.SetLeft(Button_Close, this.Width - Button_Close.Width);
            Canvas.SetTop(Button_Close, 1 / fDPIset);     

            // Lets long messages wrap within the Label's 507/factor width instead of being cut off
            // on one line.
            Label_TextBlock.TextWrapping = TextWrapping.Wrap;

        }
        

        /// <summary>
        /// Status variant: shows the text plus an icon chosen by istatus. SyncFileNoReady gets a
        /// static image and SyncEditing an animated one. Any other value shows the text alone.
        /// </summary>
        public PELRAVELMessageBox(string sMsg, int istatus)
        {
            Button_Init_Event();
            Animation.ClassMouseOver DPIset = new Animation.ClassMouseOver();
            Double fDPIset = DPIset.DPIGet();
            DPIset = null;
            ImageSource ImageURI = null;

            Label_TextBlock.Text = sMsg;
            
            Label Message = new Label();
            Message.Content = Label_TextBlock;
            Message.Height = 95 / fDPIset;
            Message.Width = 507 / fDPIset;
            Message.Foreground = System.Windows.Media.Brushes.DarkGray;

            // Uses 11 points when scaled and 14 otherwise. The option-button overloads use 12 when
            // scaled.
            if (fDPIset > 1)
                Message.FontSize = 11;
            else
                Message.FontSize = 14;

            Message.VerticalContentAlignment = System.Windows.VerticalAlignment.Center; //垂直置中
            Message.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;   //水平向左
            Message.FontFamily = new FontFamily("Arial");

            Messagebox.Children.Add(Message);
            Canvas.SetTop(Message, 20 / fDPIset);
            Canvas.SetLeft(Message, 100 / fDPIset);



            if (istatus == (int)Useful_Function.Useful_Class.TM_Operating_State.SyncFileNoReady)
            {
                Image Sync_Ready = new Image();

                ImageURI = new BitmapImage(new Uri(@"Pack://application:,,,/Image\Share\Synchronization_done.jpg"));
                Sync_Ready.Source = ImageURI;
                // 120 / 2 is integer math giving 60, which is then scaled. At factor 1.5 the icon
                // is 40 by 40.
                Sync_Ready.Height = 120 / 2 / fDPIset;
                Sync_Ready.Width = 120 / 2 / fDPIset;

                Messagebox.Children.Add(Sync_Ready);
                Canvas.SetTop(Sync_Ready, 41 / fDPIset);
                Canvas.SetLeft(Sync_Ready, 29 / fDPIset);
            }
            else if (istatus == (int)Useful_Function.Useful_Class.TM_Operating_State.SyncEditing)
            {
                ImageExpender Sync_Editing = new ImageExpender();

                // The GIF is read from disk relative to the process's current directory at this
                // moment, not from a pack resource. If the file is absent, FileStream throws and
                // construction fails.
                Stream imageStreamSource = new FileStream(Directory.GetCurrentDirectory() + "\\Image\\Share\\Synchronizating.gif"
                                                           , FileMode.Open, FileAccess.Read, FileShare.Read);

                Sync_Editing.Height = 120 / 2 / fDPIset;
                Sync_Editing.Width = 120 / 2 / fDPIset;
                Sync_Editing.Image = new System.Drawing.Bitmap(imageStreamSource);

                Messagebox.Children.Add(Sync_Editing);
                Canvas.SetTop(Sync_Editing, 41 / fDPIset);
                Canvas.SetLeft(Sync_Editing, 29 / fDPIset);
            }
        }

        //--------------------------

        public PELRAVELMessageBox(string sMessage, params string[] sOptions)
        {
            // The message goes into the field before layout because the click handler later
            // compares it and rebuilds text from it.
            this.sMsg = sMessage;
            Button_Init_Event();
            Animation.ClassMouseOver DPIset = new Animation.ClassMouseOver();
            Double fDPIset = DPIset.DPIGet();
            DPIset = null;

            Label_TextBlock.Text = sMsg;
            
            Label Message = new Label();
            Message.Content = Label_TextBlock;
            Message.Height = 95 / fDPIset;
            Message.Width = 507 / fDPIset;
            Message.Foreground = System.Windows.Media.Brushes.DarkGray;

            if (fDPIset > 1)
                Message.FontSize = 12;
            else
                Message.FontSize = 14;

            Message.VerticalContentAlignment = System.Windows.VerticalAlignment.Center; //垂直置中
            Message.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;   //水平向左
            Message.FontFamily = new FontFamily("Arial");

            Messagebox.Children.Add(Message);
            Canvas.SetTop(Message, 20 / fDPIset);
            Canvas.SetLeft(Message, 100 / fDPIset);

            // Starting x for the button row. For example, two options at factor 1 give 712 - 250 -
            // 50 = 412, and three give 287. More options start further left.
            double actualx = ((712 - 125 * sOptions.Length) - 50) / fDPIset;

            // Removes the IDS_MessageBox1 template, minus its "[ApName]" placeholder, from the
            // message to get the leftover name. For instance, with a template "X[ApName]" and the
            // message "XFoo", sWarn is "Foo", and the next check then finds "XFoo" in the message.
            string sWarn = sMsg.Replace(Lang.sLangGetString("IDS_MessageBox1").Replace("[ApName]", ""), "");

            // When the message follows that template, the row instead starts at 180/factor, and
            // the first two buttons get fixed unscaled widths of 270 and 210.
            if (sMsg.IndexOf(Lang.sLangGetString("IDS_MessageBox1").Replace("[ApName]", sWarn)) != -1)
               actualx = 180 / fDPIset;

            for (int i = 0; i < sOptions.Length; i++)
            {
                ImageButton Button = null;

                if (sMsg.IndexOf(Lang.sLangGetString("IDS_MessageBox1").Replace("[ApName]", sWarn)) != -1 && i == 0)
                    Button = new ImageButton(sOptions[i], 270, 24);
                else if (sMsg.IndexOf(Lang.sLangGetString("IDS_MessageBox1").Replace("[ApName]", sWarn)) != -1 && i == 1)
                    Button = new ImageButton(sOptions[i], 210, 24);
                else
                    Button = new ImageButton(sOptions[i], Convert.ToInt32(120 / fDPIset), Convert.ToInt32(24 / fDPIset));

                Button.Name = "ImageButton_" + i;
                // The click handler decides Yes/No/Ok/Cancel by matching this caption against
                // localized strings.
                Button.Tag = sOptions[i];
                Button.MouseLeftButtonUp += new MouseButtonEventHandler(TempImageButton_MouseLeftButtonUp);

                Messagebox.Children.Add(Button);
                Canvas.SetTop(Button, 100 / fDPIset);

                // actualx and the button width are already scaled above, so only the gap is scaled
                // here.
                Canvas.SetLeft(Button, actualx);
                actualx += Button.Width + 5 / fDPIset;
            }
        }

        //--------------------------

        //Error Message Box 
        public PELRAVELMessageBox(int icase)
        {
            // Error variant: adds no label. The helper classes draw onto Messagebox, which is
            // passed by ref. An icase matching no branch leaves only the background and the close
            // button.
            Button_Init_Event();
            if (icase == PELRAVELMessageBox.iGOOGLE_CHOME) //GOOGLE Setup item
            {
                Class.Class_GoogleChrome cGC = new Class.Class_GoogleChrome();
                cGC.PELRAVELMessageBox_For_GOOGLE_CHOME(ref Messagebox);
                cGC = null;

            }
            else if (icase == (int)Useful_Function.Useful_Class.TM_Operating_State.SyncFileErr)
            {
                ClassPELRAVELShared cSync = new ClassPELRAVELShared();
                cSync.Share_TrendMicroSafeSyncNotInstall_Show_Msg(ref Messagebox);
                cSync = null;
            }
            else if (icase == (int)Useful_Function.Useful_Class.TM_Operating_State.Connect_WebSide)
            {
                Class.ClassWebConnect cWebConnect = new Class.ClassWebConnect();

                ImageButton Button = null;
                // Button is filled in by the call. The handler can only be attached after the
                // call returns.
                cWebConnect.ConnectWebSide_Show_Msg(ref Messagebox, ref Button); 
                
                cWebConnect = null;
                // If the helper leaves Button null, this line throws NullReferenceException and
                // the constructor fails.
                Button.MouseLeftButtonUp += new MouseButtonEventHandler(Image_ConnectWebSide_MouseLeftButtonUp); 


            }
        }

        /// <summary>
        /// Restores the overlay and menu the same way the close button does, but it hides the
        /// overlay regardless of "bSetting" and sets no DialogResult.
        /// </summary>
        void Image_ConnectWebSide_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Rectangle rectangle2 = (System.Windows.Shapes.Rectangle)(Application.Current.MainWindow.Resources["rectangle2"]);
            rectangle2.Visibility = System.Windows.Visibility.Hidden;

            System.Windows.Forms.ContextMenuStrip C_Menu_ = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");

            for (int iCount = 1; iCount < C_Menu_.Items.Count - 2; iCount++)
                C_Menu_.Items[iCount].Enabled = true;

             Close();           
        }

        //--------------------------

        public PELRAVELMessageBox(Object MoveballTemp, string sMessage, params string[] sOptions)
        {
            // Variant tied to a MoveBall, whose download site and setup path drive the two
            // buttons. The cast throws InvalidCastException for any other type, while null passes
            // and leaves TempMoveball null.
            this.sMsg = sMessage;
            Button_Init_Event();
            
            Label_TextBlock.Text = sMsg;
              
            this.TempMoveball = (MoveBall)MoveballTemp;
            Animation.ClassMouseOver DPIset = new Animation.ClassMouseOver();
            Double fDPIset = DPIset.DPIGet();
            DPIset = null;

            Label Message = new Label();
            Message.Content = Label_TextBlock;
            Message.Height = 95 / fDPIset;
            Message.Width = 507 / fDPIset;
            Message.Foreground = System.Windows.Media.Brushes.DarkGray;
            if (fDPIset > 1)
                Message.FontSize = 12;
            else
                Message.FontSize = 14;

            Message.VerticalContentAlignment = System.Windows.VerticalAlignment.Center; //垂直置中
            Message.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;   //水平向左
            Message.FontFamily = new FontFamily("Arial");

            Messagebox.Children.Add(Message);
            // When scaled, the label is pinned 8 pixels from the top rather than 20/factor.
            if ( fDPIset > 1)
               Canvas.SetTop(Message, 8);
            else
               Canvas.SetTop(Message, 20 / fDPIset);
            

            Canvas.SetLeft(Message, 100 / fDPIset);

            // SetLeft below divides this again by the factor, so the first button lands at
            // 180/factor². At 1.25 that is 144, then 115.2.
            double actualx = 180 / fDPIset;

            for (int i = 0; i < sOptions.Length; i++)
            {
                ImageButton Button = null;


                // When the language ID is "411", the first and later buttons get wider scaled
                // sizes for the IDS_MessageBox2 and IDS_MessageBox4 captions. Otherwise they use
                // fixed unscaled widths of 270 and 210.
                if (i == 0) { 
                      if (Lang.sGetsLangID() == "411" && sOptions[i] == Lang.sLangGetString("IDS_MessageBox2")) { 
                         Button = new ImageButton(sOptions[i], Convert.ToInt32(290 / fDPIset), Convert.ToInt32(24 / fDPIset));
                      }else {
                        {
                           Button = new ImageButton(sOptions[i], 270, 24);
                        }
                      }
                }
                else
                {
                    if (Lang.sGetsLangID() == "411" && sOptions[i] == Lang.sLangGetString("IDS_MessageBox4")) { Button = new ImageButton(sOptions[i], Convert.ToInt32(240 / fDPIset), Convert.ToInt32(24 / fDPIset)); }else{ 

                       Button = new ImageButton(sOptions[i], 210, 24);  }
                }
                // No Tag is set here, so the handler's caption checks see null and only match a
                // null localized string. These buttons are therefore normally handled by Name:
                // ImageButton_0 opens the site and ImageButton_1 runs the installer.
                Button.Name = "ImageButton_" + i;
                Button.MouseLeftButtonUp += new MouseButtonEventHandler(TempImageButton_MouseLeftButtonUp);

                Messagebox.Children.Add(Button);
                Canvas.SetTop(Button, 100 / fDPIset);
                if (Lang.sGetsLangID() == "411" && sOptions[i] == Lang.sLangGetString("IDS_MessageBox2"))
                {
                    // Shifts these captions 73/factor (or 60/factor below) to the left of the
                    // doubly scaled position to make room for their wider buttons.
                    Canvas.SetLeft(Button, (actualx ) / fDPIset - 73 / fDPIset);
                }
                else if (Lang.sGetsLangID() == "411" && sOptions[i] == Lang.sLangGetString("IDS_MessageBox4"))
                {
                   Canvas.SetLeft(Button, actualx / fDPIset - 60 / fDPIset); 
                }
                else
                   Canvas.SetLeft(Button, actualx / fDPIset);

                // Unlike the other overload, the gap in this step is not divided by the DPI factor.
                actualx += (Button.Width + 5);
            }
        }

        //--------------------------

        #region IDisposable Member

        ~PELRAVELMessageBox()
        {
           // The finalizer path only marks the instance disposed and clears nothing.
           Dispose(false);
        }

        /// <summary>
        /// Clears the close-button reference only on the explicit path. isDisposed is set either
        /// way, so later calls do nothing more. The close-button handlers dereference Button_Close,
        /// so they must not run after Dispose(true).
        /// </summary>
        protected void Dispose(Boolean Diposing)
        {
           if (!isDisposed) 
           {
              if (Diposing)
              {
                 Button_Close = null;
              }
           }
           isDisposed = true;
        }

        /// <summary>
        /// SuppressFinalize stops the finalizer from running a second Dispose pass later.
        /// </summary>
        public void Dispose()
        {
           Dispose(true); //釋放所有資源。
           GC.SuppressFinalize(this);
        }
        #endregion

        private String GetDisplayString()
        {
            return this.Label_TextBlock.Text;
        }
        /// <summary>
        /// Used after a failed action to rewrite the message text in the open window.
        /// </summary>
        private void SetDisplayString(String sNewString)
        {
            this.Label_TextBlock.Text = sNewString;
        }

        #region Private Method
        /// <summary>
        /// Checks the Tag against localized Yes, No, Ok and Cancel in that order, and only then
        /// falls back to the button's Name. The four caption cases set DialogResult and then run
        /// the close-button logic to restore shared state. The sender is assumed to be an
        /// ImageButton, and anything else throws on Button.Tag.
        /// </summary>
        void TempImageButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImageButton Button = sender as ImageButton;
            string ButtonOption = Button.Tag as string;

            if (ButtonOption == Lang.sLangGetString("IDS_Yes")) 
            {
                this.DialogResult = true;
                // A forced, immediate restart through cmd runs only for Yes when the message is
                // exactly IDS_OC1. Any other Yes just closes the window.
                string sCmdLine = @"/c shutdown -r -f -t 0";
                if (sMsg == Lang.sLangGetString("IDS_OC1"))
                {
                    Process myProcess = new Process();
                    ProcessStartInfo myProcessStartInfo = new ProcessStartInfo("cmd", sCmdLine);
                    myProcessStartInfo.RedirectStandardOutput = true;
                    myProcessStartInfo.UseShellExecute = false;
                    myProcessStartInfo.CreateNoWindow = true;

                    myProcess.StartInfo = myProcessStartInfo;
                    myProcess.Start();
                }
                Button_Close_MouseUp(null, null);
            }
            else if (ButtonOption == Lang.sLangGetString("IDS_No"))
            {
                this.DialogResult = false;
                // On No the overlay is hidden here even when "bSetting" is true.
                // Button_Close_MouseUp would leave it visible in that case.
                Rectangle rectangle2 = (System.Windows.Shapes.Rectangle)(Application.Current.MainWindow.Resources["rectangle2"]);
                if (rectangle2.Visibility == Visibility.Visible)
                {
                    rectangle2.Visibility = System.Windows.Visibility.Hidden;
                }
                Button_Close_MouseUp(null, null); 
            }
            else if (ButtonOption == Lang.sLangGetString("IDS_Ok"))
            {
                this.DialogResult = true;
                Button_Close_MouseUp(null, null);
            }
            else if (ButtonOption == Lang.sLangGetString("IDS_Cancel"))
            {
                this.DialogResult = false;
                Button_Close_MouseUp(null, null);
            }
            else if (Button.Name == "ImageButton_0")
            {
                // Failure text is rebuilt from sMsg each time, so repeated failed clicks show one
                // appended line rather than accumulating several.
                if (TempImageButton_Webside() == -1)
                    SetDisplayString(sMsg + "\n" + Lang.sLangGetString("IDS_MessageBox3"));
            }
            else if (Button.Name == "ImageButton_1")
            {
                if (TempImageButton_Install() == -1)
                    SetDisplayString(sMsg + "\n" + Lang.sLangGetString("IDS_MessageBox5"));
            }
        }

        /// <summary>
        /// Returns -1 when the MoveBall has no site or the launch raises Win32Exception, and 0
        /// otherwise. A null TempMoveball throws NullReferenceException, which the catch does not
        /// handle, so it escapes to the caller.
        /// </summary>
        private int TempImageButton_Webside()
        {
            string sWebSide = null;
            try
            {
                sWebSide = TempMoveball.sWebsiteDownload;
                if (String.IsNullOrEmpty(sWebSide))
                {
                    return -1;
                }

                if (sWebSide != null && sWebSide != "")
                {
                    // On a 64-bit OS, a site containing "EASY_VIEWER" has its "EASY_VIEWER_X86"
                    // part swapped for "EASY_VIEWER_X64" before opening.
                    if ((sWebSide.IndexOf("EASY_VIEWER") != -1) && Environment.Is64BitOperatingSystem == true) //64Bits
                        sWebSide = sWebSide.Replace("EASY_VIEWER_X86", "EASY_VIEWER_X64");

                    Class.Class_GoogleChrome.Open_WebSide(sWebSide);
                }

            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                System.Console.WriteLine("About Webside_MouseDown ex : " + ex.Message);
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Runs the MoveBall's setup path from a ready CD-ROM drive. It returns 0 on launch, -1 for
        /// no path, no drive or a general failure, and -2 for Win32Exception. The caller shows its
        /// failure line only for -1, so -2 changes nothing on screen.
        /// </summary>
        private int TempImageButton_Install()
        {
            string sInstall = TempMoveball.sSubItemSetupItem;//link i.e. "setup.exe"
            if (sInstall == null)
            {
                return -1;
            }

            DriveInfo[] drives = DriveInfo.GetDrives();
            string sDir_temp = Directory.GetCurrentDirectory();
            string sCD_ROM_temp = null;

            // get CD-ROM drive letter
            foreach (System.IO.DriveInfo d in drives)
            {
                // The loop keeps overwriting the match, so with several ready optical drives the
                // last one listed wins. The drive's string form is its root, for example "D:\",
                // and the relative setup path is appended to it.
                if (d.DriveType == DriveType.CDRom && d.IsReady)
                    sCD_ROM_temp = d.ToString();
            }

            if (sCD_ROM_temp != null && sCD_ROM_temp != "")
                sCD_ROM_temp += sInstall;
            else
            {
                Directory.SetCurrentDirectory(sDir_temp);
                return -1;
            }

            // Blocks the calling thread, which is the UI thread when invoked from the click
            // handler, for three seconds before launching.
            Thread.Sleep(3000);
            try
            {
                // Makes the setup's folder current so it can resolve sibling files. For example,
                // "D:\setup\setup.exe" gives "D:\setup". Each exit path restores the directory
                // saved at entry, which the SyncEditing GIF lookup depends on.
                Directory.SetCurrentDirectory(sCD_ROM_temp.Substring(0, sCD_ROM_temp.LastIndexOf('\\')));

                Process processNow = new Process()
                {
                    EnableRaisingEvents = true,
                    StartInfo = { FileName = sCD_ROM_temp },
                };

                processNow.Start();
            }
            catch (System.ComponentModel.Win32Exception nEx)
            {
                Directory.SetCurrentDirectory(sDir_temp);
                return -2;
            }
            catch (Exception ex)
            {
                Directory.SetCurrentDirectory(sDir_temp);              
                return -1;
            }

            Directory.SetCurrentDirectory(sDir_temp);
            return 0;
        }

        public void PELRAVELMessageBox_Close()
        {
            this.Close();
        }
        
        //PELRAVEL msg close button
        void Button_Close_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Also called directly with null arguments by the option handler, so it must not use
            // sender or e. The overlay is hidden only when "bSetting" is false. The menu range
            // re-enabled matches the one disabled at setup.
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\close_over.png"));

            bool isSetting = (bool)Application.Current.MainWindow.Resources["bSetting"];
            
            if (isSetting == false)
            {
                Rectangle rectangle2 = (System.Windows.Shapes.Rectangle)(Application.Current.MainWindow.Resources["rectangle2"]);
                rectangle2.Visibility = System.Windows.Visibility.Hidden;
            }

            System.Windows.Forms.ContextMenuStrip C_Menu_ = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");

            for (int iCount = 1; iCount < C_Menu_.Items.Count - 2; iCount++)
                C_Menu_.Items[iCount].Enabled = true;

            this.Close();
        }
        /// <summary>
        /// Together with the enter and leave handlers, this gives the close icon its pressed, hover
        /// and normal images. MouseUp shows the hover image just before closing.
        /// </summary>
        void Button_Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\close_down.png"));
        }
        void Button_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\close_default.png"));
        }
        void Button_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\close_over.png"));
        }


        public static void CloseMsg()
        {
        }

        #endregion
    }
}
