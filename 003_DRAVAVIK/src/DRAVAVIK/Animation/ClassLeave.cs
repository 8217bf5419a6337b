///--------------------------
/// 類別: ClassLeave
/// 摘別: 離開Class
///---------------------------

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections;
using System.Windows.Shapes;
using DRAVAVIK.Animation;
using System.Windows.Threading;

namespace DRAVAVIK.Animation
{
    /// <summary>
    /// Runs the "leave" sequence for a row of ball visuals that are shared through the main
    /// window's resources, and the return to a stand-by pose. Pre_Load copies the shared counters
    /// and elements into fields. Leave_init then resets the layout and either chains an animated
    /// exit or slides the panel away and calls ClassStart.StandBy. The animated paths form a state
    /// machine: each step stores a code in iStoryboard_Animation and attaches Storyboard_Animation
    /// to one animation's Completed event, and that handler dispatches on whatever code is current
    /// when the event fires. Leave_Ball_Touch_Angle starts a second chain that throws the ball
    /// off-screen and drops it back to stand-by.
    /// </summary>
    class ClassLeave : IDisposable
    {
        const int iMaxCount = 8;
        /// <summary>
        /// Published as the window's iNow_Status when the animated leave starts, and used as the
        /// step code that routes the next completion to Stand_By_move_pelravel_ball.
        /// </summary>
        const int ANIMATION_LEAVE_EXIT = 4;
        /// <summary>
        /// Published as iNow_Status by Stand_By, and used as the step code that routes a completion
        /// to Stand_By.
        /// </summary>
        const int ANIMATION_STAND_BY = 5;
        /// <summary>
        /// Horizontal distance in pixels between neighbouring balls; most left positions below are
        /// a ball count times this value plus a fixed margin.
        /// </summary>
        const int ball_spacing = 76;
        /// <summary>
        /// Canvas top given to each ball's Ellipse_BG when it is reset; its Image_BG goes to 101 at
        /// the same time.
        /// </summary>
        const int ball_down = 90;

        /// <summary>
        /// Number of balls shown from iInitIndex; it is -1 until Pre_Load reads it, and Leave_init
        /// clamps it and writes it back to the resources.
        /// </summary>
        int iShowCount = -1;
        /// <summary>
        /// Step code read by Storyboard_Animation. The handler reads this field when the event
        /// fires, not when it was attached, so the method that ran last before a completion decides
        /// the next step.
        /// </summary>
        int iStoryboard_Animation;
        /// <summary>
        /// Count of visible balls, used as an exclusive upper index into ListMoveBalls.
        /// </summary>
        int iVisibile = -1;
        Boolean isDisposed = false;
        /// <summary>
        /// First index in ListMoveBalls that takes part in the animation.
        /// </summary>
        int iInitIndex;
        /// <summary>
        /// Read from the resource bSetting_4; true picks the animated leave, false picks the
        /// slide-away without animation.
        /// </summary>
        bool bSetting_Leave;

        #region int 參數

        System.Windows.Shapes.Line Line_01;
        System.Windows.Shapes.Path Line_02;
        System.Windows.Shapes.Line Line_03;
        System.Windows.Shapes.Line Line_04;
        System.Windows.Shapes.Path Line_05;
        System.Windows.Shapes.Line Line_06;
        System.Windows.Shapes.Path Moveable_Left;
        System.Windows.Shapes.Path Moveable_Right;
        System.Windows.Controls.Image PELRAVELBall;
        System.Windows.Shapes.Rectangle rectangle1;
        System.Windows.Shapes.Rectangle rectangle2;
        System.Windows.Controls.Canvas ExtraFunction_ALL;
        System.Windows.Controls.Canvas BG_ALL;
        System.Windows.Controls.Canvas BG;
        System.Windows.Shapes.Rectangle ExtraFunction_BG;
        /// <summary>
        /// Items are cast to MoveBall; Pre_Load replaces this list with the shared MoveBalls
        /// resource.
        /// </summary>
        System.Collections.ArrayList ListMoveBalls = new System.Collections.ArrayList();
        DispatcherTimer Timer = new DispatcherTimer();

        /// <summary>
        /// Chooses rectangle2's fill at step 6: Gray when reached from Stand_By, Transparent when
        /// reached from pannel_move_center.
        /// </summary>
        Boolean brectangle2color;

        #endregion

        public ClassLeave()
        { }

        /// <summary>
        /// The finalizer goes through the same Dispose(true) that IDisposable.Dispose uses.
        /// </summary>
        ~ClassLeave()
        {
            Dispose(true);
        }

        /// <summary>
        /// Drops the references to the shared elements. isDisposed turns a second call into a
        /// no-op, and the explicit Dispose suppresses the finalizer so the work is not done twice.
        /// </summary>
        protected virtual void Dispose(bool Diposing)
        {
            if (!this.isDisposed)
            {
                if (Diposing)
                {
                    ListMoveBalls = null;
                    Line_01 = null;
                    Line_02 = null;
                    Line_03 = null;
                    Line_04 = null;
                    Line_05 = null;
                    Line_06 = null;
                    PELRAVELBall = null;
                    rectangle1 = null;
                    rectangle2 = null;
                    ExtraFunction_ALL = null;
                    BG_ALL = null;
                    BG = null;
                    ExtraFunction_BG = null;
                }
            }
            this.isDisposed = true;
        }

        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Copies every shared counter and element from the main window's resources into fields.
        /// Each FindResource throws if its key is missing, and each cast throws if the key holds
        /// another type. Every other method here reads these fields, so this must run first.
        /// </summary>
        void Pre_Load()
        {
            iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
            iVisibile = (int)Application.Current.MainWindow.FindResource("iVisibile");
            iInitIndex = (int)Application.Current.MainWindow.FindResource("iInitIndex");
            rectangle1 = ((System.Windows.Shapes.Rectangle)Application.Current.MainWindow.FindResource("rectangle1"));
            rectangle2 = ((System.Windows.Shapes.Rectangle)Application.Current.MainWindow.FindResource("rectangle2"));
            ExtraFunction_ALL = ((System.Windows.Controls.Canvas)Application.Current.MainWindow.FindResource("ExtraFunction_ALL"));
            Line_01 = (System.Windows.Shapes.Line)Application.Current.MainWindow.FindResource("Line_01");
            Line_02 = (System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Line_02");
            Line_03 = (System.Windows.Shapes.Line)Application.Current.MainWindow.FindResource("Line_03");
            Line_04 = (System.Windows.Shapes.Line)Application.Current.MainWindow.FindResource("Line_04");
            Line_05 = (System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Line_05");
            Line_06 = (System.Windows.Shapes.Line)Application.Current.MainWindow.FindResource("Line_06");
            Moveable_Left = ((System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Moveable_Left"));
            Moveable_Right = ((System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Moveable_Right"));
            PELRAVELBall = ((System.Windows.Controls.Image)Application.Current.MainWindow.FindResource("PELRAVELBall"));
            ListMoveBalls = ((System.Collections.ArrayList)Application.Current.MainWindow.FindResource("MoveBalls"));
            BG_ALL = ((System.Windows.Controls.Canvas)Application.Current.MainWindow.FindResource("BG_ALL"));
            BG = ((System.Windows.Controls.Canvas)Application.Current.MainWindow.FindResource("BG"));
            ExtraFunction_BG = ((System.Windows.Shapes.Rectangle)Application.Current.MainWindow.FindResource("ExtraFunction_BG"));
        }

        /// <summary>
        /// Public entry for the leave sequence; Pre_Load has to come first because Leave_init reads
        /// the fields it fills.
        /// </summary>
        public void Leave_Animation()
        {
            Pre_Load();
            Leave_init();
        }

        /// <summary>
        /// Last step of the path without animation, reached as step 7 after BG_ALL has slid up to
        /// -200.
        /// </summary>
        void Leave_NoAnimation()
        {
            using (ClassStart StartClass = new ClassStart())
            {
                // Tag "1" is written before StandBy runs, which puts the window in the stand-by
                // mode, the same as Stand_By_move_pelravel_ball.
                Application.Current.MainWindow.Tag = "1";
                StartClass.StandBy();
            }
            // Animates the panel back down from -200 to -140 over 500 ms, and the animation keeps
            // holding that value afterwards.
            DoubleAnimation animation = new DoubleAnimation(-140, new Duration(TimeSpan.FromMilliseconds(500)));
            BG_ALL.BeginAnimation(Canvas.TopProperty, animation);
            // Leaves rectangle2 hidden with a Gray fill, the same end state that step 6 gives
            // after Stand_By.
            rectangle2.Visibility = System.Windows.Visibility.Hidden;
            rectangle2.Fill = System.Windows.Media.Brushes.Gray;
            //右鍵恢複
            System.Windows.Forms.ContextMenuStrip contextMenuStrip = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");
            // Re-enables items 1 through Count-3 and leaves the first item and the last two as
            // they were; with 6 items that is indexes 1, 2 and 3, and with 3 or fewer items the
            // loop does nothing.
            for (int index = 1; index < contextMenuStrip.Items.Count - 2; index++)
            {
                contextMenuStrip.Items[index].Enabled = true;
            }
        }

        /// <summary>
        /// Resets the panel layout for the leave and picks the path. Sizes and positions depend on
        /// iVisibile - iInitIndex, the number of balls left from the start index, capped by
        /// iShowCount.
        /// </summary>
        void Leave_init()
        {
            DoubleAnimation ani = null;
            bSetting_Leave = (bool)Application.Current.MainWindow.FindResource("bSetting_4");
            // Shown with a transparent fill for the length of the sequence; step 6 or
            // Leave_NoAnimation hides it again.
            rectangle2.Fill = System.Windows.Media.Brushes.Transparent;
            rectangle2.Visibility = System.Windows.Visibility.Visible;
            //右鍵關閉
            System.Windows.Forms.ContextMenuStrip contextMenuStrip = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");
            // Disables the same range of menu items that Stand_By and Leave_NoAnimation re-enable.
            for (int index = 1; index < contextMenuStrip.Items.Count - 2; index++)
            {
                contextMenuStrip.Items[index].Enabled = false;
            }
            ExtraFunction_ALL.Opacity = 0;
            // A held width animation left by a hover would mask the local widths set below.
            ExtraFunction_BG.BeginAnimation(Rectangle.WidthProperty, null);
            // A single remaining ball gets 40 px more width than the general case.
            if ((iVisibile - iInitIndex) == 1)
            {
                // The width is (capped ball count + 1) * 76 plus margins; for example, one ball
                // with iShowCount at least 1 gives 2 * 76 + 80 + 30 = 262.
                ExtraFunction_BG.Width = ((((iVisibile - iInitIndex) > iShowCount) ? iShowCount : (iVisibile - iInitIndex)) + 1) * ball_spacing + 80 + 30;
            }
            else
            {
                // Example: iInitIndex 0, iVisibile 5 and iShowCount 8 cap the count to 5, so the
                // width is 6 * 76 + 40 + 30 = 526.
                ExtraFunction_BG.Width = ((((iVisibile - iInitIndex) > iShowCount) ? iShowCount : (iVisibile - iInitIndex)) + 1) * ball_spacing + 40 + 30;
            }
            Line_03.Visibility = Visibility.Hidden;
            Moveable_Left.Visibility = Visibility.Hidden;
            Moveable_Right.Visibility = Visibility.Hidden;

            // Clamps the end index to iVisibile; with iInitIndex 2, iShowCount 8 and iVisibile 5,
            // the end is 5 and iShowCount becomes 3.
            int tShowCount = ((iInitIndex + iShowCount) >= iVisibile) ? iVisibile : (iInitIndex + iShowCount);
            iShowCount = tShowCount - iInitIndex;
            // Written back so that the next Pre_Load, such as the one in Leave_Ball_Touch_Angle,
            // reads the clamped count.
            Application.Current.MainWindow.Resources["iShowCount"] = iShowCount;

            Line_04.X1 = 0;
            Line_04.X2 = 0;

            // A zero-length animation replaces any animation still holding X2 and pins it at 0,
            // because a local value alone would stay masked by an older held animation. The same
            // pairing of a local set with a zero-length animation is used throughout.
            ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(0)));
            Line_04.BeginAnimation(Line.X2Property, ani);

            // Line_04 is placed so that it ends right of the last ball and, through its negative
            // X1, starts at x 42 in both branches: with three balls, Left is 3 * 76 + 82 = 310 and
            // X1 is -(228 + 40) = -268.
            if ((iVisibile - iInitIndex) == 1)
            {
                // With a single ball, Left is 1 * 76 + 122 = 198 and X1 is -(76 + 80) = -156, so
                // the line again starts at 42.
                Canvas.SetLeft(Line_04, (((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + 40 + 42 + 40));
                ani = new DoubleAnimation(-((iShowCount * ball_spacing) + 40 + 40), new Duration(TimeSpan.FromMilliseconds(0)));
                Line_04.BeginAnimation(Line.X1Property, ani);
                ani = new DoubleAnimation(((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + 40 + 42 + 40, new Duration(TimeSpan.FromMilliseconds(0)));
                Line_04.BeginAnimation(Canvas.LeftProperty, ani);
            }
            else
            {
                Canvas.SetLeft(Line_04, (((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + 40 + 42));
                ani = new DoubleAnimation(-((iShowCount * ball_spacing) + 40), new Duration(TimeSpan.FromMilliseconds(0)));
                Line_04.BeginAnimation(Line.X1Property, ani);
                ani = new DoubleAnimation(((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + 40 + 42, new Duration(TimeSpan.FromMilliseconds(0)));
                Line_04.BeginAnimation(Canvas.LeftProperty, ani);
            }

            // Snaps every shown ball to its row and hides its status image and label.
            for (int index = iInitIndex; index < tShowCount; index++)
            {
                MoveBall moveball = (MoveBall)ListMoveBalls[index];
                moveball.Image_Status_BG.Visibility = System.Windows.Visibility.Hidden;
                moveball.Label_Status.Visibility = System.Windows.Visibility.Hidden;
                Canvas.SetTop(moveball.Image_BG, 101);
                Canvas.SetTop(moveball.Ellipse_BG, ball_down);

                ani = new DoubleAnimation(101, new Duration(TimeSpan.FromMilliseconds(0)));
                moveball.Image_BG.BeginAnimation(Canvas.TopProperty, ani);
                ani = new DoubleAnimation(ball_down, new Duration(TimeSpan.FromMilliseconds(0)));
                moveball.Ellipse_BG.BeginAnimation(Canvas.TopProperty, ani);
            }
            // Line_01 and Line_02 start the sequence at the panel's left edge.
            Canvas.SetLeft(Line_01, 0);
            Canvas.SetLeft(Line_02, 0);
            ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(0)));
            Line_01.BeginAnimation(Canvas.LeftProperty, ani);
            ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(0)));
            Line_02.BeginAnimation(Canvas.LeftProperty, ani);

            // Animated leave: the two side lines are lifted 50 px and lengthened to 177 before the
            // panel tilts.
            if (bSetting_Leave)
            {
                Application.Current.MainWindow.Resources["iNow_Status"] = ANIMATION_LEAVE_EXIT;
                Canvas.SetTop(Line_01, -50);
                ani = new DoubleAnimation(-50, new Duration(TimeSpan.FromMilliseconds(0)));
                Line_01.BeginAnimation(Canvas.TopProperty, ani);
                Line_01.Y2 = 177;

                Canvas.SetTop(Line_06, -50);
                ani = new DoubleAnimation(-50, new Duration(TimeSpan.FromMilliseconds(0)));
                Line_06.BeginAnimation(Canvas.TopProperty, ani);
                Line_06.Y2 = 177;

                RotateTransform rotateTransform = new RotateTransform();
                // The pivot sits right of the shown balls; with iShowCount 3 the center is at (3 +
                // 1) * 65 = 260, 100 px down.
                rotateTransform.CenterX = (iShowCount + 1) * 65;
                rotateTransform.CenterY = 100;
                BG_ALL.RenderTransform = rotateTransform;

                // Tilts 20 degrees with step code 1, so the rotation's completion runs
                // Ball_Collect.
                PannelRotate(20, 1);
            }
            else
            {
                // Step 7 routes the completion of the slide to Leave_NoAnimation.
                iStoryboard_Animation = 7;
                ani = new DoubleAnimation(-200, new Duration(TimeSpan.FromMilliseconds(500)));
                ani.Completed += new EventHandler(Storyboard_Animation);
                BG_ALL.BeginAnimation(Canvas.TopProperty, ani);
            }
        }

        /// <summary>
        /// Rotates BG_ALL's render transform to iangle over 300 ms and stores ianimation as the
        /// next step code, so the rotation's completion continues the chain.
        /// </summary>
        void PannelRotate(int iangle, int ianimation)
        {
            int setLeft_left = ((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + 40;
            int setLeft_delayTime = 100;
            DoubleAnimation ani = null;
            iStoryboard_Animation = ianimation;
            ani = new DoubleAnimation(iangle,
                                 new Duration(TimeSpan.FromMilliseconds(300))
                                 );
            ani.Completed += new EventHandler(Storyboard_Animation);

            BG_ALL.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, ani);
            // Step 3 is the return from the tilt: the side lines move to the collected position
            // within 100 ms, and the bottom line collapses as X1 goes to 0 to meet X2.
            if (ianimation == 3)
            {
                if (iShowCount == 1)
                {
                    // A single ball places Line_01 40 px further right: Line_01 goes to 76 + 80 =
                    // 156 and Line_06 to 156 + 73 = 229.
                    setLeft_left = ((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + 80;

                    ani = new DoubleAnimation(setLeft_left, new Duration(TimeSpan.FromMilliseconds(setLeft_delayTime)));
                    Line_01.BeginAnimation(Canvas.LeftProperty, ani);
                    ani = new DoubleAnimation(setLeft_left + ball_spacing - 3, new Duration(TimeSpan.FromMilliseconds(setLeft_delayTime)));
                    Line_06.BeginAnimation(Canvas.LeftProperty, ani);
                }
                else {
                    // Example: with three balls, Line_01 goes to 3 * 76 + 40 = 268 and Line_06 to
                    // 341.
                    ani = new DoubleAnimation(setLeft_left, new Duration(TimeSpan.FromMilliseconds(setLeft_delayTime)));
                    Line_01.BeginAnimation(Canvas.LeftProperty, ani);
                    ani = new DoubleAnimation(setLeft_left + ball_spacing - 3, new Duration(TimeSpan.FromMilliseconds(setLeft_delayTime)));
                    Line_06.BeginAnimation(Canvas.LeftProperty, ani); 
                }
                Line_02.Visibility = System.Windows.Visibility.Hidden;
                ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(setLeft_delayTime)));
                Line_04.BeginAnimation(Line.X1Property, ani);
                Line_05.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Step 1 fades every shown ball and slides it to PELRAVELBall's current left over 600 ms.
        /// Only the last ball's ellipse carries the completion handler; all the animations share
        /// one duration, so it ends with the others and moves the chain to step 2. With iShowCount
        /// 0 the loop does not run, and the chain stops here.
        /// </summary>
        void Ball_Collect()
        {
            // iShowCount was clamped by Leave_init, so this end index does not pass iVisibile.
            int tShowCount = iInitIndex + iShowCount;

            MoveBall moveball;
            // GetValue returns the effective value, so a held animation on the ball's Left is
            // taken into account.
            double ImageLeft = (double)PELRAVELBall.GetValue(Canvas.LeftProperty);
            int ANIMATION_TIME = 600;
            DoubleAnimation ani = null;
            for (int index = iInitIndex; index < tShowCount; index++)
            {
                moveball = (MoveBall)ListMoveBalls[index];
                ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
                moveball.Image_BG.BeginAnimation(Image.OpacityProperty, ani);

                ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
                moveball.Ellipse_BG.BeginAnimation(Ellipse.OpacityProperty, ani);

                ani = new DoubleAnimation(ImageLeft, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
                moveball.Image_BG.BeginAnimation(Canvas.LeftProperty, ani);

                ani = new DoubleAnimation(ImageLeft, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
                if (index == tShowCount - 1)
                {
                    iStoryboard_Animation = 2;
                    ani.Completed += new EventHandler(Storyboard_Animation);
                }
                moveball.Ellipse_BG.BeginAnimation(Canvas.LeftProperty, ani);

            }
        }

        /// <summary>
        /// Step 3 centers the ball and its two side lines over the shown balls; step 6 then runs
        /// with a transparent rectangle2 and ends the animated leave.
        /// </summary>
        void pannel_move_center()
        {
            int ANIMATION_TIME = 300;
            DoubleAnimation ani = null;
            // Integer division rounds down after adding one, so iShowCount 3 and iShowCount 4 both
            // give 2 * 76 + 40 = 192.
            int tBallLeft = ((iShowCount + 1) / 2) * ball_spacing + 40;
            iStoryboard_Animation = 6;
            brectangle2color = false;

            ani = new DoubleAnimation(tBallLeft, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
            PELRAVELBall.BeginAnimation(Canvas.LeftProperty, ani);

            ani = new DoubleAnimation(tBallLeft + 2, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
            Line_01.BeginAnimation(Canvas.LeftProperty, ani);

            // Line_06 sits 73 px right of the ball, as in PannelRotate, and its completion
            // triggers step 6.
            ani = new DoubleAnimation(tBallLeft + ball_spacing - 3, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
            ani.Completed += new EventHandler(Storyboard_Animation);
            Line_06.BeginAnimation(Canvas.LeftProperty, ani);
            BallStateHidden();
        }

        /// <summary>
        /// Hides the name canvas and snaps each shown ball back to its row with its status image
        /// and label hidden. The end index is clamped to iVisibile in the same way Leave_init does
        /// it. This runs when the ball is centered and again at step 6.
        /// </summary>
        void BallStateHidden()
        {
            int tShowCount = ((iInitIndex + iShowCount) >= iVisibile) ? iVisibile : (iInitIndex + iShowCount);
            MoveBall moveball;
            DoubleAnimation ani = null;
            Canvas Canvas_Name = ((Canvas)Application.Current.MainWindow.FindResource("Canvas_Name"));
            Canvas_Name.Opacity = 0;
            for (int index = iInitIndex; index < tShowCount; index++)
            {
                moveball = (MoveBall)ListMoveBalls[index];
                moveball.Image_Status_BG.Visibility = System.Windows.Visibility.Hidden;
                moveball.Label_Status.Visibility = System.Windows.Visibility.Hidden;
                Canvas.SetTop(moveball.Image_BG, 101);
                Canvas.SetTop(moveball.Ellipse_BG, ball_down);

                ani = new DoubleAnimation(101, new Duration(TimeSpan.FromMilliseconds(0)));
                moveball.Image_BG.BeginAnimation(Canvas.TopProperty, ani);
                ani = new DoubleAnimation(ball_down, new Duration(TimeSpan.FromMilliseconds(0)));
                moveball.Ellipse_BG.BeginAnimation(Canvas.TopProperty, ani);
            }
        }

        void Timer_Elapsed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Leave->Ball觸發功能
        /// </summary>
        /// <param name="dx">接觸點X座標</param>
        /// <param name="dy">接觸點Y座標</param>
        public void Leave_Ball_Touch_Angle(double dx, double dy)
        {
            int angle = 0;
            int iStatus = 0;//左、中、右
            // This entry reads the fields itself, so it does not depend on Leave_Animation having
            // run on the same instance.
            Pre_Load();
            BallStateHidden();

            rectangle2.Fill = System.Windows.Media.Brushes.Transparent;
            rectangle2.Visibility = System.Windows.Visibility.Visible;

            // Touch zones are measured from the ball's left x: 0 to 23 px tilts -10 degrees and
            // throws right, 48 to 75 px tilts +10 degrees and throws left, and anything else,
            // including 23 to 48 px, stays level and throws up. For a ball at x 100, a touch at
            // 110 goes right and one at 160 goes left.
            double x = (double)PELRAVELBall.GetValue(Canvas.LeftProperty);
            if (dx >= x && dx <= x + 23)
            {
                angle = -10;
                iStatus = 3;
            }//右
            else
            {
                if (dx >= x + 23 + 25 && dx <= x + 75)
                {
                    angle = 10;
                    iStatus = 1;
                }//左
                else
                {
                    angle = 0;
                    iStatus = 2;
                }
            }//中
            double time = 10;
            // The 10 ms rotation is effectively a snap to the tilt before the throw.
            DoubleAnimation ani = new DoubleAnimation(angle, new Duration(TimeSpan.FromMilliseconds(time)));
            BG_ALL.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, ani);
            // Leave_outside sets state 4. Its completion therefore leads to
            // Stand_By_move_pelravel_ball and then Stand_By.
            Leave_outside(iStatus);
        }
        /// <summary>
        /// Throws the ball and both side lines together over 600 ms: icase 1 moves them to left
        /// -1200, icase 3 to left 1200, and any other value to top -600. Only Line_06's animation
        /// carries the completion handler.
        /// </summary>
        void Leave_outside(int icase)
        {
            int ANIMATION_TIME = 600;
            DependencyProperty dp;
            int ileft = 0;
            if (icase == 1)
            {
                ileft = -1200;
                dp = Canvas.LeftProperty;
            }
            else if (icase == 3)
            {
                ileft = 1200;
                dp = Canvas.LeftProperty;
            }
            else
            {
                ileft = -600;
                dp = Canvas.TopProperty;
            } //圓球正上方移動
            iStoryboard_Animation = ANIMATION_LEAVE_EXIT;
            DoubleAnimation ani = null;

            ani = new DoubleAnimation(ileft, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
            PELRAVELBall.BeginAnimation(dp, ani);

            ani = new DoubleAnimation(ileft, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
            Line_01.BeginAnimation(dp, ani);

            ani = new DoubleAnimation(ileft, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME)));
            ani.Completed += new EventHandler(Storyboard_Animation);
            Line_06.BeginAnimation(dp, ani);
        }

        /// <summary>
        /// Step 4 resets the pose at once so the ball can drop back in: the rotation goes to 0, the
        /// ball is centered, the side lines return to top 0 with Y2 127, and Line_06 is hidden.
        /// </summary>
        void Stand_By_move_pelravel_ball()
        {
            DoubleAnimation ani = null;
            int ANIMATION_TIME_ANGLETILT = 600;
            // There is no 40 px margin here, unlike in pannel_move_center: iShowCount 4 gives (5 /
            // 2) * 76 = 152.
            int tBallLeft = ((iShowCount + 1) / 2) * ball_spacing;

            // new TimeSpan(6000) counts ticks of 100 ns, so this is 0.6 ms, an immediate reset.
            ani = new DoubleAnimation(0, new Duration(new TimeSpan(6000)));
            BG_ALL.RenderTransform.BeginAnimation(RotateTransform.AngleProperty, ani);

            ani = new DoubleAnimation(tBallLeft, new Duration(TimeSpan.FromMilliseconds(0)));
            PELRAVELBall.BeginAnimation(Canvas.LeftProperty, ani);

            Canvas.SetTop(Line_01, 0);
            ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(0)));
            Line_01.BeginAnimation(Canvas.TopProperty, ani);
            Line_01.Y2 = 127;

            Canvas.SetTop(Line_06, 0);
            ani = new DoubleAnimation(0, new Duration(TimeSpan.FromMilliseconds(0)));
            Line_06.BeginAnimation(Canvas.TopProperty, ani);
            Line_06.Y2 = 127;

            // Line_06 slides to the right of the last ball while it is hidden.
            ani = new DoubleAnimation(((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + 120, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME_ANGLETILT)));
            Line_06.BeginAnimation(Canvas.LeftProperty, ani);

            Line_06.Visibility = Visibility.Hidden;
            iStoryboard_Animation = ANIMATION_STAND_BY;
            // Moving the ball to top -100 replaces any held Top animation left by an upward throw;
            // its completion runs step 5.
            ani = new DoubleAnimation(-100, new Duration(TimeSpan.FromMilliseconds(0)));
            ani.Completed += new EventHandler(Storyboard_Animation);
            PELRAVELBall.BeginAnimation(Canvas.TopProperty, ani);
            // Sets Tag "1" in the same way Leave_NoAnimation does.
            Application.Current.MainWindow.Tag = "1";
        }

        /// <summary>
        /// Step 5 drops the ball from -100 to 90 over 800 ms, resets the panel to top -140,
        /// re-enables the menu and publishes the stand-by status. The drop's completion runs step 6
        /// with a Gray rectangle2.
        /// </summary>
        void Stand_By()
        {
            DoubleAnimation ani = null;
            int ANIMATION_TIME_STAND = 800;
            iStoryboard_Animation = 6;
            brectangle2color = true;
            ani = new DoubleAnimation(90, new Duration(TimeSpan.FromMilliseconds(ANIMATION_TIME_STAND)));
            ani.Completed += new EventHandler(Storyboard_Animation);
            PELRAVELBall.BeginAnimation(Canvas.TopProperty, ani);
            Canvas.SetTop(BG_ALL, -140);
            ani = new DoubleAnimation(-140, new Duration(TimeSpan.FromMilliseconds(0)));
            BG_ALL.BeginAnimation(Canvas.TopProperty, ani);
            //右鍵恢複
            System.Windows.Forms.ContextMenuStrip contextMenuStrip = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");
            for (int index = 1; index < contextMenuStrip.Items.Count - 2; index++)
            {
                contextMenuStrip.Items[index].Enabled = true;
            }
            Application.Current.MainWindow.Resources["iNow_Status"] = ANIMATION_STAND_BY;
            ((SlideButton)Application.Current.MainWindow.FindResource("SlideButton")).Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// One completion handler serves every step. The method it runs depends only on
        /// iStoryboard_Animation at the moment the event fires, so if a step sets a new code before
        /// an earlier animation completes, that earlier completion follows the new code. Codes
        /// outside 1 to 7 do nothing.
        /// </summary>
        void Storyboard_Animation(object sender, EventArgs e)
        {
            switch (iStoryboard_Animation)
            {
                // Animated leave chain: 1 runs Ball_Collect, 2 tilts back, 3 centers, and 6
                // finishes.
                case 1:
                    Ball_Collect();
                    break;
                case 2:
                    PannelRotate(0, 3);
                    break;
                case 3:
                    pannel_move_center();
                    break;
                // Touch chain: 4 resets the pose, 5 drops the ball, and 6 finishes.
                case 4:
                    Stand_By_move_pelravel_ball();
                    break;
                case 5:
                    Stand_By();
                    break;
                // Final step of both chains; brectangle2color was set by whichever method chose
                // step 6.
                case 6:
                    rectangle2.Visibility = Visibility.Hidden;
                    if (brectangle2color)
                    {
                        rectangle2.Fill = System.Windows.Media.Brushes.Gray;
                    }
                    else
                    {
                        rectangle2.Fill = System.Windows.Media.Brushes.Transparent;
                    }
                    BallStateHidden();
                    break;
                case 7://無動畫離開
                    Leave_NoAnimation();
                    break;
            }
        }
    }
}
