/*
 * Checks for a newer online build and, if the user agrees, downloads and launches an updater. A
 * 500 ms DispatcherTimer walks sDownloadList by the index iDownloadCount, saving each URL to the
 * temp folder through Downloader and restarting or cancelling transfers whose progress stalls.
 * When the timer runs past the first item, CheckDRAVAVIKVersion reads the downloaded XML manifest
 * and compares its version with the registry and with the assembly version. On the user's
 * confirmation it appends the executable's URL and restarts the timer. When the timer runs past
 * the second item, the executable is started from the temp folder and the window closes.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml;

namespace DRAVAVIK
{
    /// <summary>
    /// UpdateToOnlineVersion.xaml 的互動邏輯
    /// </summary>
    public partial class UpdateToOnlineVersion : Window
    {
        /// <summary>
        /// Drives the whole sequence. The constructor starts it, and CheckDRAVAVIKVersion restarts
        /// it after appending the second URL.
        /// </summary>
        private DispatcherTimer T_Download = new DispatcherTimer();
        private Downloader myDownloader;
        /// <summary>
        /// Index into sDownloadList: 0 is the manifest and 1 is the executable. Its value when the
        /// list runs out (1 or 2) selects the final step.
        /// </summary>
        private int iDownloadCount;
        private List<string> sDownloadList = new List<string>();
        private string XML_Name = "PELRAVEL SUITE";
        private string REG_Name = "PELRAVEL SUITE";
        /// <summary>
        /// The default of 32 selects the registry path without Wow6432Node. getOSInfo overwrites
        /// this field as a side effect.
        /// </summary>
        private int iOSArchitecture = 32;

        /// <summary>
        /// iRetryTimer counts consecutive ticks with unchanged progress, and iRetryCount counts
        /// restarts of the current item.
        /// </summary>
        private int iRetryTimer = 0;
        private int iRetryCount = 0;

        public UpdateToOnlineVersion()
        {
            InitializeComponent();

            //Xml
            sDownloadList.Add("http://liveupdate.example/autobios/DataBase/LU5/LU5_LMU.xml");

            T_Download.Tick += new EventHandler(Timer_Download);
            T_Download.Interval = new TimeSpan(0, 0, 0, 0, 500);
            T_Download.Start();

        }

        private void Timer_Download(object sender, EventArgs e)
        {
            if (iDownloadCount < sDownloadList.Count)
            {
                // No transfer is running, so one is started for the current index and saved in the
                // temp folder under the URL's file name. The stall counters are reset at the same
                // time.
                if (myDownloader == null)
                {
                    myDownloader = new Downloader(sDownloadList[iDownloadCount], Path.GetTempPath() + Path.GetFileName(sDownloadList[iDownloadCount]));
                    iRetryTimer = 0;
                    iRetryCount = 0;

                    myDownloader.Start();

                    if (iDownloadCount == 0)
                    {
                        TextBlock_Downloader.Text = "Checking " + REG_Name + " online Version..."; 
                    }
                    else if (iDownloadCount == 1)
                    {    
                        TextBlock_Downloader.Text = "Downloading " + REG_Name + " online Version..."; 
                    }
                }
                else
                {
                    // A tick where progress equals what the bar already shows counts as stalled,
                    // and any change resets that count.
                    if (ProgressBar_Downloader.Value == myDownloader.iDownloadProgress)
                    {
                        iRetryTimer++;
                    }
                    else 
                    {
                        iRetryTimer = 0;
                    }
                    
                    ProgressBar_Downloader.Value = myDownloader.iDownloadProgress;                      

                    // A finished item advances the index. The next tick then starts the following
                    // download or, once past the end, runs the final step.
                    if (myDownloader.IsDone)
                    {
                        if (iDownloadCount == 0)
                        {
                            TextBlock_Downloader.Text = "Finish Checking " + REG_Name + " online Version...";
                        }
                        else if (iDownloadCount == 1)
                        {   
                            TextBlock_Downloader.Text = "Finish Downloading " + REG_Name + " online Version...";
                        }
                        
                        myDownloader = null;
                        iDownloadCount++;
                    }
                    else if (iRetryTimer > 10 && iRetryCount < 3)
                    {
                        iRetryTimer = 0;
                        iRetryCount++;
                        myDownloader.Stop();

                        if (iDownloadCount==0)
                        {
                            TextBlock_Downloader.Text = "Retry Checking " + REG_Name + " online Version..."; 
                        }
                        else if (iDownloadCount == 1)
                        {
                            TextBlock_Downloader.Text = "Retry Downloading " + REG_Name + " online Version..."; 
                        }
                        
                        myDownloader.Start();
                        Downloader.fs.Close();
                    }
                    else if (iRetryTimer > 10)
                    {
                        myDownloader.Stop();
                        
                        if (iDownloadCount == 0)
                        {
                            TextBlock_Downloader.Text = "Cancel Checking " + REG_Name + " online Version..."; 
                        }
                        else if (iDownloadCount == 1)
                        {
                            TextBlock_Downloader.Text = "Cancel Downloading " + REG_Name + " online Version..."; 
                        }

                        File.Delete(Path.GetTempPath() + Path.GetFileName(sDownloadList[iDownloadCount]));
                        myDownloader = null;
                        iDownloadCount++;
                        Downloader.fs.Close();
                    }

                }
            }
            else
            {
                // The tick stays stopped unless CheckDRAVAVIKVersion starts the timer again.
                T_Download.Stop();
                if (iDownloadCount == 1)
                {                    
                    CheckDRAVAVIKVersion();
                }
                else if (iDownloadCount == 2)
                {
                    //GO to SUtility.exe

                    if (File.Exists(System.IO.Path.GetTempPath() + "SUtility.exe"))
                    {
                        System.Diagnostics.Process p = new System.Diagnostics.Process();

                        // Shell execution is needed for the runas verb, which asks Windows to
                        // elevate the process.
                        p.StartInfo.UseShellExecute = true;
                        p.StartInfo.CreateNoWindow = true;

                        p.StartInfo.FileName = Path.GetTempPath() + "SUtility.exe";
                        
                        p.StartInfo.WorkingDirectory = Path.GetTempPath();

                        p.StartInfo.FileName = Path.GetTempPath() + "SUtility.exe";
                        // getOSInfo yields names such as "XP32", and only names without "XP"
                        // request elevation.
                        if (getOSInfo().ToUpper().IndexOf("XP") == -1)
                        {                          
                            p.StartInfo.Verb = "runas";
                        }
                        // A Win32Exception, raised for example when the elevation prompt is
                        // declined, is ignored, and the window still closes.
                        try
                        {
                            p.Start();
                            // Waits at most half a second, then the window closes whether or not
                            // the process has exited.
                            p.WaitForExit(500);
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                        }

                        this.Close();

                    }
                    else
                    {
                        this.Close();
                    }
                }
            }



        }

        private void CheckDRAVAVIKVersion()
        {
            
            XmlDocument xmlDocument = new XmlDocument();
            XmlNodeList utlNodeList = null;

            // A missing or unreadable manifest ends the check by closing the window, and an
            // unreadable one is also deleted.
            if (!File.Exists(Path.GetTempPath() + "LU5_LMU.xml"))
            {
                this.Close();
                return;
            }

            try 
            {
                xmlDocument.Load(Path.GetTempPath() + "LU5_LMU.xml");
            } 
            catch (Exception) 
            {
                File.Delete(Path.GetTempPath() + "LU5_LMU.xml");
                this.Close();
                return;
            }

            XmlNode PELRAVELNode = xmlDocument.SelectSingleNode("/PELRAVEL");

            utlNodeList = xmlDocument.SelectNodes("/PELRAVEL/UTL");

            bool bFound = false;
            // Entries whose Item text equals XML_Name are checked against the OS, and bFound
            // records whether any of them matched.
            foreach (XmlNode utlNode in utlNodeList)
            {
                XmlNode ItemNode = utlNode.SelectSingleNode("Item");

                //Compare item
                if (ItemNode.InnerText == XML_Name)
                {
                    // The OS text matches if it is "ALL" or contains the getOSInfo string, such as
                    // "W764". With "ALL" the || short-circuits and getOSInfo is not called.
                    // iOSArchitecture then keeps its value when the registry path is chosen: 32,
                    // unless an earlier getOSInfo call changed it.
                    XmlNode osNode = utlNode.SelectSingleNode("OS");

                    //compare OS
                    if (osNode.InnerText == "ALL"
                        || osNode.InnerText.IndexOf(getOSInfo()) != -1)
                    {
                        bFound = true;

                        XmlNode versionNode = utlNode.SelectSingleNode("Version");

                        //compare version
                        RegistryKey TmpRegistryKey = Registry.LocalMachine.OpenSubKey(iOSArchitecture == 32 ?
                                                    @"SOFTWARE\PELRAVEL\Drivers\" + REG_Name : @"SOFTWARE\Wow6432Node\PELRAVEL\Drivers\" + REG_Name);
                        // If the key is absent, the installed version stays empty, which differs
                        // from any non-empty online version and so passes on to Compare_Version.
                        string sRegistryVersion = "";

                        if (TmpRegistryKey != null)
                        {
                            sRegistryVersion = (string)TmpRegistryKey.GetValue("Version");
                        }

                        // A matching registry version means nothing to do. Otherwise the
                        // assembly's own version decides through Compare_Version.
                        if (versionNode.InnerText != sRegistryVersion)
                        {
                            if (!Compare_Version(versionNode.InnerText))
                            {
                                this.Close();
                                return;
                            }

                            LoadLanguage();
                            sGetsLangID();

                            // The localized text uses %N for the name, %V for the online version
                            // and %n for line breaks. A missing resource gives an empty message.
                            var ret = MessageBox.Show(sLangGetString("IDS_UpdateNewVersion").Replace("%N", REG_Name).Replace("%V", versionNode.InnerText).Replace(@"%n", "\n"), "PELRAVEL SUITE", MessageBoxButton.YesNo);
                            if (ret == MessageBoxResult.Yes)
                            {
                                //Delete temp exe
                                Delete_DRAVAVIK_TEMP_File();

                                //Download the update executable
                                this.Visibility = Visibility.Visible;
                                XmlNode WebPathNode = utlNode.SelectSingleNode("WebPath");

                                // Appending a second URL makes iDownloadCount (1) less than Count
                                // (2) again. Restarting the timer then downloads the executable,
                                // and the later end branch launches it.
                                sDownloadList.Add("http://liveupdate.example/autobios/DVD/UTILITY/" + WebPathNode.InnerText + "/SUtility.exe");
                                T_Download.Start();
                            }
                            else
                            {
                                this.Close();
                            }
                        }
                        else
                        {
                            this.Close();
                        }

                    }

                }
            } //for EACH
            // Closes when no entry matched this item and OS.
            if (!bFound)
            {
                this.Close();  //not found in LU.xml
                return;
            }
        }

        private void Delete_DRAVAVIK_TEMP_File()
        {
            // Removes a leftover .tmp copy, then pauses one second before the new download starts.
            string strSUtilityTmpFile = Path.GetTempPath() + "SUtility.exe.tmp";

            if (File.Exists(strSUtilityTmpFile))
            {
                File.Delete(strSUtilityTmpFile);
                System.Threading.Thread.Sleep(1000);
            }
        }

        private static bool Compare_Version(string stronline_version)
        {
            string strlocal_version = ReadPelravelRegistryKey();

            // The local version comes from the executing assembly, with the build padded to three
            // digits. For example, 1.2.5 gives "1.2.005", which Version parses back as 1.2.5.
            strlocal_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." +
                                        System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor + "." +
                                        (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build < 10 ? "00" :
                                        (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build < 100 ? "0" : "")) +
                                        System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();

            // Returns true only when the online string parses and is strictly greater. Online
            // "1.3.0" against local 1.2.5 gives true, and an unparsable string gives false.
            if (!Version.TryParse(stronline_version, out Version online_version) || new Version(strlocal_version) >= online_version)
            {
                return false;
            }
            return true;
        }

        private static string ReadPelravelRegistryKey()
        {
            string sWorkDir = null;

            object objWorkDir = null;
            RegistryKey TmpMAINRegistryKey = null;

            try
            {
                // Tries the native registry view first, then the Wow6432Node path, and returns
                // null when neither key exists.
                TmpMAINRegistryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PELRAVEL\PELRAVEL SUITE", false);
                if (TmpMAINRegistryKey != null)
                {
                    objWorkDir = TmpMAINRegistryKey.GetValue("WorkDir");
                    sWorkDir = objWorkDir.ToString();
                }
                else
                {
                    TmpMAINRegistryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\PELRAVEL\PELRAVEL SUITE", false);
                    if (TmpMAINRegistryKey != null)
                    {
                        objWorkDir = TmpMAINRegistryKey.GetValue("WorkDir");
                        sWorkDir = objWorkDir.ToString();
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception, including the NullReferenceException from ToString when the
                // WorkDir value is absent, is only logged, and the method returns null.
                Console.WriteLine("ReadPelravelRegistryKey Exception : " + e.Message);
            }
            return sWorkDir;

        }

        public void LoadLanguage()
        {
            ResourceDictionary dic = null;
            try
            {
                // The file name is the installed UI culture's LCID in hex, so 0x409 gives
                // Lang\res409.xaml and 0x404 gives Lang\res404.xaml. A load failure falls back to
                // res409.xaml.
                dic = Application.LoadComponent(new Uri("Lang\\" + String.Format("res{0:X}", (System.Globalization.CultureInfo.InstalledUICulture.LCID)) + ".xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch (Exception)
            {
                dic = Application.LoadComponent(new Uri("Lang\\res409.xaml", UriKind.Relative)) as ResourceDictionary;
            }
            if (dic != null)
            {
                // All merged dictionaries are replaced by this one, so FindResource in
                // sLangGetString resolves keys from the chosen language.
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                {
                    Application.Current.Resources.MergedDictionaries.Clear();
                }
                Application.Current.Resources.MergedDictionaries.Add(dic);
            }
        }

        public string sGetsLangID()
        {
            string lcidStr = String.Format("{0:X}", (System.Globalization.CultureInfo.InstalledUICulture.LCID));
            // Checks for the file relative to the current working directory and falls back to
            // "409" if it is absent.
            if (File.Exists("Lang\\res" + lcidStr + ".xaml") == false)
            {
                lcidStr = "409";
            }
            return lcidStr;
        }

        public string sLangGetString(string sIDString)
        {
            object objstr = null;

            try
            {
                // FindResource throws when the key is missing. The exception is swallowed, and the
                // method returns an empty string.
                objstr = Application.Current.FindResource(sIDString);
            }
            catch
            {
            }
            if (objstr != null)
            {
                return objstr.ToString();
            }
            return "";
        }

        public string getOSInfo()
        {

            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            string operatingSystem = "";

            // The Win9x family is told apart by minor version: 0 is "95", 10 is "98" or "98SE",
            // and 90 is "ME".
            if (os.Platform == PlatformID.Win32Windows)
            {
                switch (vs.Minor)
                {


                    case 0:
                        operatingSystem = "95";
                        break;
                    case 10:
                        if (vs.Revision.ToString() == "2222A")

                            operatingSystem = "98SE";

                        else

                            operatingSystem = "98";

                        break;
                    case 90:

                        operatingSystem = "ME";
                        break;
                    default:
                        break;



                }
            }
            else if (os.Platform == PlatformID.Win32NT)
            {
                // The NT family is told apart by major version: 5.0 is "2K", other 5.x is "XP",
                // 6.0 is "V" and other 6.x is "W7". Any other major version leaves the name empty.
                switch (vs.Major)
                {


                    case 3:
                        operatingSystem = "NT3";
                        break;
                    case 4:
                        operatingSystem = "NT4";
                        break;
                    case 5:
                        if (vs.Minor == 0)
                            operatingSystem = "2K";
                        else
                            operatingSystem = "XP";
                        break;
                    case 6:
                        if (vs.Minor == 0)

                            operatingSystem = "V";

                        else

                            operatingSystem = "W7";

                        break;


                }
            }
            // Only a recognised OS gets an architecture suffix, so unknown versions return an
            // empty string and leave iOSArchitecture unchanged.
            if (operatingSystem != "")
            {
                string architecture = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                // PROCESSOR_ARCHITECTURE that is missing or starts with "x86" (case-insensitive)
                // means 32. Anything else, such as "AMD64", means 64, which gives names like
                // "W764".
                iOSArchitecture = String.IsNullOrEmpty(architecture) || String.Compare(architecture, 0, "x86", 0, 3, true) == 0 ? 32 : 64;

                operatingSystem += iOSArchitecture;

            }

            return operatingSystem;


        }
    }
}
