using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scripts.Tests
{
	public class MelneVexTests
	{
		private static readonly DateTime Open = VolTests.Open;

		/// <summary>
		/// 20 quiet bars, then the given ones.
		/// </summary>
		private static List<MarketDataEventArgs> AfterQuietBars(int side, params long[] volumes)
		{
			// The 20 quiet bars take prices 100 to 119, so the given volumes start at bar 20,
			// price 120, which closes at 09:51.
			return VolTests.Trades(side, Enumerable.Repeat(100L, 20).Concat(volumes).ToArray());
		}

		/// <summary>
		/// Runs the script behind its licence check, as the chart does once a licence is granted.
		/// </summary>
		private static MelneVex Run(MelneVex script, IEnumerable<MarketDataEventArgs> trades, DateTime realtimeFrom = default(DateTime))
		{
			Chart chart = new Chart(InstrumentType.Future, 1);
			// Start skips Apply's licence check, which refuses every script here.
			chart.Start(script);
			chart.Play(script, trades, realtimeFrom == default(DateTime) ? DateTime.MaxValue : realtimeFrom);
			return script;
		}

		[Fact]
		public void LicenceIsRefused()
		{
			MelneVex script = new MelneVex();
			Assert.False(new Chart(InstrumentType.Future, 1).Apply(script));
			Assert.Equal(State.Terminated, script.State);
			// Start never ran, so no bars were attached.
			Assert.Empty(script.BarsArray);
		}

		[Fact]
		public void HighAndExtremeVolumeBarsArePainted()
		{
			// At bar 16 the average reaches back to bar 2, before VOL is first called at bar 10; the
			// current bar counts once in it.
			MelneVex script = Run(new MelneVex(), VolTests.Trades(0, Enumerable.Repeat(100L, 16).Concat(new long[] { 240, 600, 100 }).ToArray()));

			Brush[] expected = Enumerable.Repeat<Brush>(null, 16).Concat(new[] { Brushes.Blue, Brushes.Maroon, null }).ToArray();
			Assert.Equal(expected, Enumerable.Range(0, 19).Select(script.BarBrushes.GetValueAt));
		}

		[Fact]
		public void ZoneOfMoreThanTwoBarsDrawsItsBoxAndDelta()
		{
			List<MarketDataEventArgs> trades = AfterQuietBars(0, 2000, 1500, 1500, 100);
			// This is bar 20's close time; its trade is at 09:50:10.
			DateTime start = Open.AddMinutes(21);
			MelneVex extended = Run(new MelneVex { VolumeBoxOpacity = 30 }, trades);

			Rectangle box = (Rectangle)extended.DrawObjects["BarIs20"];
			// The box spans prices 122 to 120, the trades of bars 20 to 22, and reaches 24 hours
			// past its start; the delta text sits midway, at 121.
			Assert.Equal(new object[] { start, 122.0, start.AddHours(24), 120.0, 30 }, new object[] { box.StartTime, box.StartY, box.EndTime, box.EndY, box.AreaOpacity });
			Text delta = (Text)extended.DrawObjects["DeltaIs20"];
			Assert.Equal(new object[] { start, 121.0 }, new object[] { delta.Time, delta.Y });
			// Unextended, the box ends at 09:54, the close of bar 23, the first bar after the high
			// volumes.
			Assert.Equal(Open.AddMinutes(24), ((Rectangle)Run(new MelneVex { ExtendHighVolumeBox = false }, trades).DrawObjects["BarIs20"]).EndTime);
			Assert.Equal(new[] { "DeltaIs20" }, Run(new MelneVex { DisplayVolumeBox = false }, trades).DrawObjects.Keys);
			// With only two high-volume bars there is no zone and so no drawings.
			Assert.Empty(Run(new MelneVex(), AfterQuietBars(0, 2000, 1500, 100, 100)).DrawObjects);
		}

		[Fact]
		public void ZoneDeltaColoursTheBox()
		{
			// In history the script's own tallies of the 1-tick series count ask-side volume positive.
			foreach (Tuple<int, string, Brush> zone in new[] { Tuple.Create(-1, "-3100", Brushes.Red), Tuple.Create(1, "3100", Brushes.Green), Tuple.Create(0, "0", Brushes.Tan) })
			{
				MelneVex script = Run(new MelneVex(), AfterQuietBars(zone.Item1, 2000, 1500, 1500, 100));
				// Side 0 trades fall between bid and ask, so they count on neither side: the delta
				// is 0 and the brush is tan.
				Assert.Equal(zone.Item2, ((Text)script.DrawObjects["DeltaIs20"]).DisplayText);
				Assert.Same(zone.Item3, ((Rectangle)script.DrawObjects["BarIs20"]).AreaBrush);
			}

			// In realtime the order-flow indicator's delta counts ask-side volume positive.
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			// Console.Out is process-wide, which is why the assembly switches off parallel tests.
			Console.SetOut(output);
			// Realtime starts at 09:50, just before bar 20's trade, so the zone's trades reach
			// OnMarketData.
			MelneVex live = Run(new MelneVex(), AfterQuietBars(-1, 2000, 1500, 1500, 100), Open.AddMinutes(20));
			Console.SetOut(console);
			Assert.Contains("Delta Net: -3100", output.ToString());
			Assert.Same(Brushes.Red, ((Rectangle)live.DrawObjects["BarIs20"]).AreaBrush);
		}

		[Fact]
		public void SettingsSurviveSavingAndAreHeldAtTheirFloors()
		{
			MelneVex saved = new MelneVex { Volume4Color = Brushes.White, Volume5Color = Brushes.Gray, BidRectangleColor = Brushes.DodgerBlue, AskRectangleColor = Brushes.DarkGray, NeutralDeltaColor = Brushes.Transparent };
			// Brush has no Equals override, so the check below needs the very same instances from
			// Brushes back.
			MelneVex loaded = new MelneVex { pVolume4ColorSerialize = saved.pVolume4ColorSerialize, pVolume5ColorSerialize = saved.pVolume5ColorSerialize, pBidRectangleColorSerialize = saved.pBidRectangleColorSerialize,
				pAskRectangleColorSerialize = saved.pAskRectangleColorSerialize, pNeutralDeltaColorSerialize = saved.pNeutralDeltaColorSerialize };
			Assert.Equal(new[] { Brushes.White, Brushes.Gray, Brushes.DodgerBlue, Brushes.DarkGray, Brushes.Transparent },
				new[] { loaded.Volume4Color, loaded.Volume5Color, loaded.BidRectangleColor, loaded.AskRectangleColor, loaded.NeutralDeltaColor });

			// The floors are 0.01 for the two volume settings and 1 for the hours ahead and the
			// opacity.
			MelneVex floored = new MelneVex { Volume44 = 0, Volume55 = -1, HighVolumeHoursAhead = 0, VolumeBoxOpacity = -5 };
			Assert.Equal(new[] { 0.01, 0.01, 1, 1 }, new double[] { floored.Volume44, floored.Volume55, floored.HighVolumeHoursAhead, floored.VolumeBoxOpacity });
		}
	}
}
