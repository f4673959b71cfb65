using System;

namespace Devart.SytaTor.UI.CommandLineSettingsEditor.ViewModels
{
	/// <summary>
	/// An item of an attribute's list: the value stored (Key) and the text shown (Value; the key's name for an item given no text).
	/// </summary>
	public class SourceItem
	{
		public object Key { get; set; }

		public string Value { get; set; }

		public override string ToString()
		{
			return Value ?? Convert.ToString(Key);
		}
	}
}
