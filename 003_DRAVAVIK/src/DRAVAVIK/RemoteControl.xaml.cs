/*
 * Shows a full-screen window sized to the primary screen, with an image background and a
 * hover-revealed button that opens a loading window. A dispatcher timer polls the main window's
 * shared "bVNConnected" flag and closes this window once the flag reads false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace DRAVAVIK
{
    /// <summary>
    /// RemoteControl.xaml 的互動邏輯
    /// </summary>
    public partial class RemoteControl : Window
    {
        private System.Windows.Threading.DispatcherTimer T_ShowNowStatus = new System.Windows.Threading.DispatcherTimer();
        public RemoteControl()
        {
            InitializeComponent();

            this.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            this.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            ImageBrush ibrush;
            ibrush = new ImageBrush(); ibrush.ImageSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\RemoteControl\\RC-BG.png")); BG.Background = ibrush;

            //Timer_ShowNowStatus
            T_ShowNowStatus.Tick += new EventHandler(Timer_ShowNowStatus);
            // 100000 ticks of 100 ns each gives a 10 ms polling interval.
            T_ShowNowStatus.Interval = new TimeSpan(100000);//1ms: (10000), 100ms: (1000000), 1s: 1sec(10000000)
            T_ShowNowStatus.Start();
            // Stops the timer once the window closes, so ticks no longer reach Close and
            // FindResource.
            Closed += (s, e) => T_ShowNowStatus.Stop();
        }

        private void Button_01_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover fades the button to 0.1 opacity in 100 ms, and leaving fades it back to 0. The
            // button stays invisible but clickable over the background image.
            System.Windows.Media.Animation.DoubleAnimation DabA = new System.Windows.Media.Animation.DoubleAnimation(0.1, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
            Button_01.BeginAnimation(OpacityProperty, DabA);
        }

        private void Button_01_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Media.Animation.DoubleAnimation DabA = new System.Windows.Media.Animation.DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
            Button_01.BeginAnimation(OpacityProperty, DabA);
        }

        private void Button_01_Click(object sender, MouseButtonEventArgs e)
        {
            RemoteControl_ControlCenter_Loading RC_C_L = new RemoteControl_ControlCenter_Loading();
            RC_C_L.Visibility = Visibility.Visible;
        }

        private void Timer_ShowNowStatus(object sender, EventArgs e)
        {
            // FindResource throws if the key is missing, and the cast throws if the value is not a
            // bool.
            bool bConnected = (bool)Application.Current.MainWindow.FindResource("bVNConnected");
            if (!bConnected)
            {
                Close();
            }
        }
    }
}
