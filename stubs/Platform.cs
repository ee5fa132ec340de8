// Stand-in for the platform's small types that the scripts name: attributes, enums, settings helpers,
// instruments, market data, series and bars. Only the members that the scripts and the stand-in chart call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Data;

namespace NinjaTrader.Gui
{
	[AttributeUsage(AttributeTargets.Class)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order)
		{
		}
	}

	public class Stroke
	{
		public Stroke(Brush brush, float width)
		{
			Brush = brush;
			Width = width;
		}

		public Brush Brush { get; private set; }
		public float Width { get; private set; }

		public override string ToString()
		{
			return Brush + " " + Width;
		}
	}

	public enum PlotStyle
	{
		Bar
	}

	/// <summary>
	/// Saves a brush as its name and reads a name back as the same named brush.
	/// </summary>
	public static class Serialize
	{
		public static string BrushToString(Brush brush)
		{
			return brush.Name;
		}

		public static Brush StringToBrush(string name)
		{
			return (Brush)typeof(Brushes).GetField(name).GetValue(null);
		}
	}
}

namespace NinjaTrader.Gui.Tools
{
	public class SimpleFont
	{
		public SimpleFont(string family, int size)
		{
			Size = size;
		}

		public int Size { get; set; }
		public bool Bold { get; set; }
	}
}

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification
	{
		Right
	}
}

namespace NinjaTrader.Cbi
{
	public enum InstrumentType
	{
		Future,
		Cryptocurrency
	}

	public enum LogLevel
	{
		Error
	}

	public class Instrument
	{
		public Instrument(InstrumentType instrumentType)
		{
			MasterInstrument = new MasterInstrument { InstrumentType = instrumentType };
		}

		public MasterInstrument MasterInstrument { get; private set; }
	}

	public class MasterInstrument
	{
		public InstrumentType InstrumentType { get; set; }
	}
}

namespace NinjaTrader.Core
{
	public static class Globals
	{
		/// <summary>
		/// A cryptocurrency's volume is kept in whole hundred-millionths of a coin; this gives coins.
		/// </summary>
		public static double ToCryptocurrencyVolume(long volume)
		{
			return volume / 100000000.0;
		}
	}
}

namespace NinjaTrader.Data
{
	public enum BarsPeriodType
	{
		Minute,
		Tick
	}

	public enum MarketDataType
	{
		Last
	}

	/// <summary>
	/// One trade.
	/// </summary>
	public class MarketDataEventArgs : EventArgs
	{
		public MarketDataEventArgs(DateTime time, double price, double bid, double ask, long volume)
		{
			MarketDataType	= MarketDataType.Last;
			Time			= time;
			Price			= price;
			Bid				= bid;
			Ask				= ask;
			Volume			= volume;
		}

		public MarketDataType MarketDataType { get; private set; }
		public DateTime Time { get; private set; }
		public double Price { get; private set; }
		public double Bid { get; private set; }
		public double Ask { get; private set; }
		public long Volume { get; private set; }
	}
}

namespace NinjaTrader.NinjaScript
{
	public enum State
	{
		SetDefaults,
		Configure,
		DataLoaded,
		Historical,
		Realtime,
		Terminated
	}

	public enum Calculate
	{
		OnBarClose,
		OnEachTick,
		OnPriceChange
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}

	/// <summary>
	/// Values indexed by bars ago from the current bar that currentBar gives; where read is given, the
	/// values are read from the bars instead of stored.
	/// </summary>
	public class Series<T>
	{
		private readonly Func<int> currentBar;
		private readonly Func<int, T> read;
		private readonly List<T> values = new List<T>();

		public Series(Func<int> currentBar, Func<int, T> read = null)
		{
			this.currentBar	= currentBar;
			this.read		= read;
		}

		public T this[int barsAgo]
		{
			get { return GetValueAt(currentBar() - barsAgo); }
			set
			{
				int index = currentBar() - barsAgo;
				while (values.Count <= index)
					values.Add(default(T));
				values[index] = value;
			}
		}

		public T GetValueAt(int index)
		{
			if (read != null)
				return read(index);
			return index < values.Count ? values[index] : default(T);
		}
	}

	/// <summary>
	/// One bar, made of its trades; Time is its closing time (a tick bar's is its trade's time).
	/// </summary>
	public class Bar
	{
		public Bar(DateTime time)
		{
			Time	= time;
			Trades	= new List<MarketDataEventArgs>();
		}

		public DateTime Time { get; private set; }
		public List<MarketDataEventArgs> Trades { get; private set; }
		public double Open { get { return Trades[0].Price; } }
		public double High { get { return Trades.Max(trade => trade.Price); } }
		public double Low { get { return Trades.Min(trade => trade.Price); } }
		public double Close { get { return Trades[Trades.Count - 1].Price; } }
		public long Volume { get { return Trades.Sum(trade => trade.Volume); } }
	}

	/// <summary>
	/// One series' bars; a tick bar's bid and ask are those its trade met.
	/// </summary>
	public class Bars : List<Bar>
	{
		public double GetAsk(int index)
		{
			return this[index].Trades[0].Ask;
		}

		public double GetBid(int index)
		{
			return this[index].Trades[0].Bid;
		}
	}
}
