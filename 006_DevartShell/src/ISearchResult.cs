using System;

namespace Devart.Shell
{
	/// <summary>
	/// One match of a find-all: the document it is in, where, the line it was found on and the target that goes to it.
	/// </summary>
	public interface ISearchResult
	{
		string Moniker { get; }

		string Description { get; set; }

		string LocationInfo { get; set; }

		string MatchTextLine { get; set; }

		string DocumentView { get; }

		Guid EditorFactoryId { get; }

		SearchResultState State { get; set; }

		/// <summary>
		/// The search target that found the match and goes to it.
		/// </summary>
		ISearchable Target { get; }

		string TempFileName { get; set; }
	}
}
