using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DRAVAVIK
{
    /// <summary>
    /// Shows the frames 1..iFrameCount of sPattern ('%' = frame number) in turn, iInterval
    /// TimeSpan ticks apart (1000000 = 100 ms). It loops, or stops on the last frame if bPlayOnce.
    /// </summary>
    public class GIFImage : Image
    {
        private ImageSource[] Frames;
        private int iFrame;
        private bool bOnce;
        private DispatcherTimer T_Frame = new DispatcherTimer();

        public GIFImage(string sPattern, int iInterval, int iFrameCount, bool bPlayOnce)
        {
            Frames = new ImageSource[iFrameCount];
            for (int i = 0; i < iFrameCount; i++)
            {
                Frames[i] = new BitmapImage(new Uri(sPattern.Replace("%", (i + 1).ToString())));
            }
            bOnce = bPlayOnce;
            Source = Frames[0];
            T_Frame.Interval = new TimeSpan(iInterval);
            T_Frame.Tick += new EventHandler(Timer_Frame);
            Loaded += (s, e) => T_Frame.Start();
            Unloaded += (s, e) => T_Frame.Stop();
        }

        private void Timer_Frame(object sender, EventArgs e)
        {
            if (bOnce && iFrame == Frames.Length - 1)
            {
                T_Frame.Stop();
                return;
            }
            iFrame = (iFrame + 1) % Frames.Length;
            Source = Frames[iFrame];
        }
    }
}
