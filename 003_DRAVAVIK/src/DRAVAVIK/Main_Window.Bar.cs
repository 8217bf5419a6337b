using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

using DRAVAVIK.Animation;

namespace DRAVAVIK
{
    /// <summary>
    /// Main_Window's fields, start-up reading, bar refresh and timers.
    /// </summary>
    public partial class Main_Window
    {
        #region Declare Function
        [DllImport("user32")] // Cursor position in screen pixels
        private static extern bool GetCursorPos(out PointAPI lpPoint);
        #endregion

        internal static bool bISRemoteVersion = false;
        // Class_FastBoot's timer moves the switch that Fastboot_Read put on the panel.
        internal static SwitchOnOff FastBoot_SwitchOnOff;

        Class_Lang Lang;
        ClassMouseOver MouseOver;
        ClassStart Start;
        ClassPELRAVELShared PELRAVELShared;
        Common TempCommon;
        ImageButton ImageButton_Name;
        System.Windows.Controls.Image Image_Go2Bios;
        SwitchOnOff SuperCharger_SwitchOnOff;
        GIFImage ImageExpenderShareLoading;
        SlideButton SlideButton;
        System.Windows.Forms.ContextMenuStrip m_contextMenu;
        System.Windows.Forms.ContextMenuStrip cm_PELRAVELBallMenu;
        System.Windows.Forms.NotifyIcon m_notifyIcon;

        int ScreenHeight, ScreenWidth, RealLeft, RealRight, RealTop, RealBottom, TopShift;
        int iVisibile, iInitIndex, iClickCount, iTimer;
        int iLiveupdateCount = 0;
        int iLiveupdate_IsClick = 0;
        double dOld_X, dProgressBarTotalValue, dProgressBarUpListValue;
        bool bMoving, bSetting, bSetting_1, bSetting_2, bSetting_3, bSetting_4, bSetting_5, bSetting_6;
        bool bSupportMessageBoxClick, bPELRAVELShare_open, bSupportSuperCharger, bDoOCGenie, bOCGenieClick;
        bool bEllipse_BG_Down, bTextBlock_Name_Desktop, bLiveUpdateDownloadButton_Enter;
        // ClassPELRAVELShared.SafeSync_State's state, kept between ticks.
        string sSharing_Status = "0";

        #region Start-up

        /// <summary>
        /// Balls from APList.xml; page start, visible count and switches from Setting_Save.xml.
        /// The constructor then drops the balls that are not detected and lays out the rest.
        /// </summary>
        private void ProgramPreLoad()
        {
            // Only the remote edition installs Suite_RobotRemoteControl\Data (Class_MulitCloud's
            // MultiCloud.ini); SlideButton, Setting and ClassPELRAVELShared read this afterwards.
            bISRemoteVersion = Directory.Exists(Environment.CurrentDirectory + "\\Suite_RobotRemoteControl\\Data");

            // GetAPListByXML also fills TempCommon.sOS and sLangID.
            TempCommon = new Common();
            MoveBalls = TempCommon.GetAPListByXML("APList.xml");

            // A missing entry reads -1: the switches then take Read_Setting's defaults (on, except
            // Setting_5), and the visible count is left for the constructor (every ball).
            ReadSettingXML SettingXML = new ReadSettingXML();
            iInitIndex = SettingXML.Get_Setting_Save("InitIndex");
            iVisibile = SettingXML.Get_Setting_Save("Visibile");
            bSetting_1 = SettingXML.Get_Setting_Save("Setting_1") != 0;
            bSetting_2 = SettingXML.Get_Setting_Save("Setting_2") != 0;
            bSetting_3 = SettingXML.Get_Setting_Save("Setting_3") != 0;
            bSetting_4 = SettingXML.Get_Setting_Save("Setting_4") != 0;
            bSetting_5 = SettingXML.Get_Setting_Save("Setting_5") == 1;
            bSetting_6 = SettingXML.Get_Setting_Save("Setting_6") != 0;
            SettingXML = null;

            int iCount = iVisibile > 0 ? iVisibile : MoveBalls.Count;
            if (iInitIndex < 0 || iInitIndex >= iCount)
                iInitIndex = 0;
            iShowCount = (iCount - iInitIndex > iMaxCount ? iMaxCount : iCount - iInitIndex);
        }

        private System.Diagnostics.Process GetRunningInstance()
        {
            System.Diagnostics.Process current = System.Diagnostics.Process.GetCurrentProcess();
            foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcessesByName(current.ProcessName))
            {
                if (process.Id != current.Id)
                    return process;
            }
            return null;
        }

        #endregion

        #region Bar

        /// <summary>
        /// Lays the bar out from MoveBalls and the paging resources: the current page's balls on BG
        /// in their slots, left to right as ClassStart and ClassMouseOver place them, the others
        /// off BG, and the brand ball, lines and slide button after the last slot. The Top of a
        /// ball already on BG is left alone, so a hover stays raised.
        /// </summary>
        private void ShowNowImage()
        {
            ClassMouseOver c_MouseOver = new ClassMouseOver();
            double dDPI = c_MouseOver.DPIGet();
            c_MouseOver = null;
            DoubleAnimation dad = null;

            MoveBalls = (ArrayList)Resources["MoveBalls"];
            iVisibile = (int)Resources["iVisibile"];
            iInitIndex = (int)Resources["iInitIndex"];
            if (iVisibile > MoveBalls.Count)
                iVisibile = MoveBalls.Count;
            iShowCount = (iVisibile - iInitIndex > iMaxCount ? iMaxCount : iVisibile - iInitIndex);
            Resources["iShowCount"] = iShowCount;

            // Ellipse, icon, badge, label: Left from the slot and Top at rest.
            double[] dLeft = new double[] { 0, 11, 0, -3 };
            double[] dTop = new double[] { 90, 101, 90, 86 };
            for (int i = 0; i < MoveBalls.Count; i++)
            {
                MoveBall MB = (MoveBall)MoveBalls[i];
                FrameworkElement[] Parts = new FrameworkElement[] { MB.Ellipse_BG, MB.Image_BG, MB.Image_Status_BG, MB.Label_Status };
                for (int j = 0; j < Parts.Length; j++)
                {
                    // Handlers find their ball by the index in Tag, and MoveBalls gets reordered.
                    // Balls that Setting adds come without handlers; -= first keeps one of each.
                    Parts[j].Tag = "" + i;
                    Parts[j].MouseMove -= Ellipse_BG_MouseMove;
                    Parts[j].MouseMove += Ellipse_BG_MouseMove;
                    Parts[j].MouseLeftButtonDown -= Ellipse_BG_MouseLeftButtonDown;
                    Parts[j].MouseLeftButtonDown += Ellipse_BG_MouseLeftButtonDown;
                    Parts[j].MouseLeftButtonUp -= Ellipse_BG_MouseLeftButtonUp;
                    Parts[j].MouseLeftButtonUp += Ellipse_BG_MouseLeftButtonUp;
                    Parts[j].MouseEnter -= Ellipse_BG_MouseEnter;
                    Parts[j].MouseEnter += Ellipse_BG_MouseEnter;
                    if (i < iInitIndex || i >= iInitIndex + iShowCount)
                    {
                        BG.Children.Remove(Parts[j]);
                        continue;
                    }
                    if (BG.Children.IndexOf(Parts[j]) == -1)
                    {
                        BG.Children.Add(Parts[j]);
                        Panel.SetZIndex(Parts[j], 1);
                        dad = new DoubleAnimation(dTop[j] / dDPI, new Duration(new TimeSpan(0)));
                        Parts[j].BeginAnimation(Canvas.TopProperty, dad);
                    }
                    dad = new DoubleAnimation((40 + 76 * (i - iInitIndex) + dLeft[j]) / dDPI, new Duration(new TimeSpan(0)));
                    Parts[j].BeginAnimation(Canvas.LeftProperty, dad);
                }
                MB.Ellipse_BG.MouseLeave -= Ellipse_BG_MouseLeave;
                MB.Ellipse_BG.MouseLeave += Ellipse_BG_MouseLeave;

                // A status of zero hides the badge; the animations hide it while they run.
                MB.Label_Status.Content = MB.iStatus + "";
                MB.Image_Status_BG.Visibility = (MB.iStatus == 0) ? Visibility.Hidden : Visibility.Visible;
                MB.Label_Status.Visibility = MB.Image_Status_BG.Visibility;
            }

            // The slot after the last ball; like ClassStart, a single ball gets 40 more.
            double dEnd = iShowCount * 76 + (iShowCount == 1 ? 80 : 40);
            Canvas.SetLeft(ShareButton, dEnd / dDPI);
            Canvas.SetLeft(ImageExpenderShareLoading, (dEnd + 26) / dDPI);
            dad = new DoubleAnimation(dEnd / dDPI, new Duration(new TimeSpan(0)));
            PELRAVELBall.BeginAnimation(Canvas.LeftProperty, dad);
            dad = new DoubleAnimation((dEnd + 40) / dDPI, new Duration(new TimeSpan(0)));
            Line_05.BeginAnimation(Canvas.LeftProperty, dad);
            dad = new DoubleAnimation((dEnd + 80) / dDPI, new Duration(new TimeSpan(0)));
            Line_06.BeginAnimation(Canvas.LeftProperty, dad);
            dad = new DoubleAnimation((dEnd + 40) / dDPI, new Duration(new TimeSpan(0)));
            SlideButton.BeginAnimation(Canvas.LeftProperty, dad);
            // Shown with the open bar; ClassStart.StandBy and ClassLeave hide it in stand-by.
            SlideButton.Visibility = (int)Resources["iNow_Status"] == 5 ? Visibility.Hidden : Visibility.Visible;
            // Width and centring as in the constructor.
            dad = new DoubleAnimation(((iShowCount + 1) * 76 + 70) / dDPI, new Duration(new TimeSpan(0)));
            BG_ALL.BeginAnimation(FrameworkElement.WidthProperty, dad);
            dad = new DoubleAnimation((RealRight - RealLeft - ((iShowCount + 1) * 76 + 70)) / 2 / dDPI, new Duration(new TimeSpan(0)));
            BG_ALL.BeginAnimation(Canvas.LeftProperty, dad);
        }

        /// <summary>
        /// Closes the function panel under the balls; the next click on a ball is a first click.
        /// </summary>
        private void Canvas_Name_hidden()
        {
            Canvas_Name.Opacity = 0;
            if (ImageButton_Name != null)
                ImageButton_Name.MouseLeftButtonUp -= ImageButton_Name_MouseLeftButtonUp;
            Canvas_Name.Children.Remove(ImageButton_Name);
            APFunction_BG.Children.Clear();
            // The panel's switches stop following their ini files (Timer_SuperCharger, T_FastBoot).
            SuperCharger_SwitchOnOff = null;
            Class.Class_FastBoot.T_FastBoot.Stop();
            iClickCount = 0;
        }

        #endregion

        #region Function panels

        private bool IsInstalledChargerService()
        {
            foreach (ServiceController service in ServiceController.GetServices())
            {
                if (service.ServiceName == "SuiteChargeService")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// ChargerRequest of SuperCharger.ini (1 on, 2 off), read like the callers read it; -1 when
        /// the file or the number cannot be read. The constructor writes the file on a supported
        /// board only.
        /// </summary>
        private int SuperChargerINI_Read()
        {
            int iChargerRequest = -1;
            try
            {
                foreach (string sLine in File.ReadAllLines("SuperCharger.ini"))
                {
                    if (sLine.StartsWith("ChargerRequest") && !int.TryParse(sLine.Substring(sLine.IndexOf("=") + 1).Trim(), out iChargerRequest))
                        iChargerRequest = -1;
                }
            }
            catch (IOException)
            {
            }
            return iChargerRequest;
        }

        /// <summary>
        /// OC Genie state from CommandCenter.ini [CC] BIOSMode, the key the OC Genie button writes
        /// ("OCGenieII" or "Standard"). False when the file gives neither.
        /// </summary>
        private bool CommandCenterReadOCINI(ref bool isOCGenieEnabled)
        {
            Class.Class_INI iniCommandCenter = new Class.Class_INI(Environment.CurrentDirectory + "\\CommandCenter.ini");
            string sBIOSMode = iniCommandCenter.IniReadValue("CC", "BIOSMode");
            if (sBIOSMode != "OCGenieII" && sBIOSMode != "Standard")
                return false;
            isOCGenieEnabled = (sBIOSMode == "OCGenieII");
            return true;
        }

        /// <summary>
        /// True when a shortcut on the user's or the public desktop (the caller's "Public" path)
        /// already starts this ball's program, whatever the shortcut is called.
        /// </summary>
        private bool FindDeskTopLnkExists(MoveBall MB)
        {
            string sDesktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            var shell = new IWshRuntimeLibrary.WshShell();
            foreach (string sFolder in new string[] { sDesktop, sDesktop.Replace(Environment.UserName, "Public") })
            {
                if (!Directory.Exists(sFolder))
                    continue;
                foreach (string sLnk in Directory.GetFiles(sFolder, "*.lnk"))
                {
                    IWshRuntimeLibrary.IWshShortcut Shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(sLnk);
                    if (string.Compare(Shortcut.TargetPath, MB.sWorkPath, true) == 0)
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Timer

        /// <summary>
        /// The animation classes keep the bar's state in the "iNow_Status" resource; the timers read
        /// the field. Code that changes the bar elsewhere (Setting, page turns, start, leave) sets
        /// Tag to "1" or "2"; the bar is laid out again once it is open and no ball is held.
        /// </summary>
        private void Timer_ShowNowImage(object sender, EventArgs e)
        {
            iNow_Status = (int)Resources["iNow_Status"];
            if (Tag as string != "0" && iNow_Status == -1 && !bMoving && !bEllipse_BG_Down)
            {
                ShowNowImage();
                Tag = "0";
            }
        }

        private void Timer_FileScan(object sender, EventArgs e)
        {
        }

        // The shared folder panel clears "bPELRAVELShare_open" when it closes.
        private void Timer_Sharing(object sender, EventArgs e)
        {
            bPELRAVELShare_open = (bool)Resources["bPELRAVELShare_open"];
        }

        private void Timer_Sharing_Status(object sender, EventArgs e)
        {
            PELRAVELShared.SafeSync_State(ref sSharing_Status);
        }

        private void Timer_DeviceService(object sender, EventArgs e)
        {
        }

        private void Timer_VNConnected(object sender, EventArgs e)
        {
            object oPort = null;
            using (RegistryKey PortKey = Registry.CurrentUser.OpenSubKey(@"Software\Splashtop Inc.\Splashtop Remote Server"))
            {
                if (PortKey != null)
                    oPort = PortKey.GetValue("Port");
            }
            ConnectedIPs.Clear();
            // No remote server port, no viewer: the connection table is read only when there is one.
            if (oPort != null)
            {
                foreach (System.Net.NetworkInformation.TcpConnectionInformation tcp in System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpConnections())
                {
                    if (tcp.State == System.Net.NetworkInformation.TcpState.Established && tcp.LocalEndPoint.Port.ToString() == oPort.ToString())
                        ConnectedIPs.Add(tcp.RemoteEndPoint.Address.ToString());
                }
            }
            Resources["bVNConnected"] = ConnectedIPs.Count > 0;
        }

        /// <summary>
        /// The window covers the new working area, as the constructor sets it, and the bar is
        /// centred in it again.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            RealLeft = System.Windows.Forms.SystemInformation.WorkingArea.Left;
            RealRight = System.Windows.Forms.SystemInformation.WorkingArea.Right;
            RealTop = System.Windows.Forms.SystemInformation.WorkingArea.Top;
            RealBottom = System.Windows.Forms.SystemInformation.WorkingArea.Bottom;
            this.Height = RealBottom - RealTop;
            this.Width = RealRight - RealLeft;
            this.Top = RealTop;
            Left = RealLeft;

            ClassMouseOver c_MouseOver = new ClassMouseOver();
            double dDPI = c_MouseOver.DPIGet();
            c_MouseOver = null;
            DoubleAnimation dad = new DoubleAnimation(((RealRight - RealLeft) / dDPI - BG_ALL.Width) / 2, new Duration(new TimeSpan(0)));
            BG_ALL.BeginAnimation(Canvas.LeftProperty, dad);
        }

        #endregion

        #region Ball bar

        private void Ellipse_BG_MouseEnter(object sender, MouseEventArgs e)
        {
            int iIndex = -1;
            int.TryParse((sender as FrameworkElement).Tag as string, out iIndex);
            // No hover while a ball is held or the bar is animating (iNow_Status -1 is the open
            // bar); moving between the parts of the hovered ball keeps its hover.
            if (bEllipse_BG_Down || (int)Resources["iNow_Status"] != -1 || iIndex == (int)Resources["iMovingIndex"])
                return;
            iMovingIndex = iIndex;
            Resources["iMovingIndex"] = iMovingIndex;
            MouseOver = new ClassMouseOver();
            MouseOver.ImageMouseEnte(iMovingIndex);
            double dDPI = MouseOver.DPIGet();
            MouseOver = null;

            // The name panel sits under the raised ball, centred on it (250 wide, ball 71).
            MoveBall MB = (MoveBall)MoveBalls[iMovingIndex];
            TextBlock_Name.Text = MB.sDisplayName;
            Canvas.SetLeft(Canvas_Name, Canvas.GetLeft(MB.Ellipse_BG) - 90 / dDPI);
            Canvas.SetTop(Canvas_Name, 128 / dDPI);
        }

        private void Ellipse_BG_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if ((int)Resources["iNow_Status"] != -1)
                return;
            int.TryParse((sender as FrameworkElement).Tag as string, out iMovingIndex);
            Resources["iMovingIndex"] = iMovingIndex;
            bEllipse_BG_Down = true;
            bMoving = true;
            // The release lands here wherever the pointer is (Ellipse_BG_MouseLeftButtonUp lets go).
            (sender as UIElement).CaptureMouse();
            // Ellipse_BG_MouseLeftButtonUp takes (point.X - OldPosition.X + dOld_X) / dDPI as the
            // dropped Left, and an unmoved point as a click.
            GetCursorPos(out OldPosition);
            MouseOver = new ClassMouseOver();
            double dDPI = MouseOver.DPIGet();
            MouseOver = null;
            MoveBall MB = (MoveBall)MoveBalls[iMovingIndex];
            dOld_X = Canvas.GetLeft(MB.Ellipse_BG) * dDPI;
        }

        // A held ball that moves shows the remove target; T_DragBall slides it along the row
        // with the pointer (a release below 200 px makes the desktop shortcut).
        private void Ellipse_BG_MouseMove(object sender, MouseEventArgs e)
        {
            if (!bEllipse_BG_Down || T_DragBall.IsEnabled || e.LeftButton != MouseButtonState.Pressed)
                return;
            PointAPI point;
            GetCursorPos(out point);
            if (point.X == OldPosition.X && point.Y == OldPosition.Y)
                return;
            MouseOver = new ClassMouseOver();
            double dDPI = MouseOver.DPIGet();
            MouseOver = null;
            MoveBall MB = (MoveBall)MoveBalls[iMovingIndex];

            // Left of the first slot, a little above the held ball's Top (the release tests both).
            RemoveImage.Source = new BitmapImage(new Uri(@"Pack://application:,,,/Image\Remove.png"));
            RemoveImage.Tag = "Remove.png";
            RemoveImage.Width = 71 / dDPI;
            RemoveImage.Height = 71 / dDPI;
            Canvas.SetLeft(RemoveImage, -36 / dDPI);
            Canvas.SetTop(RemoveImage, Canvas.GetTop(MB.Ellipse_BG) - 10 / dDPI);
            if (BG.Children.IndexOf(RemoveImage) < 0)
                BG.Children.Add(RemoveImage);
            T_DragBall.Start();
        }

        // Only the ellipse reports leaving: a fast first move can leave it without a MouseMove.
        private void Ellipse_BG_MouseLeave(object sender, MouseEventArgs e)
        {
            Ellipse_BG_MouseMove(sender, e);
        }

        private void Timer_DragBall(object sender, EventArgs e)
        {
            PointAPI point;
            GetCursorPos(out point);
            MouseOver = new ClassMouseOver();
            double dDPI = MouseOver.DPIGet();
            MouseOver = null;
            MoveBall MB = (MoveBall)MoveBalls[iMovingIndex];
            double dLeft = (point.X - OldPosition.X + dOld_X) / dDPI;

            // Left is held by animations (ShowNowImage puts it back), so it is moved the same way,
            // with the slot offsets of icon and badge.
            DoubleAnimation dad = new DoubleAnimation(dLeft, new Duration(new TimeSpan(0)));
            MB.Ellipse_BG.BeginAnimation(Canvas.LeftProperty, dad);
            dad = new DoubleAnimation(dLeft + 11 / dDPI, new Duration(new TimeSpan(0)));
            MB.Image_BG.BeginAnimation(Canvas.LeftProperty, dad);
            dad = new DoubleAnimation(dLeft, new Duration(new TimeSpan(0)));
            MB.Image_Status_BG.BeginAnimation(Canvas.LeftProperty, dad);
            dad = new DoubleAnimation(dLeft - 3 / dDPI, new Duration(new TimeSpan(0)));
            MB.Label_Status.BeginAnimation(Canvas.LeftProperty, dad);

            // The remove branch of Ellipse_BG_MouseLeftButtonUp; the Top test holds by placement.
            string sRemove = "Remove.png";
            if (dLeft > Canvas.GetLeft(RemoveImage) && dLeft < Canvas.GetLeft(RemoveImage) + RemoveImage.Width)
                sRemove = "Remove(Over).png";
            if (RemoveImage.Tag as string != sRemove)
            {
                RemoveImage.Source = new BitmapImage(new Uri(@"Pack://application:,,,/Image\" + sRemove));
                RemoveImage.Tag = sRemove;
            }
        }

        #endregion

        #region PELRAVELBall

        private void PELRAVELBall_MouseEnter(object sender, MouseEventArgs e)
        {
            PELRAVELBall.Source = new BitmapImage(new Uri(@"Pack://application:,,,/image\PELRAVEL_(overdown).png"));
        }

        private void PELRAVELBall_MouseLeave(object sender, MouseEventArgs e)
        {
            PELRAVELBall.Source = new BitmapImage(new Uri(@"Pack://application:,,,/image\PELRAVEL.png"));
        }

        private void PELRAVELBall_MouseDown(object sender, MouseButtonEventArgs e)
        {
            PELRAVELBall.Source = new BitmapImage(new Uri(@"Pack://application:,,,/image\PELRAVEL_(overdown).png"));
        }

        // Stand-by (5): open the bar. After ClassLeave's animation (4) the touch sends the ball out.
        private void PELRAVELBall_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            int iStatus = (int)Resources["iNow_Status"];
            if (iStatus == 5)
            {
                StandBy_Open(true);
            }
            else if (iStatus == 4)
            {
                Point p = e.GetPosition(BG_ALL);
                ClassLeave c_Leave = new ClassLeave();
                c_Leave.Leave_Ball_Touch_Angle(p.X, p.Y);
            }
        }

        private void PELRAVELBall_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            cm_PELRAVELBallMenu.Show(System.Windows.Forms.Cursor.Position);
        }

        // Files dragged onto the ball open the shared folder panel, which takes the drop.
        private void PELRAVELBall_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            MenuItem_Sharedfolder_Click(sender, e);
        }

        // ClassStart.StandBy zeroed the iShowCount resource.
        private void StandBy_Open(bool bAnimation)
        {
            iVisibile = (int)Resources["iVisibile"];
            iInitIndex = (int)Resources["iInitIndex"];
            iShowCount = (iVisibile - iInitIndex > iMaxCount ? iMaxCount : iVisibile - iInitIndex);
            Resources["iShowCount"] = iShowCount;
            Start = new DRAVAVIK.Animation.ClassStart();
            if (bAnimation)
                Start.Msiup();
            else
                Start.Start_NoAnimation(true);
        }

        #endregion

        #region ExtraFunction

        private void ExtraFunction_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image Image_Function = sender as System.Windows.Controls.Image;
            string sFunction = Image_Function.Tag as string;
            Image_Function.Source = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\" + sFunction + "_over.png"));
            if ((int)Resources["iNow_Status"] != -1)
                return;
            // No window of the suite handles this one: Windows' own System Restore is started.
            if (sFunction == "SystemRecovery")
            {
                try
                {
                    Process.Start("rstrui.exe");
                }
                catch (Win32Exception)
                {
                }
                return;
            }
            Canvas_Name_hidden();
            MouseOver = new ClassMouseOver();
            double dDPI = MouseOver.DPIGet();
            MouseOver = null;

            // The window undoes these when it closes: rectangle2 hidden, "bSetting" false.
            rectangle2.Fill = Brushes.Gray;
            rectangle2.Visibility = Visibility.Visible;
            Resources["bSetting"] = true;
            ExtraFunction Window_ExtraFunction = new ExtraFunction(sFunction);
            if (iShowCount == iMaxCount)
                Window_ExtraFunction.Left = Canvas.GetLeft(BG_ALL);
            else
                Window_ExtraFunction.Left = (RealRight - RealLeft - 754) / dDPI / 2;
            Window_ExtraFunction.Top = 107 / dDPI;
            Window_ExtraFunction.Show();
        }

        private void ExtraFunction_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image Image_Function = sender as System.Windows.Controls.Image;
            Image_Function.Source = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\" + Image_Function.Tag + "_down.png"));
        }

        private void ExtraFunction_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image Image_Function = sender as System.Windows.Controls.Image;
            Image_Function.Source = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\" + Image_Function.Tag + "_over.png"));
        }

        private void ExtraFunction_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image Image_Function = sender as System.Windows.Controls.Image;
            Image_Function.Source = new BitmapImage(new Uri(@"Pack://application:,,,/Image\ExtraFunction\" + Image_Function.Tag + "_default.png"));
        }

        #endregion

        #region Tray menu

        private void MenuItem_Information_Click(object sender, EventArgs e)
        {
            MouseOver = new ClassMouseOver();
            double dDPI = MouseOver.DPIGet();
            MouseOver = null;
            // About hides rectangle2 again when it closes.
            rectangle2.Fill = Brushes.Gray;
            rectangle2.Visibility = Visibility.Visible;
            About Window_About = new About();
            if (iShowCount == iMaxCount)
                Window_About.Left = Canvas.GetLeft(BG_ALL);
            else
                Window_About.Left = (RealRight - RealLeft - 754) / dDPI / 2;
            Window_About.Top = 250 / dDPI;
            Window_About.Show();
        }

        // The panel disposes itself and clears "bPELRAVELShare_open" on closing.
        private void MenuItem_Sharedfolder_Click(object sender, EventArgs e)
        {
            int iStatus = (int)Resources["iNow_Status"];
            if ((bool)Resources["bPELRAVELShare_open"] || (iStatus != -1 && iStatus != 5))
                return;
            if (iStatus == 5)
                StandBy_Open(false);
            MouseOver = new ClassMouseOver();
            double dDPI = MouseOver.DPIGet();
            MouseOver = null;

            bPELRAVELShare_open = true;
            Resources["bPELRAVELShare_open"] = bPELRAVELShare_open;
            Canvas.SetLeft(Rectangle_PELRAVELBall, Canvas.GetLeft(PELRAVELBall) - 20 / dDPI);
            Rectangle_PELRAVELBall.Visibility = Visibility.Visible;
            PELRAVELShared = new ClassPELRAVELShared();
            PELRAVELShared.ClassPELRAVELShared_Start();
        }

        // Started like LiveUtil.exe: from the install folder, one copy at a time.
        private void MenuItem_BackupSetting_Click(object sender, EventArgs e)
        {
            if (Process.GetProcessesByName("PELRAVELBackupManager").Length <= 0)
            {
                Process pro = new Process();
                pro.StartInfo.FileName = "PELRAVELBackupManager.exe";
                pro.StartInfo.WorkingDirectory = Directory.GetCurrentDirectory();
                pro.StartInfo.UseShellExecute = true;
                try
                {
                    pro.Start();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("PELRAVELBackupManager.exe Exception : " + ex.Message);
                }
            }
        }

        private void MenuItem_Exit_Click(object sender, EventArgs e)
        {
            // Hidden first, or the icon stays in the tray after the process ends.
            m_notifyIcon.Visible = false;
            App.Current.Shutdown();
        }

        // The right button shows m_contextMenu by itself; the left one brings up the bar.
        private void notifyIcon_MouseClick(object sender, EventArgs e)
        {
            System.Windows.Forms.MouseEventArgs me = e as System.Windows.Forms.MouseEventArgs;
            if (me == null || me.Button != System.Windows.Forms.MouseButtons.Left)
                return;
            Activate();
            if ((int)Resources["iNow_Status"] == 5)
                StandBy_Open(true);
        }

        #endregion
    }
}
