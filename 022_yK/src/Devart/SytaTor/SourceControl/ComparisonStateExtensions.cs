using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl
{
	internal static class ComparisonStateExtensions
	{
		/// <summary>
		/// Source and target keep their sides; a conflict is a change on both.
		/// </summary>
		public static SourceControlComparisonState ToSourceControlState(this ComparisonState state)
		{
			switch (state)
			{
				case ComparisonState.Source:
					return SourceControlComparisonState.InSource;
				case ComparisonState.Target:
					return SourceControlComparisonState.InTarget;
				case ComparisonState.Conflict:
					return SourceControlComparisonState.BothChanged;
				case ComparisonState.Different:
					return SourceControlComparisonState.Different;
				default:
					return SourceControlComparisonState.Equal;
			}
		}
	}
}
