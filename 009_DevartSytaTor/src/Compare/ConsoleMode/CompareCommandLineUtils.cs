using Devart.Shell;

namespace Devart.SytaTor.Compare.ConsoleMode
{
	/// <summary>
	/// Helpers of the comparison command-line editor.
	/// </summary>
	public static class CompareCommandLineUtils
	{
		/// <summary>
		/// What the options of the command line are edited for: a comparison of its kind between its two sides.
		/// </summary>
		public static object GetContext(IIocContainer container, CompareCommandLineParameters parameters, bool isComparisonOption)
		{
			IStorageComparison comparison = parameters.ComparisonType == ComparisonType.Schema ? (IStorageComparison)container.Resolve<ISchemaComparison>() : container.Resolve<IDataComparison>();
			comparison.SourceProvider = parameters.SourceProvider;
			comparison.TargetProvider = parameters.TargetProvider;
			return comparison;
		}
	}
}
