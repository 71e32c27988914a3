// Stand-in for DevExpress.XtraCharts: series, views and diagrams, drawn simply with GDI+.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraCharts
{
    public enum ViewType { Bar, Pie, Doughnut, Point, Line, StepLine, Spline, Area, RadarPoint, RadarArea, Bar3D, StackedBar3D, Pie3D, Doughnut3D, StepLine3D, Area3D }
    public enum FillMode { Hatch }
    public enum FillMode3D { Gradient }
    public enum MarkerKind { Circle, Star, Pentagon }
    public enum NumericFormat { General, Percent }
    public enum PointView { ArgumentAndValues }
    public enum RotationOrder { ZXY }

    public class ChartTitle
    {
        public string Text { get; set; }
        public Font Font { get; set; }
    }
    public class ChartTitleCollection : List<ChartTitle> { }

    public class Diagram { }
    public class Range
    {
        public double MinValueInternal { get; set; }
        public double MaxValueInternal { get; set; }
    }
    public class Axis { public Range Range { get; } = new Range(); }
    public class XYDiagram : Diagram
    {
        public Axis AxisX { get; } = new Axis();
        public bool EnableScrolling { get; set; }
    }
    /// <summary>
    /// Rotation, scrolling and zooming settings are stored but never read, and every 3D view kind
    /// is drawn as flat 2D shapes; DevExpress renders these views in 3D and lets the user rotate
    /// them.
    /// </summary>
    public class Diagram3D : Diagram
    {
        public RotationOrder RotationOrder { get; set; }
        public bool RuntimeRotation { get; set; }
        public bool RuntimeScrolling { get; set; }
        public bool RuntimeZooming { get; set; }
    }

    public class SeriesLabelBase
    {
        public bool LineVisible { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class SideBySideBarSeriesLabel : SeriesLabelBase, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class NumericOptions
    {
        public NumericFormat Format { get; set; }
        public int Precision { get; set; } = 2;
    }
    public class PercentOptions { public bool ValueAsPercent { get; set; } = true; }
    public class PointOptions
    {
        public PointView PointView { get; set; }
        public NumericOptions ValueNumericOptions { get; } = new NumericOptions();
    }
    public class PiePointOptions : PointOptions { public PercentOptions PercentOptions { get; } = new PercentOptions(); }

    public class MarkerOptions
    {
        public MarkerKind Kind { get; set; }
        public int Size { get; set; } = 6;
        public bool Visible { get; set; } = true;
    }
    public class LineStyle { public int Thickness { get; set; } = 2; }
    public class FillStyle2D { public FillMode FillMode { get; set; } }
    public class FillStyle3D { public FillMode3D FillMode { get; set; } }

    public class SeriesViewBase
    {
        internal ViewType Kind;
        public bool ColorEach { get; set; }
    }
    public class BarSeriesView : SeriesViewBase { }
    public class Bar3DSeriesView : SeriesViewBase
    {
        public bool BarDepthAuto { get; set; }
        public FillStyle3D FillStyle { get; } = new FillStyle3D();
    }
    public class StackedBar3DSeriesView : Bar3DSeriesView { }
    public class PieSeriesView : SeriesViewBase
    {
        public PieSeriesView() { Kind = ViewType.Pie; ColorEach = true; }
        public int Rotation { get; set; }
        public bool RuntimeExploding { get; set; }
    }
    public class PointSeriesView : SeriesViewBase { public MarkerOptions PointMarkerOptions { get; } = new MarkerOptions(); }
    public class LineSeriesView : PointSeriesView { public LineStyle LineStyle { get; } = new LineStyle(); }
    public class SplineSeriesView : LineSeriesView { }
    public class StepLineSeriesView : LineSeriesView { }
    public class RadarPointSeriesView : PointSeriesView { }
    public class AreaSeriesView : SeriesViewBase
    {
        public FillStyle2D FillStyle { get; } = new FillStyle2D();
        public MarkerOptions MarkerOptions { get; } = new MarkerOptions();
        public byte Transparency { get; set; }
    }
    public class RadarAreaSeriesView : AreaSeriesView { }

    public class SeriesPoint
    {
        public SeriesPoint(object argument, params double[] values) { Argument = Convert.ToString(argument); Values = values; }
        public string Argument { get; }
        public double[] Values { get; }
        internal double Value { get { return Values != null && Values.Length > 0 ? Values[0] : 0; } }
    }

    public class SeriesPointCollection : List<SeriesPoint>
    {
        internal Series Owner;
        public new void Add(SeriesPoint point) { base.Add(point); Owner.Changed(); }
        public new void Clear() { base.Clear(); Owner.Changed(); }
    }

    public class SeriesBase
    {
        SeriesViewBase view = new BarSeriesView();
        PointOptions options = new PointOptions();
        internal ChartControl Chart;
        internal void Changed() { if (Chart != null) Chart.Invalidate(); }
        public SeriesLabelBase Label { get; set; } = new SideBySideBarSeriesLabel();
        public bool ShowInLegend { get; set; } = true;
        public PointOptions PointOptions
        {
            get
            {
                if (view is PieSeriesView != options is PiePointOptions) options = view is PieSeriesView ? new PiePointOptions() : new PointOptions();
                return options;
            }
        }
        public SeriesViewBase View { get { return view; } set { view = value ?? new BarSeriesView(); Changed(); } }

        // Gives View the class the view type stands for; the chart's Diagram follows the first series' view.
        public void ChangeView(ViewType viewType)
        {
            SeriesViewBase v;
            switch (viewType)
            {
                // Doughnut, Pie3D and Doughnut3D all get a plain PieSeriesView here, whereas
                // DevExpress gives them their own view classes (DoughnutSeriesView,
                // Pie3DSeriesView, Doughnut3DSeriesView), so code that casts View to one of those
                // fails against this stub; only Kind tells them apart.
                case ViewType.Pie: case ViewType.Doughnut: case ViewType.Pie3D: case ViewType.Doughnut3D: v = new PieSeriesView(); break;
                case ViewType.Point: v = new PointSeriesView(); break;
                case ViewType.Line: v = new LineSeriesView(); break;
                case ViewType.Spline: v = new SplineSeriesView(); break;
                case ViewType.StepLine: case ViewType.StepLine3D: v = new StepLineSeriesView(); break;
                case ViewType.Area: case ViewType.Area3D: v = new AreaSeriesView(); break;
                case ViewType.RadarPoint: v = new RadarPointSeriesView(); break;
                case ViewType.RadarArea: v = new RadarAreaSeriesView(); break;
                case ViewType.Bar3D: v = new Bar3DSeriesView(); break;
                case ViewType.StackedBar3D: v = new StackedBar3DSeriesView(); break;
                default: v = new BarSeriesView(); break;
            }
            v.Kind = viewType;
            View = v;
        }
    }

    public class Series : SeriesBase
    {
        public Series() { Points.Owner = this; }
        public string LegendText { get; set; }
        public string Name { get; set; }
        public SeriesPointCollection Points { get; } = new SeriesPointCollection();
    }

    public class SeriesCollection : List<Series>
    {
        internal ChartControl Owner;
        /// <summary>
        /// Only this Add links the series to the chart and repaints it; Insert, AddRange, Remove
        /// and the indexer come straight from List and do neither, unlike the DevExpress
        /// collection, which reacts to every change.
        /// </summary>
        public new void Add(Series series) { series.Chart = Owner; base.Add(series); Owner.Invalidate(); }
    }

    public class ChartControl : Control, ISupportInitialize, IPrintable
    {
        static readonly Color[] Palette = { Color.FromArgb(91, 155, 213), Color.FromArgb(237, 125, 49), Color.FromArgb(165, 165, 165), Color.FromArgb(255, 192, 0),
            Color.FromArgb(68, 114, 196), Color.FromArgb(112, 173, 71), Color.FromArgb(158, 72, 14), Color.FromArgb(99, 99, 99), Color.FromArgb(153, 115, 0), Color.FromArgb(38, 68, 120) };
        Diagram diagram;

        public ChartControl()
        {
            Series = new SeriesCollection { Owner = this };
            DoubleBuffered = true;
            ResizeRedraw = true;
            BackColor = Color.White;
        }
        public bool CacheToMemory { get; set; }
        /// <summary>
        /// Always true in this stub; DevExpress reports false when its printing library is not
        /// available.
        /// </summary>
        public bool IsPrintingAvailable { get { return true; } }
        /// <summary>
        /// Stored but never read: colours always come from the fixed Palette above, while
        /// DevExpress switches to the named palette.
        /// </summary>
        public string PaletteName { get; set; }
        public SeriesCollection Series { get; }
        public Series[] SeriesSerializable { get { return Series.ToArray(); } set { foreach (Series s in value) Series.Add(s); } }
        public SeriesBase SeriesTemplate { get; } = new SeriesBase();
        public ChartTitleCollection Titles { get; } = new ChartTitleCollection();
        public void BeginInit() { }
        public void EndInit() { }
        public void ShowPrintPreview() { PrintHelper.Preview(this, Size, g => Render(g, new Rectangle(Point.Empty, Size))); }

        ViewType Kind { get { return Series.Count > 0 ? Series[0].View.Kind : ViewType.Bar; } }
        static bool Is(ViewType k, params ViewType[] ks) { return ks.Contains(k); }
        bool IsPie { get { return Is(Kind, ViewType.Pie, ViewType.Doughnut, ViewType.Pie3D, ViewType.Doughnut3D); } }
        bool IsRadar { get { return Is(Kind, ViewType.RadarArea, ViewType.RadarPoint); } }

        public Diagram Diagram
        {
            get
            {
                Type t = Is(Kind, ViewType.Pie3D, ViewType.Doughnut3D, ViewType.Bar3D, ViewType.StackedBar3D, ViewType.StepLine3D, ViewType.Area3D) ? typeof(Diagram3D)
                    : IsPie || IsRadar ? typeof(Diagram) : typeof(XYDiagram);
                if (diagram == null || diagram.GetType() != t) diagram = (Diagram)Activator.CreateInstance(t);
                return diagram;
            }
        }

        Color ColorOf(SeriesBase s, int si, int pi) { return Palette[(s.View.ColorEach ? pi : si) % Palette.Length]; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Render(e.Graphics, ClientRectangle);
        }

        void Render(Graphics g, Rectangle bounds)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Rectangle r = Rectangle.Inflate(bounds, -10, -10);
            foreach (ChartTitle t in Titles)
            {
                Font f = t.Font ?? Font;
                SizeF sz = g.MeasureString(t.Text ?? "", f);
                g.DrawString(t.Text ?? "", f, Brushes.Black, r.X + (r.Width - sz.Width) / 2, r.Y);
                r.Y += (int)sz.Height + 6;
                r.Height -= (int)sz.Height + 6;
            }
            List<Series> list = Series.Where(s => s.Points.Count > 0).ToList();
            if (list.Count == 0) return;
            bool byPoint = IsPie || list[0].View.ColorEach;
            if (list.Any(s => s.ShowInLegend))
            {
                string[] names = byPoint ? list[0].Points.Select(p => p.Argument).ToArray() : list.Select(s => s.LegendText ?? s.Name).ToArray();
                int w = names.Select(n => (int)g.MeasureString(n ?? "", Font).Width).DefaultIfEmpty().Max() + 22;
                for (int i = 0; i < names.Length; i++)
                {
                    int y = r.Y + i * (Font.Height + 4);
                    using (Brush b = new SolidBrush(Palette[i % Palette.Length])) g.FillRectangle(b, r.Right - w, y + 2, 12, Font.Height - 4);
                    g.DrawString(names[i], Font, Brushes.Black, r.Right - w + 16, y);
                }
                r.Width -= w + 8;
            }
            if (r.Width < 20 || r.Height < 20) return;
            if (IsPie) DrawPies(g, r, list);
            else if (IsRadar) DrawRadar(g, r, list);
            else DrawXY(g, r, list);
        }

        void DrawPies(Graphics g, Rectangle r, List<Series> list)
        {
            int cw = r.Width / list.Count;
            for (int si = 0; si < list.Count; si++)
            {
                Series s = list[si];
                int d = Math.Min(cw, r.Height) - 40;
                if (d < 10) return;
                Rectangle c = new Rectangle(r.X + si * cw + (cw - d) / 2, r.Y + (r.Height - d) / 2, d, d);
                double total = s.Points.Sum(p => Math.Abs(p.Value));
                PieSeriesView pv = s.View as PieSeriesView;
                float a = pv == null ? 0 : pv.Rotation - 90;
                bool pct = ((PiePointOptions)s.PointOptions).PercentOptions.ValueAsPercent;
                for (int pi = 0; pi < s.Points.Count; pi++)
                {
                    float sw = total == 0 ? 0 : (float)(Math.Abs(s.Points[pi].Value) / total * 360);
                    using (Brush b = new SolidBrush(ColorOf(s, si, pi))) g.FillPie(b, c, a, sw);
                    g.DrawPie(Pens.White, c, a, sw);
                    if (s.Label.Visible && sw > 0)
                    {
                        double m = (a + sw / 2) * Math.PI / 180;
                        string text = s.Points[pi].Argument + ": " + (pct ? (s.Points[pi].Value / total).ToString("P0") : s.Points[pi].Value.ToString("G"));
                        SizeF sz = g.MeasureString(text, Font);
                        float x = c.X + d / 2f + (float)Math.Cos(m) * (d / 2f + 12), y = c.Y + d / 2f + (float)Math.Sin(m) * (d / 2f + 12);
                        g.DrawString(text, Font, Brushes.Black, Math.Cos(m) < 0 ? x - sz.Width : x, y - sz.Height / 2);
                    }
                    a += sw;
                }
                if (Is(s.View.Kind, ViewType.Doughnut, ViewType.Doughnut3D)) g.FillEllipse(Brushes.White, Rectangle.Inflate(c, -d / 4, -d / 4));
            }
        }

        void DrawRadar(Graphics g, Rectangle r, List<Series> list)
        {
            int n = list.Max(s => s.Points.Count);
            double max = Math.Max(list.Max(s => s.Points.Max(p => p.Value)), 1e-9);
            float rad = Math.Min(r.Width, r.Height) / 2f - 20, cx = r.X + r.Width / 2f, cy = r.Y + r.Height / 2f;
            Func<int, double, PointF> at = (i, v) => new PointF(cx + (float)(Math.Sin(2 * Math.PI * i / n) * rad * v / max), cy - (float)(Math.Cos(2 * Math.PI * i / n) * rad * v / max));
            for (int k = 1; k <= 4; k++) g.DrawPolygon(Pens.LightGray, Enumerable.Range(0, n).Select(i => at(i, max * k / 4)).ToArray());
            for (int i = 0; i < n; i++)
            {
                g.DrawLine(Pens.LightGray, cx, cy, at(i, max).X, at(i, max).Y);
                PointF p = at(i, max * 1.08);
                SizeF sz = g.MeasureString(list[0].Points.Count > i ? list[0].Points[i].Argument : "", Font);
                g.DrawString(list[0].Points.Count > i ? list[0].Points[i].Argument : "", Font, Brushes.Black, p.X - sz.Width / 2, p.Y - sz.Height / 2);
            }
            for (int si = 0; si < list.Count; si++)
            {
                Series s = list[si];
                PointF[] pts = s.Points.Select((p, i) => at(i, p.Value)).ToArray();
                if (s.View is RadarAreaSeriesView && pts.Length > 2)
                    using (Brush b = new SolidBrush(Color.FromArgb(120, Palette[si % Palette.Length]))) g.FillPolygon(b, pts);
                for (int i = 0; i < pts.Length; i++)
                    using (Brush b = new SolidBrush(ColorOf(s, si, i))) g.FillEllipse(b, pts[i].X - 4, pts[i].Y - 4, 8, 8);
            }
        }

        void DrawXY(Graphics g, Rectangle r, List<Series> list)
        {
            ViewType k = Kind;
            bool stacked = k == ViewType.StackedBar3D, bars = stacked || Is(k, ViewType.Bar, ViewType.Bar3D);
            string[] args = list.SelectMany(s => s.Points.Select(p => p.Argument)).Distinct().ToArray();
            Func<Series, string, double> val = (s, a) => s.Points.Where(p => p.Argument == a).Select(p => p.Value).FirstOrDefault();
            IEnumerable<double> all = stacked ? args.Select(a => list.Sum(s => val(s, a))) : list.SelectMany(s => s.Points.Select(p => p.Value));
            double min = Math.Min(0, all.Min()), max = Math.Max(0, all.Max());
            double raw = (max - min) / 5, mag = raw <= 0 ? 1 : Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double step = raw <= 0 ? 1 : raw / mag <= 2 ? 2 * mag : raw / mag <= 5 ? 5 * mag : 10 * mag;
            max = Math.Ceiling(max / step) * step;
            min = Math.Floor(min / step) * step;
            if (max <= min) max = min + step;
            Rectangle pa = new Rectangle(r.X + 50, r.Y, r.Width - 50, r.Height - Font.Height - 6);
            Func<double, float> Y = v => (float)(pa.Bottom - (v - min) / (max - min) * pa.Height);
            for (double v = min; v <= max + step / 2; v += step)
            {
                g.DrawLine(Pens.Gainsboro, pa.Left, Y(v), pa.Right, Y(v));
                string t = v.ToString("G6");
                g.DrawString(t, Font, Brushes.Black, pa.Left - 4 - g.MeasureString(t, Font).Width, Y(v) - Font.Height / 2);
            }
            g.DrawLine(Pens.Gray, pa.Left, pa.Top, pa.Left, pa.Bottom);
            g.DrawLine(Pens.Gray, pa.Left, Y(0), pa.Right, Y(0));
            float slot = (float)pa.Width / Math.Max(1, args.Length);
            float lastRight = float.MinValue;
            for (int i = 0; i < args.Length; i++)
            {
                SizeF sz = g.MeasureString(args[i], Font);
                float x = pa.Left + slot * (i + 0.5f) - sz.Width / 2;
                if (x > lastRight) { g.DrawString(args[i], Font, Brushes.Black, x, pa.Bottom + 3); lastRight = x + sz.Width + 4; }
            }
            double[] bases = new double[args.Length];
            for (int si = 0; si < list.Count; si++)
            {
                Series s = list[si];
                ViewType sk = s.View.Kind;
                PointF[] pts = args.Select((a, i) => new PointF(pa.Left + slot * (i + 0.5f), Y(val(s, a)))).ToArray();
                for (int i = 0; i < args.Length && bars; i++)
                {
                    double v = val(s, args[i]);
                    float bw = stacked ? slot * 0.6f : slot * 0.7f / list.Count;
                    float x = pa.Left + slot * i + slot * (stacked ? 0.2f : 0.15f) + (stacked ? 0 : si * bw);
                    float y0 = Y(bases[i]), y1 = Y(bases[i] + v);
                    using (Brush b = new SolidBrush(ColorOf(s, si, i))) g.FillRectangle(b, x, Math.Min(y0, y1), Math.Max(1, bw - 2), Math.Abs(y1 - y0));
                    if (stacked) bases[i] += v;
                    if (s.Label.Visible) g.DrawString(v.ToString("G"), Font, Brushes.Black, x, Math.Min(y0, y1) - Font.Height);
                }
                if (bars || pts.Length == 0) continue;
                Color sc = Palette[si % Palette.Length];
                if (Is(sk, ViewType.Area, ViewType.Area3D) && pts.Length > 1)
                    using (Brush b = new SolidBrush(Color.FromArgb(150, sc)))
                        g.FillPolygon(b, new[] { new PointF(pts[0].X, Y(0)) }.Concat(pts).Concat(new[] { new PointF(pts.Last().X, Y(0)) }).ToArray());
                if (Is(sk, ViewType.StepLine, ViewType.StepLine3D))
                    pts = pts.SelectMany((q, i) => i == 0 ? new[] { q } : new[] { new PointF(q.X, pts[i - 1].Y), q }).ToArray();
                using (Pen pen = new Pen(sc, 2))
                    if (pts.Length > 1 && sk == ViewType.Spline) g.DrawCurve(pen, pts);
                    else if (pts.Length > 1 && sk != ViewType.Point) g.DrawLines(pen, pts);
                for (int i = 0; i < args.Length; i++)
                {
                    PointF q = new PointF(pa.Left + slot * (i + 0.5f), Y(val(s, args[i])));
                    using (Brush b = new SolidBrush(ColorOf(s, si, i))) g.FillEllipse(b, q.X - 4, q.Y - 4, 8, 8);
                    if (s.Label.Visible) g.DrawString(val(s, args[i]).ToString("G"), Font, Brushes.Black, q.X + 4, q.Y - Font.Height - 2);
                }
            }
        }
    }
}
