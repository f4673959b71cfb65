/*
 * Defines string constants that name products for the analytics code, one per tool. Each value is
 * spelled like its constant except SqlComplete, whose value is written "SQLComplete".
 */
namespace Devart.SytaTor.Core.Analytics
{
	public static class AnalyticProducts
	{
		public const string Studio = "Studio";
		public const string DataCompare = "DataCompare";
		public const string DataGenerator = "DataGenerator";
		public const string Documenter = "Documenter";
		public const string QueryBuilder = "QueryBuilder";
		public const string SchemaCompare  = "SchemaCompare";
		public const string EventsProfiler = "EventsProfiler";
		public const string IndexManager = "IndexManager";
		public const string SourceControl = "SourceControl";
		public const string SqlComplete = "SQLComplete";
		public const string UnitTest = "UnitTest";
		public const string DataPump = "DataPump";
		public const string TransactionLog = "TransactionLog";
	}
}
