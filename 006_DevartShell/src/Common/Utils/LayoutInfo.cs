using System;

namespace Devart.Shell.Common.Utils
{
	/// <summary>
	/// How a dialog lays itself out and what of its placement it keeps.
	/// </summary>
	[Flags]
	public enum LayoutInfo
	{
		None = 0,
		/// <summary>
		/// A comparison dialog that checks its source and target panel and its comparison options: it lays out as
		/// a plain dialog.
		/// </summary>
		CheckSourceTargetControl = 128,
		CheckCompareOptions = 256,
		Location = 1,
		Size = 2,
		State = 4,
		Resizable = 8,
		MoveWithParent = 16,
		RemoveCancelButton = 32,
		MaximizeHeight = 64,
		/// <summary>
		/// A dialog whose controls stretch to its right edge as it is resized; its place and size are kept.
		/// </summary>
		TopLeftControlRightResizeRight = Location | Size | Resizable
	}
}
