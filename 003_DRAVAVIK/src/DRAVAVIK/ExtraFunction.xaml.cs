/*
 * Builds, in code, a WPF tool window that runs one of three disk jobs chosen by the constructor's
 * string: drive cleanup (DiskClear), analyze or defragment (DiskDefrag), or removal of browser and
 * temp files (DeleteTemptFile). The constructor lays out the controls on the EF_BG and Items
 * canvases, fills a drop-down with the fixed, ready drives and selects the first one. Starting a
 * job from a button launches a short thread. That thread starts a BackgroundWorker whose DoWork
 * handler runs hidden cmd commands and finally stores text in sDefragReport. T_DefragReport ticks
 * on the UI thread and polls that field; once it is non-empty, the timer stops, re-enables the
 * controls and shows the result. SelectedItemName, lTotalFreeSpace, iNowCmdType and iDefragRun are
 * the state shared between the UI handlers and the workers.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Threading;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing;
using FontFamily = System.Windows.Media.FontFamily;
using Rectangle = System.Windows.Shapes.Rectangle;


namespace DRAVAVIK
{
    /// <summary>
    /// ExtraFunction.xaml 的互動邏輯
    /// </summary>
    /// 
    public partial class ExtraFunction : Window
    {

        //------------------------------------------Dll-------------------------------------------------------

        [DllImport("user32", EntryPoint = "SendMessage")]
        public static extern uint SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

        #region Field

        // 創建中間模糊黑背景
        System.Windows.Controls.Image SelectedItem_BG = new System.Windows.Controls.Image();

        /// <summary>
        /// Job selector passed to the constructor. The code branches on the values "DiskClear",
        /// "DiskDefrag" and "DeleteTemptFile", and the value is also used to build the IDS_ caption
        /// key and the title icon file name.
        /// </summary>
        private string FunctionName;

        // 上方背景Image
        System.Windows.Controls.Image BG_Top = new System.Windows.Controls.Image();

        // 上方Function圖案
        System.Windows.Controls.Image BG_Top_IMG = new System.Windows.Controls.Image();

        // 中間背景Image
        System.Windows.Controls.Image BG_Body = new System.Windows.Controls.Image();

        //右上角 X
        System.Windows.Controls.Image Button_Close = new System.Windows.Controls.Image();

        //Item列表按鈕
        System.Windows.Controls.Image ListButton = new System.Windows.Controls.Image();

        //ExtraFunction按鈕
        System.Windows.Controls.Image EFButton_1 = new System.Windows.Controls.Image();
        /// <summary>
        /// The three bottom buttons are 237-px-wide images placed side by side at left 0, 237 and
        /// 474, giving 711 px inside the 712-px background. Clicks are handled by the Label laid
        /// over each image, not by the image itself.
        /// </summary>
        System.Windows.Controls.Image EFButton_2 = new System.Windows.Controls.Image();
        System.Windows.Controls.Image EFButton_3 = new System.Windows.Controls.Image();

        //ExtraFunction按鈕文字
        System.Windows.Controls.Label EFButton_1_Label = new System.Windows.Controls.Label();
        /// <summary>
        /// The overlay labels carry the caption text and all of the mouse handlers. IsEnabled
        /// together with Opacity (1 or 0.2) on these labels is what makes a button usable or
        /// greyed.
        /// </summary>
        System.Windows.Controls.Label EFButton_2_Label = new System.Windows.Controls.Label();
        System.Windows.Controls.Label EFButton_3_Label = new System.Windows.Controls.Label();

        // 右上功能文字
        System.Windows.Controls.Label BG_Top_IMG_Lable = new System.Windows.Controls.Label();

        // 選取Item
        System.Windows.Controls.Label SelectedItem = new System.Windows.Controls.Label();

        // Mouse移動到Item的方框
        Rectangle Rect_Item_MouseOver = new Rectangle();

        // Item列表Take Items of List
        ArrayList ImageList = new ArrayList();

        /// <summary>
        /// Shared context menu fetched from the main window's resources. The items between the
        /// first item and the last two are disabled while this window is open.
        /// </summary>
        System.Windows.Forms.ContextMenuStrip m_contextMenu;

        //情報欄
        private ScrollViewer ReportViewer = new ScrollViewer();
        /// <summary>
        /// Text of the report area. Over a run it shows drive details, then a progress line, and
        /// finally the text that Timer_DefragReport appends when the job ends.
        /// </summary>
        private TextBlock ReportText = new TextBlock();

        /// <summary>
        /// Shows the progress1.gif bitmap loaded in the constructor. It is made visible while a
        /// cleanup or delete job runs, and hidden by the timer or whenever the list is toggled.
        /// </summary>
        private ImageExpender TempImageExpender = new ImageExpender();
        /// <summary>
        /// A new animation is created by each analyze or defragment start; any earlier one is
        /// hidden first. Null means no such run has started yet.
        /// </summary>
        private GIFImage AnimationImage = null;

        // 狀態値
        private bool bListOpen;

        /// <summary>
        /// Set at the end of Dispose(bool), so the reference cleanup runs at most once.
        /// </summary>
        private bool isDisposed;

        #endregion

        /// <summary>
        /// Polls sDefragReport on the UI thread. Each job start sets a one-second interval and
        /// starts it; it stops once the report is non-empty or a defrag is cancelled.
        /// </summary>
        DispatcherTimer T_DefragReport = new DispatcherTimer();
        /// <summary>
        /// Hand-off from the background workers to the UI. An empty string means the job is still
        /// running and any other value is the finished report. The exact value "Canceled" marks a
        /// defrag whose process start threw a Win32Exception.
        /// </summary>
        string sDefragReport = "";
        // Raised by Cancel, so a cancelled DoWork_Defrag does not hand in its report.
        int iDefragRun = 0;

        /// <summary>
        /// Supplies the language ID and every IDS_ caption string used in this window.
        /// </summary>
        Class_Lang Lang = new Class_Lang();

        ArrayList Options = new ArrayList();

        /// <summary>
        /// Holds one of two kinds of value, depending on the job. For drive jobs it is the selected
        /// label's text up to the first backslash, such as "  C:" with the two leading spaces kept.
        /// For DeleteTemptFile it is the names of the checked options joined together, such as
        /// "Option_1Option_3".
        /// </summary>
        private string SelectedItemName = "";
        /// <summary>
        /// Free bytes on the chosen drive before a cleanup. DoWork_Clear subtracts it from the free
        /// space measured afterwards to report how much was freed.
        /// </summary>
        private long lTotalFreeSpace;
        /// <summary>
        /// Selects the command DoWork_Defrag builds: 1 from button 1 (analyze switches), 2 from
        /// button 2. It stays -1 until one of those buttons sets it.
        /// </summary>
        private int iNowCmdType = -1;

        /// <summary>
        /// 頁面初始化
        /// </summary>
        /// 
        public ExtraFunction(string sFunction)
        {
            // The language ID picks hard-coded left offsets for the title icon and title text
            // below. Only IDs 404, 804, 409 and 411 appear in those tables.
            string sLang = Lang.sGetsLangID();
            this.FunctionName = sFunction;

            // Topmost follows the main window's bSetting_5 resource, and the cast requires that
            // resource to be a bool.
            this.Topmost = (bool)Application.Current.MainWindow.FindResource("bSetting_5");
            this.ShowInTaskbar = false;

            // InitializeComponent has to run before EF_BG and Items, the canvases declared in the
            // XAML, are used below.
            this.InitializeComponent();

            // The resource is cast to a Windows Forms ContextMenuStrip, so the main window must
            // hold one under this key.
            m_contextMenu = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");

            // Disables every context-menu item except About (index 0) and the last two while this
            // window is open. Button_Close_MouseUp re-enables the same items.
            for (int x = 1; x < m_contextMenu.Items.Count - 2; x++)
            {
                m_contextMenu.Items[x].Enabled = false;
            }

            #region 設定右側離開按鈕事件
            // 設定離開按鈕
            Button_Close.Width = 42;
            Button_Close.Height = 43;
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png", UriKind.Absolute));
            Button_Close.Cursor = System.Windows.Input.Cursors.Hand;
            Button_Close.MouseEnter += new System.Windows.Input.MouseEventHandler(Button_Close_MouseEnter);
            Button_Close.MouseLeave += new System.Windows.Input.MouseEventHandler(Button_Close_MouseLeave);
            Button_Close.MouseDown += new MouseButtonEventHandler(Button_Close_MouseDown);
            Button_Close.MouseUp += new MouseButtonEventHandler(Button_Close_MouseUp);
            Button_Close.Name = "Setting_Exit";
            EF_BG.Children.Add(Button_Close);
            // Z-index 10 keeps the close button above the top background image, which sits at 0.
            Panel.SetZIndex(Button_Close, 10);
            Canvas.SetLeft(Button_Close, 669);
            Canvas.SetTop(Button_Close, 1);
            #endregion

            //上方圖案背景
            BG_Top.Height = 43;
            BG_Top.Width = 712;
            BG_Top.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\ExtraFunction_BG_Top.png"));
            EF_BG.Children.Add(BG_Top);
            Panel.SetZIndex(BG_Top, 0);
            Canvas.SetLeft(BG_Top, 0);
            Canvas.SetTop(BG_Top, 0);

            //視窗背景
            BG_Body.Height = 220;
            BG_Body.Width = 712;
            // DeleteTemptFile gets its own body background; the other two jobs share one image.
            if (FunctionName == "DeleteTemptFile")
                BG_Body.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\ExtraFunction_BG_Body_DeleteTemptFile.png", UriKind.Absolute));
            else
                BG_Body.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\ExtraFunction_BG_Body.png", UriKind.Absolute));

            EF_BG.Children.Add(BG_Body);
            Panel.SetZIndex(BG_Body, 0);
            Canvas.SetLeft(BG_Body, 0);
            Canvas.SetTop(BG_Body, 43);

            //左上方功能圖案
            BG_Top_IMG.Height = 35;
            BG_Top_IMG.Width = 35;
            // The icon file name is built from FunctionName; for example, "DiskClear" gives
            // ExtraFunction_BG_Top_DiskClear.png. Each job therefore needs a matching image
            // resource.
            BG_Top_IMG.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\ExtraFunction_BG_Top_" + this.FunctionName + ".png", UriKind.Absolute));
            EF_BG.Children.Add(BG_Top_IMG);
            Panel.SetZIndex(BG_Top_IMG, 0);
            Canvas.SetTop(BG_Top_IMG, 8);
            // Any language and job pair outside this table gets no Canvas.Left, so the icon is
            // drawn at the canvas's left edge.
            if (sLang == "404" || sLang == "804")
            {
                if (FunctionName == "DiskClear" || FunctionName == "DiskDefrag")
                    Canvas.SetLeft(BG_Top_IMG, 549);
                else if (FunctionName == "DeleteTemptFile")
                    Canvas.SetLeft(BG_Top_IMG, 539);
            }
            else if (sLang == "409")
            {
                if (FunctionName == "DiskClear")
                    Canvas.SetLeft(BG_Top_IMG, 509);
                else if (FunctionName == "DiskDefrag")
                    Canvas.SetLeft(BG_Top_IMG, 479);
                else if (FunctionName == "DeleteTemptFile")
                    Canvas.SetLeft(BG_Top_IMG, 459);
            }
            else if (sLang == "411")
            {
                if (FunctionName == "DiskClear")
                    Canvas.SetLeft(BG_Top_IMG, 439);
                else if (FunctionName == "DiskDefrag")
                    Canvas.SetLeft(BG_Top_IMG, 479);
                else if (FunctionName == "DeleteTemptFile")
                    Canvas.SetLeft(BG_Top_IMG, 459);
            }

            //左上方功能文字
            BG_Top_IMG_Lable.Content = Lang.sLangGetString("IDS_" + FunctionName);
            BG_Top_IMG_Lable.FontSize = 14;
            BG_Top_IMG_Lable.FontFamily = new FontFamily("Arial bold");
            BG_Top_IMG_Lable.Foreground = System.Windows.Media.Brushes.DeepSkyBlue;
            BG_Top_IMG_Lable.Height = 30;
            BG_Top_IMG_Lable.Width = 220;
            EF_BG.Children.Add(BG_Top_IMG_Lable);
            Canvas.SetTop(BG_Top_IMG_Lable, 10);
            // The title text uses the same language-and-job table, placed 30 to 40 px right of the
            // icon. For example, under 409 DiskClear has the icon at 509 and the text at 549.
            if (sLang == "404" || sLang == "804")
            {
                if (FunctionName == "DiskClear" || FunctionName == "DiskDefrag")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 579);
                else if (FunctionName == "DeleteTemptFile")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 574);
            }
            else if (sLang == "409")
            {
                if (FunctionName == "DiskClear")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 549);
                else if (FunctionName == "DiskDefrag")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 519);
                else if (FunctionName == "DeleteTemptFile")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 499);
            }
            else if (sLang == "411")
            {
                if (FunctionName == "DiskClear")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 469);
                else if (FunctionName == "DiskDefrag")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 519);
                else if (FunctionName == "DeleteTemptFile")
                    Canvas.SetLeft(BG_Top_IMG_Lable, 499);
            }

            //中間模糊黑色背景
            SelectedItem_BG.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_bg.png"));
            // The drop-down lives on the Items canvas. This dark strip (z 8) holds the 96-px
            // selected-drive label (z 9), and the arrow button sits at left 96 right after it,
            // filling the 120-px box.
            SelectedItem_BG.Width = 120;
            SelectedItem_BG.Height = 25;
            this.Items.Children.Add(SelectedItem_BG);
            Canvas.SetLeft(SelectedItem_BG, 0);
            Canvas.SetTop(SelectedItem_BG, 0);
            Panel.SetZIndex(SelectedItem_BG, 8);

            SelectedItem.Content = "";
            // Font Setting
            SelectedItem.FontSize = 12;
            SelectedItem.FontFamily = new FontFamily("Arial");
            SelectedItem.Foreground = System.Windows.Media.Brushes.White;
            // Size Setting
            SelectedItem.Width = 96;
            SelectedItem.Height = 25;
            SelectedItem.Cursor = System.Windows.Input.Cursors.Hand;
            SelectedItem.MouseDown += new MouseButtonEventHandler(SelectItem_MouseDown);
            this.Items.Children.Add(SelectedItem);
            Panel.SetZIndex(SelectedItem, 9);
            Canvas.SetLeft(SelectedItem, 0);
            Canvas.SetTop(SelectedItem, 0);


            // ImageList collects everything the drop-down shows or hides as one group, in this
            // order: a 4-px top cap, then a 25-px middle image plus a label for each drive, then a
            // 3-px bottom cap. ListButton_OpenClose flips all of them at once.
            System.Windows.Controls.Image temp;

            temp = new System.Windows.Controls.Image();
            temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_sliddown_bg_top.png"));
            temp.Width = 120;
            temp.Height = 4;
            temp.Visibility = System.Windows.Visibility.Hidden;
            ImageList.Add(temp);
            this.Items.Children.Add(temp);
            Panel.SetZIndex(temp, 10);
            Canvas.SetLeft(temp, 0);
            Canvas.SetTop(temp, 21);

            // Add the List Items( Drive List )
            DriveInfo[] allDrives = DriveInfo.GetDrives();
            // iDriveIndex counts only fixed drives that are ready. It positions each row and
            // becomes each label's Tag, so removable or not-ready drives never appear in the list.
            int iDriveIndex = 0;
            foreach (DriveInfo d in allDrives)
            {
                if (d.DriveType == DriveType.Fixed && d.IsReady)
                {
                    temp = new System.Windows.Controls.Image();
                    temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_sliddown_bg_middle.png"));
                    temp.Width = 120;
                    temp.Height = 25;
                    temp.Visibility = System.Windows.Visibility.Hidden;
                    ImageList.Add(temp);
                    this.Items.Children.Add(temp);
                    Panel.SetZIndex(temp, 5);
                    Canvas.SetLeft(temp, 0);
                    // Row n sits at n*25+24: the first row at 24, just under the 21-px top cap,
                    // the second at 49, and so on. The label below uses the same top.
                    Canvas.SetTop(temp, iDriveIndex * 25 + 24);

                    Label item = new Label();
                    // DriveInfo.ToString gives the root name, so the content looks like "  C:\",
                    // with the two spaces acting as an indent.
                    item.Content = "  " + d.ToString();
                    // Only the first listed drive becomes the initial selection, because after
                    // that SelectedItem.Content is no longer empty.
                    if (SelectedItem.Content as string == "")
                    {
                        SelectedItem.Content = item.Content;
                        SelectedItemName = item.Content as string;
                        // Splitting on the backslash keeps the leading spaces, so "  C:\" yields "
                        // C:". The command strings concatenate this form directly, and
                        // DoWork_Clear trims it before comparing it with "C:".
                        SelectedItemName = SelectedItemName.Split('\\')[0];
                        // For DeleteTemptFile the report area starts empty. Otherwise it shows the
                        // drive's details, with sizes in whole GB from three integer divisions by
                        // 1024; for example, 500,000,000,000 bytes shows as 465 GB.
                        if (FunctionName == "DeleteTemptFile")
                            ReportText.Text = "";
                        else
                            ReportText.Text = "" + d.Name + "\nDrive Format : " + d.DriveFormat
                                + "\nTotal Free Space : " + (d.TotalFreeSpace / 1024 / 1024 / 1024) + " GB"
                                + "\nTotal Size : " + (d.TotalSize / 1024 / 1024 / 1024) + " GB";
                        // Baseline free space for the initially selected drive. It is overwritten
                        // on each drive pick and again right before DiskClear starts.
                        lTotalFreeSpace = d.TotalFreeSpace;
                    }
                    item.Width = 120;
                    item.Height = 25;
                    item.Visibility = System.Windows.Visibility.Hidden;
                    // Font Setting
                    item.FontSize = 12;
                    item.FontFamily = new FontFamily("Arial");
                    item.Foreground = System.Windows.Media.Brushes.White;
                    item.Cursor = System.Windows.Input.Cursors.Hand;
                    // The Tag is the row index as a string; Item_MouseEnter parses it back to
                    // place the hover bar.
                    item.Tag = "" + iDriveIndex;

                    item.MouseEnter += new System.Windows.Input.MouseEventHandler(Item_MouseEnter);
                    item.MouseLeave += new System.Windows.Input.MouseEventHandler(Item_MouseLeave);

                    item.MouseDown += new MouseButtonEventHandler(Item_MouseDown);

                    ImageList.Add(item);
                    this.Items.Children.Add(item);
                    Panel.SetZIndex(item, 10);
                    Canvas.SetLeft(item, 0);
                    Canvas.SetTop(item, iDriveIndex * 25 + 24);
                    iDriveIndex++;
                }
            }

            // A single 112x15 translucent black bar moves over whichever row the mouse is on. It
            // is not in ImageList, so opening or closing the list does not touch it.
            Rect_Item_MouseOver.Height = 15;
            Rect_Item_MouseOver.Width = 112;
            Rect_Item_MouseOver.Fill = System.Windows.Media.Brushes.Black;
            Rect_Item_MouseOver.Opacity = 0.45;
            Rect_Item_MouseOver.Visibility = System.Windows.Visibility.Hidden;
            this.Items.Children.Add(Rect_Item_MouseOver);
            Canvas.SetLeft(Rect_Item_MouseOver, 4);
            Canvas.SetTop(Rect_Item_MouseOver, 0);

            //Item列表底
            temp = new System.Windows.Controls.Image();
            temp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_sliddown_bg_botton.png"));
            temp.Width = 120;
            temp.Height = 3;
            temp.Visibility = System.Windows.Visibility.Hidden;
            ImageList.Add(temp);
            this.Items.Children.Add(temp);
            Canvas.SetLeft(temp, 0);
            // The bottom cap follows the last row: (n-1)*25+49 equals n*25+24, so with 3 drives it
            // lands at 99. With no fixed, ready drive it lands at 24.
            Canvas.SetTop(temp, (iDriveIndex - 1) * 25 + 49);

            //Item列表按鈕
            ListButton.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_arrow_(default).png"));
            ListButton.Width = 24;
            ListButton.Height = 25;
            ListButton.MouseDown += new MouseButtonEventHandler(ListButton_MouseDown);
            ListButton.MouseUp += new MouseButtonEventHandler(ListButton_MouseUp);
            ListButton.MouseEnter += new System.Windows.Input.MouseEventHandler(ListButton_MouseEnter);
            ListButton.MouseLeave += new System.Windows.Input.MouseEventHandler(ListButton_MouseLeave);
            ListButton.Cursor = System.Windows.Input.Cursors.Hand;
            this.Items.Children.Add(ListButton);
            Panel.SetZIndex(ListButton, 10);
            Canvas.SetLeft(ListButton, 96);
            Canvas.SetTop(ListButton, 0);

            //1 of 3
            if (FunctionName == "DiskDefrag")
                EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(default).png"));
            else
                EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(defaultdisable).png"));
            EFButton_1.Width = 237;
            EFButton_1.Height = 45;
            EF_BG.Children.Add(EFButton_1);
            Panel.SetZIndex(EFButton_1, 10);
            Canvas.SetLeft(EFButton_1, 0);
            Canvas.SetTop(EFButton_1, 263);

            // Only DiskDefrag gets labels and handlers on buttons 1 and 2. For the other jobs
            // those two buttons stay greyed images with nothing attached to click.
            if (FunctionName == "DiskDefrag")
            {
                EFButton_1_Label.Content = Lang.sLangGetString("IDS_ExtraFunction3");
                EFButton_1_Label.Width = 237;
                EFButton_1_Label.Height = 45;
                EFButton_1_Label.FontSize = 13;
                EFButton_1_Label.Cursor = System.Windows.Input.Cursors.Hand;
                EFButton_1_Label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                EFButton_1_Label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                SolidColorBrush scb = new SolidColorBrush();
                // The caption grey is ARGB 255,169,171,174, and the same value is used for every
                // button label.
                scb.Color = System.Windows.Media.Color.FromArgb(255, 169, 171, 174);
                EFButton_1_Label.Foreground = scb;
                EFButton_1_Label.MouseDown += new MouseButtonEventHandler(EFButton_1_MouseDown);
                EFButton_1_Label.MouseUp += new MouseButtonEventHandler(EFButton_1_MouseUp);
                EFButton_1_Label.MouseEnter += new System.Windows.Input.MouseEventHandler(EFButton_1_MouseEnter);
                EFButton_1_Label.MouseLeave += new System.Windows.Input.MouseEventHandler(EFButton_1_MouseLeave);
                EF_BG.Children.Add(EFButton_1_Label);
                Panel.SetZIndex(EFButton_1_Label, 10);
                Canvas.SetLeft(EFButton_1_Label, 0);
                Canvas.SetTop(EFButton_1_Label, 263);
            }

            //2 of 3
            if (FunctionName == "DiskDefrag")
                EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(default).png"));
            else
                EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(defaultdisable).png"));
            EFButton_2.Width = 237;
            EFButton_2.Height = 45;
            EF_BG.Children.Add(EFButton_2);
            Panel.SetZIndex(EFButton_2, 10);
            Canvas.SetLeft(EFButton_2, 237);
            Canvas.SetTop(EFButton_2, 263);
            if (FunctionName == "DiskDefrag")
            {
                EFButton_2_Label.Content = Lang.sLangGetString("IDS_ExtraFunction4");
                EFButton_2_Label.Width = 237;
                EFButton_2_Label.Height = 45;
                EFButton_2_Label.FontSize = 13;
                EFButton_2_Label.Cursor = System.Windows.Input.Cursors.Hand;
                EFButton_2_Label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                EFButton_2_Label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                SolidColorBrush scb = new SolidColorBrush();
                scb.Color = System.Windows.Media.Color.FromArgb(255, 169, 171, 174);
                EFButton_2_Label.Foreground = scb;
                EFButton_2_Label.MouseDown += new MouseButtonEventHandler(EFButton_2_MouseDown);
                EFButton_2_Label.MouseUp += new MouseButtonEventHandler(EFButton_2_MouseUp);
                EFButton_2_Label.MouseEnter += new System.Windows.Input.MouseEventHandler(EFButton_2_MouseEnter);
                EFButton_2_Label.MouseLeave += new System.Windows.Input.MouseEventHandler(EFButton_2_MouseLeave);
                EF_BG.Children.Add(EFButton_2_Label);
                Panel.SetZIndex(EFButton_2_Label, 10);
                Canvas.SetLeft(EFButton_2_Label, 237);
                Canvas.SetTop(EFButton_2_Label, 263);
            }

            //3 of 3
            if (FunctionName == "DiskDefrag")
                EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(disable).png"));
            else
                EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(default).png"));
            EFButton_3.Width = 237;
            EFButton_3.Height = 45;
            EF_BG.Children.Add(EFButton_3);
            Panel.SetZIndex(EFButton_3, 10);
            Canvas.SetLeft(EFButton_3, 474);
            Canvas.SetTop(EFButton_3, 263);

            if (FunctionName == "DiskDefrag")
            {
                EFButton_3_Label.Content = Lang.sLangGetString("IDS_ExtraFunction5");
                EFButton_3_Label.Width = 237;
                EFButton_3_Label.Height = 45;
                EFButton_3_Label.FontSize = 13;
                EFButton_3_Label.Cursor = System.Windows.Input.Cursors.Hand;
                // For DiskDefrag, button 3 starts disabled at 0.2 opacity. It becomes usable once
                // a run starts, when EFButton_1_MouseUp or EFButton_2_MouseUp turns it into the
                // Cancel button.
                EFButton_3_Label.IsEnabled = false;
                EFButton_3_Label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                EFButton_3_Label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                SolidColorBrush scb = new SolidColorBrush();
                scb.Color = System.Windows.Media.Color.FromArgb(255, 169, 171, 174);
                EFButton_3_Label.Foreground = scb;
                EFButton_3_Label.Opacity = 0.2;
                EFButton_3_Label.MouseDown += new MouseButtonEventHandler(EFButton_3_MouseDown);
                EFButton_3_Label.MouseUp += new MouseButtonEventHandler(EFButton_3_MouseUp);
                EFButton_3_Label.MouseEnter += new System.Windows.Input.MouseEventHandler(EFButton_3_MouseEnter);
                EFButton_3_Label.MouseLeave += new System.Windows.Input.MouseEventHandler(EFButton_3_MouseLeave);
                EF_BG.Children.Add(EFButton_3_Label);
                Panel.SetZIndex(EFButton_3_Label, 10);
                Canvas.SetLeft(EFButton_3_Label, 474);
                Canvas.SetTop(EFButton_3_Label, 263);

                // The 24-px system shield icon is turned into a WPF image by saving the GDI bitmap
                // as PNG into a MemoryStream and converting that stream. Both placed copies share
                // the one ImageSource.
                var icon = new System.Drawing.Icon(SystemIcons.Shield, 24, 24);
                Bitmap bitmap = System.Drawing.Bitmap.FromHicon(icon.Handle);
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                ImageSourceConverter c = new ImageSourceConverter();

                System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                img.Width = 24;
                img.Height = 24;
                img.Source = (ImageSource)c.ConvertFrom(ms);
                EF_BG.Children.Add(img);
                Panel.SetZIndex(img, 9);
                // Left 213 and 450 put the icon in the top-right corner of buttons 1 and 2,
                // because 213+24 = 237 and 450+24 = 474 are those buttons' right edges.
                Canvas.SetLeft(img, 213);
                Canvas.SetTop(img, 263);

                System.Windows.Controls.Image img_1 = new System.Windows.Controls.Image();
                img_1.Width = 24;
                img_1.Height = 24;
                img_1.Source = img.Source;
                EF_BG.Children.Add(img_1);
                Panel.SetZIndex(img_1, 9);
                Canvas.SetLeft(img_1, 450);
                Canvas.SetTop(img_1, 263);
            }
            else
            {
                // For DeleteTemptFile and DiskClear, button 3 is the only active button. Only its
                // caption differs between the two jobs.
                if (FunctionName == "DeleteTemptFile")
                    EFButton_3_Label.Content = Lang.sLangGetString("IDS_ExtraFunction10");
                else if (FunctionName == "DiskClear")
                    EFButton_3_Label.Content = Lang.sLangGetString("IDS_ExtraFunction2");
                EFButton_3_Label.Width = 237;
                EFButton_3_Label.Height = 45;
                EFButton_3_Label.FontSize = 14;
                EFButton_3_Label.Cursor = System.Windows.Input.Cursors.Hand;
                EFButton_3_Label.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                EFButton_3_Label.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                SolidColorBrush scb = new SolidColorBrush();
                scb.Color = System.Windows.Media.Color.FromArgb(255, 169, 171, 174);
                EFButton_3_Label.Foreground = scb;
                EFButton_3_Label.MouseDown += new MouseButtonEventHandler(EFButton_3_MouseDown);
                EFButton_3_Label.MouseUp += new MouseButtonEventHandler(EFButton_3_MouseUp);
                EFButton_3_Label.MouseEnter += new System.Windows.Input.MouseEventHandler(EFButton_3_MouseEnter);
                EFButton_3_Label.MouseLeave += new System.Windows.Input.MouseEventHandler(EFButton_3_MouseLeave);
                EF_BG.Children.Add(EFButton_3_Label);
                Panel.SetZIndex(EFButton_3_Label, 10);
                Canvas.SetLeft(EFButton_3_Label, 474);
                Canvas.SetTop(EFButton_3_Label, 263);
            }

            // Wrapping applies to the TextBlock, which has a fixed width of 468, 20 px narrower
            // than the viewer. Long lines therefore wrap, and only tall reports scroll.
            ReportText.TextWrapping = TextWrapping.WrapWithOverflow;
            ReportViewer.Content = ReportText;
            ReportViewer.Foreground = System.Windows.Media.Brushes.White;
            ReportViewer.Background = System.Windows.Media.Brushes.Transparent;
            ReportViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            ReportViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            ReportViewer.FontFamily = new FontFamily("Arial");
            Panel.SetZIndex(ReportViewer, 0);
            EF_BG.Children.Add(ReportViewer);
            // DeleteTemptFile uses a shorter report box placed lower (top 180, height 60), below
            // the three check boxes.
            if (FunctionName == "DeleteTemptFile")
            {
                ReportViewer.Width = 488;
                ReportText.Width = 468;
                ReportViewer.Height = 60;
                ReportViewer.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                ReportViewer.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                Canvas.SetLeft(ReportViewer, 157);
                Canvas.SetTop(ReportViewer, 180);
            }
            else
            {
                ReportViewer.Width = 488;
                ReportText.Width = 468;
                ReportViewer.Height = 94;
                Canvas.SetLeft(ReportViewer, 157);
                Canvas.SetTop(ReportViewer, 125);
            }
            // progress1.gif is opened from the working directory rather than from the pack
            // resources, so the constructor throws if that file is missing there. The stream stays
            // open while resultBitmap is in use.
            Stream stream = File.Open(Directory.GetCurrentDirectory() + "\\Image\\ExtraFunction\\progress1.gif", FileMode.Open, FileAccess.Read, FileShare.Read);
            Bitmap resultBitmap = new Bitmap(stream);

            TempImageExpender.Image = resultBitmap;
            TempImageExpender.Visibility = System.Windows.Visibility.Hidden;
            EF_BG.Children.Add(TempImageExpender);
            Canvas.SetLeft(TempImageExpender, 450);
            Canvas.SetTop(TempImageExpender, 185);

            // DeleteTemptFile adds a heading and three check boxes, Option_1 to Option_3, at tops
            // 83, 110 and 137. Each row is 27 px below the previous one, and each label sits 3 px
            // higher than its box.
            if (FunctionName == "DeleteTemptFile")
            {
                System.Windows.Controls.Image imageTemp;
                System.Windows.Controls.Label LabelTemp;

                LabelTemp = new System.Windows.Controls.Label();
                LabelTemp.Content = Lang.sLangGetString("IDS_ExtraFunction6");
                LabelTemp.FontSize = 12;
                LabelTemp.FontFamily = new FontFamily("Arial bold");
                SolidColorBrush scb = new SolidColorBrush();
                scb.Color = System.Windows.Media.Color.FromArgb(255, 0, 160, 233);
                LabelTemp.Foreground = scb;
                LabelTemp.Height = 30;
                LabelTemp.Width = 300;
                EF_BG.Children.Add(LabelTemp);
                Canvas.SetLeft(LabelTemp, 127);
                Canvas.SetTop(LabelTemp, 52);

                imageTemp = new System.Windows.Controls.Image();
                LabelTemp = new System.Windows.Controls.Label();
                imageTemp.Width = 18;
                imageTemp.Height = 19;
                imageTemp.Name = "Option_1";
                imageTemp.Cursor = System.Windows.Input.Cursors.Hand;
                imageTemp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                // Tag "1" means checked. TempImage_MouseUp flips it between "1" and "0" and swaps
                // the picture.
                imageTemp.Tag = "1";
                imageTemp.MouseUp += new MouseButtonEventHandler(TempImage_MouseUp);
                EF_BG.Children.Add(imageTemp);
                Canvas.SetLeft(imageTemp, 132);
                Canvas.SetTop(imageTemp, 83);
                LabelTemp.Content = Lang.sLangGetString("IDS_ExtraFunction7");
                LabelTemp.FontSize = 12;
                LabelTemp.FontFamily = new FontFamily("Arial bold");
                LabelTemp.Foreground = scb;
                LabelTemp.Height = 30;
                LabelTemp.Width = 300;
                EF_BG.Children.Add(LabelTemp);
                Canvas.SetLeft(LabelTemp, 159);
                Canvas.SetTop(LabelTemp, 80);

                imageTemp = new System.Windows.Controls.Image();
                LabelTemp = new System.Windows.Controls.Label();
                imageTemp.Width = 18;
                imageTemp.Height = 19;
                imageTemp.Name = "Option_2";
                imageTemp.Cursor = System.Windows.Input.Cursors.Hand;
                imageTemp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                imageTemp.Tag = "1";

                imageTemp.MouseUp += new MouseButtonEventHandler(TempImage_MouseUp);
                EF_BG.Children.Add(imageTemp);
                Canvas.SetLeft(imageTemp, 132);
                Canvas.SetTop(imageTemp, 110);
                LabelTemp.Content = Lang.sLangGetString("IDS_ExtraFunction8");
                LabelTemp.FontSize = 12;
                LabelTemp.FontFamily = new FontFamily("Arial bold");
                LabelTemp.Foreground = scb;
                LabelTemp.Height = 30;
                LabelTemp.Width = 300;
                EF_BG.Children.Add(LabelTemp);
                Canvas.SetLeft(LabelTemp, 159);
                Canvas.SetTop(LabelTemp, 107);

                imageTemp = new System.Windows.Controls.Image();
                LabelTemp = new System.Windows.Controls.Label();
                imageTemp.Width = 18;
                imageTemp.Height = 19;
                imageTemp.Name = "Option_3";
                imageTemp.Cursor = System.Windows.Input.Cursors.Hand;
                imageTemp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png"));
                imageTemp.Tag = "1";
                imageTemp.MouseUp += new MouseButtonEventHandler(TempImage_MouseUp);
                EF_BG.Children.Add(imageTemp);
                Canvas.SetLeft(imageTemp, 132);
                Canvas.SetTop(imageTemp, 137);
                LabelTemp.Content = Lang.sLangGetString("IDS_ExtraFunction9");
                LabelTemp.FontSize = 12;
                LabelTemp.FontFamily = new FontFamily("Arial bold");
                LabelTemp.Foreground = scb;
                LabelTemp.Height = 30;
                LabelTemp.Width = 300;
                EF_BG.Children.Add(LabelTemp);
                Canvas.SetLeft(LabelTemp, 159);
                Canvas.SetTop(LabelTemp, 134);

                // All three boxes start checked, so the selection string starts with all three
                // names. This replaces the drive text that was stored while the drive list was
                // built.
                SelectedItemName = "Option_1Option_2Option_3";
            }
            else
            {
                System.Windows.Controls.Label LabelTemp = new System.Windows.Controls.Label();
                LabelTemp.Content = Lang.sLangGetString("IDS_ExtraFunction1");
                LabelTemp.FontSize = 12;
                LabelTemp.FontFamily = new FontFamily("Arial bold");
                LabelTemp.Foreground = System.Windows.Media.Brushes.DeepSkyBlue;
                LabelTemp.Height = 30;
                LabelTemp.Width = 300;
                EF_BG.Children.Add(LabelTemp);
                Canvas.SetLeft(LabelTemp, 20);
                Canvas.SetTop(LabelTemp, 62);
            }

            // Only the drive jobs show the drive drop-down; DeleteTemptFile hides the whole Items
            // canvas.
            if (FunctionName == "DiskDefrag" || FunctionName == "DiskClear")
                this.Items.Visibility = System.Windows.Visibility.Visible;
            else
                this.Items.Visibility = System.Windows.Visibility.Hidden;

            // One tick handler serves every job, because every worker reports through
            // sDefragReport.
            T_DefragReport.Tick += new EventHandler(Timer_DefragReport);

            // A defrag.txt left in the working directory by an earlier run is picked up here. It
            // is read whole, deleted, trimmed, and handed to the timer as though a job had just
            // finished.
            try
            {
                sDefragReport = "";
                string filecontent = "";
                string sLine;
                StreamReader sr = new StreamReader(Directory.GetCurrentDirectory() + "\\defrag.txt", System.Text.Encoding.Default);

                while ((sLine = sr.ReadLine()) != null)
                {
                    filecontent += sLine + "\r\n";
                }
                sr.Close();
                File.Delete(Directory.GetCurrentDirectory() + "\\defrag.txt");
                // Text before the first "Report" is dropped, then CRs are removed and one pass
                // turns each "\n\n" into "\n". For example, "x\r\nReport\r\n\r\nA\r\n" becomes
                // "Report\n\nA\n", then "Report\nA\n", and after Trim "Report\nA". Without
                // "Report" the text is kept as read.
                if (filecontent.IndexOf("Report") != -1)
                {
                    filecontent = filecontent.Substring(filecontent.IndexOf("Report"), filecontent.Length - filecontent.IndexOf("Report"));
                    filecontent = filecontent.Replace("\r", "");
                    filecontent = filecontent.Replace("\n\n", "\n");
                    filecontent = filecontent.Trim();
                }
                sDefragReport = filecontent;
                // No Interval has been set at this point. The timer stops on the first tick that
                // finds a non-empty report, so an empty file leaves it ticking until a later job
                // fills sDefragReport.
                T_DefragReport.Start();

            }
            catch (FileNotFoundException)
            {
                // Without defrag.txt the report stays empty and the timer is not started here.
                sDefragReport = "";
            }
        }

        #region Application Distroy

        /// <summary>
        /// The finalizer calls Dispose(false), which skips the reference cleanup and only sets
        /// isDisposed.
        /// </summary>
        ~ExtraFunction()
        {
            Dispose(false);
        }

        /// <summary>
        /// With Diposing true, the first call drops the references to the built controls, the drive
        /// list and the shared menu. Later calls do nothing, because isDisposed is set at the end
        /// in either case.
        /// </summary>
        protected void Dispose(bool Diposing)
        {
            if (!isDisposed)
            {
                if (Diposing)
                {
                    this.FunctionName = null;
                    this.BG_Top = null;
                    this.BG_Body = null;
                    //Button事件
                    this.Button_Close = null;
                    //Item列表按鈕
                    this.ListButton = null;
                    //ExtraFunction按鈕
                    this.EFButton_1 = null;
                    this.EFButton_2 = null;
                    this.EFButton_3 = null;
                    //ExtraFunction按鈕文字
                    this.EFButton_1_Label = null;
                    this.EFButton_2_Label = null;
                    this.EFButton_3_Label = null;
                    // 選取Item
                    this.SelectedItem = null;
                    // Mouse移動到Item的方框
                    this.Rect_Item_MouseOver = null;
                    // Item列表 Take Items of List
                    this.ImageList = null;
                    // 右鍵列表 Take right list items
                    this.m_contextMenu = null;
                    this.ReportViewer = null;
                }
            }
            isDisposed = true;
        }


        /// <summary>
        /// Public entry point. It runs the full cleanup and then suppresses the finalizer, since
        /// its Dispose(false) would have nothing left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        //checkbox按鈕是否被選取
        private void TempImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Each check box keeps its state in Tag, and its name is what gets added to or removed
            // from SelectedItemName.
            System.Windows.Controls.Image imageTemp = sender as System.Windows.Controls.Image;

            // Checking appends the box name and unchecking removes it, so the order can change.
            // Unchecking Option_2 in "Option_1Option_2Option_3" leaves "Option_1Option_3", and
            // checking it again gives "Option_1Option_3Option_2". DoWork_DeleteTempFile only tests
            // with IndexOf, so order does not matter. With all boxes unchecked the string is "",
            // which makes EFButton_3_MouseUp return early.
            if (imageTemp.Tag as string == "0")
            {
                imageTemp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-add.png", UriKind.Absolute));
                imageTemp.Tag = "1";
                SelectedItemName += imageTemp.Name;
            }
            else
            {
                imageTemp.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\checkbox-none.png", UriKind.Absolute));
                imageTemp.Tag = "0";
                SelectedItemName = SelectedItemName.Replace(imageTemp.Name, "");
            }
        }

        /// <summary>
        /// Hides the hover bar when the pointer leaves any drive row.
        /// </summary>
        private void Item_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Rect_Item_MouseOver.Visibility = System.Windows.Visibility.Hidden;
        }

        private void Item_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Label l = sender as Label;
            int index = 0;
            // A Tag that fails to parse leaves index at 0, which places the bar on the first row.
            int.TryParse(l.Tag as string, out index);

            Rect_Item_MouseOver.Visibility = System.Windows.Visibility.Visible;
            // The bar sits 3 px inside its row: row n starts at n*25+24 and the bar at n*25+27, so
            // 52 for row 1.
            Canvas.SetTop(Rect_Item_MouseOver, index * 25 + 27);
        }

        /// <summary>
        /// Clicking the selected-drive text opens or closes the list, just like the arrow button.
        /// </summary>
        private void SelectItem_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ListButton_OpenClose();
        }

        /// <summary>
        /// The down, over and default images give the arrow a pressed and hover look. Only MouseUp
        /// actually toggles the list.
        /// </summary>
        private void ListButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            ListButton.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_arrow_(down).png", UriKind.Absolute));
        }

        private void ListButton_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ListButton.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_arrow_(default).png", UriKind.Absolute));
            ListButton_OpenClose();
        }

        private void ListButton_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ListButton.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_arrow_(over).png", UriKind.Absolute));
        }

        private void ListButton_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ListButton.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\slidbox_arrow_(default).png", UriKind.Absolute));
        }

        /// <summary>
        /// Picking a drive row updates the selection, shows that drive's details, re-enables
        /// buttons 1 and 2, and closes the list.
        /// </summary>
        private void Item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Label l = (Label)sender;
            string SelectedRoad = l.Content as string;
            SelectedItem.Content = SelectedRoad;
            // SelectedItemName keeps the two leading spaces (for example "  D:"), while DriveInfo
            // is given the trimmed "D:\".
            SelectedItemName = SelectedRoad.Split('\\')[0];
            SelectedRoad = SelectedRoad.Trim();
            DriveInfo d = new DriveInfo(SelectedRoad);

            EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(default).png", UriKind.Absolute));
            EFButton_1_Label.IsEnabled = true;
            EFButton_1_Label.Opacity = 1;
            EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(default).png", UriKind.Absolute));
            EFButton_2_Label.IsEnabled = true;
            EFButton_2_Label.Opacity = 1;

            // Uses the same GB truncation as the constructor. lTotalFreeSpace becomes the new
            // drive's baseline.
            ReportText.Text = "" + d.Name + "\nDrive Format : " + d.DriveFormat
                + "\nTotal Free Space : " + (d.TotalFreeSpace / 1024 / 1024 / 1024) + " GB"
                + "\nTotal Size : " + (d.TotalSize / 1024 / 1024 / 1024) + " GB";
            lTotalFreeSpace = d.TotalFreeSpace;

            // This runs while bListOpen is true, so the call closes the list and shows the report
            // area again.
            this.ListButton_OpenClose();

            // For DiskDefrag, button 3 is greyed again after a new pick, so the previous drive's
            // stored report can no longer be opened from it.
            if (FunctionName == "DiskDefrag")
            {
                EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(disable).png", UriKind.Absolute));
                EFButton_3_Label.IsEnabled = false;
                EFButton_3_Label.Opacity = 0.2;
            }
        }

        /// <summary>
        /// Toggles the drop-down, with bListOpen telling the current state. When true (open), it
        /// hides every ImageList entry and shows the report area. When false, it shows the entries
        /// and hides the report area. The progress visuals are hidden in both cases.
        /// </summary>
        private void ListButton_OpenClose()
        {
            if (AnimationImage != null)
                AnimationImage.Visibility = System.Windows.Visibility.Hidden;
            TempImageExpender.Visibility = System.Windows.Visibility.Hidden;

            if (bListOpen)
                ReportViewer.Visibility = System.Windows.Visibility.Visible;
            else
                ReportViewer.Visibility = System.Windows.Visibility.Hidden;

            for (int i = 0; i < ImageList.Count; i++)
            {
                object temp = ImageList[i];
                // Entries are matched by their exact runtime type name, so only Label and Image
                // objects are toggled; those are the only two types added to ImageList.
                if (temp.GetType().ToString() == "System.Windows.Controls.Label")
                {
                    Label l = (Label)temp;
                    if (bListOpen)
                        l.Visibility = System.Windows.Visibility.Hidden;
                    else
                        l.Visibility = System.Windows.Visibility.Visible;
                }
                else if (temp.GetType().ToString() == "System.Windows.Controls.Image")
                {
                    System.Windows.Controls.Image img = (System.Windows.Controls.Image)temp;
                    if (bListOpen)
                        img.Visibility = System.Windows.Visibility.Hidden;
                    else
                        img.Visibility = System.Windows.Visibility.Visible;
                }
            }
            // Flipped last, because the visibility updates above read the old value.
            bListOpen = !bListOpen;
        }

        /// <summary>
        /// Closing kills each running process named Defrag, whatever started it, and then requests
        /// a collection of generations 0 and 1.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Diagnostics.Process[] defragProcesses = Process.GetProcessesByName("Defrag");

            foreach (Process defragProcess in defragProcesses)
            {
                defragProcess.Kill();
            }

            GC.Collect(1);
        }

        /// <summary>
        /// Shows the pressed image; the actual close happens on MouseUp.
        /// </summary>
        private void Button_Close_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(down).png", UriKind.Absolute));

        }

        /// <summary>
        /// Close sequence: the over image is shown, and if rectangle2 is non-null it is hidden. The
        /// window is then moved to Top -400, the context-menu items disabled by the constructor are
        /// re-enabled, and the window closes. bSetting on the main window is set to false in every
        /// case.
        /// </summary>
        private void Button_Close_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(over).png", UriKind.Absolute));

            // FindResource throws when a key is missing, so both keys must exist in the main
            // window's resources.
            System.Windows.Shapes.Rectangle rectangle1 = (System.Windows.Shapes.Rectangle)Application.Current.MainWindow.FindResource("rectangle1");
            System.Windows.Shapes.Rectangle rectangle2 = (System.Windows.Shapes.Rectangle)Application.Current.MainWindow.FindResource("rectangle2");
            if (rectangle2 != null)
            {
                rectangle2.Visibility = System.Windows.Visibility.Hidden;
                Top = -400;

                for (int x = 1; x < m_contextMenu.Items.Count - 2; x++)
                {
                    m_contextMenu.Items[x].Enabled = true;
                }

                this.Close();
            }

            Application.Current.MainWindow.Resources["bSetting"] = false;
        }

        private void Button_Close_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(default).png", UriKind.Absolute));
        }

        private void Button_Close_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Button_Close.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\Setting\\close_(over).png", UriKind.Absolute));
        }

        /// <summary>
        /// Shows the pressed image for button 1; the run starts on MouseUp.
        /// </summary>
        private void EFButton_1_MouseDown(object sender, MouseButtonEventArgs e)
        {
            EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(down).png", UriKind.Absolute));
        }

        /// <summary>
        /// Starts an analyze run (iNowCmdType 1). The close button stays disabled until the timer
        /// sees the report, the list is closed if open, and button 3 becomes the Cancel button.
        /// </summary>
        private void EFButton_1_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Button_Close.IsEnabled = false;
            EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(over).png", UriKind.Absolute));
            if (bListOpen)
                this.ListButton_OpenClose();
            // The progress line is the IDS_ExtraFunction11 caption followed by the drive text as
            // listed, such as "  C:\", and then "  ...".
            ReportText.Text = Lang.sLangGetString("IDS_ExtraFunction11") + SelectedItem.Content + "  ...";
            EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(default).png", UriKind.Absolute));
            EFButton_3_Label.Content = Lang.sLangGetString("IDS_Cancel");
            EFButton_3_Label.IsEnabled = true;
            EFButton_3_Label.Opacity = 1;

            // For DiskDefrag, the drive picker and both run buttons are disabled, so
            // SelectedItemName and iNowCmdType keep their values while the worker reads them.
            if (FunctionName == "DiskDefrag")
            {
                SelectedItem.IsEnabled = false;
                ListButton.IsEnabled = false;

                TempImageExpender.Visibility = System.Windows.Visibility.Hidden;
                if (AnimationImage != null)
                    AnimationImage.Visibility = System.Windows.Visibility.Hidden;
                // Any earlier animation is hidden first. A new one is added at 556,147 in a 50x50
                // box and tagged "1" to match the command type.
                AnimationImage = new GIFImage("Pack://application:,,,/Image\\ExtraFunction\\Analyze\\%.png", 1000000, 18, false);
                EF_BG.Children.Add(AnimationImage);
                Canvas.SetLeft(AnimationImage, 556);
                Canvas.SetTop(AnimationImage, 147);
                AnimationImage.Width = 50;
                AnimationImage.Height = 50;
                AnimationImage.Tag = "1";
                // Must be set before the worker starts, because DoWork_Defrag picks the defrag
                // switches from it.
                iNowCmdType = 1;

                EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(disable).png", UriKind.Absolute));
                EFButton_1_Label.IsEnabled = false;
                EFButton_1_Label.Opacity = 0.2;
                EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(disable).png", UriKind.Absolute));
                EFButton_2_Label.IsEnabled = false;
                EFButton_2_Label.Opacity = 0.2;
                EFButton_3_Label.Content = Lang.sLangGetString("IDS_Cancel");
            }
            else
                TempImageExpender.Visibility = System.Windows.Visibility.Visible;

            T_DefragReport.Interval = new TimeSpan(0, 0, 0, 1);
            T_DefragReport.Start();

            // The extra Thread only creates a BackgroundWorker and returns; the real work runs in
            // DoWork_Defrag on a thread-pool thread.
            ParameterizedThreadStart threadFunction = new ParameterizedThreadStart(thread_DiskDefrag);
            Thread thread = new Thread(threadFunction);
            // Cleared before thread.Start. The timer ticks on this same UI thread, so it cannot
            // run before this handler returns, and it then sees "" until the worker writes its
            // result.
            sDefragReport = "";
            try
            {
                thread.Start("thread_DiskDefrag");
            }
            catch (Exception ex)
            {
                Console.WriteLine("ex : " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread on each tick. While sDefragReport is "" it does nothing. The first
        /// non-empty value stops the timer and restores the controls disabled when the job started.
        /// </summary>
        private void Timer_DefragReport(object sender, EventArgs e)
        {
            if (this.sDefragReport != "")
            {
                T_DefragReport.Stop();

                SelectedItem.IsEnabled = true;
                ListButton.IsEnabled = true;
                if (AnimationImage != null)
                    AnimationImage.Visibility = System.Windows.Visibility.Hidden;
                TempImageExpender.Visibility = System.Windows.Visibility.Hidden;
                Button_Close.IsEnabled = true;
                EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(default).png", UriKind.Absolute));
                // Button 3 after a run: DeleteTemptFile and DiskClear get their action button
                // back. For DiskDefrag, a "Canceled" result greys it; otherwise it keeps its
                // enabled state so it can open the stored report.
                if (FunctionName != "DiskDefrag")
                {
                    EFButton_3_Label.IsEnabled = true;
                    EFButton_3_Label.Opacity = 1;
                }
                else if (this.sDefragReport == "Canceled")
                {
                    EFButton_3_Label.IsEnabled = false;
                    EFButton_3_Label.Opacity = 0.2;
                }

                // For DiskDefrag, the caption returns from Cancel to IDS_ExtraFunction5, which
                // EFButton_3_MouseUp reads as the request to show the report.
                if (FunctionName == "DiskDefrag")
                {
                    EFButton_3_Label.Content = Lang.sLangGetString("IDS_ExtraFunction5");
                    EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(default).png", UriKind.Absolute));
                    EFButton_1_Label.IsEnabled = true;
                    EFButton_1_Label.Opacity = 1;
                    EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(default).png", UriKind.Absolute));
                    EFButton_2_Label.IsEnabled = true;
                    EFButton_2_Label.Opacity = 1;
                }

                // A finished DiskDefrag run only gets " Done." appended, and its report waits in
                // sDefragReport for button 3. Other jobs, and a cancelled defrag, append the
                // report text at once; for example, the progress line plus " Done." plus
                // "\nDeleted Cookies.".
                if (this.sDefragReport != "Canceled")
                    ReportText.Text += " Done.";

                if (FunctionName != "DiskDefrag" || this.sDefragReport == "Canceled")
                    ReportText.Text += this.sDefragReport;
            }
        }

        /// <summary>
        /// Runs on the short-lived thread started by EFButton_1_MouseUp or EFButton_2_MouseUp. It
        /// wires DoWork_Defrag to a new BackgroundWorker, starts it and returns. No completion
        /// handler is attached, so the result travels only through sDefragReport.
        /// </summary>
        private void thread_DiskDefrag(object objTemp)
        {
            // Construct Instance of BackGoundWorker
            BackgroundWorker bgThread = new BackgroundWorker();
            // Register DoWork event handler, DoWork event handler is the entry point to the background thread
            bgThread.DoWork += new DoWorkEventHandler(DoWork_Defrag);
            // Start the background thread
            bgThread.RunWorkerAsync();
        }

        /// <summary>
        /// Builds a defrag command from SelectedItemName and iNowCmdType, runs it and waits for it
        /// to exit. It then reads and trims defrag.txt from the working directory and hands the
        /// result to the timer.
        /// </summary>
        private void DoWork_Defrag(Object sender, DoWorkEventArgs e)
        {
            int iRun = this.iDefragRun;
            string strCmdText = null;

            Common common = new Common();
            // The OS text steers the switches: any value containing "XP" takes the XP variants,
            // and every other value takes the newer ones.
            string OSVersion = common.getOSInfo();
            common = null;

            string strCmd = null;
            // A leftover defrag.txt is removed first, so only this run's output is read
            // afterwards.
            if (File.Exists(Directory.GetCurrentDirectory() + "\\defrag.txt"))
            {
                File.Delete(Directory.GetCurrentDirectory() + "\\defrag.txt");
            }

            switch (this.iNowCmdType)
            {
                case 1:
                    //analye
                    if (OSVersion.IndexOf("XP") == -1)
                    {
                        // SelectedItemName keeps its leading spaces, so strCmd reads like "  C: /A
                        // /H /V". strCmdText then reads like defrag   C: /A /H /V >
                        // "<dir>\defrag.txt".
                        strCmd = this.SelectedItemName + " /A /H /V";
                        strCmdText = "defrag " + strCmd + " > \"" + Directory.GetCurrentDirectory() + "\\defrag.txt\"";
                    }
                    else
                    {
                        strCmd = this.SelectedItemName + " /A /V";
                        strCmdText = "defrag " + strCmd + " > \"" + Directory.GetCurrentDirectory() + "\\defrag.txt\"";
                    }
                    break;
                // Case 2 uses the same pattern without /A. Any other iNowCmdType leaves both
                // command strings null.
                case 2:
                    if (OSVersion.IndexOf("XP") == -1)
                    {
                        strCmd = this.SelectedItemName + " /H /V";
                        strCmdText = "defrag " + strCmd + " > \"" + Directory.GetCurrentDirectory() + "\\defrag.txt\"";
                    }
                    else
                    {
                        strCmd = this.SelectedItemName + " /V/F ";
                        strCmdText = "defrag " + strCmd + " > \"" + Directory.GetCurrentDirectory() + "\\defrag.txt\"";
                    }
                    break;
            }

            this.sDefragReport = "";
            string sResult = "";

            try
            {
                Process p = new Process();
                // On 64-bit Windows, cmd runs 64bit_os.exe with "Defrag", the OS text and strCmd,
                // for example "/c  64bit_os.exe Defrag Win7  C: /A /H /V", where the gap before C:
                // comes from SelectedItemName. The call blocks until cmd exits; defrag.txt is read
                // below only if it exists.
                if (Environment.Is64BitOperatingSystem == true)
                {
                    p.StartInfo.FileName = "cmd.exe";
                    p.StartInfo.Arguments = "/c  64bit_os.exe Defrag " + OSVersion + strCmd;
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardInput = true;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.RedirectStandardError = true;
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    p.WaitForExit();
                }
                else
                {
                    // On 32-bit Windows, cmd runs the redirected defrag line itself through the
                    // shell in a hidden window. It uses the runas verb except on XP, and a refused
                    // elevation on that start surfaces as a Win32Exception.
                    ProcessStartInfo psi = new ProcessStartInfo();
                    psi.UseShellExecute = true;                      //需要先启动shell  
                    psi.CreateNoWindow = true;                     //不建新窗口  
                    psi.RedirectStandardOutput = false;              //不重定向输出  
                    psi.RedirectStandardInput = false;               //不重定向输入  
                    psi.ErrorDialog = true;
                    psi.WindowStyle = ProcessWindowStyle.Hidden;
                    psi.FileName = "cmd.exe";
                    // The working directory is the drive text, such as "  C:". The output path in
                    // strCmdText is absolute, so it does not depend on this setting.
                    psi.WorkingDirectory = this.SelectedItemName;                       //工作路径
                    if (OSVersion.IndexOf("XP") == -1)
                        psi.Verb = "runas";                                     //获取管理员权限
                    psi.Arguments = "/c " + strCmdText;                   //参数说明：c 执行    text 运行的命令

                    p = new Process();
                    p.StartInfo = psi;
                    p.Start();
                    p.WaitForExit();
                }

            }
            catch (System.ComponentModel.Win32Exception)
            {
                // A Win32Exception from starting the process becomes "Canceled", which the timer
                // treats specially. Any other exception is ignored, and the run reports whatever
                // defrag.txt holds.
                sResult = "Canceled";
            }
            catch (Exception)
            {
            }

            // Any output file is read whole and then deleted. Its lines are appended to sResult,
            // so after a Win32Exception the text starts with "Canceled".
            if (File.Exists(Directory.GetCurrentDirectory() + "\\defrag.txt"))
            {
                StreamReader sr = new StreamReader(Directory.GetCurrentDirectory() + "\\defrag.txt", System.Text.Encoding.Default);
                string sLine;
                while ((sLine = sr.ReadLine()) != null)
                {
                    sResult += sLine + "\r\n";
                }
                sr.Close();
                File.Delete(Directory.GetCurrentDirectory() + "\\defrag.txt");
            }

            // Same trimming as in the constructor: text before the first "Report" is dropped, CRs
            // are removed, one pass turns "\n\n" into "\n", and then Trim runs.
            if (sResult.IndexOf("Report") != -1)
            {
                sResult = sResult.Substring(sResult.IndexOf("Report"), sResult.Length - sResult.IndexOf("Report"));
                sResult = sResult.Replace("\r", "");
                sResult = sResult.Replace("\n\n", "\n");
                sResult = sResult.Trim();
            }

            // Written once, after the file has been read and trimmed. sResult is local until here,
            // so the timer never sees a partial report. A run cancelled meanwhile writes nothing.
            if (iRun == this.iDefragRun)
                this.sDefragReport = sResult;
        }

        /// <summary>
        /// Hover images for button 1: leaving restores the default picture and entering shows the
        /// over picture.
        /// </summary>
        private void EFButton_1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(default).png", UriKind.Absolute));
        }

        private void EFButton_1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(over).png", UriKind.Absolute));
        }

        /// <summary>
        /// Shows the pressed image for button 2; the run starts on MouseUp.
        /// </summary>
        private void EFButton_2_MouseDown(object sender, MouseButtonEventArgs e)
        {
            EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(down).png", UriKind.Absolute));
        }

        /// <summary>
        /// Starts a defragment run (iNowCmdType 2) with its own progress caption and animation.
        /// Unlike button 1, it changes button 3's caption to Cancel only when the job is
        /// DiskDefrag.
        /// </summary>
        private void EFButton_2_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Button_Close.IsEnabled = false;
            EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(over).png", UriKind.Absolute));
            if (bListOpen)
                this.ListButton_OpenClose();
            ReportText.Text = Lang.sLangGetString("IDS_ExtraFunction12") + SelectedItem.Content + "  ...";
            EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(default).png", UriKind.Absolute));
            EFButton_3_Label.IsEnabled = true;
            EFButton_3_Label.Opacity = 1;
            if (FunctionName == "DiskDefrag")
            {
                SelectedItem.IsEnabled = false;
                ListButton.IsEnabled = false;

                TempImageExpender.Visibility = System.Windows.Visibility.Hidden;
                if (AnimationImage != null)
                    AnimationImage.Visibility = System.Windows.Visibility.Hidden;
                // This animation goes at 556,155 in a 69x34 box, and its tag "2" matches the
                // command type.
                AnimationImage = new GIFImage("Pack://application:,,,/Image\\ExtraFunction\\Defrag\\%.png", 1000000, 27, false);
                EF_BG.Children.Add(AnimationImage);
                Canvas.SetLeft(AnimationImage, 556);
                Canvas.SetTop(AnimationImage, 155);
                AnimationImage.Width = 69;
                AnimationImage.Height = 34;
                AnimationImage.Tag = "2";
                // Set before the thread starts, so DoWork_Defrag builds the case-2 command.
                iNowCmdType = 2;

                EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(disable).png", UriKind.Absolute));
                EFButton_1_Label.IsEnabled = false;
                EFButton_1_Label.Opacity = 0.2;
                EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(disable).png", UriKind.Absolute));
                EFButton_2_Label.IsEnabled = false;
                EFButton_2_Label.Opacity = 0.2;
                EFButton_3_Label.Content = Lang.sLangGetString("IDS_Cancel");
            }

            // Same order as button 1: the poll starts, the report is cleared, and then the thread
            // starts.
            T_DefragReport.Interval = new TimeSpan(0, 0, 0, 1);
            T_DefragReport.Start();

            ParameterizedThreadStart threadFunction = new ParameterizedThreadStart(thread_DiskDefrag);
            Thread thread = new Thread(threadFunction);
            this.sDefragReport = "";
            try
            {
                thread.Start("thread_DiskDefrag");
            }
            catch (Exception ex)
            {
                Console.WriteLine("ex : " + ex.Message);
            }
        }

        private void EFButton_2_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(default).png", UriKind.Absolute));
        }

        private void EFButton_2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(over).png", UriKind.Absolute));
        }

        /// <summary>
        /// Shows the pressed image for button 3; the action happens on MouseUp.
        /// </summary>
        private void EFButton_3_MouseDown(object sender, MouseButtonEventArgs e)
        {
            EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(down).png", UriKind.Absolute));
        }

        /// <summary>
        /// Button 3 has several roles. It starts DeleteTemptFile or DiskClear, and for DiskDefrag
        /// it either shows the stored report or cancels the running command, depending on its
        /// caption.
        /// </summary>
        private void EFButton_3_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (AnimationImage != null)
                AnimationImage.Visibility = System.Windows.Visibility.Hidden;
            EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(over).png", UriKind.Absolute));
            if (bListOpen)
                this.ListButton_OpenClose();

            // An empty SelectedItemName stops here: there is no drive for the drive jobs, or no
            // checked option for DeleteTemptFile.
            if (SelectedItemName == "")
                return;

            // Close is blocked until the timer sees the result; the DiskDefrag branch turns it
            // back on straight away.
            Button_Close.IsEnabled = false;
            TempImageExpender.Visibility = System.Windows.Visibility.Visible;

            // The drop-down and button 3 are disabled, the poll starts, and the worker thread is
            // launched. The timer restores these controls once DoWork_DeleteTempFile writes its
            // report.
            if (FunctionName == "DeleteTemptFile")
            {
                ReportText.Text = "Deleteing  ...";
                SelectedItem.IsEnabled = false;
                ListButton.IsEnabled = false;
                EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(disable).png", UriKind.Absolute));
                EFButton_3_Label.IsEnabled = false;

                T_DefragReport.Interval = new TimeSpan(0, 0, 0, 1);
                T_DefragReport.Start();

                ParameterizedThreadStart threadFunction = new ParameterizedThreadStart(thread_DeleteTempFile);
                Thread thread = new Thread(threadFunction);
                sDefragReport = "";
                try
                {
                    thread.Start("thread_DeleteTempFile");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ex : " + ex.Message);
                }
            }
            else if (FunctionName == "DiskClear")
            {
                // DiskClear disables the same controls as the delete branch and shows a "Clearing"
                // line with the drive text.
                SelectedItem.IsEnabled = false;
                ListButton.IsEnabled = false;
                EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(disable).png", UriKind.Absolute));
                EFButton_3_Label.IsEnabled = false;
                ReportText.Text = "Clearing " + SelectedItem.Content + "  ...";

                T_DefragReport.Interval = new TimeSpan(0, 0, 0, 1);
                T_DefragReport.Start();

                // The baseline is taken again right before the cleanup, from the trimmed drive
                // text such as "C:", so the freed amount covers this run only.
                DriveInfo d = new DriveInfo(SelectedItemName.Trim());
                lTotalFreeSpace = d.TotalFreeSpace;

                ParameterizedThreadStart threadFunction = new ParameterizedThreadStart(thread_Clear);
                Thread thread = new Thread(threadFunction);
                sDefragReport = "";
                try
                {
                    thread.Start("thread_Clear");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ex : " + ex.Message);
                }
            }
            else if (FunctionName == "DiskDefrag")
            {
                // The caption decides the mode. IDS_ExtraFunction5 means a finished run, so the
                // stored report replaces the text area; any other caption (Cancel) means a run is
                // in progress.
                Button_Close.IsEnabled = true;
                if (EFButton_3_Label.Content as string == Lang.sLangGetString("IDS_ExtraFunction5"))
                {
                    ReportText.Text = this.sDefragReport;
                    if (AnimationImage != null)
                        AnimationImage.Visibility = System.Windows.Visibility.Hidden;
                    TempImageExpender.Visibility = System.Windows.Visibility.Hidden;
                    return;
                }

                // Cancelling kills each process named Defrag and increments iDefragRun. When the
                // worker's wait ends, it sees the changed counter and stores nothing, so the timer
                // is stopped here instead.
                Process[] temp_defrag = Process.GetProcessesByName("Defrag");
                foreach (Process defragProcess in temp_defrag)
                {
                    defragProcess.Kill();
                }
                iDefragRun++;
                T_DefragReport.Stop();

                // The controls return to the idle state: the drive picker and buttons 1 and 2 are
                // enabled, button 3 is greyed with its report caption, and the report area is
                // cleared.
                SelectedItem.IsEnabled = true;
                ListButton.IsEnabled = true;
                EFButton_1.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button1_(default).png", UriKind.Absolute));
                EFButton_1_Label.IsEnabled = true;
                EFButton_1_Label.Opacity = 1;
                EFButton_2.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button2_(default).png", UriKind.Absolute));
                EFButton_2_Label.IsEnabled = true;
                EFButton_2_Label.Opacity = 1;
                EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(disable).png", UriKind.Absolute));
                EFButton_3_Label.IsEnabled = false;
                EFButton_3_Label.Opacity = 0.2;
                EFButton_3_Label.Content = Lang.sLangGetString("IDS_ExtraFunction5");
                ReportText.Text = "";
                if (AnimationImage != null)
                    AnimationImage.Visibility = System.Windows.Visibility.Hidden;
                TempImageExpender.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Same pattern as thread_DiskDefrag, with DoWork_DeleteTempFile as the work.
        /// </summary>
        private void thread_DeleteTempFile(object objTemp)
        {
            // Construct Instance of BackGoundWorker
            BackgroundWorker bgThread = new BackgroundWorker();
            // Register DoWork event handler, DoWork event handler is the entry point to the background thread
            bgThread.DoWork += new DoWorkEventHandler(DoWork_DeleteTempFile);
            // Start the background thread
            bgThread.RunWorkerAsync();
        }

        /// <summary>
        /// Runs hidden cmd del commands for each checked option, one after another, and collects
        /// one line per option. The report is written once, at the end.
        /// </summary>
        private void DoWork_DeleteTempFile(Object sender, DoWorkEventArgs e)
        {

            //*********Delete Temp File
            string args = null;
            // One Process object is reused for every command by replacing its StartInfo before
            // each Start.
            Process myp = new Process();

            // Cleared at the start. Nothing else is written until the final append, so the timer
            // keeps waiting in the meantime.
            this.sDefragReport = "";
            string strReport = "";

            // Each command gets up to 10,000 ms. After that the code moves on whether or not cmd
            // has exited.
            int miTime = 10000;

            Common common = new Common();
            string OSVersion = common.getOSInfo();
            common = null;
            //刪除瀏覽器暫存資料 del /f /s /q "%userprofile%\Local Settings\Temporary Internet Files\*.*"
            //1 Delete Temporary Internet Files

            if (SelectedItemName.IndexOf("Option_1") != -1)
            {
                // Option_1 deletes the Temporary Internet Files folder under the user profile
                // recursively. The path is quoted because it contains spaces.
                args = "/c del /f /s /q \"%userprofile%\\Local Settings\\Temporary Internet Files\\*.* \" ";
                ProcessStartInfo info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                // Only an OS text of exactly "Win7" or "Vista" also runs the InetCpl.cpl
                // ClearMyTracksByProcess call.
                if (OSVersion == "Win7" || OSVersion == "Vista")
                {
                    args = "/c RunDll32.exe InetCpl.cpl,ClearMyTracksByProcess 8";
                    ProcessStartInfo infoV = new ProcessStartInfo("cmd", args);
                    infoV.RedirectStandardOutput = true;
                    infoV.UseShellExecute = false;
                    infoV.CreateNoWindow = true;
                    myp.StartInfo = infoV;
                    myp.Start();
                    myp.WaitForExit(miTime);
                }
                // The line is added after the commands, whatever their exit status.
                strReport += "\nDeleted Temporary Internet Files.";
            }

            //刪除cookie del /f /q %userprofile%\cookies\*.*
            //2 Delete Cookies
            if (SelectedItemName.IndexOf("Option_2") != -1)
            {
                // Option_2 deletes the files directly in %userprofile%\cookies; without /s,
                // subfolders are not included.
                args = "/c del /f /q %userprofile%\\cookies\\*.*";
                ProcessStartInfo info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = true;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                if (OSVersion == "Win7" || OSVersion == "Vista")
                {
                    args = "/c RunDll32.exe InetCpl.cpl,ClearMyTracksByProcess 2";
                    ProcessStartInfo infoV = new ProcessStartInfo("cmd", args);
                    infoV.RedirectStandardOutput = true;
                    infoV.UseShellExecute = false;
                    infoV.CreateNoWindow = true;
                    myp.StartInfo = infoV;
                    myp.Start();
                    myp.WaitForExit(miTime);
                }
                strReport += "\nDeleted Cookies.";
            }

            //刪除歷史瀏覽資訊del /f /s /q "%userprofile%\Local Settings\Temp\*.*"
            //3 Delete History
            if (SelectedItemName.IndexOf("Option_3") != -1)
            {
                // Option_3 deletes files under %userprofile%\Local Settings\Temp recursively, and
                // its report line says History.
                args = "/c del /f /s /q \"%userprofile%\\Local Settings\\Temp\\*.*\"";
                ProcessStartInfo info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                if (OSVersion == "Win7" || OSVersion == "Vista")
                {
                    args = "/c RunDll32.exe InetCpl.cpl,ClearMyTracksByProcess 1";
                    ProcessStartInfo infoV = new ProcessStartInfo("cmd", args);
                    infoV.RedirectStandardOutput = true;
                    infoV.UseShellExecute = false;
                    infoV.CreateNoWindow = true;
                    myp.StartInfo = infoV;
                    myp.Start();
                    myp.WaitForExit(miTime);
                }
                strReport += "\nDeleted History.";
            }
            // Appended once at the end. With at least one option checked the text is non-empty,
            // which is what stops the timer.
            this.sDefragReport += strReport;
        }

        /// <summary>
        /// Same pattern as thread_DiskDefrag, with DoWork_Clear as the work.
        /// </summary>
        private void thread_Clear(object objTemp)
        {
            // Construct Instance of BackGoundWorker
            BackgroundWorker bgThread = new BackgroundWorker();
            // Register DoWork event handler, DoWork event handler is the entry point to the background thread
            bgThread.DoWork += new DoWorkEventHandler(DoWork_Clear);
            // Start the background thread
            bgThread.RunWorkerAsync();
        }

        /// <summary>
        /// Cleans the selected drive with a series of hidden cmd del commands. It then reports the
        /// drive's sizes and the space freed compared with lTotalFreeSpace.
        /// </summary>
        private void DoWork_Clear(Object sender, DoWorkEventArgs e)
        {
            string args = null;
            Process myp = new Process();
            // Cleared at the start. The single assignment at the end is what the timer waits for.
            this.sDefragReport = "";
            string strReport = "";
            string strReport2 = "";
            // Each command gets up to 10,000 ms before the next one starts.
            int miTime = 10000;
            Common common = new Common();
            string OSVersion = common.getOSInfo();
            common = null;
            ProcessStartInfo info;
            // The extra cleanups run only when the trimmed drive is exactly "C:": internet cache,
            // logs, tmp files, Windows Temp, user Temp, recent and prefetch. Their paths come from
            // environment variables that cmd expands, not from the selection.
            if (SelectedItemName.Trim() == "C:")
            {
                args = "/c del /f /s /q \"%userprofile%\\Local Settings\\Temporary Internet Files\\*.* \" ";
                info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                strReport2 += "\nTemporary Internet Files are cleared.";
                // This cleanup runs the ClearMyTracksByProcess call on any non-XP OS text, while
                // DoWork_DeleteTempFile requires "Win7" or "Vista".
                if (OSVersion.IndexOf("XP") == -1)
                {
                    args = "/c RunDll32.exe InetCpl.cpl,ClearMyTracksByProcess 8";
                    info = new ProcessStartInfo("cmd", args);
                    info.RedirectStandardOutput = true;
                    info.UseShellExecute = false;
                    info.CreateNoWindow = true;
                    myp.StartInfo = info;
                    myp.Start();
                    myp.WaitForExit(miTime);
                }

                //delete log files 
                args = "/c del /f /s /q %systemdrive%\\*.log";
                // The .log delete and the .tmp delete below are recursive (/s) from the root of
                // the system drive.
                info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                strReport2 += "\nSystem Log files are cleared.";

                //刪除系統臨時檔del /f /s /q %systemdrive%\*.tmp	
                args = "/c del /f /s /q %systemdrive%\\*.tmp";
                info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);

                //刪除臨時檔del /f /s /q %systemroot%\temp\*.*
                args = "/c del /f /s /q %systemroot%\\Temp\\*.*";
                info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);

                //del /f /s /q %userprofile%\Local Settings\Temp\*.*
                args = "/c del /f /s /q %userprofile%\\Local Settings\\Temp\\*.*";
                info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                strReport2 += "\nTemporary files are cleared.";

                //刪除剛瀏覽過的記錄del /f /s /q %userprofile%\recent\*.*
                args = "/c del /f /s /q %userprofile%\\recent\\*.*";
                info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                strReport2 += "\nAccess records are cleared.";

                //刪除預先讀取記錄del /f /s /q %windir%\prefetch\*.*
                args = "/c del /f /s /q %windir%\\prefetch\\*.*";
                info = new ProcessStartInfo("cmd", args);
                info.RedirectStandardOutput = false;
                info.UseShellExecute = false;
                info.CreateNoWindow = true;
                myp.StartInfo = info;
                myp.Start();
                myp.WaitForExit(miTime);
                strReport2 += "\nPrefetch are cleared.";
            }

            //刪除回收站del /f /s /q 檔案位置\$recycle.bin
            if (OSVersion.IndexOf("XP") == -1)
            {
                // The recycle-bin step runs for every drive. With "  D:", the non-XP form is "/c
                // del /f /s /q   D:\$recycle.bin". The XP form joins /a directly to the drive
                // text, giving "/a  D:\RECYCLER\*.*", and the leading spaces keep the two apart.
                args = "/c del /f /s /q " + SelectedItemName + "\\$recycle.bin";
            }
            else
            {
                args = "/c del /f /s /q /a" + SelectedItemName + "\\RECYCLER\\*.*";
            }
            info = new ProcessStartInfo("cmd", args);
            info.RedirectStandardOutput = false;
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            myp.StartInfo = info;
            myp.Start();
            myp.WaitForExit(miTime);
            // Like the other lines, this one is added whatever the command's outcome.
            strReport2 += "\nRecycle box are cleared.";
            // The drive is read again after the deletes, so its free space can be compared with
            // the baseline.
            DriveInfo d = new DriveInfo(SelectedItemName.Trim() + "\\");

            strReport = "\n" + d.Name + "\nDrive Format : " + d.DriveFormat + "\nTotal Free Space : " + (d.TotalFreeSpace / 1024 / 1024 / 1024) + " GB"
                + "\nTotal Size : " + (d.TotalSize / 1024 / 1024 / 1024) + " GB";
            // The freed bytes choose the unit by strict greater-than, with integer division.
            // 3,500,000,000 gives 3 GB and 5,000,000 gives 4 MB. Exactly 1,073,741,824 gives 1024
            // MB, and zero or a drop in free space gives "0 Byte".
            if ((d.TotalFreeSpace - lTotalFreeSpace) > 1073741824)
            {
                strReport += "\nClear  " + ((d.TotalFreeSpace - lTotalFreeSpace) / 1024 / 1024 / 1024) + " GB";
            }
            else if ((d.TotalFreeSpace - lTotalFreeSpace) > 1048576)
            {
                strReport += "\nClear  " + ((d.TotalFreeSpace - lTotalFreeSpace) / 1024 / 1024) + " MB";
            }
            else if ((d.TotalFreeSpace - lTotalFreeSpace) > 1024)
            {
                strReport += "\nClear  " + ((d.TotalFreeSpace - lTotalFreeSpace) / 1024) + " KB";
            }
            else if ((d.TotalFreeSpace - lTotalFreeSpace) > 0)
            {
                strReport += "\nClear  " + (d.TotalFreeSpace - lTotalFreeSpace) + " Byte";
            }
            else
                strReport += "\nClear  0 Byte";

            // Drive figures come first, then the list of cleared items. The text is never empty,
            // so the timer stops on its next tick.
            this.sDefragReport = strReport + strReport2;
        }

        /// <summary>
        /// Leaving button 3 restores its default picture.
        /// </summary>
        private void EFButton_3_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(default).png", UriKind.Absolute));
        }

        /// <summary>
        /// Entering button 3 shows its over picture.
        /// </summary>
        private void EFButton_3_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            EFButton_3.Source = new BitmapImage(new Uri("Pack://application:,,,/Image\\ExtraFunction\\Button3_(over).png", UriKind.Absolute));
        }
    }
}
