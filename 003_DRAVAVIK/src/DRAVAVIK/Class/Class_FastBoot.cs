/*
 * Manages a fast-boot on/off switch and a restart-into-BIOS button on a WPF panel. Both are backed
 * by two INI files under the FastBoot folder of the current directory. Detect_FastBoot runs first
 * and drops the FastBoot entry from the caller's MoveBall list unless dravaVikFastBoot.ini reports
 * BiosSupport=1. Fastboot_Read builds the switch, the background, the help icons and their
 * tooltips, wires the Go2Bios mouse handlers and starts a 2.5-second timer that keeps the switch
 * and both files matched to SUITE_FastBoot.ini. Confirming a Go2Bios click writes Go2Bios=1 and
 * restarts Windows, and the static bGo2Bios_click flag then freezes the button.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using System.Collections;
using System.IO;

namespace DRAVAVIK.Class
{
    class Class_FastBoot
    {
        /// <summary>
        /// Static, so every instance shares it. Once a confirmed Go2Bios click sets it, all four
        /// Go2Bios mouse handlers return at once, which keeps the disabled image in place.
        /// </summary>
        public static bool bGo2Bios_click = false;
        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so its Tick handler may touch WPF elements
        /// directly.
        /// </summary>
        public static DispatcherTimer T_FastBoot = new DispatcherTimer();
        public Class_FastBoot()
        {
        }
        ~Class_FastBoot()
        {
        }

        /// <summary>
        /// Removes the FastBoot entry from MoveBalls when the sync file is missing or BiosSupport
        /// holds anything but "1". Otherwise the list is left unchanged.
        /// </summary>
        public void Detect_FastBoot(ref ArrayList MoveBalls)
        {
            bool debugFastBoot = true;
            if (!debugFastBoot) { return; }
            Object BiosSupport = null;
            // The path is built from the process's current directory, so the result depends on
            // where the app was started from.
            if (!System.IO.File.Exists((System.Environment.CurrentDirectory) + "//FastBoot//dravaVikFastBoot.ini"))
            {
                Remove_FastBoot_AP(ref MoveBalls);
                return;
            }
            Class_INI ini = new Class_INI(System.Environment.CurrentDirectory + "//FastBoot//dravaVikFastBoot.ini");
            BiosSupport = ini.IniReadValue("SYNC", "BiosSupport");
            // Only the exact string "1" keeps the entry. Values such as "0", "", "true" or " 1"
            // all remove it.
            if (BiosSupport == null || BiosSupport.ToString() == "" || BiosSupport.ToString() != "1")
            {
                Remove_FastBoot_AP(ref MoveBalls);
            }
            ini = null;
        }

        void Remove_FastBoot_AP(ref ArrayList MoveBalls)
        {
            // Stops at the first item named FastBoot, so a second item with that name would stay
            // in the list. The break right after Remove is required: going on with the foreach
            // over an ArrayList changed during enumeration throws InvalidOperationException.
            foreach (MoveBall item in MoveBalls)
            {
                if (item.sName == "FastBoot")
                {
                    MoveBalls.Remove(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Replaces the caller's switch variable with a new SwitchOnOff built from the saved state,
        /// places it on APFunction_BG and animates it in together with the background and the
        /// Go2Bios button passed in.
        /// </summary>
        public void Fastboot_Read(ref SwitchOnOff FastBoot_SwitchOnOff, ref Canvas APFunction_BG,  ref Image image_Go2Bios)
        {
            Object Status = null;
            Class_INI ini = null;
            ini = new Class_INI(System.Environment.CurrentDirectory + "//FastBoot//SUITE_FastBoot.ini");
            Status = ini.IniReadValue("FastBoot", "Status");
            // Uses the same rule as the timer: null, empty or "0" means off, and any other value,
            // e.g. "1" or "2", means on. The result is written back through Write_FastBoot, so
            // both files agree from the start.
            if (Status == null || Status.ToString() == "" || Status.ToString() == "0")
            {
                FastBoot_SwitchOnOff = new SwitchOnOff("7", false);
                Write_FastBoot(false);
            }
            else
            {
                FastBoot_SwitchOnOff = new SwitchOnOff("7", true);
                Write_FastBoot(true);
            }
            // The switch starts invisible at Top -37. The animations below slide it to 30 and fade
            // it in.
            FastBoot_SwitchOnOff.Opacity = 0;
            Panel.SetZIndex(FastBoot_SwitchOnOff, 1);
            APFunction_BG.Children.Add(FastBoot_SwitchOnOff);
            Canvas.SetLeft(FastBoot_SwitchOnOff, 126);
            Canvas.SetTop(FastBoot_SwitchOnOff, -37);
            // Adds two help icons with localized tooltips. The Go2Bios image created there is a
            // separate tip icon, not the image_Go2Bios parameter.
            Tips_image_Button_Add(ref APFunction_BG);
            DoubleAnimation dblAni;
            Image image_Fastboot_bg = new Image();

            ImageSource ics = null;
            ics = new BitmapImage(new Uri("Pack://application:,,,/Image\\FastBoot\\fastboot_bg.png"));
            image_Fastboot_bg.Source = ics;

            image_Fastboot_bg.Height = 45;
            image_Fastboot_bg.Width = 238;
            image_Fastboot_bg.Opacity = 0;
            Canvas.SetLeft(image_Fastboot_bg, 10);
            Canvas.SetTop(image_Fastboot_bg, -40);
            APFunction_BG.Children.Remove(image_Fastboot_bg);
            // The background is added after the switch. The switch's ZIndex of 1 still keeps it
            // drawn above the background, which has the default ZIndex of 0.
            APFunction_BG.Children.Add(image_Fastboot_bg);
            // Each element gets two independent one-second animations, one on Canvas.Top and one
            // on Opacity. The background moves from -40 to 18, the switch from -37 to 30 and the
            // Go2Bios button to 62 from wherever it was, and all fade in to an opacity of 1.
            dblAni = new DoubleAnimation(18, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Fastboot_bg.BeginAnimation(Canvas.TopProperty, dblAni);
            dblAni = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Fastboot_bg.BeginAnimation(Canvas.OpacityProperty, dblAni);
            dblAni = new DoubleAnimation(30, new Duration(new TimeSpan(0, 0, 0, 1)));
            FastBoot_SwitchOnOff.BeginAnimation(Canvas.TopProperty, dblAni);
            dblAni = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
            FastBoot_SwitchOnOff.BeginAnimation(Canvas.OpacityProperty, dblAni);
            dblAni = new DoubleAnimation(62, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Go2Bios.BeginAnimation(Canvas.TopProperty, dblAni);
            dblAni = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Go2Bios.BeginAnimation(Canvas.OpacityProperty, dblAni);
            // These handlers swap the button image for hover, press and leave, and run the restart
            // on left-button release. Calling this method again would subscribe them a second
            // time.
            image_Go2Bios.MouseEnter += new MouseEventHandler(image_Go2Bios_MouseEnter);
            image_Go2Bios.MouseDown += new MouseButtonEventHandler(image_Go2Bios_MouseDown);
            image_Go2Bios.MouseLeave += new MouseEventHandler(image_Go2Bios_MouseLeave);
            image_Go2Bios.MouseLeftButtonUp += new MouseButtonEventHandler(image_Go2Bios_MouseLeftButtonUp);

            //更新UI
            T_FastBoot = new DispatcherTimer();
            T_FastBoot.Tick += new EventHandler(T_FastBoot_Tick);
            // At 2500 ms, the switch can lag an outside change to SUITE_FastBoot.ini by up to 2.5
            // seconds.
            T_FastBoot.Interval = new TimeSpan(0, 0, 0, 0, 2500);
            T_FastBoot.Start();
        }

        /// <summary>
        /// Polls SUITE_FastBoot.ini and rewrites both files through Write_FastBoot, so the sync
        /// file follows the suite file. It then moves the switch held in
        /// Main_Window.FastBoot_SwitchOnOff to match.
        /// </summary>
        private void T_FastBoot_Tick(object sender, EventArgs e)
        {
            Object Status = null;
            Class_INI ini = null;
            ini = new Class_INI(System.Environment.CurrentDirectory + "//FastBoot//SUITE_FastBoot.ini");
            Status = ini.IniReadValue("FastBoot", "Status");
            if (Status == null || Status.ToString() == "" || Status.ToString() == "0")
            {
                Write_FastBoot(false);
                Main_Window.FastBoot_SwitchOnOff.SwitchToOff();
            }
            else
            {
                Write_FastBoot(true);
                Main_Window.FastBoot_SwitchOnOff.SwitchToOn();
            }
        }

        /// <summary>
        /// Both icons use the same picture and start hidden at (258, -40). They slide to Top 32 and
        /// Top 76, putting one beside the switch and one further down beside the Go2Bios button.
        /// </summary>
        private void Tips_image_Button_Add(ref Canvas APFunction_BG)
        {
            DoubleAnimation dblAni;
            ImageSource ics = null;
            Image image_Fastboot_tips = new Image();
            ics = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\RemoteInfo_(default).png"));
            image_Fastboot_tips.Source = ics;

            image_Fastboot_tips.Height = 17;
            image_Fastboot_tips.Width = 17;
            image_Fastboot_tips.Opacity = 0;
            Canvas.SetLeft(image_Fastboot_tips, 258);
            Canvas.SetTop(image_Fastboot_tips, -40);
            APFunction_BG.Children.Remove(image_Fastboot_tips);
            APFunction_BG.Children.Add(image_Fastboot_tips);
            dblAni = new DoubleAnimation(32, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Fastboot_tips.BeginAnimation(Canvas.TopProperty, dblAni);
            dblAni = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Fastboot_tips.BeginAnimation(Canvas.OpacityProperty, dblAni);

            ics = null;
            Image image_Go2Bios = new Image();
            ics = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\RemoteInfo_(default).png"));
            image_Go2Bios.Source = ics;

            image_Go2Bios.Height = 17;
            image_Go2Bios.Width = 17;
            image_Go2Bios.Opacity = 0;
            Canvas.SetLeft(image_Go2Bios, 258);
            Canvas.SetTop(image_Go2Bios, -40);
            APFunction_BG.Children.Remove(image_Go2Bios);
            APFunction_BG.Children.Add(image_Go2Bios);
            dblAni = new DoubleAnimation(76, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Go2Bios.BeginAnimation(Canvas.TopProperty, dblAni);
            dblAni = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 1)));
            image_Go2Bios.BeginAnimation(Canvas.OpacityProperty, dblAni);

            // Hands both icons to Add_Tips, which attaches a tooltip to each.
            Add_Tips(ref image_Fastboot_tips, ref image_Go2Bios);
        }

        private void Add_Tips(ref Image Image_Fast_tips, ref Image Image_Go2Bios_tips)
        {
            // The layout depends on the language ID from Class_Lang. "411" gets a taller setting
            // box, a taller Go2Bios body label and both Go2Bios labels pushed 20 lower. "804" gets
            // a shorter setting box and a narrower Go2Bios box, and "404" a narrower Go2Bios box.
            Class_Lang CLang = new Class_Lang();
            // This is the base row step. Worked tops: title 15, body 35 (20+10+5), Go2Bios title
            // 60 (20*2+20) or 80 for "411", Go2Bios body 80 (20*3+20) or 100 for "411".
            int iHeight = 20;
            Canvas canSetting = new Canvas();
            Label label_Fast_Setting = new Label();
            TextBlock textBlock_Fast_Setting = new TextBlock();
            Canvas canGoBios = new Canvas();
            textBlock_Fast_Setting.TextWrapping = TextWrapping.Wrap;
            if (CLang.sGetsLangID() == "411")
            {
                canSetting.Height = 170;
            }
            else if (CLang.sGetsLangID() == "804")
            {
                canSetting.Height = 120;
            }
            else
            {
                canSetting.Height = 130;
            }
            canSetting.Width = 300;
            // Opaque grey (180,180,180). The same colour is used for both tooltip backgrounds, so
            // the canvas and the tooltip around it match.
            canSetting.Background = new SolidColorBrush(new System.Windows.Media.Color()
            {
                A = 255,
                R = 180,
                G = 180,
                B = 180
            });
            //Title
            label_Fast_Setting = new Label();
            label_Fast_Setting.Height = 30;
            label_Fast_Setting.Width = 300;
            label_Fast_Setting.FontSize = 13;
            label_Fast_Setting.Foreground = System.Windows.Media.Brushes.Black;
            label_Fast_Setting.FontWeight = FontWeight.FromOpenTypeWeight(900);
            label_Fast_Setting.Content = CLang.sLangGetString("IDS_FastBoot_Msg1_1");
            int iTop = 10;
            canSetting.Children.Add(label_Fast_Setting);
            Canvas.SetLeft(label_Fast_Setting, 3);
            Canvas.SetTop(label_Fast_Setting, iTop + 5);

            //Content Content
            textBlock_Fast_Setting.Text = CLang.sLangGetString("IDS_FastBoot_Msg1_2");
            label_Fast_Setting = new Label();
            label_Fast_Setting.Height = 50;
            label_Fast_Setting.Width = 300;
            label_Fast_Setting.FontSize = 12;
            label_Fast_Setting.Foreground = System.Windows.Media.Brushes.Black;
            // The text goes in through a TextBlock set to wrap, because a plain string as Label
            // content would stay on one line and be clipped at the 300 width.
            label_Fast_Setting.Content = textBlock_Fast_Setting;
            canSetting.Children.Add(label_Fast_Setting);
            Canvas.SetLeft(label_Fast_Setting, 3);
            Canvas.SetTop(label_Fast_Setting, iHeight + 10 + 5);
            //Title GoBios
            label_Fast_Setting = new Label();
            label_Fast_Setting.Height = 30;
            label_Fast_Setting.Width = 300;
            label_Fast_Setting.FontSize = 13;
            label_Fast_Setting.FontWeight = FontWeight.FromOpenTypeWeight(900);
            label_Fast_Setting.Foreground = System.Windows.Media.Brushes.Black;
            label_Fast_Setting.Content = CLang.sLangGetString("IDS_FastBoot_Msg1_3");
            canSetting.Children.Add(label_Fast_Setting);
            Canvas.SetLeft(label_Fast_Setting, 3);
            if (CLang.sGetsLangID() == "411")
            {
                Canvas.SetTop(label_Fast_Setting, iHeight * 2 + 20 + 20);
            }
            else
            {
                Canvas.SetTop(label_Fast_Setting, iHeight * 2 + 20);
            }

            //Content Content GoBios
            textBlock_Fast_Setting = new TextBlock();
            textBlock_Fast_Setting.Text = CLang.sLangGetString("IDS_FastBoot_Msg1_4");
            textBlock_Fast_Setting.TextWrapping = TextWrapping.Wrap;
            label_Fast_Setting = new Label();
            if (CLang.sGetsLangID() == "411")
            {
                label_Fast_Setting.Height = 70;
            }
            else
            {
                label_Fast_Setting.Height = 50;
            }
            label_Fast_Setting.Width = 300;
            label_Fast_Setting.FontSize = 12;
            label_Fast_Setting.Foreground = System.Windows.Media.Brushes.Black;
            label_Fast_Setting.Content = textBlock_Fast_Setting;
            canSetting.Children.Add(label_Fast_Setting);
            Canvas.SetLeft(label_Fast_Setting, 3);
            if (CLang.sGetsLangID() == "411")
            {
                Canvas.SetTop(label_Fast_Setting, iHeight * 3 + 20 + 20);
            }
            else
            {
                Canvas.SetTop(label_Fast_Setting, iHeight * 3 + 20);
            }
            Image_Fast_tips.ToolTip = canSetting;

            //GoBios tips
            textBlock_Fast_Setting = new TextBlock();
            textBlock_Fast_Setting.TextWrapping = TextWrapping.Wrap;
            canGoBios.Children.Add(new Label() { Content = "", Foreground = System.Windows.Media.Brushes.White, FontSize = 16 });
            textBlock_Fast_Setting.Text = CLang.sLangGetString("IDS_FastBoot_Msg2");
            canGoBios.Height = 70;
            if (CLang.sGetsLangID() == "804")
            {
                canGoBios.Width = 200;
            }
            else if (CLang.sGetsLangID() == "404")
            {
                canGoBios.Width = 230;
            }
            else
            {
                canGoBios.Width = 300;
            }
            canGoBios.Background = new SolidColorBrush(new System.Windows.Media.Color()
            {
                A = 255,
                R = 180,
                G = 180,
                B = 180
            });
            label_Fast_Setting = new Label();
            label_Fast_Setting.Height = 100;
            label_Fast_Setting.Width = 300;
            label_Fast_Setting.FontSize = 12;
            label_Fast_Setting.Content = textBlock_Fast_Setting;

            canGoBios.Children.Add(label_Fast_Setting);
            Canvas.SetLeft(label_Fast_Setting, 3);
            Canvas.SetTop(label_Fast_Setting, 20);

            //Last Add Tips
            ToolTip myTipSetting = new ToolTip();
            myTipSetting.Background = new SolidColorBrush(new System.Windows.Media.Color()
            {
                A = 255,
                R = 180,
                G = 180,
                B = 180
            });
            // The setting canvas is wrapped in a ToolTip with the same grey background, which then
            // becomes the icon's tooltip.
            myTipSetting.Content = canSetting;
            Image_Fast_tips.ToolTip = myTipSetting;

            ToolTip myTipGoBios = new ToolTip();
            myTipGoBios.Background = new SolidColorBrush(new System.Windows.Media.Color()
            {
                A = 255,
                R = 180,
                G = 180,
                B = 180
            });
            myTipGoBios.Content = canGoBios;
            Image_Go2Bios_tips.ToolTip = myTipGoBios;

            // 30000 ms keeps each tip open for 30 seconds while the pointer stays over its icon.
            ToolTipService.SetShowDuration(Image_Go2Bios_tips, 30000);
            ToolTipService.SetShowDuration(Image_Fast_tips, 30000);
        }

        /// <summary>
        /// Asks for confirmation, records the request in the sync file, disables the button and
        /// restarts Windows at once. The INI value is written before the restart command runs, and
        /// the main window is closed last.
        /// </summary>
        private void image_Go2Bios_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bGo2Bios_click) return;
            Class_Lang CLang = new Class_Lang();
            bool dialogResult = false;
            PELRAVELMessageBox auxiliaryDialog = new PELRAVELMessageBox(CLang.sLangGetString("IDS_FastBoot_Msg2"), new string[] { CLang.sLangGetString("IDS_Yes"), CLang.sLangGetString("IDS_No") });
            // FindResource throws if the main window has no resource with that key, so iShowCount
            // and BG_ALL must be defined there.
            int iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
            Canvas canvasBG = (Canvas)Application.Current.MainWindow.FindResource("BG_ALL");
            int iOrigin, iRight;
            System.Drawing.Rectangle ScreenArea = System.Windows.Forms.SystemInformation.WorkingArea;
            iOrigin = ScreenArea.Left;
            iRight = System.Windows.Forms.SystemInformation.WorkingArea.Right;
            // With a count of 8 the dialog lines up with the BG_ALL canvas. Otherwise it is offset
            // so a 754-wide span is centred in the working area: a 0–1920 area gives (1920 - 0 -
            // 754) / 2 = 583.
            if (iShowCount == 8)
            {
                auxiliaryDialog.Left = Canvas.GetLeft(canvasBG);
            }
            else
            {
                auxiliaryDialog.Left = (iRight - iOrigin - 754) / 2;
            }
            auxiliaryDialog.Top = 250;
            // ShowDialog blocks until the box closes. Answering No returns here with no file
            // written and the button still active.
            dialogResult = auxiliaryDialog.ShowDialog().Value;
            if (dialogResult == false) { return; }
            /*Do Go2Bios*/
            Class_INI ini = new Class_INI(System.Environment.CurrentDirectory + "//FastBoot//dravaVikFastBoot.ini");
            ini.IniWriteValue("SYNC", "Go2Bios", "1");
            ini = null;
            Image btn_go2bios = sender as Image;
            btn_go2bios.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\FastBoot\\go2bios_disable.png"));
            // From here on, every Go2Bios handler returns early, so hovering or pressing cannot
            // replace the disabled image.
            bGo2Bios_click = true;
            Process p = new System.Diagnostics.Process();
            // This runs on the UI thread, so the window freezes for two seconds before the restart
            // command starts.
            Thread.Sleep(2000);
            p.StartInfo.UseShellExecute = false;        //是否使用操作系统shell启动
            p.StartInfo.CreateNoWindow = true;         //不显示cmd窗口
            p.StartInfo.RedirectStandardInput = true;  //标准输入
            p.StartInfo.RedirectStandardOutput = true; //标准输出
            p.StartInfo.RedirectStandardError = true;  //错误输出
            p.StartInfo.FileName = "cmd.exe";
            // shutdown -f -r -t 0 forces running applications to close and restarts with no delay,
            // and cmd /c exits after running it.
            p.StartInfo.Arguments = "/c shutdown.exe -f -r -t 0";
            p.Start();
            Application.Current.MainWindow.Close();
            auxiliaryDialog = null;
        }

        /// <summary>
        /// Keeps SYNC/Status in dravaVikFastBoot.ini and FastBoot/Status in SUITE_FastBoot.ini
        /// equal, with "1" for on and "0" for off. The sync file is written first.
        /// </summary>
        public void Write_FastBoot(bool bOn)
        {
            Class_INI ini = new Class_INI(System.Environment.CurrentDirectory + "//FastBoot//dravaVikFastBoot.ini");
            if (bOn == true)
            {
                ini.IniWriteValue("SYNC", "Status", "1");
            }
            else
            {
                ini.IniWriteValue("SYNC", "Status", "0");
            }
            // The variable is reused for the second file, and each Class_INI is bound to the one
            // path given at construction.
            ini = new Class_INI(System.Environment.CurrentDirectory + "//FastBoot//SUITE_FastBoot.ini");
            if (bOn == true)
            {
                ini.IniWriteValue("FastBoot", "Status", "1");
            }
            else
            {
                ini.IniWriteValue("FastBoot", "Status", "0");
            }
        }

        /// <summary>
        /// Restores the default image when the pointer leaves, unless the button has already been
        /// used.
        /// </summary>
        private void image_Go2Bios_MouseLeave(object sender, MouseEventArgs e)
        {
            if (bGo2Bios_click) return;
            Image image = sender as Image;
            image.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\FastBoot\\go2bios_default.png"));
        }

        /// <summary>
        /// Shows the pressed image. The restart itself waits for MouseLeftButtonUp.
        /// </summary>
        private void image_Go2Bios_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (bGo2Bios_click) return;
            Image image = sender as Image;
            image.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\FastBoot\\go2bios_down.png"));
        }

        /// <summary>
        /// Shows the hover image while the button is still usable.
        /// </summary>
        private void image_Go2Bios_MouseEnter(object sender, MouseEventArgs e)
        {
            if (bGo2Bios_click) return;
            Image image = sender as Image;
            image.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\FastBoot\\go2bios_over.png"));
        }
    }
}
