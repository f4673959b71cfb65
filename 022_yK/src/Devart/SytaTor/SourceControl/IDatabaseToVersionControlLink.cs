using System;
using System.Collections.Generic;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl
{
	/// <summary>
	/// A database linked to a repository: the connection and database, the repository and its
	/// working copy (SourceFolderPath), and the tables whose rows are kept too (LinkedData).
	/// </summary>
	public interface IDatabaseToVersionControlLink
	{
		Guid Id { get; }

		IDataConnectionModel ConnectionModel { get; }

		string Database { get; }

		IRepositoryInfo RepositoryInfo { get; }

		DatabaseDevelopmentModelType WorkflowType { get; }

		string SourceFolderPath { get; }

		IList<string> LinkedData { get; set; }

		IDataConnectionSupport GetDataConnectionSupport();
	}
}
