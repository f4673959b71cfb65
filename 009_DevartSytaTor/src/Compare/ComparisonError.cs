using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// An error of a comparison document in the error list: on one of its objects, or at a place in a script.
	/// </summary>
	public class ComparisonError : Error
	{
		public ComparisonError(IErrorProvider errorProvider, ErrorCategory category, string description, string moniker, IComparisonObject comparisonObject)
			: base(errorProvider, category, description, moniker, TextSpan.Empty)
		{
			ComparisonObject = comparisonObject;
		}

		public ComparisonError(IErrorProvider errorProvider, ErrorCategory category, string description, string moniker, TextSpan span)
			: base(errorProvider, category, description, moniker, span)
		{
		}

		public IComparisonObject ComparisonObject { get; }
	}
}
