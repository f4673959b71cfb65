using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// What a comparison command opens its wizard with: for each side a repository revision, a scripts folder or a
	/// connection and its schema (the first one set wins).
	/// </summary>
	public class ComparisonCommandParameters
	{
		public IRepositoryInfo SourceRepositoryInfo { get; set; }

		public string SourceRevisionId { get; set; }

		public string SourceScriptsFolder { get; set; }

		public IDataConnection SourceConnection { get; set; }

		public string SourceSchema { get; set; }

		public IRepositoryInfo TargetRepositoryInfo { get; set; }

		public string TargetRevisionId { get; set; }

		public string TargetScriptsFolder { get; set; }

		public IDataConnection TargetConnection { get; set; }

		public string TargetSchema { get; set; }
	}
}
