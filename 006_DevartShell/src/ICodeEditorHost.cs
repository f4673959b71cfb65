using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A document holding a SQL code editor: its selection and caret, the text between two positions, the statement at a
	/// position (zero-based column and line), and replacing the text between two positions where it can.
	/// </summary>
	public interface ICodeEditorHost
	{
		TextSpan Selection { get; }

		string GetSpanText(Point start, Point end);

		string GetStatementByPosition(Point position);

		Point CaretPosition { get; }

		bool CanReplaceText { get; }

		void ReplaceText(Point start, Point end, string text);
	}
}
