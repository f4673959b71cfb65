using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// A rule as its errors show it: id, message, severity and help link.
	/// </summary>
	public interface ICodeAnalysisRule
	{
		string Id { get; }

		string Message { get; }

		ErrorCategory Status { get; }

		string HelpLink { get; }
	}
}
