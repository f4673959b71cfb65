namespace Devart.SytaTor.Compare
{
	public static class DatabaseSynchronizationExtensions
	{
		/// <summary>
		/// The comparison a synchronization was made from got new settings: the synchronization takes its sides and
		/// options.
		/// </summary>
		public static void OnComparisonChanged<T>(this DatabaseSynchronization<T> synchronization, DatabaseComparison oldComparison, DatabaseComparison newComparison) where T : class, IComparisonObject
		{
			synchronization.SourceProvider = newComparison.SourceProvider;
			synchronization.TargetProvider = newComparison.TargetProvider;
			synchronization.Options = newComparison.Options;
		}
	}
}
