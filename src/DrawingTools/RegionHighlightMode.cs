/*
 * Internal enum choosing between time-based and price-based region highlighting.
 */
namespace NinjaTrader.NinjaScript.DrawingTools
{
	internal enum RegionHighlightMode
	{
		Time,
		Price
	}
}
