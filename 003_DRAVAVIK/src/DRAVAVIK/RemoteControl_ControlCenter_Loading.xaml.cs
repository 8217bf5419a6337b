/*
 * Plays a looping loading animation full-screen while a connection flag in the main window's
 * resources stays true. After about six seconds it opens the remote control center window and
 * closes itself. A DispatcherTimer drives each frame. If the flag turns false first, the window
 * closes without opening anything.
 */
using DRAVAVIK.Animation;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Threading;
namespace DRAVAVIK
{
    /// <summary>
    /// RemoteControl_ControlCenter_Loading.xaml 的互動邏輯
    /// </summary>
    public partial class RemoteControl_ControlCenter_Loading : Window
    {
        Image RC_CC_BG_Loading = new Image();
        Image RC_CC_BG_Loading_Status = new Image();
        /// <summary>
        /// Starts at 1 because the constructor already shows frame 01, so the first tick moves on
        /// to frame 02.
        /// </summary>
        int iLoadingCount = 1;
        DispatcherTimer dtTimer = new DispatcherTimer();

        /// <summary>
        /// Counts timer ticks; the hand-off happens on the 60th tick.
        /// </summary>
        int iTimer;
        public RemoteControl_ControlCenter_Loading()
        {
            InitializeComponent();
            BitmapImage image;
            this.Width = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            this.Height = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            image = new BitmapImage(new Uri(@"Pack://application:,,,/Image\RemoteControl\RC-CC-Loading_BG.png"));
            RC_CC_BG_Loading.Source = image;
 
            image = new BitmapImage(new Uri(@"Pack://application:,,,/Image\RemoteControl\RC-CC-Loading_01.png"));
            RC_CC_BG_Loading_Status.Source = image;

            // The background keeps a fixed 1024x768 size at the canvas origin, whatever the screen
            // size set above.
            RC_CC_BG_Loading.Width = 1024;
            RC_CC_BG_Loading.Height = 768;
            RC_CC_BG.Children.Add(RC_CC_BG_Loading);
            Canvas.SetLeft(RC_CC_BG_Loading, 0); Canvas.SetTop(RC_CC_BG_Loading, 0);

            RC_CC_BG_Loading_Status.Width = 164;
            RC_CC_BG_Loading_Status.Height = 60;
            RC_CC_BG.Children.Add(RC_CC_BG_Loading_Status);
            Canvas.SetLeft(RC_CC_BG_Loading_Status, 435);
            Canvas.SetTop(RC_CC_BG_Loading_Status, 606);

            //load animation
            dtTimer.Tick += new EventHandler(Timer_ShowNowImage);   
            // One million ticks of 100 ns each is 100 ms per frame, so 60 ticks take about six
            // seconds.
            dtTimer.Interval = new TimeSpan(1000000);
            dtTimer.Start();
            // Stopping the timer on close keeps Tick from firing for a window that is already
            // gone.
            Closed += (s, e) => dtTimer.Stop();
        }
        void Timer_ShowNowImage(object sender, EventArgs e)
        {

            // FindResource throws if bVNConnected is missing from the main window's resources, and
            // the cast needs a boxed bool.
            bool VNconnected = (bool)Application.Current.MainWindow.FindResource("bVNConnected");
            if (!VNconnected)
            {
                dtTimer.Stop();
                Close();
                return;
            }


            // Counts 2..20 and then wraps to 1. For example, 20 becomes 21 and resets to 1, so the
            // path built below ends "_01.png", while 12 gives "_12.png".
            iLoadingCount++;
            if (iLoadingCount > 20)
            {
                iLoadingCount = 1;
            }
            string sPath = "Pack://application:,,,/Image\\RemoteControl\\RC-CC-Loading_";
            if (iLoadingCount < 10)
            {
                sPath += "0";
            }
            sPath += iLoadingCount + ".png";

            RC_CC_BG_Loading_Status.Source = new BitmapImage(new Uri(sPath));
            iTimer++;
            // On the 60th tick the timer stops before the new window is created, so no later tick
            // can open a second one.
            if (iTimer == 60)
            {
                dtTimer.Stop();
                RemoteControl_ControlCenter RCCC = new RemoteControl_ControlCenter();
                RCCC.Visibility = Visibility.Visible;
                // Animates the new window's opacity from its current value to 1 over one second.
                DoubleAnimation An = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 1000)));
                RCCC.BeginAnimation(UserControl.OpacityProperty, An);


                Close();
            }


        }
    }
}
