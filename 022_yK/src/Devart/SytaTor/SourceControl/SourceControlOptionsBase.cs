using Devart.Shell;
using Devart.Shell.Common.OptionGroup;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// A provider's link options: the folders of the link (LinkFolderPath holds the base folder
	/// DatabaseFolderPath) and the comparison options the provider sets up.
	/// </summary>
	public abstract class SourceControlOptionsBase : OptionGroup, ISourceControlOptions
	{
		[Persistent]
		public string SourceFolderPath { get; set; }

		[Persistent]
		public string LinkFolderPath { get; set; }

		[Persistent]
		public string DatabaseFolderPath { get; set; }

		[Persistent]
		public bool IncludeDependencies { get; set; }

		public ISchemaComparisonOptions SchemaComparisonOptions { get; protected set; }

		public IDataComparisonOptions DataComparisonOptions { get; protected set; }

		/// <summary>
		/// Whether the link follows the PECR workflow; set each time the link's options are read.
		/// </summary>
		public bool IsPecrWorkflow { get; private set; }

		internal void SetPecrWorkflow(bool value)
		{
			IsPecrWorkflow = value;
		}
	}
}
