using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// An error a rule found.
	/// </summary>
	public interface ICodeAnalysisError : IError
	{
		ICodeAnalysisRule Rule { get; }
	}
}
