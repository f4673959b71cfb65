using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A text editor control: its marks and its caret (X the column, Y the line, from 0).
	/// </summary>
	public interface ITextEditor
	{
		ITextMarkerCollection Markers { get; }

		Point CaretPosition { get; set; }
	}
}
