using System;
using System.Linq;
using System.Text;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.LanguageService.Lexer;
using Devart.SytaTor.LanguageService.MySql;

namespace Devart.SytaTor.ScriptSupport.MySql
{
	/// <summary>
	/// Versioned comments (/*!50001 ... */, MariaDB's /*M!100100 ... */) are "compiled source": the server runs what they
	/// hold when its version is at least the one written. The compiled text is what the server runs: the content of the
	/// comments the version allows, without their markers; the others left out.
	/// </summary>
	public class MySqlLanguageService : ILanguageService
	{
		public bool IsSourceCompiled(string text, bool ignoreErrors)
		{
			return !string.IsNullOrEmpty(text) && new MySqlLexer().GetTokens(text, ignoreErrors).AsEnumerable().Any(t => t.Type == MySqlTokens.ConditionalCommentStart);
		}

		public string GetCompiledSource(string text, ISqlScriptState state)
		{
			return GetCompiledSource(text, state, true, state?.ServerInformation);
		}

		public string GetCompiledSource(string text, ISqlScriptState state, bool ignoreErrors, IServerInformation serverInformation)
		{
			if (text == null)
				return null;
			serverInformation = serverInformation ?? state?.ServerInformation;
			StringBuilder result = new StringBuilder();
			bool skipping = false;
			foreach (IToken token in new MySqlLexer().GetTokens(text, ignoreErrors).AsEnumerable())
			{
				if (token.Type == MySqlTokens.ConditionalCommentStart)
				{
					skipping = !Allows(token.Text, serverInformation);
					result.Append(' ');
				}
				else if (token.Type == MySqlTokens.ConditionalCommentEnd)
				{
					skipping = false;
					result.Append(' ');
				}
				else if (!skipping)
				{
					result.Append(token.Text);
				}
			}
			return result.ToString();
		}

		/// <summary>
		/// With no server known every comment is run; MariaDB-only comments run on MariaDB alone.
		/// </summary>
		private static bool Allows(string marker, IServerInformation serverInformation)
		{
			if (serverInformation == null)
				return true;
			bool mariaOnly = marker.StartsWith("/*M!", StringComparison.Ordinal);
			if (mariaOnly && !(serverInformation.GetProperty("MySqlServerType") is MySqlServerType type && type == MySqlServerType.MariaDB))
				return false;
			string digits = new string(marker.SkipWhile(c => !char.IsDigit(c)).TakeWhile(char.IsDigit).ToArray());
			int version;
			return digits.Length == 0 || !int.TryParse(digits, out version) || version <= serverInformation.ServerVersionNumber;
		}

		public void CreateEditorSource(Devart.Shell.ICodeEditor editor)
		{
			editor.EditorSource = new MySqlEditorSource(editor);
		}
	}
}
