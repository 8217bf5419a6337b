/*
 * Finds which cloud sync clients (Dropbox, Google Drive, Trend Micro SafeSync) are installed by
 * matching exact DisplayName values under the registry Uninstall keys, and uses that list
 * throughout. The list drives the selection labels, a prompt shown when nothing is found, a
 * default folder for each detected client, and the fallback choice when no saved setting exists.
 * The user's choice is kept in MultiCloud.ini under the application base directory: Save writes it
 * and LoadCloudSyncData reads it back. Labels and default folders come from separate
 * SearchCloudSpace calls, so their indexes line up only while the registry gives the same result.
 * LoadDefauleFolder must run before Get_DefaultFolder_Path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Shapes;

using DRAVAVIK.Animation;
using DRAVAVIK.Class;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace DRAVAVIK.Class
{
    class Class_MulitCloud
    {
        private Class_Lang Lang;
        /// <summary>
        /// Default folder for each detected client, in the order SearchCloudSpace returns them. It
        /// stays null until LoadDefauleFolder fills it. The local list inside that method has a
        /// similar name with a different spelling, so take care not to mix the two up.
        /// </summary>
        private List<string> List_DefauleCloudPath;
        public Class_MulitCloud()
        {

        }
        ~Class_MulitCloud()
        {
            Lang = null;
            List_DefauleCloudPath = null;
        }
        /// <summary>
        /// 新增CLabel For UI DATA BINDING
        /// </summary>
        /// <param name="List_labSelectItem"></param>
        public void AddLable_GetCloud(ref List<Label> List_labSelectItem)
        {
            // The caller's list is emptied first, so when no client is detected it comes back
            // empty rather than keeping old labels. Otherwise it gets one label per detected
            // client, in search order.
            List<string> List_CloudData = new List<string>();
            // 增加雲端服務標籤
            List_labSelectItem.Clear();
            SearchCloudSpace(ref List_CloudData);
            if (List_CloudData.Count > 0)
            {
                AddSelectCloudSpace_Label(List_CloudData, ref List_labSelectItem);
            }
        }
        /// <summary>
        /// 侦测雲端服务软体
        /// </summary>
        public bool Detect_Install_SafeSync()
        {
            // Returns true after showing the prompt only when the registry search finds no client
            // and the shared check reports SafeSync as not installed. In every other case nothing
            // is shown and false is returned.
            List<string> List_CloudData = new List<string>();
            List_CloudData.Clear();
            ClassPELRAVELShared Shared = new ClassPELRAVELShared();

            SearchCloudSpace(ref List_CloudData);
            if ((List_CloudData.Count == 0) && (!(Shared.Share_TrendMicroSafeSync_IsInstall())))
            {
                ClassMouseOver Mouseover = new ClassMouseOver();
                double dLeft = 0;
                double dRight = 0;

                int iShowCount = 0;

                double dFreeWidth;
                System.Drawing.Rectangle WA = System.Windows.Forms.SystemInformation.WorkingArea;
                dLeft = (WA.Left) / Mouseover.DPIGet();
                dRight = (System.Windows.Forms.SystemInformation.WorkingArea.Right) / Mouseover.DPIGet();

                PELRAVELMessageBox msgbox = new PELRAVELMessageBox(2);

                // Centres the message box within the working area, with every pixel value scaled
                // by the DPI factor.
                dFreeWidth = (dRight - dLeft - (684 / Mouseover.DPIGet() + 70 / Mouseover.DPIGet()));
                // Worked example: a 1920-pixel work area starting at 0, with DPIGet() returning
                // 1.25, gives dRight 1536 and a box width of 754/1.25 = 603.2. The free width is
                // then 932.8 and the left edge 466.4.
                Canvas.SetLeft(msgbox, dFreeWidth / 2);


                // All three resources must exist on the main window, or FindResource throws. The
                // cast also requires iShowCount to be stored as an int.
                iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
                SlideButton btn = (SlideButton)Application.Current.MainWindow.FindResource("SlideButton");
                Rectangle Rtan = (Rectangle)Application.Current.MainWindow.FindResource("rectangle2");


                // A count of zero or below hides the slide button and clears the rectangle's fill.
                // Any positive count shows the button and gives the rectangle a gray fill.
                if (iShowCount <= 0)
                {
                    btn.Visibility = Visibility.Hidden;
                    Rtan.Fill = Brushes.Transparent;
                }
                else
                {
                    btn.Visibility = Visibility.Visible;
                    Rtan.Fill = Brushes.Gray;
                }

                // Top uses the same scaled units as Left: 250 pixels divided by the DPI factor.
                msgbox.Top = 250 / Mouseover.DPIGet();
                msgbox.Visibility = Visibility.Visible;

                return true;
            }

            Shared = null;

            return false;
        }
        /// <summary>
        /// Search for the folder containing the cloud sync program in the registry.
        /// </summary>
        private void SearchCloudSpace(ref List<string> List_CloudData)
        {
            string sTemp;
            // The list is cleared on entry, so callers always get a fresh result. Names are
            // matched by exact, case-sensitive comparison with DisplayName.
            List_CloudData.Clear();
            RegistryKey reg;
            RegistryKey reg2;
            // Per-user installs are checked only for Dropbox. SafeSync and Google Drive are looked
            // for only in the machine-wide keys below.
            reg = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            reg2 = reg.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
            if (reg2 != null)
            {
                foreach (string itemSubKeyName in reg2.GetSubKeyNames())
                {
                    // A subkey without a DisplayName value yields null through the as-cast and is
                    // skipped.
                    sTemp = reg2.OpenSubKey(itemSubKeyName).GetValue("DisplayName") as string;
                    if ((sTemp != null) && (sTemp.Equals("Dropbox")))
                    {
                        List_CloudData.Add(sTemp);
                    }
                }
            }

            // On a 64-bit OS both registry views are read, the 64-bit view here and the 32-bit
            // view below, so a product registered in both views is added twice. A 32-bit OS reads
            // only the 32-bit view.
            if (Environment.Is64BitOperatingSystem == true)
            {
                reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                reg2 = reg.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
                if (reg2 != null)
                {
                    foreach (string itemSubKeyName in reg2.GetSubKeyNames())
                    {
                        string sDisplayName = reg2.OpenSubKey(itemSubKeyName).GetValue("DisplayName") as string;
                        if (sDisplayName != null)
                        {
                            if ((sDisplayName.Equals("Trend Micro SafeSync") == true) || (sDisplayName.Equals("Google Drive") == true))
                                List_CloudData.Add(sDisplayName);
                        }
                    }
                }
                reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            }
            else
            {
                reg = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }
            reg2 = reg.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall");
            if (reg2 != null)
            {
                foreach (string itemSubKeyName in reg2.GetSubKeyNames())
                {
                    string sDisplayName = reg2.OpenSubKey(itemSubKeyName).GetValue("DisplayName") as string;
                    if (sDisplayName != null)
                    {
                        if ((sDisplayName.Equals("Trend Micro SafeSync") == true) || (sDisplayName.Equals("Google Drive") == true))
                            List_CloudData.Add(sDisplayName);
                    }

                }
            }
            // When both SafeSync and Google Drive are found, one copy of each is moved to the end,
            // Google Drive first and then SafeSync. For example, Dropbox, SafeSync, Google Drive
            // becomes Dropbox, Google Drive, SafeSync. Remove drops only the first copy, so a
            // duplicate entry stays where it was.
            if (List_CloudData.Count >= 2)
            {
                if ((List_CloudData.Contains("Trend Micro SafeSync")) && (List_CloudData.Contains("Google Drive")))
                {
                    List_CloudData.Remove("Trend Micro SafeSync");
                    List_CloudData.Remove("Google Drive");

                    List_CloudData.Add("Google Drive");
                    List_CloudData.Add("Trend Micro SafeSync");
                }
            }
        }
        /// <summary>
        /// add label for select cloud space.
        /// </summary>
        private void AddSelectCloudSpace_Label(List<string> List_CloudData, ref List<Label> List_labSelectItem)
        {
            Label CloudLable = null;
            // Each label is named by its index and tagged with the full trimmed client name. The
            // tag therefore keeps the full name even though SafeSync is displayed in shortened
            // form.
            for (int i = 0; i < List_CloudData.Count; i++)
            {
                CloudLable = new Label();
                CloudLable.Name = "labCloudselect" + i;
                if (List_CloudData[i] == "Trend Micro SafeSync")
                {
                    CloudLable.Content = "SafeSync";
                }
                else
                {
                    CloudLable.Content = List_CloudData[i];
                }

                CloudLable.Tag = List_CloudData[i].Trim();
                CloudLable.Margin = new Thickness(0, -3, 0, 0);
                CloudLable.Height = 21;

                CloudLable.FontSize = 12;
                CloudLable.FontFamily = new FontFamily("Arial");
                CloudLable.Foreground = Brushes.White;
                CloudLable.Background = Brushes.Transparent;

                List_labSelectItem.Add(CloudLable);
            }
        }
        private void CheckMultiCloudFile(string sCMD)
        {


            string fileNamePath;
            string sCloudSetting = "";
            string sCloudName = "";
            string sCloudPath = "";
            string sNeverRemind = "";
            string sFirstSelect = "";
            Class_INI objINIFile = null;
            fileNamePath = "";
            objINIFile = new Class_INI(fileNamePath);
            sCloudSetting = objINIFile.IniReadValue("MultiCloud", "CloudSetting");
            sCloudName = objINIFile.IniReadValue("MultiCloud", "CloudName");
            sCloudPath = objINIFile.IniReadValue("MultiCloud", "CloudPath");
            sNeverRemind = objINIFile.IniReadValue("MultiCloud", "Cloudneverremind");
            sFirstSelect = objINIFile.IniReadValue("MultiCloud", "CloudFirstSelect");


        }
        /// <summary>
        /// Load Cloud sync data.
        /// </summary>
        /// <param name="CloudName"></param>
        /// <param name="CloudPath"></param>
        public void LoadCloudSyncData(ref string CloudName, ref string CloudPath)
        {
            string fileNamePath;
            // Reads from the application base directory, where Save writes.
            fileNamePath = AppDomain.CurrentDomain.BaseDirectory + "\\Suite_RobotRemoteControl\\Data\\MultiCloud.ini";
            List<string> List_CloudData = new List<string>();
            // Without a saved file, CloudName becomes the first detected client and CloudPath is
            // left as the caller passed it. If nothing is detected, both are left unchanged.
            if (File.Exists(fileNamePath) == false)
            {
                List_CloudData.Clear();
                //Search for the folder containing the cloud sync program in the registry.
                SearchCloudSpace(ref List_CloudData);
                if (List_CloudData.Count > 0)
                {
                    //Select cloud space.
                    CloudName = List_CloudData[0];
                }
                return;
            }


            Class_INI objINIFile;

            objINIFile = new Class_INI(fileNamePath);
            string sCloudSetting = objINIFile.IniReadValue("MultiCloud", "CloudSetting");
            string sNeverRemind = objINIFile.IniReadValue("MultiCloud", "Cloudneverremind");
            string sFirstSelect = objINIFile.IniReadValue("MultiCloud", "CloudFirstSelect");


            // With a saved file, the stored name and path replace whatever the caller passed in.
            CloudName = objINIFile.IniReadValue("MultiCloud", "CloudName");
            CloudPath = objINIFile.IniReadValue("MultiCloud", "CloudPath");

            //Check for Cloud folder.
            if (Directory.Exists(CloudPath) == false)
            {
                // Directory.Exists is false for an empty path too, so both a removed folder and a
                // blank setting come back as an empty string.
                CloudPath = "";
            }
        }
        public void LoadDefauleFolder()
        {
            Common Comc = new Common();
            //Get OS version.
            string OSVersion = Comc.getOSInfo();
            bool IsGoogle = false;
            // Candidates are kept at fixed positions: 0 is Dropbox, 1 is Google, and 2 is the
            // Share Folder used for SafeSync. The mapping loop below indexes by these positions.
            List<string> List_DefaultCloudPath = new List<string>();
            List<string> List_CloudData = new List<string>();
            SearchCloudSpace(ref List_CloudData);
            // The field is rebuilt on every call, so earlier results are discarded.
            List_DefauleCloudPath = new List<string>();
            // An OS description containing XP uses the Documents folder as the base; any other OS
            // uses the user profile.
            if (OSVersion.IndexOf("XP") > -1)
            {
                List_DefaultCloudPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Dropbox");
                List_DefaultCloudPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Google Drive");
                List_DefaultCloudPath.Add(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + "PELRAVEL\\Share Folder");
            }
            else
            {
                List_DefaultCloudPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Dropbox");
                // The first profile subfolder whose full path contains "Google " with a trailing
                // space is taken, such as a Google Drive folder. If none matches, a Google folder
                // path under the profile is used whether or not it exists.
                string[] dirs = System.IO.Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
                foreach (string dir in dirs)
                {
                    if (dir.IndexOf("Google ") > -1)
                    {
                        List_DefaultCloudPath.Add(dir);
                        IsGoogle = true;
                        break;
                    }
                }
                if (IsGoogle == false)
                    List_DefaultCloudPath.Add(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Google");

                // The Share Folder sits at the root of the drive holding the current working
                // directory; a current directory on C: gives C:\PELRAVEL\Share Folder.
                List_DefaultCloudPath.Add(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + "PELRAVEL\\Share Folder");
            }

            // Each detected client appends its candidate, so the field's indexes follow
            // SearchCloudSpace order. For example, with Dropbox and Google Drive detected, index 0
            // holds the Dropbox path and index 1 the Google path.
            if (List_CloudData.Count > 0)
            {
                for (int i = 0; i < List_CloudData.Count; i++)
                {
                    if (List_CloudData[i] == "Dropbox")
                    {
                        List_DefauleCloudPath.Add(List_DefaultCloudPath[0]);
                    }
                    else if (List_CloudData[i] == "Google Drive")
                    {
                        List_DefauleCloudPath.Add(List_DefaultCloudPath[1]);
                    }
                    else if (List_CloudData[i] == "Trend Micro SafeSync")
                    {
                        List_DefauleCloudPath.Add(List_DefaultCloudPath[2]);
                    }
                }
            }
        }

        public string Get_DefaultFolder_Path(int iIndex)
        {
            // Requires LoadDefauleFolder to have run first; before that the field is null. An
            // index at or past the number of detected clients throws ArgumentOutOfRangeException.
            return List_DefauleCloudPath[iIndex];
        }
        public void Save(string sCloudName, string CloudPath)
        {
            string fileNamePath;
            Class_INI objINIFile = null;
            string sNeverRemind = "";
            // Uses the same path that LoadCloudSyncData reads.
            fileNamePath = AppDomain.CurrentDomain.BaseDirectory + "\\Suite_RobotRemoteControl\\Data\\MultiCloud.ini";
            objINIFile = new Class_INI(fileNamePath);
            // The never-remind flag is read before the file is deleted so that it carries over
            // into the rewritten file. Deleting also drops any other keys the old file held. An
            // empty flag is saved as 0.
            if (File.Exists(fileNamePath))
            {
                sNeverRemind = objINIFile.IniReadValue("MultiCloud", "Cloudneverremind");
                File.Delete(fileNamePath);
            }
            if (sNeverRemind == "")
            {
                sNeverRemind = "0";
            }
            // CloudSetting and CloudFirstSelect are always written as 1, whatever was stored
            // before.
            objINIFile.IniWriteValue("MultiCloud", "CloudSetting", "1");
            objINIFile.IniWriteValue("MultiCloud", "CloudName", sCloudName);
            objINIFile.IniWriteValue("MultiCloud", "CloudPath", CloudPath);
            objINIFile.IniWriteValue("MultiCloud", "Cloudneverremind", sNeverRemind);
            objINIFile.IniWriteValue("MultiCloud", "CloudFirstSelect", "1");
            objINIFile = null;
            // The name match is a case-insensitive substring test, so Google Drive, or any name
            // containing google, triggers the folder adjustment on a fresh instance.
            if (sCloudName.ToLower().IndexOf("google") > -1)
            {
                Class_MulitCloud Multi = new Class_MulitCloud();
                Multi.For_GoogleDrive_DirectorySecurity();


            }
        }

        public void For_GoogleDrive_DirectorySecurity()
        {

            string sPath = System.IO.Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)) +
                "PELRAVEL\\PELRAVEL SUITE\\Suite_RobotRemoteControl\\\\AdjustDir.exe";
            Common Comc = new Common();

            //Get OS version.
            string OSVersion = Comc.getOSInfo();

            // Acts only when the OS description contains XP, and the XP64 test is already covered
            // by that check. It also requires AdjustDir.exe to exist on the system drive. The
            // program is started without waiting for it, and any exception from starting it is
            // ignored.
            if ((OSVersion.IndexOf("XP") > -1) || (OSVersion.IndexOf("XP64") > -1))
            {
                try
                {
                    //執行「設定MSI資料夾繼承Google Drive 的繼承設定」
                    if (File.Exists(sPath))
                        System.Diagnostics.Process.Start(sPath);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
