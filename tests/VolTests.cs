using System;
using System.Collections.Generic;
using System.Linq;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
using Xunit;

namespace Scripts.Tests
{
	public class VolTests
	{
		internal static readonly DateTime Open = new DateTime(2026, 12, 1, 9, 30, 0);

		/// <summary>
		/// One trade a minute from 09:30, the i-th at price 100 + i; side -1 trades at the bid, 1 at the
		/// ask, 0 between the two.
		/// </summary>
		internal static List<MarketDataEventArgs> Trades(int side, params long[] volumes)
		{
			// Each trade is 10 s past its minute, so it lands in the bar closing at the next
			// minute. Side -1 gives bid = price and ask = price + 0.5; side 1 gives bid = price -
			// 0.5 and ask = price.
			return volumes.Select((volume, i) => new MarketDataEventArgs(Open.AddMinutes(i).AddSeconds(10), 100 + i, 100 + i - 0.25 * (1 + side), 100 + i + 0.25 * (1 - side), volume)).ToList();
		}

		private static VOL Play(VOL vol, InstrumentType instrumentType, IEnumerable<MarketDataEventArgs> trades, DateTime realtimeFrom)
		{
			Chart chart = new Chart(instrumentType, 1);
			Assert.True(chart.Apply(vol));
			chart.Play(vol, trades, realtimeFrom);
			return vol;
		}

		[Fact]
		public void ValueIsEachBarsVolumeInContractsOrCoins()
		{
			// The second list restarts at 09:30:10, and the stable OrderBy keeps it after the
			// first, so bar 0 holds 150000000 + 50000000 = 200000000; in coins the two bars are
			// 2.0 and 0.25.
			List<MarketDataEventArgs> trades = Trades(0, 150000000, 25000000).Concat(Trades(0, 50000000)).OrderBy(trade => trade.Time).ToList();
			VOL future = Play(new VOL(), InstrumentType.Future, trades, DateTime.MaxValue);
			VOL crypto = Play(new VOL(), InstrumentType.Cryptocurrency, trades, DateTime.MaxValue);

			Assert.Equal(new[] { 200000000.0, 25000000 }, new[] { future.Value.GetValueAt(0), future.Value.GetValueAt(1) });
			Assert.Equal(new[] { 2.0, 0.25 }, new[] { crypto.Value.GetValueAt(0), crypto.Value.GetValueAt(1) });
		}

		[Fact]
		public void RealtimeWarningOnlyUnderOnPriceChange()
		{
			// Realtime starts at 09:31, so only the second trade is realtime.
			VOL onPriceChange = Play(new VOL { Calculate = Calculate.OnPriceChange }, InstrumentType.Future, Trades(0, 5, 7), Open.AddMinutes(1));
			VOL onEachTick = Play(new VOL(), InstrumentType.Future, Trades(0, 5, 7), Open.AddMinutes(1));

			TextFixed warning = (TextFixed)onPriceChange.DrawObjects["NinjaScriptInfo"];
			Assert.Equal(TextPosition.BottomRight, warning.TextPosition);
			Assert.Contains("VOL", warning.DisplayText);
			Assert.Empty(onEachTick.DrawObjects);
		}
	}
}
