using System;
using System.Collections.Generic;

namespace Devart.Shell
{
	/// <summary>
	/// A search target: the operations it supports (SupportedOperations tells which), the document and view it
	/// belongs to, and its current text and selection.
	/// </summary>
	public interface ISearchable
	{
		FindReplaceOperations SupportedOperations { get; }

		string Moniker { get; }

		string DocumentView { get; }

		Guid EditorFactoryId { get; }

		string CurrentText { get; }

		ITargetSelection TargetSelection { get; }

		bool Find(IFindReplaceParameters parameters);

		bool FindNext();

		bool FindAll(IFindReplaceParameters parameters, ISearchResultSet results);

		void HighlightMatch(TextSpan span);

		int MarkAll(IFindReplaceParameters parameters, bool bookmarkLine);

		bool ReplaceCurrent(IFindReplaceParameters parameters);

		int ReplaceAll(IFindReplaceParameters parameters, ISearchResultSet results);

		void GoToResult(ISearchResult result);

		void TrackResults(IList<ISearchResult> results);
	}
}
