// Stand-ins for the DevExpress.XtraEditors.Controls event arguments, handlers and enums of the popup and button
// editors (DevExpress WinForms is not served).
using System;
using System.ComponentModel;

namespace DevExpress.XtraEditors.Controls
{
	public enum TextEditStyles
	{
		Standard,
		DisableTextEditor,
		HideTextEditor
	}

	/// <summary>A button's kind. Plus is 4: the link wizard's page names its new-repository button by that number.</summary>
	public enum ButtonPredefines
	{
		Glyph,
		Ellipsis,
		Close,
		Right,
		Plus,
		Up,
		Down,
		OK,
		Left,
		Minus,
		Redo,
		Undo,
		Delete,
		Search,
		Clear,
		Separator,
		Combo,
		SpinUp,
		SpinDown,
		SpinRight,
		SpinLeft,
		DropDown,
		OpenFile
	}

	public enum BlobCloseButtonStyle
	{
		None,
		Caption,
		Glyph
	}

	public class QueryResultValueEventArgs : EventArgs
	{
		public object Value { get; set; }
	}

	public delegate void QueryResultValueEventHandler(object sender, QueryResultValueEventArgs e);

	public class CustomDisplayTextEventArgs : EventArgs
	{
		public CustomDisplayTextEventArgs(object value, string displayText)
		{
			Value = value;
			DisplayText = displayText;
		}

		public object Value { get; }

		public string DisplayText { get; set; }
	}

	public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

	public class ProcessNewValueEventArgs : EventArgs
	{
		public ProcessNewValueEventArgs(object displayValue)
		{
			DisplayValue = displayValue;
		}

		public object DisplayValue { get; set; }

		public bool Handled { get; set; }
	}

	public delegate void ProcessNewValueEventHandler(object sender, ProcessNewValueEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button)
		{
			Button = button;
		}

		public EditorButton Button { get; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ChangingEventArgs : CancelEventArgs
	{
		public ChangingEventArgs(object oldValue, object newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}

		public object OldValue { get; }

		public object NewValue { get; set; }
	}

	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);
}

namespace DevExpress.XtraEditors
{
	public enum PopupCloseMode
	{
		Normal,
		Cancel,
		Immediate,
		ButtonClick,
		CloseUpKey
	}
}
