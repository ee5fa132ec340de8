// Stand-in for the platform's order-flow cumulative delta indicator: a small working one for the BidAsk
// type and the Bar period, computed from the trades of each bar of its caller's chart that its caller has
// brought in through Update on the 1-tick series.
using System.Collections.Generic;
using NinjaTrader.Data;

namespace NinjaTrader.NinjaScript.Indicators
{
	public enum CumulativeDeltaType
	{
		BidAsk
	}

	public enum CumulativeDeltaPeriod
	{
		Bar
	}

	/// <summary>
	/// Each bar starts from zero (DeltaOpen) and closes at its volume traded at or above the ask less its
	/// volume traded at or below the bid (DeltaClose), counting trades of at least SizeFilter that Update
	/// has counted.
	/// </summary>
	public class OrderFlowCumulativeDelta : Indicator
	{
		private readonly Series<double> deltaOpen;
		private readonly Series<double> deltaClose;
		private readonly HashSet<MarketDataEventArgs> counted = new HashSet<MarketDataEventArgs>();
		private int barsCounted;
		internal int SizeFilter;

		public OrderFlowCumulativeDelta()
		{
			deltaOpen	= new Series<double>(() => CurrentBars[0]);
			deltaClose	= new Series<double>(() => CurrentBars[0]);
		}

		public Series<double> DeltaOpen { get { Synchronize(); return deltaOpen; } }
		public Series<double> DeltaClose { get { Synchronize(); return deltaClose; } }

		/// <summary>
		/// Counts the trades of the given series' bars up to index.
		/// </summary>
		public void Update(int index, int series)
		{
			for (; barsCounted <= index; barsCounted++)
				counted.UnionWith(BarsArray[series][barsCounted].Trades);
		}

		protected override void OnBarUpdate()
		{
			long delta = 0;
			foreach (MarketDataEventArgs trade in BarsArray[0][CurrentBar].Trades)
			{
				if (trade.Volume < SizeFilter || !counted.Contains(trade))
					continue;
				if (trade.Price >= trade.Ask)
					delta += trade.Volume;
				else if (trade.Price <= trade.Bid)
					delta -= trade.Volume;
			}
			deltaOpen[0]	= 0;
			deltaClose[0]	= delta;
		}
	}

	public partial class Indicator
	{
		public OrderFlowCumulativeDelta OrderFlowCumulativeDelta(CumulativeDeltaType deltaType, CumulativeDeltaPeriod period, int sizeFilter)
		{
			return Hosted<OrderFlowCumulativeDelta>(delta => delta.SizeFilter = sizeFilter);
		}
	}
}
