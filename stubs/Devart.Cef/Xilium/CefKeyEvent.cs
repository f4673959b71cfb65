// Stand-in for Xilium.CefGlue.CefKeyEvent, CefKeyEventType and CefEventFlags (Xilium.CefGlue, the Chromium binding
// under the embedded browser, is not served): a key event with its modifiers.
using System;

namespace Xilium.CefGlue
{
	public sealed class CefKeyEvent
	{
		public CefKeyEventType EventType { get; set; }

		public CefEventFlags Modifiers { get; set; }

		public int WindowsKeyCode { get; set; }

		public int NativeKeyCode { get; set; }
	}

	public enum CefKeyEventType
	{
		RawKeyDown,
		KeyDown,
		KeyUp,
		Char
	}

	[Flags]
	public enum CefEventFlags
	{
		None = 0,
		CapsLockOn = 1,
		ShiftDown = 2,
		ControlDown = 4,
		AltDown = 8
	}
}
