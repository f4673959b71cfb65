using System;
using System.Collections.Generic;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// One check-in of a repository's history.
	/// </summary>
	public interface IRevision
	{
		string RevisionId { get; }

		string Author { get; }

		DateTime Date { get; }

		string Comment { get; }

		IList<IRevisionItem> RevisionItems { get; }
	}
}
