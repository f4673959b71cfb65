/*
 * Connects the shell's find interfaces to an embedded web browser. Find and FindAll store the
 * given parameters and start a fresh browser search, and FindNext reuses the stored parameters to
 * continue that search, so a Find or FindAll call must come first. The provider serves as its own
 * search target and target selection, and it advertises only the Find operation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Devart.Cef;
using Devart.Shell;

namespace BrowserSearch
{
	internal class BrowserSearchProvider : ITextSearchProvider, ISearchable, ITargetSelection
	{
		private WebBrowser wb;
        /// <summary>
        /// Holds the parameters from the most recent Find or FindAll call; FindNext reads its
        /// pattern and options from here.
        /// </summary>
        private IFindReplaceParameters _fParams;

		public BrowserSearchProvider(WebBrowser wb)
		{
			this.wb = wb;
		}

		public bool Find(IFindReplaceParameters parameters)
		{
			_fParams = parameters;
			// Masks out only the CaseSensitive flag, so any other option bits set alongside it do
			// not change the result.
			bool matchCase = ((int)_fParams.Options & (int)FindReplaceOptions.CaseSensitive) == (int)FindReplaceOptions.CaseSensitive;
			// Differs from the FindNext call only in its final argument, which is false here and
			// true there.
			wb.Find(0, parameters.Pattern, true, matchCase, false);
			// The browser call's outcome is not used, so true comes back whether or not the page
			// contains the pattern.
			return true;
		}

		public bool FindAll(IFindReplaceParameters parameters, ISearchResultSet queryResults)
		{
			_fParams = parameters;
			bool matchCase = ((int)_fParams.Options & (int)FindReplaceOptions.CaseSensitive) == (int)FindReplaceOptions.CaseSensitive;
			wb.Find(0, parameters.Pattern, true, matchCase, false);
			return true;
		}

		public bool FindNext()
		{
			bool matchCase = ((int)_fParams.Options & (int)FindReplaceOptions.CaseSensitive) == (int)FindReplaceOptions.CaseSensitive;
			wb.Find(0, _fParams.Pattern, true, matchCase, true);
			return true;
		}

		public void GoToResult(ISearchResult queryResult)
		{
			throw new NotImplementedException();
		}

		public void HighlightMatch(TextSpan span)
		{
			throw new NotImplementedException();
		}

		public int MarkAll(IFindReplaceParameters parameters, bool bookmarkLine)
		{
			throw new NotImplementedException();
		}

		public int ReplaceAll(IFindReplaceParameters parameters, ISearchResultSet queryResults)
		{
			throw new NotImplementedException();
		}

		public bool ReplaceCurrent(IFindReplaceParameters parameters)
		{
			throw new NotImplementedException();
		}

		public void TrackResults(IList<ISearchResult> results)
		{
			throw new NotImplementedException();
		}

		public Rectangle ContentRect
		{
			get
			{
				return Rectangle.Empty;
			}
		}

		public string CurrentText
		{
			get
			{
				return string.Empty;
			}
		}

		public string DocumentView
		{
			get
			{
				// A fixed view name; it does not depend on the loaded page.
				return "PageDesign";
			}
		}

		public Guid EditorFactoryId
		{
			get
			{
				return Guid.Empty;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		public int ItemCount
		{
			get
			{
				return 0;
			}
		}

		public string Moniker
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		public ITextSearchProvider NextTarget
		{
			get
			{
				return null;
			}
		}

		public Rectangle ScreenRect
		{
			get
			{
				return Rectangle.Empty;
			}
		}

		/// <summary>
		/// The provider is its own target, so the search always runs against this browser.
		/// </summary>
		public ITextSearchProvider SearchTarget
		{
			get
			{
				return this;
			}
		}

		public FindReplaceOperations SupportedOperations
		{
			get
			{
				// Only plain finding is offered; no replace or mark operation is listed.
				return FindReplaceOperations.Find;
			}
		}

		public ITargetSelection TargetSelection
		{
			get
			{
				return this;
			}
		}
	}
}
