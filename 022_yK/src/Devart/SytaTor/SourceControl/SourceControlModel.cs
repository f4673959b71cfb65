using System.Collections.Generic;
using System.IO;
using Devart.Shell;

namespace Devart.SytaTor.SourceControl
{
	internal class SourceControlModel : ISourceControlModel
	{
		/// <summary>
		/// databaseFolderPath: where the scripts as of the last commit or get latest are kept (by
		/// default "&lt;UserData&gt;\SourceControl\&lt;link id&gt;\DF").
		/// </summary>
		public SourceControlModel(IDatabaseToVersionControlLink link, string databaseFolderPath = null)
		{
			Link = link;
			DatabaseFolderPath = databaseFolderPath ?? Path.Combine(ServiceManager.Shell.GetDirectory(ShellDirectoryType.UserData), "SourceControl", link.Id.ToString("N"), "DF");
		}

		public string DatabaseFolderPath { get; }

		public IDatabaseToVersionControlLink Link { get; }

		public IList<SourceControlRevisionItem> ComparedDatabaseRevisions { get; } = new List<SourceControlRevisionItem>();

		public IList<SourceControlRevisionItem> FilteredRevisions { get; } = new List<SourceControlRevisionItem>();

		public IList<SourceControlRevisionItem> Revisions { get; } = new List<SourceControlRevisionItem>();

		private ISourceControlOptions options;

		/// <summary>
		/// The options the document gives, else the server type's defaults.
		/// </summary>
		public ISourceControlOptions Options
		{
			get { return options ?? (options = ServiceManager.GetContainer(Link.ConnectionModel.Provider).Resolve<ISourceControlOptions>()); }
			set { options = value; }
		}
	}
}
