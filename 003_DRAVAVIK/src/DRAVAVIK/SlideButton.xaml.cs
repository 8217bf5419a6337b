/*
 * Builds a vertical strip of image buttons on the Slider canvas: leave/close, settings, an
 * optional remote-management button, and a next/back page button. Each button's art is an Image
 * whose picture SetButtonStatus picks from a button id and a state (default, over, down, disable).
 * A transparent Rectangle laid over the art takes the mouse, except the remote button, whose Image
 * takes its own events. The control shares paging and layout state with the main window through
 * its resources (iInitIndex, iVisibile, iShowCount, Canvas_Name and others), re-reading them in
 * the handlers. The remote button exists only when the OS string lacks "XP" and
 * Main_Window.bISRemoteVersion is true.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using DRAVAVIK.Animation;
using  System.Windows.Media.Imaging;
using Microsoft.Win32;
using System.ServiceProcess;
using System.Management;
namespace DRAVAVIK
{
    /// <summary>
    /// SlideButton.xaml 的互動邏輯
    /// </summary>
    public partial class SlideButton : UserControl
    {
        /// <summary>
        /// The Image fields show the button art. The Rectangle fields below are the hit areas
        /// stacked on top of them in the same canvas.
        /// </summary>
        Image Button1_Image = new Image();
        Image Button2_Image = new Image();
        Image Button3_Image = new Image();
        Image Button4_Image = new Image();
        Image ButtonRemote_Image = new Image();
        Rectangle Button1 = new Rectangle();
        Rectangle Button2 = new Rectangle();
        Rectangle Button3 = new Rectangle();
        Rectangle Button4 = new Rectangle();
        /// <summary>
        /// The settings window opened by the last settings click. It is closed and replaced on each
        /// new click.
        /// </summary>
        Setting Setting;
        /// <summary>
        /// iShowCount, iInitIndex and iVisibile are local copies of main-window resources. Each
        /// handler refreshes the ones it uses before deciding anything.
        /// </summary>
        int iShowCount;
        int iInitIndex;
        int iVisibile;
        int iMovingIndex = -1;
        ClassNextPage Next_Page;
        private Class_Lang Lang = new Class_Lang();
        /// <summary>
        /// SetButtonStatus reads this to choose the settings art, so it must be set before the
        /// first SetButtonStatus call in the constructor.
        /// </summary>
        bool bISRemoteversion = false;
        public SlideButton()
        {

            InitializeComponent();
            Common oCommon = new Common();
            string sOsInfo = oCommon.getOSInfo();
            bool NotRemote_btn = false; ;
            // An OS string containing "XP" suppresses the remote button, the same as a non-remote
            // version does.
            if (sOsInfo.IndexOf("XP") > -1)//if window XP
            {
                NotRemote_btn = true;
            }
            bISRemoteversion = Main_Window.bISRemoteVersion;
            if (!bISRemoteversion)
            {
                NotRemote_btn = true;
            }
            // FindResource throws if the key is missing, so the main window must define iInitIndex
            // before this control is built.
            iInitIndex = (int)Application.Current.MainWindow.FindResource("iInitIndex");
            //Button1
            Slider.Children.Add(Button1_Image);
            // A transparent fill, unlike a null fill, is hit-testable in WPF, so the invisible
            // rectangle still receives mouse events.
            Button1.Fill = Brushes.Transparent; 
            // The Button1 handlers are shared with the remote image; this name is how they tell
            // the leave rectangle apart.
            Button1.Name = "rectbtn_Leave";         
           SetButtonStatus((int)ST_MemberShip.ST_Close,(int)ST_Status.ST_Default);
            Button1.Cursor = Cursors.Hand; //set Default Cursors
            Button1.ToolTip = Lang.sLangGetString("IDS_SlideButton1");
            Button1.MouseLeftButtonDown += new MouseButtonEventHandler(Button1_MouseDown);
            Button1.MouseLeftButtonUp += new MouseButtonEventHandler(Button1_MouseUp);
            Button1.MouseEnter += new MouseEventHandler(Button1_MouseEnter);
            Button1.MouseLeave += new MouseEventHandler(Button1_MouseLeave);
            Slider.Children.Add(Button1);

            //Button2
            Slider.Children.Add(Button2_Image);
            Button2.Fill = Brushes.Transparent;
           
            SetButtonStatus((int)ST_MemberShip.ST_Setting, (int)ST_Status.ST_Default);
            Button2.Cursor = Cursors.Hand; //set Default Cursors
            Button2.ToolTip = Lang.sLangGetString("IDS_SlideButton2");
            Button2.MouseLeftButtonDown += new MouseButtonEventHandler(Button2_MouseDown);
            Button2.MouseLeftButtonUp += new MouseButtonEventHandler(Button2_MouseUp);
            Button2.MouseEnter += new MouseEventHandler(Button2_MouseEnter);
            Button2.MouseLeave += new MouseEventHandler(Button2_MouseLeave);
            Slider.Children.Add(Button2);

            //Button4
            Slider.Children.Add(Button4_Image);
            Button4.Fill = Brushes.Transparent;
            SetButtonStatus((int)ST_MemberShip.ST_BtofP, (int)ST_Status.ST_Default);
         
            Button4.Cursor = Cursors.Hand; //set Default Cursors
            Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton3");
            Button4.MouseLeftButtonDown += new MouseButtonEventHandler(Button4_MouseDown);
            Button4.MouseLeftButtonUp += new MouseButtonEventHandler(Button4_MouseUp);
            Button4.MouseEnter += new MouseEventHandler(Button4_MouseEnter);
            Button4.MouseLeave += new MouseEventHandler(Button4_MouseLeave);
            Slider.Children.Add(Button4);
            // Every size and offset below is divided by this DPI value. For example, at 1.5 the
            // 66-wide images become 44 and the 40-high close button becomes about 26.7.
            ClassMouseOver MouseOverStatus = new ClassMouseOver();
            double DPIStatus = MouseOverStatus.DPIGet();
            MouseOverStatus = null;
           
            // The 25-wide rectangle sits at left 41, so it covers only the right strip, 41 to 66,
            // of the 66-wide image.
            Button1.Height = 40 / DPIStatus;
            Button1.Width = 25 / DPIStatus;
            Button1_Image.Height = 40 / DPIStatus;
            Button1_Image.Width = 66 / DPIStatus;
            // Without the remote button, settings is 70 high and fills 39..109. With it, settings
            // is 35 high (39..74) and the remote image takes 74..109. Either way the page button
            // starts at 109.
            if (NotRemote_btn)
            {
                Button2.Height = 70 / DPIStatus;
                Button2.Width = 25 / DPIStatus;
				Button2_Image.Height = 70 / DPIStatus;
            Button2_Image.Width = 66 / DPIStatus;
            }
            else
            {
                Button2.Height = 35 / DPIStatus;
                Button2.Width = 25 / DPIStatus;
				Button2_Image.Height = 35 / DPIStatus;
            Button2_Image.Width = 66 / DPIStatus;
                //Remote_Control
                ButtonRemote_Image.Height = 35 / DPIStatus;
                ButtonRemote_Image.Width = 66 / DPIStatus;
                ButtonRemote_Image.Name = "imgbtn_Remote";
                ButtonRemote_Image.Cursor = Cursors.Hand; //set Default Cursors
                ButtonRemote_Image.ToolTip = Lang.sLangGetString("IDS_RemoteManagement");
                Slider.Children.Add(ButtonRemote_Image);
                SetButtonStatus((int)ST_MemberShip.ST_Remote, (int)ST_Status.ST_Default);
                // These handlers are attached after the image's art is set, so loading that art
                // fires no events.
                ButtonRemote_Image.MouseLeftButtonDown += new MouseButtonEventHandler(Button1_MouseDown);
                ButtonRemote_Image.MouseLeftButtonUp += new MouseButtonEventHandler(Button1_MouseUp);
                ButtonRemote_Image.MouseEnter += new MouseEventHandler(Button1_MouseEnter);
                ButtonRemote_Image.MouseLeave += new MouseEventHandler(Button1_MouseLeave);
            }
            if (NotRemote_btn)
            {
                Button4.Height = 55 / DPIStatus;
                Button4.Width = 25 / DPIStatus;
				Button4_Image.Height = 55 / DPIStatus;
            Button4_Image.Width = 66 / DPIStatus;
            }
            else// width change to 66 height 55
            {
                Button4.Height = 55 / DPIStatus;
                Button4.Width = 66 / DPIStatus;
            Button4_Image.Height = 55 / DPIStatus;
            Button4_Image.Width = 66 / DPIStatus;
            }
            Canvas.SetLeft(Button1, 41 / DPIStatus); Canvas.SetTop(Button1, -1);
            Canvas.SetLeft(Button1_Image, 0); Canvas.SetTop(Button1_Image, 0);

            Canvas.SetLeft(Button2, 41 / DPIStatus); Canvas.SetTop(Button2, 39 / DPIStatus);
            Canvas.SetLeft(Button2_Image, 0); Canvas.SetTop(Button2_Image, 39 / DPIStatus);

            if (!NotRemote_btn)
            {
                
                Canvas.SetLeft(ButtonRemote_Image, 0); Canvas.SetTop(ButtonRemote_Image, 74 / DPIStatus);
            }

            Canvas.SetLeft(Button4, 41 / DPIStatus); Canvas.SetTop(Button4, 109 / DPIStatus);
            Canvas.SetLeft(Button4_Image, 0); Canvas.SetTop(Button4_Image, 109 / DPIStatus);
        }


        //
        // ~SlideButton (FinalizeImplementation Method)
        //
        // Dispose the object and clean up unmanaged resources.
        //
        ~SlideButton()
        {

            // Called from the finalizer with false, so only the disposed flag is set and no fields
            // are cleared.
            Dispose(false);
        }

        //
        // Dispose
        //
        // Release the references held by this object.
        //
        protected void Dispose(bool Diposing)
        {
            // The fields are cleared only on the first explicit Dispose(true). After that the flag
            // makes any later call do nothing.
            if (!this.isDisposed)
            {
                if (Diposing)
                {
                    Button1 = null;
                    Button2 = null;
                    Button3 = null;
                    Button4 = null;
                    Button1_Image = null;
                    Button2_Image = null;
                    Button3_Image = null;
                    Button4_Image = null;
                    //clean Setting layout
                    Setting = null;
                    ButtonRemote_Image = null;
                }
            }
            // Set whether or not references were cleared, so a finalizer run after Dispose(true)
            // clears nothing again.
            isDisposed = true;
        }


        private bool isDisposed;
        //
        // Dispose
        //
        // Release the references held by this object.
        //
        public void Dispose()
        {
            this.Dispose(true);
            // Stops the finalizer from running once the references have been released here.
            GC.SuppressFinalize(this);
        }
        private void Button1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect = null;
            // Compares the runtime type's full name, so only a sender that is exactly a Rectangle
            // reaches the leave branch. Any other sender, such as the remote image, falls through
            // to the remote branch.
            if (sender.GetType().ToString().Equals("System.Windows.Shapes.Rectangle"))
            {
                rect = sender as Rectangle;
            }
            if (rect != null && rect.Name.Equals("rectbtn_Leave"))
            {
                // The leave press hides this whole control, fades out the shared name canvas and
                // starts the leave animation, all on mouse down.
                SetButtonStatus((int)ST_MemberShip.ST_Close, (int)ST_Status.ST_Down);

                this.Visibility = Visibility.Hidden;

                Canvas Canvas_Name = (Canvas)Application.Current.MainWindow.Resources["Canvas_Name"];
                Canvas_Name.Opacity = 0;

                ClassLeave LeaveClass = new ClassLeave();//Animation
                LeaveClass.Leave_Animation();
            }
            else
            {
                // For the remote button, mouse down only changes its art; the window opens on
                // release.
                SetButtonStatus((int)ST_MemberShip.ST_Remote, (int)ST_Status.ST_Down);
            }


        }

        private void Button1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Rectangle rect = null;
            if (sender.GetType().ToString().Equals("System.Windows.Shapes.Rectangle"))
            {
                rect = sender as Rectangle;
            }
            if (rect != null && rect.Name.Equals("rectbtn_Leave"))
            {
                SetButtonStatus((int)ST_MemberShip.ST_Close, (int)ST_Status.ST_Default);

            }
            else
            {
                SetButtonStatus((int)ST_MemberShip.ST_Remote, (int)ST_Status.ST_Default);
                // Each release creates and shows a new RemoteControl window.
                new RemoteControl().Visibility = Visibility.Visible;
            }


        }
        private void Button1_MouseEnter(object sender, MouseEventArgs e)
        {
            Rectangle rect = null;
            if (sender.GetType().ToString().Equals("System.Windows.Shapes.Rectangle"))
            {
                rect = sender as Rectangle;
            }
            if (rect != null && rect.Name.Equals("rectbtn_Leave"))
            {
                // The hover state for each button follows the same split on the rectangle's name.
                SetButtonStatus((int)ST_MemberShip.ST_Close, (int)ST_Status.ST_Over);

            }
            else
            {
                SetButtonStatus((int)ST_MemberShip.ST_Remote, (int)ST_Status.ST_Over);
            }

        }
        private void Button1_MouseLeave(object sender, MouseEventArgs e)
        {
            Rectangle rect = null;
            if (sender.GetType().ToString().Equals("System.Windows.Shapes.Rectangle"))
            {
                rect = sender as Rectangle;
            }
            if (rect != null && rect.Name.Equals("rectbtn_Leave"))
            {
                SetButtonStatus((int)ST_MemberShip.ST_Close, (int)ST_Status.ST_Default);

            }
            else
            {
                SetButtonStatus((int)ST_MemberShip.ST_Remote, (int)ST_Status.ST_Default);
            }
        }


        private void Button2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SetButtonStatus((int)ST_MemberShip.ST_Setting, (int)ST_Status.ST_Down);
        }

        private void Button2_MouseUp(object sender, MouseButtonEventArgs e)
        {


            // Removes the hover image from BG if present, hides the name canvas, marks the main
            // window's Tag as "1", and restores all icons before the settings window is shown.
            SetButtonStatus((int)ST_MemberShip.ST_Setting, (int)ST_Status.ST_Default);
            Rectangle Rectangle1 = (Rectangle)Application.Current.MainWindow.FindResource("rectangle1");
            Rectangle Rectangle2 = (Rectangle)Application.Current.MainWindow.FindResource("rectangle2");
            iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
            iVisibile = (int)Application.Current.MainWindow.FindResource("iVisibile");
            iInitIndex = (int)Application.Current.MainWindow.FindResource("iInitIndex");
            Canvas BG_ALL = (Canvas)Application.Current.MainWindow.FindResource("BG_ALL");
            Canvas BG = (Canvas)Application.Current.MainWindow.FindResource("BG");
            Image imgOver = (Image)Application.Current.MainWindow.FindResource("imgBallMouseEnter");
            // IndexOf returns -1 when the image is not a child, so Remove runs only when it is
            // actually on the canvas.
            if (BG.Children.IndexOf(imgOver) >= 0)
            {
                BG.Children.Remove(imgOver);
            }
            BG = null;
            imgOver = null;
            Canvas Canvas_Name = (Canvas)Application.Current.MainWindow.Resources["Canvas_Name"];
            Canvas_Name.Opacity = 0;

            Rectangle2.Fill = Brushes.Gray;
            Application.Current.MainWindow.Tag = "1";
            using (ClassMouseOver MouseOver = new ClassMouseOver())
            {
                MouseOver.Image_Recover(true); //icon flash all icons
            }
            // Any earlier settings window is closed before a new one replaces it, so at most one
            // is held here.
            if (Rectangle2 != null)
            {
                if (this.Setting != null)
                {
                    this.Setting.Close();
                    this.Setting = null;
                }
                this.Setting = new Setting();
                this.Setting.Visibility = Visibility.Visible;


                // With n = min(iVisibile - iInitIndex, iShowCount), the width is (n + 1) * 76 plus
                // 110 when exactly one item remains, otherwise plus 70. For example, iVisibile 12,
                // iInitIndex 8, iShowCount 8 gives n = 4 and 5 * 76 + 70 = 450; iVisibile 9,
                // iInitIndex 8 gives 2 * 76 + 110 = 262.
                if ((iVisibile - iInitIndex) == 1)
                {
                    Rectangle2.Width = (((iVisibile - iInitIndex > iShowCount ? iShowCount : (iVisibile - iInitIndex)) + 1) * 76) + 110;
                }
                else
                {
                    Rectangle2.Width = (((iVisibile - iInitIndex > iShowCount ? iShowCount : (iVisibile - iInitIndex)) + 1) * 76) + 70;
                }
                Rectangle1.Width = Rectangle2.Width;
                Canvas.SetTop(Rectangle1, -43);
                Canvas.SetTop(Rectangle2, -43);

                ClassMouseOver MouseOver_object = new ClassMouseOver();
                double DPIStyle = MouseOver_object.DPIGet();
                MouseOver_object = null;
                int pAreaWidthMIN, pAreaWidthMax, pMeVer;
                double SettingLeft;
                System.Drawing.Rectangle pWorkingArea = System.Windows.Forms.SystemInformation.WorkingArea;
                pAreaWidthMIN = pWorkingArea.Left;
                System.Drawing.Rectangle pWorkingArea2 = System.Windows.Forms.SystemInformation.WorkingArea;
                pAreaWidthMax = pWorkingArea2.Right;
                // Centres the 754-wide settings window in the working area, scaled by DPI. For
                // example, at 1920 wide and DPI 1: (1920 - 754) / 1 / 2 = 583.
                SettingLeft = ((pAreaWidthMax - pAreaWidthMIN) - 754) / DPIStyle / 2;
                pMeVer = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;//Height;     
                // With a full page of 8 items, the window aligns with BG_ALL's left edge instead
                // of being centred.
                if (iShowCount == 8)
                {
                    this.Setting.Left = Canvas.GetLeft(BG_ALL);
                }
                else if (DPIStyle > 1)
                {
                    // Above 100% DPI the already-scaled centre is divided by DPI once more. For
                    // example, at 1920 wide and 1.25: 1166 / 1.25 / 2 = 466.4, then / 1.25 =
                    // 373.12.
                    Setting.Left = SettingLeft / DPIStyle;
                }
                else
                {
                    Setting.Left = SettingLeft;
                }


                // Starts above the screen so the animation below slides it in.
                Setting.Top = -400;

                DoubleAnimation An = null;
                double SettingTop = 0;
                // Chooses the animation's end value. At DPI 1 it is 107. At exactly 1.5 it is 0
                // when the working area's right edge is 800, about 83.3 (185 / 1.5 - 40) when the
                // primary screen is under 863 high, and otherwise stays 0. At any other DPI above
                // 1 it is 185 - 78 / DPI; for example, 1.25 gives 122.6.
                if (DPIStyle > 1)
                {
                    if (DPIStyle == 1.5)
                    {
                        if (pAreaWidthMax == 800)
                        {
                            SettingTop = 0;
                        }
                        else if (pMeVer < 863)
                        {
                            SettingTop = 185 / DPIStyle - 40;
                        }
                    }
                    else
                    {
                        SettingTop = 185 - 78 / DPIStyle;
                    }

                    // Five million ticks is 0.5 s.
                    An = new DoubleAnimation(SettingTop, new Duration(new TimeSpan(5000000)));  //setting Tops
                }
                else
                {
                    An = new DoubleAnimation(107, new Duration(new TimeSpan(5000000)));  //setting Tops
                }

                this.Setting.BeginAnimation(Canvas.TopProperty, An);
                this.Setting.Opacity = 1;
                Rectangle2.Visibility = Visibility.Visible;
            }
            // Set after every settings release, outside the Rectangle2 check.
            Application.Current.MainWindow.Resources["bSetting"] = true;
        }

        private void Button2_MouseEnter(object sender, MouseEventArgs e)
        {
            SetButtonStatus((int)ST_MemberShip.ST_Setting, (int)ST_Status.ST_Over);
        }

        private void Button2_MouseLeave(object sender, MouseEventArgs e)
        {
            SetButtonStatus((int)ST_MemberShip.ST_Setting, (int)ST_Status.ST_Default);
        }
        /// <summary>
        /// With bEnable true the button is enabled. Below index 8 it always shows "next"; from 8 on
        /// it shows "next" while iInitIndex + 8 is under iVisibile, otherwise "back". With bEnable
        /// false it shows the disabled back image. iVisibile is not re-read here, so it holds what
        /// the last Button2 or Button4 handler read, or 0 before any has run.
        /// </summary>
        public void NextPagebtn_image(bool bEnable)
        {
            // Returns without changing anything when there is no current Application.
            if (Application.Current == null)
            {
                return;
            }

            // Read through the Resources indexer, unlike FindResource, so only the main window's
            // own dictionary is searched.
            iInitIndex = (int)Application.Current.MainWindow.Resources["iInitIndex"];
            if (bEnable)//Button4
            {
                if (iInitIndex >= 8)
                {
                    if ((iInitIndex + 8) < iVisibile)
                    {
                        SetButtonStatus((int)ST_MemberShip.ST_BtofP, (int)ST_Status.ST_Default);
                        Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton3");
                    }
                    else
                    {
                        SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Default);
                        Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton4");
                    }
                }
                else
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP, (int)ST_Status.ST_Default);
                    Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton3");
                }

            }
            else
            {
                SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Disable);
                Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton4");
            }

        }
        private void Button4_MouseUp(object sender, MouseButtonEventArgs e)
        {

            // Eight or fewer visible items disable the button and return before any paging
            // animation runs.
            iVisibile = (int)Application.Current.MainWindow.Resources["iVisibile"];
            iInitIndex = (int)Application.Current.MainWindow.Resources["iInitIndex"];
            iShowCount = (int)Application.Current.MainWindow.Resources["iShowCount"];
            if (iVisibile <= 8)
            {
                SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Disable);
                Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton4");
                return;
            }
            else
            {
                // The art reflects where paging stands before this press. For example, iVisibile
                // 20, iShowCount 8: iInitIndex 8 gives 16 < 20, so "next" art shows; iInitIndex 16
                // gives 24 >= 20, so "back" art shows.
                if ((iInitIndex + iShowCount) >= iVisibile)
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Default);
                    Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton4");
                }
                else
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP, (int)ST_Status.ST_Default);
                    Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton3");
                }
            }

            Canvas Canvas_Name = (Canvas)Application.Current.MainWindow.Resources["Canvas_Name"];
            Canvas_Name.Opacity = 0;

            // Restores the icons with false, unlike the settings click's true, then hands the page
            // change to ClassNextPage.
            ClassMouseOver MouseOver = new ClassMouseOver();
            MouseOver.Image_Recover(false);
            MouseOver = null;
            Next_Page = new ClassNextPage();
            Next_Page.Nextpage_Animation();
        }

        private void Button4_MouseEnter(object sender, MouseEventArgs e)
        {
            iVisibile = (int)Application.Current.MainWindow.Resources["iVisibile"];
            iInitIndex = (int)Application.Current.MainWindow.Resources["iInitIndex"];
            iShowCount = (int)Application.Current.MainWindow.Resources["iShowCount"];
            // Uses the same three-way choice as mouse up but sets the hover state, and updates the
            // tooltip only in the disabled case.
            if (iVisibile <= 8)
            {
                SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Disable);
                Button4.ToolTip =  Lang.sLangGetString("IDS_SlideButton4");
            }
            else
            {
                if ((iInitIndex + iShowCount) >= iVisibile)
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Over);
                }
                else
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP, (int)ST_Status.ST_Over);
                }
            }
        }

        private void Button4_MouseLeave(object sender, MouseEventArgs e)
        {
            iVisibile = (int)Application.Current.MainWindow.Resources["iVisibile"];
            iInitIndex = (int)Application.Current.MainWindow.Resources["iInitIndex"];
            iShowCount = (int)Application.Current.MainWindow.Resources["iShowCount"];
            // Returns to default art using the same choice. The disabled art stays when eight or
            // fewer items are visible.
            if (iVisibile <= 8)
            {
                SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Disable);
                Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton4");
            }
            else
            {
                if ((iInitIndex + iShowCount) >= iVisibile)
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Default);
                }
                else
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP, (int)ST_Status.ST_Default);
                }

            }
        }

        private void Button4_MouseDown(object sender, MouseButtonEventArgs e)
        {
            iVisibile = (int)Application.Current.MainWindow.Resources["iVisibile"];
            iInitIndex = (int)Application.Current.MainWindow.Resources["iInitIndex"];
            iShowCount = (int)Application.Current.MainWindow.Resources["iShowCount"];
            // Shows the pressed art; the page change itself waits for mouse up.
            if (iVisibile <= 8)
            {
                SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Disable);
                Button4.ToolTip = Lang.sLangGetString("IDS_SlideButton4");
            }
            else
            {
                if ((iInitIndex + iShowCount) >= iVisibile)
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP_Back, (int)ST_Status.ST_Down);
                }
                else
                {
                    SetButtonStatus((int)ST_MemberShip.ST_BtofP, (int)ST_Status.ST_Down);
                }
            }
        }

        /// <summary>
        /// Builds the pack path "Image\SlideButton\{name}_({status}).png" from the two ids. For
        /// example, ST_Setting with ST_Over gives "settings_(over).png" when the remote button
        /// exists, and "NotRemote_settings_(over).png" otherwise.
        /// </summary>
        public void SetButtonStatus(int iButton, int iStatus)
        {

            string sName = "";
            string sStatus = "";

            Image Button_Image = null;
            Common oCommon = new Common();
            string sOsInfo = oCommon.getOSInfo();
            // The OS check is repeated on every call, so the settings art keeps matching the
            // layout chosen in the constructor.
            bool NotRemote_btn = false; ;
            if (sOsInfo.IndexOf("XP") > -1)//if window XP
            {
                NotRemote_btn = true;

            }
            if (!bISRemoteversion)
            {
                NotRemote_btn = true;
            }
            switch (iButton)
            {

                case (int)ST_MemberShip.ST_Close:
                    sName = "close";
                    Button_Image = Button1_Image;
                    break;
                case (int)ST_MemberShip.ST_Setting:
                    if (NotRemote_btn)
                    {
                        sName = "NotRemote_settings";
                    }
                    else
                    {
                        sName = "settings";
                    }
                    
                    Button_Image = Button2_Image;
                    break;
                case (int)ST_MemberShip.ST_ShareDisk:
                    sName = "share";
                  
                    Button_Image = Button3_Image;
                    break;
                case (int)ST_MemberShip.ST_BtofP:
                    sName = "nextpage";
                    Button_Image = Button4_Image;
                    break;
                // The next and back states share Button4_Image and differ only in file name.
                case (int)ST_MemberShip.ST_BtofP_Back:
                    sName = "nextpage_back";
                  
                    Button_Image = Button4_Image;
                    break;
                case (int)ST_MemberShip.ST_Remote:
                    sName = "remote";
                  
                    Button_Image = ButtonRemote_Image;
                    break;

            }


            switch (iStatus)
            {

                case (int)ST_Status.ST_Default:
                    sStatus = "default";
                    Button_Image.IsEnabled = true;
                    break;
                case (int)ST_Status.ST_Over:
                    sStatus = "over";
                    Button_Image.IsEnabled = true;
                    break;
                case (int)ST_Status.ST_Down:
                    sStatus = "down";
                    Button_Image.IsEnabled = true;
                    break;
                case (int)ST_Status.ST_Disable:
                    sStatus = "disable";
                    // Only the Image is disabled; where a Rectangle sits on top, the Rectangle's
                    // own enabled state is left unchanged.
                    Button_Image.IsEnabled = false;
                    break;

            }
            // If the bitmap cannot be created, the exception is swallowed and the image keeps its
            // previous art.
            try
            {
                BitmapImage oImageSource = new BitmapImage(new Uri(@"Pack://application:,,,/Image\SlideButton\" + sName + "_(" + sStatus + ").png"));
                Button_Image.Source = oImageSource;
            }
            catch (Exception) { }
        }



    }
}
