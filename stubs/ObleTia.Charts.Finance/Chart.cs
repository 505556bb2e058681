// Stand-in for the chart library's renderer (the maker's own library, not served): a plain
// chart that draws the close series as one line, its areas, data cycles and drawing objects.
namespace ObleTia.Charts.Finance
{
	using System.Collections;
	using ObleTia.Charts.Finance.Control;

	public enum ScaleType { Uniform }

	public enum ChartDragMode { NoDrag }

	public enum LatestValueType { Value }

	/// <summary>
	/// One area of a chart with its formulas; the first area of a chart holds the quotes.
	/// </summary>
	public class FormulaArea
	{
		private ArrayList formulas = new ArrayList();

		public FormulaArea(FormulaChart chart)
		{
		}

		public double HeightPercent { get; set; }

		public string Name { get; set; }

		public ArrayList Formulas
		{
			get { return formulas; }
		}

		public void AddFormula(FormulaBase formula)
		{
			formulas.Add(formula);
		}
	}
}

namespace ObleTia.Charts.Finance.Control
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Linq;
	using ObleTia.Charts.Finance.DataProvider;

	/// <summary>
	/// The chart: its areas and the quotes it draws from StartBar on.
	/// </summary>
	public class FormulaChart
	{
		private List<FormulaArea> areas = new List<FormulaArea>();

		public List<FormulaArea> Areas
		{
			get { return areas; }
		}

		public IDataProvider DataProvider { get; set; }

		public int StartBar { get; set; }

		public void Draw(Graphics g, Rectangle bounds)
		{
			g.Clear(Color.White);
			if (DataProvider == null)
				return;
			double[] close = DataProvider["CLOSE"];
			int start = Math.Max(0, Math.Min(StartBar, close.Length - 2));
			int count = close.Length - start;
			if (count < 2)
				return;
			double min = close.Skip(start).Min();
			double range = close.Skip(start).Max() - min;
			PointF[] points = new PointF[count];
			for (int i = 0; i < count; i++)
				points[i] = new PointF(bounds.Left + (bounds.Width - 1) * i / (float)(count - 1),
					bounds.Bottom - 1 - (float)((close[start + i] - min) / (range == 0 ? 1 : range) * (bounds.Height - 1)));
			g.DrawLines(Pens.Black, points);
		}

		public Bitmap GetBitmap(int width, int height)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap))
				Draw(g, new Rectangle(0, 0, width, height));
			return bitmap;
		}
	}
}

namespace ObleTia.Charts.Finance.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using ObleTia.Charts.Finance.DataProvider;

	/// <summary>
	/// Quotes of a data cycle (Day, Week, Month, Quarter, Year) made from daily quotes.
	/// </summary>
	public static class DataCycle
	{
		public static IDataProvider Compress(IDataProvider daily, string cycle)
		{
			if (cycle == "Day")
				return daily;
			double[] dates = daily["DATE"];
			List<int> ends = new List<int>();
			for (int i = 0; i < dates.Length; i++)
				if (i == dates.Length - 1 || Period(dates[i], cycle) != Period(dates[i + 1], cycle))
					ends.Add(i);
			CommonDataProvider result = new CommonDataProvider();
			foreach (string name in new string[] { "DATE", "OPEN", "HIGH", "LOW", "CLOSE", "VOLUME" })
			{
				double[] values = daily[name];
				double[] compressed = new double[ends.Count];
				int first = 0;
				for (int j = 0; j < ends.Count; j++)
				{
					IEnumerable<double> period = values.Skip(first).Take(ends[j] - first + 1);
					compressed[j] = name == "OPEN" ? values[first] : name == "HIGH" ? period.Max() : name == "LOW" ? period.Min()
						: name == "VOLUME" ? period.Sum() : values[ends[j]];
					first = ends[j] + 1;
				}
				result.LoadSeries(name, compressed);
			}
			result.SetStringData("Code", daily.GetStringData("Code"));
			return result;
		}

		private static int Period(double date, string cycle)
		{
			DateTime day = DateTime.FromOADate(date).Date;
			switch (cycle)
			{
				case "Week":
					return (int)day.AddDays(-(int)day.DayOfWeek).ToOADate();
				case "Month":
					return day.Year * 12 + day.Month;
				case "Quarter":
					return day.Year * 4 + (day.Month - 1) / 3;
				default:
					return day.Year;
			}
		}
	}
}

namespace ObleTia.Charts.Finance.Win
{
	using System;
	using System.Windows.Forms;
	using ObleTia.Charts.Finance.Control;
	using ObleTia.Charts.Finance.Data;
	using ObleTia.Charts.Finance.DataProvider;

	/// <summary>
	/// The chart control: shows a quotes provider in a data cycle as the close line.
	/// </summary>
	public class ChartWinControl : System.Windows.Forms.Control
	{
		private FormulaChart chart = new FormulaChart();
		private IDataProvider dataProvider;
		private string currentDataCycle = "Day";

		public ChartWinControl()
		{
			chart.Areas.Add(new FormulaArea(chart));
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
		}

		#region Settings
		public bool AdjustData { get; set; }
		public ChartDragMode ChartDragMode { get; set; }
		public double ColumnWidth { get; set; }
		public string DefaultFormulas { get; set; }
		public bool Designing { get; set; }
		public string FavoriteFormulas { get; set; }
		public LatestValueType LatestValueType { get; set; }
		public double MaxColumnWidth { get; set; }
		public double MinColumnWidth { get; set; }
		public string OverlayFormulas { get; set; }
		public bool ShowCrossCursor { get; set; }
		public bool ShowCursorLabel { get; set; }
		public bool ShowIndicatorValues { get; set; }
		public bool ShowOverlayValues { get; set; }
		public bool ShowStatistic { get; set; }
		public bool ShowTopLine { get; set; }
		public string Skin { get; set; }
		#endregion

		public FormulaChart Chart
		{
			get { return chart; }
		}

		public int StartBar
		{
			get { return chart.StartBar; }
			set { chart.StartBar = value; Invalidate(); }
		}

		/// <summary>
		/// Setting it removes the last areas beyond the count; areas are added by AddIndicator
		/// or to Chart.Areas.
		/// </summary>
		public int AreaCount
		{
			get { return chart.Areas.Count; }
			set
			{
				while (chart.Areas.Count > value)
					chart.Areas.RemoveAt(chart.Areas.Count - 1);
				Invalidate();
			}
		}

		public string CurrentDataCycle
		{
			get { return currentDataCycle; }
		}

		public void ShowChart(IDataProvider dataProvider)
		{
			this.dataProvider = dataProvider;
			Rebind();
		}

		public void SetDataCycle(string cycle)
		{
			currentDataCycle = cycle;
			Rebind();
		}

		public void Rebind()
		{
			chart.DataProvider = dataProvider == null ? null : DataCycle.Compress(dataProvider, currentDataCycle);
			Invalidate();
		}

		public void AddIndicator()
		{
			chart.Areas.Add(new FormulaArea(chart));
			Invalidate();
		}

		/// <summary>
		/// Bars are always evenly spaced.
		/// </summary>
		public void SetScaleType(ScaleType scaleType)
		{
			Invalidate();
		}

		public void NeedRefresh()
		{
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			chart.Draw(e.Graphics, ClientRectangle);
		}
	}

	/// <summary>
	/// The strip under a chart: its slider sets how much of the quotes the chart shows.
	/// </summary>
	public class SizeToolControl : UserControl
	{
		private TrackBar trackBar = new TrackBar();

		public SizeToolControl()
		{
			trackBar.AutoSize = false;
			trackBar.Dock = DockStyle.Fill;
			trackBar.TickStyle = TickStyle.None;
			trackBar.Minimum = 1;
			trackBar.Maximum = 100;
			trackBar.Value = 100;
			trackBar.Scroll += new EventHandler(trackBar_Scroll);
			Controls.Add(trackBar);
		}

		public ChartWinControl ChartControl { get; set; }

		private void trackBar_Scroll(object sender, EventArgs e)
		{
			if (ChartControl != null && ChartControl.Chart.DataProvider != null)
				ChartControl.StartBar = ChartControl.Chart.DataProvider.Count * (100 - trackBar.Value) / 100;
		}
	}

	/// <summary>
	/// Gives the left and right arrow keys to a focused chart, which moves its first bar.
	/// </summary>
	public class KeyMessageFilter : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100;
		private ChartWinControl chartControl;

		public static void AddMessageFilter(ChartWinControl chartControl)
		{
			KeyMessageFilter filter = new KeyMessageFilter();
			filter.chartControl = chartControl;
			Application.AddMessageFilter(filter);
		}

		public bool PreFilterMessage(ref Message m)
		{
			Keys key = (Keys)(int)m.WParam;
			if (m.Msg != WM_KEYDOWN || !chartControl.Focused || (key != Keys.Left && key != Keys.Right))
				return false;
			chartControl.StartBar = Math.Max(0, chartControl.StartBar + (key == Keys.Left ? -1 : 1));
			return true;
		}
	}
}

namespace ObleTia.Charts.Finance.Objects
{
	using System.IO;
	using System.Windows.Forms;
	using System.Xml;
	using ObleTia.Charts.Finance.Win;

	/// <summary>
	/// The panel of drawing tools; this stand-in offers none.
	/// </summary>
	public class ObjectToolPanel : Panel
	{
		public bool ResetAfterEachDraw { get; set; }
	}

	/// <summary>
	/// Keeps a chart's drawing objects as XML: none at first, what it read it writes back.
	/// </summary>
	public class ObjectManager
	{
		private XmlDocument objects = new XmlDocument();

		public ObjectManager(ChartWinControl chartControl, PropertyGrid propertyGrid, ObjectToolPanel toolPanel)
		{
			objects.LoadXml("<Objects />");
		}

		public void ReadXml(string fileName)
		{
			objects.Load(fileName);
		}

		public void ReadXml(TextReader reader)
		{
			objects.Load(reader);
		}

		public void WriteXml(string fileName)
		{
			objects.Save(fileName);
		}

		public void WriteXml(TextWriter writer)
		{
			objects.Save(writer);
		}
	}
}
