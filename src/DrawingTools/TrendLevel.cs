/*
 * Declares TrendLevel as a subclass of PriceLevel that adds no members.
 */
namespace NinjaTrader.NinjaScript.DrawingTools
{
	public class TrendLevel : PriceLevel
	{
	}
}
