/*
 * Builds a fixed-size image button in the ImageButton_BG canvas from a horizontal sprite sheet
 * with four equal frames at 0–0.25, 0.25–0.5, 0.5–0.75 and 0.75–1 of the image width. The
 * constructor picks the sheet and the cap fraction from the message. It then cuts the first frame
 * into a left cap, a stretched middle and a right cap, draws them with three rectangles, and lays
 * a centered label over them. The mouse handlers and the enable/disable methods only refill those
 * three rectangles with another frame. They rely on IS, dCuteWidth and the rectangles that the
 * constructor sets up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace DRAVAVIK
{
    /// <summary>
    /// ImageButton.xaml 的互動邏輯
    /// </summary>
    public partial class ImageButton : UserControl
    {
        private ImageSource IS;
        private ImageBrush IB = new ImageBrush();
        /// <summary>
        /// Default sheet, used for any message that matches none of the special cases in the
        /// constructor.
        /// </summary>
        private BitmapImage BI = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\ImageButton.png"));
        private Rectangle Rect1 = new Rectangle();
        private Rectangle Rect2 = new Rectangle();
        private Rectangle Rect3 = new Rectangle();
        /// <summary>
        /// Width of one end cap as a fraction of the whole sheet width; a frame's middle slice is
        /// 0.25 minus two caps.
        /// </summary>
        private Double dCuteWidth = 0.015625;
        /// <summary>
        /// Holds the text actually shown on the label once the constructor finishes.
        /// </summary>
        public String sMessage = "";
        Class_Lang Lang = new Class_Lang();

        public ImageButton(String sMsg, int iButtonWidth, int iButtonHeight)
        {
            
            InitializeComponent();
            
            // Special messages swap in another sheet and a wider cap fraction. Text starting with
            // "Open " keeps its text. The remote-control codes are blanked here, and the download
            // code is blanked further down.
            if (sMsg.StartsWith("Open "))
            {
                dCuteWidth = 0.02325;
                BI = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\ImageButton_Name.png"));
            }
            else if (sMsg.StartsWith("LiveUpdate(APF)-"))
            {
                
                dCuteWidth = 0.02325;
                

                BI = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\ImageButton_APFunction.png"));
            }
            else if (sMsg == "LiveUpdateItemDownload")//LiveUpdateItemDownload Disk button
            {
                dCuteWidth = 0.025;
                BI = new BitmapImage(new Uri("Pack://application:,,,/Image\\PELRAVELMessageBox\\LiveUpdateItem_Download.png"));
            }
            else if (sMsg == "RemoteControl_Sub")
            {
                sMsg = "";
                dCuteWidth = 0.025;
                BI = new BitmapImage(new Uri("Pack://application:,,,/Image\\RemoteControl\\RC_CC_Body_Item_Sub.png"));
            }
            else if (sMsg == "RemoteControl_Add")
            {
                sMsg = "";
                dCuteWidth = 0.025;
                BI = new BitmapImage(new Uri("Pack://application:,,,/Image\\RemoteControl\\RC_CC_Body_Item_Add.png"));
            }
            
            IS = BI;
            Width = iButtonWidth;
            Height = iButtonHeight;
            //Left-Canvas
            Rect1.Height = iButtonHeight;
            // Cap width is the sheet's pixel width times the fraction, so with a 1024-pixel sheet
            // and 0.015625 each cap is 16 wide. Caps keep a fixed size and only the middle
            // stretches.
            Rect1.Width = BI.PixelWidth * dCuteWidth;
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            // The viewbox is relative to the whole sheet, so (0, 0, dCuteWidth, 1) takes the left
            // cap of the first frame.
            IB.Viewbox = new Rect(0, 0, dCuteWidth, 1);
            Rect1.Fill = IB;
            ImageButton_BG.Children.Add(Rect1);
            Canvas.SetLeft(Rect1, 0);
            Canvas.SetTop(Rect1, 0);


            //Mid-Canvas
            Rect2.Height = iButtonHeight;
            // The middle fills what the two caps leave: a 120-wide button with 16-wide caps gets
            // 120 - 32 = 88. The button must be at least two caps wide, because WPF rejects a
            // negative Width.
            Rect2.Width = iButtonWidth - (BI.PixelWidth * dCuteWidth * 2);
            // Each rectangle gets a new brush, because changing the Viewbox of the brush already
            // assigned to Rect1 would also change Rect1.
            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(dCuteWidth, 0, 0.25 - (dCuteWidth * 2), 1);
            Rect2.Fill = IB;
            ImageButton_BG.Children.Add(Rect2);
            Canvas.SetLeft(Rect2, (BI.PixelWidth * dCuteWidth));
            Canvas.SetTop(Rect2, 0);


            //Right-Canvas
            Rect3.Height = iButtonHeight;
            Rect3.Width = BI.PixelWidth * dCuteWidth;
            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            // The right cap ends at 0.25, the first frame's right edge.
            IB.Viewbox = new Rect(0.25 - dCuteWidth, 0, dCuteWidth, 1);
            Rect3.Fill = IB;
            ImageButton_BG.Children.Add(Rect3);
            // With the example numbers, the right cap starts at 120 - 16 = 104.
            Canvas.SetLeft(Rect3, (iButtonWidth - (BI.PixelWidth * dCuteWidth)));
            Canvas.SetTop(Rect3, 0);


            //Lable String
            Label L = new Label();
            L.Height = iButtonHeight;
            // The label covers only the middle slice and is offset by one cap, so its centered
            // text sits between the caps.
            L.Width = iButtonWidth - (BI.PixelWidth * dCuteWidth * 2);

            //Button IDS_MessageBox2 and IDS_MessageBox4 use a smaller font for language 411
            if ((Lang.sGetsLangID() == "411") && (sMsg == Lang.sLangGetString("IDS_MessageBox2")) || (Lang.sGetsLangID() == "411") && (sMsg == Lang.sLangGetString("IDS_MessageBox4")))
            {
                L.FontSize = 10;
            }
            else
            {
                // All other text uses 14; the APF case below lowers it to 12.
                L.FontSize = 14;
            }
            

            L.Foreground = Brushes.White;
            L.FontFamily = new FontFamily("Arial");
            if (sMsg == "LiveUpdateItemDownload")
            {
                // The download code shows no text; its meaning is given by a tooltip from the
                // language table instead.
                sMsg = "";
                L.ToolTip = Lang.sLangGetString("IDS_windows1_13");
            }
            if (sMsg.StartsWith("LiveUpdate(APF)-"))
            {  
                // Strips the prefix so only the rest is shown, e.g. "LiveUpdate(APF)-Tool"
                // displays "Tool".
                sMsg = sMsg.Substring("LiveUpdate(APF)-".Length);
                L.FontSize = 12;
            }
            L.Content = sMsg;
            L.VerticalContentAlignment = VerticalAlignment.Center;
            L.HorizontalContentAlignment = HorizontalAlignment.Center;
            ImageButton_BG.Children.Add(L);
            Canvas.SetLeft(L, (BI.PixelWidth * dCuteWidth));
            Canvas.SetTop(L, 0);

            // sMessage ends up empty for the remote-control and download codes and without the
            // prefix for the APF case.
            sMessage = sMsg;

        }

        #region 一般按鈕3種狀態
        /// <summary>
        /// Releasing the left button shows the same second-quarter frame as MouseEnter.
        /// </summary>
        private void ImageButton_LeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            // Each frame starts at a multiple of 0.25, and its caps and middle are cut at the same
            // offsets inside it as in the constructor.
            IB.Viewbox = new Rect(0.25, 0, dCuteWidth, 1);
            Rect1.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.25 + dCuteWidth, 0, 0.25 - (dCuteWidth * 2), 1);
            Rect2.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.5 - dCuteWidth, 0, dCuteWidth, 1);
            Rect3.Fill = IB;
        }

        /// <summary>
        /// Shows the third frame, 0.5 to 0.75.
        /// </summary>
        private void ImageButton_LeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.5, 0, dCuteWidth, 1);
            Rect1.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.5 + dCuteWidth, 0, 0.25 - (dCuteWidth * 2), 1);
            Rect2.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.75 - dCuteWidth, 0, dCuteWidth, 1);
            Rect3.Fill = IB;
        }

        /// <summary>
        /// Restores the first frame with the same slices the constructor drew.
        /// </summary>
        private void ImageButton_MouseLeave(object sender, MouseEventArgs e)
        {
            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0, 0, dCuteWidth, 1);
            Rect1.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(dCuteWidth, 0, 0.25 - (dCuteWidth * 2), 1);
            Rect2.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.25 - dCuteWidth, 0, dCuteWidth, 1);
            Rect3.Fill = IB;
        }

        /// <summary>
        /// Shows the second frame, 0.25 to 0.5.
        /// </summary>
        private void ImageButton_MouseEnter(object sender, MouseEventArgs e)
        {
            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.25, 0, dCuteWidth, 1);
            Rect1.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.25 + dCuteWidth, 0, 0.25 - (dCuteWidth * 2), 1);
            Rect2.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.5 - dCuteWidth, 0, dCuteWidth, 1);
            Rect3.Fill = IB;
        }
        #endregion

        #region 透過C# code操作IsEnabled
        public void setButtonDisable()
        {
            // Turns input off and shows the fourth frame, 0.75 to 1.
            IsEnabled = false;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.75, 0, dCuteWidth, 1);
            Rect1.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.75 + dCuteWidth, 0, 0.25 - (dCuteWidth * 2), 1);
            Rect2.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            // The last cap starts at 1 - dCuteWidth so that it ends exactly at the sheet's right
            // edge.
            IB.Viewbox = new Rect(1 - dCuteWidth, 0, dCuteWidth, 1);
            Rect3.Fill = IB;
        }

        public void setButtonEnable()
        {
            // Turns input back on and shows the first frame, with the same slices as MouseLeave.
            IsEnabled = true;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0, 0, dCuteWidth, 1);
            Rect1.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(dCuteWidth, 0, 0.25 - (dCuteWidth * 2), 1);
            Rect2.Fill = IB;

            IB = new ImageBrush();
            IB.ImageSource = IS;
            IB.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;
            IB.Viewbox = new Rect(0.25 - dCuteWidth, 0, dCuteWidth, 1);
            Rect3.Fill = IB;
        }
        #endregion
    }
}
