namespace DRAVAVIK.Animation
{
    using DRAVAVIK;
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Shapes;

    /// <summary>
    /// Class ClassNextPage
    /// </summary>
    internal class ClassNextPage : IDisposable
    {
        /// <summary>
        /// MaxCount
        /// </summary>
        private const int iMaxCount = 8;

        /// <summary>
        /// 球與球間格
        /// </summary>
        private const int ball_spacing = 76;

        /// <summary>
        /// 轉頁的動畫
        /// </summary>
        private const int ANIMATION_TURNTOPAGE = 2;

        /// <summary>
        /// 不轉頁的動畫
        /// </summary>
        private const int ANIMATION_NOTURNTOPAGE = 11;

        /// <summary>
        /// 最大球隻數
        /// </summary>
        private const int MAXBALLCOUNT = 8;

        /// <summary>
        /// 移動TOP
        /// </summary>
        private const int MOVEBALL_LAB_TOP = 86;

        /// <summary>
        /// ListMoveBalls
        /// </summary>
        private ArrayList ListMoveBalls = new ArrayList();

        /// <summary>
        /// iStoryboard_Animation
        /// </summary>
        private int iStoryboard_Animation;

        /// <summary>
        /// isDisposed
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// iShowCount
        /// </summary>
        private int iShowCount = -1;

        /// <summary>
        /// iVisibile
        /// </summary>
        private int iVisibile = -1;

        /// <summary>
        /// iInitIndex
        /// </summary>
        private int iInitIndex;

        /// <summary>
        /// iNextPage_From
        /// </summary>
        private int iNextPage_From;

        /// <summary>
        /// iNextPage_To
        /// </summary>
        private int iNextPage_To;

        /// <summary>
        /// iNextPage_Now
        /// </summary>
        private int iNextPage_Now;

        /// <summary>
        /// Line_01
        /// </summary>
        private Line Line_01;

        /// <summary>
        /// Line_02
        /// </summary>
        private Path Line_02;

        /// <summary>
        /// Line_03
        /// </summary>
        private Line Line_03;

        /// <summary>
        /// Line_04
        /// </summary>
        private Line Line_04;

        /// <summary>
        /// Line_05
        /// </summary>
        private Path Line_05;

        /// <summary>
        /// Line_06
        /// </summary>
        private Line Line_06;

        /// <summary>
        /// Moveable_Left
        /// </summary>
        private Path Moveable_Left;

        /// <summary>
        /// Moveable_Right
        /// </summary>
        private Path Moveable_Right;

        /// <summary>
        /// SlideButton
        /// </summary>
        private SlideButton SlideButton;

        /// <summary>
        /// PELRAVELBall
        /// </summary>
        private System.Windows.Controls.Image PELRAVELBall;

        /// <summary>
        /// rectangle1
        /// </summary>
        private System.Windows.Shapes.Rectangle rectangle1;

        /// <summary>
        /// rectangle2
        /// </summary>
        private System.Windows.Shapes.Rectangle rectangle2;

        /// <summary>
        /// ExtraFunction_ALL
        /// </summary>
        private System.Windows.Controls.Canvas ExtraFunction_ALL;

        /// <summary>
        /// BG_ALL
        /// </summary>
        private System.Windows.Controls.Canvas BG_ALL;

        /// <summary>
        /// BG
        /// </summary>
        private System.Windows.Controls.Canvas BG;

        /// <summary>
        /// ExtraFunction_BG
        /// </summary>
        private System.Windows.Shapes.Rectangle ExtraFunction_BG;

        /// <summary>
        /// bSetting_3
        /// </summary>
        private bool bSetting_3;
        #region Constructor/Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ClassNextPage"/> class.
        /// </summary>
        public ClassNextPage()
        {
        }

        /// <summary>
        /// Class Destructor program
        /// </summary>
        ~ClassNextPage()
        {
            // The finalizer passes true, so Dispose(bool) takes the branch that clears the
            // references even here. It runs only if IDisposable.Dispose has not already suppressed
            // finalization.
            this.Dispose(true);
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// 解構函式
        /// </summary>
        /// <param name="Diposing">是否釋放</param>
        protected virtual void Dispose(bool Diposing)
        {
            // The isDisposed guard makes any later call skip the clearing. The flag is set after
            // the guard whatever Diposing was, so a first call with false marks the object
            // disposed without clearing anything.
            if (!this.isDisposed)
            {
                if (Diposing)
                {
                    // Nulling these fields drops only this object's own references. It does not
                    // take the objects out of the window resources they came from, and it does not
                    // stop animations already started on them.
                    this.ListMoveBalls = null;
                    this.Line_01 = null;
                    this.Line_02 = null;
                    this.Line_03 = null;
                    this.Line_04 = null;
                    this.Line_05 = null;
                    this.Line_06 = null;
                    this.PELRAVELBall = null;
                    this.rectangle1 = null;
                    this.rectangle2 = null;
                    this.ExtraFunction_ALL = null;
                    this.BG_ALL = null;
                    this.BG = null;
                    this.ExtraFunction_BG = null;
                }
            }

            this.isDisposed = true; // isDisposed=true表示這個類別已被撤消
        }

        /// <summary>
        /// Dispose method
        /// </summary>
        void IDisposable.Dispose()
        {
            // This is an explicit interface implementation, so callers need an IDisposable
            // reference or a using block to reach it. SuppressFinalize afterwards stops the
            // finalizer from running Dispose(true) a second time.
            this.Dispose(true);

            // 移除物件解構式呼叫，程式碼會比較有效率
            GC.SuppressFinalize(this);
        }
        #endregion

        /// <summary>
        /// Pre_Load method
        /// </summary>
        private void Pre_Load()
        {
            // 個數
            this.iShowCount = (int)System.Windows.Application.Current.MainWindow.FindResource("iShowCount");
            // iShowCount is the number of balls on the current page, iInitIndex is the index of
            // that page's first ball, and iVisibile is the exclusive upper bound for ball indices.
            // Each is unboxed straight to int, so a resource stored as any other type throws
            // InvalidCastException. FindResource throws ResourceNotFoundException when the key is
            // missing from the window, application and system resources alike.
            this.iVisibile = (int)System.Windows.Application.Current.MainWindow.FindResource("iVisibile");
            this.iInitIndex = (int)System.Windows.Application.Current.MainWindow.FindResource("iInitIndex");

            // These are the objects the window itself displays, so every animation started on them
            // later changes what is on screen. rectangle2 is made visible at 0.4 opacity when a
            // page change starts and is hidden with a gray fill when it ends.
            this.rectangle1 = (System.Windows.Shapes.Rectangle)System.Windows.Application.Current.MainWindow.FindResource("rectangle1");
            this.rectangle2 = (System.Windows.Shapes.Rectangle)System.Windows.Application.Current.MainWindow.FindResource("rectangle2");
            this.ExtraFunction_ALL = (System.Windows.Controls.Canvas)System.Windows.Application.Current.MainWindow.FindResource("ExtraFunction_ALL");
            this.BG_ALL = (System.Windows.Controls.Canvas)System.Windows.Application.Current.MainWindow.FindResource("BG_ALL");
            this.BG = (System.Windows.Controls.Canvas)System.Windows.Application.Current.MainWindow.FindResource("BG");
            this.ExtraFunction_BG = (System.Windows.Shapes.Rectangle)System.Windows.Application.Current.MainWindow.FindResource("ExtraFunction_BG");

            // line
            this.Line_01 = (System.Windows.Shapes.Line)System.Windows.Application.Current.MainWindow.FindResource("Line_01");
            // Line_02 and Line_05 are cast to Path while the other four are cast to Line. The cast
            // throws unless each resource has the matching type. The later steps animate
            // Canvas.Left on all six and Line.X1 or Line.X2 only on Line_03 and Line_04.
            this.Line_02 = (System.Windows.Shapes.Path)System.Windows.Application.Current.MainWindow.FindResource("Line_02");
            this.Line_03 = (System.Windows.Shapes.Line)System.Windows.Application.Current.MainWindow.FindResource("Line_03");
            this.Line_04 = (System.Windows.Shapes.Line)System.Windows.Application.Current.MainWindow.FindResource("Line_04");
            this.Line_05 = (System.Windows.Shapes.Path)System.Windows.Application.Current.MainWindow.FindResource("Line_05");
            this.Line_06 = (System.Windows.Shapes.Line)System.Windows.Application.Current.MainWindow.FindResource("Line_06");

            // 直線輪廓
            this.Moveable_Left = (System.Windows.Shapes.Path)System.Windows.Application.Current.MainWindow.FindResource("Moveable_Left");
            this.Moveable_Right = (System.Windows.Shapes.Path)System.Windows.Application.Current.MainWindow.FindResource("Moveable_Right");

            // PELRAVEL
            this.PELRAVELBall = (System.Windows.Controls.Image)System.Windows.Application.Current.MainWindow.FindResource("PELRAVELBall");

            // ListMoveBalls is indexed by absolute ball index: every step reads
            // ListMoveBalls[iNextPage_Now] and casts it to MoveBall. The list therefore needs a
            // MoveBall at every index that iNextPage_Now can take, up to iVisibile - 1.
            this.ListMoveBalls = (ArrayList)System.Windows.Application.Current.MainWindow.FindResource("MoveBalls");

            // bSetting_3 selects the mode in Nextpage_Animation. True steps through the balls one
            // at a time (states 3 and 4). False fades the whole BG canvas out and in (states 5 and
            // 6).
            this.bSetting_3 = (bool)System.Windows.Application.Current.MainWindow.FindResource("bSetting_3");

            // 向右的按鈕
            this.SlideButton = (SlideButton)System.Windows.Application.Current.MainWindow.FindResource("SlideButton");

            // Path 直線輪廓區塊
            this.Moveable_Left = (System.Windows.Shapes.Path)System.Windows.Application.Current.MainWindow.FindResource("Moveable_Left");
            this.Moveable_Right = (System.Windows.Shapes.Path)System.Windows.Application.Current.MainWindow.FindResource("Moveable_Right");

            // 分享圖
            System.Windows.Controls.Image ShareButton = (System.Windows.Controls.Image)System.Windows.Application.Current.MainWindow.Resources["ShareButton"];
            // ShareButton is read through the Resources indexer rather than FindResource, so it is
            // looked up only in the main window's own dictionary and its merged dictionaries. It
            // is hidden at the start of every page change, and nothing in this class sets its
            // visibility back.
            ShareButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Nextpage_Animation method
        /// </summary>
        public void Nextpage_Animation()
        {
            // Sets up a page change and then returns; all later work happens in Completed
            // callbacks on the UI thread. The steps are: load the shared objects, lock most menu
            // items, collapse the two outline paths, record the inclusive range of balls on the
            // page being left, choose the first state, and trigger the first call to
            // Storyboard_Animation through rectangle2.
            DoubleAnimation fadeIn = null;

            // Pre_Load must run first. Every field used below, including iInitIndex and iVisibile
            // for the range, is filled there, and before it the shape fields are still null.
            this.Pre_Load();

            #region 功能表

            System.Windows.Forms.ContextMenuStrip m_contextMenu;
            m_contextMenu = (System.Windows.Forms.ContextMenuStrip)System.Windows.Application.Current.MainWindow.FindResource("m_contextMenu");
            // The loop disables items 1 through Count - 3, leaving the first item and the last two
            // usable while the animation runs. With fewer than four items the loop body never
            // runs. The end-of-page code re-enables exactly this range.
            for (int i = 1; i < m_contextMenu.Items.Count - 2; i++)
            {
                m_contextMenu.Items[i].Enabled = false;
            }
            #endregion
            #region 直線輪廓
            // Each outline path gets a single Bezier segment whose start point and three control
            // points are all (0,0). This collapses Moveable_Left and Moveable_Right to a point so
            // their previous shape does not show during the page change.
            PathGeometry PG = new PathGeometry();
            PathFigure PF = new PathFigure();
            BezierSegment BS = new BezierSegment();
            PF.StartPoint = new System.Windows.Point(0, 0);
            BS.Point1 = new System.Windows.Point(0, 0);
            BS.Point2 = new System.Windows.Point(0, 0);
            BS.Point3 = new System.Windows.Point(0, 0);
            PF.Segments.Add(BS);
            PG.Figures.Add(PF);
            this.Moveable_Left.Data = PG;

            PathGeometry PG_1 = new PathGeometry();
            PathFigure PF_1 = new PathFigure();
            BezierSegment BS_1 = new BezierSegment();
            PF_1.StartPoint = new System.Windows.Point(0, 0);
            BS_1.Point1 = new System.Windows.Point(0, 0);
            BS_1.Point2 = new System.Windows.Point(0, 0);
            BS_1.Point3 = new System.Windows.Point(0, 0);
            PF_1.Segments.Add(BS_1);
            PG_1.Figures.Add(PF_1);
            this.Moveable_Right.Data = PG_1;
            #endregion
          
                // The range is inclusive. From is the current page's first ball and To its last,
                // capped by iVisibile. For example, iInitIndex 8 with iVisibile 20 gives To =
                // min(16, 20) - 1 = 15, while iInitIndex 16 gives To = 20 - 1 = 19. Now starts at
                // From and rises towards To as balls are taken away.
                this.iNextPage_From = this.iInitIndex;
                this.iNextPage_To = ((this.iInitIndex + MAXBALLCOUNT) >= this.iVisibile ? (this.iVisibile) : (this.iInitIndex + MAXBALLCOUNT)) - 1;
                this.iNextPage_Now = this.iNextPage_From;
               

                // In ball-by-ball mode the first callback lands in state 3. iNow_Status is set to
                // 2 in the window resources here, and the last placement step of this mode sets it
                // back to -1.
                if (this.bSetting_3 == true)
                {
                    this.ExtraFunction_ALL.Opacity = 1;
                    this.iStoryboard_Animation = 3;

                    System.Windows.Application.Current.MainWindow.Resources["iNow_Status"] = 2;

                    int Ball_BG_locate_i = 0;
                    // StartCount_k is the first index of the next page, wrapping to 0 when the
                    // current page is the last. With iInitIndex 8 and iVisibile 20 it is 16, and
                    // iNextPage_Count = min(8, 20 - 16) = 4. With iInitIndex 16 it wraps to 0 and
                    // the count is 8.
                    int StartCount_k = ((this.iInitIndex + MAXBALLCOUNT) >= this.iVisibile ? 0 : (this.iInitIndex + MAXBALLCOUNT));
                    int iNextPage_Count = this.iVisibile - StartCount_k > MAXBALLCOUNT ? MAXBALLCOUNT : this.iVisibile - StartCount_k;

                    // Ball_BG_locate_i is the background width the next page needs: (count + 1) ×
                    // 76 plus 40, or plus 80 when the next page holds a single ball. The inner
                    // comparison repeats the cap already applied to iNextPage_Count, so the factor
                    // is always iNextPage_Count + 1. A count of 4 gives 5 × 76 + 40 = 420, and a
                    // count of 1 gives 2 × 76 + 80 = 232.
                    if ((this.iVisibile - StartCount_k) == 1)
                    {
                        Ball_BG_locate_i = ((this.iVisibile - StartCount_k > iNextPage_Count ? iNextPage_Count : this.iVisibile - StartCount_k) + 1) * ClassNextPage.ball_spacing + 80;
                    }
                    else
                    {
                        Ball_BG_locate_i = ((this.iVisibile - StartCount_k > iNextPage_Count ? iNextPage_Count : this.iVisibile - StartCount_k) + 1) * ClassNextPage.ball_spacing + 40;
                    }

                    // ExtraFunction_BG is widened here over 100 ms but is never narrowed by this
                    // class. A later page with fewer balls therefore keeps the wider background.
                    if (Ball_BG_locate_i > this.ExtraFunction_BG.Width)
                    {
                        fadeIn = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, 100)));
                        this.ExtraFunction_BG.BeginAnimation(System.Windows.Controls.Canvas.WidthProperty, fadeIn);
                    }
                }
                else
                {
                    // In fade mode the first callback lands in state 5, which fades the whole BG
                    // canvas instead of moving balls one at a time.
                    this.ExtraFunction_ALL.Opacity = 1;
                    this.iStoryboard_Animation = 5;
                }
          
            // The zero-length opacity animation is there to raise Completed. Its handler,
            // Storyboard_Animation, runs on a later animation tick rather than inside
            // BeginAnimation, so the state machine starts after this method has returned.
            // rectangle2 is shown with a transparent fill at 0.4 opacity.
            this.rectangle2.Fill = System.Windows.Media.Brushes.Transparent;
            fadeIn = new DoubleAnimation(0.4, new Duration(new TimeSpan(0)));
            fadeIn.Completed += new EventHandler(this.Storyboard_Animation);
            this.rectangle2.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);
            this.rectangle2.Visibility = System.Windows.Visibility.Visible;
        }
        
        /// <summary>
        /// Turntopage_Collect method
        /// </summary>
        private void Turntopage_Collect()
        {
            // This is the animated step that takes ball Now out of the row. It sizes the lines and
            // frame for the To - Now balls still to go, slides ball Now's four visuals to the
            // right end of that frame, and fades them out over 100 ms. The caller, state 1,
            // increments Now after this returns.
            DoubleAnimation fadeIn = null;
            int i_DecayingDuration = 100;
            // With To 15 and Now 10 this is 5 × 76 + 40 = 420, which becomes the target x both for
            // PELRAVELBall and for the four visuals of the ball being taken away.
            double Ball_BG_locate_i = (this.iNextPage_To - this.iNextPage_Now) * ClassNextPage.ball_spacing + 40;
            int i_Left;
            int i_Right;
            System.Drawing.Rectangle desktop;
            // Only the left and right edges of the primary screen's working area are used, to
            // centre BG_ALL horizontally.
            desktop = System.Windows.Forms.SystemInformation.WorkingArea;
            i_Left = desktop.Left;
            i_Right = System.Windows.Forms.SystemInformation.WorkingArea.Right;

            #region 左側移動區塊
            // Line_04's X1 goes to 0 here and its X2 goes to the frame's right end below, while
            // Line_03's X2 goes to 0. Together these leave Line_04 spanning the remaining slots.
            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_04.BeginAnimation(System.Windows.Shapes.Line.X1Property, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_03.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn);

            fadeIn = new DoubleAnimation(((this.iNextPage_To - this.iNextPage_Now) * ClassNextPage.ball_spacing + 40), new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_04.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn);
            #endregion

            #region 黑色直線
            // Line_01 and Line_02 are pinned at x 0, and Line_03 and Line_04 at x 40. Line_05 and
            // Line_06 follow the right end at 40 and 80 pixels past the ball slot; with To 15 and
            // Now 10 that puts them at 460 and 500.
            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_01.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_02.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_03.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_04.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation((this.iNextPage_To - this.iNextPage_Now) * ClassNextPage.ball_spacing + 80, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_05.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation((this.iNextPage_To - this.iNextPage_Now) * ClassNextPage.ball_spacing + 120, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_06.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);
            #endregion

            #region 移動球
            fadeIn = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.PELRAVELBall.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation((this.iNextPage_To - this.iNextPage_Now) * ClassNextPage.ball_spacing + 80, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            // The slide button tracks the same right edge as Line_05, (To - Now) × 76 + 80.
            this.SlideButton.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            // The frame covers one slot more than the balls still to go, plus 70; with To 15 and
            // Now 10 that is 6 × 76 + 70 = 526.
            fadeIn = new DoubleAnimation((this.iNextPage_To - this.iNextPage_Now + 1) * ClassNextPage.ball_spacing + 70, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.WidthProperty, fadeIn);

            // The Left value reads BG_ALL.Width as it is when this line runs, not the target just
            // given to the width animation. With a 1920-wide working area at x 0 and a current
            // width of 526, it centres at (1920 - 526) / 2 = 697.
            fadeIn = new DoubleAnimation((i_Right - i_Left - this.BG_ALL.Width) / 2, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            // Each of the ball's four visuals is sent to the same tops used when balls are placed:
            // Label_Status to MOVEBALL_LAB_TOP (86), Image_Status_BG and Ellipse_BG to 90, and
            // Image_BG to 101.
            MoveBall mb = (MoveBall)this.ListMoveBalls[this.iNextPage_Now];

            fadeIn = new DoubleAnimation(MOVEBALL_LAB_TOP, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(90, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(101, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(90, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            // Only the ellipse's fade carries the Completed handler, and only while Now is below
            // To. Each call therefore schedules at most one more call to Storyboard_Animation.
            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            if (this.iNextPage_Now < this.iNextPage_To)
            {
                fadeIn.Completed += new EventHandler(this.Storyboard_Animation);
            }

            mb.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);
            #endregion
        }
        
        /// <summary>
        /// Turntopage_Extension method
        /// </summary>
        private void Turntopage_Extension()
        {
            // This is the animated step that brings ball Now of the new page in, called for Now
            // from To down to From. It widens the frame to iShowCount - (Now - From) slots, adds
            // the ball's four visuals to BG transparent at the right end, then slides them into
            // their slot and fades them in. The call with Now equal to From also closes the page
            // change.
            DoubleAnimation fadeIn = null;
            int i_DecayingDuration = 100;
            // With iShowCount 4 and From 16, Now 19 gives (4 - 19 + 16) × 76 + 40 = 116, and Now
            // 16 gives 4 × 76 + 40 = 344. The start position therefore moves one slot further
            // right for each ball placed.
            double Ball_BG_locate_i = (this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 40;
            int i_Left;
            int i_Right;
            System.Drawing.Rectangle desktop;
            desktop = System.Windows.Forms.SystemInformation.WorkingArea;
            i_Left = desktop.Left;
            i_Right = System.Windows.Forms.SystemInformation.WorkingArea.Right;

            #region 左側移動區塊
            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_03.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn);
            
            double startBuffer;
            // The end of Line_04 gets an extra 40 pixels when exactly one ball lies between
            // iInitIndex and iVisibile. On this path iInitIndex still names the page being left
            // until the final call advances it.
            if (this.iVisibile - this.iInitIndex == 1)
            {
                startBuffer = (this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 80;
            }
            else
            {
                startBuffer = (this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 40;
            }
            
            fadeIn = new DoubleAnimation(startBuffer, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_04.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn);
            #endregion

            #region 黑色直線
            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_01.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_02.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_03.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_04.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation((this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 80, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_05.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation((this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 120, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.Line_06.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);
            #endregion

            #region 移動球
            fadeIn = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.PELRAVELBall.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation((this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 80, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.SlideButton.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            // Here BG_ALL is given four extra slots plus 70. With iShowCount - Now + From equal to
            // 1, for example, the width is (1 + 4) × 76 + 70 = 450.
            fadeIn = new DoubleAnimation((this.iShowCount - this.iNextPage_Now + this.iNextPage_From + 4) * ClassNextPage.ball_spacing + 70, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.WidthProperty, fadeIn);

            fadeIn = new DoubleAnimation((i_Right - i_Left - this.BG_ALL.Width) / 2, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            // The four visuals are made transparent before they are added to BG and placed at the
            // right end, so they show up only as they slide into their slot. Children.Add throws
            // if an element already has a visual parent, so this relies on state 1 having cleared
            // BG before the first call.
            MoveBall mb = (MoveBall)this.ListMoveBalls[this.iNextPage_Now];
            mb.Ellipse_BG.Opacity = 0;
            mb.Image_BG.Opacity = 0;
            mb.Image_Status_BG.Opacity = 0;
            mb.Label_Status.Opacity = 0;
            this.BG.Children.Add(mb.Ellipse_BG);
            System.Windows.Controls.Canvas.SetLeft(mb.Ellipse_BG, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(mb.Ellipse_BG, 90);
            this.BG.Children.Add(mb.Image_BG);
            System.Windows.Controls.Canvas.SetLeft(mb.Image_BG, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(mb.Image_BG, 101);
            this.BG.Children.Add(mb.Image_Status_BG);
            System.Windows.Controls.Canvas.SetLeft(mb.Image_Status_BG, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(mb.Image_Status_BG, 90);
            this.BG.Children.Add(mb.Label_Status);
            System.Windows.Controls.Canvas.SetLeft(mb.Label_Status, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(mb.Label_Status, MOVEBALL_LAB_TOP);

            fadeIn = new DoubleAnimation(MOVEBALL_LAB_TOP, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(90, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(101, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(90, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            // This is the final slot of the ball. For example, with iShowCount 3, From 8 and Now
            // 10 it is 40 + 76 * 0 = 40. The label sits 3 pixels left, and the image sits
            // 11 pixels right, of the ellipse.
            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (this.iShowCount - this.iNextPage_Now + this.iNextPage_From - 1) - 3, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (this.iShowCount - this.iNextPage_Now + this.iNextPage_From - 1), new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (this.iShowCount - this.iNextPage_Now + this.iNextPage_From - 1) + 11, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (this.iShowCount - this.iNextPage_Now + this.iNextPage_From - 1), new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            mb.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            // The ellipse settles at 0.1 opacity rather than 1. The handler is attached only while
            // Now is above From, so the chain ends once ball From has been placed.
            fadeIn = new DoubleAnimation(0.1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            if (this.iNextPage_Now > this.iNextPage_From)
            {
                fadeIn.Completed += new EventHandler(this.Storyboard_Animation);
            }

            mb.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            // This is the last ball of the new page. iInitIndex moves on by one page, wrapping to
            // 0, and is written back; for example 16 with iVisibile 20 gives 24, which is not
            // below 20, so it becomes 0. iNow_Status returns to -1, rectangle2 is hidden with a
            // gray fill, Tag becomes "1", and the menu range disabled at the start is re-enabled.
            if (this.iNextPage_Now == this.iNextPage_From)
            {
                this.iInitIndex = ((this.iInitIndex + MAXBALLCOUNT) >= this.iVisibile ? 0 : (this.iInitIndex + MAXBALLCOUNT));
                System.Windows.Application.Current.MainWindow.Resources["iInitIndex"] = this.iInitIndex;
                System.Windows.Application.Current.MainWindow.Resources["iNow_Status"] = -1;
                this.ExtraFunction_ALL.Opacity = 1;
                this.rectangle2.Visibility = System.Windows.Visibility.Hidden;
                this.rectangle2.Fill = System.Windows.Media.Brushes.Gray;
                System.Windows.Application.Current.MainWindow.Tag = "1";

                System.Windows.Forms.ContextMenuStrip m_contextMenu;
                m_contextMenu = (System.Windows.Forms.ContextMenuStrip)System.Windows.Application.Current.MainWindow.FindResource("m_contextMenu");
                for (int i = 1; i < m_contextMenu.Items.Count - 2; i++)
                {
                    m_contextMenu.Items[i].Enabled = true;
                }
            }
            #endregion
        }

        /// <summary>
        /// New_Collect_No_Animation method
        /// </summary>
        private void New_Collect_No_Animation()
        {
            // This is the first step of fade mode: BG fades to opacity 0 over 200 ms. The state is
            // switched to 6 so that the Completed callback takes the rebuild branch.
            DoubleAnimation fadeIn = null;

            int i_DecayingDuration = 200;

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            this.iStoryboard_Animation = 6;
            fadeIn.Completed += new EventHandler(this.Storyboard_Animation);
            this.BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);
        }

        /// <summary>
        /// New_Extension_No_Animation method
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void New_Extension_No_Animation(object sender, System.EventArgs e)
        {
            // This is the Completed handler of the fade-in started in state 6, and it ends a
            // fade-mode page change. It hides rectangle2 with a gray fill and re-enables menu
            // items 1 through Count - 3. It does not touch iNow_Status, which fade mode never set
            // to 2.
            this.rectangle2.Visibility = System.Windows.Visibility.Hidden;
            this.rectangle2.Fill = System.Windows.Media.Brushes.Gray;
            {
                System.Windows.Forms.ContextMenuStrip m_contextMenu;
                m_contextMenu = (System.Windows.Forms.ContextMenuStrip)System.Windows.Application.Current.MainWindow.FindResource("m_contextMenu");
                for (int i = 1; i < m_contextMenu.Items.Count - 2; i++)
                {
                    m_contextMenu.Items[i].Enabled = true;
                }
            }
        }

        /// <summary>
        /// Turntopage_Collect_No_Animation method
        /// </summary>
        private void Turntopage_Collect_No_Animation()
        {
            // State 3 calls this step. It only fades ball Now's four visuals to 0 over 50 ms,
            // leaving the lines, frame and positions as they are. The caller increments Now
            // afterwards.
            DoubleAnimation fadeIn = null;
            int i_DecayingDuration = 50;

            int i_Left;
            int i_Right;
            System.Drawing.Rectangle desktop;
            desktop = System.Windows.Forms.SystemInformation.WorkingArea;
            i_Left = desktop.Left;
            i_Right = System.Windows.Forms.SystemInformation.WorkingArea.Right;

            MoveBall ball = (MoveBall)this.ListMoveBalls[this.iNextPage_Now];
            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            // The condition uses Now before the caller's increment, so the handler is attached on
            // every call made from state 3, where Now is always below To.
            if (this.iNextPage_Now < this.iNextPage_To)
            {
                fadeIn.Completed += new EventHandler(this.Storyboard_Animation);
            }

            ball.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);
        }

        /// <summary>
        /// Turntopage_Extension_No_Animation method
        /// </summary>
        private void Turntopage_Extension_No_Animation()
        {
            // State 4 calls this step for Now from To down to From. It places ball Now in BG,
            // slides it from the right to slot Now % 8, and fades it in over 50 ms. Unlike
            // Turntopage_Extension, it adds each visual only when IndexOf shows it is not already
            // a child of BG, so a repeat call for the same ball does not throw.
            DoubleAnimation fadeIn = null;
            int i_DecayingDuration = 50;

            // The start x is (iShowCount - Now + From) × 76 + 40. With iShowCount 4 and From 16,
            // Now 19 starts at 116 and Now 16 starts at 344.
            double Ball_BG_locate_i = (this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 40;
            int i_Left;
            int i_Right;
            System.Drawing.Rectangle desktop;
            desktop = System.Windows.Forms.SystemInformation.WorkingArea;
            i_Left = desktop.Left;
            i_Right = System.Windows.Forms.SystemInformation.WorkingArea.Right;

            MoveBall ball = (MoveBall)this.ListMoveBalls[this.iNextPage_Now];
            ball.Ellipse_BG.Opacity = 0;
            ball.Image_BG.Opacity = 0;
            ball.Image_Status_BG.Opacity = 0;
            ball.Label_Status.Opacity = 0;
            if (this.BG.Children.IndexOf(ball.Ellipse_BG) == -1)
            {
                this.BG.Children.Add(ball.Ellipse_BG);
            }

            System.Windows.Controls.Canvas.SetLeft(ball.Ellipse_BG, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(ball.Ellipse_BG, 90);
            if (this.BG.Children.IndexOf(ball.Image_BG) == -1)
            {
                this.BG.Children.Add(ball.Image_BG);
            }

            System.Windows.Controls.Canvas.SetLeft(ball.Image_BG, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(ball.Image_BG, 101);
            if (this.BG.Children.IndexOf(ball.Image_Status_BG) == -1)
            {
                this.BG.Children.Add(ball.Image_Status_BG);
            }

            System.Windows.Controls.Canvas.SetLeft(ball.Image_Status_BG, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(ball.Image_Status_BG, 90);
            if (this.BG.Children.IndexOf(ball.Label_Status) == -1)
            {
                this.BG.Children.Add(ball.Label_Status);
            }

            System.Windows.Controls.Canvas.SetLeft(ball.Label_Status, Ball_BG_locate_i);
            System.Windows.Controls.Canvas.SetTop(ball.Label_Status, MOVEBALL_LAB_TOP);

            fadeIn = new DoubleAnimation(MOVEBALL_LAB_TOP, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(90, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(101, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            fadeIn = new DoubleAnimation(90, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.TopProperty, fadeIn);

            int StartPoint = 0;
            // The slot comes from Now modulo MAXBALLCOUNT rather than from Now - From. The two
            // agree when From is a multiple of 8, which holds whenever iInitIndex starts on one,
            // because every advance adds 8 or wraps to 0. For Now 19 the slot is 3: the ellipse
            // goes to 40 + 228 = 268, the label to 265 and the ball image to 279.
            StartPoint = this.iNextPage_Now % ClassNextPage.MAXBALLCOUNT;

            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (StartPoint) - 3, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (StartPoint), new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (StartPoint) + 11, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(40 + ClassNextPage.ball_spacing * (StartPoint), new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn);

            fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Label_Status.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_Status_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            ball.Image_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

            fadeIn = new DoubleAnimation(0.1, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
            // While Now is above From, the handler re-enters state 4, which decrements Now and
            // calls this method again. When Now equals From, the else branch lays out the final
            // frame instead and no handler is attached, which ends ball-by-ball mode.
            if (this.iNextPage_Now > this.iNextPage_From)
            {
                fadeIn.Completed += new EventHandler(this.Storyboard_Animation);
            }
            else
            {
                DoubleAnimation fadeIn_Bg = null;

                // Ball_BG_locate_i is reused for the final frame, iShowCount × 76 + 40 (344 for
                // four balls), which becomes PELRAVELBall's target. The current ball was already
                // positioned with the earlier value, so reassigning the variable does not move it.
                Ball_BG_locate_i = this.iShowCount * ClassNextPage.ball_spacing + 40;

                #region 左側移動區塊
                fadeIn_Bg = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_03.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn_Bg);

                int startBuffer;
                // By now state 3 has advanced iInitIndex to the new page, so this tests whether
                // the new page holds a single ball. Because Now equals From here, that case gives
                // 1 × 76 + 80 = 156; otherwise the result is iShowCount × 76 + 40.
                if (this.iVisibile - this.iInitIndex == 1)
                {
                    startBuffer = (this.iShowCount - this.iNextPage_Now + this.iNextPage_From) * ClassNextPage.ball_spacing + 80;
                }
                else
                {
                    startBuffer = this.iShowCount * ClassNextPage.ball_spacing + 40;
                }

                fadeIn_Bg = new DoubleAnimation(startBuffer, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_04.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn_Bg);
                #endregion

                #region 黑色直線
                fadeIn_Bg = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_01.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                fadeIn_Bg = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_02.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                fadeIn_Bg = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_03.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                fadeIn_Bg = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_04.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                fadeIn_Bg = new DoubleAnimation(this.iShowCount * ClassNextPage.ball_spacing + 80, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_05.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                fadeIn_Bg = new DoubleAnimation(this.iShowCount * ClassNextPage.ball_spacing + 120, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.Line_06.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);
                #endregion

                #region 移動球
                fadeIn_Bg = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.PELRAVELBall.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                fadeIn_Bg = new DoubleAnimation((this.iShowCount * ClassNextPage.ball_spacing + 80), new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.SlideButton.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                // The frame closes at iShowCount + 1 slots plus 70, which is 450 for four balls.
                // The Left on the next line reads BG_ALL.Width before this width animation has
                // advanced.
                fadeIn_Bg = new DoubleAnimation((this.iShowCount + 1) * ClassNextPage.ball_spacing + 70, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.WidthProperty, fadeIn_Bg);

                fadeIn_Bg = new DoubleAnimation((i_Right - i_Left - this.BG_ALL.Width) / 2, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                System.Windows.Application.Current.MainWindow.Tag = "1";
                this.rectangle2.Visibility = System.Windows.Visibility.Hidden;
                this.rectangle2.Fill = System.Windows.Media.Brushes.Gray;
                System.Windows.Application.Current.MainWindow.Resources["iNow_Status"] = -1;
                // NextPagebtn_image is called with true only at this point in the class, at the
                // end of ball-by-ball mode.
                this.SlideButton.NextPagebtn_image(true);
                {
                    System.Windows.Forms.ContextMenuStrip m_contextMenu;
                    m_contextMenu = (System.Windows.Forms.ContextMenuStrip)System.Windows.Application.Current.MainWindow.FindResource("m_contextMenu");
                    for (int i = 1; i < m_contextMenu.Items.Count - 2; i++)
                    {
                        m_contextMenu.Items[i].Enabled = true;
                    }
                }
                #endregion
            }

            // The ellipse animation starts after the branch, so any handler is already attached
            // when it begins. In the final case it runs without one.
            ball.Ellipse_BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);
        }

        /// <summary>
        /// Storyboard_Animation method
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void Storyboard_Animation(object sender, System.EventArgs e)
        {
            // This is called from Completed events, one call per step. It first reloads iInitIndex
            // and iShowCount from the window resources, so each step uses whatever the previous
            // step wrote there, while iVisibile keeps its Pre_Load value. A missing or non-int
            // entry makes the cast throw. States 3 and 4 form the ball-by-ball path, 5 and 6 the
            // fade path, and 1 and 2 the animated ball-by-ball pair.
            DoubleAnimation fadeIn = null;
            this.iInitIndex = (int)System.Windows.Application.Current.MainWindow.Resources["iInitIndex"];
            this.iShowCount = (int)System.Windows.Application.Current.MainWindow.Resources["iShowCount"];
            switch (this.iStoryboard_Animation)
            {
                // State 1 takes one ball away with the animated step and advances Now. Once Now
                // reaches To, it clears the old page from BG, points the range at the next page
                // with Now on its last ball, publishes the new iShowCount, and moves to state 2.
                // For example, iInitIndex 8 with iVisibile 20 gives From 16, To 19, Now 19 and
                // iShowCount 4.
                case 1:
                    this.Turntopage_Collect();
                    this.iNextPage_Now = this.iNextPage_Now + 1;
                    if (this.iNextPage_Now >= this.iNextPage_To)
                    {
                        this.BG.Children.Clear();
                        this.iNextPage_From = ((this.iInitIndex + MAXBALLCOUNT) >= this.iVisibile ? 0 : (this.iInitIndex + MAXBALLCOUNT));
                        this.iNextPage_To = (((this.iNextPage_From + MAXBALLCOUNT) >= this.iVisibile ? (this.iVisibile) : (this.iNextPage_From + MAXBALLCOUNT)) - 1);
                        this.iNextPage_Now = this.iNextPage_To;
                        this.iShowCount = this.iNextPage_To - this.iNextPage_From + 1;
                        System.Windows.Application.Current.MainWindow.Resources["iShowCount"] = this.iShowCount;
                        this.iStoryboard_Animation = 2;
                        this.Turntopage_Extension();
                    }

                    break;
                // State 2 lowers Now by one per callback and brings that ball in. The check stops
                // at From, and Turntopage_Extension closes the page itself when called with Now
                // equal to From.
                case 2:
                    if (this.iNextPage_Now > this.iNextPage_From)
                    {
                        this.iNextPage_Now = this.iNextPage_Now - 1;
                        this.Turntopage_Extension();
                    }

                    break;
                // State 3 fades one ball per callback. With From 8 and To 15 it fades balls 8
                // through 14, then on the callback after Now reaches 15 it takes the else branch.
                case 3:
                    if (this.iNextPage_Now < this.iNextPage_To)
                    {
                        this.Turntopage_Collect_No_Animation();
                        this.iNextPage_Now = this.iNextPage_Now + 1;
                    }
                    else
                    {
                        // Clearing BG removes every old visual, including ball To, which the loop
                        // above never faded. The next page is computed as in Nextpage_Animation,
                        // and iInitIndex is advanced and written back here, before any ball is
                        // placed, so the one-ball test in Turntopage_Extension_No_Animation sees
                        // the new page. For example, iInitIndex 8 with iVisibile 20 gives From 16,
                        // To 19, iShowCount 4 and iInitIndex 16.
                        this.BG.Children.Clear();
                        this.iNextPage_From = ((this.iInitIndex + MAXBALLCOUNT) >= this.iVisibile ? 0 : (this.iInitIndex + MAXBALLCOUNT));
                        this.iNextPage_To = (((this.iNextPage_From + MAXBALLCOUNT) >= this.iVisibile ? (this.iVisibile) : (this.iNextPage_From + MAXBALLCOUNT)) - 1);
                        this.iShowCount = this.iNextPage_To - this.iNextPage_From + 1;
                        System.Windows.Application.Current.MainWindow.Resources["iShowCount"] = this.iShowCount;
                        this.iInitIndex = ((this.iInitIndex + MAXBALLCOUNT) >= this.iVisibile ? 0 : (this.iInitIndex + MAXBALLCOUNT));
                        System.Windows.Application.Current.MainWindow.Resources["iInitIndex"] = this.iInitIndex;
                        this.iNextPage_Now = this.iNextPage_To;

                        DoubleAnimation fadeIn_Bg = null;
                        int i_DecayingDuration = 50;

                        // With iShowCount 4 this is 4 × 76 + 40 = 344, PELRAVELBall's target.
                        double Ball_BG_locate_i = this.iShowCount * ClassNextPage.ball_spacing + 40;

                        int i_Left;
                        int i_Right;
                        System.Drawing.Rectangle desktop;
                        desktop = System.Windows.Forms.SystemInformation.WorkingArea;
                        i_Left = desktop.Left;
                        i_Right = System.Windows.Forms.SystemInformation.WorkingArea.Right;

                        #region 左側移動區塊
                        fadeIn_Bg = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_03.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn_Bg);

                        int startBuffer;
                        // After the advance above, iShowCount equals iVisibile - iInitIndex
                        // whenever that is below 8, so this test agrees with the one in
                        // Turntopage_Extension_No_Animation. A single ball gives 1 × 76 + 80 =
                        // 156.
                        if (this.iShowCount == 1)
                        {
                            startBuffer = this.iShowCount * ClassNextPage.ball_spacing + 80;
                        }
                        else
                        {
                            startBuffer = this.iShowCount * ClassNextPage.ball_spacing + 40;
                        }

                        fadeIn_Bg = new DoubleAnimation(startBuffer, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_04.BeginAnimation(System.Windows.Shapes.Line.X2Property, fadeIn_Bg);
                        #endregion

                        #region 黑色直線
                        fadeIn_Bg = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_01.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                        fadeIn_Bg = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_02.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                        fadeIn_Bg = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_03.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                        fadeIn_Bg = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_04.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                        fadeIn_Bg = new DoubleAnimation(this.iShowCount * ClassNextPage.ball_spacing + 80, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_05.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                        fadeIn_Bg = new DoubleAnimation(this.iShowCount * ClassNextPage.ball_spacing + 120, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.Line_06.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);
                        #endregion

                        #region 移動球
                        fadeIn_Bg = new DoubleAnimation(Ball_BG_locate_i, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.PELRAVELBall.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                        fadeIn_Bg = new DoubleAnimation((this.iShowCount * ClassNextPage.ball_spacing + 80), new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.SlideButton.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);

                        fadeIn_Bg = new DoubleAnimation((this.iShowCount + 1) * ClassNextPage.ball_spacing + 70, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.WidthProperty, fadeIn_Bg);

                        // The centring reads BG_ALL.Width before the width animation on the
                        // previous line has advanced.
                        fadeIn_Bg = new DoubleAnimation((i_Right - i_Left - this.BG_ALL.Width) / 2, new Duration(new TimeSpan(0, 0, 0, 0, i_DecayingDuration)));
                        this.BG_ALL.BeginAnimation(System.Windows.Controls.Canvas.LeftProperty, fadeIn_Bg);
                        // State 4 is set before the first placement so that this ball's Completed
                        // callback continues in state 4. The first ball placed is To, since Now
                        // was set to To above.
                        this.iStoryboard_Animation = 4;
                        this.Turntopage_Extension_No_Animation();
                        #endregion
                    }

                    break;
                case 4:
                    // State 4 is the counterpart of state 2 without the per-ball frame animation.
                    // It lowers Now and places that ball until From has been placed.
                    if (this.iNextPage_Now > this.iNextPage_From)
                    {
                        this.iNextPage_Now = this.iNextPage_Now - 1;
                        this.Turntopage_Extension_No_Animation();
                    }
                    else
                    {
                        // When the callback arrives with Now not above From, the overlay is hidden
                        // and given a gray fill.
                        this.rectangle2.Visibility = System.Windows.Visibility.Hidden;
                        this.rectangle2.Fill = System.Windows.Media.Brushes.Gray;
                    }

                    break;
                // State 5 only starts the BG fade-out, which sets state 6 and returns here when it
                // completes.
                case 5:
                    this.New_Collect_No_Animation();
                    break;
                case 6:
                    // State 6 rebuilds after the fade-out. It clears BG, adds 8 to iInitIndex, and
                    // wraps to 0 once the result reaches iVisibile. With iVisibile 20, 8 becomes
                    // 16 and 16 becomes 0.
                    this.BG.Children.Clear();

                    this.iInitIndex += MAXBALLCOUNT;
                    if (this.iInitIndex >= this.iVisibile)
                    {
                        this.iInitIndex = 0;
                    }

                    // iShowCount is 8 unless fewer balls remain. For example, iInitIndex 16 with
                    // iVisibile 20 gives 20 - 16 = 4.
                    this.iShowCount = MAXBALLCOUNT;

                    if (this.iVisibile - this.iInitIndex < MAXBALLCOUNT)
                    {
                        this.iShowCount = this.iVisibile - this.iInitIndex;
                    }

                    System.Windows.Application.Current.MainWindow.Resources["iInitIndex"] = this.iInitIndex;
                    System.Windows.Application.Current.MainWindow.Resources["iShowCount"] = this.iShowCount;
                    // Tag is set to "1" here as well, as in the final steps of the ball-by-ball
                    // paths. BG is then faded back to 1 over 200 ms, and
                    // New_Extension_No_Animation finishes the change when that fade completes.
                    System.Windows.Application.Current.MainWindow.Tag = "1";
                    fadeIn = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, 200)));
                    fadeIn.Completed += new EventHandler(this.New_Extension_No_Animation);
                    this.BG.BeginAnimation(System.Windows.Controls.Canvas.OpacityProperty, fadeIn);

                    break;
            }
        }
    }
}
