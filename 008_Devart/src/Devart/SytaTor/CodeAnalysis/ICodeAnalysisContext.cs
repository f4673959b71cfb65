using System;
using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// Where an analysis reports: the places its rules flag, the syntax errors of the text and the exceptions of the
	/// analyzers.
	/// </summary>
	public interface ICodeAnalysisContext
	{
		void AddAnalysisUnit(ICodeAnalysisRule rule, TextSpan span);

		void AddSyntaxError(string message, TextSpan span);

		void AddException(Exception exception);
	}
}
