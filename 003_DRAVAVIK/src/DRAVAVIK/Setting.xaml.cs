/*
 * Builds a settings window by hand on the Switcher canvas, dividing many sizes and offsets by a
 * DPI factor, and keeps most of its state in resources of Application.Current.MainWindow. The main
 * window's MoveBalls list and its iVisibile, iShowCount and iInitIndex counters are shared through
 * those resources, and visible balls sit at the front of that list. Tab, page and scan changes all
 * go through SettingAPSwitch, which removes the old option visuals before CreateOption draws a
 * page of up to 14 balls. Device scans merge a freshly read list into MoveBalls, sync choices run
 * on a BackgroundWorker, and closing re-enables context menu items and saves settings.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Net;
using System.Windows;
using System.Windows.Media;
using System.Collections;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Windows.Threading;
using System.Diagnostics;
using DRAVAVIK.Class;
using System.ComponentModel;

namespace DRAVAVIK
{
    /// <summary> 
    /// Setting.xaml 的互動邏輯 
    /// </summary> 
    public partial class Setting : Window
    {
        private Label TempLabel;
        /// <summary>
        /// Holds the five SwitchOnOff controls in creation order, with ids "0" to "4" bound to
        /// bSetting_1 to bSetting_5.
        /// </summary>
        private ArrayList Switchers = new ArrayList();
        /// <summary>
        /// After CreateOption or ScanMoveBalls_Compare reloads it, this is the same ArrayList
        /// instance as the main window's "MoveBalls" resource, so swaps and removals here change
        /// the main window's list directly; the later writes to Resources store that same reference
        /// again.
        /// </summary>
        private ArrayList MoveBalls = new ArrayList();
        /// <summary>
        /// Visuals of the option pages, appended in pairs by CreateOption: an Image checkbox at
        /// each even index and its Label at the next odd index. SettingAPSwitch relies on that
        /// pairing when it casts each entry by index parity.
        /// </summary>
        private ArrayList Options = new ArrayList();
        private System.Windows.Controls.Image Button_Close = new System.Windows.Controls.Image();
        private System.Windows.Controls.Image Button_PELRAVELUtility = new System.Windows.Controls.Image();
        private System.Windows.Controls.Image Button_OtherUtility = new System.Windows.Controls.Image();
        private Rectangle rectangle1;
        private Rectangle rectangle2;
        /// <summary>
        /// Setting flags read from main window resources in the constructor; the first five set the
        /// initial state of the five switches and the fifth also decides Topmost.
        /// </summary>
        private bool bSetting_1;
        private bool bSetting_2;
        private bool bSetting_3;
        private bool bSetting_4;
        private bool bSetting_5;
        private bool bSetting_6;
        /// <summary>
        /// Keeps bSetting_6 as it was when the window opened.
        /// </summary>
        private bool bTempSetting6;
        private System.Windows.Controls.Image RemoteControlLight = new System.Windows.Controls.Image();
        private System.Windows.Controls.Label RemoteControlStatus = new System.Windows.Controls.Label();
        private System.Windows.Controls.Image RemoteControlInfo = new System.Windows.Controls.Image();
        private PELRAVELMessageBox PELRAVELMessageBox;
        private System.Windows.Forms.ContextMenuStrip m_contextMenu;
        /// <summary>
        /// Started by the constructor with a one-second interval and stopped in
        /// Button_Close_MouseUp.
        /// </summary>
        private DispatcherTimer T_ShowNowStatus = new DispatcherTimer();
        /// <summary>
        /// Selects which balls the option area lists: 0 means type "PELRAVEL" and 1 means "Other".
        /// The default 0 matches the PELRAVEL tab being drawn as selected.
        /// </summary>
        private int iUtility;
        /// <summary>
        /// These three are local copies of the main window's "iShowCount", "iVisibile" and
        /// "iInitIndex" resources. They are reloaded before use and written back after a change, so
        /// the resources remain the values both windows go by.
        /// </summary>
        private int iShowCount;
        private int iVisibile;
        private int iInitIndex;
        private Class_Lang Lang = new Class_Lang();
        private SwitchOnOff SplashtopSwitch;
        private System.Windows.Controls.Image imgbrowser;
        private System.Windows.Controls.Image Image_SyncContacts = new System.Windows.Controls.Image();
        private System.Windows.Controls.Image Image_SyncCalendar = new System.Windows.Controls.Image();
        private System.Windows.Controls.Image Image_SyncMyFavorite = new System.Windows.Controls.Image();
        private System.Windows.Controls.Image Image_Sync = new System.Windows.Controls.Image();
        private System.Windows.Controls.Image Image_Device_Check = new System.Windows.Controls.Image();
        private System.Windows.Controls.TextBox txbCloudPath = new System.Windows.Controls.TextBox();
        private ClassPELRAVELShared PELRAVELShared = new ClassPELRAVELShared();
        /// <summary>
        /// Starts at 3 to match the initial "IDS_SyncOption3" text of Label_SelectSyncMode; the
        /// menu labels carry Tags "1" to "3" that set this value.
        /// </summary>
        private int iSyncOption = 3;
        private System.Windows.Controls.StackPanel stackPanel_Select;
        private System.Windows.Controls.Label labSelectCloud;
        private Class.Class_MulitCloud MulitCloud;
        private System.Windows.Shapes.Rectangle rectBG;
        private System.Windows.Controls.Image imgstackPanelBG;

        private ArrayList ConnectedIPs = new ArrayList();
        /// <summary>
        /// Counts balls added by the most recent scan; ScanNewDeviceAP resets it before each
        /// comparison. Being static, it can be read without a Setting instance.
        /// </summary>
        public static int iScan_Device = 0;
        private bool bISRemote;
        /// <summary>
        /// True while the sync-mode drop-down canvas is on Switcher; ShowHideSyncMenu flips it on
        /// every call.
        /// </summary>
        private bool bShowSyncMenu = false;
        private int iPage;
        /// <summary>
        /// Fourteen options per page, laid out by CreateOption as two columns of seven rows.
        /// </summary>
        private int iPageSize = 14;
        private System.Windows.Controls.Image PageLeftButton;
        private System.Windows.Controls.Image PageRightButton;
        private System.Windows.Controls.Grid PageGrid = new System.Windows.Controls.Grid();
        /// <summary>
        /// One comma-prefixed token per checked sync box, such as ",SyncContacts"; an empty string
        /// means nothing is selected.
        /// </summary>
        private string sSync_Selected = "";
        #region Dispose
        /// <summary>
        /// Set by either Dispose path so the field clearing runs at most once.
        /// </summary>
        private bool isDisposed;
        /// <summary>
        /// The finalizer passes false, which only marks the object disposed and leaves the fields
        /// alone.
        /// </summary>
        ~Setting()
        {
            this.Dispose(false);
        }
        /// <summary>
        /// With Diposing true every listed reference field is set to null; the flag is set
        /// afterwards in both cases, so a second call does nothing.
        /// </summary>
        protected void Dispose(bool Diposing)
        {
            if (!isDisposed)
            {
                if (Diposing)
                {
                    Switchers = null;
                    MoveBalls = null;
                    Options = null;
                    Button_Close = null;
                    Button_PELRAVELUtility = null;
                    Button_OtherUtility = null;
                    TempLabel = null;
                    rectangle1 = null;
                    rectangle2 = null;
                    RemoteControlLight = null;
                    RemoteControlStatus = null;
                    RemoteControlInfo = null;
                    PELRAVELMessageBox = null;
                    m_contextMenu = null;
                    T_ShowNowStatus = null;
                    imgbrowser = null;
                    txbCloudPath = null;
                    stackPanel_Select = null;
                    labSelectCloud = null;
                    MulitCloud = null;
                    imgstackPanelBG = null;
                    rectBG = null;
                }
            }
            isDisposed = true;
        }
        /// <summary>
        /// Public entry point: clears the references and tells the garbage collector the finalizer
        /// no longer needs to run.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        /// <summary>
        /// The layout depends on bISRemote, read once from Main_Window.bISRemoteVersion: the remote
        /// layout adds the cloud section and the info button and packs the five setting rows
        /// tighter. Steps run in a fixed order: context menu items are disabled, settings are read,
        /// fixed controls are placed, CreateOption draws the first option page, then the sync area
        /// and the display-change handler are set up. Any resource key missing from the main window
        /// makes FindResource throw.
        /// </summary>
        public Setting()
        {
            InitializeComponent();
            this.Topmost = true;
            this.ShowInTaskbar = false;
            // iHeightGap is the vertical step between the five setting rows and LeftMargin their
            // left offset before DPI scaling. Example: without remote the third label sits at 97 +
            // 45 * 2 = 187; with remote it sits at 179 + 28 * 2 = 235.
            int iHeightGap = 0;
            int NormalFont = 10;
            int LeftMargin = 0;
            string SELECTEDCLOUD = "", sCloudPath = "";
            bISRemote = Main_Window.bISRemoteVersion;
            if (!bISRemote)
            {
                iHeightGap = 45;
                LeftMargin = 28;
            }
            else
            {

                iHeightGap = 28;
                LeftMargin = 38;
            }
            Animation.ClassMouseOver mouseover = new Animation.ClassMouseOver();
            // DPI is the scale factor from ClassMouseOver; at 1 nothing shrinks, above 1 most
            // widths and left offsets are divided by it while many heights and tops are not.
            // Example: at 1.25 the 98-wide tab buttons become 78.4 wide and the OtherUtility tab
            // moves from 522 to 417.6.
            double DPI = mouseover.DPIGet(); mouseover = null;


            // Items from index 1 up to Count - 3 are disabled while this window is open, leaving
            // the first item and the last two usable. Button_Close_MouseUp re-enables the same
            // range, so both loops must keep matching bounds. Example: with 6 items, indices 1, 2
            // and 3 are disabled.
            m_contextMenu = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");
            for (int y = 1; y < m_contextMenu.Items.Count - 2; y++)
            {
                m_contextMenu.Items[y].Enabled = false;
            }
            // Each resource must hold a bool, otherwise the unboxing cast throws.
            bSetting_1 = (bool)Application.Current.MainWindow.FindResource("bSetting_1");
            bSetting_2 = (bool)Application.Current.MainWindow.FindResource("bSetting_2");
            bSetting_3 = (bool)Application.Current.MainWindow.FindResource("bSetting_3");
            bSetting_4 = (bool)Application.Current.MainWindow.FindResource("bSetting_4");
            bSetting_5 = (bool)Application.Current.MainWindow.FindResource("bSetting_5");
            bSetting_6 = (bool)Application.Current.MainWindow.FindResource("bSetting_6");
            bTempSetting6 = bSetting_6;
            // Topmost follows the fifth setting, replacing the true set right after
            // InitializeComponent.
            this.Topmost = bSetting_5;
            ImageBrush BG = null;
            // The background image differs between the two layouts because the remote one has the
            // cloud area and extra rows.
            if (!bISRemote)
                BG = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Setting_BG_NoRemote.png")));
            else
                BG = new ImageBrush(new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Setting_BG.png")));
            Switcher.Background = BG;

            SwitchOnOff Switch = null;
            #region Close
            // The close button sits at the top right of the canvas.
            Button_Close.Width = 42 / DPI;
            Button_Close.Height = 43 / DPI;
            ImageSource TempImgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png"));
            Button_Close.Source = TempImgSource;
            Button_Close.Cursor = Cursors.Hand;
            Button_Close.MouseEnter += new MouseEventHandler(Button_Close_MouseEnter);
            Button_Close.MouseLeave += new MouseEventHandler(Button_Close_MouseLeave);
            Button_Close.MouseDown += new MouseButtonEventHandler(Button_Close_MouseDown);
            Button_Close.MouseUp += new MouseButtonEventHandler(Button_Close_MouseUp);
            Button_Close.Name = "Setting_Exit";
            Switcher.Children.Add(Button_Close);
            // At DPI above 1 the window and Switcher widths shrink by the same factor, and the 669
            // offset is divided too so the button stays inside the narrower canvas. Example at DPI
            // 1.5: 669 / 1.5 = 446.
            if (DPI > 1) { this.Width = this.Width / DPI; Switcher.Width = Switcher.Width / DPI; Canvas.SetLeft(Button_Close, 669 / DPI); }
            else { Canvas.SetLeft(Button_Close, 669); }

            Canvas.SetTop(Button_Close, 1);


            #endregion
            #region PELRAVELUtility
            // The PELRAVEL tab starts selected: its down image and Tag "1" match iUtility's
            // default 0, and the tab handlers use Tag "1" to ignore hover and clicks on the tab
            // that is already selected.
            Button_PELRAVELUtility.Width = 98 / DPI;
            Button_PELRAVELUtility.Height = 35;
            TempImgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PELRAVELUtilities_(down).png"));
            Button_PELRAVELUtility.Source = TempImgSource;
            Button_PELRAVELUtility.Cursor = Cursors.Hand;
            Button_PELRAVELUtility.Tag = "1";
            Button_PELRAVELUtility.MouseEnter += new MouseEventHandler(Button_PELRAVELUtility_MouseEnter);
            Button_PELRAVELUtility.MouseLeave += new MouseEventHandler(Button_PELRAVELUtility_MouseLeave);
            Button_PELRAVELUtility.MouseDown += new MouseButtonEventHandler(Button_PELRAVELUtility_MouseDown);
            Button_PELRAVELUtility.MouseUp += new MouseButtonEventHandler(Button_PELRAVELUtility_MouseUp);
            Button_PELRAVELUtility.Name = "Setting_PELRAVELUtility";
            Switcher.Children.Add(Button_PELRAVELUtility);
            Canvas.SetLeft(Button_PELRAVELUtility, 424 / DPI);
            Canvas.SetTop(Button_PELRAVELUtility, 60);
            #endregion
            #region OtherUtility
            // The Other tab starts unselected with Tag "0", so its hover and click handlers are
            // active.
            Button_OtherUtility.Width = 98 / DPI;
            Button_OtherUtility.Height = 35;
            TempImgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\OtherUtilities_(default).png"));
            Button_OtherUtility.Source = TempImgSource;
            Button_OtherUtility.Cursor = Cursors.Hand;
            Button_OtherUtility.Tag = "0";
            Button_OtherUtility.MouseEnter += new MouseEventHandler(Button_OtherUtility_MouseEnter);
            Button_OtherUtility.MouseLeave += new MouseEventHandler(Button_OtherUtility_MouseLeave);
            Button_OtherUtility.MouseDown += new MouseButtonEventHandler(Button_OtherUtility_MouseDown);
            Button_OtherUtility.MouseUp += new MouseButtonEventHandler(Button_OtherUtility_MouseUp);
            Button_OtherUtility.Name = "Setting_OtherUtility";
            Switcher.Children.Add(Button_OtherUtility);
            Canvas.SetLeft(Button_OtherUtility, 522 / DPI);
            Canvas.SetTop(Button_OtherUtility, 60);
            #endregion
            #region DeviceScan
            // The scan itself runs from the PreviewMouseUp handler, which blocks until the
            // external scanner exits.
            Image_Device_Check.Width = 68 / DPI;
            Image_Device_Check.Height = 26;
            Image_Device_Check.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\DeviceScan_(default).png"));
            Image_Device_Check.Cursor = Cursors.Hand;
            Image_Device_Check.MouseEnter += new MouseEventHandler(Image_Device_Check_MouseEnter);
            Image_Device_Check.MouseLeave += new MouseEventHandler(Image_Device_Check_MouseLeave);
            Image_Device_Check.PreviewMouseDown += new MouseButtonEventHandler(Image_Device_Check_PreviewMouseDown);
            Image_Device_Check.PreviewMouseUp += new MouseButtonEventHandler(Image_Device_Check_PreviewMouseUp);
            Switcher.Children.Add(Image_Device_Check);
            Canvas.SetLeft(Image_Device_Check, 620 / DPI);
            Canvas.SetTop(Image_Device_Check, 64);
            #endregion
            #region Cloud
            // The cloud section exists only in the remote layout, so labSelectCloud,
            // stackPanel_Select, rectBG, imgstackPanelBG, imgbrowser and MulitCloud stay null
            // otherwise, and the handlers that use them are wired only here. LoadDefauleFolder
            // runs before LoadCloudSyncData, which fills the selected cloud name and its path
            // through the ref locals.
            if (bISRemote)
            {
                MulitCloud = new Class.Class_MulitCloud();
                MulitCloud.LoadDefauleFolder();
                MulitCloud.LoadCloudSyncData(ref SELECTEDCLOUD, ref sCloudPath);



                TempLabel = new Label();
                TempLabel.Content = Lang.sLangGetString("IDS_MulitCloudTitle");//雲端儲存同步功能
                if (DPI > 1)
                    TempLabel.FontSize = NormalFont;
                else
                    TempLabel.FontSize = 13;
                TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
                TempLabel.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 162, 255));
                TempLabel.Height = 25 / DPI;
                TempLabel.Width = 102 + 10 / DPI;
                TempLabel.FontWeight = FontWeights.Bold;
                this.Switcher.Children.Add(TempLabel);
                Canvas.SetLeft(TempLabel, 30 / DPI);
                // Tops written as 66 - 3 / DPI subtract a DPI-scaled 3 from an unscaled base,
                // since division binds first. Example: DPI 1 gives 63 and DPI 1.5 gives 64.
                Canvas.SetTop(TempLabel, 66 - 3 / DPI);


                TempLabel = new Label();
                TempLabel.Content = Lang.sLangGetString("IDS_CloudSpace");


                if (DPI > 1)
                    TempLabel.FontSize = NormalFont;
                else
                    TempLabel.FontSize = 12;
                TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
                TempLabel.Foreground = System.Windows.Media.Brushes.White;
                TempLabel.Height = 23 / DPI;
                TempLabel.Width = 102 / DPI;
                this.Switcher.Children.Add(TempLabel);
                Canvas.SetLeft(TempLabel, 38 / DPI);
                Canvas.SetTop(TempLabel, 96 - 3 / DPI);

                TempLabel = new Label();
                TempLabel.Content = Lang.sLangGetString("IDS_CloudSyncPath");
                if (DPI > 1)
                    TempLabel.FontSize = NormalFont;
                else
                    TempLabel.FontSize = 12;
                TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
                TempLabel.Foreground = System.Windows.Media.Brushes.White;
                TempLabel.Height = 23 / DPI;
                TempLabel.Width = 102 / DPI;
                this.Switcher.Children.Add(TempLabel);
                Canvas.SetLeft(TempLabel, 38 / DPI);
                Canvas.SetTop(TempLabel, 125 - 3 / DPI);

                // not_popup is reused: first as the box background behind labSelectCloud, later as
                // the drop-down arrow. The arrow handlers tell the two apart by Name.
                System.Windows.Controls.Image not_popup = new Image();
                not_popup.Width = 96;
                not_popup.Height = 25;
                not_popup.Name = "imgselect";
                not_popup.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_Mulit_bg.png"));
                Switcher.Children.Add(not_popup);
                Canvas.SetLeft(not_popup, 137 / DPI);
                Canvas.SetTop(not_popup, 91 / DPI);

                // Shows the chosen cloud name; a cloud pick updates it, and the browse path saves
                // its text as the cloud name.
                labSelectCloud = new Label();
                labSelectCloud.Content = SELECTEDCLOUD;
                if (DPI > 1)
                    labSelectCloud.FontSize = NormalFont;
                else
                    labSelectCloud.FontSize = 12;
                labSelectCloud.FontFamily = new System.Windows.Media.FontFamily("Arial");
                labSelectCloud.Foreground = System.Windows.Media.Brushes.White;
                labSelectCloud.Height = 24 / DPI;
                labSelectCloud.Width = 96 - 1 / DPI;
                labSelectCloud.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                Switcher.Children.Add(labSelectCloud);
                Canvas.SetLeft(labSelectCloud, 137 / DPI);
                Canvas.SetTop(labSelectCloud, 91 / DPI);



                
                // stackPanel_Select is the drop-down list. Its Tag holds "0" while hidden and "1"
                // while shown; imgItem_MouseLeftButtonUp toggles on that string and a cloud pick
                // resets it to "0".
                stackPanel_Select = new StackPanel();
                stackPanel_Select.Width = 118 / DPI;
                stackPanel_Select.Height = 120 / DPI;
                stackPanel_Select.Tag = "0";
                stackPanel_Select.Visibility = System.Windows.Visibility.Hidden;
                stackPanel_Select.Orientation = Orientation.Vertical;
                stackPanel_Select.Background = Brushes.Transparent;
                
                Canvas.SetLeft(stackPanel_Select, (137) - 0 / DPI);
                Canvas.SetTop(stackPanel_Select, (91 + not_popup.Height) - 4 / DPI);
                Panel.SetZIndex(stackPanel_Select, 2);


                // Background image of the open list, kept under the list by its lower Z-index and
                // resized to the list height below.
                imgstackPanelBG = new Image();
                imgstackPanelBG.Width = 118 / DPI;
                imgstackPanelBG.Height = 120 / DPI;                
                imgstackPanelBG.Visibility = System.Windows.Visibility.Hidden;
                imgstackPanelBG.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_sliddown_bg.png"));
                imgstackPanelBG.Stretch = Stretch.Fill;
                
                Switcher.Children.Add(imgstackPanelBG);
                Canvas.SetLeft(imgstackPanelBG, (137) - 0 / DPI);
                Canvas.SetTop(imgstackPanelBG, (91 + not_popup.Height) - 4 / DPI);
                Panel.SetZIndex(imgstackPanelBG, 1);

                // Hover highlight under the list rows. TempLabel_MouseEnter moves its top to 112 +
                // 18 * index, which at DPI 1 starts at this initial top of 91 + 25 - 4 = 112 and
                // steps 18 per row.
                rectBG = new Rectangle();
                rectBG.Height = 15 / DPI; ;
                rectBG.Width = 120 - 2 / DPI;
                rectBG.Visibility = System.Windows.Visibility.Hidden;
                rectBG.Opacity = 1;
                rectBG.Fill = new SolidColorBrush(Color.FromArgb(255, 63, 74, 103));
                Switcher.Children.Add(rectBG);
                Canvas.SetLeft(rectBG, (137) / DPI);
                Canvas.SetTop(rectBG, (91 + not_popup.Height) - 4 / DPI);
                Panel.SetZIndex(rectBG, 2);
                


                System.Collections.Generic.List<System.Windows.Controls.Label> lslabel = new System.Collections.Generic.List<System.Windows.Controls.Label>();
                
                // AddLable_GetCloud fills lslabel. The shared TempLabel handlers treat a label as
                // a cloud entry when its Name contains "labCloudselect" and read the rest of the
                // Name as the entry index, so the names must follow that form.
                MulitCloud.AddLable_GetCloud(ref lslabel);
                if (lslabel.Count > 0)
                {
                    
                    for (int i = 0; i < lslabel.Count; i++)
                    {
                        this.stackPanel_Select.Children.Add(lslabel[i]);
                        Panel.SetZIndex(lslabel[i], 4);
                        lslabel[i].MouseEnter += new MouseEventHandler(TempLabel_MouseEnter);
                        lslabel[i].MouseLeave += new MouseEventHandler(TempLabel_MouseLeave);
                        lslabel[i].MouseLeftButtonDown += new MouseButtonEventHandler(TempLabel_MouseLeftButtonDown);
                        lslabel[i].MouseLeftButtonUp += new MouseButtonEventHandler(TempLabel_MouseLeftButtonUp);                    
                    }

                }

                // The list height becomes 18 per entry, replacing the 120 / DPI set above, and the
                // background image follows it. Example: three entries give 54; with no entries
                // both heights are 0.
                stackPanel_Select.Height = stackPanel_Select.Children.Count * 18;
                imgstackPanelBG.Height = stackPanel_Select.Height;             

                Switcher.Children.Add(stackPanel_Select);


                #region Select Down arrow

                not_popup = new Image();
                not_popup.Width = 24;
                not_popup.Height = 25;
                not_popup.Name = "imgMuiltCloudarrow";
                not_popup.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(default).png"));
                
                Switcher.Children.Add(not_popup);
                Canvas.SetLeft(not_popup, 231 / DPI);
                Canvas.SetTop(not_popup, 91 / DPI);

                // The arrow is disabled with zero entries or exactly one, since there is nothing
                // to choose between.
                if (lslabel.Count > 0)
                {
                    if (lslabel.Count == 1)
                    {
                        not_popup.IsEnabled = false;
                    }
                }
                else
                {
                    not_popup.IsEnabled = false;
                }

                not_popup.MouseEnter += new MouseEventHandler(imgItem_MouseEnter);
                not_popup.MouseLeave += new MouseEventHandler(imgItem_MouseLeave);
                not_popup.MouseLeftButtonDown += new MouseButtonEventHandler(imgItem_MouseLeftButtonDown);
                not_popup.MouseLeftButtonUp += new MouseButtonEventHandler(imgItem_MouseLeftButtonUp);
                #endregion
                #region Browser button

                // The browse image only shows state; the "labBrowse" label placed over it takes
                // the mouse events and swaps imgbrowser's source.
                imgbrowser = new Image();
                imgbrowser.Width = 60;
                imgbrowser.Height = 25;
                imgbrowser.Name = "imgbrowser";
                imgbrowser.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\browse_default.png"));


                Switcher.Children.Add(imgbrowser);
                Canvas.SetLeft(imgbrowser, 331 / DPI);
                Canvas.SetTop(imgbrowser, 122 / DPI);

                TempLabel = new Label();
                TempLabel.Name = "labBrowse";
                TempLabel.Content = Lang.sLangGetString("IDS_Cloudbrowse");
                if (DPI > 1)
                    TempLabel.FontSize = NormalFont;
                else
                    TempLabel.FontSize = 12;
                TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
                TempLabel.Foreground = System.Windows.Media.Brushes.White;
                TempLabel.Height = 25 / DPI;
                TempLabel.Width = 60 / DPI;
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                Switcher.Children.Add(TempLabel);
                Canvas.SetLeft(TempLabel, 331 / DPI);
                Canvas.SetTop(TempLabel, 122 / DPI);

                TempLabel.MouseEnter += new MouseEventHandler(TempLabel_MouseEnter);
                TempLabel.MouseLeave += new MouseEventHandler(TempLabel_MouseLeave);
                TempLabel.MouseLeftButtonDown += new MouseButtonEventHandler(TempLabel_MouseLeftButtonDown);
                TempLabel.MouseLeftButtonUp += new MouseButtonEventHandler(TempLabel_MouseLeftButtonUp);

                // Without any cloud entry the browse label is disabled, so no path can be saved
                // for an empty cloud name.
                if (lslabel.Count <= 0)
                {
                    TempLabel.IsEnabled = false;
                }
              




                #endregion

                #region Cloud Path
                // Read-only: its text changes only through the browse dialog or a cloud pick, and
                // both of those paths save through MulitCloud.Save.
                txbCloudPath = new TextBox();
                txbCloudPath.Name = "txbCloudPath";
                txbCloudPath.Text = sCloudPath;
                if (DPI > 1)
                    txbCloudPath.FontSize = NormalFont;
                else
                    txbCloudPath.FontSize = 12;
                txbCloudPath.FontFamily = new System.Windows.Media.FontFamily("Arial");
                txbCloudPath.Foreground = System.Windows.Media.Brushes.White;
                txbCloudPath.Height = 23 / DPI;
                txbCloudPath.Width = 189 / DPI;
                txbCloudPath.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                txbCloudPath.Background = System.Windows.Media.Brushes.Transparent;
                txbCloudPath.IsReadOnly = true;
                txbCloudPath.BorderThickness = new Thickness(0);

                Switcher.Children.Add(txbCloudPath);

                Canvas.SetLeft(txbCloudPath, 38 + 100 / DPI);
                Canvas.SetTop(txbCloudPath, 125 / DPI);
                #endregion



            }
            #endregion
            // Five label and switch rows follow, one per bSetting_1 to bSetting_5. The plain
            // layout right-aligns labels at top 97 + iHeightGap * k with switches at 99 +
            // iHeightGap * k; the remote layout left-aligns labels at 179 + iHeightGap * k with
            // switches at 178 + iHeightGap * k.
            TempLabel = new Label();
            TempLabel.Content = Lang.sLangGetString("IDS_Setting1");
            if (DPI > 1)
                TempLabel.FontSize = NormalFont;
            else
                TempLabel.FontSize = 13;
            TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
            TempLabel.Foreground = System.Windows.Media.Brushes.White;
            TempLabel.Height = 30 / DPI;
            TempLabel.Width = 221 / DPI;
            this.Switcher.Children.Add(TempLabel);
            if (!bISRemote)
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 97);
            }
            else
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 179);
            }

            // SwitchOnOff receives a string id and the initial state; the ids "0" to "4" follow
            // the order in which the switches enter Switchers.
            Switch = new SwitchOnOff("0", bSetting_1);
            this.Switcher.Children.Add(Switch);
            if (!bISRemote)
            {
                Canvas.SetLeft(Switch, 257 / DPI);
                Canvas.SetTop(Switch, 99);
            }
            else
            {
                Canvas.SetLeft(Switch, 228 / DPI);
                Canvas.SetTop(Switch, 178);
            }
            Switchers.Add(Switch);
            TempLabel = new Label();
            TempLabel.Content = Lang.sLangGetString("IDS_Setting2");
            if (DPI > 1)
                TempLabel.FontSize = NormalFont;
            else
                TempLabel.FontSize = 13;
            TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
            TempLabel.Foreground = System.Windows.Media.Brushes.White;
            TempLabel.Height = 30;
            TempLabel.Width = 221 / DPI;
            this.Switcher.Children.Add(TempLabel);
            if (!bISRemote)
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 97 + iHeightGap);
            }
            else
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 179 + iHeightGap);
            }
            Switch = new SwitchOnOff("1", bSetting_2);
            this.Switcher.Children.Add(Switch);
            if (!bISRemote)
            {
                Canvas.SetLeft(Switch, 257 / DPI);
                Canvas.SetTop(Switch, 99 + iHeightGap);
            }
            else
            {
                Canvas.SetLeft(Switch, 228 / DPI);
                Canvas.SetTop(Switch, 178 + iHeightGap);
            }
            Switchers.Add(Switch);
            TempLabel = new Label();
            TempLabel.Content = Lang.sLangGetString("IDS_Setting3");
            if (DPI > 1)
                TempLabel.FontSize = NormalFont;
            else
                TempLabel.FontSize = 13;
            TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
            TempLabel.Foreground = System.Windows.Media.Brushes.White;
            TempLabel.Height = 30;
            TempLabel.Width = 221 / DPI;
            this.Switcher.Children.Add(TempLabel);
            if (!bISRemote)
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 97 + iHeightGap * 2);
            }
            else
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 179 + iHeightGap * 2);
            }

            Switch = new SwitchOnOff("2", bSetting_3);
            this.Switcher.Children.Add(Switch);
            if (!bISRemote)
            {
                Canvas.SetLeft(Switch, 257 / DPI);
                Canvas.SetTop(Switch, 99 + iHeightGap * 2);
            }
            else
            {
                Canvas.SetLeft(Switch, 228 / DPI);
                Canvas.SetTop(Switch, 178 + iHeightGap * 2);
            }

            Switchers.Add(Switch);
            TempLabel = new Label();
            TempLabel.Content = Lang.sLangGetString("IDS_Setting4");
            if (DPI > 1)
                TempLabel.FontSize = NormalFont;
            else
                TempLabel.FontSize = 13;
            TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
            TempLabel.Foreground = System.Windows.Media.Brushes.White;
            TempLabel.Height = 30;
            TempLabel.Width = 221 / DPI;
            this.Switcher.Children.Add(TempLabel);
            if (!bISRemote)
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 97 + iHeightGap * 3);
            }
            else
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 179 + iHeightGap * 3);
            }
            Switch = new SwitchOnOff("3", bSetting_4);
            this.Switcher.Children.Add(Switch);
            if (!bISRemote)
            {
                Canvas.SetLeft(Switch, 257 / DPI);
                Canvas.SetTop(Switch, 99 + iHeightGap * 3);
            }
            else
            {
                Canvas.SetLeft(Switch, 228 / DPI);
                Canvas.SetTop(Switch, 178 + iHeightGap * 3);
            }
            Switchers.Add(Switch);
            TempLabel = new Label();
            TempLabel.Content = Lang.sLangGetString("IDS_Setting5");
            if (DPI > 1)
                TempLabel.FontSize = NormalFont;
            else
                TempLabel.FontSize = 13;
            TempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
            TempLabel.Foreground = System.Windows.Media.Brushes.White;
            TempLabel.Height = 30;
            TempLabel.Width = 221 / DPI;
            this.Switcher.Children.Add(TempLabel);
            if (!bISRemote)
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 97 + iHeightGap * 4);
            }
            else
            {
                TempLabel.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
                Canvas.SetLeft(TempLabel, LeftMargin / DPI);
                Canvas.SetTop(TempLabel, 179 + iHeightGap * 4);
            }
            // Example: in the remote layout this fifth switch sits at top 178 + 28 * 4 = 290.
            Switch = new SwitchOnOff("4", bSetting_5);
            this.Switcher.Children.Add(Switch);
            if (!bISRemote)
            {
                Canvas.SetLeft(Switch, 257 / DPI);
                Canvas.SetTop(Switch, 99 + iHeightGap * 4);
            }
            else
            {
                Canvas.SetLeft(Switch, 228 / DPI);
                Canvas.SetTop(Switch, 178 + iHeightGap * 4);
            }

            Switchers.Add(Switch);
            #region RemoteControlInfo
            // The info button shares the fifth switch's row, at top 290 in the remote layout.
            if (bISRemote)
            {
                RemoteControlInfo.Width = 68 / DPI;
                RemoteControlInfo.Height = 26;
                RemoteControlInfo.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\RemoteInfo_(default).png"));
                RemoteControlInfo.Cursor = Cursors.Hand;
                RemoteControlInfo.MouseLeftButtonDown += new MouseButtonEventHandler(RemoteControlInfo_MouseLeftButtonDown);
                RemoteControlInfo.MouseLeftButtonUp += new MouseButtonEventHandler(RemoteControlInfo_MouseLeftButtonUp);
                Switcher.Children.Add(RemoteControlInfo);
                Canvas.SetLeft(RemoteControlInfo, 300 / DPI);
                Canvas.SetTop(RemoteControlInfo, 178 + iHeightGap * 4);
            }
            #endregion

            #region "Page Grid"
            // Holds the page dots; CreateOption fills it and SettingAPSwitch clears it before each
            // redraw.
            PageGrid.Width = 250 / DPI;
            PageGrid.Height = 25;
            Switcher.Children.Add(PageGrid);
            Canvas.SetLeft(PageGrid, 430 / DPI);
            Canvas.SetTop(PageGrid, 290);
            #endregion
            #region options
            // Draws page 0 of the PELRAVEL tab from the current MoveBalls resource.
            CreateOption();
            #endregion
            T_ShowNowStatus.Tick += new EventHandler(Timer_ShowNowStatus);
            // TimeSpan's single-argument constructor takes ticks of 100 ns, so 10000 * 1000 =
            // 10,000,000 ticks is one second.
            T_ShowNowStatus.Interval = new TimeSpan(10000 * 1000);
            T_ShowNowStatus.Start();

            #region  "Sync Contacts & Calendar"

            // The three sync checkboxes and the Sync button share the Button_Sync handlers, which
            // branch on Name, so each Name string here must match the one tested there.
            Image_SyncMyFavorite.Name = "Image_SyncMyFavorite";
            Image_SyncMyFavorite.Height = 19;
            Image_SyncMyFavorite.Width = 18 / DPI;
            Image_SyncMyFavorite.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));                        
            Image_SyncMyFavorite.Cursor = Cursors.Hand;
            Image_SyncMyFavorite.PreviewMouseDown += new MouseButtonEventHandler(Button_Sync_MouseDown);
            Image_SyncMyFavorite.PreviewMouseUp += new MouseButtonEventHandler(Button_Sync_MouseUp);
            Image_SyncMyFavorite.MouseEnter += new MouseEventHandler(Button_Sync_MouseEnter);
            Image_SyncMyFavorite.MouseLeave += new MouseEventHandler(Button_Sync_MouseLeave);
            Switcher.Children.Add(Image_SyncMyFavorite);
            Canvas.SetLeft(Image_SyncMyFavorite, 39 / DPI);
            Canvas.SetTop(Image_SyncMyFavorite, 335);

            Label Label_SyncMyFavorite = new Label();
            Label_SyncMyFavorite.Width = 88 / DPI;
            Label_SyncMyFavorite.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            Label_SyncMyFavorite.Name = "Label_SyncMyFavorite";
            Label_SyncMyFavorite.Content = Lang.sLangGetString("IDS_Setting10");
            if (DPI > 1)
                Label_SyncMyFavorite.FontSize = NormalFont - 1;
            else
                Label_SyncMyFavorite.FontSize = 11;
            Label_SyncMyFavorite.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Label_SyncMyFavorite.Foreground = System.Windows.Media.Brushes.White;
            Switcher.Children.Add(Label_SyncMyFavorite);
            Canvas.SetLeft(Label_SyncMyFavorite, 39 / DPI);
            Canvas.SetTop(Label_SyncMyFavorite, 357);


            Image_SyncContacts.Name = "Image_SyncContacts";
            Image_SyncContacts.Height = 19;
            Image_SyncContacts.Width = 18 / DPI;
            Image_SyncContacts.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));
            Image_SyncContacts.Cursor = Cursors.Hand;
            Image_SyncContacts.PreviewMouseDown += new MouseButtonEventHandler(Button_Sync_MouseDown);
            Image_SyncContacts.PreviewMouseUp += new MouseButtonEventHandler(Button_Sync_MouseUp);
            Image_SyncContacts.MouseEnter += new MouseEventHandler(Button_Sync_MouseEnter);
            Image_SyncContacts.MouseLeave += new MouseEventHandler(Button_Sync_MouseLeave);
            Switcher.Children.Add(Image_SyncContacts);
            Canvas.SetLeft(Image_SyncContacts, 137 / DPI);
            Canvas.SetTop(Image_SyncContacts, 335);


            Label Label_SyncContacts = new Label();
            Label_SyncContacts.Width = 88 / DPI;
            Label_SyncContacts.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            Label_SyncContacts.Name = "Label_SyncContacts";
            Label_SyncContacts.Content = Lang.sLangGetString("IDS_Setting8");
            if (DPI > 1)
                Label_SyncContacts.FontSize = NormalFont - 1;
            else
                Label_SyncContacts.FontSize = 11;
            Label_SyncContacts.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Label_SyncContacts.Foreground = System.Windows.Media.Brushes.White;
            Switcher.Children.Add(Label_SyncContacts);
            Canvas.SetLeft(Label_SyncContacts, 137 / DPI);
            Canvas.SetTop(Label_SyncContacts, 357);


            Image_SyncCalendar.Name = "Image_SyncCalendar";
            Image_SyncCalendar.Height = 19;
            Image_SyncCalendar.Width = 18 / DPI;
            Image_SyncCalendar.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));
            Image_SyncCalendar.Cursor = Cursors.Hand;
            Image_SyncCalendar.PreviewMouseDown += new MouseButtonEventHandler(Button_Sync_MouseDown);
            Image_SyncCalendar.PreviewMouseUp += new MouseButtonEventHandler(Button_Sync_MouseUp);
            Image_SyncCalendar.MouseEnter += new MouseEventHandler(Button_Sync_MouseEnter);
            Image_SyncCalendar.MouseLeave += new MouseEventHandler(Button_Sync_MouseLeave);
            Switcher.Children.Add(Image_SyncCalendar);
            Canvas.SetLeft(Image_SyncCalendar, 235 / DPI);
            Canvas.SetTop(Image_SyncCalendar, 335);

            Label Label_SyncCalendar = new Label();
            Label_SyncCalendar.Width = 88 / DPI;
            Label_SyncCalendar.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            Label_SyncCalendar.Name = "Label_SyncCalendar";
            Label_SyncCalendar.Content = Lang.sLangGetString("IDS_Setting9");
            if (DPI > 1)
                Label_SyncCalendar.FontSize = NormalFont - 1;
            else
                Label_SyncCalendar.FontSize = 11;
            Label_SyncCalendar.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Label_SyncCalendar.Foreground = System.Windows.Media.Brushes.White;
            Switcher.Children.Add(Label_SyncCalendar);
            Canvas.SetLeft(Label_SyncCalendar, 235 / DPI);
            Canvas.SetTop(Label_SyncCalendar, 357);


            Label Label_SyncOptionTitle = new Label();
            Label_SyncOptionTitle.Width = 88 / DPI;
            Label_SyncOptionTitle.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Left;
            Label_SyncOptionTitle.Content = Lang.sLangGetString("IDS_SyncOptionTitle");
            if (DPI > 1)
                Label_SyncOptionTitle.FontSize = NormalFont - 1;
            else
                Label_SyncOptionTitle.FontSize = 11;
            Label_SyncOptionTitle.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Label_SyncOptionTitle.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 123, 233));
            Switcher.Children.Add(Label_SyncOptionTitle);
            Canvas.SetLeft(Label_SyncOptionTitle, 342 / DPI);
            Canvas.SetTop(Label_SyncOptionTitle, 322);

            Image Image_SelectSyncMode = new Image();
            Image_SelectSyncMode.Height = 25;
            Image_SelectSyncMode.Width = 286 / DPI;
            Image_SelectSyncMode.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_bg.png"));
            Switcher.Children.Add(Image_SelectSyncMode);
            Canvas.SetLeft(Image_SelectSyncMode, 329 / DPI);
            Canvas.SetTop(Image_SelectSyncMode, 342);

            // Named so TempLabel_PreviewMouseUp can find it among Switcher's children and copy the
            // chosen option text into it; clicking it also toggles the menu.
            Label Label_SelectSyncMode = new Label();
            Label_SelectSyncMode.Name = "Label_SelectSyncMode";
            Label_SelectSyncMode.Height = 25;
            Label_SelectSyncMode.Width = 262 / DPI;
            Label_SelectSyncMode.Cursor = Cursors.Hand;
            Label_SelectSyncMode.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            Label_SelectSyncMode.Content = Lang.sLangGetString("IDS_SyncOption3");
            if (DPI > 1)
                Label_SelectSyncMode.FontSize = NormalFont - 1;
            else
                Label_SelectSyncMode.FontSize = 12;
            Label_SelectSyncMode.FontFamily = new System.Windows.Media.FontFamily("Arial");
            Label_SelectSyncMode.Foreground = System.Windows.Media.Brushes.White;
            Label_SelectSyncMode.PreviewMouseDown += new MouseButtonEventHandler(Label_SelectSyncMode_PreviewMouseDown);
            Switcher.Children.Add(Label_SelectSyncMode);
            Canvas.SetLeft(Label_SelectSyncMode, 329 / DPI);
            Canvas.SetTop(Label_SelectSyncMode, 342);

            // The arrow beside the sync-mode box toggles the menu on mouse up and only swaps
            // images on the other events.
            Image Image_SelectSyncModeButton = new Image();
            Image_SelectSyncModeButton.Height = 25;
            Image_SelectSyncModeButton.Width = 24 / DPI;
            Image_SelectSyncModeButton.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(default).png"));
            Image_SelectSyncModeButton.Cursor = Cursors.Hand;
            Image_SelectSyncModeButton.MouseEnter += new MouseEventHandler(Image_SelectSyncModeButton_MouseEnter);
            Image_SelectSyncModeButton.MouseLeave += new MouseEventHandler(Image_SelectSyncModeButton_MouseLeave);
            Image_SelectSyncModeButton.PreviewMouseDown += new MouseButtonEventHandler(Image_SelectSyncModeButton_PreviewMouseDown);
            Image_SelectSyncModeButton.PreviewMouseUp += new MouseButtonEventHandler(Image_SelectSyncModeButton_PreviewMouseUp);
            Switcher.Children.Add(Image_SelectSyncModeButton);
            Canvas.SetLeft(Image_SelectSyncModeButton, 591 / DPI);
            Canvas.SetTop(Image_SelectSyncModeButton, 342);

            // Disabled until a checkbox adds a token to sSync_Selected.
            Image_Sync.Name = "Image_Sync";
            Image_Sync.Height = 26;
            Image_Sync.Width = 68 / DPI;
            Image_Sync.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Sync_(default).png"));
            Image_Sync.Cursor = Cursors.Hand;
            Image_Sync.IsEnabled = false;
            Image_Sync.PreviewMouseDown += new MouseButtonEventHandler(Button_Sync_MouseDown);
            Image_Sync.PreviewMouseUp += new MouseButtonEventHandler(Button_Sync_MouseUp);
            Image_Sync.MouseEnter += new MouseEventHandler(Button_Sync_MouseEnter);
            Image_Sync.MouseLeave += new MouseEventHandler(Button_Sync_MouseLeave);
            Switcher.Children.Add(Image_Sync);
            Canvas.SetLeft(Image_Sync, 620 / DPI);
            Canvas.SetTop(Image_Sync, 340);

            // SystemEvents raises this static event on display changes. Its handler repositions
            // the window until it closes.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
            // SystemEvents is static, so without this unsubscription the event would keep the
            // closed window reachable and keep calling its handler.
            this.Closed += delegate { Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged); };
            #endregion
        }
        #region Page Button Event
        /// <summary>
        /// Only the cloud arrow is wired to these imgItem handlers, but each still checks the Name.
        /// Mouse up restores the default arrow and shows or hides the list, its background image
        /// and the highlight bar together, using stackPanel_Select.Tag as the open flag.
        /// </summary>
        private void imgItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;

            if (TempImage.Name == "imgMuiltCloudarrow")
            {
                TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(default).png"));
                if (stackPanel_Select.Tag.ToString() == "0")
                {
                    stackPanel_Select.Tag = "1";                    
                    stackPanel_Select.Visibility = System.Windows.Visibility.Visible;
                    rectBG.Visibility = System.Windows.Visibility.Visible;
                    imgstackPanelBG.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    stackPanel_Select.Tag = "0";                    
                    stackPanel_Select.Visibility = System.Windows.Visibility.Hidden;
                    rectBG.Visibility = System.Windows.Visibility.Hidden;
                    imgstackPanelBG.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Down, leave and enter only swap the arrow image between its down, default and over
        /// states.
        /// </summary>
        private void imgItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            if (TempImage.Name == "imgMuiltCloudarrow")
            {
                TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(down).png"));
            }
        }

        private void imgItem_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            if (TempImage.Name == "imgMuiltCloudarrow")
            {
                TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(default).png"));
            }
        }

        private void imgItem_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            if (TempImage.Name == "imgMuiltCloudarrow")
            {
                TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(over).png"));
            }

        }

        
        /// <summary>
        /// Handles both the browse label and the cloud entries, branching on Name.
        /// </summary>
        private void TempLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Label TempLabel = sender as System.Windows.Controls.Label;
            int index = -1;
            string strpath = "";
            if (TempLabel.Name == "labBrowse")
            {
                imgbrowser.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\browse_default.png"));
                System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                // The dialog result is not checked: any non-empty SelectedPath replaces the path
                // and is saved with the cloud name currently shown, while an empty path leaves
                // everything as it was.
                fbd.ShowDialog();

                if (fbd.SelectedPath != "")
                {
                    txbCloudPath.Text = fbd.SelectedPath;

                    MulitCloud.Save(labSelectCloud.Content.ToString(), txbCloudPath.Text);
                }

            }
            else if (TempLabel.Name.IndexOf("labCloudselect") > -1)
            {

                // A cloud entry's index comes from its Name after "labCloudselect"; TryParse
                // leaves index 0 when the rest is not a number. Example: "labCloudselect2" gives
                // index 2, whose default folder is shown only if the directory exists, otherwise
                // the path is cleared, and either value is saved with the entry's text.
                labSelectCloud.Content = TempLabel.Content.ToString();
                Int32.TryParse(TempLabel.Name.Replace("labCloudselect", ""), out index);
                strpath = MulitCloud.Get_DefaultFolder_Path(index);

                if (Directory.Exists(strpath))
                {
                    txbCloudPath.Text = strpath;

                }
                else
                {
                    txbCloudPath.Text = "";
                }
                MulitCloud.Save(TempLabel.Content.ToString(), txbCloudPath.Text);
                
                // Picking an entry closes the list the same way the arrow does.
                stackPanel_Select.Tag = "0";               
                stackPanel_Select.Visibility = System.Windows.Visibility.Hidden;
                rectBG.Visibility = System.Windows.Visibility.Hidden;
                imgstackPanelBG.Visibility = System.Windows.Visibility.Hidden;
             
            }
        }

        /// <summary>
        /// Pressing the browse label shows the pressed browse image; cloud entries ignore this
        /// event.
        /// </summary>
        private void TempLabel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Label TempLabel = sender as System.Windows.Controls.Label;
            if (TempLabel.Name == "labBrowse")
            {
                imgbrowser.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\browse_down.png"));
            }
        }

        /// <summary>
        /// Leaving a cloud entry resets its background and opacity; leaving the browse label
        /// restores the default browse image.
        /// </summary>
        private void TempLabel_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Label TempLabel = sender as System.Windows.Controls.Label;
            if (TempLabel.Name == "labBrowse")
            {
                imgbrowser.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\browse_default.png"));
            }
            else if (TempLabel.Name.IndexOf("labCloudselect") > -1)
            {
                TempLabel.Background = Brushes.Transparent;
                TempLabel.Opacity = 1;
            }
        }

        /// <summary>
        /// Entering a cloud entry moves rectBG behind it. Example: index 2 puts the highlight top
        /// at 112 + 36 = 148.
        /// </summary>
        private void TempLabel_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Label TempLabel = sender as System.Windows.Controls.Label;
            int index = -1;
            if (TempLabel.Name == "labBrowse")
            {
                imgbrowser.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\browse_over.png"));
            }
            else if (TempLabel.Name.IndexOf("labCloudselect") > -1)
            {
                Int32.TryParse(TempLabel.Name.Replace("labCloudselect", ""), out index);
                Canvas.SetTop(this.rectBG, 112 + 18 * index);
            }
        }
        #endregion
        private void imgRemote_MultiCloud_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }


        #region DeivceScan
        /// <summary>
        /// Hover and press states of the device scan button only swap its image.
        /// </summary>
        private void Image_Device_Check_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\DeviceScan_(default).png"));
        }

        private void Image_Device_Check_MouseEnter(object sender, MouseEventArgs e)
        {
            Image_Device_Check.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\DeviceScan_(over).png"));
        }

        /// <summary>
        /// Device_Scan waits for the external scanner to exit on this UI thread before
        /// ScanNewDeviceAP reads the device lists, so the window does not process input during the
        /// wait.
        /// </summary>
        private void Image_Device_Check_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {

            Image_Device_Check.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\DeviceScan_(default).png"));
            Device_Scan();
            ScanNewDeviceAP();
        }
        /// <summary>
        /// Reads a fresh list, resets iScan_Device, merges the difference into the shared MoveBalls
        /// and redraws the current page so the checkboxes reflect the merged list.
        /// </summary>
        private void ScanNewDeviceAP()
        {
            ArrayList ScanMoveBalls = new ArrayList();
            Scan_MoveBalls(ref ScanMoveBalls);
            iScan_Device = 0;
            ScanMoveBalls_Compare(ScanMoveBalls);
            SettingAPSwitch();
        }
        /// <summary>
        /// Compares by sName only, and only when the counts differ: more scanned entries add each
        /// unmatched scanned ball, fewer remove each unmatched old ball. Equal counts change
        /// nothing even if names differ. Example: old A, B and scan A, B, C adds C and raises
        /// iScan_Device to 1.
        /// </summary>
        private void ScanMoveBalls_Compare(ArrayList ScanMoveBalls)
        {
            // Reloaded so the comparison works on the main window's current list rather than an
            // earlier reference.
            MoveBalls = (ArrayList)System.Windows.Application.Current.MainWindow.FindResource("MoveBalls");
            bool bResult = true;
            #region Add
            if (ScanMoveBalls.Count > MoveBalls.Count)
            {
                for (int i = 0; i < ScanMoveBalls.Count; i++)
                {
                    bResult = true;
                    MoveBall Scanball = (MoveBall)ScanMoveBalls[i];
                    for (int j = 0; j < MoveBalls.Count; j++)
                    {
                        MoveBall OldBall = (MoveBall)MoveBalls[j];
                        if (Scanball.sName == OldBall.sName)
                        {
                            bResult = false;
                            break;
                        }
                    }

                    if (bResult)// add a new moveball
                    {
                        iScan_Device++;
                        Scan_NewMoveBall_Add(ref Scanball);
                    }
                }
                return;
            }

            #endregion

            #region Delete
            if (ScanMoveBalls.Count < MoveBalls.Count)
            {
                // Example: old A, B, C against scan A, C removes B; j is stepped back after the
                // removal so the ball that moves into B's slot is checked next.
                for (int j = 0; j < MoveBalls.Count; j++)
                {
                    bResult = false;
                    MoveBall OldBall = (MoveBall)MoveBalls[j];
                    for (int i = 0; i < ScanMoveBalls.Count; i++)
                    {
                        MoveBall Scanball = (MoveBall)ScanMoveBalls[i];
                        if (Scanball.sName == OldBall.sName)
                        {
                            bResult = true;
                            break;
                        }

                    }
                    if (!bResult)// Remove a moveball
                    {
                        // Its parts leave the bar too; ShowNowImage lays out only the listed balls.
                        Canvas BG = (Canvas)System.Windows.Application.Current.MainWindow.FindResource("BG");
                        BG.Children.Remove(OldBall.Label_Status);
                        BG.Children.Remove(OldBall.Image_Status_BG);
                        BG.Children.Remove(OldBall.Image_BG);
                        BG.Children.Remove(OldBall.Ellipse_BG);
                        MoveBalls.Remove(OldBall);
                        j--;
                    }
                }
                // After removals the list is stored back in the resource and this window's Tag is
                // set to "1".
                System.Windows.Application.Current.MainWindow.Resources["MoveBalls"] = MoveBalls;
                this.Tag = "1";

            }
            #endregion
        }
        
        /// <summary>
        /// Creates the four visuals a ball needs and tags each with MoveBalls.Count, which is the
        /// index the ball takes when appended. Example: with 5 balls the tags are "5" and the new
        /// ball lands at index 5.
        /// </summary>
        private void Scan_NewMoveBall_Add(ref MoveBall TempMoveBall)
        {
            ImageSource TempImgSource = null;
            TempMoveBall.Label_Status = new Label();
            TempMoveBall.Image_Status_BG = new Image();
            TempMoveBall.Image_BG = new Image();
            TempMoveBall.Ellipse_BG = new Ellipse();
            TempMoveBall.Label_Status.Content = TempMoveBall.iStatus + "";
            TempMoveBall.Label_Status.Width = 24;
            TempMoveBall.Label_Status.Foreground = Brushes.White;
            TempMoveBall.Label_Status.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            TempMoveBall.Label_Status.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
            TempMoveBall.Label_Status.Cursor = Cursors.Hand;
            TempMoveBall.Image_Status_BG.Source = TempImgSource;
            TempMoveBall.Image_Status_BG.Width = 20;
            TempMoveBall.Image_Status_BG.Cursor = Cursors.Hand;
            // Pack SiteOfOrigin URIs load loose files from the application's launch location, so
            // each ball needs Image\<sName>.png there; the display name "Control Center " with its
            // trailing space selects the II variant instead.
            if (TempMoveBall.sDisplayName == "Control Center ")
                TempImgSource = new BitmapImage(new Uri("Pack://SiteOfOrigin:,,,/Image\\" + TempMoveBall.sName + "II.png"));
            else
                TempImgSource = new BitmapImage(new Uri("Pack://SiteOfOrigin:,,,/Image\\" + TempMoveBall.sName + ".png"));
            TempMoveBall.Image_BG.Source = TempImgSource;
            TempMoveBall.Image_BG.Width = 48;
            TempMoveBall.Image_BG.Height = 48;
            TempMoveBall.Image_BG.Cursor = Cursors.Hand;
            TempMoveBall.Ellipse_BG.Width = 71;
            TempMoveBall.Ellipse_BG.Height = 71;
            TempMoveBall.Ellipse_BG.Fill = Brushes.White;
            TempMoveBall.Ellipse_BG.Opacity = 0.10;
            // A zero-length DoubleAnimation holds opacity at 0.10 through the animation layer,
            // which takes precedence over later local Opacity values until another animation
            // replaces it.
            DoubleAnimation MouseEnter_Frame = new DoubleAnimation(0.10, new Duration(new TimeSpan(0)));
            TempMoveBall.Ellipse_BG.BeginAnimation(UIElement.OpacityProperty, MouseEnter_Frame);
            TempMoveBall.Ellipse_BG.Cursor = Cursors.Hand;
            TempMoveBall.Ellipse_BG.Tag = "" + MoveBalls.Count;
            TempMoveBall.Image_BG.Tag = "" + MoveBalls.Count;
            TempMoveBall.Image_Status_BG.Tag = "" + MoveBalls.Count;
            TempMoveBall.Label_Status.Tag = "" + MoveBalls.Count;
            MoveBalls.Add(TempMoveBall);
            System.Windows.Application.Current.MainWindow.Resources["MoveBalls"] = MoveBalls;
            // iVisibile becomes the full count, so every ball including the new one counts as
            // visible; the main window's Tag is set to "2".
            System.Windows.Application.Current.MainWindow.Resources["iVisibile"] = MoveBalls.Count;
            System.Windows.Application.Current.MainWindow.Tag = "2";
        }
        /// <summary>
        /// Builds the scanned list through Common: device data is read, Install.xml may be replaced
        /// by a chipset-specific copy, Install.xml and APList.xml are read, and entries are
        /// filtered. The ref parameter is pointed at Comm.APList itself, so the filtering removes
        /// entries from that list.
        /// </summary>
        private void Scan_MoveBalls(ref ArrayList ScanMoveBalls)
        {
            Common Comm = new Common();
            Comm.ReadDevice();
            Comm.ReadDevice();
            #region "(V)  Modify install XML for Intel 8 chipset & AMD Chipset "
            string sChipset = "", sNorth = "";
            // CommandCenter.ini and every XML file here are resolved against
            // Environment.CurrentDirectory, so results depend on the process working directory;
            // the values come from keys Chipset and NBChip in section CC.
            Class_INI INI = new Class_INI(Environment.CurrentDirectory + "\\CommandCenter.ini");
            sChipset = INI.IniReadValue("CC", "Chipset");
            sNorth = INI.IniReadValue("CC", "NBChip");// North scan chipset get
            // When Chipset is not "NA" in any letter case, a matching chipset-specific file is
            // copied over Install.xml; for the first chipset branch NBChip must also be exactly
            // "8". Both specific files are then deleted whatever was chosen, so only a scan that
            // still finds them replaces Install.xml and later scans read the existing one.
            if (sChipset.ToUpper() != "NA")
            {
                if (sChipset.ToUpper() == "INTEL")
                {
                    if (sNorth == "8")
                    {
                        if (File.Exists(Environment.CurrentDirectory + "\\Install_INTEL_8.xml"))
                        {
                            if (File.Exists(Environment.CurrentDirectory + "\\Install.xml"))
                                File.Delete(Environment.CurrentDirectory + "\\Install.xml");
                            File.Copy((Environment.CurrentDirectory + "\\Install_INTEL_8.xml"), (Environment.CurrentDirectory + "\\Install.xml"));
                        }
                    }
                }
                else if (sChipset.ToUpper() == "AMD")
                {
                    if (File.Exists(Environment.CurrentDirectory + "\\Install_AMD.xml"))
                    {
                        if (File.Exists(Environment.CurrentDirectory + "\\Install.xml"))
                            File.Delete(Environment.CurrentDirectory + "\\Install.xml");
                        File.Copy((Environment.CurrentDirectory + "\\Install_AMD.xml"), (Environment.CurrentDirectory + "\\Install.xml"));
                    }
                }
                if (File.Exists(Environment.CurrentDirectory + "\\Install_AMD.xml"))
                    File.Delete(Environment.CurrentDirectory + "\\Install_AMD.xml");
                if (File.Exists(Environment.CurrentDirectory + "\\Install_INTEL_8.xml"))
                    File.Delete(Environment.CurrentDirectory + "\\Install_INTEL_8.xml");
            }
            #endregion
            // Install.xml is read before APList.xml, and APList then supplies the scanned balls.
            Comm.ReadXML("Install.xml");
            Comm.GetAPListByXML("APList.xml");// Remove invalid AP List
            ScanMoveBalls = Comm.APList;
            ArrayList Setupitems = Comm.sSubItemSetupItems;
            ArrayList SubItems = Comm.sSubItems;
            MoveBall TempBall;
            bool bResult = false;
            string item;
            for (int i = 0; i < ScanMoveBalls.Count; i++)
            {
                TempBall = (MoveBall)ScanMoveBalls[i];
                bResult = false;
                // Entries with an empty sType are kept as they are. Any other type is kept only if
                // it is "PELRAVEL" or "Other" and its display name matches a sub-item name.
                if (TempBall.sType != "")
                {
                    if (TempBall.sType == "PELRAVEL" || TempBall.sType == "Other")
                    {
                        // Setupitems is indexed in step with SubItems, so it must hold at least as
                        // many entries as SubItems or the indexer throws.
                        for (int j = 0; j < SubItems.Count; j++)
                        {
                            Common.sSubItem subitem = (Common.sSubItem)SubItems[j];
                            Common.sSubItemSetupItem setupitem = (Common.sSubItemSetupItem)Setupitems[j];

                            item = subitem.SubItemName;
                            if (item == TempBall.sDisplayName)
                            {
                                bResult = true;
                                break;
                            }
                        }
                    }



                    // After a removal i is stepped back so the entry that shifts into slot i is
                    // checked next.
                    if (!bResult)
                    {
                        ScanMoveBalls.Remove(TempBall);
                        i--;
                    }
                    else
                    {
                        ScanMoveBalls[i] = TempBall;
                    }
                }
            }
            Comm = null;
        }
        /// <summary>
        /// Runs PELRAVELDevices.exe from the working directory and blocks the calling thread until
        /// it exits. Any failure, including a declined elevation prompt that makes Start throw, is
        /// written as "EX : " plus the message to Error\PELRAVELDevices_EX; that write throws in
        /// turn if the Error folder is missing.
        /// </summary>
        internal static void Device_Scan()
        {
            Common Comm = new Common();
            string GetOS = Comm.getOSInfo();
            Comm = null;
            Process p = new Process();
            try
            {
                p.StartInfo.FileName = Environment.CurrentDirectory + @"\PELRAVELDevices.exe";
                p.StartInfo.Arguments = "";
                p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.CreateNoWindow = true;
                // The "runas" verb asks Windows to start the program elevated and only takes
                // effect because UseShellExecute is true.
                if (GetOS.IndexOf("XP") == -1)
                    p.StartInfo.Verb = "runas";
                p.Start();
                p.WaitForExit();
                p.Dispose();
                p.Close();
            }
            catch (Exception eError)
            {
                System.IO.File.WriteAllText(Environment.CurrentDirectory + @"\Error\PELRAVELDevices_EX", "EX : " + eError.Message);
                p.Dispose();
                p.Close();
            }
        }
        #region Select
        private void Image_Device_Check_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Image_Device_Check.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\DeviceScan_(down).png"));
        }
        #endregion
        #endregion
        /// <summary>
        /// UpdateLayout runs first so pending layout is applied before the position changes. With
        /// iShowCount at 8 the window aligns with the left of the "BG_ALL" canvas; any other count
        /// centers it in the working area.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {

            this.UpdateLayout();
            System.Windows.Controls.Canvas TempCanvas = (System.Windows.Controls.Canvas)Application.Current.MainWindow.FindResource("BG_ALL");
            if (iShowCount == 8)
            {
                Left = System.Windows.Controls.Canvas.GetLeft(TempCanvas);
            }
            else
            {
                int screenLeft, screenRight;

                System.Drawing.Rectangle WorkingArea = System.Windows.Forms.SystemInformation.WorkingArea;
                screenLeft = WorkingArea.Left;
                screenRight = System.Windows.Forms.SystemInformation.WorkingArea.Right;
                // screenLeft holds the working area's Left and screenRight its Right, so this
                // centres a 754-wide window. Example: Left 0 and Right 1920 give (1920 - 0 - 754)
                // / 2 = 583.
                Left = (screenRight - screenLeft - 754) / 2;

            }
        }


        /// <summary>
        /// These sync-mode arrow handlers swap between over, default and down images; only mouse up
        /// opens or closes the menu.
        /// </summary>
        private void Image_SelectSyncModeButton_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(over).png"));
        }
        private void Image_SelectSyncModeButton_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(default).png"));
        }
        private void Image_SelectSyncModeButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(down).png"));
        }
        private void Image_SelectSyncModeButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_arrow_(default).png"));

            ShowHideSyncMenu();
        }
        /// <summary>
        /// Pressing the sync-mode label toggles the menu directly.
        /// </summary>
        private void Label_SelectSyncMode_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ShowHideSyncMenu();
        }
        /// <summary>
        /// Toggles the sync-mode list: with bShowSyncMenu true the call removes the canvas,
        /// otherwise it builds and adds a new one. The flag flips at the end in both cases.
        /// </summary>
        private void ShowHideSyncMenu()
        {
            int iFontSize = 12;
            if (bShowSyncMenu)
            {
                //remove
                System.Windows.Controls.Canvas syncCanvas = null;
                // Only children whose type name is exactly Canvas count. Each one found replaces
                // syncCanvas and any not named "SelectSyncMode" clears it, so the result is the
                // last Canvas child and only if it carries that name.
                for (int i = 0; i < Switcher.Children.Count; i++)
                {
                    if (Switcher.Children[i].GetType().ToString() == "System.Windows.Controls.Canvas")
                    {
                        syncCanvas = Switcher.Children[i] as System.Windows.Controls.Canvas;
                        if (syncCanvas.Name != "SelectSyncMode")
                            syncCanvas = null;
                    }
                }
                if (syncCanvas != null)
                {
                    Switcher.Children.Remove(syncCanvas);
                }
            }
            else
            {
                //add
                Animation.ClassMouseOver mouseover = new Animation.ClassMouseOver();
                double DPI = mouseover.DPIGet(); mouseover = null;
                if (DPI > 1)
                    iFontSize = 10;
                else
                    iFontSize = 12;
                #region Sync Menu
                // At DPI 1 the canvas holds a 4 px top cap, three 25 px rows at tops 4, 29 and 54,
                // and a 3 px bottom cap at 79, giving the 82 height. Each label's Tag "1" to "3"
                // is the option number parsed on click.
                Canvas tempcanvas = new Canvas();
                tempcanvas.Name = "SelectSyncMode";
                tempcanvas.Height = 82 / DPI;
                tempcanvas.Width = 286 / DPI;

                Image TempBG = new Image() { Width = 286 / DPI, Height = 4, Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_sliddown_bg_top.png")) };
                tempcanvas.Children.Add(TempBG);
                Canvas.SetTop(TempBG, 0);

                TempBG = new Image() { Width = 286 / DPI, Height = 25, Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_sliddown_bg_middle.png")) };
                tempcanvas.Children.Add(TempBG);
                Canvas.SetTop(TempBG, 4);

                Label TempLabel = new Label() { Width = 262 / DPI, Height = 25, Content = Lang.sLangGetString("IDS_SyncOption1"), Tag = "1", Cursor = Cursors.Hand, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center, FontSize = iFontSize, FontFamily = new System.Windows.Media.FontFamily("Arial"), Foreground = System.Windows.Media.Brushes.White };
                // The option equal to iSyncOption is drawn green so the current choice is visible.
                if (iSyncOption == 1)
                    TempLabel.Foreground = new SolidColorBrush(Color.FromArgb(255, 57, 223, 84));
                TempLabel.PreviewMouseUp += new MouseButtonEventHandler(TempLabel_PreviewMouseUp);
                tempcanvas.Children.Add(TempLabel);
                Canvas.SetTop(TempLabel, 4);

                TempBG = new Image() { Width = 286 / DPI, Height = 25, Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_sliddown_bg_middle.png")) };
                tempcanvas.Children.Add(TempBG);
                Canvas.SetTop(TempBG, 4 + 25 / DPI);

                TempLabel = new Label() { Width = 262 / DPI, Height = 25, Content = Lang.sLangGetString("IDS_SyncOption2"), Tag = "2", Cursor = Cursors.Hand, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center, FontSize = iFontSize, FontFamily = new System.Windows.Media.FontFamily("Arial"), Foreground = System.Windows.Media.Brushes.White };
                if (iSyncOption == 2)
                    TempLabel.Foreground = new SolidColorBrush(Color.FromArgb(255, 57, 223, 84));
                TempLabel.PreviewMouseUp += new MouseButtonEventHandler(TempLabel_PreviewMouseUp);
                tempcanvas.Children.Add(TempLabel);
                Canvas.SetTop(TempLabel, 4 + 25 / DPI);

                TempBG = new Image() { Width = 286 / DPI, Height = 25, Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_sliddown_bg_middle.png")) };
                tempcanvas.Children.Add(TempBG);
                Canvas.SetTop(TempBG, 4 + 50 / DPI);

                TempLabel = new Label() { Width = 262 / DPI, Height = 25, Content = Lang.sLangGetString("IDS_SyncOption3"), Tag = "3", Cursor = Cursors.Hand, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center, FontSize = iFontSize, FontFamily = new System.Windows.Media.FontFamily("Arial"), Foreground = System.Windows.Media.Brushes.White };
                if (iSyncOption == 3)
                    TempLabel.Foreground = new SolidColorBrush(Color.FromArgb(255, 57, 223, 84));
                TempLabel.PreviewMouseUp += new MouseButtonEventHandler(TempLabel_PreviewMouseUp);
                tempcanvas.Children.Add(TempLabel);
                Canvas.SetTop(TempLabel, 4 + 50 / DPI);

                TempBG = new Image() { Width = 286 / DPI, Height = 3, Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\slidbox_sliddown_bg_botton.png")) };
                tempcanvas.Children.Add(TempBG);
                Canvas.SetTop(TempBG, 4 + 75 / DPI);


                Switcher.Children.Add(tempcanvas);
                Canvas.SetLeft(tempcanvas, 329 / DPI);
                
                // On screens shorter than 768 the list opens at 260 / DPI instead of 368 / DPI.
                // Example: DPI 1 on a 768-high screen uses 368.
                if (System.Windows.SystemParameters.PrimaryScreenHeight < 768)
                    Canvas.SetTop(tempcanvas, 260 / DPI);
                else
                    Canvas.SetTop(tempcanvas, 368 / DPI);
                #endregion
            }
            bShowSyncMenu = !bShowSyncMenu;
        }
        /// <summary>
        /// The Tag parse sets iSyncOption, which the sync worker reads when it runs. The chosen
        /// text is copied to the label named "Label_SelectSyncMode", and because the menu is open
        /// whenever an option is clicked, ShowHideSyncMenu then removes it.
        /// </summary>
        private void TempLabel_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Label TempLabel = sender as System.Windows.Controls.Label;
            iSyncOption = int.Parse(TempLabel.Tag as string);
            System.Windows.Controls.Label ChildLabel;
            foreach (Object child in Switcher.Children)
            {
                if (child.GetType().ToString() == "System.Windows.Controls.Label")
                {
                    ChildLabel = child as System.Windows.Controls.Label;
                    if (ChildLabel.Name == "Label_SelectSyncMode")
                        ChildLabel.Content = TempLabel.Content;
                }
            }
            ShowHideSyncMenu();
        }
        private void Timer_ShowNowStatus(Object sender, EventArgs e)
        {
        }

        #region RemoteControlInfo
        /// <summary>
        /// Makes Rectangle_Block visible, lists each address of this host's DNS entry as "IP : ..."
        /// one per line, appends the Port value from a current-user registry key when it is present
        /// and not empty, and shows the text in a modal PELRAVELMessageBox at this window's Left
        /// and top 250.
        /// </summary>
        private void RemoteControlInfo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            RemoteControlInfo.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\RemoteInfo_(default).png"));
            Rectangle_Block.Visibility = System.Windows.Visibility.Visible;
            string strIP = "";
            System.Net.IPHostEntry Host = System.Net.Dns.GetHostByName(System.Net.Dns.GetHostName());
            // The newline goes before every entry except the first, so two addresses and a port
            // give exactly three lines.
            for (int i = 0; i < Host.AddressList.Length; i++)
            {
                if (i > 0)
                    strIP += "\n";
                strIP += "IP : " + Host.AddressList[i].ToString();
            }
            string sPort = "";
            RegistryKey PortKey = Registry.CurrentUser.OpenSubKey(@"Software\Splashtop Inc.\Splashtop Remote Server");
            // OpenSubKey returns null when the key is absent, so the two null checks leave sPort
            // empty and the Port line is omitted.
            if (PortKey != null)
                if (PortKey.GetValue("Port") != null)
                    sPort = PortKey.GetValue("Port").ToString();

            if (sPort != null && sPort != "")
            {
                strIP += "\nPort : " + sPort;
            }




            PELRAVELMessageBox = new PELRAVELMessageBox(strIP);
            PELRAVELMessageBox.Left = this.Left;
            PELRAVELMessageBox.Top = 250;

            PELRAVELMessageBox.Visibility = System.Windows.Visibility.Visible;
            PELRAVELMessageBox.ShowDialog();

        }
        private void RemoteControlInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RemoteControlInfo.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\RemoteInfo_(down).png"));
        }
        #endregion
        /// <summary>
        /// Lets other code close this window without going through the close button's cleanup.
        /// </summary>
        public void Setting_Close()
        {
            this.Close();
        }

        #region Button
        //Button button
        private void Button_PELRAVELUtility_MouseEnter(object sender, MouseEventArgs e)
        {
            // Tag "1" marks the selected tab; hover, leave and up change the image only on the
            // unselected tab, so the selected one keeps its down image.
            if (Button_PELRAVELUtility.Tag as string != "1")
            {
                Button_PELRAVELUtility.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PELRAVELUtilities_(over).png"));
            }
        }
        private void Button_PELRAVELUtility_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Button_PELRAVELUtility.Tag as string != "1")
            {
                Button_PELRAVELUtility.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PELRAVELUtilities_(default).png"));
            }
        }
        private void Button_PELRAVELUtility_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the tab already selected does nothing; otherwise both tab images and Tags
            // swap before the redraw.
            if (Button_PELRAVELUtility.Tag as string != "1")
            {
                ImageSource TempImgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PELRAVELUtilities_(down).png"));
                Button_PELRAVELUtility.Source = TempImgSource;
                Button_PELRAVELUtility.Tag = "1";
                TempImgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\OtherUtilities_(default).png"));
                Button_OtherUtility.Source = TempImgSource;
                Button_OtherUtility.Tag = "0";
                // iUtility 0 shows "PELRAVEL" balls and 1 shows "Other" balls. Switching tabs
                // always returns to page 0 before rebuilding.
                iUtility = 0;
                iPage = 0;
                SettingAPSwitch();
            }
        }
        private void Button_PELRAVELUtility_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // After a switch this tab's Tag is already "1", so the up event leaves the down image
            // in place.
            if (Button_PELRAVELUtility.Tag as string != "1")
            {
                Button_PELRAVELUtility.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PELRAVELUtilities_(default).png"));
            }
        }
        private void Button_OtherUtility_MouseEnter(object sender, MouseEventArgs e)
        {
            if (Button_OtherUtility.Tag as string != "1")
            {
                Button_OtherUtility.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\OtherUtilities_(over).png"));
            }
        }
        private void Button_OtherUtility_MouseLeave(object sender, MouseEventArgs e)
        {
            if (Button_OtherUtility.Tag as string != "1")
            {
                Button_OtherUtility.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\OtherUtilities_(default).png"));
            }
        }
        private void Button_OtherUtility_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Mirrors the PELRAVEL tab: selects the Other tab, sets iUtility to 1 and returns to
            // page 0 before the redraw.
            if (Button_OtherUtility.Tag as string != "1")
            {
                ImageSource TempImgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\OtherUtilities_(down).png"));
                Button_OtherUtility.Source = TempImgSource;
                Button_OtherUtility.Tag = "1";
                TempImgSource = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PELRAVELUtilities_(default).png"));
                Button_PELRAVELUtility.Source = TempImgSource;
                Button_PELRAVELUtility.Tag = "0";
                iUtility = 1;
                iPage = 0;
                SettingAPSwitch();
            }
        }
        private void Button_OtherUtility_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (Button_OtherUtility.Tag as string != "1")
            {
                Button_OtherUtility.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\OtherUtilities_(default).png"));
            }
        }

        //End Button button
        private void SettingAPSwitch()
        {
            // Redraws the option page: every visual in Options is removed by parity, Image at even
            // and Label at odd index, along with the two page arrows and the dots, and then
            // CreateOption builds new ones. Removal must come first because CreateOption replaces
            // the PageLeftButton and PageRightButton fields.
            for (int i = 0; i < Options.Count; i++)
            {
                if (i % 2 == 0)
                {
                    Image TempImage = Options[i] as Image;
                    Switcher.Children.Remove(TempImage);
                }
                else
                {
                    Label TempLabel = Options[i] as Label;
                    Switcher.Children.Remove(TempLabel);
                }
            }
            Switcher.Children.Remove(PageLeftButton);
            Switcher.Children.Remove(PageRightButton);
            PageGrid.Children.Clear();
            CreateOption();
        }
        private void CreateOption()
        {
            #region option
            // Reloads MoveBalls and iVisibile from the main window, counts the current tab's balls
            // into EndOrder, places the page arrows and dots, and then adds a checkbox and label
            // for each ball on page iPage. Every visual goes onto Switcher and each checkbox-label
            // pair into Options.
            Animation.ClassMouseOver mouseover = new Animation.ClassMouseOver();
            double DPI = mouseover.DPIGet(); mouseover = null;
            MoveBalls = (ArrayList)System.Windows.Application.Current.MainWindow.FindResource("MoveBalls");
            iVisibile = (int)System.Windows.Application.Current.MainWindow.FindResource("iVisibile");
            
            #endregion
            #region page
            // StartOrder is a ball's position within the current tab, counted in list order.
            int StartOrder = 0;
            int EndOrder = 0;
            for (int i = 0; i < MoveBalls.Count; i++)
            {
                MoveBall tempBall = (MoveBall)MoveBalls[i];
                // EndOrder is the number of balls on the current tab: type "PELRAVEL" when iUtility
                // is 0, "Other" when it is 1.
                if ((iUtility == 0 && tempBall.sType == "PELRAVEL") || (iUtility == 1 && tempBall.sType == "Other")) { EndOrder++; }
            }
            #region PageLeftButton
            PageLeftButton = new Image()
            {
                Width = 22 / DPI,
                Height = 60,
                Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageLeft_(default).png")),
                Cursor = Cursors.Hand,
            };
            PageLeftButton.MouseEnter += new MouseEventHandler(PageLeftButton_MouseEnter);
            PageLeftButton.MouseLeave += new MouseEventHandler(PageLeftButton_MouseLeave);
            PageLeftButton.MouseDown += new MouseButtonEventHandler(PageLeftButton_MouseDown);
            PageLeftButton.MouseUp += new MouseButtonEventHandler(PageLeftButton_MouseUp);
            Switcher.Children.Add(PageLeftButton);
            Canvas.SetLeft(PageLeftButton, 406 / DPI);
            Canvas.SetTop(PageLeftButton, 150);
            // The left arrow is hidden on page 0, where there is no earlier page.
            if (iPage <= 0) { PageLeftButton.Visibility = System.Windows.Visibility.Hidden; }
            #endregion
            #region PageRightButton
            PageRightButton = new Image()
            {
                Width = 22 / DPI,
                Height = 60,
                Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageRight_(default).png")),
                Cursor = Cursors.Hand,
            };
            PageRightButton.MouseEnter += new MouseEventHandler(PageRightButton_MouseEnter);
            PageRightButton.MouseLeave += new MouseEventHandler(PageRightButton_MouseLeave);
            PageRightButton.MouseDown += new MouseButtonEventHandler(PageRightButton_MouseDown);
            PageRightButton.MouseUp += new MouseButtonEventHandler(PageRightButton_MouseUp);
            Switcher.Children.Add(PageRightButton);
            Canvas.SetLeft(PageRightButton, 687 / DPI);
            Canvas.SetTop(PageRightButton, 150);
            // The last page comes from integer division by iPageSize. Example: 20 items gives
            // (20 - 1) / 14 = 1, so pages 0 and 1 exist, and the right arrow hides on page 1.
            if (iPage >= (EndOrder - 1) / iPageSize) { PageRightButton.Visibility = System.Windows.Visibility.Hidden; }
            #endregion
            #region Add PageGrid
            // Page dots appear only when (EndOrder - 1) / iPageSize is at least 1. A tab with 14
            // items or fewer shows no dots.
            if (((EndOrder - 1) / iPageSize) > 0)
            {
                for (int i = 0; i <= ((EndOrder - 1) / iPageSize); i++)
                {
                    Image Page = new Image()
                    {
                        Width = 8,
                        Height = 8,
                        Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Page.png")),
                        Cursor = Cursors.Hand,
                        Tag = ("" + i),
                    };
                    // All dots share one Grid cell, so the left margin spreads them 25 apart and
                    // shifts the row left by 25 * EndOrder / iPageSize / 2 in integer steps.
                    // Example: EndOrder 20 gives 500 / 14 = 35, then 35 / 2 = 17, so dot 0 gets
                    // left margin -8.5 and dot 1 gets 16.5.
                    Page.Margin = new Thickness(25 * i + 8.5 - 25 * EndOrder / iPageSize / 2, 8.5, 8.5, 8.5);
                    // The current page's dot gets the Page_Now image and no click handler.
                    if (i != iPage)
                    {
                        Page.MouseDown += new MouseButtonEventHandler(PageButton_MouseDown);
                    }
                    else
                    {
                        Page.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Page_Now.png"));
                    }
                    PageGrid.Children.Add(Page);
                }
            }
            #endregion
            #endregion
            for (int i = 0; i < MoveBalls.Count; i++)
            {
                MoveBall tempBall = (MoveBall)MoveBalls[i];
                if ((iUtility == 0 && tempBall.sType == "PELRAVEL") || (iUtility == 1 && tempBall.sType == "Other"))
                {
                    // Only tab positions iPage * 14 through (iPage + 1) * 14 - 1 are drawn; the
                    // others are counted and skipped. Example: page 1 shows positions 14 to 27.
                    if (StartOrder < iPage * iPageSize || StartOrder >= (iPage + 1) * iPageSize)
                    { StartOrder++; continue; }
                    #region Image
                    Image TempImage = new Image();
                    TempImage.Width = 18 / DPI;
                    TempImage.Height = 19;
                    // TempImage_MouseUp finds the ball by this Name, and WPF accepts only
                    // identifier-like names, so an sName that is not one makes this assignment
                    // throw.
                    TempImage.Name = tempBall.sName;
                    TempImage.Cursor = Cursors.Hand;
                    // The checked state uses i, the ball's index in the whole MoveBalls list, not
                    // its tab position: balls below iVisibile count as shown, which relies on
                    // visible balls being kept at the front of the list.
                    if (i < iVisibile)
                    {
                        TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                        TempImage.Tag = "1";
                    }
                    else
                    {
                        TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));
                        TempImage.Tag = "0";
                    }
                    TempImage.MouseUp += new MouseButtonEventHandler(TempImage_MouseUp);
                    Switcher.Children.Add(TempImage);
                    // Positions 0 to 6 of a page fill the left column and 7 to 13 the right one,
                    // 135 further over, with rows 27 apart. Example: position 23 on page 1 gives
                    // 23 % 14 = 9, right column, row 9 % 7 = 2, so left (430 + 135) / DPI and top
                    // 104 + 54 = 158.
                    Canvas.SetLeft(TempImage, (430 + (StartOrder % iPageSize > 6 ? 1 : 0) * 135) / DPI);
                    Canvas.SetTop(TempImage, 104 + (StartOrder % iPageSize % 7) * 27);
                    Options.Add(TempImage);
                    #endregion
                    #region TextLabel
                    Label tempLabel = new Label();
                    // One tooltip canvas with the full name and icon is shared by the checkbox and
                    // its label.
                    Canvas TempCanvas = new Canvas();
                    TempCanvas.Height = 48;
                    TempCanvas.Width = 300 / DPI;
                    Label TempHeader = new Label();
                    TempHeader.Height = 30;
                    TempHeader.Width = 250 / DPI;
                    TempHeader.Content = tempBall.sDisplayName;
                    TempCanvas.Children.Add(TempHeader);
                    Canvas.SetLeft(TempHeader, 50 / DPI);
                    Canvas.SetTop(TempHeader, 12);
                    Image MoveBalltemp = new Image();
                    ImageSource TempSource = null;
                    // Relative URIs resolve against the application's base location; the "Control
                    // Center " name again selects the II image.
                    if (tempBall.sDisplayName == "Control Center ")
                        TempSource = new BitmapImage(new Uri(@"Image\ControlCenterII.png", UriKind.Relative));
                    else
                        TempSource = new BitmapImage(new Uri(@"Image\" + tempBall.sName + ".png", UriKind.Relative));
                    MoveBalltemp.Source = TempSource;
                    MoveBalltemp.Height = 48;
                    MoveBalltemp.Width = 48 / DPI;
                    TempCanvas.Children.Add(MoveBalltemp);
                    Canvas.SetLeft(MoveBalltemp, 0);
                    Canvas.SetTop(MoveBalltemp, 2);
                    TempImage.ToolTip = TempCanvas;
                    tempLabel.ToolTip = TempCanvas;
                    tempLabel.Content = tempBall.sDisplayName;
                    // Names longer than 13 characters are cut. Example: "Example Utility Name"
                    // becomes "Example Utili ...".
                    if (tempLabel.Content.ToString().Length > 13)
                    {
                        tempLabel.Content = tempLabel.Content.ToString().Substring(0, 13) + " ...";
                    }
                    if (DPI > 1)
                        tempLabel.FontSize = 8;
                    else
                        tempLabel.FontSize = 12;
                    tempLabel.FontFamily = new System.Windows.Media.FontFamily("Arial");
                    tempLabel.Foreground = System.Windows.Media.Brushes.White;
                    tempLabel.Height = 30;
                    tempLabel.Width = 115 / DPI;
                    Switcher.Children.Add(tempLabel);
                    Canvas.SetLeft(tempLabel, (450 + (StartOrder % iPageSize > 6 ? 1 : 0) * 135) / DPI);
                    Canvas.SetTop(tempLabel, 101 + (StartOrder % iPageSize % 7) * 27);
                    Options.Add(tempLabel);
                    StartOrder++;
                    #endregion
                }
            }
        }
        /// <summary>
        /// A dot click jumps straight to the page stored in its Tag.
        /// </summary>
        private void PageButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            iPage = int.Parse(Temp.Tag as string);
            SettingAPSwitch();
        }

        /// <summary>
        /// Hover and press only swap the left arrow's image.
        /// </summary>
        private void PageLeftButton_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageLeft_(over).png"));
        }
        private void PageLeftButton_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageLeft_(default).png"));
        }
        private void PageLeftButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageLeft_(down).png"));
        }
        /// <summary>
        /// Mouse up steps back one page but never below 0, then redraws.
        /// </summary>
        private void PageLeftButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageLeft_(over).png"));
            if (iPage > 0)
                iPage--;
            SettingAPSwitch();
        }

        /// <summary>
        /// Hover and press only swap the right arrow's image.
        /// </summary>
        private void PageRightButton_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageRight_(over).png"));
        }
        private void PageRightButton_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageRight_(default).png"));
        }
        private void PageRightButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageRight_(down).png"));
        }
        private void PageRightButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\PageRight_(over).png"));
            int EndOrder = 0;
            for (int i = 0; i < MoveBalls.Count; i++)
            {
                MoveBall tempBall = (MoveBall)MoveBalls[i];
                if ((iUtility == 0 && tempBall.sType == "PELRAVEL") || (iUtility == 1 && tempBall.sType == "Other")) { EndOrder++; }
            }
            // EndOrder is recounted here because the tab's ball count can differ from when the
            // page was built. iPage never goes past (EndOrder - 1) / iPageSize.
            if (iPage < ((EndOrder - 1) / iPageSize))
                iPage++;
            SettingAPSwitch();
        }
        
        /// <summary>
        /// Toggles one ball in or out of the visible front of MoveBalls. It reloads iInitIndex,
        /// iShowCount and iVisibile from the main window, finds the ball by Name, reorders the list
        /// by neighbour swaps, updates the checkbox and writes the counters back. iArrayOrder stays
        /// -1 when no name matches.
        /// </summary>
        private void TempImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Controls.Image TempImage = sender as System.Windows.Controls.Image;
            int iArrayOrder = -1;
            iInitIndex = (int)Application.Current.MainWindow.FindResource("iInitIndex");
            iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
            iVisibile = (int)Application.Current.MainWindow.FindResource("iVisibile");
            for (int i = 0; i < MoveBalls.Count; i++)
            {
                if (((MoveBall)MoveBalls[i]).sName == TempImage.Name)
                {
                    iArrayOrder = i;
                    break;
                }
            }
            if (TempImage.Tag as string == "0")
            {
                #region Add
                int iMoveBallStart = -1;
                int iMoveBallEnd = -1;
                // Each pass swaps neighbours i and i - 1, so the ball at iMoveBallStart travels
                // down to iMoveBallEnd and the balls between move up one. Example: iInitIndex 0,
                // iShowCount 5, iVisibile 5 and the ball at 9: the end is 5, the ball moves from 9
                // to 5, balls 5 to 8 shift to 6 to 9, and iVisibile becomes 6, so index 5 now
                // counts as visible.
                if (iInitIndex + iShowCount > iArrayOrder)
                {
                    iMoveBallStart = iInitIndex + iShowCount;
                    iMoveBallEnd = iArrayOrder;
                    if ((iInitIndex + iShowCount) < iVisibile)
                        iMoveBallStart -= 1;
                }
                else
                {
                    iMoveBallStart = iArrayOrder;
                    iMoveBallEnd = iInitIndex + iShowCount;
                    if ((iInitIndex + iShowCount) < iVisibile)
                        iMoveBallEnd -= 1;
                }

                for (int i = iMoveBallStart; i > iMoveBallEnd; i--)
                {
                    MoveBall TempSwitchBall = (MoveBall)MoveBalls[i];
                    MoveBalls[i] = (MoveBall)MoveBalls[i - 1];
                    MoveBalls[i - 1] = TempSwitchBall;
                }
                TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                TempImage.Tag = "1";
                // iShowCount is capped at 8 while iVisibile keeps growing.
                if (iShowCount < 8)
                    iShowCount++;
                Application.Current.MainWindow.Resources["iShowCount"] = iShowCount;
                iVisibile++;
                Application.Current.MainWindow.Resources["iVisibile"] = iVisibile;
                #endregion
            }
            else
            {
                #region Remove
                // A ball named "LiveUpdate5" can never be unchecked.
                if (TempImage.Name == "LiveUpdate5")//Scuess can't Remove
                    return;
                // At least two balls stay visible. Example: with iVisibile at 2 the click is
                // ignored; at 3 it proceeds and leaves 2.
                if (iVisibile < 3) { return; }
                // The ball moves to the last index of the whole list and every ball after it moves
                // up one, so the visible ones stay together at the front. Example: 10 balls and
                // the ball at 2: it ends at 9 and balls 3 to 9 shift to 2 to 8.
                for (int i = iArrayOrder; i < MoveBalls.Count - 1; i++)
                {
                    MoveBall TempSwitchBall = (MoveBall)MoveBalls[i];
                    MoveBalls[i] = (MoveBall)MoveBalls[i + 1];
                    MoveBalls[i + 1] = TempSwitchBall;
                }
                TempImage.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));
                TempImage.Tag = "0";
                iVisibile--;
                // Below 8 visible balls iShowCount follows iVisibile, and iInitIndex returns to 0
                // if it would point past the visible ones.
                if (iVisibile < 8)
                    iShowCount = iVisibile;
                Application.Current.MainWindow.Resources["iShowCount"] = iShowCount;
                Application.Current.MainWindow.Resources["iVisibile"] = iVisibile;
                if (iInitIndex >= iVisibile)
                    iInitIndex = 0;
                Application.Current.MainWindow.Resources["iInitIndex"] = iInitIndex;
                Application.Current.MainWindow.Tag = "1";
                #endregion
            }
            // The main window's Tag is set to "1" after either path.
            Application.Current.MainWindow.Tag = "1";
        }
        //Top right button
        private void Button_Close_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Stops the timer, and when the "rectangle2" resource is not null hides it, moves this
            // window to top -400, re-enables the context menu items the constructor disabled and
            // closes. Whether or not it closed, "bSetting" becomes false and ReadSettingXML saves
            // the settings. FindResource throws for a missing key, so the null check only covers a
            // resource stored as null.
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png"));
            T_ShowNowStatus.Stop();
            rectangle1 = (System.Windows.Shapes.Rectangle)System.Windows.Application.Current.MainWindow.FindResource("rectangle1");
            rectangle2 = (System.Windows.Shapes.Rectangle)System.Windows.Application.Current.MainWindow.FindResource("rectangle2");

            if (rectangle2 != null)
            {
                rectangle2.Visibility = System.Windows.Visibility.Hidden;
                this.Top = -400;

                for (int ITEMCOUNT = 1; ITEMCOUNT < m_contextMenu.Items.Count - 2; ITEMCOUNT++)
                {
                    m_contextMenu.Items[ITEMCOUNT].Enabled = true;
                }
                this.Close();
            }
            Application.Current.MainWindow.Resources["bSetting"] = false;
            new ReadSettingXML().Setting_Save_xml();
        }
        /// <summary>
        /// Press, leave and enter only swap the close button's image.
        /// </summary>
        private void Button_Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(down).png"));
        }
        private void Button_Close_MouseLeave(object sender, MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png"));
        }
        private void Button_Close_MouseEnter(object sender, MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(over).png"));
        }
        
        #region "Sync Button Event"
        private void Button_Sync_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the Sync button shows a pressed image; the checkboxes react on mouse up.
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            if (Temp.Name == "Image_Sync")
                Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Sync_(down).png"));
        }
        private void Button_Sync_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Each checkbox adds or removes its own comma-prefixed token. Example: checking
            // contacts then calendar gives ",SyncContacts,SyncCalendar"; unchecking contacts
            // leaves ",SyncCalendar". The Sync button is enabled whenever the string is not empty.
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            if (Temp.Name == "Image_SyncContacts")
            {
                if (sSync_Selected.IndexOf(",SyncContacts") != -1)
                {
                    sSync_Selected = sSync_Selected.Replace(",SyncContacts", "");
                    Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));
                }
                else
                {
                    sSync_Selected += ",SyncContacts";
                    Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                }
                Image_Sync.IsEnabled = sSync_Selected.Length > 0;
            }
            else if (Temp.Name == "Image_SyncCalendar")
            {
                if (sSync_Selected.IndexOf(",SyncCalendar") != -1)
                {
                    sSync_Selected = sSync_Selected.Replace(",SyncCalendar", "");
                    Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));
                }
                else
                {
                    sSync_Selected += ",SyncCalendar";
                    Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                }                
                Image_Sync.IsEnabled = sSync_Selected.Length > 0;
            }
            else if (Temp.Name == "Image_SyncMyFavorite")
            {
                if (sSync_Selected.IndexOf(",SyncMyFavorite") != -1)
                {
                    sSync_Selected = sSync_Selected.Replace(",SyncMyFavorite", "");
                    Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png"));
                }
                else
                {
                    sSync_Selected += ",SyncMyFavorite";
                    Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                }
                Image_Sync.IsEnabled = sSync_Selected.Length > 0;
            }
            else if (Temp.Name == "Image_Sync")
            {
                // Syncing starts only when this check on PELRAVELShared returns false.
                if (!PELRAVELShared.Trend_Micro_SafeSync_Message())
                {
                    // While syncing, the checkboxes are disabled and the Sync button hidden, so
                    // sSync_Selected cannot change and no second run starts; a loading animation
                    // takes the button's place.
                    Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Sync_(over).png"));// mouse enter
                    Image_SyncContacts.IsEnabled = false;
                    Image_SyncCalendar.IsEnabled = false;
                    Image_SyncMyFavorite.IsEnabled = false;
                    Image_Sync.Visibility = System.Windows.Visibility.Hidden;
                    Animation.ClassMouseOver mouseover = new Animation.ClassMouseOver();
                    double DPI = mouseover.DPIGet(); mouseover = null;
                    
                    GIFImage GIFIC = new GIFImage("Pack://application:,,,/Image\\Setting\\Loading\\%.png", 1000000, 8, false);
                    GIFIC.Width = 40;
                    Switcher.Children.Add(GIFIC);
                    Canvas.SetLeft(GIFIC, 630 / DPI);
                    Canvas.SetTop(GIFIC, 330);

                    // DoWork runs on a thread-pool thread and reads sSync_Selected and iSyncOption
                    // when it runs; the chosen syncs run one after another in the order contacts,
                    // calendar, favorites, followed by a 3-second pause.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += (s, o) =>
                    {
                        if (sSync_Selected.IndexOf(",SyncContacts") != -1)
                        {
                            OutlookSync.SyncContacts(iSyncOption);
                        }
                        if (sSync_Selected.IndexOf(",SyncCalendar") != -1)
                        {
                            OutlookSync.SyncCalendar(iSyncOption);
                        }
                        if (sSync_Selected.IndexOf(",SyncMyFavorite") != -1)
                        {
                            OutlookSync.SyncMyFavorite(iSyncOption);
                        }

                        System.Threading.Thread.Sleep(1000 * 3);
                    };
                    // BackgroundWorker raises RunWorkerCompleted after DoWork ends, also when it
                    // throws, with the exception in args.Error; this handler restores the controls
                    // and removes the animation in every case, dispatched to the window's thread.
                    worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs args)
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Image_SyncContacts.IsEnabled = true;
                            Image_SyncCalendar.IsEnabled = true;
                            Image_SyncMyFavorite.IsEnabled = true;
                            Image_Sync.Visibility = System.Windows.Visibility.Visible;
                            Switcher.Children.Remove(GIFIC);
                        }));
                    };
                    worker.RunWorkerAsync();
                }
            }
        }
        private void Button_Sync_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover only changes the Sync button's image; the checkboxes share these handlers but
            // are skipped by the Name test.
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            if (Temp.Name == "Image_Sync")
                Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Sync_(over).png"));
        }
        private void Button_Sync_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Controls.Image Temp = sender as System.Windows.Controls.Image;
            if (Temp.Name == "Image_Sync")
                Temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\Sync_(default).png"));
        }
        #endregion
        #endregion
    }
}
