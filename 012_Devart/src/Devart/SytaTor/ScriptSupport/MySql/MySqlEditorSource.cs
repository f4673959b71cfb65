using Devart.Shell;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// A code editor's text to the MySQL language service: the tokens of the editor's text as it is now, what the lexer
	/// could not read (an unclosed comment or string) among them as error tokens, which the code analysis reports. Its
	/// moniker names the language settings the editor follows.
	/// </summary>
	public class MySqlEditorSource : IDbEditorSource, Devart.Shell.LanguageService.IEditorSource, Devart.Shell.LanguageService.IIdentifiedByMoniker
	{
		private readonly ITextEditor editor;

		public MySqlEditorSource(ITextEditor editor)
		{
			this.editor = editor;
		}

		public string Moniker { get; set; }

		public ISqlTokenSource GetTokenSource()
		{
			return new MySqlLexer().GetTokens(editor.Text);
		}
	}
}
