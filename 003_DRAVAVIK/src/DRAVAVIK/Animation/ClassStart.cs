/*
 * Runs the start-up sequence for a row of MoveBall slots, using elements and values kept as
 * resources of the main window. The public entry points StandBy, Msiup and Start_NoAnimation read
 * that shared state through Pre_Load. Each step starts DoubleAnimations, stores the number of the
 * next step in iStoryboard_Animation, and hooks Storyboard_Animation to one animation's Completed
 * event, which then runs that step. With the bSetting_2 resource true, the path is Msiup, then
 * Animation_Start, then Msiball_down, then Start, Ball_Left and Ball_Down once per ball from the
 * last index back to the first, then Start_End. Otherwise everything is placed at once and
 * Start_End follows once BG_ALL slides back. Pixel constants are divided by the factor from DPIGet
 * before use.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace DRAVAVIK.Animation
{
    /// <summary>
    /// Holds the step counters and the cached resource elements across the chained Completed
    /// callbacks, so one instance must drive a whole sequence from its entry point to Start_End.
    /// </summary>
    class ClassStart : IDisposable
    {

        /// <summary>
        /// Stored in the iNow_Status window resource while a start run is in progress; Start_End
        /// replaces it with -1.
        /// </summary>
        private const int ANIMATION_START = 1;
        /// <summary>
        /// Stored in iNow_Status by StandBy.
        /// </summary>
        private const int ANIMATION_STAND_BY = 5;
        /// <summary>
        /// Horizontal distance between neighbouring slots before DPI scaling: slot n sits at n * 76
        /// + 40, so slots 0, 1, 2 are at 40, 116, 192.
        /// </summary>
        private const int iball_spacing = 76;
        /// <summary>
        /// Resting top of a ball's Ellipse_BG before scaling; Image_BG rests 11 lower, at 101.
        /// </summary>
        private const int iball_down = 90;
            
        /// <summary>
        /// Number of the step Storyboard_Animation runs when the current animation completes: 1
        /// Ball_Left, 2 Ball_Down, 3 next ball or Start_End, 4 Msiball_down, 5 Animation_Start, 6
        /// Start_NoInitial.
        /// </summary>
        private int iStoryboard_Animation;
        private bool isDisposed;         

        /// <summary>
        /// Pre_Load overwrites this value, and Animation_Start_init then trims it to the number of
        /// balls actually shown.
        /// </summary>
        private int iShowCount = -1;
        private int iInitIndex;
        /// <summary>
        /// Last index (exclusive) of ListMoveBalls that can be shown, clamped by Pre_Load to the
        /// list's length.
        /// </summary>
        private int iVisibile = -1;
        /// <summary>
        /// Copy of the bSetting_2 resource, chosen in Animation_Start: true selects the
        /// ball-by-ball reveal and false selects the instant layout.
        /// </summary>
        private bool bSetting_Initial;
        /// <summary>
        /// iStart_From counts up from iInitIndex and iStart_To counts down from the last shown
        /// index. iStart_count counts the balls already placed, and iStart_remain counts the balls
        /// still to place. Ball_Down advances all four after each ball.
        /// </summary>
        private int iStart_From, iStart_To, iStart_count, iStart_remain;

        private Line Line_01, Line_03, Line_04, Line_06;
        private System.Windows.Shapes.Path Line_02, Line_05, Moveable_Left, Moveable_Right;
        private Image PELRAVELBall;
        private Rectangle rectangle1, rectangle2;
        private Canvas ExtraFunction_ALL, BG_ALL, BG;
        /// <summary>
        /// Replaced by the MoveBalls resource list in Pre_Load; each entry is cast to MoveBall
        /// where it is used.
        /// </summary>
        ArrayList ListMoveBalls = new ArrayList();

        public ClassStart()
        {
        }

        /// <summary>
        /// Runs the same Dispose(true) path as explicit disposal unless IDisposable.Dispose has
        /// already suppressed finalization.
        /// </summary>
        ~ClassStart()
        {
            Dispose(true);
        }


        protected virtual void Dispose(bool Diposing)
        {
            // The isDisposed guard makes repeated calls do nothing. The flag is set even when
            // Diposing is false.
            if (!isDisposed)
            {
                if (Diposing)
                {
                    // Only drops this instance's references. The elements stay in the window's
                    // resources and visual tree.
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

                    // Collects generations 0 and 1, then blocks until the finalizers queued by
                    // that collection have run.
                    GC.Collect(1);
                    GC.WaitForPendingFinalizers();
                }
            }
            isDisposed = true;
        }


        void IDisposable.Dispose()
        {
            Dispose(true);
            // Keeps the finalizer from running Dispose a second time after explicit disposal.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Refreshes every cached field from the main window's resources, so values changed
        /// elsewhere since the last call are picked up. FindResource throws when a key is missing,
        /// and each cast throws if the resource has another type.
        /// </summary>
        private void Pre_Load()
        {
            iShowCount = (int)Application.Current.MainWindow.FindResource("iShowCount");
            iInitIndex = (int)Application.Current.MainWindow.FindResource("iInitIndex");

            rectangle1 = (Rectangle)Application.Current.MainWindow.FindResource("rectangle1");
            rectangle2 = (Rectangle)Application.Current.MainWindow.FindResource("rectangle2");
            ExtraFunction_ALL = (Canvas)Application.Current.MainWindow.FindResource("ExtraFunction_ALL");

            Line_01 = (Line)Application.Current.MainWindow.FindResource("Line_01");
            Line_02 = (System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Line_02");
            Line_03 = (Line)Application.Current.MainWindow.FindResource("Line_03");
            Line_04 = (Line)Application.Current.MainWindow.FindResource("Line_04");
            Line_05 = (System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Line_05");
            Line_06 = (Line)Application.Current.MainWindow.FindResource("Line_06");

            Moveable_Left = (System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Moveable_Left");
            Moveable_Right = (System.Windows.Shapes.Path)Application.Current.MainWindow.FindResource("Moveable_Right");
            PELRAVELBall = (Image)Application.Current.MainWindow.FindResource("PELRAVELBall");

            // The list and the count must both be loaded before the clamp below, which compares
            // them.
            ListMoveBalls = (ArrayList)Application.Current.MainWindow.FindResource("MoveBalls");
            iVisibile = (int)Application.Current.MainWindow.FindResource("iVisibile");
            // Keeps iVisibile in range for later indexing, e.g. a stored 12 with 8 balls becomes
            // 8. The clamped value is written back so other readers of the resource see it too.
            if (iVisibile > ListMoveBalls.Count)
            {
                iVisibile = ListMoveBalls.Count;
                Application.Current.MainWindow.Resources["iVisibile"] = iVisibile;
            }
            BG_ALL = (Canvas)Application.Current.MainWindow.FindResource("BG_ALL");
            BG = (Canvas)Application.Current.MainWindow.FindResource("BG");
        }

        /// <summary>
        /// Puts the view into its idle layout: BG transparent, BG_ALL shifted up, the PELRAVELBall
        /// centred over the previous count, and the lines and SlideButton hidden.
        /// </summary>
        public void StandBy()
        {
            Pre_Load();
            DoubleAnimation Animation;
            // Only the resource is reset to 0. The field still holds the count read by Pre_Load,
            // and the ball position below uses that older value.
            Application.Current.MainWindow.Resources["iShowCount"] = 0;
            Application.Current.MainWindow.Resources["iNow_Status"] = ANIMATION_STAND_BY;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();

            BG.Opacity = 0;
            // A zero-duration animation holds its end value and replaces any earlier animation on
            // the property. Without it, an older held animation would mask the local value just
            // set. The same set-then-animate pairing recurs throughout the class.
            Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
            BG.BeginAnimation(UIElement.OpacityProperty, Animation);

            Canvas.SetTop(BG_ALL, -140 / DpiScaleFactor);

            //move to default position
            Canvas.SetLeft(PELRAVELBall, ((iShowCount / 2) * iball_spacing + 40) / DpiScaleFactor);
            // Centres over the old count with integer halving: a count of 5 gives 5 / 2 = 2, so 2
            // * 76 + 40 = 192, or 153.6 at a factor of 1.25.
            Animation = new DoubleAnimation(((iShowCount / 2) * iball_spacing + 40) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, 0)));
            PELRAVELBall.BeginAnimation(Canvas.LeftProperty, Animation);

            Line_01.Visibility = System.Windows.Visibility.Hidden;
            Line_02.Visibility = System.Windows.Visibility.Hidden;
            Line_03.Visibility = System.Windows.Visibility.Hidden;
            Line_04.Visibility = System.Windows.Visibility.Hidden;
            Line_05.Visibility = System.Windows.Visibility.Hidden;
            Line_06.Visibility = System.Windows.Visibility.Hidden;
            ((SlideButton)Application.Current.MainWindow.FindResource("SlideButton")).Visibility = System.Windows.Visibility.Hidden;
            return;
        }

        /// <summary>
        /// Lays out the background, balls and lines for a start run. With banimation true, all
        /// balls are stacked invisible at the PELRAVELBall position and the lines are raised above
        /// view, ready for Msiball_down and the per-ball steps. With false, each ball and line goes
        /// straight to its final place. It also fixes the range iInitIndex..Dest and resets the
        /// reveal counters that Storyboard_Animation tests.
        /// </summary>
        private void Animation_Start_init(bool banimation)
        {
            DoubleAnimation Animation;
            int Dest;
            double Value = -1, refValue = 0, refY = 127;

            // Uses the count before it is recomputed below: the smaller of the balls left after
            // iInitIndex and iShowCount, times 76, plus 40. With iVisibile 10, iInitIndex 8 and
            // iShowCount 5 that is 2 * 76 + 40 = 192.
            double BG_left = (((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + 40);

            double Move_iBall_Top = -1;
            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            int Screen_Height = 0, Screen_Width = 0;
            ClassMouseOver_t.GetScreenHeight_Width(ref Screen_Height, ref Screen_Width);
            ClassMouseOver_t = null;

            // Stays hidden for the whole run; Start_End sets the opacity back to 1.
            ExtraFunction_ALL.Opacity = 0;

            int i;

            //Forbid click/right click MenuItem
            System.Windows.Forms.ContextMenuStrip m_contextMenu = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");

            // Disables items 1 through Count - 3, leaving the first item and the last two enabled.
            // With 5 items, only items 1 and 2 change; with fewer than 4 items, nothing does.
            // Start_End re-enables the same range.
            for (i = 1; i < (m_contextMenu.Items.Count - 2); i++)
            {
                m_contextMenu.Items[i].Enabled = false;
            }

            // Shown transparent for the duration of the run; Start_End hides it again and sets its
            // fill back to gray.
            rectangle2.Fill = System.Windows.Media.Brushes.Transparent;
            rectangle2.Visibility = System.Windows.Visibility.Visible;

            Line_03.Visibility = System.Windows.Visibility.Hidden;
            Moveable_Left.Visibility = System.Windows.Visibility.Hidden;
            Moveable_Right.Visibility = System.Windows.Visibility.Hidden;

            this.iStart_From = this.iInitIndex;
            Application.Current.MainWindow.Resources["iNow_Status"] = ANIMATION_START;

            // Dest is the exclusive end of the shown range, capped at iVisibile. With iInitIndex
            // 8, iShowCount 5 and iVisibile 10, 13 is capped to 10, so iShowCount becomes 2 and
            // iStart_To starts at 9.
            Dest = this.iInitIndex + iShowCount;
            Dest = Dest >= iVisibile ? iVisibile : Dest;

            // If iInitIndex is at or past iVisibile, this is zero or negative. The loop below then
            // places nothing, and the first case-3 check sends the run straight to Start_End.
            iShowCount = Dest - this.iInitIndex;

            // The reveal runs from the last shown index backwards. iStart_remain starts at the
            // number of balls still to place.
            this.iStart_To = Dest - 1; iStart_remain = iShowCount;
            // Publishes the trimmed count so that other readers of the resource match this run's
            // range.
            Application.Current.MainWindow.Resources["iShowCount"] = iShowCount;
            
            // A single ball is offset by 80 instead of 40: 1 * 76 + 80 = 156 before scaling.
            if ((iShowCount == 1))
            {
                BG_left = ((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (40 + 40)));
            }
            BG_left /= DpiScaleFactor;
            Canvas.SetLeft(PELRAVELBall, BG_left);
            Canvas.SetTop(PELRAVELBall, -100 / DpiScaleFactor);
            // Raises the PELRAVELBall above the ball elements on the canvas.
            Panel.SetZIndex(PELRAVELBall, 9);

            Animation = new DoubleAnimation(BG_left, new Duration(new TimeSpan(0)));
            PELRAVELBall.BeginAnimation(Canvas.LeftProperty, Animation);

            int iSlot = 0;
            // Without animation, each ball goes straight to its own slot, computed per index in
            // the loop below.
            if (!banimation)
            {
                // Without animation, each ball goes straight to its own slot. iSlot counts the slots
                // from 0, so slot 1 is at 116 before scaling.
                BG_left = ((((iSlot / 1) * iball_spacing + 40))) / DpiScaleFactor;
            }

            // Walks the shown indexes in order. iSlot is 0 for the ball at iInitIndex, so the
            // first ball lands at 40 and the next at 116.
            for (i = this.iInitIndex; i < Dest; i++)
            {
                MoveBall mBall = (MoveBall)ListMoveBalls[i];

                if (!banimation)
                {
                    BG_left = ((((iSlot / 1) * iball_spacing + 40))) / DpiScaleFactor;
                }

                // Image_BG is kept 11 to the right of and 11 below its Ellipse_BG, both here and
                // in the step animations.
                Canvas.SetLeft(mBall.Ellipse_BG, BG_left);
                Canvas.SetLeft(mBall.Image_BG, BG_left + 11 / DpiScaleFactor);

                Canvas.SetTop(mBall.Ellipse_BG, iball_down / DpiScaleFactor);
                Canvas.SetTop(mBall.Image_BG, (101) / DpiScaleFactor);


                // Animated start: each ball begins fully transparent with its status hidden,
                // stacked at the shared BG_left. Start later fades the balls in one at a time.
                if (banimation)
                {
                    if ((iShowCount == 1))
                    {
                        BG_left = ((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (40 + 40)));
                    }

                    // Opacity is set locally and also through a zero-duration animation, so a held
                    // value from an earlier run cannot override it.
                    mBall.Ellipse_BG.Opacity = 0;
                    mBall.Image_BG.Opacity = 0;
                    mBall.Image_Status_BG.Visibility = System.Windows.Visibility.Hidden;
                    mBall.Label_Status.Visibility = System.Windows.Visibility.Hidden;
                    Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
                    mBall.Image_BG.BeginAnimation(UIElement.OpacityProperty, Animation);
                    Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
                    mBall.Ellipse_BG.BeginAnimation(UIElement.OpacityProperty, Animation);
                }
                else
                {
                    // The no-animation path jumps straight to the end state that Start animates
                    // to: image fully opaque, ellipse at 0.1.
                    mBall.Ellipse_BG.Opacity = (0.1);
                    mBall.Image_BG.Opacity = (1);

                    Animation = new DoubleAnimation(1, new Duration(new TimeSpan(0)));
                    mBall.Image_BG.BeginAnimation(UIElement.OpacityProperty, Animation);

                    Animation = new DoubleAnimation(0.1, new Duration(new TimeSpan(0)));
                    mBall.Ellipse_BG.BeginAnimation(UIElement.OpacityProperty, Animation);
                }

                Animation = new DoubleAnimation((BG_left + 11), new Duration(new TimeSpan(0)));
                mBall.Image_BG.BeginAnimation(Canvas.LeftProperty, Animation);

                Animation = new DoubleAnimation((BG_left), new Duration(new TimeSpan(0)));
                mBall.Ellipse_BG.BeginAnimation(Canvas.LeftProperty, Animation);
                iSlot += 1;
            }


            // Undoes the transparent BG set by StandBy.
            BG.Opacity = 1;
            Animation = new DoubleAnimation(1, new Duration(new TimeSpan(0)));
            BG.BeginAnimation(UIElement.OpacityProperty, Animation);

            // Line_03 is not in this list and stays hidden from the step above.
            Line_01.Visibility = System.Windows.Visibility.Visible;
            Line_02.Visibility = System.Windows.Visibility.Visible;
            Line_04.Visibility = System.Windows.Visibility.Visible;
            Line_05.Visibility = System.Windows.Visibility.Visible;
            Line_06.Visibility = System.Windows.Visibility.Visible;

            // Lines start above the visible area at the ball's left edge. Msiball_down then drops
            // Line_01 and Line_06 to top 0 and Line_02 and Line_05 to 127.
            if (banimation)
            {
                if ((iShowCount == 1))
                {
                    BG_left = ((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (80 + 80)));
                }
                BG_left /= DpiScaleFactor;

                // This value is overwritten by -180 below before any use in this branch.
                Move_iBall_Top = 165;

                Canvas.SetLeft(Line_01, BG_left);
                Canvas.SetTop(Line_01, -127 / DpiScaleFactor);

                Canvas.SetLeft(Line_02, BG_left);
                Canvas.SetTop(Line_02, -10);


                Line_04.X1 = 0;
                Line_04.X2 = 0;

                Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
                Line_04.BeginAnimation(Line.X2Property, Animation);
                // Exactly one ball left after iInitIndex shifts Line_04 by 122 instead of 82: 1 *
                // 76 + 122 = 198. Three balls would put it at 3 * 76 + 82 = 310.
                if ((iVisibile - iInitIndex == 1))
                {
                    Canvas.SetLeft(Line_04, ((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (40 + 42 + 40)) / DpiScaleFactor));
                    Animation = new DoubleAnimation(((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (40 + 42 + 40)) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_04.BeginAnimation(Canvas.LeftProperty, Animation);
                    Animation = new DoubleAnimation(40 / DpiScaleFactor, new Duration(new TimeSpan(0)));
                    Line_03.BeginAnimation(Canvas.LeftProperty, Animation);
                    Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
                    Line_04.BeginAnimation(Line.X2Property, Animation);
                }
                else
                {
                    Canvas.SetLeft(Line_04, ((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (40 + 42)) / DpiScaleFactor));
                    Animation = new DoubleAnimation(((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (40 + 42)) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_04.BeginAnimation(Canvas.LeftProperty, Animation);
                }

                // With one ball, Line_05 and Line_06 go to 196 and 236 before scaling.
                if ((iShowCount == 1))
                {
                    Canvas.SetLeft(Line_05, (((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (120))) / DpiScaleFactor));
                    Canvas.SetLeft(Line_06, (((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (80 + 80))) / DpiScaleFactor));
                }

                Canvas.SetTop(Line_05, -10 / DpiScaleFactor);
                Canvas.SetTop(Line_06, -127 / DpiScaleFactor);
                // Places Line_01 and Line_06 at top -180 and Line_02 and Line_05 at -50 before
                // scaling, above the positions that Msiball_down animates them to.
                Move_iBall_Top = -180;

                Animation = new DoubleAnimation((Move_iBall_Top) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_01.BeginAnimation(Canvas.TopProperty, Animation);

                Animation = new DoubleAnimation((Move_iBall_Top + 130) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_02.BeginAnimation(Canvas.TopProperty, Animation);


                Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
                Line_04.BeginAnimation(Line.X1Property, Animation);
                Animation = new DoubleAnimation((Move_iBall_Top + 130) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_05.BeginAnimation(Canvas.TopProperty, Animation);

                Animation = new DoubleAnimation((Move_iBall_Top) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_06.BeginAnimation(Canvas.TopProperty, Animation);

                // The single-ball layout puts Line_01 and Line_02 at 156 and fixes Line_05 and
                // Line_06 by animation, so later local sets cannot move them.
                if ((iShowCount == 1))
                {
                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (120 - 40))) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_01.BeginAnimation(Canvas.LeftProperty, Animation);

                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (160 - 80))) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_02.BeginAnimation(Canvas.LeftProperty, Animation);

                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (120))) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_05.BeginAnimation(Canvas.LeftProperty, Animation);
                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (80 + 80)))) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                    Line_06.BeginAnimation(Canvas.LeftProperty, Animation);
                    return;
                }
                else
                {
                    Animation = new DoubleAnimation((BG_left), new Duration(new TimeSpan(0)));
                    Line_01.BeginAnimation(Canvas.LeftProperty, Animation);

                    Animation = new DoubleAnimation((BG_left), new Duration(new TimeSpan(0)));
                    Line_02.BeginAnimation(Canvas.LeftProperty, Animation);
                    return;
                }

            }
            else
            {
                // This top for Line_05 is set locally only; the held animation to refValue further
                // down takes precedence.
                Move_iBall_Top = 165;

                // The lines go directly to the tops where Msiball_down would leave them: Line_01
                // and Line_06 at 0, Line_02 and Line_05 at 127 / DpiScaleFactor. refY is zeroed
                // after it is scaled into refValue.
                Value = 0;
                refValue = refY / DpiScaleFactor;
                refY = 0;

                Canvas.SetLeft(Line_01, Value);
                Canvas.SetTop(Line_01, refValue);

                Canvas.SetLeft(Line_02, Value);
                Canvas.SetTop(Line_02, refValue);

                // Line_04 starts spanning the full row to its left, -(iShowCount * 76). The X1
                // animation below then shortens it.
                Line_04.X2 = 0;
                Line_04.X1 = -(iShowCount * iball_spacing);
                Animation = new DoubleAnimation(-(iShowCount * iball_spacing) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_04.BeginAnimation(Line.X1Property, Animation);
                Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
                Line_04.BeginAnimation(Line.X2Property, Animation);
                // One ball left after iInitIndex: Line_04 sits at 1 * 76 + 117 = 193; otherwise at
                // count * 76 + 82.
                if ((iVisibile - iInitIndex == 1))
                {
                   
                    Canvas.SetLeft(Line_04, ((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (42 + 80 - 5)) / DpiScaleFactor));
                    Animation = new DoubleAnimation(((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (42 + 80 - 5))) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                    Line_04.BeginAnimation(Canvas.LeftProperty, Animation);
                }
                else
                {

                    Canvas.SetLeft(Line_04, ((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (42 + 40)) / DpiScaleFactor));
                    Animation = new DoubleAnimation(((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (42 + 40))) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                    Line_04.BeginAnimation(Canvas.LeftProperty, Animation);
                }

                // Line_05 and Line_06 go just past the last slot: count * 76 + 80 and + 120, e.g.
                // 308 and 348 for three balls.
                Canvas.SetLeft(Line_05, (((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + ((80)))) / DpiScaleFactor));
                Canvas.SetTop(Line_05, (Move_iBall_Top) / DpiScaleFactor);

                Canvas.SetLeft(Line_06, (((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + ((120)))) / DpiScaleFactor));
                Canvas.SetTop(Line_06, (refValue));

                Animation = new DoubleAnimation((Value) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_01.BeginAnimation(Canvas.LeftProperty, Animation);

                Animation = new DoubleAnimation((refY) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_01.BeginAnimation(Canvas.TopProperty, Animation);

                Animation = new DoubleAnimation((Value) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                Line_02.BeginAnimation(Canvas.LeftProperty, Animation);

                Animation = new DoubleAnimation((refValue), new Duration(new TimeSpan(0)));
                Line_02.BeginAnimation(Canvas.TopProperty, Animation);

                Animation = new DoubleAnimation((refValue), new Duration(new TimeSpan(0)));
                Line_05.BeginAnimation(Canvas.TopProperty, Animation);

                Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
                Line_06.BeginAnimation(Canvas.TopProperty, Animation);

                // For one ball, X1 becomes -(76 - 80) = +4 before scaling, and Line_05 and Line_06
                // go to 196 and 236.
                if ((iShowCount == 1))
                {
                    Animation = new DoubleAnimation(-(iShowCount * iball_spacing - (40 * 2)) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                    Line_04.BeginAnimation(Line.X1Property, Animation);

                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + ((120)))) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_05.BeginAnimation(Canvas.LeftProperty, Animation);

                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + (80 + 80)))) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                    Line_06.BeginAnimation(Canvas.LeftProperty, Animation);
                return;
                }
                else
                {
                    // For three balls, X1 = -(228 - 40) = -188. With Line_04 at 310 this spans
                    // from 122 to 310 at a factor of 1.
                    Animation = new DoubleAnimation(-(iShowCount * iball_spacing - (40 * 1)) / DpiScaleFactor, new Duration(new TimeSpan(0)));
                    Line_04.BeginAnimation(Line.X1Property, Animation);

                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + ((80)))) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_05.BeginAnimation(Canvas.LeftProperty, Animation);

                    Animation = new DoubleAnimation((((((((iVisibile - iInitIndex) > (iShowCount)) ? (iShowCount) : (iVisibile - iInitIndex))) * iball_spacing + ((120)))) / DpiScaleFactor), new Duration(new TimeSpan(0)));
                    Line_06.BeginAnimation(Canvas.LeftProperty, Animation);
                    return;
                }
            }
        }

        /// <summary>
        /// Lowers the PELRAVELBall to 87 and slides the lines to their resting tops over 100 ms.
        /// All five animations share that duration, so one Completed hook on Line_06 is enough to
        /// move on to the per-ball loop through step 3.
        /// </summary>
        private void Msiball_down()
        {
            int Timing = 100;
            DoubleAnimation Animation;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            ClassMouseOver_t = null;

            iStoryboard_Animation = 3;


            Animation = new DoubleAnimation((87) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            PELRAVELBall.BeginAnimation(Canvas.TopProperty, Animation);

            Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            Line_01.BeginAnimation(Canvas.TopProperty, Animation);
            Animation = new DoubleAnimation(127 / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            Line_02.BeginAnimation(Canvas.TopProperty, Animation);

            Animation = new DoubleAnimation(127 / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            Line_05.BeginAnimation(Canvas.TopProperty, Animation);
            Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            // A new DoubleAnimation is built for each step, so handlers never pile up on one
            // animation object.
            Animation.Completed += new EventHandler(Storyboard_Animation);
            Line_06.BeginAnimation(Canvas.TopProperty, Animation);
        }

        /// <summary>
        /// Slides the PELRAVELBall to the right end of the row, iShowCount * 76 + 40, then
        /// continues into Msiball_down through step 4.
        /// </summary>
        private void Msiball_Left()
        {
            int Timing = 100;
            iStoryboard_Animation = 4;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            ClassMouseOver_t = null;

            DoubleAnimation Animation;

            Animation = new DoubleAnimation(((iShowCount * iball_spacing + ((40))) / DpiScaleFactor), new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            Animation.Completed += new EventHandler(Storyboard_Animation);
            PELRAVELBall.BeginAnimation(Canvas.LeftProperty, Animation);
        }

        /// <summary>
        /// Begins the animated start. It reloads state, hides the lines, drops the PELRAVELBall to
        /// 90 and slides BG_ALL up to -200 over 800 ms. When that finishes, step 5 runs
        /// Animation_Start.
        /// </summary>
        public void Msiup()
        {
            Pre_Load();

            Line_01.Visibility = System.Windows.Visibility.Hidden;
            Line_02.Visibility = System.Windows.Visibility.Hidden;
            Line_03.Visibility = System.Windows.Visibility.Hidden;
            Line_04.Visibility = System.Windows.Visibility.Hidden;
            Line_05.Visibility = System.Windows.Visibility.Hidden;
            Line_06.Visibility = System.Windows.Visibility.Hidden;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            ClassMouseOver_t = null;

            // Keeps the PELRAVELBall above the other canvas children during the slide.
            Panel.SetZIndex(PELRAVELBall, 9);
            iStoryboard_Animation = 5;

            //Move Ball Down            
            Canvas.SetTop(PELRAVELBall, 90 / DpiScaleFactor);

            //Move out of window
            DoubleAnimation Animation = new DoubleAnimation(-200, new Duration(new TimeSpan(0, 0, 0, 0, 800)));
            Animation.Completed += new EventHandler(Storyboard_Animation);
            BG_ALL.BeginAnimation(Canvas.TopProperty, Animation);                      
          
        }

        /// <summary>
        /// Chooses the start path from the bSetting_2 resource; Start_End sets that resource to
        /// false the first time it creates the marker file.
        /// </summary>
        private void Animation_Start()
        {
            bSetting_Initial = (bool)Application.Current.MainWindow.FindResource("bSetting_2");
            DoubleAnimation Animation = null;

            if (bSetting_Initial)
            {
                // The layout must be in place before the animations below reveal it; state 4 means
                // Msiball_down runs next.
                Animation_Start_init(true);
                iStoryboard_Animation = 4;
               
                //Hidden PELRAVEL ball
                Animation = new DoubleAnimation(-100, new Duration(new TimeSpan(0)));
                PELRAVELBall.BeginAnimation(Canvas.TopProperty, Animation);
          
                // TimeSpan(10) is 10 ticks, one microsecond. BG_ALL returns to top 0 at once, but
                // Completed still fires and advances the chain.
                Animation = new DoubleAnimation(0, new Duration(new TimeSpan(10)));
                Animation.Completed += new EventHandler(Storyboard_Animation);
                BG_ALL.BeginAnimation(Canvas.TopProperty, Animation);
                return;
            }
            // Reuses the fields loaded by Msiup's Pre_Load, so nothing is reloaded here.
            Start_NoAnimation(false);

        }


        /// <summary>
        /// Instant layout without the per-ball reveal. With bPELRAVELBall_DragEnter true, the call
        /// first reloads all resources; with false, it relies on fields already loaded by an
        /// earlier Pre_Load.
        /// </summary>
        public void Start_NoAnimation(bool bPELRAVELBall_DragEnter)
        {
            if (bPELRAVELBall_DragEnter)
            {
                Pre_Load();
            }
            DoubleAnimation Animation;

            Animation_Start_init(false);
            iStoryboard_Animation = 6;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            ClassMouseOver_t = null;

            // Lowers the ball over 10 ms; on completion, step 6 runs Start_NoInitial.
            Animation = new DoubleAnimation(((90) / DpiScaleFactor), new Duration(new TimeSpan(0, 0, 0, 0, 10)));
            Animation.Completed += new EventHandler(Storyboard_Animation);
            PELRAVELBall.BeginAnimation(Canvas.TopProperty, Animation);
        }


        /// <summary>
        /// Ends the instant path. It slides BG_ALL back to top 0 over 500 ms, then runs step 3.
        /// </summary>
        private void Start_NoInitial()
        {
            const int iShow = 99;
            // Setting iStart_From to 99 makes the step-3 test pass whenever iInitIndex +
            // iShowCount is at most 99, so Start_End runs instead of the per-ball reveal.
            iStart_From = iShow;
            iStoryboard_Animation = 3;

            DoubleAnimation Animation;
            
            Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
            Animation.Completed += new EventHandler(Storyboard_Animation);
            BG_ALL.BeginAnimation(Canvas.TopProperty, Animation);
        }

        /// <summary>
        /// First of the three steps per ball. It fades in the ball at iStart_To, which counts down
        /// from the last shown index, and raises it to top 0 (image 11) over 100 ms before
        /// Ball_Left runs.
        /// </summary>
        private void Start()
        {
            int Timing = 100;
            DoubleAnimation Animation;
            iStoryboard_Animation = 1;

            MoveBall mBall = (MoveBall)ListMoveBalls[iStart_To];

            Animation = new DoubleAnimation(1, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            mBall.Image_BG.BeginAnimation(UIElement.OpacityProperty, Animation);

            Animation = new DoubleAnimation(0.1, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            mBall.Ellipse_BG.BeginAnimation(UIElement.OpacityProperty, Animation);

            Animation = new DoubleAnimation(11, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            mBall.Image_BG.BeginAnimation(Canvas.TopProperty, Animation);

            Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            // Only the ellipse's top animation carries the hook; the other three animations have
            // the same 100 ms duration.
            Animation.Completed += new EventHandler(Storyboard_Animation);
            mBall.Ellipse_BG.BeginAnimation(Canvas.TopProperty, Animation);
        }

        /// <summary>
        /// Second step per ball. It slides the current ball into its slot and moves Line_01 and
        /// Line_02 to 40 left of that slot. It also stretches Line_04 leftward before Ball_Down
        /// runs.
        /// </summary>
        private void Ball_Left()
        {
            // Target slot for this ball: (iStart_remain - 1) * 76 + 40. With 3 balls, the first
            // revealed ball goes to 192, the next to 116 and the last to 40.
            int Value = ((iStart_remain - 1) * iball_spacing + (40));
            int MiddleValue = Value;


            int Timing = 100;
            DoubleAnimation Animation;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            ClassMouseOver_t = null;

            iStoryboard_Animation = 2;

            MoveBall mBall = (MoveBall)ListMoveBalls[iStart_To];


            Animation = new DoubleAnimation((Value + 11) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            mBall.Image_BG.BeginAnimation(Canvas.LeftProperty, Animation);
            Animation = new DoubleAnimation((Value) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            mBall.Ellipse_BG.BeginAnimation(Canvas.LeftProperty, Animation);


            // Ball_Left is reached only after Start from step 3, where iStart_From is below
            // iInitIndex + iShowCount, so the lines land at slot - 40: for three balls, 152, 76,
            // then 0.
            if (iStart_From <= (iInitIndex + iShowCount))
            {
                MiddleValue -= 40;

            }
            Animation = new DoubleAnimation(MiddleValue / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            Line_01.BeginAnimation(Canvas.LeftProperty, Animation);

            Animation = new DoubleAnimation(MiddleValue / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            Line_02.BeginAnimation(Canvas.LeftProperty, Animation);

            // Line_04 grows by one spacing per placed ball: with iStart_count at 0, 1 and 2, X1 is
            // -118, -194 and -270 before scaling. A single ball uses an 80 offset instead, giving
            // -156.
            if ((iShowCount == 1))
            {
                Animation = new DoubleAnimation(-(((iStart_count + 1) * iball_spacing + (40 + 40))) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            }
            else
            {
                Animation = new DoubleAnimation(-(((iStart_count + 1) * iball_spacing + (40 + 2))) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            }
            Animation.Completed += new EventHandler(Storyboard_Animation);
            Line_04.BeginAnimation(Line.X1Property, Animation);


        }

        /// <summary>
        /// Third step per ball. It lowers the current ball to its resting tops, 101 and 90, and
        /// advances the counters.
        /// </summary>
        private void Ball_Down()
        {
            int Timing = 100;
            DoubleAnimation Animation;
            iStoryboard_Animation = 3;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            ClassMouseOver_t = null;

            MoveBall mBall = (MoveBall)ListMoveBalls[iStart_To];

            Animation = new DoubleAnimation((101) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            mBall.Image_BG.BeginAnimation(Canvas.TopProperty, Animation);

            Animation = new DoubleAnimation((iball_down) / DpiScaleFactor, new Duration(new TimeSpan(0, 0, 0, 0, Timing)));
            Animation.Completed += new EventHandler(Storyboard_Animation);
            mBall.Ellipse_BG.BeginAnimation(Canvas.TopProperty, Animation);
            // The counters change right after the animations start. Completed fires later, so step
            // 3 already sees the next index and the reduced remainder.
            iStart_count += 1;
            iStart_From += 1;
            iStart_To -= 1;
            iStart_remain -= 1;


        }

        /// <summary>
        /// Completion dispatcher for every step. Each step arms exactly one Completed handler, so
        /// each completed step advances the chain once.
        /// </summary>
        private void Storyboard_Animation(object sender, EventArgs e)
        {
            switch (this.iStoryboard_Animation)
            {
                case 1:

                    Ball_Left();
                    break;

                case 2:


                    Ball_Down();
                    break;

                // iStart_From is the loop test. Once the balls from iInitIndex up to iInitIndex +
                // iShowCount have been placed, the run ends; otherwise the next ball starts.
                case 3:
                    if ((this.iStart_From >= (this.iInitIndex + iShowCount)))
                    {
                        Start_End();
                    }
                    else
                    {
                        this.Start();
                        iStoryboard_Animation = 1;
                    }
                    break;

                case 4:
                    Msiball_down();
                    break;

                case 5:
                    Animation_Start();
                    break;

                case 6:
                    this.Start_NoInitial();
                    break;
                
            }
        }

        /// <summary>
        /// Finishes a run from either path. It restores the status resource, window tag, rectangles
        /// and menu items, and collapses Line_04 to a zero-length line at 40. The bSetting_2
        /// resource is cleared only when the marker file is created here.
        /// </summary>
        private void Start_End()
        {
           
            int i;
            Application.Current.MainWindow.Resources["iNow_Status"] = -1;
            Application.Current.MainWindow.Tag = "1";
            rectangle1.Visibility = System.Windows.Visibility.Hidden;
            rectangle2.Visibility = System.Windows.Visibility.Hidden;
            rectangle2.Fill = System.Windows.Media.Brushes.Gray;

            ClassMouseOver ClassMouseOver_t = new ClassMouseOver();
            double DpiScaleFactor = ClassMouseOver_t.DPIGet();
            ClassMouseOver_t = null;

            // Undoes the hiding done by Animation_Start_init.
            ExtraFunction_ALL.Opacity = 1;
            // The local value and the held animation are both zeroed, so neither leaves Line_04
            // stretched.
            Line_04.X1 = 0;

            DoubleAnimation Animation = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 0)));
            Line_04.BeginAnimation(Line.X1Property, Animation);

            Animation = new DoubleAnimation(40 / DpiScaleFactor, new Duration(new TimeSpan(0)));
            Line_04.BeginAnimation(Canvas.LeftProperty, Animation);

            // Removing and re-adding Line_04 makes it the last child of BG_ALL, so it draws above
            // siblings with the same ZIndex.
            BG_ALL.Children.Remove(Line_04);
            BG_ALL.Children.Add(Line_04);

            System.Windows.Forms.ContextMenuStrip m_contextMenu = (System.Windows.Forms.ContextMenuStrip)Application.Current.MainWindow.FindResource("m_contextMenu");

            for (i = 1; i < (m_contextMenu.Items.Count - 2); i++)
            {
                m_contextMenu.Items[i].Enabled = true;
            }

            // A ~temp file in the working directory marks that a run has already finished there.
            // When it exists, bSetting_2 is left unchanged.
            bool bSetting_1 = File.Exists(Directory.GetCurrentDirectory() + "//~temp");
            if (bSetting_1)
            {
                return;
            }

            // Creates an empty marker; the using block closes the stream at once.
            using (File.Create(Directory.GetCurrentDirectory() + "//~temp"))
            { }

            // From now on, Animation_Start in this session takes the no-animation path.
            Application.Current.MainWindow.Resources["bSetting_2"] = false;

        }
    }
}
