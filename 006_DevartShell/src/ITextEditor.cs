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
		/// The selected text's span; empty (at the caret) when nothing is selected.
		/// </summary>
		TextSpan Selection { get; }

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

		/// <summary>
		/// The number of lines of the text.
		/// </summary>
		int LinesCount { get; }

		/// <summary>
		/// The range, position and page of the vertical (vertical true: in lines) or horizontal (in columns) scroll.
		/// </summary>
		void GetScrollInfo(bool vertical, out int minimum, out int maximum, out int position, out int pageSize);

		/// <summary>
		/// Scrolls the text so the line (vertical) or column given is the first shown.
		/// </summary>
		void SetScrollPosition(bool vertical, int position);

		/// <summary>
		/// Whether the text can be changed by the user.
		/// </summary>
		bool ReadOnly { get; set; }

		/// <summary>
		/// The screen point of a column of a line.
		/// </summary>
		Point TextToScreen(int column, int line);
	}
}
