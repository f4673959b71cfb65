using System.Collections.Generic;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// The state of one linked database's source-control document: the link, and the revisions the
	/// last refresh found.
	/// </summary>
	internal interface ISourceControlModel
	{
		IDatabaseToVersionControlLink Link { get; }

		/// <summary>
		/// The base of the three-way comparison: the scripts as the database and the working copy
		/// last agreed on them (after a commit or a get latest).
		/// </summary>
		string DatabaseFolderPath { get; }

		/// <summary>
		/// Local changes: objects that differ between the database and the working copy.
		/// </summary>
		IList<SourceControlRevisionItem> ComparedDatabaseRevisions { get; }

		/// <summary>
		/// Objects that are equal on both sides or that the comparison skipped.
		/// </summary>
		IList<SourceControlRevisionItem> FilteredRevisions { get; }

		/// <summary>
		/// Remote changes: objects whose scripts in the working copy differ from the database.
		/// </summary>
		IList<SourceControlRevisionItem> Revisions { get; }

		/// <summary>
		/// The link's options: the comparison options its operations run with.
		/// </summary>
		ISourceControlOptions Options { get; }
	}
}
