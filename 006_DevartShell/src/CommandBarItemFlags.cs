/*
 * Bit flags for a command bar item; BeginGroup is its only bit.
 */
using System;

namespace Devart.Shell
{
	[Flags]
	public enum CommandBarItemFlags
	{
		None = 0,
		BeginGroup = 1
	}
}
