namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// The groups the rules are shown in.
	/// </summary>
	public enum CodeAnalysisRuleGroup
	{
		BestPractice,
		Deprecated,
		Execution,
		Naming,
		Performance
	}
}
