// Stand-in for the platform's drawing tools: each Draw method keeps what it was given in a drawing object
// under its tag in the calling script's DrawObjects, replacing an earlier one with that tag; nothing is
// rendered.
using System;
using System.Windows;
using System.Windows.Media;
using NinjaTrader.Gui.Tools;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript.DrawingTools
{
	/// <summary>
	/// isAutoScale, and Text's yPixelOffset, font and alignment, are dropped here; the platform's
	/// drawing objects keep them.
	/// </summary>
	public static class Draw
	{
		public static Rectangle Rectangle(Indicator owner, string tag, bool isAutoScale, DateTime startTime, double startY, DateTime endTime, double endY, Brush brush, Brush areaBrush, int areaOpacity)
		{
			return Keep(owner, tag, new Rectangle { StartTime = startTime, StartY = startY, EndTime = endTime, EndY = endY, OutlineBrush = brush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static Text Text(Indicator owner, string tag, bool isAutoScale, string text, DateTime time, double y, int yPixelOffset, Brush textBrush, SimpleFont font, TextAlignment alignment, Brush outlineBrush, Brush areaBrush, int areaOpacity)
		{
			return Keep(owner, tag, new Text { DisplayText = text, Time = time, Y = y, TextBrush = textBrush, OutlineBrush = outlineBrush, AreaBrush = areaBrush, AreaOpacity = areaOpacity });
		}

		public static TextFixed TextFixed(Indicator owner, string tag, string text, TextPosition textPosition)
		{
			return Keep(owner, tag, new TextFixed { DisplayText = text, TextPosition = textPosition });
		}

		private static T Keep<T>(Indicator owner, string tag, T drawing)
		{
			owner.DrawObjects[tag] = drawing;
			return drawing;
		}
	}

	public class Rectangle
	{
		public DateTime StartTime { get; set; }
		public double StartY { get; set; }
		public DateTime EndTime { get; set; }
		public double EndY { get; set; }
		public Brush OutlineBrush { get; set; }
		public Brush AreaBrush { get; set; }
		public int AreaOpacity { get; set; }
	}

	public class Text
	{
		public string DisplayText { get; set; }
		public DateTime Time { get; set; }
		public double Y { get; set; }
		public Brush TextBrush { get; set; }
		public Brush OutlineBrush { get; set; }
		public Brush AreaBrush { get; set; }
		public int AreaOpacity { get; set; }
	}

	public class TextFixed
	{
		public string DisplayText { get; set; }
		public TextPosition TextPosition { get; set; }
	}

	public class PriceLevel
	{
	}
}
