// Stand-in for the UI toolkit's brushes and text alignment, which do not run here: a brush is only its
// name, and just the brushes and alignment that the scripts use are defined.
namespace System.Windows.Media
{
	public class Brush
	{
		internal Brush(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}

	public static class Brushes
	{
		public static readonly Brush Gray			= new Brush("Gray");
		public static readonly Brush Blue			= new Brush("Blue");
		public static readonly Brush Maroon			= new Brush("Maroon");
		public static readonly Brush Green			= new Brush("Green");
		public static readonly Brush Red			= new Brush("Red");
		public static readonly Brush Tan			= new Brush("Tan");
		public static readonly Brush White			= new Brush("White");
		public static readonly Brush Transparent	= new Brush("Transparent");
		public static readonly Brush DodgerBlue		= new Brush("DodgerBlue");
		public static readonly Brush DarkGray		= new Brush("DarkGray");
	}
}

namespace System.Windows
{
	public enum TextAlignment
	{
		Center
	}
}
