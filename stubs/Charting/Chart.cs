// Stand-in for the framework chart (System.Windows.Forms.DataVisualization), which does not run
// under Mono; only what DetailPage_Profile calls. Off Windows the main project references this
// project instead of the framework assembly.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Diagrammtyp einer Serie; gezeichnet wird nur die Linie
    /// </summary>
    public enum SeriesChartType
    {
        Line
    }

    /// <summary>
    /// Wird nur gespeichert; die automatischen Schritte sind immer "ein paar runde Werte"
    /// </summary>
    public enum IntervalAutoMode
    {
        VariableCount
    }

    /// <summary>
    /// Zeichnet die Achsen der ersten Chart-Area und jede Linienserie darin
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        private ChartAreaCollection chartAreas;
        private SeriesCollection series;

        public Chart()
        {
            this.chartAreas = new ChartAreaCollection(this);
            this.series = new SeriesCollection(this);
            this.BackColor = Color.White;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
        }

        public ChartAreaCollection ChartAreas
        {
            get { return this.chartAreas; }
        }

        public SeriesCollection Series
        {
            get { return this.series; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            this.Invalidate();
        }

        /// <summary>
        /// Zeichnet Achsen, Gitter und Linien der ersten Chart-Area
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.chartAreas.Count == 0) return;

            // Only the first chart area is drawn and any others are ignored, unlike the framework
            // chart, which draws every area in the collection.
            ChartArea area = this.chartAreas[0];
            Graphics g = e.Graphics;

            double xMin, xMax, yMin, yMax;
            this.getRange(area.AxisX, true, out xMin, out xMax);
            this.getRange(area.AxisY, false, out yMin, out yMax);
            List<double> xTicks = getTicks(area.AxisX, xMin, xMax);
            List<double> yTicks = getTicks(area.AxisY, yMin, yMax);

            // Platz für die Beschriftung: links die breiteste Y-Zahl, unten eine Zeile
            float labelWidth = 0;
            foreach (double y in yTicks)
                labelWidth = Math.Max(labelWidth, g.MeasureString(formatValue(y), this.Font).Width);
            float lastXLabel = g.MeasureString(formatValue(xMax), this.Font).Width;
            RectangleF plot = new RectangleF(labelWidth + 8, 10, 0, 0);
            plot.Width = this.ClientSize.Width - plot.X - Math.Max(10, lastXLabel / 2 + 2);
            plot.Height = this.ClientSize.Height - plot.Y - this.Font.Height - 10;
            if (plot.Width <= 0 || plot.Height <= 0) return;

            Func<double, float> toX = x => plot.Left + (float)((x - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> toY = y => plot.Bottom - (float)((y - yMin) / (yMax - yMin) * plot.Height);

            using (Pen gridPen = new Pen(Color.LightGray))
            using (Pen axisPen = new Pen(this.ForeColor))
            using (Brush textBrush = new SolidBrush(this.ForeColor))
            {
                foreach (double x in xTicks)
                {
                    float px = toX(x);
                    if (area.AxisX.MajorGrid.Enabled) g.DrawLine(gridPen, px, plot.Top, px, plot.Bottom);
                    g.DrawLine(axisPen, px, plot.Bottom, px, plot.Bottom + 4);
                    string text = formatValue(x);
                    SizeF size = g.MeasureString(text, this.Font);
                    g.DrawString(text, this.Font, textBrush, px - size.Width / 2, plot.Bottom + 5);
                }
                foreach (double y in yTicks)
                {
                    float py = toY(y);
                    if (area.AxisY.MajorGrid.Enabled) g.DrawLine(gridPen, plot.Left, py, plot.Right, py);
                    g.DrawLine(axisPen, plot.Left - 4, py, plot.Left, py);
                    string text = formatValue(y);
                    SizeF size = g.MeasureString(text, this.Font);
                    g.DrawString(text, this.Font, textBrush, plot.Left - 5 - size.Width, py - size.Height / 2);
                }
                g.DrawLine(axisPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(axisPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            }

            g.SetClip(plot);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (Series s in this.series)
            {
                if (s.ChartType != SeriesChartType.Line || s.Points.Count < 2) continue;
                PointF[] line = new PointF[s.Points.Count];
                for (int i = 0; i < line.Length; i++)
                    line[i] = new PointF(toX(s.Points[i].XValue), toY(s.Points[i].YValue));
                using (Pen linePen = new Pen(s.Color, 2))
                    g.DrawLines(linePen, line);
            }
            g.ResetClip();
        }

        /// <summary>
        /// Bereich einer Achse: Minimum/Maximum, sonst der Bereich der Punkte (ohne Punkte 0..1)
        /// </summary>
        private void getRange(Axis axis, bool xValues, out double min, out double max)
        {
            double dataMin = double.MaxValue, dataMax = double.MinValue;
            foreach (Series s in this.series)
            {
                foreach (DataPoint p in s.Points)
                {
                    double v = xValues ? p.XValue : p.YValue;
                    dataMin = Math.Min(dataMin, v);
                    dataMax = Math.Max(dataMax, v);
                }
            }
            if (dataMin > dataMax)
            {
                dataMin = 0;
                dataMax = 1;
            }

            min = double.IsNaN(axis.Minimum) ? dataMin : axis.Minimum;
            max = double.IsNaN(axis.Maximum) ? dataMax : axis.Maximum;
            if (max <= min) max = min + 1;
        }

        /// <summary>
        /// Beschriftete Werte: alle Interval ab Minimum, ohne Interval etwa fünf runde Schritte
        /// (1, 2 oder 5 mal eine Zehnerpotenz)
        /// </summary>
        private static List<double> getTicks(Axis axis, double min, double max)
        {
            double step = axis.Interval;
            double first = min;
            if (step <= 0)
            {
                double raw = (max - min) / 5;
                double power = Math.Pow(10, Math.Floor(Math.Log10(raw)));
                step = raw / power < 1.5 ? power : raw / power < 3.5 ? 2 * power : raw / power < 7.5 ? 5 * power : 10 * power;
                first = Math.Ceiling(min / step) * step;
            }

            List<double> ticks = new List<double>();
            for (int i = 0; first + i * step <= max + step * 1e-9; i++)
                ticks.Add(first + i * step);
            return ticks;
        }

        private static string formatValue(double value)
        {
            return Math.Round(value, 6).ToString();
        }
    }

    /// <summary>
    /// Chart-Areas eines Charts, nach Index oder Name
    /// </summary>
    public class ChartAreaCollection : List<ChartArea>
    {
        private Chart chart;

        internal ChartAreaCollection(Chart chart)
        {
            this.chart = chart;
        }

        public ChartArea this[string name]
        {
            // A name that no area has gives null in this stub, unlike the framework chart, whose
            // name indexer throws an ArgumentException.
            get { return this.Find(a => a.Name == name); }
        }

        public ChartArea Add(string name)
        {
            // A name already in use is accepted here, giving two areas with the same name, while
            // the framework collection rejects a duplicate name with an ArgumentException.
            ChartArea area = new ChartArea(this.chart, name);
            this.Add(area);
            this.chart.Invalidate();
            return area;
        }
    }

    /// <summary>
    /// Zeichenfläche mit X- und Y-Achse
    /// </summary>
    public class ChartArea
    {
        private string name;
        private Axis axisX;
        private Axis axisY;

        internal ChartArea(Chart chart, string name)
        {
            this.name = name;
            this.axisX = new Axis(chart);
            this.axisY = new Axis(chart);
        }

        public string Name
        {
            get { return this.name; }
        }

        public Axis AxisX
        {
            get { return this.axisX; }
        }

        public Axis AxisY
        {
            get { return this.axisY; }
        }
    }

    /// <summary>
    /// Achse; Minimum und Maximum sind NaN, solange sie nicht gesetzt sind, Interval 0 heißt automatisch.
    /// Jede Änderung zeichnet das Chart neu.
    /// </summary>
    public class Axis
    {
        private Chart chart;
        private double minimum = double.NaN;
        private double maximum = double.NaN;
        private double interval = 0;
        private Grid majorGrid;

        internal Axis(Chart chart)
        {
            this.chart = chart;
            this.majorGrid = new Grid(chart);
        }

        public double Minimum
        {
            get { return this.minimum; }
            set { this.minimum = value; this.chart.Invalidate(); }
        }

        public double Maximum
        {
            get { return this.maximum; }
            set { this.maximum = value; this.chart.Invalidate(); }
        }

        public double Interval
        {
            get { return this.interval; }
            set { this.interval = value; this.chart.Invalidate(); }
        }

        /// <summary>
        /// The mode is only stored and getTicks never reads it, whereas the framework chart uses it
        /// when choosing automatic intervals.
        /// </summary>
        public IntervalAutoMode IntervalAutoMode { get; set; }

        public Grid MajorGrid
        {
            get { return this.majorGrid; }
        }
    }

    /// <summary>
    /// Gitterlinien an den beschrifteten Werten einer Achse
    /// </summary>
    public class Grid
    {
        private Chart chart;
        private bool enabled = true;

        internal Grid(Chart chart)
        {
            this.chart = chart;
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; this.chart.Invalidate(); }
        }
    }

    /// <summary>
    /// Serien eines Charts, nach Index oder Name
    /// </summary>
    public class SeriesCollection : List<Series>
    {
        private Chart chart;

        internal SeriesCollection(Chart chart)
        {
            this.chart = chart;
        }

        public Series this[string name]
        {
            // A name that no series has gives null in this stub, unlike the framework chart, whose
            // name indexer throws an ArgumentException.
            get { return this.Find(s => s.Name == name); }
        }

        public Series Add(string name)
        {
            // A name already in use is accepted here, giving two series with the same name, while
            // the framework collection rejects a duplicate name with an ArgumentException.
            Series series = new Series(this.chart, name);
            this.Add(series);
            this.chart.Invalidate();
            return series;
        }
    }

    /// <summary>
    /// Datenreihe, gezeichnet als Linie durch ihre Punkte
    /// </summary>
    public class Series
    {
        private Chart chart;
        private string name;
        /// <summary>
        /// A series without a set colour is drawn black here, while the framework chart takes an
        /// unset series colour from its palette.
        /// </summary>
        private Color color = Color.Black;
        private DataPointCollection points;

        internal Series(Chart chart, string name)
        {
            this.chart = chart;
            this.name = name;
            this.points = new DataPointCollection(chart);
        }

        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// The default value is Line, the only member of this enum, so a new series draws as a line
        /// here, while the framework Series defaults to Column.
        /// </summary>
        public SeriesChartType ChartType { get; set; }

        public Color Color
        {
            get { return this.color; }
            set { this.color = value; this.chart.Invalidate(); }
        }

        public DataPointCollection Points
        {
            get { return this.points; }
        }
    }

    /// <summary>
    /// Punkte einer Serie; Clear und AddXY zeichnen das Chart neu
    /// </summary>
    public class DataPointCollection : List<DataPoint>
    {
        private Chart chart;

        internal DataPointCollection(Chart chart)
        {
            this.chart = chart;
        }

        public new void Clear()
        {
            base.Clear();
            this.chart.Invalidate();
        }

        public void AddXY(double x, double y)
        {
            this.Add(new DataPoint(x, y));
            this.chart.Invalidate();
        }
    }

    /// <summary>
    /// Ein Punkt mit X- und Y-Wert
    /// </summary>
    public class DataPoint
    {
        private double xValue;
        private double yValue;

        public DataPoint(double x, double y)
        {
            this.xValue = x;
            this.yValue = y;
        }

        public double XValue
        {
            get { return this.xValue; }
        }

        public double YValue
        {
            get { return this.yValue; }
        }
    }
}
