/*
 * Fixed English texts for the code analysis: the Analyze command and its tooltip, progress and
 * completion messages, a user-settings caption, and three severity words for the rule profile
 * dialog.
 */
namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// Texts of the code analysis.
	/// </summary>
	internal static class CodeAnalysisSR
	{
		public static string AnalyzeCmdText
		{
			get { return "Analyze Code"; }
		}

		public static string AnalyzeCmdToolTip
		{
			get { return "Analyze the code of the document"; }
		}

		public static string AnalyzeCompleteOutputMessage
		{
			get { return "Code analysis complete."; }
		}

		public static string AnalyzeTextMessage
		{
			get { return "Analyzing the code..."; }
		}

		/// <summary>
		/// The progress texts end in an ellipsis, and the completion message ends in a period.
		/// </summary>
		public static string BuildSyntaxTree
		{
			get { return "Building the syntax tree..."; }
		}

		public static string PreparingAnalysis
		{
			get { return "Preparing the analysis..."; }
		}

		public static string UserSettings_CodeAnalysisCaption
		{
			get { return "Code Analysis"; }
		}

		/// <summary>
		/// The severity words Error, Hint and Warning, as the dialog shows them.
		/// </summary>
		public static string EditRuleProfileDialog_Error
		{
			get { return "Error"; }
		}

		public static string EditRuleProfileDialog_Hint
		{
			get { return "Hint"; }
		}

		public static string EditRuleProfileDialog_Warning
		{
			get { return "Warning"; }
		}
	}
}
