using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How the values of a source column convert to a target column's type.
	/// </summary>
	[Flags]
	public enum ConversionFlags
	{
		None = 0,
		/// <summary>The values do not convert.</summary>
		Disallow = 1,
		/// <summary>The values change as they convert.</summary>
		Change = 2
	}
}
