using System.Drawing;

namespace Devart.Shell
{
	/// <summary>
	/// A document holding a SQL code editor: its selection, the text between two positions, and the statement at a
	/// position (zero-based column and line).
	/// </summary>
	public interface ICodeEditorHost
	{
		TextSpan Selection { get; }

		string GetSpanText(Point start, Point end);

		string GetStatementByPosition(Point position);
	}
}
