using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace DRAVAVIK
{
    /// <summary>
    /// SwitchOnOff.xaml 的互動邏輯
    /// Ids "0".."5" are bSetting_1..6 (main window resources; "0" also sets the autostart),
    /// "6" SuperCharger, "7" Fast Boot.
    /// </summary>
    public partial class SwitchOnOff : UserControl
    {
        private string sID;
        private bool bOn;

        public SwitchOnOff(string sSwitchID, bool bIsOn)
        {
            InitializeComponent();
            sID = sSwitchID;
            if (bIsOn)
                SwitchToOn();
            else
                SwitchToOff();
        }

        public void SwitchToOn()
        {
            bOn = true;
            Switch_Image.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Switch_On.png"));
        }

        public void SwitchToOff()
        {
            bOn = false;
            Switch_Image.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Switch_Off.png"));
        }

        private void Switch_Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (bOn)
                SwitchToOff();
            else
                SwitchToOn();

            if (sID == "6")
            {
                // Timer_SuperCharger reads it back: 1 = on, 2 = off.
                StreamWriter sw = File.CreateText("SuperCharger.ini");
                sw.Write("[Super]\r\nChargerRequest=" + (bOn ? "1" : "2"));
                sw.Close();
            }
            else if (sID == "7")
            {
                new Class.Class_FastBoot().Write_FastBoot(bOn);
            }
            else
            {
                // Setting_Save_xml writes these to Setting_Save.xml when Setting closes.
                Application.Current.MainWindow.Resources["bSetting_" + (int.Parse(sID) + 1)] = bOn;
                if (sID == "0")
                {
                    // "Start with Windows": BelmeLia.exe in the install folder adds (/RW=1) or
                    // removes (/RW=0) StartDravaVik.exe in the Run key; elevated except on XP.
                    Process p = new Process();
                    p.StartInfo.FileName = "BelmeLia.exe";
                    p.StartInfo.Arguments = bOn ? "/RW=1" : "/RW=0";
                    p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                    p.StartInfo.UseShellExecute = true;
                    if (new Common().getOSInfo().IndexOf("XP") == -1)
                        p.StartInfo.Verb = "runas";
                    try
                    {
                        p.Start();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("BelmeLia.exe Exception : " + ex.Message);
                    }
                }
            }
        }
    }
}
