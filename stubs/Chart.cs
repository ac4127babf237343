// Stand-in for the framework's chart control, whose Mono build throws NotImplementedException in
// BeginInit. Only the members RecorderWindow and its designer use: it draws each series' points
// as a line, with the legend texts and axis labels in LabelStyle.Format. Cursor, zoom and
// scroll settings are kept but not acted on.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line }

    public enum ScrollBarButtonStyles { All }

    public class Chart : Control, ISupportInitialize
    {
        public List<ChartArea> ChartAreas { get; } = new List<ChartArea>();
        public List<Legend> Legends { get; } = new List<Legend>();
        public SeriesCollection Series { get; }

        /// <summary>
        /// Series colours alternate between just blue and red, whereas the library's Chart takes
        /// them from a palette of many colours.
        /// </summary>
        private static readonly Pen[] LinePens = { Pens.Blue, Pens.Red };
        private static readonly Brush[] LegendBrushes = { Brushes.Blue, Brushes.Red };

        public Chart()
        {
            Series = new SeriesCollection(this);
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle plot = new Rectangle(60, 30, Width - 80, Height - 60);
            g.DrawRectangle(Pens.Black, plot);
            for (int i = 0; i < Series.Count; i++)
                g.DrawString(Series[i].LegendText ?? Series[i].Name, Font, LegendBrushes[i % 2], plot.Left + 150 * i, 8);

            List<double> all = Series.SelectMany(s => s.Points).ToList();
            if (all.Count == 0 || plot.Width <= 0 || plot.Height <= 0 || ChartAreas.Count == 0)
                return;
            double min = all.Min(), max = all.Max(), count = Series.Max(s => s.Points.Count);
            if (max == min)
                max = min + 1;
            for (int i = 0; i <= 4; i++)
            {
                g.DrawString((min + (max - min) * i / 4).ToString(ChartAreas[0].AxisY.LabelStyle.Format), Font, Brushes.Black, 2, plot.Bottom - plot.Height * i / 4 - 6);
                g.DrawString((count * i / 4).ToString(ChartAreas[0].AxisX.LabelStyle.Format), Font, Brushes.Black, plot.Left + plot.Width * i / 4 - 10, plot.Bottom + 4);
            }
            for (int i = 0; i < Series.Count; i++)
            {
                PointF[] line = Series[i].Points.Select((y, x) => new PointF(
                    plot.Left + (float)(plot.Width * x / count),
                    plot.Bottom - (float)(plot.Height * (y - min) / (max - min)))).ToArray();
                if (line.Length > 1)
                    g.DrawLines(LinePens[i % 2], line);
            }
        }
    }

    public class SeriesCollection : Collection<Series>
    {
        private Chart owner;

        internal SeriesCollection(Chart owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Series item)
        {
            item.Points.Owner = owner;
            base.InsertItem(index, item);
        }
    }

    public class Series
    {
        private string legendText;
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; }
        public DataPointCollection Points { get; } = new DataPointCollection();

        public string LegendText
        {
            get { return legendText; }
            set { legendText = value; Points.Owner?.Invalidate(); }
        }
    }

    /// <summary>
    /// Points holds bare Y values, so Points[i] is a double here, whereas the library's
    /// DataPointCollection holds DataPoint objects with XValue and YValues.
    /// </summary>
    public class DataPointCollection : List<double>
    {
        internal Chart Owner;

        public int AddY(double yValue)
        {
            Add(yValue);
            Owner?.Invalidate();
            return Count - 1;
        }

        public new void Clear()
        {
            base.Clear();
            Owner?.Invalidate();
        }
    }

    public class Legend
    {
        public string Name { get; set; }
    }

    public class ChartArea
    {
        public string Name { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
    }

    public class Axis
    {
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public AxisScaleView ScaleView { get; } = new AxisScaleView();
        public AxisScrollBar ScrollBar { get; } = new AxisScrollBar();
    }

    public class LabelStyle
    {
        public string Format { get; set; }
    }

    public class AxisScaleView
    {
        public bool Zoomable { get; set; }
        public double SmallScrollMinSize { get; set; }
    }

    public class AxisScrollBar
    {
        public bool IsPositionedInside { get; set; }
        public ScrollBarButtonStyles ButtonStyle { get; set; }
    }

    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public double Interval { get; set; }
    }
}
