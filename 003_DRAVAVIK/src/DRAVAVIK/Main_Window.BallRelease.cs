/*
 * Handles the mouse release that ends a press or drag on one of the window's application balls and
 * decides what the gesture meant. A drop low enough on screen creates a desktop shortcut and takes
 * the ball off the bar. A drop onto RemoveImage takes it off without a shortcut. A release at the
 * press position counts as a click that either builds a per-application panel or opens the
 * application. Removed balls are moved to the end of MoveBalls and iVisibile is decremented, while
 * paging lives in iInitIndex, iShowCount and iMaxCount, with changes mirrored into the window's
 * Resources under the same key. CompareVersion supports the LiveUpdate panel, which reads
 * LU5\List.ini to count items whose online version is newer, and relative file paths are resolved
 * against the working directory captured on entry.
 */
using System;
 using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Diagnostics;

using Microsoft.Win32;
using System.ServiceProcess;
using System.Windows.Interop;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Media.Effects;

using System.Management;

using DRAVAVIK.Animation;
using DRAVAVIK.Class;


namespace DRAVAVIK
{
    /// <summary>
    /// The PELRAVEL SUITE Main Window
    /// </summary>
    public partial class Main_Window
    {
        /// <summary>
        /// Compares two List.ini versions part by part between the dots: as numbers where both
        /// parts are numbers, so "10.0" is newer than "9.0", and as text otherwise.
        /// </summary>
        private static int CompareVersion(string sOnlineVer, string sCurrVer)
        {
            // A null CurrVer skips the split: string.CompareTo(null) returns a positive value, so
            // a missing CurrVer counts as older than any online version.
            if (sCurrVer == null)
                return sOnlineVer.CompareTo(sCurrVer);
            // Splits both versions on dots, so "1.10.2" becomes three parts that are compared in
            // order from the left.
            string[] aOnline = sOnlineVer.Split('.');
            string[] aCurr = sCurrVer.Split('.');
            // Walks only the parts both versions have, and the first part that differs decides the
            // result.
            for (int i = 0; i < aOnline.Length && i < aCurr.Length; i++)
            {
                int iOnline, iCurr;
                // A pair of parts is compared as numbers only when both parse as int. For example,
                // "10" against "9" gives 1, even though "10" sorts before "9" as text. If either
                // part fails to parse, as with "2a" against "2", the pair falls back to
                // culture-aware string comparison. The && short-circuit means iCurr is only read
                // when both parses succeed.
                int iResult = int.TryParse(aOnline[i], out iOnline) && int.TryParse(aCurr[i], out iCurr) ? iOnline.CompareTo(iCurr) : aOnline[i].CompareTo(aCurr[i]);
                if (iResult != 0)
                    return iResult;
            }
            // When all shared parts match, the longer version is newer. "1.0.1" against "1.0"
            // compares 3 to 2 and returns 1, and equal lengths return 0.
            return aOnline.Length.CompareTo(aCurr.Length);
        }

        /// <summary>
        /// Ends a press on a ball. It stops the drag timer, then uses the cursor position and
        /// iMovingIndex to choose between a drag-out with a shortcut, a drop on RemoveImage, and a
        /// click. Most paths end by setting iMovingIndex back to -1, so the next press starts
        /// fresh.
        /// </summary>
        private void Ellipse_BG_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            (sender as UIElement).ReleaseMouseCapture();
            // T_DragBall is stopped and T_LiveUpdate is started on every release that reaches this
            // point, including releases that return early below.
            if (T_DragBall.IsEnabled)
                T_DragBall.Stop();
            // Calling Stop on a timer that is not enabled has no effect, so after the next line
            // T_LiveUpdate is running in both cases.
            if (!T_LiveUpdate.IsEnabled)
                T_LiveUpdate.Stop();
            T_LiveUpdate.Start();

            // Captures the working directory on entry. Paths such as LU5\List.ini and
            // SuperCharger.ini below are relative to it, and it is restored before the message-box
            // exit and at the end of the handler.
            string sPath = Directory.GetCurrentDirectory();
            string sLinkPath = null;
            // Resets iTimer and the desktop-name flag on every release, before any early return.
            iTimer = 0;
            bTextBlock_Name_Desktop = false;
            // Reads BG_ALL's Canvas.Top. A negative top ends the handler here after only setting
            // the iMovingIndex resource to -1; the field iMovingIndex and bEllipse_BG_Down are
            // left as they are.
            double dOldTop = (double)BG_ALL.GetValue(Canvas.TopProperty);
            if (dOldTop < 0 || dOldTop < 0)
            {
                Resources["iMovingIndex"] = -1;
                return;
            }
            // Past the early exit the press is over, so the down flag is cleared before deciding
            // what the gesture was.
            bEllipse_BG_Down = false;

            // A gesture is classified only when bMoving is set and a ball was pressed
            // (iMovingIndex is not -1). Otherwise only the cleanup at the end runs.
            if (bMoving && this.iMovingIndex != -1)
            {
                bMoving = false;
                // MoveBalls holds untyped entries, so each read is cast back to MoveBall.
                MoveBall MB = (MoveBall)MoveBalls[iMovingIndex];
                PointAPI point;
                // GetCursorPos gives the cursor in screen pixels. The pixel constants and
                // positions below are divided by dDPI before comparing; for example, at a factor
                // of 1.25 the 200 threshold becomes 160.
                GetCursorPos(out point);
                ClassMouseOver mouseOver = new ClassMouseOver();
                // DPIGet supplies the factor that divides the pixel constants in this handler;
                // only its value is kept, so the helper object is dropped right away.
                double dDPI = mouseOver.DPIGet();
                mouseOver = null;
                #region Mouse Location in FullScreen Ball BG or RemoveImage
                // && binds tighter than ||, so this reads as two alternatives. The first is:
                // cursor Y past 200/dDPI, more than two balls shown, and not LiveUpdate. The
                // second is: the ball's computed left (cursor X minus OldPosition.X plus dOld_X,
                // over dDPI) exactly equals PELRAVELBall's left, under the same two rules. Neither
                // alternative lets the LiveUpdate ball or one of the last two shown balls be
                // dragged off.
                if (point.Y > 200 / dDPI &&
                    iVisibile > 2 && MB.sName.ToUpper().IndexOf("LIVEUPDATE") == -1 ||
                    (point.X - OldPosition.X + dOld_X) /
                     dDPI ==
                     Canvas.GetLeft(PELRAVELBall) && MB.sName.ToUpper().IndexOf("LIVEUPDATE") == -1 && iVisibile > 2)
                {
                    // A desktop shortcut is only considered when FindDeskTopLnkExists reports none
                    // for this ball. Either way, the ball is taken off the bar below.
                    if (!FindDeskTopLnkExists(MB))
                    {
                        // The shortcut file is named after sItemLnkName unless that is null, empty
                        // or a single space, in which case sDisplayName is used. Either name lands
                        // on the current user's desktop with a .lnk extension.
                        if (MB.sItemLnkName != null && MB.sItemLnkName != " " && MB.sItemLnkName != "")
                            sLinkPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + MB.sItemLnkName + ".lnk";
                        else
                            sLinkPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + MB.sDisplayName + ".lnk";
                        // Also skips creation when the same file exists on the public desktop,
                        // found by swapping the user name in the path for Public. For example,
                        // C:\Users\<user>\Desktop\X.lnk becomes C:\Users\Public\Desktop\X.lnk.
                        // Replace swaps every occurrence of the user name in the path.
                        if (!File.Exists(sLinkPath) && !File.Exists(sLinkPath.Replace(Environment.UserName, "Public")))
                        {
                            // Uses the Windows Script Host COM object to build the .lnk.
                            // CreateShortcut only prepares it in memory, and nothing is written
                            // until Save.
                            var shell = new IWshRuntimeLibrary.WshShell();
                            IWshRuntimeLibrary.IWshShortcut Shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(sLinkPath);
                            Shortcut.TargetPath = MB.sWorkPath;
                            // Window style 1 is the normal-window setting for a shortcut, and the
                            // target executable also serves as the icon source.
                            Shortcut.WindowStyle = 1;
                            Shortcut.Description = MB.sDisplayName;
                            Shortcut.IconLocation = MB.sWorkPath;
                            // Sets the working directory to the folder that holds the target
                            // executable; a path with no backslash gives none.
                            Shortcut.WorkingDirectory = MB.sWorkPath.Substring(0, Math.Max(0, MB.sWorkPath.LastIndexOf("\\")));
                            // A failed save is swallowed, so the ball is still removed from the
                            // bar even when no shortcut was written.
                            try
                            {
                                Shortcut.Save();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // Takes the ball's four visuals off BG; the MoveBall entry itself stays in
                    // MoveBalls.
                    BG.Children.Remove(MB.Label_Status);
                    BG.Children.Remove(MB.Image_Status_BG);
                    BG.Children.Remove(MB.Image_BG);
                    BG.Children.Remove(MB.Ellipse_BG);
                    // Bubbles the removed ball to the end of MoveBalls by adjacent swaps, keeping
                    // the order of the rest. For example, [A,B,C,D] with iMovingIndex 1 becomes
                    // [A,C,D,B]. Once iVisibile is decremented, the removed ball sits past the
                    // visible range.
                    for (int i = iMovingIndex; i < MoveBalls.Count - 1; i++)
                    {
                        MoveBall m_Temp = (MoveBall)MoveBalls[i];
                        MoveBalls[i] = (MoveBall)MoveBalls[i + 1];
                        MoveBalls[i + 1] = m_Temp;
                    }
                    // Each count change is also written to Resources under the same key, so
                    // anything reading those resources sees the new value.
                    iVisibile--;
                    Resources["iVisibile"] = iVisibile;
                    // Keeps iShowCount no larger than the number of visible balls.
                    if (iVisibile < iShowCount)
                    {
                        iShowCount--;
                        Resources["iShowCount"] = iShowCount;
                    }
                    // When fewer than iMaxCount balls remain from iInitIndex on, the current page
                    // has shrunk. If the page was down to one ball on a later page, the view steps
                    // back a page; otherwise iShowCount shrinks again. For example, with iMaxCount
                    // 5, iInitIndex 5, iShowCount 1 and iVisibile falling from 6 to 5, the check
                    // gives 0 < 5 and moves iInitIndex back to 0.
                    if (iVisibile - iInitIndex < iMaxCount)
                    {
                        if (iShowCount == 1 && iInitIndex != 0)
                        {
                            iInitIndex -= iMaxCount;
                            Resources["iInitIndex"] = iInitIndex;
                        }
                        else
                        {
                            iShowCount--;
                            Resources["iShowCount"] = iShowCount;
                        }
                    }
                    // Hides the name canvas, clears the moving index and redraws the balls through
                    // ShowNowImage. iClickCount is reset, so the next click on any ball counts as
                    // a first click.
                    Canvas_Name.Opacity = 0;
                    iMovingIndex = -1;
                    Resources["iMovingIndex"] = iMovingIndex;
                    ShowNowImage();
                    iClickCount = 0;
                }
                else if (Canvas.GetLeft(MB.Ellipse_BG) >
                         Canvas.GetLeft(RemoveImage) &&
                         Canvas.GetLeft(MB.Ellipse_BG) <
                         Canvas.GetLeft(RemoveImage) +
                         RemoveImage.Width
                         &&
                         Canvas.GetTop(MB.Ellipse_BG) >
                         Canvas.GetTop(RemoveImage) &&
                         Canvas.GetTop(MB.Ellipse_BG) <
                         Canvas.GetTop(RemoveImage) +
                         RemoveImage.Height
                         &&
                         iVisibile > 2 && MB.sName.ToUpper().IndexOf("LIVEUPDATE") == -1)
                {

                    // Reached when the drop is not a drag-out. The ball's Canvas top-left point
                    // must lie strictly inside RemoveImage's rectangle, with more than two balls
                    // shown and not the LiveUpdate ball. Removal mirrors the drag-out case but
                    // creates no shortcut.
                    BG.Children.Remove(MB.Label_Status);
                    BG.Children.Remove(MB.Image_Status_BG);
                    BG.Children.Remove(MB.Image_BG);
                    BG.Children.Remove(MB.Ellipse_BG);
                    for (int i = iMovingIndex; i < MoveBalls.Count - 1; i++)
                    {
                        MoveBall m_Temp = (MoveBall)MoveBalls[i];
                        MoveBalls[i] = (MoveBall)MoveBalls[i + 1];
                        MoveBalls[i + 1] = m_Temp;
                    }
                    iVisibile--;
                    Resources["iVisibile"] = iVisibile;
                    if (iVisibile < iShowCount)
                    {
                        iShowCount--;
                        Resources["iShowCount"] = iShowCount;
                    }
                    // Unlike the drag-out case, a shrunk page here only decrements iShowCount and
                    // never moves iInitIndex back.
                    if (iVisibile - iInitIndex < iMaxCount)
                    {
                        iShowCount--;
                        Resources["iShowCount"] = iShowCount;
                    }
                    // Detaches the click handler before removing the name button, so the removed
                    // button no longer reaches ImageButton_Name_MouseLeftButtonUp, then empties
                    // the function panel.
                    if (ImageButton_Name != null)
                        ImageButton_Name.MouseLeftButtonUp -=
                            ImageButton_Name_MouseLeftButtonUp;
                    Canvas_Name.Children.Remove(ImageButton_Name);
                    APFunction_BG.Children.Clear();
                    iMovingIndex = -1;
                    Resources["iMovingIndex"] = iMovingIndex;
                    ShowNowImage();
                }
                #endregion
                else if (OldPosition.X == point.X && OldPosition.Y == point.Y)
                {
                    #region -= 1st clicked =-

                    // A release at exactly the press position is a click. It proceeds when the
                    // ball's sWorkPath file exists or its name contains one of the five built-in
                    // names, checked case-insensitively. Any other ball gets the missing-content
                    // message below.
                    if (File.Exists(MB.sWorkPath) || MB.sName.ToUpper().IndexOf("SUPERCHARGER") != -1 ||
                        MB.sName.ToUpper().IndexOf("LIVEUPDATE") != -1 ||
                        MB.sName.ToUpper().IndexOf("CONTROLCENTER") != -1 ||
                        MB.sName.ToUpper().IndexOf("COMMANDCENTER") != -1 ||
                        MB.sName.ToUpper().IndexOf("FASTBOOT") != -1)
                    {
                        // Clicks are counted per ball, and clicking a different ball than last
                        // time restarts the count. The first click builds that ball's panel and a
                        // second click on the same ball opens the application.
                        if (iTempClickIndex != iMovingIndex)
                            iClickCount = 0;
                        iClickCount++;
                        iTempClickIndex = iMovingIndex;
                        DoubleAnimation animation;
                        if (iClickCount == 1)
                        {
                            // Clears what a previous first click built: the open button with its
                            // handler, and everything on APFunction_BG.
                            if (ImageButton_Name != null)
                                ImageButton_Name.MouseLeftButtonUp -= ImageButton_Name_MouseLeftButtonUp;
                            Canvas_Name.Children.Remove(ImageButton_Name);
                            APFunction_BG.Children.Clear();
                            #region - 1st clicked - SuperCharger
                            // A SuperCharger ball shows its panel only when
                            // Super-Charger\Super-Charger.ini exists under the current directory.
                            // Without that file, the click leaves the panel empty.
                            if (MB.sName.ToUpper().IndexOf("SUPERCHARGER") != -1)
                            {
                                if (File.Exists("Super-Charger\\Super-Charger.ini"))
                                {
                                    // A result of -1 from SuperChargerINI_Read makes the first
                                    // click open the application directly instead of showing the
                                    // panel. The handler then returns before the cleanup at its
                                    // end.
                                    if (SuperChargerINI_Read() == -1)
                                    {
                                        iClick2_NormalAP_OpenAP(MB);
                                        return;
                                    }
                                    if (!(T_SuperCharger.IsEnabled))
                                        T_SuperCharger.Start();
                                    // Widens the name rectangle and label to 300/dDPI over 100 ms
                                    // (240 at a factor of 1.25). The rectangle then grows to
                                    // 110/dDPI high over one second to make room for the panel.
                                    animation =
                                        new DoubleAnimation(300 / dDPI, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                                    Rectangle_Name.BeginAnimation(WidthProperty, animation);
                                    animation = new DoubleAnimation(300 / dDPI, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                                    Label_Name.BeginAnimation(WidthProperty, animation);
                                    animation = new DoubleAnimation(110 / dDPI,
                                            new Duration(new TimeSpan(0, 0, 0, 1)));
                                    Rectangle_Name.BeginAnimation(HeightProperty, animation);
                                    // The open button carries the ball's name in Name and its work
                                    // path in Tag, and starts transparent before fading in over
                                    // 500 ms.
                                    ImageButton_Name = new ImageButton("Open " + MB.sDisplayName, 300, 26); 

                                    ImageButton_Name.Name = MB.sName;
                                    ImageButton_Name.Opacity = 0;
                                    ImageButton_Name.Tag = MB.sWorkPath;
                                    ImageButton_Name.MouseLeftButtonUp += ImageButton_Name_MouseLeftButtonUp;
                                    Canvas_Name.Children.Add(ImageButton_Name);
                                    Canvas.SetLeft(ImageButton_Name, 0);
                                    Canvas.SetTop(ImageButton_Name, 0);
                                    animation =
                                        new DoubleAnimation(1,
                                                            new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                                    ImageButton_Name.BeginAnimation(OpacityProperty,
                                                                    animation);
                                    // The caption uses the localized IDS_windows1_2 text, at 12
                                    // points when dDPI is above 1 and 14 otherwise. It starts
                                    // above the panel at a top of -40/dDPI.
                                    Label label = new Label();
                                    label.Content = Lang.sLangGetString("IDS_windows1_2");
                                    if (dDPI > 1)
                                        label.FontSize = 12;
                                    else
                                        label.FontSize = 14; 
                                    label.FontFamily = new FontFamily("Arial");
                                    label.Foreground = Brushes.White;
                                    label.Height = 30;
                                    label.Width = 150 / dDPI;
                                    label.Opacity = 0;
                                    APFunction_BG.Children.Remove(label);
                                    APFunction_BG.Children.Add(label);
                                    Canvas.SetLeft(label, 5);
                                    Canvas.SetTop(label, (-40.0 / dDPI));

                                    // contents stays empty when SuperCharger.ini is missing. The
                                    // file is then created from the current ChargerRequest, so
                                    // that value is written out rather than read.
                                    string[] contents = new string[] { };
                                    if (!File.Exists("SuperCharger.ini"))
                                    {
                                        StreamWriter sw = File.CreateText("SuperCharger.ini");
                                        sw.Write("[Super]\r\nChargerRequest=" + ChargerRequest);
                                        sw.Close();
                                    }
                                    else
                                    {
                                        contents = File.ReadAllLines("SuperCharger.ini");
                                    }
                                    // Takes the trimmed text after the first = of each
                                    // ChargerRequest line, and the last such line wins. For
                                    // example, "ChargerRequest= 1 " yields "1".
                                    foreach (string content in contents)
                                    {
                                        if (content.StartsWith("ChargerRequest"))
                                        { ChargerRequest = content.Substring(content.IndexOf("=") + 1).Trim(); }
                                    }
                                    // The switch starts on only when ChargerRequest is exactly
                                    // "1". It is added transparent and placed at left 160, top
                                    // -37.
                                    SuperCharger_SwitchOnOff = new SwitchOnOff("6", ChargerRequest == "1");
                                    SuperCharger_SwitchOnOff.Opacity = 0;
                                    APFunction_BG.Children.Add(SuperCharger_SwitchOnOff);
                                    // When no current Application exists the window is closed, but
                                    // this handler still continues with the lines after it.
                                    if (Application.Current == null)
                                    {
                                        Close();
                                    }
                                    Canvas.SetLeft(SuperCharger_SwitchOnOff, 160);
                                    Canvas.SetTop(SuperCharger_SwitchOnOff, -37);
                                    // Over one second the caption slides to top 37 and the switch
                                    // to top 40, while both fade in.
                                    animation =
                                        new DoubleAnimation(37, new Duration(new TimeSpan(0, 0, 0, 1)));
                                    label.BeginAnimation(TopProperty, animation);
                                    animation =
                                        new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                                    label.BeginAnimation(OpacityProperty, animation);
                                    animation =
                                        new DoubleAnimation(40,
                                                            new Duration(new TimeSpan(0, 0, 0, 1)));
                                    SuperCharger_SwitchOnOff.BeginAnimation(TopProperty,
                                                                            animation);
                                    animation =
                                        new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                                    SuperCharger_SwitchOnOff.BeginAnimation(OpacityProperty, animation);
                                }
                            }
#endregion
                            #region - 1st clicked - C3
                            else if (MB.sName.ToUpper().IndexOf("CONTROLCENTER") != -1 ||
                                MB.sName.ToUpper().IndexOf("COMMANDCENTER") != -1)
                            {
                                // Reads CommandCenter.ini from the current directory. A Chipset or
                                // NBChip value of NA, in any letter case, treats the click as a
                                // second click and opens the application with no panel.
                                Class.Class_INI iniCommandCenter = new Class.Class_INI(Environment.CurrentDirectory + "\\CommandCenter.ini");
                                if (iniCommandCenter.IniReadValue("CC", "Chipset").ToUpper() == "NA")
                                {
                                    iClickCount = 2;
                                    iClick2_NormalAP_OpenAP(MB);
                                    return;
                                }
                                if (iniCommandCenter.IniReadValue("CC", "NBChip").ToUpper() == "NA")
                                {
                                    iClickCount = 2;
                                    iClick2_NormalAP_OpenAP(MB);
                                    return;
                                }
                                // The control-center panel keeps the current name width and only
                                // grows the rectangle to 110 high, without DPI scaling. Its open
                                // button is 250 wide.
                                animation =
                                    new DoubleAnimation(110, new Duration(new TimeSpan(0, 0, 0, 1)));
                                Rectangle_Name.BeginAnimation(HeightProperty, animation);
                                ImageButton_Name = new ImageButton("Open " + MB.sDisplayName, 250, 26);
                                ImageButton_Name.Opacity = 0;
                                ImageButton_Name.Name = MB.sName;
                                ImageButton_Name.Tag = MB.sWorkPath;
                                ImageButton_Name.MouseLeftButtonUp += ImageButton_Name_MouseLeftButtonUp;
                                Canvas_Name.Children.Add(ImageButton_Name);
                                Canvas.SetLeft(ImageButton_Name, 0);
                                Canvas.SetTop(ImageButton_Name, 0);
                                animation =
                                    new DoubleAnimation(1,
                                                        new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                                ImageButton_Name.BeginAnimation(OpacityProperty,
                                                                animation);

                                // Image_OC is the toggle image. Its state comes from
                                // CommandCenterReadOCINI, with the registry as the fallback when
                                // that read fails.
                                Image Image_OC = new Image();

                                // sOCGenieState defaults to ENABLED and is replaced by the INI
                                // flag only when CommandCenterReadOCINI returns true.
                                bool isOCGenieEnabled = false;
                                bool retVal = CommandCenterReadOCINI(ref isOCGenieEnabled);
                                String sOCGenieState = "ENABLED";
                                if (retVal == true)
                                {
                                    if (isOCGenieEnabled == true)
                                        sOCGenieState = "ENABLED";
                                    else
                                        sOCGenieState = "DISABLED";
                                }
                                // While bOCGenieClick is false, the state is derived afresh and
                                // stored. When it is true, the stored bOCGenie is kept and the
                                // image is disabled instead.
                                if (!bOCGenieClick)
                                {
                                    if (retVal == false)
                                    {
                                        // Chooses the registry view. An empty or missing
                                        // PROCESSOR_ARCHITECTURE, or one whose first three
                                        // characters match x86 ignoring case, means 32 bits. Any
                                        // other value, such as AMD64, means 64 and selects the
                                        // Wow6432Node path.
                                        string sArchitecture = System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
                                        // If PROCESSOR_ARCHITECTURE is not x86, then you are using 64-bit OS 
                                        int iBits = String.IsNullOrEmpty(sArchitecture) || String.Compare(sArchitecture, 0, "x86", 0, 3, true) == 0 ? 32 : 64;
                                        // The same SCEWIN key is opened three times, once per
                                        // value. A missing key or value leaves that string empty,
                                        // which never matches the comparisons below.
                                        RegistryKey hklm = Registry.LocalMachine.OpenSubKey(iBits == 32 ? @"SOFTWARE\PELRAVEL\SCEWIN" : @"SOFTWARE\Wow6432Node\PELRAVEL\SCEWIN");

                                        String modeInfo = "";
                                        if (hklm != null)
                                        {
                                            modeInfo = (String)hklm.GetValue("BIOS mode for AP");
                                            hklm.Close();
                                        }
                                        if(modeInfo == null) modeInfo = "";
                                        RegistryKey pressedButton = Registry.LocalMachine.OpenSubKey(iBits == 32 ? @"SOFTWARE\PELRAVEL\SCEWIN" : @"SOFTWARE\Wow6432Node\PELRAVEL\SCEWIN");

                                        String isPressed = "";
                                        if (pressedButton != null)
                                        {
                                            isPressed = (String)pressedButton.GetValue("oc genie button pressed");
                                            pressedButton.Close();
                                        }
                                        if(isPressed == null) isPressed = "";
                                        RegistryKey OCGenieBtnInfo = Registry.LocalMachine.OpenSubKey(iBits == 32 ? @"SOFTWARE\PELRAVEL\SCEWIN" : @"SOFTWARE\Wow6432Node\PELRAVEL\SCEWIN");

                                        String OCGenieBtnState = "";
                                        if (OCGenieBtnInfo != null)
                                        {
                                            OCGenieBtnState = (String)OCGenieBtnInfo.GetValue("OC Genie Button Operation");
                                            OCGenieBtnInfo.Close();
                                        }
                                        if(OCGenieBtnState == null) OCGenieBtnState = "";
                                        // With the pressed value at "1", an Operation value of
                                        // ENABLED enables the feature. Otherwise, pressed or not,
                                        // a mode value of OCGENIEII MODE enables and anything else
                                        // disables. For example, pressed 1, Operation Disabled and
                                        // mode OCGenieII Mode gives ENABLED.
                                        if (isPressed == "1")
                                        {
                                            if(OCGenieBtnState.ToUpper() == "ENABLED")
                                            {
                                                sOCGenieState = "ENABLED";
                                            }
                                            else
                                            {
                                                if(modeInfo.ToUpper() == "OCGENIEII MODE")
                                                {
                                                    sOCGenieState = "ENABLED";
                                                }
                                                else
                                                {
                                                    sOCGenieState = "DISABLED";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (modeInfo.ToUpper() == "OCGENIEII MODE") 
                                            { 
                                                sOCGenieState = "ENABLED"; 
                                            }
                                            else
                                            {
                                                sOCGenieState = "DISABLED"; 
                                            }
                                        }
                                    }

                                    // Overwrites ControlCenter.ini in the current directory with
                                    // OCGenieState 1 for ENABLED and 0 otherwise, then sets
                                    // bOCGenie from the same state.
                                    StreamWriter sw = File.CreateText("ControlCenter.ini");
                                    sw.Write("[Super]\r\nOCGenieState=" + (sOCGenieState == "ENABLED" ? "1" : "0"));
                                    sw.Close();
                                    if (sOCGenieState.Trim().ToUpper() == "DISABLED")
                                        bOCGenie = false;
                                    else if (sOCGenieState.Trim().ToUpper() == "ENABLED")
                                        bOCGenie = true;
                                }
                                else
                                {
                                    Image_OC.IsEnabled = false;
                                }

                                // The image, Tag and caption all follow bOCGenie. Enabled shows
                                // the enable image, Tag "1" and IDS_Enable; disabled shows the
                                // disable image, Tag "0" and IDS_Disable.
                                String sImage_Name = "";
                                if (bOCGenie)
                                    sImage_Name = "Pack://application:,,,/Image\\APFunction\\APFunction_OCGenie_Enable.png";
                                else
                                    sImage_Name = "Pack://application:,,,/Image\\APFunction\\APFunction_OCGenie_Disable.png";
                                Image_OC.Source = new BitmapImage(new Uri(sImage_Name));
                                // The image and its state caption share the Name ControlCenter_01.
                                // The APFunction_Button handlers attached below receive the image
                                // as sender.
                                Image_OC.Name = "ControlCenter_01";
                                Image_OC.Width = 55;
                                Image_OC.Height = 55;
                                Image_OC.Opacity = 0;
                                Image_OC.Cursor = System.Windows.Input.Cursors.Hand;
                                if (bOCGenie)
                                    Image_OC.Tag = "1";
                                else
                                    Image_OC.Tag = "0";
                                Image_OC.MouseEnter += APFunction_Button_MouseEnter;
                                Image_OC.MouseLeave += APFunction_Button_MouseLeave;
                                Image_OC.MouseMove += APFunction_Button_MouseMove;
                                Image_OC.MouseRightButtonDown += APFunction_Button_MouseRightButtonDown;
                                Image_OC.MouseLeftButtonUp += APFunction_Button_MouseLeftButtonUp;
                                APFunction_BG.Children.Add(Image_OC);
                                Canvas.SetLeft(Image_OC, 120);
                                Canvas.SetTop(Image_OC, -50);
                                // Z-indexes stack the image (3) above its state caption (2), which
                                // sits above the OC Genie title (1).
                                Panel.SetZIndex(Image_OC, 3);

                                Label label = new Label();
                                label.Name = "ControlCenter_01";
                                if (bOCGenie)
                                    label.Content = Lang.sLangGetString("IDS_Enable");
                                else
                                    label.Content = Lang.sLangGetString("IDS_Disable");
                                label.FontSize = 14;
                                label.FontFamily = new FontFamily("Arial");
                                label.Foreground = Brushes.White;
                                label.Width = 80;
                                label.Height = 30;
                                label.Opacity = 0;
                                label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                                label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                                APFunction_BG.Children.Add(label);
                                Canvas.SetLeft(label, 110);
                                Canvas.SetTop(label, 5);
                                Panel.SetZIndex(label, 2);

                                Label label2 = new Label();
                                label2.Content = "OC Genie";
                                label2.FontSize = 13;
                                label2.FontFamily = new FontFamily("Arial");
                                label2.Foreground = Brushes.White;
                                label2.Height = 30;
                                label2.Width = 150;
                                label2.Opacity = 0;
                                APFunction_BG.Children.Add(label2);
                                Canvas.SetLeft(label2, 40);
                                Canvas.SetTop(label2, -20);
                                Panel.SetZIndex(label2, 1);

                                // Over one second the image slides from -50 to 5, the state
                                // caption from 5 to 55 and the title from -20 to 35, each fading
                                // in from transparent.
                                animation =
                                    new DoubleAnimation(5, new Duration(new TimeSpan(0, 0, 0, 1)));
                                Image_OC.BeginAnimation(TopProperty, animation);
                                animation =
                                    new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                                Image_OC.BeginAnimation(OpacityProperty, animation);
                                animation =
                                    new DoubleAnimation(55, new Duration(new TimeSpan(0, 0, 0, 1)));
                                label.BeginAnimation(TopProperty, animation);
                                animation =
                                    new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                                label.BeginAnimation(OpacityProperty, animation);
                                animation =
                                    new DoubleAnimation(35, new Duration(new TimeSpan(0, 0, 0, 1)));
                                label2.BeginAnimation(TopProperty, animation);
                                animation =
                                    new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                                label2.BeginAnimation(OpacityProperty, animation);
                            }
#endregion
                            #region - 1st clicked - LiveUpdate
                            else if (MB.sName.ToUpper().IndexOf("LIVEUPDATE") != -1)
                            {
                                if (!T_LiveUpdate.IsEnabled)
                                    T_LiveUpdate.Start();
                                // Same widening and height growth as the SuperCharger panel, but
                                // with sizes not scaled by dDPI.
                                animation =
                                    new DoubleAnimation(300, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                                Rectangle_Name.BeginAnimation(WidthProperty, animation);
                                animation = new DoubleAnimation(300, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                                Label_Name.BeginAnimation(WidthProperty, animation);
                                animation =
                                    new DoubleAnimation(110, new Duration(new TimeSpan(0, 0, 0, 1)));
                                Rectangle_Name.BeginAnimation(HeightProperty, animation);
                                ImageButton_Name = new ImageButton("Open " + MB.sDisplayName, 300, 26); 
                                ImageButton_Name.Name = MB.sName;
                                ImageButton_Name.Opacity = 0;
                                ImageButton_Name.Tag = MB.sWorkPath;
                                ImageButton_Name.MouseLeftButtonUp += ImageButton_Name_MouseLeftButtonUp;
                                Canvas_Name.Children.Add(ImageButton_Name);
                                Canvas.SetLeft(ImageButton_Name, 0);
                                Canvas.SetTop(ImageButton_Name, 0);
                                animation =
                                    new DoubleAnimation(1,
                                                        new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                                ImageButton_Name.BeginAnimation(OpacityProperty,
                                                                animation);

                                //Define BG Label
                                Label label = new Label();
                                // The count caption shows the localized IDS_windows1_4 text
                                // followed by " : " and iLiveupdateCount, using the value held
                                // before the config and List.ini are read below.
                                label.Name = "LiveUpdate_01";
                                label.Height = 50;
                                label.Width = 260;
                                label.FontSize = 12;
                                label.Foreground = Brushes.White;
                                label.FontFamily = new FontFamily("Arial");
                                label.Content = Lang.sLangGetString("IDS_windows1_4") + " : " + iLiveupdateCount;
                                label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                                APFunction_BG.Children.Remove(label);
                                APFunction_BG.Children.Add(label);
                                Canvas.SetLeft(label, 20);
                                Canvas.SetTop(label, -5);

                                //Define Total Installer
                                ImageButton imgB1 =
                                    new ImageButton("LiveUpdate(APF)-" + Lang.sLangGetString("IDS_windows1_5"), 118, 33);
                                imgB1.Name = "LiveUpdate_01";
                                // Both buttons share APFunction_Button_MouseLeftButtonUp and
                                // differ by Tag: Total Installer here and Update List below.
                                imgB1.Tag = "Total Installer";
                                imgB1.MouseLeftButtonUp += APFunction_Button_MouseLeftButtonUp;
                                // The Total Installer button is disabled when there is nothing to
                                // update or iLiveupdate_IsClick is 1. It is enabled only when
                                // iLiveupdate_IsClick is 0 and the count is positive. Any other
                                // iLiveupdate_IsClick value with a positive count leaves the
                                // button as constructed.
                                if (iLiveupdateCount <= 0)
                                    imgB1.setButtonDisable();
                                if (iLiveupdate_IsClick == 1)
                                {
                                    imgB1.setButtonDisable();
                                }
                                else if (iLiveupdate_IsClick == 0 && iLiveupdateCount > 0)
                                    imgB1.setButtonEnable();
                                APFunction_BG.Children.Add(imgB1);
                                Canvas.SetTop(imgB1, -10);
                                Canvas.SetLeft(imgB1, 15);

                                //Define UpList
                                ImageButton imgB2 =
                                    new ImageButton("LiveUpdate(APF)-" + Lang.sLangGetString("IDS_windows1_6"), 118, 33);
                                imgB2.Name = "LiveUpdate_02";
                                imgB2.Tag = "Update List";
                                imgB2.MouseLeftButtonUp += APFunction_Button_MouseLeftButtonUp;
                                APFunction_BG.Children.Add(imgB2);
                                Canvas.SetTop(imgB2, -10);
                                Canvas.SetLeft(imgB2, 145);

                                // Both buttons slide from -10 to 40 and fade in over one second.
                                animation =
                                    new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 1)));
                                imgB1.BeginAnimation(TopProperty, animation);
                                animation =
                                    new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                                imgB1.BeginAnimation(OpacityProperty, animation);
                                animation =
                                    new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 1)));
                                imgB2.BeginAnimation(TopProperty, animation);
                                animation =
                                    new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                                imgB2.BeginAnimation(OpacityProperty, animation);

                                //Update AP Item
                                Int32 iCountAP = 0;
                                // iCountAP comes from LU5\LiveUtil.exe.config when that file
                                // exists. An IOException while reading keeps the previous
                                // iLiveupdateCount.
                                if (File.Exists("LU5\\LiveUtil.exe.config"))
                                {
                                    try
                                    {
                                        using (TextReader r = new StreamReader("LU5\\LiveUtil.exe.config"))
                                        {
                                            string strLine = "";
                                            while ((strLine = r.ReadLine()) != null)
                                            {
                                                // The last line that is a number decides iCountAP.
                                                // If no line is a number, the count stays 0 and the
                                                // existing iLiveupdateCount is kept.
                                                int iLine;
                                                if (int.TryParse(strLine, out iLine))
                                                    iCountAP = iLine;
                                            }
                                        }
                                        if (iCountAP != 0)
                                            iLiveupdateCount = iCountAP;
                                    }
                                    catch (IOException)
                                    {
                                    }
                                }
                                // Rebuilds LiveUpdateData from LU5\List.ini. Without the file, the
                                // previous list and count are kept.
                                if (File.Exists(sPath + "\\LU5\\List.ini"))
                                {
                                    LiveUpdateData.Clear();
                                    string[] contents = File.ReadAllLines("LU5\\List.ini");
                                    Int32 iTempCountAP = 0;
                                    Hashtable fileData = null;
                                    Int32 iUpdateCount = 0;
                                    foreach (string content in contents)
                                    {
                                        // A line holding both [ and ] starts a new record, named
                                        // by the line with all brackets removed. Key lines fill
                                        // the current record after their prefix is stripped.
                                        if (content.IndexOf("[") != -1 && content.IndexOf("]") != -1)
                                        {
                                            fileData = new Hashtable();
                                            string Item = content.Replace("[", "").Replace("]", "");
                                            // The IDS_Titanium entry is shown as one of two fixed
                                            // names, chosen by whether TempCommon.sLangID is 404
                                            // or 804.
                                            if (Item == "IDS_Titanium")
                                            {
                                                if (TempCommon.sLangID == "404"
                                                    || TempCommon.sLangID == "804")
                                                    Item = "PC-cillin 2012";
                                                else
                                                    Item = "Titanium Internet Security";
                                            }
                                            fileData["Item"] = Item;
                                        }
                                        else if (content.StartsWith("CurrVer="))
                                        {
                                            string CurrVer = content.Replace("CurrVer=", "");
                                            fileData["CurrVer"] = CurrVer;
                                        }
                                        else if (content.StartsWith("OnlineVer="))
                                        {
                                            string OnlineVer = content.Replace("OnlineVer=", "");
                                            fileData["OnlineVer"] = OnlineVer;
                                        }
                                        else if (content.StartsWith("WebPath="))
                                        {
                                            string WebPath = content.Replace("WebPath=", "");
                                            fileData["WebPath"] = WebPath;
                                        }
                                        // Records are closed by position, not by content. On every
                                        // fifth line (indexes 4, 9, 14 and so on) the current
                                        // record is appended, so the file is read as blocks of
                                        // five lines. For example, a header at index 0 followed by
                                        // CurrVer 1.0 and OnlineVer 1.1 is added at index 4 and
                                        // counted.
                                        if (iTempCountAP % 5 == 4)
                                        {
                                            LiveUpdateData.Add(fileData);
                                            // Counts an item as needing an update when OnlineVer
                                            // is a later version than CurrVer, or when CurrVer is
                                            // blank.
                                            if (CompareVersion(fileData["OnlineVer"].ToString(), fileData["CurrVer"] as string) > 0
                                                || fileData["CurrVer"].ToString().Trim() == "")
                                                iUpdateCount++;
                                        }
                                        iTempCountAP++;
                                    }
                                    // With no item needing an update, the count and list are
                                    // cleared, which hides the badge and skips the list below.
                                    if (iUpdateCount == 0)
                                    {
                                        iLiveupdateCount = 0;
                                        LiveUpdateData.Clear();
                                    }
                                }
                                //Update BG Label
                                for (int i = 0; i < MoveBalls.Count; i++)
                                {
                                    MB = ((MoveBall)MoveBalls[i]);
                                    if (MB.sName.ToUpper().IndexOf("LIVEUPDATE") != -1)
                                    {
                                        MB.iStatus = iLiveupdateCount;
                                        // Writes the ball back into MoveBalls after setting
                                        // iStatus, so the stored entry carries the new count.
                                        MoveBalls[i] = MB;
                                        if (iLiveupdateCount > 0)
                                        {
                                            MB.Label_Status.Content = iLiveupdateCount.ToString();
                                            MB.Image_Status_BG.Visibility = System.Windows.Visibility.Visible;
                                            MB.Label_Status.Visibility = System.Windows.Visibility.Visible;
                                        }
                                        else if (iLiveupdateCount <= 0)
                                        {
                                            MB.Image_Status_BG.Visibility = System.Windows.Visibility.Hidden;
                                            MB.Label_Status.Visibility = System.Windows.Visibility.Hidden;
                                        }
                                    }
                                }
                                //UP List
                                if (LiveUpdateData.Count > 0)
                                {
                                    for (int i = 0; i < Canvas_Name.Children.Count; i++)
                                    {
                                        if (Canvas_Name.Children[i].GetType().ToString() ==
                                            "System.Windows.Controls.Canvas")
                                        {
                                            Canvas canvasPanel = Canvas_Name.Children[i] as Canvas;
                                            for (Int32 j = 0; j < canvasPanel.Children.Count; j++)
                                            {
                                                if (canvasPanel.Children[j].GetType().ToString() ==
                                                    "System.Windows.Controls.ScrollViewer")
                                                {
                                                    ScrollViewer scrollViewer = canvasPanel.Children[j] as ScrollViewer;
                                                    // The ScrollViewer's Content must be a Canvas. It is
                                                    // emptied and refilled with one 21-high row per
                                                    // LiveUpdateData record.
                                                    Canvas canvasList = scrollViewer.Content as Canvas;
                                                    canvasList.Children.Clear();
                                                    Int32 iCount = 0;
                                                    foreach (Hashtable h in LiveUpdateData)
                                                    {
                                                        Canvas canvasItem = new Canvas();
                                                        canvasItem.Height = 21;
                                                        canvasItem.Width = 450;
                                                        ImageBrush ib =
                                                            new ImageBrush();
                                                        ib.ImageSource =
                                                            new BitmapImage(
                                                                new Uri(
                                                                    "Pack://application:,,,/Image\\APFunction\\LiveUpdateItem_GB.png"));
                                                        canvasItem.Background = ib;
                                                        canvasList.Children.Add(canvasItem);

                                                        //Define Item
                                                        Canvas.SetLeft(canvasItem, -10);
                                                        // Rows stack 21 apart from the top. The list canvas
                                                        // only grows once (iCount+1)*22 exceeds 130, which
                                                        // first happens at the sixth row: iCount 5 gives 132
                                                        // and sets the height to 126. Earlier rows rely on
                                                        // the canvas's existing height.
                                                        Canvas.SetTop(canvasItem, iCount * 21);
                                                        if ((iCount + 1) * 22 > 130)
                                                        {
                                                            canvasList.Height = (iCount + 1) * 21;
                                                        }
                                                        Label labelItem = new Label();
                                                        labelItem.Height = 30;
                                                        labelItem.Width = 350;
                                                        labelItem.FontSize = 12;
                                                        labelItem.Foreground = Brushes.White;
                                                        labelItem.FontFamily = new FontFamily("Arial");
                                                        // Each row shows the item name at left 5, CurrVer at
                                                        // 233 and OnlineVer at 328, all nudged up by 4.
                                                        labelItem.Content = h["Item"];
                                                        labelItem.VerticalContentAlignment =
                                                            System.Windows.VerticalAlignment.Center;
                                                        canvasItem.Children.Add(labelItem);
                                                        Canvas.SetLeft(labelItem, 5);
                                                        Canvas.SetTop(labelItem, -4);
                                                        

                                                        //Define CurrVer
                                                        Label label1 = new Label();
                                                        label1.Height = 30;
                                                        label1.Width = 350;
                                                        label1.FontSize = 12;
                                                        label1.Foreground = Brushes.White;
                                                        label1.FontFamily = new FontFamily("Arial");
                                                        label1.Content = h["CurrVer"];
                                                        label1.VerticalContentAlignment =
                                                            System.Windows.VerticalAlignment.Center;
                                                        canvasItem.Children.Add(label1);
                                                        Canvas.SetLeft(label1, 233);
                                                        Canvas.SetTop(label1, -4);

                                                        //Define OnlineVer
                                                        Label label2 = new Label();
                                                        label2.Height = 30;
                                                        label2.Width = 350;
                                                        label2.FontSize = 12;
                                                        label2.Foreground = Brushes.White;
                                                        label2.FontFamily = new FontFamily("Arial");
                                                        label2.Content = h["OnlineVer"];
                                                        label2.VerticalContentAlignment =
                                                            System.Windows.VerticalAlignment.Center;
                                                        canvasItem.Children.Add(label2);
                                                        Canvas.SetLeft(label2, 328);
                                                        Canvas.SetTop(label2, -4);

                                                        // A download button appears only while
                                                        // iLiveupdate_IsClick is 0 and the item needs an
                                                        // update by the same rule as the count. It carries
                                                        // the record's WebPath in Tag and is named
                                                        // LiveUpdateItem_0 plus the row index, e.g.
                                                        // LiveUpdateItem_012 for index 12. The row is then
                                                        // tagged and named LiveUpdateItemDownload.
                                                        if (iLiveupdate_IsClick == 0)
                                                        {
                                                            if (CompareVersion(h["OnlineVer"].ToString(), h["CurrVer"] as string) > 0
                                                                || h["CurrVer"].ToString().Trim() == "")
                                                            {
                                                                //Define Button
                                                                ImageButton imgb = new ImageButton("LiveUpdateItemDownload", 21, 21);
                                                                imgb.Name = "LiveUpdateItem_0" + iCount;
                                                                imgb.Tag = h["WebPath"];
                                                                imgb.MouseLeftButtonUp += LiveUpdateDownloadButton_MouseLeftButtonUp;
                                                                imgb.MouseEnter += LiveUpdateDownloadButton_MouseEnter;
                                                                imgb.MouseLeave += LiveUpdateDownloadButton_MouseLeave;
                                                                canvasItem.Tag = "LiveUpdateItemDownload";
                                                                canvasItem.Name = "LiveUpdateItemDownload";
                                                                canvasItem.Children.Add(imgb);
                                                                Canvas.SetLeft(imgb, 425);
                                                                Canvas.SetTop(imgb, 0);                                                                    
                                                            }
                                                        }
                                                        iCount++;
                                                    }
                                                }
                                                else if (canvasPanel.Children[j].GetType().ToString() ==
                                                         "System.Windows.Controls.Label")
                                                {
                                                    // Refreshes labels by their old text. One starting
                                                    // with IDS_windows1_4 gets the new count, and one
                                                    // ending with IDS_windows1_7 gets that text appended
                                                    // again on a new line, after any rewrite.
                                                    label =
                                                        canvasPanel.Children[j] as Label;
                                                    string sContent = label.Content as string;
                                                    if (sContent.StartsWith(Lang.sLangGetString("IDS_windows1_4")))
                                                        label.Content = Lang.sLangGetString("IDS_windows1_4") + " : " + iLiveupdateCount;
                                                    if (sContent.EndsWith(Lang.sLangGetString("IDS_windows1_7")))
                                                    {
                                                        label.Content = label.Content + "\n" + Lang.sLangGetString("IDS_windows1_7");
                                                    }
                                                }
                                                else if (canvasPanel.Children[j].GetType().ToString() ==
                                                         "System.Windows.Controls.ProgressBar")
                                                {
                                                    // iCount here counts items still needing an update,
                                                    // so (iLiveupdateCount - iCount) / iLiveupdateCount
                                                    // * 100 is the percent already done.
                                                    ProgressBar PB = (canvasPanel.Children[j] as ProgressBar);
                                                    Int32 iCount = 0;
                                                    foreach (Hashtable h in LiveUpdateData)
                                                    {
                                                        if (CompareVersion(h["OnlineVer"].ToString(), h["CurrVer"] as string) > 0
                                                            || h["CurrVer"].ToString().Trim() == "")
                                                            iCount++;
                                                    }
                                                    if (iLiveupdateCount == 0)
                                                        dProgressBarUpListValue = 0;
                                                    else
                                                    {
                                                        double dAP_Downloaded_Count = (double)(iLiveupdateCount - iCount) / (double)iLiveupdateCount * 100;
                                                        // dProgressBarUpListValue is a field that only
                                                        // rises. It jumps up to the done percent, then grows
                                                        // by 1 per run while it is under the next item's
                                                        // percent and a LiveUtil2 process is running. For
                                                        // example, a count of 4 with 3 pending gives 25, and
                                                        // with LiveUtil2 running the value can climb one
                                                        // step at a time up to 50.
                                                        if (dProgressBarUpListValue < dAP_Downloaded_Count)
                                                        {
                                                            dProgressBarUpListValue = dAP_Downloaded_Count;
                                                        }
                                                        if (dProgressBarUpListValue < (double)(iLiveupdateCount - iCount + 1) / (double)iLiveupdateCount * 100
                                                            && Process.GetProcessesByName("LiveUtil2").Length > 0)
                                                        {
                                                            dProgressBarUpListValue = dProgressBarUpListValue + 1;
                                                        }
                                                        // The bar is made visible once its value is
                                                        // positive. A zero count resets the value to 0
                                                        // without hiding the bar.
                                                        if (dProgressBarUpListValue > 0)
                                                            PB.Visibility = System.Windows.Visibility.Visible;
                                                    }
                                                    PB.Value =
                                                        dProgressBarUpListValue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
#endregion
                            #region - 1st clicked - FastBoot
                            else if (MB.sName.ToUpper().IndexOf("FASTBOOT") != -1)
                            {
                                // The fast-boot ball shows its panel through FastBoot_Show, then
                                // Fastboot_Read fills it, receiving the switch, the panel and
                                // Image_Go2Bios by reference.
                                FastBoot_Show(MB);
                                Class.Class_FastBoot Class_FastBoot = new Class.Class_FastBoot();
                                Class_FastBoot.Fastboot_Read(ref FastBoot_SwitchOnOff, ref APFunction_BG, ref Image_Go2Bios);
                                Class_FastBoot = null;
                            }
#endregion
                            #region - 1st clicked - Normal
                            else
                            {
                                // Any other ball that passed the check above opens on the first
                                // click.
                                iClick2_NormalAP_OpenAP(MB);
                            }
#endregion
                        }
                        else if (iClickCount == 2)
                        {
                            // A second click on the same ball opens it, whatever panel the first
                            // click showed.
                            iClick2_NormalAP_OpenAP(MB);
                        }

                    }
                    else
                    {
                        #region - 1st clicked - Normal AP has no Content
                        // The ball's application file is missing and it is not a built-in. Only a
                        // ball whose sType is not the empty string shows the message; the others
                        // just restore the directory and return.
                        if (MB.sType != "") //Normal AP
                        {
                            SlideButton.Visibility = Visibility.Visible;
                            rectangle2.Visibility = Visibility.Visible;

                            string sMessage = "";

                            if (MB.sName.ToUpper().IndexOf("LIVEUPDATE") != -1)
                            {
                                if (MB.iStatus > 0)
                                    sMessage = sMessage + Lang.sLangGetString("IDS_MessageBox6").Replace("[count]", MB.iStatus.ToString()) + "\n";
                            }

                            // The message names the ball through IDS_MessageBox1, with [ApName]
                            // replaced by sDisplayName.
                            sMessage += Lang.sLangGetString("IDS_MessageBox1").Replace("[ApName]", MB.sDisplayName);

                            ClassMouseOver mouseOverMessage = new ClassMouseOver();
                            double dMessageDPI = mouseOverMessage.DPIGet();
                            PELRAVELMessageBox PELRAVEL_MessageBox = null;
                            // One specific ball name gets the single-argument message box. Every
                            // other ball gets the built message with the two localized button
                            // captions.
                            if (MB.sName == "GoogleChrome")
                            {
                                PELRAVEL_MessageBox = new PELRAVELMessageBox(1);
                            }
                            else
                            {
                                PELRAVEL_MessageBox = new PELRAVELMessageBox(MB, sMessage, new string[2] { Lang.sLangGetString("IDS_MessageBox2"), Lang.sLangGetString("IDS_MessageBox4") });
                            }
							// The moving-index resource is cleared and the bar and name canvas are
							// reset before the box opens, since ShowDialog blocks until the box
							// closes.
							Resources["iMovingIndex"] = -1;
                            ShowNowImage();
                            Canvas_Name_hidden();

                            // On a full page (iShowCount equal to iMaxCount) the box aligns with
                            // BG_ALL's left edge. Otherwise its left is the working-area width
                            // minus 754, halved and divided by the DPI factor; a 0 to 1920 working
                            // area at factor 1 gives 583.
                            if (iShowCount == iMaxCount)
                            {
                                PELRAVEL_MessageBox.Left = Canvas.GetLeft(BG_ALL);
                            }
                            else
                            {
                                RealLeft = System.Windows.Forms.SystemInformation.WorkingArea.Left;
                                RealRight = System.Windows.Forms.SystemInformation.WorkingArea.Right;
                                PELRAVEL_MessageBox.Left = (RealRight - RealLeft - 754) / dMessageDPI / 2;
                            }
                            // Top is 250 divided by the DPI factor, e.g. 200 at 1.25.
                            PELRAVEL_MessageBox.Top = 250 / dMessageDPI;
                            PELRAVEL_MessageBox.Visibility = Visibility.Visible;
                            PELRAVEL_MessageBox.ShowDialog();
                        }
                        // Restores the directory and returns, skipping the index reset and the
                        // RemoveImage removal at the end of the handler.
                        Directory.SetCurrentDirectory(sPath);
                        return;
                        #endregion
                    }
                    #endregion
                }
                // Shuts the whole application down once no ball is visible.
                if (iVisibile == 0)
                {
                    App.Current.Shutdown();
                }
                // A page that starts exactly at the end of the visible balls is empty, so the view
                // returns to the first page. For example, this happens with iInitIndex 5 and
                // iVisibile 5.
                if (iVisibile == iInitIndex)
                {
                    iInitIndex = 0;
                    Resources["iInitIndex"] = iInitIndex;
                }
                // Clears the moving index for every classified gesture that reaches this point.
                iMovingIndex = -1;
                Resources["iMovingIndex"] = iMovingIndex;
            }
            // Covers a release where bMoving was not set, so an index left over from the press is
            // cleared.
            if (iMovingIndex != -1)
            {
                iMovingIndex = -1;
                Resources["iMovingIndex"] = iMovingIndex;
            }
            // Redraws the bar, takes the RemoveImage drop target off BG, and restores the working
            // directory captured at entry.
            ShowNowImage();
            BG.Children.Remove(RemoveImage);
            Directory.SetCurrentDirectory(sPath);
        }}
}
