// Stand-in for the platform's chart: the part of the platform that applies a script to an instrument's
// minute bars and feeds it trades. There is no data feed: the bars are built from the trades given to Play.
using System;
using System.Collections.Generic;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript
{
	public class Chart
	{
		private readonly Instrument instrument;
		private readonly int minutes;
		private readonly Bars bars = new Bars();

		public Chart(InstrumentType instrumentType, int minutes)
		{
			instrument		= new Instrument(instrumentType);
			this.minutes	= minutes;
		}

		/// <summary>
		/// The user's path: a script that asks for a vendor licence is checked with the licence server
		/// first, and is terminated when refused.
		/// </summary>
		public bool Apply(Indicator script)
		{
			if (script.LicenseVendor != null && !LicenseServer.Verify(script.LicenseVendor, script.LicenseProduct))
			{
				script.Log(string.Format("{0}: the licence for {1} of {2} was refused; for support write to {3}.", script.Name, script.LicenseProduct, script.LicenseVendor, script.LicenseEmail), LogLevel.Error);
				script.Enter(State.Terminated);
				return false;
			}
			Start(script);
			return true;
		}

		/// <summary>
		/// The part behind the licence check.
		/// </summary>
		public void Start(Indicator script)
		{
			script.Attach(instrument, bars);
			script.Enter(State.Configure);
			script.Enter(State.DataLoaded);
		}

		/// <summary>
		/// Builds bars from the trades, each stamped with its closing time, and feeds them to the script,
		/// in history and from realtimeFrom on in realtime, where each trade also reaches OnMarketData.
		/// </summary>
		public void Play(Indicator script, IEnumerable<MarketDataEventArgs> trades, DateTime realtimeFrom)
		{
			double lastPrice = double.NaN;
			foreach (MarketDataEventArgs trade in trades)
			{
				if (script.State < State.Historical)
					script.Enter(State.Historical);
				if (script.State != State.Realtime && trade.Time >= realtimeFrom)
					script.Enter(State.Realtime);

				DateTime closeTime = trade.Time.Date.AddMinutes(((int)trade.Time.TimeOfDay.TotalMinutes / minutes + 1) * minutes);
				bool isNewBar = bars.Count == 0 || bars[bars.Count - 1].Time != closeTime;
				if (isNewBar && bars.Count > 0 && script.Calculate == Calculate.OnBarClose)
					script.BarUpdate(0, bars.Count - 1, true);
				if (isNewBar)
					bars.Add(new Bar(closeTime));
				bars[bars.Count - 1].Trades.Add(trade);
				if (script.Calculate == Calculate.OnEachTick || (script.Calculate == Calculate.OnPriceChange && (isNewBar || trade.Price != lastPrice)))
					script.BarUpdate(0, bars.Count - 1, isNewBar);
				lastPrice = trade.Price;

				if (script.BarsArray.Count > 1)
				{
					Bar tick = new Bar(trade.Time);
					tick.Trades.Add(trade);
					script.BarsArray[1].Add(tick);
					script.BarUpdate(1, script.BarsArray[1].Count - 1, true);
				}
				if (script.State == State.Realtime)
					script.MarketData(trade);
			}
			if (bars.Count > 0 && script.Calculate == Calculate.OnBarClose)
				script.BarUpdate(0, bars.Count - 1, true);
		}
	}

	/// <summary>
	/// Stand-in for the vendor's licence server, which can't be reached here: it refuses every request.
	/// </summary>
	internal static class LicenseServer
	{
		internal static bool Verify(string vendor, string product)
		{
			return false;
		}
	}
}
