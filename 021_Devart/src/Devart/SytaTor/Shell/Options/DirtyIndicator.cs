namespace Devart.SytaTor.Shell.Options
{
	/// <summary>
	/// The character a document tab shows after the name of a document with unsaved changes; two indicators of one
	/// character are equal.
	/// </summary>
	public sealed class DirtyIndicator
	{
		public DirtyIndicator(char indicator)
		{
			Indicator = indicator;
		}

		public char Indicator { get; }

		public override bool Equals(object obj)
		{
			return obj is DirtyIndicator other && other.Indicator == Indicator;
		}

		public override int GetHashCode()
		{
			return Indicator.GetHashCode();
		}

		public override string ToString()
		{
			return Indicator.ToString();
		}
	}
}
