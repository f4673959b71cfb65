/*
 * The fixed Guid for FindInvalidObjects among the ToolWindows ids.
 */
using System;

namespace Devart.Shell
{
	public static partial class ToolWindows
	{
		public static readonly Guid FindInvalidObjects = new Guid("613C2FBF-E7E2-4D3D-92FF-EB3A403AFF41");
	}
}
