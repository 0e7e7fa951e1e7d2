/*
 * Flies a small borderless image window along a curved path from a start point to an end point,
 * then closes it. The constructor loads the image, places the form beside the start and
 * precomputes the path. The Load handler shrinks the form and starts the timer. The tick hands off
 * to UpLocation on the UI thread, which walks the path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Timers;
using System.Threading;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.Frm
{
    public partial class FrmFileImage : Form
    {
        /// <summary>
        /// Path positions, filled once by the constructor and read by UpLocation.
        /// </summary>
        private List<PointF> points;
        System.Timers.Timer time = new System.Timers.Timer();
        /// <summary>
        /// The curve runs from (sx+45, sy+5) to (ex-45, ey-5), and tangents come from the outer
        /// points. For example, start (0,0) and end (300,100) give a Manhattan distance of
        /// 210+90=300, divided by tolerance 3, so c=100.
        /// </summary>
        public FrmFileImage(int ex, int ey, int sx, int sy, string imgPath)
        {
            InitializeComponent();
            this.picFileImg.Image = Image.FromFile(imgPath);
            this.picFileImg.SizeMode = PictureBoxSizeMode.CenterImage;
            this.Location = new Point(sx + 10, sy);
            time.Elapsed +=Time_Tick;

            //创建移动位置点集合
            points = Segment(new Point(sx + 10, sy), new Point(sx + 45, sy + 5), new Point(ex - 45, ey - 5), new Point(ex, ey), 1, 1, 3);
        }

        void Time_Tick(object sender, EventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a pool thread, so moving the form is posted to
            // the UI thread.
            if (!InvokeRequired)
            {
                UpLocation();
            }
            else
            {
                this.BeginInvoke(new MethodInvoker(() => {
                    UpLocation();
                }));
            }
        }

        //定时器触发后沿曲线更新位置，每次前进5个点，间隔10毫秒，结束后关闭窗体
        private void UpLocation()
        {
            // Stopping first keeps later ticks from starting another run. The loop blocks the UI
            // thread 10 ms per step; c=100 gives indices 0,5,…,95, which is 20 moves, about 200
            // ms.
            time.Stop();
            for (int i = 0; i < points.Count; i += 5)
            {
                this.Location = Point.Ceiling(points[i]);
                Thread.Sleep(10);
            }
            this.Close();
        }

        private void FrmFileImage_Load(object sender, EventArgs e)
        {
            // Overrides the designer's 589x368 size.
            this.Size = new Size(32, 32);
            time.Start();
        }

        /// <summary>
        /// Hermite曲线插值,获取曲线坐标集合
        /// </summary>
        /// <param name="pt0">点0 前控制点</param>
        /// <param name="pt1">点1 起点</param>
        /// <param name="pt2">点2 终点</param>
        /// <param name="pt3">点3 后控制点</param>
        /// <param name="t1">默认 1 / 参考时间</param>
        /// <param name="t2">默认 1 / 参考时间</param>
        /// <param name="tolerance">使用曲线两端点距离算出间距数量, (Math.Abs(pt1.X - pt2.X) + Math.Abs(pt1.Y - pt2.Y)) / tolerance</param>
        private static List<PointF> Segment(Point pt0, Point pt1, Point pt2, Point pt3, double t1, double t2, double tolerance)
        {
            List<PointF> ls = new List<PointF>();
            double t1x = t1 * (pt2.X - pt0.X);
            double t1y = t1 * (pt2.Y - pt0.Y);
            double t2x = t2 * (pt3.X - pt1.X);
            double t2y = t2 * (pt3.Y - pt1.Y);

            // Cubic coefficients of the Hermite form with tangents t1·(pt2−pt0) and t2·(pt3−pt1);
            // at u=0 the curve is at pt1.
            double x, cx = t1x + t2x + 2 * pt1.X - 2 * pt2.X;
            double y, cy = t1y + t2y + 2 * pt1.Y - 2 * pt2.Y;

            double b1x = -2 * t1x - t2x - 3 * pt1.X + 3 * pt2.X;
            double b1y = -2 * t1y - t2y - 3 * pt1.Y + 3 * pt2.Y;

            double cb1x = t1x;
            double cb1y = t1y;

            double o1x = pt1.X;
            double o1y = pt1.Y;

            //distance
            int c = (int)((Math.Abs(pt1.X - pt2.X) + Math.Abs(pt1.Y - pt2.Y)) / tolerance);

            for (int i = 1; i < c; i++)
            {
                // u runs from 1/(c−1) to 1, so the last point is exactly pt2. If c is below 2, the
                // list is empty and UpLocation just closes.
                double u = (double)i / (double)(c - 1);

                x = cx * u * u * u + b1x * u * u + cb1x * u + o1x;
                y = cy * u * u * u + b1y * u * u + cb1y * u + o1y;

                ls.Add(new PointF((float)x, (float)y));
            }

            return ls;
        }
    }
}
