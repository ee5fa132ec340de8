// Stand-in for the platform's script base class: only the members that the scripts call, driven by the
// stand-in Chart (Chart.cs) and, for a script that another script calls, by that caller (Hosted).
using System;
using System.Collections.Generic;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		private readonly Dictionary<Type, Indicator> hostedScripts = new Dictionary<Type, Indicator>();
		private Indicator host;
		private int lastSeenBar;

		/// <summary>
		/// Runs OnStateChange in SetDefaults, as the platform does when a script is created.
		/// </summary>
		public Indicator()
		{
			BarsArray		= new List<Bars>();
			CurrentBars		= new List<int>();
			Values			= new List<Series<double>>();
			BarBrushes		= new Series<Brush>(() => CurrentBars[0]);
			Time			= new Series<DateTime>(() => CurrentBar, bar => BarsArray[BarsInProgress][bar].Time);
			High			= new Series<double>(() => CurrentBar, bar => BarsArray[BarsInProgress][bar].High);
			Low				= new Series<double>(() => CurrentBar, bar => BarsArray[BarsInProgress][bar].Low);
			Close			= new Series<double>(() => CurrentBar, bar => BarsArray[BarsInProgress][bar].Close);
			Volume			= new Series<double>(() => CurrentBar, bar => BarsArray[BarsInProgress][bar].Volume);
			Plots			= new List<string>();
			Lines			= new List<string>();
			DrawObjects		= new Dictionary<string, object>();
			Enter(State.SetDefaults);
		}

		public string Description { get; set; }
		public string Name { get; set; }
		public Calculate Calculate { get; set; }
		public bool IsOverlay { get; set; }
		public bool DisplayInDataBox { get; set; }
		public bool DrawOnPricePanel { get; set; }
		public bool DrawHorizontalGridLines { get; set; }
		public bool DrawVerticalGridLines { get; set; }
		public bool PaintPriceMarkers { get; set; }
		public ScaleJustification ScaleJustification { get; set; }
		public bool IsSuspendedWhileInactive { get; set; }
		public int BarsRequiredToPlot { get; set; }

		public State State { get; private set; }
		public Instrument Instrument { get; private set; }
		public List<Bars> BarsArray { get; private set; }
		public List<int> CurrentBars { get; private set; }
		public int CurrentBar { get { return CurrentBars[BarsInProgress]; } }
		public int BarsInProgress { get; private set; }
		public bool IsFirstTickOfBar { get; private set; }
		public Series<DateTime> Time { get; private set; }
		public Series<double> High { get; private set; }
		public Series<double> Low { get; private set; }
		public Series<double> Close { get; private set; }
		public Series<double> Volume { get; private set; }
		public List<Series<double>> Values { get; private set; }
		public Series<double> Value { get { return Values[0]; } }
		public Series<Brush> BarBrushes { get; private set; }
		public Brush BarBrush { get { return BarBrushes[0]; } set { BarBrushes[0] = value; } }
		public List<string> Plots { get; private set; }
		public List<string> Lines { get; private set; }
		public Dictionary<string, object> DrawObjects { get; private set; }

		public string LicenseVendor { get; private set; }
		public string LicenseProduct { get; private set; }
		public string LicenseUrl { get; private set; }
		public string LicenseEmail { get; private set; }

		/// <summary>
		/// A hosted script's value, after it has caught up with its caller's current bar.
		/// </summary>
		public double this[int barsAgo]
		{
			get
			{
				Synchronize();
				return Value[barsAgo];
			}
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		protected virtual void OnMarketData(MarketDataEventArgs marketDataUpdate)
		{
		}

		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Values.Add(new Series<double>(() => CurrentBars[0]));
			Plots.Add(name + ": " + plotStyle + ", " + stroke);
		}

		protected void AddLine(Brush brush, double value, string name)
		{
			Lines.Add(name + ": " + value + ", " + brush);
		}

		/// <summary>
		/// Adds the 1-tick series: the chart makes each trade one bar of it.
		/// </summary>
		protected void AddDataSeries(BarsPeriodType periodType, int value)
		{
			BarsArray.Add(new Bars());
			CurrentBars.Add(-1);
		}

		protected void VendorLicense(string vendor, string product, string url, string email)
		{
			LicenseVendor	= vendor;
			LicenseProduct	= product;
			LicenseUrl		= url;
			LicenseEmail	= email;
		}

		protected void Print(string message)
		{
			Console.WriteLine(message);
		}

		protected internal void Log(string message, LogLevel level)
		{
			Console.WriteLine(level + ": " + message);
		}

		internal void Enter(State state)
		{
			State = state;
			OnStateChange();
		}

		internal void Attach(Instrument instrument, Bars bars)
		{
			Instrument = instrument;
			BarsArray.Add(bars);
			CurrentBars.Add(-1);
		}

		internal void BarUpdate(int series, int bar, bool isFirstTickOfBar)
		{
			BarsInProgress				= series;
			CurrentBars[series]			= bar;
			IsFirstTickOfBar			= isFirstTickOfBar;
			OnBarUpdate();
		}

		internal void MarketData(MarketDataEventArgs marketDataUpdate)
		{
			OnMarketData(marketDataUpdate);
		}

		/// <summary>
		/// The caller's own instance of T, made on the first call on the caller's bars, its added series and
		/// instrument.
		/// </summary>
		private T Hosted<T>(Action<T> setup = null) where T : Indicator, new()
		{
			Indicator script;
			if (!hostedScripts.TryGetValue(typeof(T), out script))
			{
				T created = new T();
				if (setup != null)
					setup(created);
				created.host = this;
				created.Attach(Instrument, BarsArray[0]);
				created.BarsArray.AddRange(BarsArray.GetRange(1, BarsArray.Count - 1));
				created.Enter(State.Configure);
				created.Enter(State.DataLoaded);
				hostedScripts.Add(typeof(T), script = created);
			}
			return (T)script;
		}

		/// <summary>
		/// Brings a hosted script up to its caller's current bar of the chart series: each bar it has
		/// not seen, and the last one it saw again, since that bar may have grown.
		/// </summary>
		protected void Synchronize()
		{
			for (int bar = lastSeenBar; host != null && bar <= host.CurrentBars[0]; bar++)
			{
				BarUpdate(0, bar, CurrentBars[0] != bar);
				lastSeenBar = bar;
			}
		}
	}
}
