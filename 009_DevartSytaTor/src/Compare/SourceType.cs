using System;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// Which side of a comparison a check takes: the source, the target or both.
	/// </summary>
	[Flags]
	public enum SourceType
	{
		Source = 1,
		Target = 2,
		Both = Source | Target
	}
}
