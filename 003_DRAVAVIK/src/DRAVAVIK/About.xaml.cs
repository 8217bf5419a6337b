/*
 * Shows an About window over the main window. It takes shared shapes from the main window's
 * resources and divides its own size and its children's positions by the value DPIGet returns. It
 * then adds a close button, a version label and a clickable website label to the Information
 * canvas. While the window is open, the middle items of the main window's context menu are
 * disabled. Closing through the close button or About_Close enables them again, hides rectangle2
 * and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Windows.Forms;
using DRAVAVIK.Animation;


namespace DRAVAVIK
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {


        #region Definition

        #region Component
        /// <summary>
        /// Main window that the shared resources are read from; set in About_Loaded.
        /// </summary>
        private Window TempWindow;
        /// <summary>
        /// Replaced in About_Loaded by the main window's resource with the same key, so hiding
        /// rectangle2 on close acts on the main window's shape, not on this new instance.
        /// </summary>
        private System.Windows.Shapes.Rectangle rectangle1 = new System.Windows.Shapes.Rectangle();
        private System.Windows.Shapes.Rectangle rectangle2 = new System.Windows.Shapes.Rectangle();
        private System.Windows.Controls.Canvas Canvas_pannel;
        private SlideButton SlideButton = new SlideButton();
        /// <summary>
        /// Close button built in code rather than in XAML; the mouse handlers below swap its image
        /// between the default, over and down states.
        /// </summary>
        private System.Windows.Controls.Image Button_Close = new System.Windows.Controls.Image();
        #endregion

        #endregion

        #region Constructer_And_Destructure
        public About()
        {
            ShowInTaskbar = false;
            // Must run before About_Init, because it creates the Information element that
            // About_Init fills.
            InitializeComponent();
            // Fetches rectangle2 from the main window before anything can close this window
            // through Button_Close_MouseUp, which hides it.
            About_Loaded();
            About_Init();
        }

        /// <summary>
        /// Finalizer clears the fields and writes total managed memory to the console before and
        /// after forcing generation-1 collections.
        /// </summary>
        ~About()
        {
            TempWindow = null;
            rectangle1 = null;
            rectangle2 = null;
            SlideButton = null;
            Canvas_pannel = null;
            Button_Close = null;
            System.Console.WriteLine("~About");
            System.Console.WriteLine("Total Memory: {0}", GC.GetTotalMemory(true));
            GC.Collect(1);
            GC.WaitForPendingFinalizers();
            GC.Collect(1);
            System.Console.WriteLine("Total Memory: {0}", GC.GetTotalMemory(true));
        }
        #endregion

      

        #region MyRegion

        public void About_Close()
        {
            // Closes as the close button does, so the tray menu and rectangle2 are restored.
            Button_Close_MouseUp(null, null);
        }

        /// <summary>
        /// FindResource throws if a key is missing, so the main window must define rectangle1,
        /// rectangle2 and BG.
        /// </summary>
        private void About_Loaded()
        {
            TempWindow = System.Windows.Application.Current.MainWindow;
            rectangle1 = (Rectangle)TempWindow.FindResource("rectangle1");
            rectangle2 = (Rectangle)TempWindow.FindResource("rectangle2");
            Canvas_pannel = (Canvas)TempWindow.FindResource("BG");
        }

        private void About_Init()
        {
            Information.Background = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/Image\\" + "Information_BG.png")));

            ClassMouseOver Classbtmover = new ClassMouseOver();
            // Every pixel size and position below is divided by this value; with 1.5 the close
            // button becomes 28 by about 28.7 and sits at a left of about 446.7.
            double DPI = Classbtmover.DPIGet(); Classbtmover = null;
            // Scales the XAML-set window size the same way as the children, so their positions
            // stay in proportion to it.
            this.Width = this.Width / DPI;
            this.Height = this.Height / DPI;

            Button_Close.Width = 42 / DPI;
            Button_Close.Height = 43 / DPI;

            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default)" + ".png"));
            Button_Close.Cursor = System.Windows.Input.Cursors.Hand;
            Button_Close.MouseEnter += new System.Windows.Input.MouseEventHandler(Button_Close_MouseEnter);
            Button_Close.MouseLeave += new System.Windows.Input.MouseEventHandler(Button_Close_MouseLeave);
            Button_Close.MouseDown += new MouseButtonEventHandler(Button_Close_MouseDown);
            Button_Close.MouseUp += new MouseButtonEventHandler(Button_Close_MouseUp);
            Button_Close.Name = "Setting_Exit";
            Information.Children.Add(Button_Close);
            Canvas.SetLeft(Button_Close, 670 / DPI);
            // The top offset is a fixed 1 and is not divided by DPI.
            Canvas.SetTop(Button_Close, 1);

            // Builds Major.Minor.Build with the build number zero-padded to three digits: build 5
            // gets two zeros (1.2.005), build 42 gets one (1.2.042), and build 123 gets none
            // (1.2.123).
            string sVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major.ToString();            
            sVersion = sVersion + "." + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor + ".";            
            if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build < 100)
            {
                sVersion = sVersion + "0";
            }
            if (System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build < 10)
            {
                sVersion = sVersion + "0";
            }
            sVersion = sVersion + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();

            System.Windows.Controls.Label Label_DravaVik = new System.Windows.Controls.Label();
            Label_DravaVik.Content = sVersion;
            Label_DravaVik.Height = 30/DPI;
            Label_DravaVik.Width  = 98/DPI;            
            Label_DravaVik.Foreground = System.Windows.Media.Brushes.White;
            // Above DPI 1 the font drops to a fixed 9 rather than being divided by DPI; at 1 or
            // below it stays 12.
            if (DPI > 1)
            {
                Label_DravaVik.FontSize = 9;
            }
            else
            {
                Label_DravaVik.FontSize = 12;
            }
            Label_DravaVik.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Information.Children.Add(Label_DravaVik);
            Canvas.SetTop(Label_DravaVik, 102 / DPI);
            Canvas.SetLeft(Label_DravaVik, 420 / DPI);

            System.Windows.Controls.Label Label_Webside = new System.Windows.Controls.Label();
            Label_Webside.Content = "http://www.vendor.example/";
            Label_Webside.Height = 30/DPI;
            Label_Webside.Width = 150/DPI;
            Label_Webside.Cursor = System.Windows.Input.Cursors.Hand;
            Label_Webside.MouseDown += new MouseButtonEventHandler(Webside_MouseDown);
            Label_Webside.Foreground = System.Windows.Media.Brushes.White;
            if (DPI > 1)
            {
                Label_Webside.FontSize = 10;
            }
            else
            {
                Label_Webside.FontSize = 12;
            }
            Label_Webside.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Information.Children.Add(Label_Webside);
            Canvas.SetTop(Label_Webside, 157 / DPI);
            Canvas.SetLeft(Label_Webside, 356 / DPI);

            // A row of underscores placed one unit below the website label with the same width,
            // drawing an underline; it also opens the site on click, so the whole underlined area
            // responds.
            System.Windows.Controls.Label Label_Webside_Line = new System.Windows.Controls.Label();
            Label_Webside_Line.Content = "________________________________";
            Label_Webside_Line.Height = 30/DPI;
            Label_Webside_Line.Width = 150/DPI;
            Label_Webside_Line.Cursor = System.Windows.Input.Cursors.Hand;
            Label_Webside_Line.MouseDown += new MouseButtonEventHandler(Webside_MouseDown);
            Label_Webside_Line.Foreground = System.Windows.Media.Brushes.White;
            if (DPI > 1)
            {
                Label_Webside_Line.FontSize = 10; 
            }
            else
            {
                Label_Webside_Line.FontSize = 12;
            }
            Label_Webside_Line.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Information.Children.Add(Label_Webside_Line);
            Canvas.SetTop(Label_Webside_Line, 158 / DPI);
            Canvas.SetLeft(Label_Webside_Line, 356 / DPI);

            ContextMenuStrip ms_Context = (ContextMenuStrip)System.Windows.Application.Current.MainWindow.FindResource("m_contextMenu");
            // Disables items from index 1 up to Count - 3, leaving the first item and the last two
            // enabled; with 6 items, indices 1 to 3 are disabled, and with fewer than 4 items none
            // are. Button_Close_MouseUp enables the same range.
            for (int Array_Count = 1; Array_Count < ms_Context.Items.Count - 2; Array_Count++)
            {
                ms_Context.Items[Array_Count].Enabled = false;
            }
        }        
        #endregion

        #region MouseEvent

        /// <summary>
        /// Opens the website through Class_GoogleChrome; any exception is written to the console
        /// and swallowed, so a failed launch leaves the window as it is.
        /// </summary>
        void Webside_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Class.Class_GoogleChrome.Open_WebSide("http://www.vendor.example/");
            }
            catch (Exception exc)
            {
                System.Console.WriteLine("About Webside_MouseDown ex : " + exc.Message);
            }
        }


        /// <summary>
        /// Also reached from About_Close with null arguments, which works because neither argument
        /// is read. Restores the default image, re-enables the menu range disabled in About_Init,
        /// hides the main window's rectangle2, then closes.
        /// </summary>
        private void Button_Close_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default)" + ".png"));
            ContextMenuStrip ms_Context = (ContextMenuStrip)System.Windows.Application.Current.MainWindow.FindResource("m_contextMenu");
            for (int Array_Count = 1; Array_Count < ms_Context.Items.Count - 2; Array_Count++)
            {
                ms_Context.Items[Array_Count].Enabled = true;
            }
            rectangle2.Visibility =System.Windows.Visibility.Hidden;
            this.Close();
        }
        /// <summary>
        /// These handlers swap the close image: mouse down shows the pressed image, leave restores
        /// the default, and enter shows the hover image.
        /// </summary>
        private void Button_Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(down)" + ".png"));
        }
        private void Button_Close_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default)" + ".png"));
        }
        private void Button_Close_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(over)" + ".png"));
        }

        #endregion

    }
}
