using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceProcess;

namespace LanvoNex
{
    public partial class Service1 : ServiceBase
    {
        private static string CurrentWorkPath = "";
        System.Timers.Timer timer1 = new System.Timers.Timer();
        public Service1()
        {
            InitializeComponent();
            CurrentWorkPath = AppDomain.CurrentDomain.BaseDirectory;
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                timer1.Elapsed += new System.Timers.ElapsedEventHandler(timer1_Elapsed);
                timer1.Interval = 5000;
                timer1.Start();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(ex.Message, EventLogEntryType.Error);
            }
        }

        protected override void OnStop()
        {
            try
            {
                timer1.Stop();
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(ex.Message, EventLogEntryType.Error);
            }
        }

        protected void AfterInstall()
        {
            try
            {
                //開啟service控制windows service，可去電腦管理的service那邊看，相關function可查google。
                ServiceController sc = new ServiceController();
                sc.ServiceName = "LanvoNex";
                sc.Start();
            }
            catch (ArgumentNullException ex)
            {
                WriteLog("AfterInstall (ArgumentNullException) :" + ex.Message);
            }
            catch (ArgumentException ex)
            {
                WriteLog("AfterInstall (ArgumentException) :" + ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                WriteLog("AfterInstall (InvalidOperationException) :" + ex.Message);
            }
            catch (Win32Exception ex)
            {
                WriteLog("AfterInstall (Win32Exception) :" + ex.Message);
            }
        }

        private void timer1_Elapsed(object sender, EventArgs e)
        {
            timer1.Stop();
            try
            {
                List<string> lstAddedFiles = new List<string>();
                List<string> lstRemovedFiles = new List<string>();
                List<string> MyFiles = new List<string>();
                GetFiles(new DirectoryInfo(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\Share Folder"), ref MyFiles);
                if (!File.Exists(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\FileList.log"))
                {
                    File.AppendAllText(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\FileList.log", "");
                }
                string[] prevFiles = File.ReadAllLines(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\FileList.log");
                //新增檔
                for (int i = 0; i < MyFiles.Count; i++)
                {
                    bool bFind = false;
                    for (int j = 0; j < prevFiles.Length; j++)
                    {
                        if (MyFiles[i] == prevFiles[j])
                        {
                            bFind = true;
                            break;
                        }
                    }
                    if (!bFind)
                    {
                        if (!Directory.Exists(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\Share Folder Backup"))
                        {
                            Directory.CreateDirectory(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\Share Folder Backup");
                        }
                        FileStream sourceStream = File.OpenRead(MyFiles[i].Split('＆')[0]);
                        lstAddedFiles.Add(MyFiles[i].Split('＆')[0]);
                        string sDestFilePath = Path.GetDirectoryName(MyFiles[i].Split('＆')[0].Replace(Path.DirectorySeparatorChar + "Share Folder" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + "Share Folder Backup" + Path.DirectorySeparatorChar));
                        if (!Directory.Exists(sDestFilePath))
                        {
                            Directory.CreateDirectory(sDestFilePath);
                        }
                        FileStream backupStream = File.Create(MyFiles[i].Split('＆')[0].Replace(Path.DirectorySeparatorChar + "Share Folder" + Path.DirectorySeparatorChar, Path.DirectorySeparatorChar + "Share Folder Backup" + Path.DirectorySeparatorChar) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xip");
                        GZipStream zipStream = new GZipStream(backupStream, CompressionMode.Compress);
                        int data = sourceStream.ReadByte();
                        while (data != -1)
                        {
                            zipStream.WriteByte((byte)data);
                            data = sourceStream.ReadByte();
                        }

                        zipStream.Dispose();
                        backupStream.Dispose();
                        sourceStream.Dispose();
                    }
                }
                //刪除檔
                for (int i = 0; i < prevFiles.Length; i++)
                {
                    bool bFind = false;
                    for (int j = 0; j < MyFiles.Count; j++)
                    {
                        if (MyFiles[j] == prevFiles[i])
                        {
                            bFind = true;
                            break;
                        }
                    }
                    if (!bFind)
                    {
                        lstRemovedFiles.Add(prevFiles[i].Split('＆')[0]);
                    }
                }

                //儲存檔名狀態
                File.WriteAllLines(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\FileList.log", MyFiles.ToArray());
                if ((lstAddedFiles.Count + lstRemovedFiles.Count) > 0)
                {
                    if (!File.Exists(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\FileListReport.log"))
                    {
                        File.AppendAllText(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\FileListReport.log", "");
                    }
                    StreamWriter sw = File.AppendText(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\FileListReport.log");
                    foreach (string item in lstAddedFiles)
                    {
                        sw.WriteLine("* " + item);
                    }
                    foreach (string item in lstRemovedFiles)
                    {
                        sw.WriteLine("- " + item);
                    }
                    sw.Close();
                }

                //刪除過久備份檔案
                if (!File.Exists(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\SharingSettings.ini"))
                {
                    File.AppendAllText(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\SharingSettings.ini", "[Setting]\r\nMaxStorageDays=7");
                }
                string[] sIni = File.ReadAllLines(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\SharingSettings.ini");
                int iMaxDays = 7;
                foreach (string sLine in sIni)
                {
                    if (sLine.StartsWith("MaxStorageDays") && sLine.IndexOf("=") != -1)
                    {
                        int.TryParse(sLine.Split('=')[1].Trim(), out iMaxDays);
                    }
                }
                if (Directory.Exists(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\Share Folder Backup"))
                {
                    DeleteOldFiles(new DirectoryInfo(Directory.GetDirectoryRoot(Directory.GetCurrentDirectory()) + @"PELRAVEL\Share Folder Backup"), iMaxDays);
                }
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(ex.Message, EventLogEntryType.Error);
            }

            timer1.Start();
        }

        private void DeleteOldFiles(DirectoryInfo di, int iMaxDays)
        {
            foreach (FileInfo fi in di.GetFiles("*.xip"))
            {
                string sDate = fi.Name.Substring(fi.Name.LastIndexOf('_') + 1);
                sDate = sDate.Substring(0, sDate.Length - 4);
                DateTime dtBackup = DateTime.ParseExact(sDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                if ((DateTime.Now - dtBackup).TotalDays > iMaxDays)
                {
                    fi.Delete();
                }
            }
            if ((di.GetFiles().Length == 0) && (di.GetDirectories().Length == 0))
            {
                di.Delete();
            }
            else
            {
                foreach (DirectoryInfo diChild in di.GetDirectories())
                {
                    DeleteOldFiles(diChild, iMaxDays);
                }
            }
        }

        //遞迴取得所有檔案
        private void GetFiles(DirectoryInfo di, ref List<string> MyFiles)
        {
            foreach (FileInfo fi in di.GetFiles("*"))
            {
                MyFiles.Add(fi.FullName + "＆" + fi.LastAccessTime.ToString() + "＆" + fi.Length);
            }
            foreach (DirectoryInfo diChild in di.GetDirectories())
            {
                GetFiles(diChild, ref MyFiles);
            }
        }

        private static void WriteLog(string Context)
        {
            if (File.Exists(CurrentWorkPath + "Service_Log.txt"))
            {
                if (new FileInfo(CurrentWorkPath + "Service_Log.txt").Length > (2 * 1024 * 1024))
                {
                    try
                    {
                        File.Delete(CurrentWorkPath + "Service_Log.txt");
                    }
                    catch (IOException)
                    {
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
            }

            try
            {
                using (StreamWriter log = new StreamWriter(CurrentWorkPath + "Service_Log.txt", true))
                {
                    log.WriteLine(DateTime.Now.ToLocalTime().ToString("yyyy/MM/dd hh:mm:ss") + "        " + Context);
                    log.Close();
                }
            }
            catch (IOException)
            {
            }
        }
    }
}
