/*
 * The fixed Guid for SqlSearch among the ToolWindows ids.
 */
using System;

namespace Devart.Shell
{
	public static partial class ToolWindows
	{
		public static readonly Guid SqlSearch = new Guid("B40D5583-8019-491C-B9F3-C558019EA512");
	}
}
