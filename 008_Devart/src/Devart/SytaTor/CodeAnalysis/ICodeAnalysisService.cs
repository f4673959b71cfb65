using Devart.Shell;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// Analyzes the script of a document and reports what it finds to the error list.
	/// </summary>
	public interface ICodeAnalysisService
	{
		void AnalyzeDocument(IDocument document);
	}
}
