/*
 * Handles left-button clicks for the controls on the APFunction panel and chooses its work by the
 * sender's Name. ControlCenter_01 toggles the OCGenie setting, saves it to CommandCenter.ini and
 * starts T_CommandCenter. LiveUpdate_01 launches LiveUtil2 and shows a progress view.
 * LiveUpdate_02 runs thread_Liveupdate and rebuilds the panel as an update list from the LU5
 * config and List.ini files. Both LiveUpdate views clear APFunction_BG and rebuild it, and the
 * buttons they create are wired back to this same handler. State carries between clicks through
 * window fields: iLiveupdateCount, iLiveupdate_IsClick, LiveUpdateData, the two progress values
 * and the MoveBalls counters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;

namespace DRAVAVIK
{
    public partial class Main_Window : Window
    {
        #region APFunction Button

        /// <summary>
        /// Single entry point for every APFunction button. The new buttons that the LiveUpdate
        /// views create subscribe here too, so clicking them runs this method again.
        /// </summary>
        private void APFunction_Button_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Stays empty for any sender that is neither a plain Image nor an ImageButton, and an
            // empty name matches none of the branches below, so such a click does nothing.
            string sButtonName = "";
            // The type is matched by its exact full name, so a subclass of Image or ImageButton
            // does not match and leaves the name empty.
            if (sender.GetType().ToString() == "System.Windows.Controls.Image")
            {
                System.Windows.Controls.Image Image_Button = sender as System.Windows.Controls.Image;
                sButtonName = Image_Button.Name;
            }
            else if (sender.GetType().ToString() == "DRAVAVIK.ImageButton")
            {
                ImageButton ImageButton_Button = sender as ImageButton;
                sButtonName = ImageButton_Button.Name;
            }

            // ControlCenter_01 is a toggle. Its Tag holds "0" or "1", and the Tag, the image and
            // the matching label are updated together.
            if (sButtonName == "ControlCenter_01")//check OCGenie is enable.
            {
                System.Windows.Controls.Image Image_OCGenieChek = sender as System.Windows.Controls.Image;
                // A Tag of "0" switches to enabled. Any other value, "1" or null included, goes to
                // the disable branch. For example, "0" becomes "1" with the Enable picture, and
                // "1" becomes "0" with the Disable picture.
                if (Image_OCGenieChek.Tag as string == "0")
                {
                    Image_OCGenieChek.Tag = "1";   // 1 = enable
                    Image_OCGenieChek.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Pack://application:,,,/Image\\APFunction\\APFunction_OCGenie_Enable.png"));
                    // bOCGenieClick marks that the user changed the setting, and bOCGenie holds
                    // the new state. Both are window fields, so they outlive this call.
                    bOCGenieClick = true;
                    bOCGenie = true;
                    // The image is left disabled after the click, and nothing in this handler
                    // turns it back on, so it can't be toggled twice in a row from here.
                    Image_OCGenieChek.IsEnabled = false;
                    // The INI path is built from the current directory, and the existence check
                    // below uses a relative name, so both refer to the same file only while the
                    // current directory is unchanged.
                    Class.Class_INI iniCommandCenter = new DRAVAVIK.Class.Class_INI(System.Environment.CurrentDirectory + "\\CommandCenter.ini");
                    string key = "Standard";

                    // When CommandCenter.ini is missing, the previous mode is written first, which
                    // creates the file. The new mode then overwrites the same CC/BIOSMode key, so
                    // the final value is always the new mode.
                    if (System.IO.File.Exists("CommandCenter.ini") == false)
                    {
                        iniCommandCenter.IniWriteValue("CC", "BIOSMode", key);
                    }
                    key = "OCGenieII";
                    iniCommandCenter.IniWriteValue("CC", "BIOSMode", key);

                }
                else
                {
                    // Mirror of the enable branch: the Tag goes back to "0" and the Disable
                    // picture is shown.
                    Image_OCGenieChek.Tag = "0";   // 0 = disable
                    Image_OCGenieChek.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Pack://application:,,,/Image\\APFunction\\APFunction_OCGenie_Disable.png"));
                    bOCGenieClick = true;
                    bOCGenie = false;
                    Image_OCGenieChek.IsEnabled = false;
                    Class.Class_INI iniCommandCenter = new DRAVAVIK.Class.Class_INI(System.Environment.CurrentDirectory + "\\CommandCenter.ini");
                    string key = "OCGenieII";

                    // The same two-step write as in the enable branch, with the roles swapped.
                    // Standard is always the value left in BIOSMode.
                    if (System.IO.File.Exists("CommandCenter.ini") == false)
                    {
                        iniCommandCenter.IniWriteValue("CC", "BIOSMode", key);
                    }
                    key = "Standard";
                    iniCommandCenter.IniWriteValue("CC", "BIOSMode", key);

                }

                // The status text is a Label that shares the image's Name. Labels are matched by
                // exact type name, and the text follows the Tag just set.
                foreach (var child in APFunction_BG.Children)
                {
                    if (child.GetType().ToString() == "System.Windows.Controls.Label")
                    {
                        System.Windows.Controls.Label lb = child as System.Windows.Controls.Label;
                        if (lb.Name == Image_OCGenieChek.Name)
                        {
                            if (Image_OCGenieChek.Tag as string == "0")
                            {
                                lb.Content = Lang.sLangGetString("IDS_Disable");
                            }
                            else
                            {
                                lb.Content = Lang.sLangGetString("IDS_Enable");
                            }
                        }
                    }
                }

                // bDoOCGenie is set before the timer is started, so it is already true by the time
                // T_CommandCenter can first fire. A timer that is already enabled is not
                // restarted.
                bDoOCGenie = true;
                if (!T_CommandCenter.IsEnabled)
                {
                    T_CommandCenter.Start();
                }


            }
            else if (sButtonName == "LiveUpdate_01")
            {
                // Switches the panel to the progress layout. Both widths reach 385 in 100 ms, and
                // the height reaches 137 over one second.
                System.Windows.Media.Animation.DoubleAnimation d = new System.Windows.Media.Animation.DoubleAnimation(385, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                Rectangle_Name.BeginAnimation(Window.WidthProperty, d);

                d = new System.Windows.Media.Animation.DoubleAnimation(385, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                Label_Name.BeginAnimation(Window.WidthProperty, d);

                d = new System.Windows.Media.Animation.DoubleAnimation(137, new Duration(new TimeSpan(0, 0, 0, 1)));
                Rectangle_Name.BeginAnimation(Window.HeightProperty, d);

                // ImageButton takes its size in the constructor, so the header button is rebuilt
                // at width 385. Its message and its Tag, a work path, are saved first and carried
                // over.
                string sImageButtonMessage = ImageButton_Name.sMessage;
                string sImageButtonWorkPath = ImageButton_Name.Tag as string;
                Canvas_Name.Children.Remove(ImageButton_Name);
                ImageButton_Name = new ImageButton(sImageButtonMessage, 385, 26);
                ImageButton_Name.Name = "LiveUpdate5";
                // The new header starts fully transparent and fades to opacity 1 over 500 ms.
                ImageButton_Name.Opacity = 0;
                ImageButton_Name.Tag = sImageButtonWorkPath;
                // The handler is attached again because the old button instance was removed and
                // this one is new.
                ImageButton_Name.MouseLeftButtonUp += new MouseButtonEventHandler(ImageButton_Name_MouseLeftButtonUp);
                Canvas_Name.Children.Add(ImageButton_Name);
                Canvas.SetLeft(ImageButton_Name, 0);
                Canvas.SetTop(ImageButton_Name, 0);

                d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                ImageButton_Name.BeginAnimation(Window.OpacityProperty, d);

                // The text of the Label named LiveUpdate_01 is read before APFunction_BG is
                // cleared, because clearing removes it. The ImageButton with the same Name is not
                // a Label, so it is skipped.
                string ErrorMessage = "";
                foreach (var child in APFunction_BG.Children)
                {
                    if (child.GetType().ToString() == "System.Windows.Controls.Label")
                    {
                        System.Windows.Controls.Label lb = child as System.Windows.Controls.Label;
                        if (lb.Name == sButtonName)
                        {
                            ErrorMessage = lb.Content as string;
                        }
                    }
                }

                // Every child of the panel is dropped here, and the progress view below is built
                // from scratch.
                APFunction_BG.Children.Clear();
                System.Windows.Controls.Label Label_LiveUpdate1 = new System.Windows.Controls.Label();
                Label_LiveUpdate1.Name = "LiveUpdate_01";
                Label_LiveUpdate1.Height = 50;
                Label_LiveUpdate1.Width = 350;
                Label_LiveUpdate1.FontSize = 12;
                Label_LiveUpdate1.Foreground = Brushes.White;
                Label_LiveUpdate1.FontFamily = new FontFamily("Arial");
                // The saved text is kept on the first line, and the IDS_windows1_7 string is added
                // on a second line.
                Label_LiveUpdate1.Content = ErrorMessage + "\n" + Lang.sLangGetString("IDS_windows1_7");
                Label_LiveUpdate1.VerticalContentAlignment = VerticalAlignment.Center;
                APFunction_BG.Children.Add(Label_LiveUpdate1);
                Canvas.SetLeft(Label_LiveUpdate1, 20);
                Canvas.SetTop(Label_LiveUpdate1, 10);

                ProgressBar ProgressBar_APLive = new ProgressBar();
                ProgressBar_APLive.Height = 20;
                ProgressBar_APLive.Width = 330;
                // The bar starts from the stored dProgressBarTotalValue, so reopening the view
                // shows the last saved progress rather than zero.
                ProgressBar_APLive.Value = dProgressBarTotalValue;
                APFunction_BG.Children.Add(ProgressBar_APLive);
                Canvas.SetLeft(ProgressBar_APLive, 20);
                Canvas.SetTop(ProgressBar_APLive, 60);

                System.Windows.Controls.Label Label_ProcessMessage = new System.Windows.Controls.Label();
                // This status label is named LiveUpdate_07, the same name the update-list view
                // gives its own status label.
                Label_ProcessMessage.Name = "LiveUpdate_07";
                Label_ProcessMessage.Height = 30;
                Label_ProcessMessage.Width = 350;
                Label_ProcessMessage.FontSize = 12;
                Label_ProcessMessage.Foreground = Brushes.White;
                Label_ProcessMessage.FontFamily = new FontFamily("Arial");
                Label_ProcessMessage.Content = Lang.sLangGetString("IDS_windows1_9");
                Label_ProcessMessage.VerticalContentAlignment = VerticalAlignment.Center;
                APFunction_BG.Children.Add(Label_ProcessMessage);
                Canvas.SetLeft(Label_ProcessMessage, 20);
                Canvas.SetTop(Label_ProcessMessage, 80);

                // The working directory is captured before the launch and restored after it, so
                // later relative paths such as LU5\List.ini still resolve against it.
                string sWorkPath = System.IO.Directory.GetCurrentDirectory();
                // LiveUtil2 is launched only when no process with that name exists. If one is
                // already running, the launch is skipped, but the click is still recorded as mode
                // 2 below.
                if (Process.GetProcessesByName("LiveUtil2").Length <= 0)
                {
                    Process p = new Process();
                    p.StartInfo.FileName = "LiveUtil2.exe";
                    p.StartInfo.Arguments = "-TI";

                    // Elevation through the runas verb is requested unless TempCommon.sOS contains
                    // "XP". The verb only takes effect through the shell, which is why
                    // UseShellExecute is true.
                    if (TempCommon.sOS.IndexOf("XP") == -1)
                        p.StartInfo.Verb = "runas";

                    p.StartInfo.WorkingDirectory = sWorkPath;
                    p.StartInfo.UseShellExecute = true;
                    p.StartInfo.CreateNoWindow = true;
                    try
                    {
                        // If the launch fails, for example because the elevation prompt was
                        // refused, the panel is rebuilt in its collapsed launcher layout instead
                        // of the progress view, and the flag below is not set, as nothing runs.
                        p.Start();
                    }
                    catch (Exception ex)
                    {
                        // The progress view's header is removed, and the panel is emptied again
                        // before the launcher layout is rebuilt.
                        Canvas_Name.Children.Remove(ImageButton_Name);
                        APFunction_BG.Children.Clear();

                        // Restores the collapsed size: both widths reach 300 in 100 ms, and the
                        // height reaches 110 over one second.
                        d = new System.Windows.Media.Animation.DoubleAnimation(300, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                        Rectangle_Name.BeginAnimation(Window.WidthProperty, d);

                        d = new System.Windows.Media.Animation.DoubleAnimation(300, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                        Label_Name.BeginAnimation(Window.WidthProperty, d);

                        d = new System.Windows.Media.Animation.DoubleAnimation(110, new Duration(new TimeSpan(0, 0, 0, 1)));
                        Rectangle_Name.BeginAnimation(Window.HeightProperty, d);

                        // The header here gets the fixed text "Open Live Update 5" rather than the
                        // message saved above.
                        ImageButton_Name = new ImageButton("Open Live Update 5", 300, 26);
                        ImageButton_Name.Name = "LiveUpdate5";
                        ImageButton_Name.Opacity = 0;
                        string sLiveUpdatePath = "";
                        // The header's Tag takes the work path of the MoveBall named LiveUpdate5.
                        // If several match, the last one wins, and if none matches, the Tag is an
                        // empty string.
                        foreach (MoveBall item in MoveBalls)
                        {
                            if (item.sName == "LiveUpdate5")
                            {
                                sLiveUpdatePath = item.sWorkPath;
                            }
                        }
                        ImageButton_Name.Tag = sLiveUpdatePath;
                        ImageButton_Name.MouseLeftButtonUp += new MouseButtonEventHandler(ImageButton_Name_MouseLeftButtonUp);
                        Canvas_Name.Children.Add(ImageButton_Name);
                        Canvas.SetLeft(ImageButton_Name, 0);
                        Canvas.SetTop(ImageButton_Name, 0);

                        d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                        ImageButton_Name.BeginAnimation(Window.OpacityProperty, d);

                        System.Windows.Controls.Label Label_LiveUpdateCount = new System.Windows.Controls.Label();
                        Label_LiveUpdateCount.Name = "LiveUpdate_01";
                        Label_LiveUpdateCount.Height = 50;
                        Label_LiveUpdateCount.Width = 260;
                        Label_LiveUpdateCount.FontSize = 12;
                        Label_LiveUpdateCount.Foreground = Brushes.White;
                        Label_LiveUpdateCount.FontFamily = new FontFamily("Arial");
                        // Shows the IDS_windows1_4 text followed by " : " and the current
                        // iLiveupdateCount, for example "… : 3".
                        Label_LiveUpdateCount.Content = Lang.sLangGetString("IDS_windows1_4") + " : " + iLiveupdateCount;
                        Label_LiveUpdateCount.VerticalContentAlignment = VerticalAlignment.Center;
                        APFunction_BG.Children.Add(Label_LiveUpdateCount);
                        Canvas.SetLeft(Label_LiveUpdateCount, 20);
                        Canvas.SetTop(Label_LiveUpdateCount, -5);

                        // This button is named LiveUpdate_01, so clicking it comes back into this
                        // handler and retries the launch branch.
                        ImageButton ImageButton_LiveUpdate1 = new ImageButton("LiveUpdate(APF)-" + Lang.sLangGetString("IDS_windows1_5"), 118, 33);
                        ImageButton_LiveUpdate1.Name = "LiveUpdate_01";
                        ImageButton_LiveUpdate1.Tag = "Total Installer";
                        ImageButton_LiveUpdate1.MouseLeftButtonUp += new MouseButtonEventHandler(APFunction_Button_MouseLeftButtonUp);
                        // With no pending updates (a count of 0 or less), the Total Installer
                        // button is shown disabled.
                        if (iLiveupdateCount <= 0)
                        {
                            ImageButton_LiveUpdate1.setButtonDisable();
                        }
                        APFunction_BG.Children.Add(ImageButton_LiveUpdate1);
                        Canvas.SetTop(ImageButton_LiveUpdate1, -10);
                        Canvas.SetLeft(ImageButton_LiveUpdate1, 15);



                        // The Update List button stays enabled in this layout and leads to the
                        // LiveUpdate_02 branch.
                        ImageButton ImageButton_LiveUpdate2 = new ImageButton("LiveUpdate(APF)-" + Lang.sLangGetString("IDS_windows1_6"), 118, 33);
                        ImageButton_LiveUpdate2.Name = "LiveUpdate_02";
                        ImageButton_LiveUpdate2.Tag = "Update List";
                        ImageButton_LiveUpdate2.MouseLeftButtonUp += new MouseButtonEventHandler(APFunction_Button_MouseLeftButtonUp);
                        APFunction_BG.Children.Add(ImageButton_LiveUpdate2);
                        Canvas.SetTop(ImageButton_LiveUpdate2, -10);
                        Canvas.SetLeft(ImageButton_LiveUpdate2, 145);

                        // Both buttons get one-second animations toward a top of 40 and opacity 1.
                        d = new System.Windows.Media.Animation.DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 1)));
                        ImageButton_LiveUpdate1.BeginAnimation(Window.TopProperty, d);
                        d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                        ImageButton_LiveUpdate1.BeginAnimation(Window.OpacityProperty, d);

                        d = new System.Windows.Media.Animation.DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 1)));
                        ImageButton_LiveUpdate2.BeginAnimation(Window.TopProperty, d);
                        d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                        ImageButton_LiveUpdate2.BeginAnimation(Window.OpacityProperty, d);
                        // Leaving here skips restoring the directory and setting
                        // iLiveupdate_IsClick, so a failed launch leaves the previous mode in
                        // place.
                        return;
                    }
                }
                // Puts the current directory back to the value captured before the launch.
                System.IO.Directory.SetCurrentDirectory(sWorkPath);
                // Mode 2 records that Total Installer was chosen. The update-list view reads this
                // value to disable its Total Installer button and to hide the per-row download
                // buttons.
                iLiveupdate_IsClick = 2;//0:開窗 1:update List 2:Total Installer
            }
            else if (sButtonName == "LiveUpdate_02")
            {
                // The list refresh only starts when LiveUtil2 is not running. Otherwise the view
                // below is rebuilt without starting a new thread.
                if (Process.GetProcessesByName("LiveUtil2").Length <= 0)
                {
                    foreach (Process p in Process.GetProcessesByName("LiveUtil"))//先砍掉liveupdate5
                    {
                        // Every process named LiveUtil is killed before the refresh thread starts.
                        p.Kill();
                    }
                    // thread_Liveupdate is started with no argument, so it receives null as its
                    // parameter. Only a failure to start the thread is caught and written to the
                    // console.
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
                }

                #region 背景UI放大
                // Enlarges the panel for the list. Both widths reach 490 in 100 ms, and the height
                // reaches 300 over one second.
                System.Windows.Media.Animation.DoubleAnimation d = new System.Windows.Media.Animation.DoubleAnimation(490, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                Rectangle_Name.BeginAnimation(Window.WidthProperty, d);

                d = new System.Windows.Media.Animation.DoubleAnimation(490, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                Label_Name.BeginAnimation(Window.WidthProperty, d);

                d = new System.Windows.Media.Animation.DoubleAnimation(300, new Duration(new TimeSpan(0, 0, 0, 1)));
                Rectangle_Name.BeginAnimation(Window.HeightProperty, d);

                // The header is rebuilt at width 490 for the same reason as in the LiveUpdate_01
                // branch, keeping its message and Tag.
                string sImageButtonMessage = ImageButton_Name.sMessage;
                string sImageButtonWorkPath = ImageButton_Name.Tag as string;
                Canvas_Name.Children.Remove(ImageButton_Name);
                ImageButton_Name = new ImageButton(sImageButtonMessage, 490, 26);
                ImageButton_Name.Name = "LiveUpdate5";
                ImageButton_Name.Opacity = 0;
                ImageButton_Name.Tag = sImageButtonWorkPath;
                ImageButton_Name.MouseLeftButtonUp += new MouseButtonEventHandler(ImageButton_Name_MouseLeftButtonUp);
                Canvas_Name.Children.Add(ImageButton_Name);
                Canvas.SetLeft(ImageButton_Name, 0);
                Canvas.SetTop(ImageButton_Name, 0);

                d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
                ImageButton_Name.BeginAnimation(Window.OpacityProperty, d);

                // Keeps the text of the LiveUpdate_01 label from the previous view. Unlike the
                // other branch, nothing is appended to it.
                string ErrorMessage = "";
                foreach (var child in APFunction_BG.Children)
                {
                    if (child.GetType().ToString() == "System.Windows.Controls.Label")
                    {
                        System.Windows.Controls.Label lb = child as System.Windows.Controls.Label;
                        if (lb.Name == "LiveUpdate_01")
                        {
                            ErrorMessage = lb.Content as string;
                        }
                    }
                }

                APFunction_BG.Children.Clear();
                System.Windows.Controls.Label Label_LiveUpdate1 = new System.Windows.Controls.Label();
                Label_LiveUpdate1.Name = "LiveUpdate_01";
                Label_LiveUpdate1.Height = 50;
                Label_LiveUpdate1.Width = 350;
                Label_LiveUpdate1.FontSize = 12;
                Label_LiveUpdate1.Foreground = Brushes.White;
                Label_LiveUpdate1.FontFamily = new FontFamily("Arial");
                Label_LiveUpdate1.Content = ErrorMessage;
                Label_LiveUpdate1.VerticalContentAlignment = VerticalAlignment.Center;
                APFunction_BG.Children.Add(Label_LiveUpdate1);
                Canvas.SetLeft(Label_LiveUpdate1, 20);
                Canvas.SetTop(Label_LiveUpdate1, -5);

                // These three labels are the column headings. Their left positions of 5, 225 and
                // 325 sit above the row labels, which are placed at 5, 233 and 328.
                System.Windows.Controls.Label Label_LiveUpdate2 = new System.Windows.Controls.Label();
                Label_LiveUpdate2.Name = "LiveUpdate_02";
                Label_LiveUpdate2.Height = 30;
                Label_LiveUpdate2.Width = 350;
                Label_LiveUpdate2.FontSize = 12;
                Label_LiveUpdate2.Foreground = Brushes.White;
                Label_LiveUpdate2.FontFamily = new FontFamily("Arial");
                Label_LiveUpdate2.Content = Lang.sLangGetString("IDS_windows1_10");
                Label_LiveUpdate2.VerticalContentAlignment = VerticalAlignment.Center;
                APFunction_BG.Children.Add(Label_LiveUpdate2);
                Canvas.SetLeft(Label_LiveUpdate2, 5);
                Canvas.SetTop(Label_LiveUpdate2, 30);

                System.Windows.Controls.Label Label_LiveUpdate3 = new System.Windows.Controls.Label();
                Label_LiveUpdate3.Name = "LiveUpdate_03";
                Label_LiveUpdate3.Height = 30;
                Label_LiveUpdate3.Width = 350;
                Label_LiveUpdate3.FontSize = 12;
                Label_LiveUpdate3.Foreground = Brushes.White;
                Label_LiveUpdate3.FontFamily = new FontFamily("Arial");
                Label_LiveUpdate3.Content = Lang.sLangGetString("IDS_windows1_11");
                Label_LiveUpdate3.VerticalContentAlignment = VerticalAlignment.Center;
                APFunction_BG.Children.Add(Label_LiveUpdate3);
                Canvas.SetLeft(Label_LiveUpdate3, 225);
                Canvas.SetTop(Label_LiveUpdate3, 30);

                System.Windows.Controls.Label Label_LiveUpdate4 = new System.Windows.Controls.Label();
                Label_LiveUpdate4.Name = "LiveUpdate_04";
                Label_LiveUpdate4.Height = 30;
                Label_LiveUpdate4.Width = 350;
                Label_LiveUpdate4.FontSize = 12;
                Label_LiveUpdate4.Foreground = Brushes.White;
                Label_LiveUpdate4.FontFamily = new FontFamily("Arial");
                Label_LiveUpdate4.Content = Lang.sLangGetString("IDS_windows1_12");
                Label_LiveUpdate4.VerticalContentAlignment = VerticalAlignment.Center;
                APFunction_BG.Children.Add(Label_LiveUpdate4);
                Canvas.SetLeft(Label_LiveUpdate4, 325);
                Canvas.SetTop(Label_LiveUpdate4, 30);

                // The list progress bar starts hidden at the stored dProgressBarUpListValue. The
                // fade to opacity 1 only becomes visible once something sets its Visibility to
                // Visible.
                ProgressBar ProgressBar_LiveUpdateNewList = new ProgressBar();
                ProgressBar_LiveUpdateNewList.Height = 20;
                ProgressBar_LiveUpdateNewList.Width = 480;
                ProgressBar_LiveUpdateNewList.Value = dProgressBarUpListValue;
                ProgressBar_LiveUpdateNewList.Opacity = 0;
                ProgressBar_LiveUpdateNewList.Visibility = Visibility.Hidden;
                APFunction_BG.Children.Add(ProgressBar_LiveUpdateNewList);
                Canvas.SetLeft(ProgressBar_LiveUpdateNewList, -5);
                Canvas.SetTop(ProgressBar_LiveUpdateNewList, 210);
                d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                ProgressBar_LiveUpdateNewList.BeginAnimation(Window.OpacityProperty, d);

                // A 450 by 150 container at top 60 holds the translucent backdrop. The backdrop
                // fades to opacity 0.6 while the container fades to 1.
                Canvas Canvas_LiveUpdateMenu = new Canvas();
                Canvas_LiveUpdateMenu.Height = 150;
                Canvas_LiveUpdateMenu.Width = 450;
                Canvas_LiveUpdateMenu.Opacity = 0;
                APFunction_BG.Children.Add(Canvas_LiveUpdateMenu);
                Canvas.SetLeft(Canvas_LiveUpdateMenu, -5);
                Canvas.SetTop(Canvas_LiveUpdateMenu, 60);
                d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                Canvas_LiveUpdateMenu.BeginAnimation(Window.OpacityProperty, d);

                System.Windows.Shapes.Rectangle Rectangle_LiveUpdateMenu = new System.Windows.Shapes.Rectangle();
                SolidColorBrush scb = new SolidColorBrush();
                // Opaque dark blue fill (alpha 255, RGB 47, 65, 125). The visible translucency
                // comes from the Opacity animation, not from the colour.
                scb.Color = System.Windows.Media.Color.FromArgb(255, 47, 65, 125);
                Rectangle_LiveUpdateMenu.Fill = scb;
                Rectangle_LiveUpdateMenu.RadiusX = 4;
                Rectangle_LiveUpdateMenu.RadiusY = 4;
                Rectangle_LiveUpdateMenu.Height = 140;
                Rectangle_LiveUpdateMenu.Width = 480;
                Rectangle_LiveUpdateMenu.Opacity = 0;
                Canvas_LiveUpdateMenu.Children.Add(Rectangle_LiveUpdateMenu);
                Canvas.SetLeft(Rectangle_LiveUpdateMenu, 0);
                Canvas.SetTop(Rectangle_LiveUpdateMenu, 0);

                d = new System.Windows.Media.Animation.DoubleAnimation(0.6, new Duration(new TimeSpan(0, 0, 0, 1)));
                Rectangle_LiveUpdateMenu.BeginAnimation(Window.OpacityProperty, d);

                // Row container inside a scroll viewer with a 130-pixel viewport. Rows that don't
                // fit are reached with the always-visible vertical scrollbar.
                Canvas Canvas_LiveUpdateDynamicButton = new Canvas();
                Canvas_LiveUpdateDynamicButton.Height = 130;
                Canvas_LiveUpdateDynamicButton.Width = 430;

                ScrollViewer ScrollViewer_LiveUpdateDynamicButton = new ScrollViewer();
                ScrollViewer_LiveUpdateDynamicButton.Height = 130;
                ScrollViewer_LiveUpdateDynamicButton.Width = 475;
                ScrollViewer_LiveUpdateDynamicButton.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                ScrollViewer_LiveUpdateDynamicButton.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                ScrollViewer_LiveUpdateDynamicButton.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
                ScrollViewer_LiveUpdateDynamicButton.Content = Canvas_LiveUpdateDynamicButton;
                APFunction_BG.Children.Add(ScrollViewer_LiveUpdateDynamicButton);
                Canvas.SetLeft(ScrollViewer_LiveUpdateDynamicButton, -5);
                Canvas.SetTop(ScrollViewer_LiveUpdateDynamicButton, 65);
                ScrollViewer_LiveUpdateDynamicButton.Opacity = 0;
                d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                ScrollViewer_LiveUpdateDynamicButton.BeginAnimation(Window.OpacityProperty, d);

                System.Windows.Controls.Label Label_LiveUpdate7 = new System.Windows.Controls.Label();
                Label_LiveUpdate7.Name = "LiveUpdate_07";
                Label_LiveUpdate7.Height = 30;
                Label_LiveUpdate7.Width = 350;
                Label_LiveUpdate7.FontSize = 12;
                Label_LiveUpdate7.Foreground = Brushes.White;
                Label_LiveUpdate7.FontFamily = new FontFamily("Arial");
                // The progress message is shown only after a mode has been chosen
                // (iLiveupdate_IsClick above 0) and only while the list bar is visible. In every
                // other case the label is empty.
                if (iLiveupdate_IsClick > 0)
                {
                    if (ProgressBar_LiveUpdateNewList.Visibility == Visibility.Visible)
                    {
                        Label_LiveUpdate7.Content = Lang.sLangGetString("IDS_windows1_9");
                    }
                    else
                    {
                        Label_LiveUpdate7.Content = "";
                    }
                }
                else
                {
                    Label_LiveUpdate7.Content = "";
                }
                Label_LiveUpdate7.VerticalContentAlignment = VerticalAlignment.Center;
                APFunction_BG.Children.Add(Label_LiveUpdate7);
                Canvas.SetLeft(Label_LiveUpdate7, 10);
                Canvas.SetTop(Label_LiveUpdate7, 235);

                ImageButton ImageButton_LiveUpdate1 = new ImageButton("LiveUpdate(APF)-" + Lang.sLangGetString("IDS_windows1_5"), 118, 33);
                ImageButton_LiveUpdate1.Name = "LiveUpdate_01";
                ImageButton_LiveUpdate1.Tag = "Total Installer";
                ImageButton_LiveUpdate1.Opacity = 0;
                // Total Installer is disabled in mode 1 and also whenever the count is 0 or less.
                // Either condition on its own is enough.
                if (iLiveupdate_IsClick == 1)
                {
                    ImageButton_LiveUpdate1.setButtonDisable();
                }
                ImageButton_LiveUpdate1.MouseLeftButtonUp += new MouseButtonEventHandler(APFunction_Button_MouseLeftButtonUp);
                if (iLiveupdateCount <= 0)
                {
                    ImageButton_LiveUpdate1.setButtonDisable();

                }
                APFunction_BG.Children.Add(ImageButton_LiveUpdate1);
                Canvas.SetTop(ImageButton_LiveUpdate1, 235);
                Canvas.SetLeft(ImageButton_LiveUpdate1, 215);
                d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                ImageButton_LiveUpdate1.BeginAnimation(Window.OpacityProperty, d);


                ImageButton ImageButton_LiveUpdate2 = new ImageButton("LiveUpdate(APF)-" + Lang.sLangGetString("IDS_windows1_6"), 118, 33);
                ImageButton_LiveUpdate2.Name = "LiveUpdate_02";
                ImageButton_LiveUpdate2.Tag = "Update List";
                ImageButton_LiveUpdate2.Opacity = 0;
                // Update List is always disabled in this view, since the list is already being
                // shown.
                ImageButton_LiveUpdate2.setButtonDisable();
                ImageButton_LiveUpdate2.MouseLeftButtonUp += new MouseButtonEventHandler(APFunction_Button_MouseLeftButtonUp);
                APFunction_BG.Children.Add(ImageButton_LiveUpdate2);
                Canvas.SetTop(ImageButton_LiveUpdate2, 235);
                Canvas.SetLeft(ImageButton_LiveUpdate2, 345);
                d = new System.Windows.Media.Animation.DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
                ImageButton_LiveUpdate2.BeginAnimation(Window.OpacityProperty, d);
                #endregion

                #region LiveUpdate 5 Config
                int iCount = 0;
                // The config file is scanned line by line, and the count ends up as the last line
                // that is a number. A result of 0 leaves iLiveupdateCount unchanged.
                if (System.IO.File.Exists("LU5\\LiveUtil.exe.config"))//讀LU5 config找項目數
                {
                    try
                    {
                        // A read failure raises an IOException, which is caught below. In that
                        // case the previous iLiveupdateCount is kept.
                        using (System.IO.TextReader tReader = new System.IO.StreamReader("LU5\\LiveUtil.exe.config"))
                        {
                            string config = "";
                            while ((config = tReader.ReadLine()) != null)
                            {
                                int iLine;
                                // Lines that are not whole integers, such as XML markup, are
                                // skipped by TryParse, and each numeric line overwrites the one
                                // before.
                                if (int.TryParse(config, out iLine))  //Trans to int32
                                    iCount = iLine;
                            }
                        }
                        if (iCount != 0)
                        {
                            iLiveupdateCount = iCount;
                        }
                    }
                    catch (System.IO.IOException)
                    {

                    }

                }
                #endregion

                #region List.ini讀檔
                // The existence check uses the full path, and the read below uses the relative
                // LU5\List.ini. Both resolve against this same current directory.
                string sWorkPath = System.IO.Directory.GetCurrentDirectory();
                if (System.IO.File.Exists(sWorkPath + "\\LU5\\List.ini"))
                {
                    // The list is rebuilt only when List.ini exists. Without the file,
                    // LiveUpdateData keeps its earlier entries.
                    LiveUpdateData.Clear();
                    string[] data = System.IO.File.ReadAllLines("LU5\\List.ini");
                    int index = 0;
                    // Each entry is a Hashtable with the keys Item, CurrVer, OnlineVer and
                    // WebPath. A header line starts a new table, and the key lines fill the
                    // current one.
                    Hashtable htCofig = null;
                    int iCountNULLCurrVer = 0;
                    foreach (string ini in data)//讀List.ini
                    {
                        // Any line containing both brackets counts as a header, and every bracket
                        // is removed from it. For example, "[Tool]" becomes the item name "Tool".
                        if (ini.IndexOf("[") != -1 && ini.IndexOf("]") != -1)
                        {
                            htCofig = new Hashtable();
                            string Item = ini.Replace("[", "").Replace("]", "");
                            if (Item == "IDS_Titanium")
                            {
                                // The header IDS_Titanium is replaced by a display name chosen
                                // from TempCommon.sLangID. One name is used for 404 or 804, and
                                // another for every other language ID.
                                if (TempCommon.sLangID == "404" || TempCommon.sLangID == "804")
                                    Item = "PC-cillin 2012";
                                else
                                    Item = "Titanium Internet Security";
                            }

                            htCofig["Item"] = Item;
                        }
                        else if (ini.StartsWith("CurrVer="))
                        {
                            // Replace removes every occurrence of the prefix, so "CurrVer=1.2"
                            // stores "1.2". A line of just "CurrVer=" stores an empty string.
                            string CurrVer = ini.Replace("CurrVer=", "");
                            htCofig["CurrVer"] = CurrVer;
                        }
                        else if (ini.StartsWith("OnlineVer="))
                        {
                            string OnlineVer = ini.Replace("OnlineVer=", "");
                            htCofig["OnlineVer"] = OnlineVer;
                        }
                        else if (ini.StartsWith("WebPath="))
                        {
                            string WebPath = ini.Replace("WebPath=", "");
                            htCofig["WebPath"] = WebPath;
                        }


                        // The file is read as fixed five-line blocks: one header and four keys.
                        // The table is stored after every fifth line, at index 4, 9, 14 and so on,
                        // whatever those lines contain.
                        if (index % 5 == 4)//page換頁or最後一筆 5個properties1+4
                        {
                            LiveUpdateData.Add(htCofig);
                            // The versions are compared part by part, so "10.0" counts as newer
                            // than "9.0". An empty CurrVer always counts as needing an update.
                            if ((CompareVersion(htCofig["OnlineVer"].ToString(), htCofig["CurrVer"] as string) > 0) || htCofig["CurrVer"].ToString().Trim() == "")//current ver is null
                            {
                                // Counts the entries that need an update: the online version is
                                // newer, or nothing is installed.
                                iCountNULLCurrVer++;
                            }
                        }
                        index++;
                    }

                    //如果List內容全部版本無差異則iLiveupdateCount=0
                    if (iCountNULLCurrVer == 0)
                    {
                        // When no entry needs an update, the count is forced to 0 and the list is
                        // emptied. This overrides the number read from the LU5 config.
                        iLiveupdateCount = 0;
                        LiveUpdateData.Clear();
                    }
                }
                #endregion

                #region LU5 count 赋值
                // Every MoveBall whose name contains LIVEUPDATE, ignoring case, gets the count as
                // its status. Its badge is shown for a count above 0 and hidden otherwise.
                for (int iLU = 0; iLU < MoveBalls.Count; iLU++)
                {
                    MoveBall MoveBall = (MoveBall)MoveBalls[iLU];
                    if (MoveBall.sName.ToUpper().IndexOf("LIVEUPDATE") != -1)
                    {
                        MoveBall.iStatus = iLiveupdateCount;
                        // Writing the element back keeps the list entry current whether MoveBall
                        // is a class or a struct.
                        MoveBalls[iLU] = MoveBall;
                        if (iLiveupdateCount > 0)
                        {
                            MoveBall.Label_Status.Content = "" + iLiveupdateCount;
                            MoveBall.Image_Status_BG.Visibility = Visibility.Visible;//show counter
                            MoveBall.Label_Status.Visibility = Visibility.Visible;
                        }
                        else if (iLiveupdateCount <= 0)
                        {
                            MoveBall.Image_Status_BG.Visibility = Visibility.Hidden;//hide counter
                            MoveBall.Label_Status.Visibility = Visibility.Hidden;
                        }
                    }
                }
                #endregion

                // Refreshes matching controls under Canvas_Name with the new data. Only direct
                // Canvas children of Canvas_Name are visited, and inside each one only direct
                // ScrollViewer, Label and ProgressBar children.
                if (LiveUpdateData.Count > 0)
                {
                    #region LiveUpdate UI同步到背景UI
                    for (int i = 0; i < Canvas_Name.Children.Count; i++)
                    {
                        if (Canvas_Name.Children[i].GetType().ToString() == "System.Windows.Controls.Canvas")
                        {
                            // The local variables declared for the new menu are reused here to
                            // point at the controls found in Canvas_Name.
                            Canvas_LiveUpdateMenu = Canvas_Name.Children[i] as Canvas;
                            for (int j = 0; j < Canvas_LiveUpdateMenu.Children.Count; j++)//更新update list
                            {
                                if (Canvas_LiveUpdateMenu.Children[j].GetType().ToString() == "System.Windows.Controls.ScrollViewer")
                                {
                                    ScrollViewer_LiveUpdateDynamicButton = Canvas_LiveUpdateMenu.Children[j] as ScrollViewer;
                                    Canvas_LiveUpdateDynamicButton = ScrollViewer_LiveUpdateDynamicButton.Content as Canvas;
                                    // Existing rows are cleared first, so each pass draws exactly
                                    // one row per LiveUpdateData entry.
                                    Canvas_LiveUpdateDynamicButton.Children.Clear();
                                    int iLiveUpdateIndex = 0;
                                    foreach (Hashtable htData in LiveUpdateData)
                                    {
                                        //背景UI
                                        Canvas Canvas_DynamicButton = new Canvas();
                                        // Each row is 21 pixels high and is placed at index × 21,
                                        // so the third row (index 2) sits at top 42.
                                        Canvas_DynamicButton.Height = 21;
                                        Canvas_DynamicButton.Width = 450;
                                        ImageBrush ib = new ImageBrush();
                                        ib.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri("Pack://application:,,,/Image\\APFunction\\LiveUpdateItem_GB.png"));
                                        Canvas_DynamicButton.Background = ib;
                                        Canvas_LiveUpdateDynamicButton.Children.Add(Canvas_DynamicButton);
                                        Canvas.SetLeft(Canvas_DynamicButton, -10);
                                        Canvas.SetTop(Canvas_DynamicButton, iLiveUpdateIndex * 21);

                                        // The row canvas only grows once the rows overflow the
                                        // 130-pixel viewport. At index 5, 6 × 22 = 132 exceeds
                                        // 130, so the height becomes 6 × 21 = 126. At index 6 it
                                        // becomes 147.
                                        if ((iLiveUpdateIndex + 1) * 22 > 130)
                                        {
                                            Canvas_LiveUpdateDynamicButton.Height = (iLiveUpdateIndex + 1) * 21;
                                        }

                                        System.Windows.Controls.Label Label_DynamicButton_ItemName = new System.Windows.Controls.Label();
                                        Label_DynamicButton_ItemName.Height = 30;
                                        Label_DynamicButton_ItemName.Width = 350;
                                        Label_DynamicButton_ItemName.FontSize = 12;
                                        Label_DynamicButton_ItemName.Foreground = Brushes.White;
                                        Label_DynamicButton_ItemName.FontFamily = new FontFamily("Arial");
                                        Label_DynamicButton_ItemName.Content = htData["Item"];
                                        Label_DynamicButton_ItemName.VerticalContentAlignment = VerticalAlignment.Center;
                                        Canvas_DynamicButton.Children.Add(Label_DynamicButton_ItemName);
                                        Canvas.SetLeft(Label_DynamicButton_ItemName, 5);
                                        Canvas.SetTop(Label_DynamicButton_ItemName, -4);

                                        System.Windows.Controls.Label Label_DynamicButton_CurrentVersion = new System.Windows.Controls.Label();
                                        Label_DynamicButton_CurrentVersion.Height = 30;
                                        Label_DynamicButton_CurrentVersion.Width = 350;
                                        Label_DynamicButton_CurrentVersion.FontSize = 12;
                                        Label_DynamicButton_CurrentVersion.Foreground = Brushes.White;
                                        Label_DynamicButton_CurrentVersion.FontFamily = new FontFamily("Arial");
                                        // An empty or blank CurrVer is shown as "Not Installed"
                                        // instead of a version.
                                        Label_DynamicButton_CurrentVersion.Content = htData["CurrVer"].ToString().Trim() == "" ? "Not Installed" : htData["CurrVer"];
                                        Label_DynamicButton_CurrentVersion.VerticalContentAlignment = VerticalAlignment.Center;
                                        Canvas_DynamicButton.Children.Add(Label_DynamicButton_CurrentVersion);
                                        Canvas.SetLeft(Label_DynamicButton_CurrentVersion, 233);
                                        Canvas.SetTop(Label_DynamicButton_CurrentVersion, -4);

                                        System.Windows.Controls.Label Label_DynamicButton_OnlineVersion = new System.Windows.Controls.Label();
                                        Label_DynamicButton_OnlineVersion.Height = 30;
                                        Label_DynamicButton_OnlineVersion.Width = 350;
                                        Label_DynamicButton_OnlineVersion.FontSize = 12;
                                        Label_DynamicButton_OnlineVersion.Foreground = Brushes.White;
                                        Label_DynamicButton_OnlineVersion.FontFamily = new FontFamily("Arial");
                                        Label_DynamicButton_OnlineVersion.Content = htData["OnlineVer"];
                                        Label_DynamicButton_OnlineVersion.VerticalContentAlignment = VerticalAlignment.Center;
                                        Canvas_DynamicButton.Children.Add(Label_DynamicButton_OnlineVersion);
                                        Canvas.SetLeft(Label_DynamicButton_OnlineVersion, 328);
                                        Canvas.SetTop(Label_DynamicButton_OnlineVersion, -4);

                                        // Download buttons appear only in mode 0, that is, when
                                        // neither Update List nor Total Installer is in progress,
                                        // and only on rows that need an update.
                                        if (iLiveupdate_IsClick == 0)
                                        {
                                            if ((CompareVersion(htData["OnlineVer"].ToString(), htData["CurrVer"] as string) > 0) || htData["CurrVer"].ToString().Trim() == "")  //current ver is null or online ver > current ver
                                            {
                                                // The button name joins "LiveUpdateItem_0" and the
                                                // row index, so index 12 gives "LiveUpdateItem_012".
                                                // Its Tag carries the entry's WebPath for the
                                                // download handler.
                                                ImageButton ImageButton_Download = new ImageButton("LiveUpdateItemDownload", 21, 21);
                                                ImageButton_Download.Name = "LiveUpdateItem_0" + iLiveUpdateIndex;
                                                ImageButton_Download.Tag = htData["WebPath"];
                                                ImageButton_Download.MouseLeftButtonUp += new MouseButtonEventHandler(LiveUpdateDownloadButton_MouseLeftButtonUp);
                                                ImageButton_Download.MouseEnter += new MouseEventHandler(LiveUpdateDownloadButton_MouseEnter);
                                                ImageButton_Download.MouseLeave += new MouseEventHandler(LiveUpdateDownloadButton_MouseLeave);
                                                Canvas_DynamicButton.Children.Add(ImageButton_Download);
                                                Canvas.SetLeft(ImageButton_Download, 425);
                                                Canvas.SetTop(ImageButton_Download, 0);
                                            }
                                        }

                                        iLiveUpdateIndex++;
                                    }
                                }
                                else if (Canvas_LiveUpdateMenu.Children[j].GetType().ToString() == "System.Windows.Controls.Label")//更新title內文字
                                {
                                    System.Windows.Controls.Label lb = Canvas_LiveUpdateMenu.Children[j] as System.Windows.Controls.Label;
                                    string lbMsg = lb.Content as string;
                                    // The title label is recognised by its leading IDS_windows1_4
                                    // text and rewritten with the current count.
                                    if (lbMsg.StartsWith(Lang.sLangGetString("IDS_windows1_4")))//title
                                    {
                                        lb.Content = Lang.sLangGetString("IDS_windows1_4") + " : " + iLiveupdateCount;
                                    }
                                    // When a label's text ends with the IDS_windows1_7 string, a
                                    // new line and that string are appended to its current
                                    // content.
                                    if (lbMsg.EndsWith(Lang.sLangGetString("IDS_windows1_7")))
                                    {
                                        lb.Content = lb.Content + "\n" + Lang.sLangGetString("IDS_windows1_7");
                                    }
                                }
                                else if (Canvas_LiveUpdateMenu.Children[j].GetType().ToString() == "System.Windows.Controls.ProgressBar")
                                {
                                    ProgressBar_LiveUpdateNewList = Canvas_LiveUpdateMenu.Children[j] as ProgressBar;
                                    // Recounts the entries that need an update, using the same
                                    // test as when the list was read.
                                    int iUpdactableCount = 0;
                                    foreach (Hashtable htData in LiveUpdateData)
                                    {
                                        if ((CompareVersion(htData["OnlineVer"].ToString(), htData["CurrVer"] as string) > 0) || htData["CurrVer"].ToString().Trim() == "")  //current ver is null or online ver > current ver
                                        {
                                            iUpdactableCount++;
                                        }
                                    }
                                    if (iLiveupdateCount == 0)
                                    {
                                        // With a count of zero, the progress is reset to 0, and
                                        // the division below is never reached.
                                        dProgressBarUpListValue = 0;
                                    }
                                    else
                                    {
                                        // The share of finished items as a percentage. For
                                        // example, with a count of 4 and 1 item still to update,
                                        // the target is (4 − 1) / 4 × 100 = 75.
                                        double dProgressTarget = ((double)(iLiveupdateCount - iUpdactableCount) / (double)iLiveupdateCount) * 100;
                                        // When the stored value is below the target, it is raised
                                        // to the target. For example, 10 becomes 75.
                                        if (dProgressBarUpListValue < dProgressTarget)
                                        {
                                            dProgressBarUpListValue = dProgressTarget;
                                        }
                                        // While LiveUtil2 runs, the value creeps up by 1 per pass
                                        // but stays below the next item's mark. With 4 items and 1
                                        // left, that mark is (4 − 1 + 1) / 4 × 100 = 100, so 75
                                        // becomes 76.
                                        if (dProgressBarUpListValue < ((double)(iLiveupdateCount - iUpdactableCount + 1) / (double)iLiveupdateCount) * 100 && Process.GetProcessesByName("LiveUtil2").Length > 0)
                                        {
                                            dProgressBarUpListValue++;
                                        }
                                        // The bar becomes visible once any progress exists, and it
                                        // stays hidden at exactly 0.
                                        if (dProgressBarUpListValue > 0)
                                        {
                                            ProgressBar_LiveUpdateNewList.Visibility = Visibility.Visible;
                                        }
                                    }
                                    // The bar is set even when the count is zero, in which case it
                                    // shows 0.
                                    ProgressBar_LiveUpdateNewList.Value = dProgressBarUpListValue;
                                }
                            }
                        }
                    }
                    #endregion
                }
            }
        }

        #endregion
    }
}
