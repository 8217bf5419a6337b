/*
 * Drives a hover effect over a row of ball controls: the hovered ball rises while the others
 * settle, a curved marker is drawn around it, and guide lines and a background strip are resized;
 * Image_Recover puts everything back. Every element it touches, plus the counters iVisibile,
 * iInitIndex and iShowCount, comes from the main window's resources, so Pre_Load must run before
 * any other work, and both public entry points call it first. ImageMouseEnte stores the hovered
 * index, sizes the strip and lines in MoveLine_init, then animates each shown ball in
 * Ani_MouseEnter, which calls MoveLine for the hovered one. Ani_MouseEnter and Image_Recover
 * divide their positions by the DPIGet scale factor, while MoveLine_init and MoveLine use raw
 * values. Values are applied as zero- or short-duration animations that keep holding their end
 * values.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Win32;
namespace DRAVAVIK.Animation
{
    /// <summary>
    /// Each instance holds its own references to the shared resource elements. Image_Recover
    /// creates a second instance only to read DPIGet.
    /// </summary>
    class ClassMouseOver : IDisposable
    {

        /// <summary>
        /// Horizontal distance between neighbouring ball slots. MoveLine draws slot k's centre at k
        /// * 76 + 40, so slot 2 is at 192.
        /// </summary>
        const Int32 ball_spacing = 76;
        /// <summary>
        /// Top of a resting ball's ellipse and status background. Its image sits 11 lower, at 101,
        /// because Ani_MouseEnter adds 11 for the image.
        /// </summary>
        const Int32 ball_down = 90;
        /// <summary>
        /// Top of a resting ball's status label, used both when Ani_MouseEnter settles the balls
        /// and when Image_Recover resets them.
        /// </summary>
        const Int32 MOVEBALL_LAB_TOP = 86;

        /// <summary>
        /// Replaced wholesale by the MoveBalls resource in Pre_Load. It is indexed by absolute ball
        /// index, so iInitIndex + iShowCount must not exceed its count.
        /// </summary>
        private ArrayList ListMoveBalls = new ArrayList();
        private Int32 iStoryboard_Animation;

        private bool isDisposed = false;

        public ClassMouseOver()
        {
        }

        ~ClassMouseOver()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only clears this object's fields; nothing is removed from the window's resources.
        /// Because isDisposed is set on every path, repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool Diposing)
        {
            if (!isDisposed)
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
                    Moveable_Left = null;
                    Moveable_Right = null;
                    rectangle1 = null;
                    rectangle2 = null;
                    ExtraFunction_BG = null;
                    BG = null;
                    GC.Collect(1);
                    GC.WaitForPendingFinalizers();
                }
            }
            isDisposed = true;
        }

        /// <summary>
        /// This is an explicit implementation, so callers must reach it through an IDisposable
        /// reference or a using block. Suppressing finalization stops the finalizer from running
        /// Dispose again.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The -1 defaults last only until Pre_Load copies the real values from the main window's
        /// resources.
        /// </summary>
        private Int32 iShowCount = -1;
        private Int32 iVisibile = -1;
        /// <summary>
        /// ImageMouseEnte sets this before MoveLine_init reads it. MoveLine_init compares it with
        /// iInitIndex to tell whether the first shown ball is hovered.
        /// </summary>
        private Int32 iMoveingIndex = -1;
        private Int32 iInitIndex;
        private Line Line_01;
        private Path Line_02;
        private Line Line_03;
        private Line Line_04;
        private Path Line_05;
        private Line Line_06;
        private Path Moveable_Left;
        private Path Moveable_Right;
        private Rectangle rectangle1;
        private Rectangle rectangle2;
        private Rectangle ExtraFunction_BG;
        private Canvas BG;

        /// <summary>
        /// FindResource throws when a key is missing, and each cast requires the resource to be of
        /// that type, so the counters must be boxed Int32 values. iShowCount is read back from
        /// resources, so it holds whatever MoveLine_init last stored.
        /// </summary>
        private void Pre_Load()
        {
            iShowCount = (Int32)Application.Current.MainWindow.FindResource("iShowCount");
            iVisibile = (Int32)Application.Current.MainWindow.FindResource("iVisibile");
            iInitIndex = (Int32)Application.Current.MainWindow.FindResource("iInitIndex");
            rectangle1 = (Rectangle)Application.Current.MainWindow.FindResource("rectangle1");
            rectangle2 = (Rectangle)Application.Current.MainWindow.FindResource("rectangle2");
            ExtraFunction_BG = (Rectangle)Application.Current.MainWindow.FindResource("ExtraFunction_BG");
            Line_01 = (Line)Application.Current.MainWindow.FindResource("Line_01");
            Line_02 = (Path)Application.Current.MainWindow.FindResource("Line_02");
            Line_03 = (Line)Application.Current.MainWindow.FindResource("Line_03");
            Line_04 = (Line)Application.Current.MainWindow.FindResource("Line_04");
            Line_05 = (Path)Application.Current.MainWindow.FindResource("Line_05");
            Line_06 = (Line)Application.Current.MainWindow.FindResource("Line_06");
            Moveable_Left = (Path)Application.Current.MainWindow.FindResource("Moveable_Left");
            Moveable_Right = (Path)Application.Current.MainWindow.FindResource("Moveable_Right");
            ListMoveBalls = (ArrayList)Application.Current.MainWindow.FindResource("MoveBalls");
            BG = (Canvas)Application.Current.MainWindow.FindResource("BG");
        }

        private void MoveLine_init()
        {
            // Upper limit on how many balls are shown at once.
            Int32 iControl = 8;
            //設定控制線的左右延伸

            iVisibile = (Int32)Application.Current.MainWindow.FindResource("iVisibile");
            iInitIndex = (Int32)Application.Current.MainWindow.FindResource("iInitIndex");
            // Example: iVisibile 12 and iInitIndex 2 leave 10 candidates, which are capped to 8.
            // With 3 candidates, iShowCount is 3.
            iShowCount = (iVisibile - iInitIndex) > iControl ? iControl : iVisibile - iInitIndex;//初始化顯示BALL個數
            // Written back so the next Pre_Load, including the one in Image_Recover, reads the
            // same count.
            Application.Current.MainWindow.Resources["iShowCount"] = iShowCount;

            //初始化控制線與複合材質形狀
            Line_03.Visibility = Visibility.Visible;
            Moveable_Left.Visibility = Visibility.Visible;
            Moveable_Right.Visibility = Visibility.Visible;
            Line_04.X1 = 0;
            Line_04.X2 = 0;
            // A zero-length animation sets a value and keeps holding it, overriding the local X1
            // and X2 assignments until it is removed or replaced.
            DoubleAnimation db = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
            Line_04.BeginAnimation(Line.X2Property, db);
            Line_04.Visibility = Visibility.Visible;//設定控制線可視

            // Places the right guide line just past the last shown ball: with 3 balls, 3 * 76 + 40
            // + 42 = 310. The ternary always yields iShowCount, because iShowCount never exceeds
            // iVisibile - iInitIndex.
            Canvas.SetLeft(Line_04, (((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) * ball_spacing + 40) + (ball_spacing - 34));

            db = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 0)));
            Line_04.BeginAnimation(Line.X1Property, db);//左邊線在(ball寬+線寬)/2=42
            db = new DoubleAnimation(((iVisibile - iInitIndex) > iShowCount ? iShowCount : (iVisibile - iInitIndex)) * ball_spacing + (ball_spacing - 34) + (40), new Duration(new TimeSpan(0, 0, 0, 0, 0)));
            // The same left is also applied as a held animation, so it overrides any earlier
            // Canvas.Left animation, such as the one MoveLine applies when only one ball is shown.
            Line_04.BeginAnimation(Canvas.LeftProperty, db);
            db = new DoubleAnimation(40, new Duration(new TimeSpan(0, 0, 0, 0, 0)));
            // Line_03 starts at x 40; MoveLine later sets its X2.
            Line_03.BeginAnimation(Canvas.LeftProperty, db);
            db = new DoubleAnimation(0, new Duration(new TimeSpan(0, 0, 0, 0, 0)));
            Line_04.BeginAnimation(Line.X2Property, db);
            Int32 iLeft = 0;
            // Strip width is (shown + 1) * 76 plus 40, or plus 80 when exactly one ball is shown.
            // With 3 balls that is 344; with 1 ball it is 232.
            if ((iVisibile - iInitIndex) == 1)//offset減肥
            {
                iLeft = (((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) + 1) * ball_spacing + 80;
            }
            else
            {
                iLeft = (((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) + 1) * ball_spacing + 40;
            }
            // Hovering the first shown ball adds 30 here. MoveLine pairs this with moving the
            // strip to left -28 for slot 0.
            if (iMoveingIndex - iInitIndex == 0)
            {
                iLeft = iLeft + 30;
            }


            db = new DoubleAnimation(iLeft, new Duration(new TimeSpan(0, 0, 0, 0, 0)));
            ExtraFunction_BG.BeginAnimation(Rectangle.WidthProperty, db);
            // Resets the strip's left to 2, which undoes the -28 that MoveLine applies when the
            // first slot was hovered before.
            Canvas.SetLeft(ExtraFunction_BG, 2);
            Canvas Canvas_Parent = (Canvas)Application.Current.MainWindow.Resources["Canvas_Name"];
            // Makes the parent canvas visible again; Image_Recover sets its opacity to 0 when it
            // resets the balls.
            Canvas_Parent.Opacity = 1;
        }

        /// <summary>
        /// Order matters: the index must be stored before MoveLine_init checks it, and Pre_Load
        /// must fill the element fields before either helper touches them.
        /// </summary>
        public void ImageMouseEnte(Int32 iMovingIndex2)
        {
            iMoveingIndex = iMovingIndex2;
            Pre_Load();//初始化圖檔位置
            MoveLine_init();
            Ani_MouseEnter(iMovingIndex2);
        }

        /// <summary>
        /// Resets the hover state. When bBall is true, it also returns each shown ball to its
        /// resting height and hides the parent canvas. The counts come from resources, so they
        /// match the last MoveLine_init.
        /// </summary>
        public void Image_Recover(Boolean bBall)
        {
            // Handler向上返回復原初使值
            Pre_Load();

            Line_03.Visibility = Visibility.Hidden;
            Moveable_Left.Visibility = Visibility.Hidden;
            Moveable_Right.Visibility = Visibility.Hidden;
            DoubleAnimation db = null;

            // A separate instance is created only to read the scale factor; DPIGet uses no
            // instance state.
            ClassMouseOver MouseOver = new ClassMouseOver();
            Double d = MouseOver.DPIGet();
            MouseOver = null;

            // The held width animation of MoveLine_init would mask the local width set and read
            // below, so it is removed first.
            ExtraFunction_BG.BeginAnimation(Rectangle.WidthProperty, null);
            if ((iVisibile - iInitIndex) == 1)//offset 瘦身
            {
                ExtraFunction_BG.Width = (((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) + 1) * ball_spacing + 80;//變寬設定
            }
            else
            {
                ExtraFunction_BG.Width = (((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) + 1) * ball_spacing + 40;//變寬設定
            }
            Canvas.SetLeft(ExtraFunction_BG, 2);
            // Example with 3 balls and a scale factor of 1.25: 344 / 1.25 = 275.2.
            ExtraFunction_BG.Width = ExtraFunction_BG.Width / d;

            if (bBall)
            {
                // Walks the same absolute index range that Ani_MouseEnter animated.
                for (Int32 i = iInitIndex; i < (iInitIndex + iShowCount); i++)
                {
                    MoveBall ball = (MoveBall)ListMoveBalls[i];

                    // Resting heights are label 86, status background and ellipse 90, and image
                    // 101, each divided by the scale factor.
                    ball.Image_Status_BG.Visibility = Visibility.Hidden;
                    ball.Label_Status.Visibility = Visibility.Hidden;

                    db = new DoubleAnimation((Double)MOVEBALL_LAB_TOP / d, new Duration(new TimeSpan(0L)));
                    ball.Label_Status.BeginAnimation(Canvas.TopProperty, db);
                    db = new DoubleAnimation((Double)ball_down / d, new Duration(new TimeSpan(0L)));
                    ball.Image_Status_BG.BeginAnimation(Canvas.TopProperty, db);
                    // The local value matches the held animation, so the ball keeps its place if
                    // the animation is later cleared.
                    Canvas.SetTop(ball.Image_BG, (Double)101 / d);
                    Canvas.SetTop(ball.Ellipse_BG, (Double)ball_down / d);
                    db = new DoubleAnimation((Double)101 / d, new Duration(new TimeSpan(0L)));
                    ball.Image_BG.BeginAnimation(Canvas.TopProperty, db);
                    db = new DoubleAnimation((Double)ball_down / d, new Duration(new TimeSpan(0)));
                    ball.Ellipse_BG.BeginAnimation(Canvas.TopProperty, db);
                }
                Canvas Canvas_Parent = (Canvas)Application.Current.MainWindow.FindResource("Canvas_Name");
                Canvas_Parent.Opacity = 0;
            }

            // Clears the offsets that MoveLine gives Line_01 and Line_02 for the first slot.
            db = new DoubleAnimation(0, new Duration(new TimeSpan(0L)));
            Line_01.BeginAnimation(Canvas.LeftProperty, db);
            db = new DoubleAnimation(0, new Duration(new TimeSpan(0L)));
            Line_02.BeginAnimation(Canvas.LeftProperty, db);
            Line_04.X1 = 0;
            Line_04.Y1 = 0;
            Line_04.Y2 = 0;

            // Line_04 moves back to the left edge at 40 and spans the whole row from there.
            Canvas.SetLeft(Line_04, ((Double)40 / d));
            db = new DoubleAnimation((Double)40 / d, new Duration(new TimeSpan(0L)));
            Line_04.BeginAnimation(Canvas.LeftProperty, db);
            if ((iVisibile - iInitIndex) == 1)
            {

                // The local X2 is unscaled, but the held animation below applies the scaled value,
                // and that is what is shown. With 3 balls and scale 1, both equal 3 * 76 + 80...
                // no: 3 * 76 + 40 = 268 in the else branch; with 1 ball this branch gives 1 * 76 +
                // 80 = 156.
                Line_04.X2 = ((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) * ball_spacing + 80;
                db = new DoubleAnimation((Double)(((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) * ball_spacing + 80) / d, new Duration(new TimeSpan(0L)));
                Line_04.BeginAnimation(Line.X2Property, db);
            }
            else
            {
                //offset 瘦身
                Line_04.X2 = ((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) * ball_spacing + 40;
                db = new DoubleAnimation((Double)(((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) * ball_spacing + 40) / d, new Duration(new TimeSpan(0L)));
                Line_04.BeginAnimation(Line.X2Property, db);
            }
            // Setting X1 back to 0 removes the leftward extension that MoveLine applied toward the
            // hovered ball.
            db = new DoubleAnimation(0, new Duration(new TimeSpan(0L)));
            Line_04.BeginAnimation(Line.X1Property, db);
            db = null;
        }

        /// <summary>
        /// iMovingIndex is an absolute ball index, while iCount counts from 0 at iInitIndex, so
        /// MoveLine receives the hovered ball's slot position.
        /// </summary>
        private void Ani_MouseEnter(Int32 iMovingIndex)
        {
            Int32 iStart = iInitIndex;
            Int32 iEnd = iInitIndex + iShowCount;
            Int32 iCount = 0;
            Int32 iBallTop = -1;
            Int32 iMilliseconds = 0;
            Int32 iTopDone = -1;
            DoubleAnimation db = null;
            Double d = DPIGet();
            for (Int32 i = iStart; i < iEnd; i++)
            {
                MoveBall Ball = (MoveBall)ListMoveBalls[i];
                if (i == iMovingIndex)
                {
                    // Hovered ball: ellipse at 54, image at 65, label at 49. Resting balls use 90,
                    // 101 and 86. All are divided by the scale factor d, as in Image_Recover.
                    iBallTop = 54;
                    // TimeSpan(long) counts 100-nanosecond ticks, so 500000 is 50 ms for the
                    // hovered ball and 3000000 below is 300 ms for the others.
                    iMilliseconds = 500000;
                    MoveLine(iCount);
                    iTopDone = 49;
                }
                else
                {
                    iBallTop = ball_down;
                    iTopDone = MOVEBALL_LAB_TOP;
                    iMilliseconds = 3000000;
                }
                // The image sits 11 below the ellipse top: 65 when hovered, 101 when resting. The
                // local value is set to the same target so it remains when the animation is
                // removed.
                Canvas.SetTop(Ball.Image_BG, ((Double)iBallTop + 11) / d);
                db = new DoubleAnimation(((Double)iBallTop + 11) / d, new Duration(new TimeSpan(iMilliseconds)));
                Ball.Image_BG.BeginAnimation(Canvas.TopProperty, db);

                Canvas.SetTop(Ball.Ellipse_BG, (Double)iBallTop / d);
                db = new DoubleAnimation((Double)iBallTop / d, new Duration(new TimeSpan(iMilliseconds)));
                Ball.Ellipse_BG.BeginAnimation(Canvas.TopProperty, db);

                // iTopDone is an Int32 divided by a Double, so the division is not truncated.
                Canvas.SetTop(Ball.Label_Status, iTopDone / d);
                db = new DoubleAnimation(iTopDone / d, new Duration(new TimeSpan(iMilliseconds)));
                Ball.Label_Status.BeginAnimation(Canvas.TopProperty, db);

                Canvas.SetTop(Ball.Image_Status_BG, (Double)iBallTop / d);
                db = new DoubleAnimation((Double)iBallTop / d, new Duration(new TimeSpan(iMilliseconds)));
                Ball.Image_Status_BG.BeginAnimation(Canvas.TopProperty, db);

                iCount += 1;
            }
        }

        /// <summary>
        /// Returns the Windows scaling factor from AppliedDPI. 96, 120 and 144 map to 100, 125 and
        /// 150 percent, so the result is 1.0, 1.25 or 1.5. Any other value is turned into percent
        /// the same way, so 168 and 192 give 1.75 and 2. Without an AppliedDPI value the result
        /// is 1.
        /// </summary>
        public Double DPIGet()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop\WindowMetrics", false);
            // Stays 0 when the WindowMetrics key cannot be opened, unlike the missing-value case,
            // which returns 1.
            Double result = 0;
            string value = null;
            if (key != null)
            {
                if (key.GetValue("AppliedDPI") != null)
                {
                    value = key.GetValue("AppliedDPI").ToString();
                    // A value that does not parse leaves result at 0, and the final else keeps it
                    // at 0.
                    Double.TryParse(value, out result);
                    if (result == 96)
                    {
                        result = 100;
                    }
                    else if (result == 120)
                    {
                        result = 125;
                    }
                    else if (result == 144)
                    {
                        result = 150;
                    }
                    else
                    {
                        result = result * 100 / 96;
                    }
                    result = result / 100;
                }
                else
                {
                    result = 1;
                }
                key.Close();
            }
            return result;
        }

        /// <summary>
        /// Reads the primary screen's pixel bounds through Windows Forms; the ref parameters are
        /// only written, never read.
        /// </summary>
        public void GetScreenHeight_Width(ref Int32 ScreenHeight, ref Int32 ScreenWidth)
        {
            ScreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            ScreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
        }

        /// <summary>
        /// k is the hovered ball's slot among the shown balls. The left and right paths are first
        /// built flat along y 0, then rebuilt as curves that meet above the slot centre.
        /// </summary>
        private void MoveLine(Int32 k)
        {
            DoubleAnimation db = null;
            Int32 iLeft = -1;
            PathGeometry leftGeometry = new PathGeometry();
            PathFigure leftFigure = new PathFigure();
            BezierSegment leftCurve = new BezierSegment();
            leftFigure.StartPoint = new System.Windows.Point((k - 1) * ball_spacing + 40, 0);
            leftCurve.Point1 = new System.Windows.Point((k - 1) * ball_spacing + 40, 0);
            leftCurve.Point2 = new System.Windows.Point((k - 1) * ball_spacing + 40, 0);
            leftCurve.Point3 = new System.Windows.Point((k) * ball_spacing + 40, 0);

            leftFigure.Segments.Add(leftCurve);
            leftGeometry.Figures.Add(leftFigure);
            Moveable_Left.Data = leftGeometry;

            PathGeometry rightGeometry = new PathGeometry();
            PathFigure rightFigure = new PathFigure();
            BezierSegment rightCurve = new BezierSegment();
            rightFigure.StartPoint = new System.Windows.Point((k + 1) * ball_spacing + 40, 0);
            rightCurve.Point1 = new System.Windows.Point((k + 1) * ball_spacing + 40, 0);
            rightCurve.Point2 = new System.Windows.Point((k + 1) * ball_spacing + 40, 0);
            rightCurve.Point3 = new System.Windows.Point((k) * ball_spacing + 40, 0);
            rightFigure.Segments.Add(rightCurve);
            rightGeometry.Figures.Add(rightFigure);
            Moveable_Right.Data = rightGeometry;

            db = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
            Line_01.BeginAnimation(Canvas.LeftProperty, db);
            db = new DoubleAnimation(0, new Duration(new TimeSpan(0)));
            Line_02.BeginAnimation(Canvas.LeftProperty, db);

            // Right curve for k 2: it starts at 268, pulls toward 238 and 213, and ends at the
            // centre 192, raised to -25.
            rightFigure.StartPoint = new System.Windows.Point((k + 1) * ball_spacing + 40, 0);
            rightCurve.Point1 = new System.Windows.Point((k + 1) * ball_spacing + 40 - 30, 0);
            rightCurve.Point2 = new System.Windows.Point((k + 1) * ball_spacing + 40 - 55, -23);
            rightCurve.Point3 = new System.Windows.Point(k * ball_spacing + 40, -25);
            rightFigure.Segments.Clear();
            rightFigure.Segments.Add(rightCurve);
            rightGeometry.Figures.Add(rightFigure);
            Moveable_Right.Data = rightGeometry;

            // For the first slot, Line_03 is hidden and Line_01, Line_02 and the strip shift left
            // by 30 and 28. This matches the 30 extra strip width MoveLine_init gives this case.
            if (k == 0)
            {
                Line_03.Visibility = Visibility.Hidden;
                Canvas.SetLeft(Line_01, 0 - 30);
                Canvas.SetLeft(Line_02, 0 - 30);
                db = new DoubleAnimation(0 - 30, new Duration(new TimeSpan(0)));
                Line_01.BeginAnimation(Canvas.LeftProperty, db);
                db = new DoubleAnimation(0 - 30, new Duration(new TimeSpan(0)));
                Line_02.BeginAnimation(Canvas.LeftProperty, db);
                Canvas.SetLeft(ExtraFunction_BG, 0 - 28);
            }

            // Mirrors the right curve: for k 2 it starts at 116 and passes 146 and 171 on its way
            // to 192, -25.
            leftFigure.StartPoint = new System.Windows.Point((k - 1) * ball_spacing + 40, 0);
            leftCurve.Point1 = new System.Windows.Point((k - 1) * ball_spacing + 40 + 30, 0);
            leftCurve.Point2 = new System.Windows.Point((k - 1) * ball_spacing + 40 + 55, -23);
            leftCurve.Point3 = new System.Windows.Point(k * ball_spacing + 40, -25);
            leftFigure.Segments.Clear();
            leftFigure.Segments.Add(leftCurve);
            leftGeometry.Figures.Add(leftFigure);
            Moveable_Left.Data = leftGeometry;
            // X1 is relative to Line_04's left and pulls its start back toward the hovered ball.
            // Example: with 4 shown and k 1, -(2 * 76 + 40) + 38 = -154. For the last slot, X1
            // stays at the 0 set by MoveLine_init.
            iLeft = -((this.iShowCount - 1 - k) * ball_spacing + 40) + 38;
            if (k != this.iShowCount - 1)
            {
                db = new DoubleAnimation((Double)iLeft, new Duration(new TimeSpan(0L)));
                Line_04.BeginAnimation(Line.X1Property, db);
            }

            // With one ball, k is always the last slot, so the general X1 above was skipped. Here
            // the right line moves to 1 * 76 + 42 + 80 = 198 and starts 42 to its left.
            if ((iVisibile - iInitIndex) == 1)
            {
                Canvas.SetLeft(Line_04, ((((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) * ball_spacing + 42) + 80));
                db = new DoubleAnimation(-42, new Duration(new TimeSpan(0L)));
                Line_04.BeginAnimation(Line.X1Property, db);
                db = new DoubleAnimation(((((iVisibile - iInitIndex) > iShowCount ? iShowCount : iVisibile - iInitIndex) * ball_spacing + 42) + 80), new Duration(new TimeSpan(0L)));
                Line_04.BeginAnimation(Canvas.LeftProperty, db);
            }
            // Example: k 2 gives X2 1 * 76 + 48 = 124. For k 0 the value would be -28, and Line_03
            // is hidden for that slot.
            Line_03.X2 = (k - 1) * ball_spacing + 10 + 38;
            db = new DoubleAnimation((k - 1) * ball_spacing + 10 + 38, new Duration(new TimeSpan(0L)));
            Line_03.BeginAnimation(Line.X2Property, db);
        }

        private void Storyboard_Animation(object sender, EventArgs e)
        {
        }
    }
}
