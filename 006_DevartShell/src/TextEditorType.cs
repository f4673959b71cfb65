namespace Devart.Shell
{
	/// <summary>
	/// The language a text editor highlights.
	/// </summary>
	public enum TextEditorType
	{
		Text,
		XML,
		SQL,

		/// <summary>
		/// An SQL editor placed inside another control (no document around it).
		/// </summary>
		Inplace,

		/// <summary>
		/// An SQL editor placed in a dialog (a filter's expression).
		/// </summary>
		SqlInplaced,

		/// <summary>
		/// A plain text editor (no highlighting): the same as Text.
		/// </summary>
		Plain = Text,

		/// <summary>
		/// The SQL code editor: the same as SQL.
		/// </summary>
		Code = SQL,

		/// <summary>
		/// An SQL editor placed in a dialog (a custom query's text): the same as SQL.
		/// </summary>
		CodeEditor = SQL
	}
}
