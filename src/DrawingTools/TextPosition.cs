using System.ComponentModel;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	/// <summary>
	/// Represents the anchor location for a <see cref="NinjaTrader.NinjaScript.DrawingTools.TextFixed">NinjaTrader.NinjaScript.DrawingTools.TextFixed</see> object.
	/// <see href="https://ninjatrader.com/support/helpGuides/nt8/?FixedTexts.htm" target="_blank" rel="noopener">Documentation on Fixed Texts</see>
	/// </summary>
	[TypeConverter("NinjaTrader.Custom.ResourceEnumConverter")]
	public enum TextPosition
	{
		///<summary>
		/// The text is anchored to the bottom left corner of the chart display area.
		///</summary>
		BottomLeft,

		///<summary>
		/// The text is anchored to the bottom right corner of the chart display area.
		///</summary>
		BottomRight,

		///<summary>
		/// The text is anchored to the center of the chart display area.
		///</summary>
		Center,

		///<summary>
		/// The text is anchored to the top left corner of the chart display area.
		///</summary>
		TopLeft,

		///<summary>
		/// The text is anchored to the top right corner of the chart display area.
		///</summary>
		TopRight
	}
}
