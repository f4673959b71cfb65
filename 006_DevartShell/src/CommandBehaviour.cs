using System;

namespace Devart.Shell
{
	/// <summary>
	/// Values are distinct bits, so behaviours combine, e.g. DefaultDisabled | DynamicText is 9.
	/// </summary>
	[Flags]
	public enum CommandBehaviour
	{
		/// <summary>
		/// Zero means no flag set: enabled, visible, unchecked, static text and image.
		/// </summary>
		None = 0,
		/// <summary>
		/// By default a command is disabled.
		/// </summary>
		DefaultDisabled = 1,
		/// <summary>
		/// By default a command is invisible.
		/// </summary>
		DefaultInvisible = 2,
		/// <summary>
		/// By default a command is checked.
		/// </summary>
		DefaultChecked = 4,
		/// <summary>
		/// Command text is dynamic.
		/// </summary>
		DynamicText = 8,
		/// <summary>
		/// Command type is list.
		/// </summary>
		List = 16,
		/// <summary>
		/// Command picture is dynamic.
		/// </summary>
		DynamicImage = 32,
		Document = 64,
		ShowText = 128,
		ShowOnlyMenuText = 256,
		Toggle = 512,
		Dynamic = 1024,
		AlwaysVisible = 2048,
		Type = 4096,
		HandleDialogKey = 8192,
		Status = 16384,
		HideCommandBarOnExec = 32768,
		ShowAtTop = 65536,
		Checked = 131072,
		DropDown = 262144,
		Pressable = 524288,
	}
}
