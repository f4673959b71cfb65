/*
 * Bit flags for find and replace; CaseSensitive is the only bit.
 */
using System;

namespace Devart.Shell
{
	[Flags]
	public enum FindReplaceOptions
	{
		None = 0,
		CaseSensitive = 1
	}
}
