/*
 * Decides whether the Chrome entry stays in the list of MoveBall items, and builds the Chrome
 * offer shown in a message box. Install_GoogleChrome looks for chrome.exe first in the user's app
 * data, then in Program Files. Detect_GoogleChrome removes the GoogleChrome entry when the first
 * is found, and otherwise stores the Program Files path in it. The message box holds a checkbox
 * image and an install button whose handlers share bChome_Check_box: the checkbox flips it, and
 * the install click reads it to pick the installer arguments. That click runs a local installer
 * from the drive root if one is there, or else passes a download address to the Find_Browse
 * helper.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DRAVAVIK.Class
{
    class Class_GoogleChrome : System.IDisposable
    {
        /// <summary>
        /// Return codes of Install_GoogleChrome: 1 means chrome.exe was found under the user's
        /// profile, 2 means it was found in Program Files, 3 means it was found in neither.
        /// </summary>
        const int iGOOGLE_CHROME_INSTALL = 1;
        const int iPELRAVEL_CHROME_INSTALL = 2;
        const int iPELRAVEL_CHROME_NOTINSTALL = 3;
        private bool isDisposed;
        /// <summary>
        /// Tracks the checkbox image in the message box: true while checkbox-add is shown. It also
        /// decides whether the installer gets the /b switch.
        /// </summary>
        private bool bChome_Check_box = true;

        public Class_GoogleChrome() : base()
        {
        }

        /// <summary>
        /// The finalizer passes false, so collection and waiting for finalizers run only from
        /// Dispose.
        /// </summary>
        ~Class_GoogleChrome()
        {
            Dispose(false);
        }

        /// <summary>
        /// The body runs once; isDisposed is set on every call, including from the finalizer, so
        /// later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool Diposing)
        {
            if (!isDisposed)
            {
                if (Diposing)
                {
                    // With Diposing true this forces a collection of generations 0 and 1 and
                    // blocks until pending finalizers finish.
                    GC.Collect(1);
                    GC.WaitForPendingFinalizers();
                }
            }
            isDisposed = true;
        }

        void System.IDisposable.Dispose()
        {
            Dispose(true);
            // The finalizer is suppressed because Dispose has already run the same code.
            GC.SuppressFinalize(this);
        }

        #region static function
        // ==================================================================
        // Method Name:Get_GoogleChrome_sDisplayName()
        // ==================================================================
        public static string Get_GoogleChrome_sDisplayName()
        {
            // A fresh Class_Lang per call resolves the string key; only the resulting display text
            // is returned.
            Class_Lang lang = new Class_Lang();
            string strDisplayName = lang.sLangGetString("IDS_Google_Chome4");
            lang = null;
            return strDisplayName;
        }

        // ==================================================================
        // Method Name:Install_GoogleChrome()
        // ==================================================================
        public static int Install_GoogleChrome(string sOS, ref string sPath)
        {
            // Any OS name without "XP" is looked up under local app data; one containing it, e.g.
            // "Windows XP", uses roaming app data.
            if (sOS.IndexOf("XP") == -1)
                sPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Google\\Chrome\\Application\\chrome.exe";
            else
                sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Google\\Chrome\\Application\\chrome.exe";

            // A per-user copy wins: the path is cleared and code 1 returned, which
            // Detect_GoogleChrome takes as the cue to drop the Chrome entry.
            if (File.Exists(sPath))
            {
                sPath = null;
                return iGOOGLE_CHROME_INSTALL;
            }

            // On a 64-bit OS the 32-bit Program Files folder is the one checked.
            if (Environment.Is64BitOperatingSystem)
                sPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Google\\Chrome\\Application\\chrome.exe";
            else
                sPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + "\\Google\\Chrome\\Application\\chrome.exe";

            // sPath keeps the Program Files path for both code 2 and code 3, so the caller gets a
            // path even when no file is there.
            if (File.Exists(sPath))
            {
                return iPELRAVEL_CHROME_INSTALL;
            }
            return iPELRAVEL_CHROME_NOTINSTALL;
        }

        // ==================================================================
        // Method Name:Detect_GoogleChrome()  
        // ==================================================================
        public static void Detect_GoogleChrome(ref ArrayList MoveBalls, string sOS)
        {
            string strChromePath = "";
            int iRet = 0;

            // strChromePath is filled by the call; only code 1 removes the entry, while codes 2
            // and 3 store the Program Files path in it.
            iRet = Class_GoogleChrome.Install_GoogleChrome(sOS, ref strChromePath);

            if (iRet == iGOOGLE_CHROME_INSTALL)
                Class_GoogleChrome.RemovGoogleChrome(ref MoveBalls, true, strChromePath);
            else
                Class_GoogleChrome.RemovGoogleChrome(ref MoveBalls, false, strChromePath);
        }

        // ==================================================================
        // Method Name:RemovGoogleChrome()    
        // ==================================================================
        private static void RemovGoogleChrome(ref ArrayList MoveBalls, bool bRemove, string strPath)
        {
            // Only the first entry named GoogleChrome is touched; the return right after Remove
            // ends the loop, so the shifted indices are never used.
            for (int i = 0; i < MoveBalls.Count; i++)
            {
                MoveBall moveball = (MoveBall)MoveBalls[i];
                if (moveball.sName == "GoogleChrome")
                {
                    if (bRemove)
                        MoveBalls.Remove(moveball);
                    else
                    {
                        // The cast unboxes a copy of the struct, so the change reaches the list
                        // only once the copy is written back at index i.
                        moveball.sWorkPath = strPath;
                        MoveBalls[i] = moveball;
                    }
                    return;
                }
            }
        }

        // ==================================================================
        // Method Name:Google_Chrome_Visibile()    
        // ==================================================================
        public static void Google_Chrome_Visibile(ArrayList MoveBalls, ref int iVisibile)
        {
            // Only the last entry is checked, and iVisibile drops by one when it is Chrome. An
            // empty list makes the index -1 and throws ArgumentOutOfRangeException.
            if (((MoveBall)MoveBalls[(MoveBalls.Count - 1)]).sName == "GoogleChrome")
                iVisibile = iVisibile - 1;
        }

        // ==================================================================
        // Method Name:Copy_Google_File()    
        // ==================================================================
        public static void Copy_Google_File()
        {
            // Starts the copier from the current directory without waiting; its streams are not
            // redirected, so it cannot block on a pipe nobody reads.
            Process process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.RedirectStandardInput = false;
            process.StartInfo.RedirectStandardOutput = false;
            process.StartInfo.RedirectStandardError = false;
            process.StartInfo.FileName = "File_Copy.exe";
            process.StartInfo.Arguments = "";
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Dispose only frees this process handle; the started copier keeps running on its own.
            process.Start();
            process.Dispose();
        }

        #endregion

        #region 建立訊息方塊內容
        // ==================================================================
        // Method Name:PELRAVELMessageBox_For_GOOGLE_CHOME()  
        // ==================================================================
        public void PELRAVELMessageBox_For_GOOGLE_CHOME(ref Canvas Messagebox)
        {
            // Everything is built on a child canvas placed at 0,0 inside the caller's Messagebox;
            // nothing already in the caller's canvas is replaced.
            Canvas Child_Messagebox = new Canvas();
            Class_Lang lang = new Class_Lang();
            // Reset to true because the checkbox starts with the checkbox-add image, keeping the
            // flag and the picture in step each time the box is built.
            bChome_Check_box = true;

            //Setup Label
            Label lable_text1 = new Label();
            lable_text1.Content = lang.sLangGetString("IDS_Google_Chome1");
            lable_text1.Height = 30;
            lable_text1.Width = 507;
            // This grey brush is shared by both labels.
            SolidColorBrush mySolidColorBrush1 = new SolidColorBrush();
            mySolidColorBrush1.Color = System.Windows.Media.Color.FromArgb(255, 112, 112, 112);
            lable_text1.Foreground = mySolidColorBrush1;
            lable_text1.FontSize = 14;
            lable_text1.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(500);
            lable_text1.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            lable_text1.FontFamily = new System.Windows.Media.FontFamily("Arial"); ;
            Child_Messagebox.Children.Add(lable_text1);
            Canvas.SetTop(lable_text1, 51);
            Canvas.SetLeft(lable_text1, 100);

            //Setup Label
            Label lable_text2 = new Label();
            lable_text2.Content = lang.sLangGetString("IDS_Google_Chome2");
            lable_text2.Height = 24;
            lable_text2.Width = 484;
            lable_text2.Foreground = mySolidColorBrush1;
            lable_text2.FontSize = 12;
            lable_text2.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            lable_text2.FontFamily = new System.Windows.Media.FontFamily("Arial"); ;
            Child_Messagebox.Children.Add(lable_text2);
            Canvas.SetTop(lable_text2, 76);
            // The second label starts at x 128, just right of the 15-pixel checkbox at x 105, so
            // it reads as the checkbox's caption.
            Canvas.SetLeft(lable_text2, 128);

            //Setup Image
            ImageSource imgSrc = null;
            Image Image1 = new Image();
            imgSrc = new BitmapImage(new Uri("Pack://application:,,,/Image\\Google\\GoogleChrome_logo.jpg"));
            Image1.Source = imgSrc;
            Image1.Height = 60;
            Image1.Width = 60;
            Child_Messagebox.Children.Add(Image1);
            Canvas.SetTop(Image1, 41);
            Canvas.SetLeft(Image1, 29);

            Image Image_Google_Chome_Check_box = new Image();
            imgSrc = new BitmapImage(new Uri("Pack://application:,,,/Image\\Google\\checkbox-add.bmp"));
            Image_Google_Chome_Check_box.Source = imgSrc;
            Image_Google_Chome_Check_box.Height = 15;
            Image_Google_Chome_Check_box.Width = 15;
            Image_Google_Chome_Check_box.Cursor = Cursors.Hand ;
            Child_Messagebox.Children.Add(Image_Google_Chome_Check_box);
            Canvas.SetTop(Image_Google_Chome_Check_box, 80);
            Canvas.SetLeft(Image_Google_Chome_Check_box, 105);
            
            //Setup Button
            ImageButton ImageButton_Google_Install = new ImageButton(lang.sLangGetString("IDS_Google_Chome3"), 210, 24);
            Child_Messagebox.Children.Add(ImageButton_Google_Install);
            Canvas.SetTop(ImageButton_Google_Install, 100);
            Canvas.SetLeft(ImageButton_Google_Install, 420);

            // Both handlers are instance methods, so they read and write bChome_Check_box on this
            // object.
            Image_Google_Chome_Check_box.MouseLeftButtonUp += new MouseButtonEventHandler(Image_Google_Chome_Check_box_MouseLeftButtonUp);
            ImageButton_Google_Install.MouseLeftButtonUp += new MouseButtonEventHandler(Image_Google_Install_MouseLeftButtonUp);

            Canvas.SetLeft(Child_Messagebox, 0);
            Canvas.SetTop(Child_Messagebox, 0);
            Messagebox.Children.Add(Child_Messagebox);
        }

        // ==================================================================
        // Method Name:Image_Google_Install_MouseLeftButtonUp()    
        // ==================================================================
        private void Image_Google_Install_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // The installer is looked for on the root of the drive holding the current directory,
            // in PELRAVEL\Google.
            string file = System.IO.Directory.GetDirectoryRoot(System.IO.Directory.GetCurrentDirectory()) + "\\PELRAVEL\\Google\\Chrome.exe";
            // The starting directory is saved so it can be restored after the installer runs from
            // its own folder.
            string Work_Dirpath = System.IO.Directory.GetCurrentDirectory();
            string Chrome_Arguments = " /r:MSIM ";

            if (File.Exists(file))
            {
                // Removing "Chrome.exe" from the path leaves its folder, which becomes the current
                // directory while the installer runs.
                System.IO.Directory.SetCurrentDirectory(file.Replace("Chrome.exe", ""));
                if (bChome_Check_box)
                {
                    // With the checkbox on, the arguments become " /r:MSIM  /b"; with it off, they
                    // stay " /r:MSIM ".
                    Chrome_Arguments = Chrome_Arguments + " /b";
                }
                try
                {
                    ProcessStartInfo info = new ProcessStartInfo();
                    info.UseShellExecute = true;
                    info.CreateNoWindow = true;
                    info.RedirectStandardOutput = false;
                    info.RedirectStandardInput = false;
                    info.ErrorDialog = true;
                    info.WindowStyle = ProcessWindowStyle.Hidden;
                    info.FileName = file;
                    info.Arguments = Chrome_Arguments;
                    Process process = Process.Start(info);
                    // WaitForExit holds this click handler, and so the window's thread, until the
                    // installer ends.
                    process.WaitForExit();
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
                // A Win32Exception from starting the installer is dropped, so the original
                // directory is still restored here.
                System.IO.Directory.SetCurrentDirectory(Work_Dirpath);
            }
            else
            {
                // Without a local installer, a fixed download address is handed to Open_WebSide
                // instead.
                Open_WebSide("http://liveupdate.example/autobios/DVD/UTILITY/OTHER/Google_Chrome/SUtility.exe");
            }
        }

        // ==================================================================
        // Method Name:Image_Google_Chome_Check_box_MouseLeftButtonUp()    
        // ==================================================================
        private void Image_Google_Chome_Check_box_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImageSource imgSrc = null;
            // sender is the checkbox image this handler was attached to.
            Image Image_Google_Chome_Check_box = sender as Image;

            // The image shown is the opposite of the current flag, and then the flag flips:
            // starting from true, a click shows checkbox-none and leaves the flag false.
            if (bChome_Check_box)
            {
                imgSrc = new BitmapImage(new Uri("Pack://application:,,,/Image\\Google\\checkbox-none.bmp"));
            }
            else
            {
                imgSrc = new BitmapImage(new Uri("Pack://application:,,,/Image\\Google\\checkbox-add.bmp"));
            }

            Image_Google_Chome_Check_box.Source = imgSrc;
            bChome_Check_box = !bChome_Check_box;
        }


        // ==================================================================
        // Method Name:Open_WebSide()    
        // ==================================================================
        public static void Open_WebSide(string strUrl)
        {
            Process process = new Process();

            String Syspatch = Environment.GetFolderPath(Environment.SpecialFolder.System);

            try
            {
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                // The helper is given by full path, built from the application's base folder.
                process.StartInfo.FileName = System.AppDomain.CurrentDomain.BaseDirectory + "\\Find_Browse.exe";
                // The URL follows a leading 1 and is wrapped in quotes, e.g. x gives ' 1 "x"', so
                // it stays one argument even if it holds spaces.
                process.StartInfo.Arguments = " 1 \"" + strUrl + "\"";
                process.Start();
            }
            catch (Exception ex)
            {
                // Start failures are only written to the console; the caller is not told.
                System.Console.WriteLine("google chrome Open_WebSide ex : " + ex.Message);
            }
        }
        #endregion
    }
}
