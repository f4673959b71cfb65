using System;

namespace Devart.Shell
{
	/// <summary>
	/// The find and replace operations a search target supports.
	/// </summary>
	[Flags]
	public enum FindReplaceOperations
	{
		None = 0,
		Find = 1,
		FindAll = 2,
		MarkAll = 4,
		Replace = 8,
		ReplaceAll = 16
	}
}
