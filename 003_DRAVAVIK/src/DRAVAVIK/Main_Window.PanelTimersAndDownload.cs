/*
 * Runs the main window's periodic jobs and the per-item download flow. Timer_CommandCenter watches
 * CommandCenter.ini for a restart request, and Timer_SuperCharger keeps SuperCharger_SwitchOnOff
 * in step with the ChargerRequest value in SuperCharger.ini. Timer_LiveUpdate reads the LU5 files
 * into LiveUpdateData and iLiveupdateCount, updates the LIVEUPDATE ball badge, and rebuilds the
 * list panel with its download buttons, status label and progress bar. A click on a download
 * button sets iLiveupdate_IsClick, stops T_LiveUpdate and starts an asynchronous WebClient
 * download into the temp folder. The progress and completion handlers then drive the bar, run and
 * delete the file, start thread_Liveupdate again and restart T_LiveUpdate. These handlers share
 * the progress values, the click flag and the process working directory, which two of them change
 * and then restore.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Net;
using System.Collections;
using System.ComponentModel;
using DRAVAVIK.Class;

namespace DRAVAVIK
{
    /// <summary>
    /// Main_Window.xaml 的互動邏輯
    /// </summary>
    public partial class Main_Window : Window
    {
        /// <summary>
        /// Polls only while bDoOCGenie is set. It reads both keys on every tick and acts only when
        /// Restart is "1", so the dialog is raised once for each request written to the file.
        /// </summary>
        private void Timer_CommandCenter(object sender, EventArgs e)
        {
            if (bDoOCGenie)
            {
                string sBIOSMode = "";
                string sRestart = "";

                // The path is built from the current directory, so it relies on the other handlers
                // here having restored any working-directory change they made.
                Class_INI iniCommandCenter = new Class_INI(Environment.CurrentDirectory + "\\CommandCenter.ini");

                sBIOSMode = iniCommandCenter.IniReadValue("CC", "BIOSMode");
                sRestart = iniCommandCenter.IniReadValue("CC", "Restart");

                if (sRestart == "1")
                {
                    // BIOSMode is written back with the value just read, so it is unchanged.
                    // Restart goes back to "0", so the next tick finds no pending request even
                    // before bDoOCGenie is cleared.
                    iniCommandCenter.IniWriteValue("CC", "BIOSMode", sBIOSMode);
                    iniCommandCenter.IniWriteValue("CC", "Restart", "0");
                    // Clearing bDoOCGenie stops all later polling, and the slide button and
                    // rectangle2 become visible again.
                    bDoOCGenie = false;
                    SlideButton.Visibility = Visibility.Visible;
                    rectangle2.Visibility = Visibility.Visible;
                    bOCGenieClick = false;

                    PELRAVELMessageBox PELRAVEL_MessageBox = new PELRAVELMessageBox(string.Format("{0}", Lang.sLangGetString("IDS_OC1")), new string[] { Lang.sLangGetString("IDS_Yes"), Lang.sLangGetString("IDS_No") });

                    // When iShowCount has reached iMaxCount, the dialog lines up with BG_ALL's
                    // left edge. Otherwise it is placed from the span between RealLeft and
                    // RealRight; for example, RealLeft 0 and RealRight 1920 give (1920 - 0 - 754)
                    // / 2 = 583.
                    if (iShowCount == iMaxCount)
                    {
                        PELRAVEL_MessageBox.Left = Canvas.GetLeft(BG_ALL);
                    }
                    else
                    {
                        PELRAVEL_MessageBox.Left = (RealRight - RealLeft - 754) / 2;
                    }

                    PELRAVEL_MessageBox.Top = 250;
                    PELRAVEL_MessageBox.Visibility = Visibility.Visible;
                    // ShowDialog blocks this handler until the dialog closes, and only then is
                    // Canvas_Name hidden.
                    PELRAVEL_MessageBox.ShowDialog();

                    Canvas_Name_hidden();
                }
            }
        }

        /// <summary>
        /// Does nothing while iNow_Status is 4 or before SuperCharger_SwitchOnOff exists. Otherwise
        /// it reads the request from SuperCharger.ini, installs the service if needed, sets the
        /// switch and rewrites the file.
        /// </summary>
        private void Timer_SuperCharger(object sender, EventArgs e)
        {
            if (iNow_Status == 4)
            {
                return;
            }

            if (SuperCharger_SwitchOnOff != null)
            {
                string[] sIniLines = new string[] { };
                // "2" is the default request. The switch logic below treats "2" as off and every
                // other value as on.
                string sChargerRequest = "2";

                // A missing file is created holding the default. sIniLines then stays empty, so
                // the scan below leaves the request at "2".
                if (File.Exists("SuperCharger.ini") == false)
                {
                    StreamWriter sWriter = System.IO.File.CreateText("SuperCharger.ini");
                    sWriter.Write("[Super]\r\nChargerRequest=" + sChargerRequest);
                    sWriter.Close();
                }
                else
                {
                    sIniLines = File.ReadAllLines("SuperCharger.ini");
                }

                // Every line that starts with ChargerRequest overwrites the value, so the last one
                // wins. The text after the first "=" is trimmed, so "ChargerRequest= 1 " gives
                // "1". A line with no "=" gives IndexOf -1 and Substring(0), so the whole trimmed
                // line becomes the value.
                foreach (string sTempLine in sIniLines)
                {
                    if (sTempLine.StartsWith("ChargerRequest"))
                    {
                        sChargerRequest = sTempLine.Substring(sTempLine.IndexOf("=") + 1).Trim();
                    }
                }

                // When the service check fails, the file is saved first with the current request.
                // The working directory then moves into the relative Super-Charger folder for the
                // installer run and is put back afterwards.
                if (!IsInstalledChargerService())
                {
                    StreamWriter sWriter = System.IO.File.CreateText("SuperCharger.ini");
                    sWriter.Write("[Super]\r\nChargerRequest=" + sChargerRequest);
                    sWriter.Close();
                    string sCurrentPath = Directory.GetCurrentDirectory();
                    Directory.SetCurrentDirectory("Super-Charger");

                    try
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.UseShellExecute = true;
                        startInfo.CreateNoWindow = true;
                        startInfo.RedirectStandardOutput = false;
                        startInfo.RedirectStandardInput = false;
                        startInfo.ErrorDialog = true;
                        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        // The drive letter is the first character of the system folder path, so a
                        // system folder on C: gives an installer path under C:. The runas verb
                        // together with UseShellExecute asks Windows for elevation.
                        startInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 1) + ":\\PELRAVEL\\PELRAVEL SUITE\\Super-Charger\\SuiteChargeService.exe";
                        startInfo.Arguments = "-msiinstall";
                        startInfo.Verb = "runas";

                        Process prcProcess = Process.Start(startInfo);

                        // WaitForExit holds this handler until the installer ends, so the switch
                        // below is set only after the install attempt.
                        prcProcess.WaitForExit();
                    }
                    catch (Win32Exception)
                    {
                        //Operation required elevation
                    }

                    // The saved directory is restored whether the installer ran or Process.Start
                    // threw. Relative paths such as SuperCharger.ini and LU5 depend on this.
                    Directory.SetCurrentDirectory(sCurrentPath);
                }

                if (SuperCharger_SwitchOnOff != null)
                {
                    // Any value other than "2", including "0", "1" or an empty string, turns the
                    // switch on.
                    if (sChargerRequest != "2")
                    {
                        SuperCharger_SwitchOnOff.SwitchToOn();
                    }
                    else
                    {
                        SuperCharger_SwitchOnOff.SwitchToOff();
                    }
                }

                // The file is rewritten on every tick with only the section header and one key, so
                // any other lines in it are dropped.
                StreamWriter sWriterSave = System.IO.File.CreateText("SuperCharger.ini");
                sWriterSave.Write("[Super]\r\nChargerRequest=" + sChargerRequest);
                sWriterSave.Close();
            }
        }

        /// <summary>
        /// Works only while iNow_Status is -1. It gathers the update count and item list, then
        /// refreshes the ball badge and every list panel inside Canvas_Name.
        /// </summary>
        private void Timer_LiveUpdate(object sender, EventArgs e)
        {
            if (iNow_Status != -1)
            {
                return;
            }

            int iTempVal = 0;

            //LiveUpdate自動更新程式尚未結束，不讀取[資訊]
            if (Process.GetProcessesByName("LiveUtil2").Length > 0)
            {
                Process[] p_LiveUtil;
                p_LiveUtil = Process.GetProcessesByName("LiveUtil");
                foreach (Process thisProc in p_LiveUtil)
                {
                    thisProc.Kill();
                }
            }
            else //LiveUpdate自動更新程式為閒置，需讀取[資訊]
            {
                if (Process.GetProcessesByName("LiveUtil").Length <= 0)
                {
                    ParameterizedThreadStart pts = new ParameterizedThreadStart(thread_Liveupdate);

                    // Start() with no argument passes null to the ParameterizedThreadStart target.
                    // A failure to start is only written to the console, and this tick carries on
                    // with the files already on disk.
                    Thread tLiveUpdate = new Thread(pts);
                    try
                    {
                        tLiveUpdate.Start();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("ex : " + ex.Message);
                    }
                }
            }
            //檢查是否有交互式更新
            if (File.Exists("LU5\\LiveUtil.exe.config"))
            {
                try
                {
                    using (TextReader tr = new StreamReader("LU5\\LiveUtil.exe.config"))
                    {
                        string line;
                        while ((line = tr.ReadLine()) != null)
                        {
                            int iLine;
                            if (int.TryParse(line, out iLine))
                                iTempVal = iLine;
                        }
                    }
                    if (iTempVal != 0)
                    {
                        iLiveupdateCount = iTempVal;
                    }
                }
                catch (IOException)
                {

                }
            }
            string strPath = Directory.GetCurrentDirectory();

            // LiveUpdateData is rebuilt from List.ini on each tick. If the read fails, Data stays
            // a single empty line, no record is added, and the pending check below resets the
            // count to zero.
            if (File.Exists(strPath + "\\LU5\\List.ini"))
            {
                LiveUpdateData.Clear();
                string[] Data = new string[] { "" };

                try
                {
                    Data = File.ReadAllLines("LU5\\List.ini");
                }
                catch (Exception)
                {
                    
                }

                // Records are taken as five-line blocks, and a block is committed on every line
                // whose zero-based index has remainder 4. For example, "[A]", "CurrVer=1.0",
                // "OnlineVer=1.1", "WebPath=p" and one more line add record A at index 4. A header
                // line starts a new Hashtable, and later key lines fill the table most recently
                // started.
                int iIndex = 0;
                Hashtable HashtableTemp = null;
                int iNon_Update = 0;
                foreach (string sLine in Data)
                {
                    if (sLine.IndexOf("[") != -1 && sLine.IndexOf("]") != -1)
                    {
                        HashtableTemp = new Hashtable();
                        string Item = sLine.Replace("[", "").Replace("]", "");
                        // The IDS_Titanium header is swapped for one of two fixed display names,
                        // chosen by TempCommon.sLangID.
                        if (Item == "IDS_Titanium")
                        {
                            if (TempCommon.sLangID == "404" || TempCommon.sLangID == "804") //Language = Traditional Chinese, Simplified Chinese
                            {
                                Item = "PC-cillin 2012";
                            }
                            else //Language = Other
                            {
                                Item = "Titanium Internet Security";
                            }
                        }
                        HashtableTemp["Item"] = Item;
                    }
                    else if (sLine.StartsWith("CurrVer="))
                    {
                        string CurrVer = sLine.Replace("CurrVer=", "");
                        HashtableTemp["CurrVer"] = CurrVer;
                    }
                    else if (sLine.StartsWith("OnlineVer="))
                    {
                        string OnlineVer = sLine.Replace("OnlineVer=", "");
                        HashtableTemp["OnlineVer"] = OnlineVer;
                    }
                    else if (sLine.StartsWith("WebPath="))
                    {
                        string WebPath = sLine.Replace("WebPath=", "");
                        HashtableTemp["WebPath"] = WebPath;
                    }

                    // A committed record counts as pending when CompareVersion(OnlineVer, CurrVer)
                    // is positive or CurrVer is blank. The same test decides the download button
                    // and the counts further down.
                    if (iIndex % 5 == 4)
                    {
                        LiveUpdateData.Add(HashtableTemp);
                        if ((CompareVersion((string)HashtableTemp["OnlineVer"], (string)HashtableTemp["CurrVer"]) > 0) || (((string)HashtableTemp["CurrVer"]).Trim() == ""))
                        {
                            iNon_Update++;
                        }
                    }
                    iIndex++;
                }

                // With no pending record, the count taken from the config is overridden to 0 and
                // the list is emptied, so the badge and panel show nothing to update.
                if (iNon_Update == 0)
                {
                    iLiveupdateCount = 0;
                    LiveUpdateData.Clear();
                }
            }

            // Update the status of LiveUpdate MoveBall
            if (!bMoving)
            {
                for (int i = 0; i < MoveBalls.Count; i++)
                {
                    MoveBall ball = (MoveBall)MoveBalls[i];
                    if (ball.sName.ToUpper().IndexOf("LIVEUPDATE") != -1)
                    {
                        ball.iStatus = iLiveupdateCount;
                        MoveBalls[i] = ball;

                        // A positive count shows the number badge and the tooltip. Zero or a
                        // negative count hides the badge.
                        if (iLiveupdateCount > 0)
                        {
                            ball.Label_Status.Content = string.Format("{0}", iLiveupdateCount);
                            ball.Image_Status_BG.Visibility = Visibility.Visible;
                            ball.Label_Status.Visibility = Visibility.Visible;
                            ball.Image_BG.ToolTip = Lang.sLangGetString("IDS_LIVEUPDATE_Tips");
                        }
                        else if (iLiveupdateCount <= 0)
                        {
                            ball.Image_Status_BG.Visibility = Visibility.Hidden;
                            ball.Label_Status.Visibility = Visibility.Hidden;
                            ball.Image_Status_BG.ToolTip = null;
                        }
                    }
                }
            }

            // Child types are compared by their full type-name string, so only the exact Canvas,
            // ScrollViewer, Label and ProgressBar types match and derived types are passed over.
            for (int i = 0; i < Canvas_Name.Children.Count; i++)
            {
                if (Canvas_Name.Children[i].GetType().ToString() == "System.Windows.Controls.Canvas")
                {
                    Canvas child = Canvas_Name.Children[i] as Canvas;

                    for (int j = 0; j < child.Children.Count; j++)
                    {
                       
                        if (child.Children[j].GetType().ToString() == "System.Windows.Controls.ScrollViewer")
                        {
                            ScrollViewer scrollViewer = child.Children[j] as ScrollViewer;
                            Canvas LiveUpdatePanel = scrollViewer.Content as Canvas;

                            // The row panel is cleared and rebuilt on every tick. Row k is a
                            // 21-high canvas placed at top k * 21 and left -10.
                            LiveUpdatePanel.Children.Clear();

                            for (int k = 0; k < LiveUpdateData.Count; k++)
                            {
                                Hashtable hashtable = LiveUpdateData[k];
                                Canvas canvas = new Canvas();
                                canvas.Height = 21;
                                canvas.Width = 450;
                                ImageBrush ib_bk = new ImageBrush();
                                ib_bk.ImageSource = new BitmapImage(new Uri(@"Pack://application:,,,/Image\APFunction\LiveUpdateItem_GB.png"));
                                canvas.Background = ib_bk;
                                LiveUpdatePanel.Children.Add(canvas);
                                Canvas.SetLeft(canvas, -10);
                                Canvas.SetTop(canvas, k * 21);

                                //為了ScrollViewer可以出現垂直滾動條
                                if ((k + 1) * 22 > 130)
                                {
                                    LiveUpdatePanel.Height = (k + 1) * 21;
                                }

                                //Item
                                Label NameTemp = new Label();
                                // The item name, current version and online version labels sit at
                                // x = 5, 233 and 328 in the row, each raised by 4.
                                NameTemp.Height = 30;
                                NameTemp.Width = 350;
                                NameTemp.FontSize = 12;
                                NameTemp.Foreground = Brushes.White;
                                NameTemp.FontFamily = new FontFamily("Arial");
                                NameTemp.Content = hashtable["Item"];
                                NameTemp.VerticalContentAlignment = VerticalAlignment.Center;
                                canvas.Children.Add(NameTemp);
                                Canvas.SetLeft(NameTemp, 5);
                                Canvas.SetTop(NameTemp, -4);

                                //CurrVer
                                NameTemp = new Label();
                                NameTemp.Height = 30;
                                NameTemp.Width = 350;
                                NameTemp.FontSize = 12;
                                NameTemp.Foreground = Brushes.White;
                                NameTemp.FontFamily = new FontFamily("Arial");
                                // A blank CurrVer is shown as "Not Installed", which matches the
                                // pending rule's blank-version case.
                                NameTemp.Content = ((String)hashtable["CurrVer"]).Trim() == "" ? "Not Installed" : hashtable["CurrVer"];
                                NameTemp.VerticalContentAlignment = VerticalAlignment.Center;
                                canvas.Children.Add(NameTemp);
                                Canvas.SetLeft(NameTemp, 233);
                                Canvas.SetTop(NameTemp, -4);

                                //OnlineVer
                                NameTemp = new Label();
                                NameTemp.Height = 30;
                                NameTemp.Width = 350;
                                NameTemp.FontSize = 12;
                                NameTemp.Foreground = Brushes.White;
                                NameTemp.FontFamily = new FontFamily("Arial");
                                NameTemp.Content = hashtable["OnlineVer"];
                                NameTemp.VerticalContentAlignment = VerticalAlignment.Center;
                                canvas.Children.Add(NameTemp);
                                Canvas.SetLeft(NameTemp, 328);
                                Canvas.SetTop(NameTemp, -4);

                                //Button
                                if (iLiveupdate_IsClick == 0)
                                {
                                    if ((CompareVersion((string)hashtable["OnlineVer"], (string)hashtable["CurrVer"]) > 0) || (((string)hashtable["CurrVer"]).Trim() == ""))
                                    {
                                        ImageButton imgbtn = new ImageButton("LiveUpdateItemDownload", 21, 21);
                                        
                                        // The name joins "_0" and the index as text, so row 3
                                        // becomes LiveUpdateItem_03 and row 12 becomes
                                        // LiveUpdateItem_012.
                                        imgbtn.Name = "LiveUpdateItem_0" + k;
                                        imgbtn.Tag = hashtable["WebPath"];
                                        imgbtn.MouseLeftButtonUp += new MouseButtonEventHandler(LiveUpdateDownloadButton_MouseLeftButtonUp);
                                        imgbtn.MouseEnter += new MouseEventHandler(LiveUpdateDownloadButton_MouseEnter);
                                        imgbtn.MouseLeave += new MouseEventHandler(LiveUpdateDownloadButton_MouseLeave);

                                        canvas.Tag = "LiveUpdateItemDownload";
                                        canvas.Name = "LiveUpdateItemDownload";

                                        canvas.Children.Add(imgbtn);
                                        Canvas.SetLeft(imgbtn, 425); 
                                        Canvas.SetTop(imgbtn, 0); 
                                    }
                                }
                            }
                        }
                        else if (child.Children[j].GetType().ToString() == "System.Windows.Controls.Label")
                        {
                            // For the status label, the pending count is worked out again from
                            // LiveUpdateData. A label whose text starts with the IDS_windows1_4
                            // string is rewritten as that string, " : " and iLiveupdateCount; a
                            // count of 3 gives "<text> : 3".
                            Label child1 = child.Children[j] as Label;
                            string sTemp = child1.Content as string;

                            //Count
                            int iNon_Update = 0;
                            
                            foreach (Hashtable htData in LiveUpdateData)
                            {
                                if ((CompareVersion((string)htData["OnlineVer"], (string)htData["CurrVer"]) > 0) || (((string)htData["CurrVer"]).Trim() == ""))
                                {
                                    iNon_Update++;
                                }
                            }

                            if (sTemp.StartsWith(Lang.sLangGetString("IDS_windows1_4")))
                            {
                                child1.Content = Lang.sLangGetString("IDS_windows1_4") + " : " + iLiveupdateCount;
                            }

                            // When no record is pending but the count is still nonzero, the two
                            // IDS_windows1_8 lines are appended. The enclosing canvas keeps only
                            // this label and is moved to (10, 40).
                            if ((iNon_Update == 0) && (iLiveupdateCount != 0))
                            {
                                child1.Content = child1.Content + "\n" + Lang.sLangGetString("IDS_windows1_8_1") + "\n" + Lang.sLangGetString("IDS_windows1_8_2");
                                child.Children.Clear();
                                child.Children.Add(child1);
                                Canvas.SetLeft(child, 10);
                                Canvas.SetTop(child, 40);
                            }
                            else if (sTemp.EndsWith(Lang.sLangGetString("IDS_windows1_7")))
                            {
                                child1.Content = child1.Content + "\n" + Lang.sLangGetString("IDS_windows1_7");
                            }
                        }
                        else if (child.Children[j].GetType().ToString() == "System.Windows.Controls.ProgressBar")
                        {
                            ProgressBar child1 = child.Children[j] as ProgressBar;

                            //Count
                            int iNon_Update = 0;

                            foreach (Hashtable htData in LiveUpdateData)
                            {
                                if ((CompareVersion((string)htData["OnlineVer"], (string)htData["CurrVer"]) > 0) || (((string)htData["CurrVer"]).Trim() == ""))
                                {
                                    iNon_Update++;
                                }
                            }

                            // A zero count resets both stored progress values and the bar to 0.
                            if (iLiveupdateCount == 0)
                            {
                                dProgressBarTotalValue = 0;
                                dProgressBarUpListValue = 0;
                                child1.Value = dProgressBarTotalValue;
                            }
                            else
                            {
                                // The target is the share of records no longer pending. With a
                                // count of 4 and 3 pending it is 25, and the stored value is
                                // raised to 25 if it is lower; this path never lowers it.
                                double dProgressTarget = (double)(iLiveupdateCount - iNon_Update) / (double)iLiveupdateCount * 100;
                                if (dProgressBarTotalValue < dProgressTarget)
                                {
                                    dProgressBarTotalValue = dProgressTarget;
                                }
                                // While LiveUtil2 runs, the value rises by 1 on each tick but
                                // stops at the next step, here (4 - 3 + 1) / 4 * 100 = 50. The bar
                                // therefore creeps from 25 toward 50 until the real count catches
                                // up.
                                if (dProgressBarTotalValue < ((double)(iLiveupdateCount-iNon_Update+1) / (double)iLiveupdateCount * 100) && Process.GetProcessesByName("LiveUtil2").Length > 0)
                                {
                                    dProgressBarTotalValue++;
                                }
                                // The bar is made visible once the value is above 0. This branch
                                // never hides it again.
                                if(dProgressBarTotalValue>0)
                                {
                                    child1.Visibility = Visibility.Visible;
                                }
                                child1.Value = dProgressBarTotalValue;
                            }
                        }
                    }
                }
            }
        }

        private void LiveUpdateDownloadButton_MouseEnter(object sender, MouseEventArgs e)
        {
            // T_LiveUpdate is paused while the pointer is over a download button, and the flag
            // records the hover.
            bLiveUpdateDownloadButton_Enter = true;
            T_LiveUpdate.Stop();
        }

        private void LiveUpdateDownloadButton_MouseLeave(object sender, MouseEventArgs e)
        {
            bLiveUpdateDownloadButton_Enter = false;
            // The timer restarts only if it was stopped, so Start is not called on a timer that is
            // already running.
            if (!T_LiveUpdate.IsEnabled)
            {
                T_LiveUpdate.Start();
            }
        }

        //移除ImageButton
        private void ImageButton_Remove()
        {
            // Runs only after a download click has set iLiveupdate_IsClick. It walks Canvas_Name,
            // then each panel, ScrollViewer and row canvas, and removes the children whose exact
            // type name is DRAVAVIK.ImageButton.
            Canvas canvasPanel=null;
            ScrollViewer scrollViewer=null;
            Canvas canvasList=null;
            Canvas canvasItem = null;
            if (iLiveupdate_IsClick > 0)
            {
                for (int i = 0; i < Canvas_Name.Children.Count; i++)
                {
                    if (Canvas_Name.Children[i].GetType().ToString() == "System.Windows.Controls.Canvas")
                    {
                        canvasPanel = Canvas_Name.Children[i] as Canvas;

                        for (int j = 0; j < canvasPanel.Children.Count; j++)
                        {
                            if (canvasPanel.Children[j].GetType().ToString() == "System.Windows.Controls.ScrollViewer")
                            {
                                scrollViewer = canvasPanel.Children[j] as ScrollViewer;
                                canvasList = scrollViewer.Content as Canvas;

                                for (int k = 0; k < canvasList.Children.Count; k++)
                                {
                                    canvasItem = canvasList.Children[k] as Canvas;
                                    if (canvasItem.GetType().ToString() == "System.Windows.Controls.Canvas")
                                    {
                                        for (int m = 0; m < canvasItem.Children.Count; m++)
                                        {
                                            if (canvasItem.Children[m].GetType().ToString() == "DRAVAVIK.ImageButton")
                                            {
                                                canvasItem.Children.Remove(canvasItem.Children[m]);

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void LiveUpdateDownloadButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The click flag is set before the LiveUtil2 check. Even when the check returns early,
            // later rebuilds by Timer_LiveUpdate add no download buttons.
            bLiveUpdateDownloadButton_Enter = false;
            iLiveupdate_IsClick = 1;
            if (!T_LiveUpdate.IsEnabled)
            {
                T_LiveUpdate.Start();
            }

            //LiveUpdate自動更新程式尚未結束
            if (Process.GetProcessesByName("LiveUtil2").Length > 0)
            {               
                return;
            }

            ImageButton ib = sender as ImageButton;
            // The parent row is looked up so the clicked button can be taken out of it. The URL
            // comes from the Tag set when the button was built.
            Canvas cv = LogicalTreeHelper.GetParent(ib) as Canvas;
            string sURL = null;
            if (ib != null)
            {
                cv.Children.Remove(ib);
                sURL = ib.Tag as string;
            }
            ib.IsEnabled = false;

            WebClient wc = new WebClient();
            // The timer stays stopped for the whole download, and wc_DownloadFileCompleted
            // restarts it. BaseAddress keeps the URL so the completion handler can get it back
            // from the sender.
            T_LiveUpdate.Stop();
            wc.BaseAddress = sURL;
            wc.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
            wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);

            string sDestPath = Path.GetTempPath();
            string sDestFile = null;

            // For SUtility.exe the file is named after the URL's last folder.
            // Path.GetDirectoryName turns the slashes into backslashes, so ".../Foo/SUtility.exe"
            // is saved as Foo.exe in the temp folder. GetTempPath ends with a separator, so plain
            // concatenation is enough.
            if (Path.GetFileName(sURL) == "SUtility.exe")
            {
                sDestFile = sDestPath + Path.GetDirectoryName(sURL).Split('\\')[Path.GetDirectoryName(sURL).Split('\\').Length-1] + ".exe";
            }
            else if(sURL.IndexOf("BIOS")>-1)
            {
                // The BIOS and other branches both use the last "/" segment of the URL. The BIOS
                // case only matters in the completion handler, which must build the same file
                // name.
                sDestFile = sDestPath + sURL.Split('/')[sURL.Split('/').Length - 1];
            }
            else
            {
                sDestFile = sDestPath + sURL.Split('/')[sURL.Split('/').Length - 1];
            }

            // DownloadFileAsync returns at once. The progress and completion handlers hooked above
            // receive the rest of the download.
            wc.DownloadFileAsync(new Uri(sURL), sDestFile);

            // While the download runs, the LiveUpdate_07 label shows the IDS_windows1_9 string,
            // and every progress bar in the child canvases is shown.
            for (int i = 0; i < Canvas_Name.Children.Count; i++)
            {
                if (Canvas_Name.Children[i].GetType().ToString() == "System.Windows.Controls.Canvas")
                {
                    Canvas child = Canvas_Name.Children[i] as Canvas;
                    for (int j = 0; j < child.Children.Count; j++)
                    {
                        if (child.Children[j].GetType().ToString() == "System.Windows.Controls.Label")
                        {
                            Label child1 = child.Children[j] as Label;
                            if (child1.Name == "LiveUpdate_07")
                            {
                                child1.Content = Lang.sLangGetString("IDS_windows1_9");
                            }
                        }
                        else if (child.Children[j].GetType().ToString() == "System.Windows.Controls.ProgressBar")
                        {
                            ProgressBar child1 = child.Children[j] as ProgressBar;
                            child1.Visibility = Visibility.Visible;
                        }
                    }
                }
            }
            // The remaining download buttons are removed so no second download can be started from
            // the list.
            ImageButton_Remove();
        }

        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The percentage (0 to 100) is stored in dProgressBarUpListValue and copied to every
            // ProgressBar found directly inside the child canvases of Canvas_Name.
            for (int i = 0; i < Canvas_Name.Children.Count; i++)
            {
                if (Canvas_Name.Children[i].GetType().ToString() == "System.Windows.Controls.Canvas")
                {
                    Canvas child = Canvas_Name.Children[i] as Canvas;
                    for (int j = 0; j < child.Children.Count; j++)
                    {
                        if (child.Children[j].GetType().ToString() == "System.Windows.Controls.ProgressBar")
                        {
                            ProgressBar child1 = child.Children[j] as ProgressBar;
                            dProgressBarUpListValue = e.ProgressPercentage;
                            child1.Value = dProgressBarUpListValue;
                        }
                    }
                }
            }
        }

        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The URL is read back from BaseAddress. The working directory moves to the temp
            // folder, where the file was saved, and the saved path is restored later.
            WebClient wc = sender as WebClient;
            string sURL = wc.BaseAddress;
            string currentPath = Directory.GetCurrentDirectory();
            string sDestPath = Path.GetTempPath();
            Directory.SetCurrentDirectory(sDestPath);

            string sDestFile = null;
            // Both progress values and the click flag are reset, so the next Timer_LiveUpdate
            // rebuild shows download buttons again.
            dProgressBarUpListValue = 0;
            dProgressBarTotalValue = 0;
            iLiveupdate_IsClick = 0;

            for (int i = 0; i < APFunction_BG.Children.Count; i++)
            {
                if (APFunction_BG.Children[i].GetType().ToString() == "System.Windows.Controls.ProgressBar")
                {
                    APFunction_BG.Children.Remove(APFunction_BG.Children[i]);
                }
            }

            bool bIsBIOS = false;
            // This naming has to match the click handler exactly, or the file started and deleted
            // below would not be the one that was downloaded.
            if (Path.GetFileName(sURL) == "SUtility.exe")
            {
                sDestFile = sDestPath + Path.GetDirectoryName(sURL).Split('\\')[Path.GetDirectoryName(sURL).Split('\\').Length - 1] + ".exe";
            }
            else
            {
                if (sURL.IndexOf("BIOS") > -1)
                {
                    bIsBIOS = true;
                    sDestFile = sDestPath + sURL.Split('/')[sURL.Split('/').Length - 1];
                }
                else
                {
                    sDestFile = sDestPath + sURL.Split('/')[sURL.Split('/').Length - 1];
                }
            }

            try
            {
                Canvas_Name_hidden();

                // A failed download leaves no whole file to start; what it wrote is deleted.
                if (e.Error == null)
                {
                    Process p;
                    // Process.Start opens the downloaded file through its shell association, and
                    // WaitForExit holds this handler until it ends, so the file is deleted only
                    // after that.
                    p = Process.Start(sDestFile);
                    p.EnableRaisingEvents = true;
                    p.WaitForExit();
                }
                else
                {
                    bIsBIOS = false;
                }

                File.Delete(sDestFile);
            }
            catch (Win32Exception)
            {
                //Operation required elevation
                bIsBIOS = false;
            }

            // The directory is restored before the LU5 flag file is written, although that path is
            // built from the saved absolute path.
            Directory.SetCurrentDirectory(currentPath);

            // After a BIOS file has run, "1" is written to LU5\BiosUpdate.txt when that file is
            // missing or empty. A non-empty file is left as it was, and the notice box is shown in
            // either case.
            if (bIsBIOS)
            {
                string[] sBiosUpdateFlag = new string[] { "1" };
                if (File.Exists(currentPath + "\\LU5\\BiosUpdate.txt"))
                {
                    if (File.ReadAllLines(currentPath + "\\LU5\\BiosUpdate.txt").Length <= 0)
                    {
                        File.Delete(currentPath + "\\LU5\\BiosUpdate.txt");
                        File.WriteAllLines(currentPath + "\\LU5\\BiosUpdate.txt", sBiosUpdateFlag);
                    }
                }
                else
                {
                    File.WriteAllLines(currentPath + "\\LU5\\BiosUpdate.txt", sBiosUpdateFlag);
                }
                MessageBox.Show(Lang.sLangGetString("IDS_MessageBox11"), "PELRAVEL SUITE");
            }

            // The LiveUpdate_07 status label, which showed the downloading text, is cleared.
            for (int i = 0; i < Canvas_Name.Children.Count; i++)
            {
                if (Canvas_Name.Children[i].GetType().ToString() == "System.Windows.Controls.Canvas")
                {
                    Canvas child = Canvas_Name.Children[i] as Canvas;
                    for (int j = 0; j < child.Children.Count; j++)
                    {
                        if (child.Children[j].GetType().ToString() == "System.Windows.Controls.Label")
                        {
                            Label child1 = child.Children[j] as Label;
                            if (child1.Name == "LiveUpdate_07")
                            {
                                child1.Content = "";
                            }
                        }
                    }
                }
            }

            // LiveUtil is killed and a new thread_Liveupdate starts so the item list is read
            // again. T_LiveUpdate, which the click handler stopped, then starts its periodic
            // refresh again.
            Process[] p_LiveUtil;
            p_LiveUtil = Process.GetProcessesByName("LiveUtil");
            foreach (Process thisProc in p_LiveUtil)
            {
                thisProc.Kill();
            }

            ParameterizedThreadStart pts = new ParameterizedThreadStart(thread_Liveupdate);

            Thread tLiveUpdate = new Thread(pts);
            try
            {
                tLiveUpdate.Start();
            }
            catch (Exception ex)
            {
                Console.WriteLine("ex : " + ex.Message);
            }

            T_LiveUpdate.Start();
        }
    }
}
