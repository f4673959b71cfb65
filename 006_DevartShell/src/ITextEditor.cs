using System;
using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A text editor control, the view control of a text document: its text, whether it was edited, and edits of a range
	/// (X the column, Y the line, from 0).
	/// </summary>
	public interface ITextEditor : IDocumentViewControl
	{
		string Text { get; set; }

		bool Modified { get; set; }

		bool IsEmpty { get; }

		event EventHandler<TextChangedEventArgs> TextChanged;

		void ReplaceText(Point start, Point end, string text);

		ITextMarkerCollection Markers { get; }

		Point CaretPosition { get; set; }

		string SelectedText { get; }

		/// <summary>
		/// A client point of the text position (column, line).
		/// </summary>
		Point PosToClient(int column, int line);

		/// <summary>
		/// Sets one of the editor's options by name (GutterVisible, ShowLineNumbers, WordWrap...).
		/// </summary>
		void SetProperty(string name, object value);

		Core.Interfaces.Services.Command.CommandStatus InvokeCommand(Core.Interfaces.Services.Command.ICommand command, object instance);

		event EventHandler<TextMouseEventArgs> MouseAction;

		event System.Windows.Forms.KeyEventHandler KeyUp;

		event System.Windows.Forms.KeyEventHandler KeyDown;
	}
}
