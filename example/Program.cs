using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;

/// <summary>
/// Does the platform's part for one script: creates it, applies it to a 1-minute chart, feeds it the
/// trades of a CSV file and prints what it plotted and drew.
/// Usage: &lt;VOL|MelneVex&gt; &lt;trades.csv&gt; [&lt;Future|Cryptocurrency&gt; [&lt;realtime from&gt;]]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// Parsing and printing below use this culture, so the decimal point is always '.' whatever
		// the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length < 2 || (args[0] != "VOL" && args[0] != "MelneVex"))
		{
			Console.Error.WriteLine("usage: <VOL|MelneVex> <trades.csv> [<Future|Cryptocurrency> [<realtime from>]]");
			// Exit code 2 means bad usage; 1 means the licence check refused the script.
			return 2;
		}
		Indicator script = args[0] == "VOL" ? new VOL() : new MelneVex();
		InstrumentType instrumentType = args.Length > 2 ? (InstrumentType)Enum.Parse(typeof(InstrumentType), args[2]) : InstrumentType.Future;
		// With MaxValue no trade reaches realtime, so the whole file plays as history.
		DateTime realtimeFrom = args.Length > 3 ? DateTime.Parse(args[3]) : DateTime.MaxValue;
		// The header line is skipped and blank lines are dropped; the columns are time, price,
		// bid, ask and volume, and a short or unparsable line throws.
		List<MarketDataEventArgs> trades = File.ReadLines(args[1]).Skip(1).Where(line => line.Trim().Length > 0).Select(line => line.Split(','))
			.Select(f => new MarketDataEventArgs(DateTime.Parse(f[0]), double.Parse(f[1]), double.Parse(f[2]), double.Parse(f[3]), long.Parse(f[4]))).ToList();

		Chart chart = new Chart(instrumentType, 1);
		if (!chart.Apply(script))
			return 1;
		chart.Play(script, trades, realtimeFrom);

		foreach (string plot in script.Plots)
			Console.WriteLine("plot " + plot);
		foreach (string line in script.Lines)
			Console.WriteLine("line " + line);
		for (int i = 0; i < script.BarsArray[0].Count; i++)
		{
			Bar bar = script.BarsArray[0][i];
			IEnumerable<object> values = new object[] { bar.Time.ToString("yyyy-MM-dd HH:mm"), bar.Open, bar.High, bar.Low, bar.Close, bar.Volume }
				.Concat(script.Values.Select(value => (object)value.GetValueAt(i))).Concat(new object[] { script.BarBrushes.GetValueAt(i) });
			// A null bar brush joins as empty text; TrimEnd drops the trailing space it leaves.
			Console.WriteLine(string.Join(" ", values).TrimEnd());
		}
		foreach (KeyValuePair<string, object> drawing in script.DrawObjects)
			Console.WriteLine(drawing.Value.GetType().Name + " " + drawing.Key + ": "
				+ string.Join(", ", drawing.Value.GetType().GetProperties().Select(property => property.Name + " " + property.GetValue(drawing.Value))));
		return 0;
	}
}
