namespace NinjaTrader.Custom
{
	/// <summary>
	/// The project's display strings, looked up by name.
	/// </summary>
	public static class Resource
	{
		public const string NinjaScriptIndicatorDescriptionVOL	= "Shows the volume of each bar as a histogram.";
		public const string NinjaScriptIndicatorNameVOL			= "VOL";
		public const string VOLVolume							= "Volume";
		public const string NinjaScriptIndicatorZeroLine		= "Zero line";
		/// <summary>
		/// The realtime warning test expects the script's name in the formatted text, so {0} has to
		/// stay.
		/// </summary>
		public const string NinjaScriptOnPriceChangeError		= "{0}: with Calculate set to OnPriceChange, volume traded at an unchanged price is missed; use OnEachTick or OnBarClose.";
	}
}
