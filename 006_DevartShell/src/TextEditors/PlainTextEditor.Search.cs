/*
 * Makes the editor a find-and-replace target over its own text, matching with an ordinal
 * comparison that ignores case unless the parameters' CaseSensitive option is set. Find searches
 * from the end of the selection and, failing that, from the start, then selects and scrolls to the
 * match; FindNext repeats it with the parameters Find stored last. FindAll and ReplaceAll walk the
 * matches left to right and record each as a TextSearchResult holding its character index, line
 * and column, which GoToResult selects again. The replace methods do nothing while the box is
 * read-only, as SupportedOperations reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace Devart.Shell.TextEditors
{
	/// <summary>
	/// The editor as the find window's target: Find selects the next match after the selection, from the start again past
	/// the last; FindAll lists every match with its line, and a listed match is selected again. An editor that is not read-only
	/// replaces the selected match and finds the next, or every match.
	/// </summary>
	public partial class PlainTextEditor : ISearchable, ITextSearchProvider, ITargetSelection
	{
		/// <summary>
		/// Stored even when null or when its pattern is empty, so FindNext then finds nothing
		/// either.
		/// </summary>
		private IFindReplaceParameters lastParameters;

		public FindReplaceOperations SupportedOperations
		{
			// Replace and ReplaceAll are offered only while the text can be changed.
			get { return FindReplaceOperations.Find | FindReplaceOperations.FindAll | (ReadOnly ? FindReplaceOperations.None : FindReplaceOperations.Replace | FindReplaceOperations.ReplaceAll); }
		}

		/// <summary>
		/// The document of the window the editor is in, else its name.
		/// </summary>
		public string Moniker
		{
			get { return (FindForm() as IDocumentWindow)?.Document?.Moniker ?? Name; }
		}

		public string DocumentView
		{
			get { return Name; }
		}

		public Guid EditorFactoryId
		{
			get { return Guid.Empty; }
		}

		public string CurrentText
		{
			get { return SelectedText; }
		}

		public ITargetSelection TargetSelection
		{
			get { return this; }
		}

		bool ITargetSelection.IsEmpty
		{
			get { return SelectionLength == 0; }
		}

		public Rectangle ContentRect
		{
			get { return ClientRectangle; }
		}

		public Rectangle ScreenRect
		{
			get { return RectangleToScreen(ClientRectangle); }
		}

		public int ItemCount
		{
			get { return LinesCount; }
		}

		public ITextSearchProvider NextTarget
		{
			// The editor is a single target: no further one follows it.
			get { return null; }
		}

		public ITextSearchProvider SearchTarget
		{
			get { return this; }
		}

		public bool Find(IFindReplaceParameters parameters)
		{
			lastParameters = parameters;
			if (parameters == null || string.IsNullOrEmpty(parameters.Pattern))
				return false;
			string text = Text;
			// Starting past the selection makes repeated Finds step on: for "ab ab" with the first
			// "ab" selected, the search starts at 2 and selects the match at 3.
			int index = IndexOf(text, parameters, SelectionStart + SelectionLength);
			if (index < 0)
				index = IndexOf(text, parameters, 0);
			if (index < 0)
				return false;
			Select(index, parameters.Pattern.Length);
			ScrollToCaret();
			return true;
		}

		public bool FindNext()
		{
			return Find(lastParameters);
		}

		public bool FindAll(IFindReplaceParameters parameters, ISearchResultSet results)
		{
			if (parameters == null || string.IsNullOrEmpty(parameters.Pattern))
				return false;
			// (The text and its lines are read once: the box makes them anew at each reading.)
			string text = Text;
			string[] lines = Lines;
			bool found = false;
			// Stepping by the pattern's length keeps matches from overlapping: "aaa" searched for
			// "aa" gives one result, at 0.
			for (int index = IndexOf(text, parameters, 0); index >= 0; index = IndexOf(text, parameters, index + parameters.Pattern.Length))
			{
				results.Add(new TextSearchResult(this, lines, index, parameters.Pattern.Length));
				found = true;
			}
			return found;
		}

		public void HighlightMatch(TextSpan span)
		{
			// The span's lines and columns become character indices; an end before the start
			// selects nothing at the start.
			int start = CharIndex(span.Start);
			Select(start, Math.Max(0, CharIndex(span.End) - start));
		}

		public int MarkAll(IFindReplaceParameters parameters, bool bookmarkLine)
		{
			return 0;
		}

		public bool ReplaceCurrent(IFindReplaceParameters parameters)
		{
			if (ReadOnly || parameters == null || string.IsNullOrEmpty(parameters.Pattern))
				return false;
			// Only a selection that is exactly a match at its own start is replaced; any other
			// selection is left as it is, and the next match is still found.
			bool replaced = SelectionLength > 0 && IndexOf(Text, parameters, SelectionStart) == SelectionStart && SelectionLength == parameters.Pattern.Length;
			if (replaced)
				SelectedText = parameters.ReplaceWith ?? string.Empty;
			Find(parameters);
			return replaced;
		}

		public int ReplaceAll(IFindReplaceParameters parameters, ISearchResultSet results)
		{
			if (ReadOnly || parameters == null || string.IsNullOrEmpty(parameters.Pattern))
				return 0;
			string replacement = parameters.ReplaceWith ?? string.Empty;
			int count = 0;
			// Each search resumes past the inserted text, so text the replacement brings in is not
			// matched again: "a" replaced with "ab" in "aa" gives "abab" and a count of 2.
			for (int index = IndexOf(Text, parameters, 0); index >= 0; index = IndexOf(Text, parameters, index + replacement.Length))
			{
				Select(index, parameters.Pattern.Length);
				SelectedText = replacement;
				// Lines is read after each change, so the recorded line text already holds the
				// replacement.
				results?.Add(new TextSearchResult(this, Lines, index, replacement.Length));
				count++;
			}
			return count;
		}

		public void GoToResult(ISearchResult result)
		{
			if (result is TextSearchResult match && match.Target == this)
			{
				// The index is held to the current length, as the text may have shortened since
				// the result was made.
				Select(Math.Min(match.Index, TextLength), match.Length);
				ScrollToCaret();
			}
		}

		public void TrackResults(IList<ISearchResult> results)
		{
		}

		private static int IndexOf(string text, IFindReplaceParameters parameters, int start)
		{
			StringComparison comparison = (parameters.Options & FindReplaceOptions.CaseSensitive) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			// A start past the end gives no match rather than letting string.IndexOf throw; a
			// start equal to the length is allowed and finds nothing for a non-empty pattern.
			return start > text.Length ? -1 : text.IndexOf(parameters.Pattern, start, comparison);
		}

		/// <summary>
		/// A match: its place in the text, its line and column from 1, and its line's text (of the editor's lines given).
		/// </summary>
		private sealed class TextSearchResult : ISearchResult
		{
			public TextSearchResult(PlainTextEditor editor, string[] lines, int index, int length)
			{
				Target = editor;
				Index = index;
				Length = length;
				Moniker = editor.Moniker;
				DocumentView = editor.DocumentView;
				Point position = editor.Position(index);
				LocationInfo = string.Format(CultureInfo.CurrentCulture, "({0}, {1})", position.Y + 1, position.X + 1);
				// A line index past the given lines gives empty line text.
				MatchTextLine = Description = lines.Length > position.Y ? lines[position.Y] : string.Empty;
			}

			public int Index { get; }

			public int Length { get; }

			public string Moniker { get; }

			public string Description { get; set; }

			public string LocationInfo { get; set; }

			public string MatchTextLine { get; set; }

			public string DocumentView { get; }

			public Guid EditorFactoryId
			{
				get { return Guid.Empty; }
			}

			public SearchResultState State { get; set; }

			public ISearchable Target { get; }

			public string TempFileName { get; set; }
		}
	}
}
