/*
 * Collects the code analysis results for one document and publishes them to the shell's error list
 * and output window. Calls must come in order: BeforeAnalysis starts a fresh error batch and
 * clears the document's old entries. AddAnalysisUnit and AddSyntaxError then add errors and
 * markers. AfterAnalysis publishes the batch, shows a window and then rethrows any exceptions that
 * were collected. The errors list exists only between BeforeAnalysis and AfterAnalysis, so adding
 * an error outside that window finds it null.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.CodeAnalysis;
using Devart.Shell;
using Devart.Shell.Common;

namespace AnalysisSupport
{
	internal class CodeAnalysisContext : ICodeAnalysisContext
	{
        private readonly IDocument document;
        private readonly IErrorProvider errorProvider;
        private readonly IErrorMarkerProvider markerProvider;
        private readonly bool isZeroBased;
        private List<IError> errors;
		private readonly List<Exception> exceptions = new List<Exception>();

		public CodeAnalysisContext(IDocument document)
		{
			this.document = document;
			errorProvider = this.document as IErrorProvider;
			markerProvider = this.document as IErrorMarkerProvider;
            ITextNavigable navigable = ServiceManager.ErrorList as ITextNavigable;
			// When the error list is not zero-based, or is not an ITextNavigable, AdjustSpan
			// shifts every span before it is reported.
			isZeroBased = navigable != null && navigable.IsZeroBased;
		}

		public void BeforeAnalysis()
		{
			errors = new List<IError>();
			exceptions.Clear();
			ServiceManager.ErrorList.RemoveErrors(document.Moniker);
		}

		public void AddAnalysisUnit(ICodeAnalysisRule rule, TextSpan span)
		{
			AddRuleError(rule, span);
		}

		public void AfterAnalysis()
		{
			try
			{
				ServiceManager.ErrorList.Add(errors);
			}
			finally
			{
				// Cleared in finally, so the batch ends even if Add throws, and the next run needs
				// BeforeAnalysis again.
				errors = null;
			}
			ServiceManager.Output.OutputString("General", document.Moniker + ": " + CodeAnalysisSR.AnalyzeCompleteOutputMessage, false);
			// The error list is shown if any errors remain for this document; otherwise the output
			// window is shown.
			if (ServiceManager.ErrorList.HasErrors(document.Moniker))
			{
				ServiceManager.ErrorList.Window?.ShowNoActivate();
			}
			else
			{
                IWindow outputWindow = ServiceManager.Windows?.FindToolWindow(ToolWindows.Output);
				outputWindow?.ShowNoActivate();
			}
			// Collected exceptions are thrown only after the results are published, so the
			// findings still appear, and all of them are wrapped together in one
			// AggregateException.
			if (exceptions.Count > 0)
			{
				throw new CodeAnalysisException("Some errors occurred during the code analysis.", new AggregateException(exceptions));
			}
		}

		public void AddSyntaxError(string message, TextSpan span)
		{
			AddError(new HtmlError(errorProvider, ErrorCategory.SyntaxError, message, document.Moniker, AdjustSpan(span)));
		}

		public void AddException(Exception exception)
		{
			exceptions.Add(exception);
		}

		private void AddRuleError(ICodeAnalysisRule rule, TextSpan span)
		{
			CodeAnalysisErrorItem errorItem = new CodeAnalysisErrorItem(errorProvider, rule, document.Moniker, AdjustSpan(span));
			AddError(errorItem);
			string text = $"{errorItem.Moniker}: {errorItem.Category.GetDisplayText()} ({errorItem.Line}, {errorItem.Column}): {errorItem.Rule}: {errorItem.Rule.Message}";
			ServiceManager.Output.OutputErrorString("General", text, errorItem);
		}

		private void AddError(IError error)
		{
			errors.Add(error);
            markerProvider?.CreateErrorMarker(error);
        }

		private TextSpan AdjustSpan(TextSpan span)
		{
			if (!isZeroBased)
			{
				// This changes the span by Shift(1, 1) so that it matches the error list's
				// non-zero-based positions.
				return span.Shift(1, 1);
			}
			return span;
		}
	}
}
