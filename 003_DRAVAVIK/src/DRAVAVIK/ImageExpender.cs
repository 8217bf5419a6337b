using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace DRAVAVIK
{
    /// <summary>
    /// Shows an animated GDI+ Bitmap (a GIF); ImageAnimator steps its frames.
    /// </summary>
    public class ImageExpender : System.Windows.Controls.Image
    {
        private Bitmap bImage;

        public Bitmap Image
        {
            get { return bImage; }
            set
            {
                if (bImage != null)
                    ImageAnimator.StopAnimate(bImage, Frame_Changed);
                bImage = value;
                ShowFrame();
                ImageAnimator.Animate(bImage, Frame_Changed);
            }
        }

        // ImageAnimator calls this on its own thread.
        private void Frame_Changed(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(ShowFrame));
        }

        private void ShowFrame()
        {
            ImageAnimator.UpdateFrames(bImage);
            MemoryStream ms = new MemoryStream();
            bImage.Save(ms, ImageFormat.Png);
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            bi.CacheOption = BitmapCacheOption.OnLoad;
            bi.StreamSource = ms;
            bi.EndInit();
            Source = bi;
        }
    }
}
