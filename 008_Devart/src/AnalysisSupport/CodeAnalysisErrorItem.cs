/*
 * Builds an error-list entry that keeps the rule which fired, taking its category and message from
 * the rule's Status and Message.
 */
using Devart.SytaTor.CodeAnalysis;
using Devart.Shell;
using Devart.Shell.Common;

namespace AnalysisSupport
{
	internal class CodeAnalysisErrorItem : HtmlError, ICodeAnalysisError, IHtmlError, IError
	{
		private readonly ICodeAnalysisRule rule;

		public ICodeAnalysisRule Rule => rule;

		public CodeAnalysisErrorItem(IErrorProvider errorProvider, ICodeAnalysisRule rule, string moniker, TextSpan span)
			: base(errorProvider, rule.Status, rule.Message, moniker, span)
		{
			this.rule = rule;
			string helpLink = rule.HelpLink;
			// With a help link, the HTML description shows the rule Id as a link before the
			// message; otherwise the base description is kept.
			if (!string.IsNullOrEmpty(helpLink))
			{
				base.HtmlDescription = "<href=" + helpLink + ">" + rule.Id + "</href>: " + rule.Message;
			}
		}
	}
}
