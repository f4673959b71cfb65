using System;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A side-by-side view of two texts with their differing lines marked: the comparison documents show the source's and
	/// the target's DDL in it. Its view settings raise PropertyChanged when they change.
	/// </summary>
	public interface ITextCompareControl
	{
		event TextCompareControlPropertyChangedHandler PropertyChanged;

		TextCompareCapabilities Capabilities { get; }

		bool ReadOnly { get; set; }

		bool ShowDifferences { get; set; }

		bool WordWrap { get; set; }

		bool ShowLineNumbers { get; set; }

		bool ShowWhiteSpaces { get; set; }

		ITextSearchProvider SearchTarget { get; }

		/// <summary>
		/// Places the view in the parent, filling it.
		/// </summary>
		void Create(Control parent);

		void SetTexts(string sourceText, string targetText, IOptionGroup options);
	}

	public delegate void TextCompareControlPropertyChangedHandler(TextCompareControlProperties changedProperties);

	/// <summary>
	/// The view settings a text comparison control offers.
	/// </summary>
	[Flags]
	public enum TextCompareCapabilities
	{
		None = 0,
		WordWrap = 1,
		LineNumbers = 2,
		WhiteSpaces = 4,
	}

	/// <summary>
	/// The view setting of a text comparison control that changed.
	/// </summary>
	public enum TextCompareControlProperties
	{
		LineNumbers,
		WrapMode,
		WhiteSpace,
	}

	/// <summary>
	/// Makes the text comparison controls of the documents.
	/// </summary>
	public interface ITextCompareService
	{
		ITextCompareControl CreateControl(ILanguageService languageService);
	}
}
