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
	}
}
