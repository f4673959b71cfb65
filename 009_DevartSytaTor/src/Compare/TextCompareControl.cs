using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The source's text beside the target's in two read-only editors of the shell's text editor service, lined up by a
	/// line comparison (TextDiff): where one side has lines the other lacks, the other shows empty lines, and while
	/// ShowDifferences is on each line that differs is marked. The comparison ignores case, white space or comments as the
	/// options given with the texts say (IgnoreCase, IgnoreWhiteSpace, IgnoreComments).
	/// </summary>
	public class TextCompareControl : UserControl, ITextCompareControl
	{
		private readonly ICodeEditor sourceEditor;
		private readonly ICodeEditor targetEditor;
		private bool showDifferences = true;
		private bool wordWrap;
		private bool showLineNumbers;
		private bool showWhiteSpaces;

		public TextCompareControl()
		{
			sourceEditor = CreateEditor("SourceEditor");
			targetEditor = CreateEditor("TargetEditor");
			TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 1 };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			layout.Controls.Add((Control)sourceEditor, 0, 0);
			layout.Controls.Add((Control)targetEditor, 1, 0);
			Controls.Add(layout);
		}

		public event TextCompareControlPropertyChangedHandler PropertyChanged;

		/// <summary>
		/// The view settings both editors take.
		/// </summary>
		public TextCompareCapabilities Capabilities
		{
			get
			{
				TextCompareCapabilities capabilities = TextCompareCapabilities.None;
				if (IsSupported("WordWrap"))
					capabilities |= TextCompareCapabilities.WordWrap;
				if (IsSupported("ShowLineNumbers"))
					capabilities |= TextCompareCapabilities.LineNumbers;
				if (IsSupported("ViewWhiteSpaces"))
					capabilities |= TextCompareCapabilities.WhiteSpaces;
				return capabilities;
			}
		}

		public bool ReadOnly
		{
			get { return sourceEditor.ReadOnly; }
			set { sourceEditor.ReadOnly = targetEditor.ReadOnly = value; }
		}

		/// <summary>
		/// Whether the differing lines of the texts set next are marked.
		/// </summary>
		public bool ShowDifferences
		{
			get { return showDifferences; }
			set { showDifferences = value; }
		}

		public bool WordWrap
		{
			get { return wordWrap; }
			set { SetView(ref wordWrap, value, "WordWrap", TextCompareControlProperties.WrapMode); }
		}

		public bool ShowLineNumbers
		{
			get { return showLineNumbers; }
			set { SetView(ref showLineNumbers, value, "ShowLineNumbers", TextCompareControlProperties.LineNumbers); }
		}

		public bool ShowWhiteSpaces
		{
			get { return showWhiteSpaces; }
			set { SetView(ref showWhiteSpaces, value, "ViewWhiteSpaces", TextCompareControlProperties.WhiteSpace); }
		}

		/// <summary>
		/// The editor with the focus (the source's when neither has it), where it can be searched.
		/// </summary>
		public ITextSearchProvider SearchTarget
		{
			get { return (((Control)targetEditor).ContainsFocus ? targetEditor : sourceEditor) as ITextSearchProvider; }
		}

		public void Create(Control parent)
		{
			Dock = DockStyle.Fill;
			Parent = parent;
		}

		/// <summary>
		/// Shows the texts side by side; null text shows as empty.
		/// </summary>
		public void SetTexts(string sourceText, string targetText, IOptionGroup options)
		{
			IList<TextDiffLine> lines = TextDiff.Compare(sourceText, targetText, GetOption(options, "IgnoreCase"), GetOption(options, "IgnoreWhiteSpace"), GetOption(options, "IgnoreComments"));
			string[] source = TextDiff.SplitLines(sourceText);
			string[] target = TextDiff.SplitLines(targetText);
			string[] shownSource = new string[lines.Count];
			string[] shownTarget = new string[lines.Count];
			for (int row = 0; row < lines.Count; row++)
			{
				shownSource[row] = lines[row].SourceLine < 0 ? string.Empty : source[lines[row].SourceLine];
				shownTarget[row] = lines[row].TargetLine < 0 ? string.Empty : target[lines[row].TargetLine];
			}

			sourceEditor.Markers.RemoveAll();
			targetEditor.Markers.RemoveAll();
			sourceEditor.Text = string.Join(Environment.NewLine, shownSource);
			targetEditor.Text = string.Join(Environment.NewLine, shownTarget);
			sourceEditor.Modified = targetEditor.Modified = false;
			if (!showDifferences)
				return;

			for (int row = 0; row < lines.Count; row++)
			{
				if (lines[row].Kind == TextDiffKind.Equal)
					continue;
				if (lines[row].SourceLine >= 0)
					sourceEditor.Markers.Add(TextMarkerType.BackgroundHighlight, new TextSpan(0, row, shownSource[row].Length, row));
				if (lines[row].TargetLine >= 0)
					targetEditor.Markers.Add(TextMarkerType.BackgroundHighlight, new TextSpan(0, row, shownTarget[row].Length, row));
			}
		}

		private static ICodeEditor CreateEditor(string name)
		{
			ICodeEditor editor = (ICodeEditor)ServiceManager.TextEditors.CreateEditor(TextEditorType.Text, null);
			Control control = (Control)editor;
			control.Name = name;
			control.Dock = DockStyle.Fill;
			editor.SetProperty("WordWrap", false);
			return editor;
		}

		private static bool GetOption(IOptionGroup options, string name)
		{
			return options != null && options.IsOptionSupported(name) && Convert.ToBoolean(options.GetValue(name));
		}

		private bool IsSupported(string property)
		{
			IPropertyProvider provider = sourceEditor as IPropertyProvider;
			return provider != null && provider.IsPropertySupported(property);
		}

		/// <summary>
		/// Sets the view setting on both editors and tells of the change.
		/// </summary>
		private void SetView(ref bool field, bool value, string property, TextCompareControlProperties changed)
		{
			if (field == value)
				return;
			field = value;
			sourceEditor.SetProperty(property, value);
			targetEditor.SetProperty(property, value);
			PropertyChanged?.Invoke(changed);
		}
	}
}
