/*
 * Plots each bar's volume as a bar plot above a zero line, and the Hosted accessor lets other
 * indicators read it on their own bars, as MelneVex does for its 15-bar average.
 */
using System.Windows.Media;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators
{
	public class VOL : Indicator
	{
		protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description					= Custom.Resource.NinjaScriptIndicatorDescriptionVOL;
				Name						= Custom.Resource.NinjaScriptIndicatorNameVOL;
				BarsRequiredToPlot			= 0;
				Calculate					= Calculate.OnEachTick;
				DrawOnPricePanel			= false;
				IsSuspendedWhileInactive	= true;
				AddPlot(new Stroke(Brushes.DodgerBlue, 2), PlotStyle.Bar, Custom.Resource.VOLVolume);
				
				AddLine(Brushes.DarkGray, 0, Custom.Resource.NinjaScriptIndicatorZeroLine);
			}
			else if (State == State.Realtime)
			{
				// In realtime, OnPriceChange calculation is reported both as a fixed bottom-right
				// chart text and as an error log entry.
				if (Calculate == Calculate.OnPriceChange)
				{
					Draw.TextFixed(this, "NinjaScriptInfo", string.Format(Custom.Resource.NinjaScriptOnPriceChangeError, Name), TextPosition.BottomRight);
					Log(string.Format(Custom.Resource.NinjaScriptOnPriceChangeError, Name), LogLevel.Error);
				}				
			}
		}
	
		protected override void OnBarUpdate()
		{
			// Cryptocurrency volume goes through Core.Globals.ToCryptocurrencyVolume; every other
			// instrument type plots the raw Volume.
			Value[0] = Instrument.MasterInstrument.InstrumentType == Cbi.InstrumentType.Cryptocurrency ? Core.Globals.ToCryptocurrencyVolume((long)Volume[0]) : Volume[0];
		}
	}

	public partial class Indicator
	{
		/// <summary>
		/// The caller's own VOL, run on the caller's bars.
		/// </summary>
		public VOL VOL()
		{
			return Hosted<VOL>();
		}
	}
}
