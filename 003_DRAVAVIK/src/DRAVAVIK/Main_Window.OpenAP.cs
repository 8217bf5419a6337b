// System by default
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Diagnostics;

// Foler Sturcture
using DRAVAVIK.Animation;

namespace DRAVAVIK
{
    /// <summary>
    /// Interaction logic for Main_Window.xaml
    /// </summary>
    public partial class Main_Window : Window
    {

        #region show & hidden UI  

        //Fast Boot 
        private void FastBoot_Show(MoveBall TempMoveBall)
        {
            APFunction_BG.Children.Clear();
            // The reference is cleared along with the panel's children so the field never points
            // at an image that is no longer displayed before a new one is built below.
            Image_Go2Bios = null;

            // Width grows to 300 over 100 ms, which matches the 300-pixel width given to the
            // "Open" button created below.
            DoubleAnimation da = new DoubleAnimation(300, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
            Rectangle_Name.BeginAnimation(Rectangle.WidthProperty, da);

            da = new DoubleAnimation(300, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
            Label_Name.BeginAnimation(Label.WidthProperty, da);

            // Height takes a full second to reach 146, so the panel finishes growing well after
            // the width and the button fade-in.
            da = new DoubleAnimation(146, new Duration(new TimeSpan(0, 0, 0, 0, 1000)));
            Rectangle_Name.BeginAnimation(Rectangle.HeightProperty, da);

            // Tag holds the work path and Name holds sName, so the click handler can start the
            // program and look up the matching MoveBall in MoveBalls.
            ImageButton_Name = new ImageButton("Open " + TempMoveBall.sDisplayName, 300, 26);
            ImageButton_Name.Name = TempMoveBall.sName;
            // The button starts invisible and is faded to full opacity over 500 ms by the
            // animation started below.
            ImageButton_Name.Opacity = 0;
            ImageButton_Name.Tag = TempMoveBall.sWorkPath;
            ImageButton_Name.MouseLeftButtonUp += ImageButton_Name_MouseLeftButtonUp;
            Canvas_Name.Children.Add(ImageButton_Name);
            Canvas.SetLeft(ImageButton_Name, 0);
            Canvas.SetTop(ImageButton_Name, 0);

            da = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
            ImageButton_Name.BeginAnimation(Image.OpacityProperty, da);

            Image_Go2Bios = new Image();
            Image_Go2Bios.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\FastBoot\\go2bios_default.png"));
            Image_Go2Bios.Height = 45;
            Image_Go2Bios.Width = 238;
            Image_Go2Bios.Opacity = 0;
            Canvas.SetLeft(Image_Go2Bios, 10);
            // A negative top places the image 40 units above the panel's origin.
            Canvas.SetTop(Image_Go2Bios, -40);

            // Removing before adding keeps the image from being added to APFunction_BG twice.
            APFunction_BG.Children.Remove(Image_Go2Bios);
            APFunction_BG.Children.Add(Image_Go2Bios);

            // The window closes itself when there is no current WPF Application object.
            if (System.Windows.Application.Current == null)
            {
                this.Close();
            }
        }

        //General APs
        private void iClick2_NormalAP_OpenAP(MoveBall TempMoveBall)
        {            
            // The name canvas is hidden first, and the name rectangle then shrinks to a 250 by 35
            // strip.
            Canvas_Name_hidden();

            DoubleAnimation da = new DoubleAnimation(250, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
            Rectangle_Name.BeginAnimation(Rectangle.WidthProperty, da);

            da = new DoubleAnimation(250, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
            Label_Name.BeginAnimation(Label.WidthProperty, da);

            da = new DoubleAnimation(35, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
            Rectangle_Name.BeginAnimation(Rectangle.HeightProperty, da);
            
            //Workaround
            string sTempCurrentPath = Directory.GetCurrentDirectory();
            // For example, "C:\Tools\app.exe" gives "C:\Tools". If the working path has a
            // backslash only at index 0, the folder is an empty string, and SetCurrentDirectory
            // throws an ArgumentException that is also swallowed.
            try
            {
                // The working directory is switched to the executable's own folder so tools that
                // load files by relative path find them; a path with no backslash keeps the
                // current directory.
                Directory.SetCurrentDirectory(TempMoveBall.sWorkPath.Substring(0, TempMoveBall.sWorkPath.LastIndexOf('\\')));
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (ArgumentException)
            {
            }

            // The previous directory is saved in sTempCurrentPath, and each exit path below
            // restores it. This holds only for the two caught exception types; any other exception
            // leaves the directory changed.
            try
            {
                // Process.Start can return null when no new process is created, hence the check
                // before enabling events.
                Process Pro = Process.Start(TempMoveBall.sWorkPath);
                if (Pro != null)
                {
                    Pro.EnableRaisingEvents = true;
                }
                
            }


            catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException)
            {
                // For this one native error code, the UI is reset and the directory restored
                // without showing any message box.
                if ((ex as Win32Exception)?.NativeErrorCode == 0x000004C7)
                {
                    Canvas_Name_hidden();
                    ShowNowImage();
                    MouseOver = new ClassMouseOver();
                    MouseOver.Image_Recover(false);
                    MouseOver = null;
                    Directory.SetCurrentDirectory(sTempCurrentPath);
                    return;
                }
                // execute common AP
                string sDetail = null;
                // The message box is only built when the executable does not exist and the entry
                // has a non-empty sType. Any other start failure just restores the directory and
                // returns.
                if (!File.Exists(TempMoveBall.sWorkPath) && TempMoveBall.sType != "")
                {
                    // display SlideButton and rectangle2
                    this.SlideButton.Visibility = Visibility.Visible;
                    rectangle2.Visibility = Visibility.Visible;

                    // check count
                    if(TempMoveBall.sName.ToUpper().IndexOf("LIVEUPDATE") != -1 && TempMoveBall.iStatus > 0)
                    {                        
                        // For example, a "LiveUpdate" entry with iStatus 3 gets the
                        // IDS_MessageBox6 text with "[count]" replaced by "3", followed by a
                        // newline.
                        sDetail = Lang.sLangGetString("IDS_MessageBox6").Replace("[count]", TempMoveBall.iStatus.ToString()) + "\n";                        
                    }
                    // When sDetail is still null, the += concatenation treats it as empty, so only
                    // the IDS_MessageBox1 text remains.
                    sDetail += Lang.sLangGetString("IDS_MessageBox1").Replace("[ApName]", TempMoveBall.sDisplayName);
                
                    PELRAVELMessageBox MessageBox = null;


                    // The "GoogleChrome" entry uses the single-argument constructor, so the detail
                    // text and button captions built above are not passed to it.
                    if (TempMoveBall.sName == "GoogleChrome")
                    {                        
                        MessageBox = new PELRAVELMessageBox(1);
                    }
                    else
                    {
                        MessageBox = new PELRAVELMessageBox(TempMoveBall, sDetail, new string[] { Lang.sLangGetString("IDS_MessageBox2"), Lang.sLangGetString("IDS_MessageBox4") });
                    }

                    this.Resources["iMovingIndex"] = -1;
                    ShowNowImage();
                    Canvas_Name_hidden();
                    MouseOver = new ClassMouseOver();
                    MouseOver.Image_Recover(false);
                    // The DPI factor is read before MouseOver is released, and it scales the
                    // dialog position below.
                    double dDPI = MouseOver.DPIGet();
                    MouseOver = null;

                    // When iShowCount equals iMaxCount, the dialog aligns with the BG_ALL canvas.
                    // Otherwise it is centred in the working area. For example, with a working
                    // area from 0 to 1920 and a dDPI of 1.25, the left is (1920 - 754) / 1.25 / 2
                    // = 466.4.
                    if (iShowCount == iMaxCount)
                    {
                        MessageBox.Left = Canvas.GetLeft(BG_ALL);
                    }
                    else 
                    {
                        RealLeft = System.Windows.Forms.SystemInformation.WorkingArea.Left;
                        RealRight = System.Windows.Forms.SystemInformation.WorkingArea.Right;
                        MessageBox.Left = ((RealRight - RealLeft) - 754) / dDPI / 2;
                    }

                    // For example, with a dDPI of 1.25 the top is 250 / 1.25 = 200.
                    MessageBox.Top = 250 / dDPI;
                    MessageBox.Visibility = Visibility.Visible;
                }

                Directory.SetCurrentDirectory(sTempCurrentPath);
                return;
            }
            Directory.SetCurrentDirectory(sTempCurrentPath);
        }

        /// <summary>
        /// The LiveUtil check and launch run on a BackgroundWorker so they do not block the UI
        /// thread. The argument is not read.
        /// </summary>
        void thread_Liveupdate(object objTemp)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(DoWork_Liveupdate);
            worker.RunWorkerAsync();
        }

        private void DoWork_Liveupdate(object sender, DoWorkEventArgs e)
        {
            string sTempDirectory = Directory.GetCurrentDirectory();
            // LiveUtil.exe is started only when no process named "LiveUtil" is already running.
            Process[] ProGetLU = Process.GetProcessesByName("LiveUtil");
            if (ProGetLU.Length <= 0)
            {
                Process pro = new Process();
                pro.StartInfo.FileName = "LiveUtil.exe";
                pro.StartInfo.Arguments = "";
                // With UseShellExecute set, the relative name "LiveUtil.exe" is started from the
                // directory that was current when the worker began.
                pro.StartInfo.WorkingDirectory = sTempDirectory;
                pro.StartInfo.UseShellExecute = true;
                pro.StartInfo.CreateNoWindow = true;
                try
                {
                    pro.Start();
                }
                catch (Exception ex)
                {
                    // A launch failure is only written to the console; nothing is reported to the
                    // UI.
                    Console.WriteLine("LiveUtil.exe Exception : " + ex.Message);
                    
                }
            }
            // The directory is set back to the value read at the start of this method.
            Directory.SetCurrentDirectory(sTempDirectory);
        }

        /// <summary>
        /// Click handler for the "Open" button built in FastBoot_Show. It switches to the program's
        /// folder, starts the program, falls back to a message box when the file is missing, then
        /// hides the canvas and restores the directory.
        /// </summary>
        void ImageButton_Name_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)  
        {
            ImageButton ChoiceImage = sender as ImageButton;
            string sTempCurrentDirectory = Directory.GetCurrentDirectory();
            // The path comes from the Tag that FastBoot_Show set to the MoveBall's sWorkPath.
            string sPath = ChoiceImage.Tag as string;
            MoveBall mMoveBall = new MoveBall();
            String MessageBoxDetail = null;

            // Workaround
            try
            {
                Directory.SetCurrentDirectory(sPath.Substring(0, sPath.LastIndexOf('\\')));
            }
            catch (DirectoryNotFoundException)
            {
            }
            catch (ArgumentException)
            {
            }

        try
            {
                // get mMoveBall 
                Int32 i;
                // If no entry matches the button's Name, mMoveBall ends as the last element of
                // MoveBalls. If MoveBalls is empty, it stays the default-constructed MoveBall.
                for (i = 0; i < MoveBalls.Count; i++)
                {
                    mMoveBall = (MoveBall)MoveBalls[i];
                    if (mMoveBall.sName == ChoiceImage.Name)
                    {
                        break;
                    }
                }
                // The detail text is built before Process.Start, so it is already available to the
                // catch block if starting fails.
                MessageBoxDetail = Lang.sLangGetString("IDS_MessageBox1").Replace("[ApName]", mMoveBall.sDisplayName);

                // check count
                if (mMoveBall.sName.ToUpper().IndexOf("LIVEUPDATE") != -1 && mMoveBall.iStatus > 0)
                {
                    MessageBoxDetail = Lang.sLangGetString("IDS_MessageBox6").Replace("[count]", mMoveBall.iStatus.ToString()) + "\n" + MessageBoxDetail;                    
                }
                Process pro = Process.Start(sPath);
                if (pro != null)
                {
                    pro.EnableRaisingEvents = true;
                }
            }
        
        
            catch (Exception ex) when (ex is Win32Exception || ex is InvalidOperationException)
            {
                // Unlike the general-AP path, this dialog does not depend on sType. It appears
                // whenever the file is missing or the path is empty.
                if (!File.Exists(sPath) || sPath == "")
                {
                    // display SlideButton and rectangle2
                    this.SlideButton.Visibility = Visibility.Visible;
                    rectangle2.Visibility = Visibility.Visible;
                    MouseOver = new ClassMouseOver();
                    // Image_Recover is passed true here, whereas the general-AP path passes false.
                    MouseOver.Image_Recover(true);
                    MouseOver = null;

                    PELRAVELMessageBox MessageBox = new PELRAVELMessageBox(mMoveBall, MessageBoxDetail, new string[] { Lang.sLangGetString("IDS_MessageBox2"), Lang.sLangGetString("IDS_MessageBox4") });
                    this.Resources["iMovingIndex"] = -1;
                    ShowNowImage();
                    
                    MessageBox.Left = Canvas.GetLeft(BG_ALL);
                    // The top is a fixed 250 with no DPI scaling, unlike the general-AP dialog.
                    MessageBox.Top = 250;
                    MessageBox.Visibility = Visibility.Visible;
                    MessageBox.Show();
                }
            }

            // The handler unsubscribes from the ImageButton_Name field, so at most one click is
            // handled per button that FastBoot_Show created.
            ImageButton_Name.MouseLeftButtonUp -= ImageButton_Name_MouseLeftButtonUp;

            // Canvas hidden
            Canvas_Name_hidden();

            // Workaround
            Directory.SetCurrentDirectory(sTempCurrentDirectory);
        }



        /// <summary>
        /// These button event handlers return immediately and have no effect.
        /// </summary>
        private void APFunction_Button_MouseMove(object sender, MouseEventArgs e)
        {
            return;
        }

        private void APFunction_Button_MouseLeave(object sender, MouseEventArgs e)
        {
            return;
        }

        private void APFunction_Button_MouseEnter(object sender, MouseEventArgs e)
        {
            return;
        }

        private void APFunction_Button_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            return;
        }
        #endregion


    }

}
