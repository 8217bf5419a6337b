/*
 * Checks internet reachability by pinging a fixed list of hosts in turn, with a one-second timeout
 * each, and stops at the first reply. WebConnectMsg runs that check. On failure it positions and
 * shows a message box, sets the main window's slide button and rectangle2 from the iShowCount
 * resource, and returns false. ConnectWebSide_Show_Msg builds the failure text and a Yes button
 * into a given canvas and hands the button back through its ref parameter, so the caller can
 * attach handlers.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;


namespace DRAVAVIK.Class
{
    class ClassWebConnect
    {
        public ClassWebConnect()
        {
        }

        /// <summary>
        /// Finalizer forces a generation-1 collection and waits for pending finalizers.
        /// </summary>
        ~ClassWebConnect()
        {
            GC.Collect(1);
            GC.WaitForPendingFinalizers();
        }

        #region Check_Web_Connect
        /*------------------ 
        /  Check Connect Web
         ----------------*/
        private Boolean CheckConnectWeb()
        {
            // Stays false unless some host answers; if all three pings fail or throw, false is
            // returned.
            Boolean Connect_status = false;
            List<string> ConnectWebSideList = new List<string>();
            ConnectWebSideList.Add("tw.vendor.example");
            ConnectWebSideList.Add("tw.yahoo.com");
            ConnectWebSideList.Add("www.google.com.tw");
            // Hosts are tried in list order, so a reply from the first host ends the loop after
            // one ping.
            for (int i = 0; i < ConnectWebSideList.Count; i++)
            {
                Connect_status = ConnectWebSide(ConnectWebSideList[i]);
                if (Connect_status == true)
                {
                    Connect_status = true;
                    break;
                }
            }
            return Connect_status;
        }

        public Boolean WebConnectMsg()
        {
            Boolean Connect_status = false;
            Connect_status = CheckConnectWeb();
            if (Connect_status == true)
            {
                return true;
            }
            else
            {
                // On failure the box is created, centred horizontally and made visible, and the
                // caller still receives false.
                PELRAVELMessageBox MessageBox = null;
                MessageBox = new PELRAVELMessageBox(3);
                DRAVAVIK.Animation.ClassMouseOver ClassBtmOver = new DRAVAVIK.Animation.ClassMouseOver();
                double DPI = ClassBtmOver.DPIGet();
                var left = System.Windows.Forms.SystemInformation.WorkingArea.Left / DPI;
                var right = System.Windows.Forms.SystemInformation.WorkingArea.Right / DPI;
                // Worked example: with DPI 1 and a working area from 0 to 1920, the left position
                // is (1920 - 754) / 2 = 583. The width is already divided by DPI.
                Canvas.SetLeft(MessageBox, ((right - left) - (684 / DPI + 70 / DPI)) / 2);

                // A count of zero or less hides the slide button and makes rectangle2 transparent;
                // any positive count shows the button and fills rectangle2 gray. The cast expects
                // the resource to hold a boxed int.
                int iShowCount = (int)Application.Current.MainWindow.Resources["iShowCount"];
                SlideButton SlideButton_ = (SlideButton)System.Windows.Application.Current.MainWindow.FindResource("SlideButton");
                System.Windows.Shapes.Rectangle rectangle2 = (System.Windows.Shapes.Rectangle)System.Windows.Application.Current.MainWindow.FindResource("rectangle2");
                if (iShowCount <= 0)
                {
                    SlideButton_.Visibility = Visibility.Hidden;
                    rectangle2.Fill = System.Windows.Media.Brushes.Transparent;
                }
                else
                {
                    SlideButton_.Visibility = Visibility.Visible;
                    rectangle2.Fill = System.Windows.Media.Brushes.Gray;
                }
                // Vertical offset of 250 divided by DPI, so about 166.7 at DPI 1.5.
                MessageBox.Top = 250 / DPI;
                MessageBox.Visibility = Visibility.Visible;
                return false;
            }
        }

        private Boolean ConnectWebSide(string Webside)
        {
            System.Net.NetworkInformation.Ping myPing = new System.Net.NetworkInformation.Ping();
            try
            {
                // The timeout is in milliseconds, here 1000. A host that answers slower counts as
                // unreachable, and the next host is tried.
                PingReply reply = myPing.Send(Webside, 1000);
                // Any status other than Success, such as a timeout, falls through to the final
                // false.
                if (System.Net.NetworkInformation.IPStatus.Success == reply.Status)
                {
                    return true;
                }
            }
            catch (Exception exc)
            {
                // Exceptions from Send, such as a host name that cannot be resolved, are logged
                // and count as unreachable.
                Console.WriteLine("ConnectWebSide ex :" + exc.Message);
                return false;
            }            
            finally
            {
                // Runs on every path, including both returns above.
                myPing.Dispose();
            }
            return false;
        }

        /// <summary>
        /// Each call adds one new canvas to Messagebox, so calling it twice stacks two copies. The
        /// incoming button value is never read; it is replaced by the new Yes button.
        /// </summary>
        public void ConnectWebSide_Show_Msg(ref System.Windows.Controls.Canvas Messagebox, ref ImageButton Image_ConnectWebSide)
        {            
            Canvas canvas1 = new Canvas();
            Class_Lang ClassLangChoose = new Class_Lang();
            DRAVAVIK.Animation.ClassMouseOver ClassBtmOver = new DRAVAVIK.Animation.ClassMouseOver();
            double DPI = ClassBtmOver.DPIGet(); ClassBtmOver = null;
           
            System.Windows.Controls.Label Label_ConnectWebSide = new System.Windows.Controls.Label();
            Label_ConnectWebSide.Content = ClassLangChoose.sLangGetString("IDS_ConnectFailMsg");
            // The label's size and the button's 120 by 24 are fixed, while their positions are
            // divided by DPI.
            Label_ConnectWebSide.Height = 30;
            Label_ConnectWebSide.Width = 507;
            System.Windows.Media.SolidColorBrush Fontcolorbrush = new System.Windows.Media.SolidColorBrush();
            Fontcolorbrush.Color = System.Windows.Media.Color.FromArgb(255, 112, 112, 112);
            Label_ConnectWebSide.Foreground = Fontcolorbrush;
            Label_ConnectWebSide.FontSize = 14;
            Label_ConnectWebSide.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(500);
            Label_ConnectWebSide.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            Label_ConnectWebSide.FontFamily = new System.Windows.Media.FontFamily("Arial");
            canvas1.Children.Add(Label_ConnectWebSide);
            Canvas.SetTop(Label_ConnectWebSide, 51 / DPI);
            Canvas.SetLeft(Label_ConnectWebSide, 100 / DPI);

            Image_ConnectWebSide = new ImageButton(ClassLangChoose.sLangGetString("IDS_Yes"), 120, 24);
            canvas1.Children.Add(Image_ConnectWebSide);
            Canvas.SetTop(Image_ConnectWebSide, 100 / DPI);
            Canvas.SetLeft(Image_ConnectWebSide, 520 / DPI);

            Canvas.SetLeft(canvas1, 0);
            Canvas.SetTop(canvas1, 0);

            Messagebox.Children.Add(canvas1);
        }
        #endregion
    }
}
