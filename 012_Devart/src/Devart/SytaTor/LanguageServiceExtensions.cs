using System;
using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// What a language service does for a code editor.
	/// </summary>
	public static class LanguageServiceExtensions
	{
		/// <summary>
		/// The editors the text editor service makes come with their language source; one without it cannot take the
		/// language's services.
		/// </summary>
		public static void CreateEditorSource(this ILanguageService languageService, ICodeEditor editor)
		{
			if (editor.EditorSource == null)
				throw new NotSupportedException("The text editor has no language source.");
		}
	}
}
