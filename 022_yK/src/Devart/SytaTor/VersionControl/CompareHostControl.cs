/*
 * Shows two versions of an object side by side under their captions. The constructor builds a
 * header with the two captions and a body with two read-only text boxes. Initialize may swap the
 * body's contents for the shell's text comparer. SetTexts then writes every text to the boxes, and
 * also to the comparer when there is one. UpdateDataCompare turns two sets of table rows into text
 * and sends it down the same path, and command calls pass through to the comparer.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Drawing;
using Devart.SytaTor.Compare;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// The compare pane of the source-control document: the two sides' captions over the DDL of the selected row's two sides
	/// (in the shell's text comparer when there is one, side by side otherwise), or its static data's rows.
	/// </summary>
	internal class CompareHostControl : UserControl, ICommandTarget
	{
		private readonly Label sourceCaption = new Label { Dock = DockStyle.Left, AutoSize = true, Name = "lbSource" };
		private readonly Label targetCaption = new Label { Dock = DockStyle.Right, AutoSize = true, Name = "lbTarget" };
		private readonly Panel body = new Panel { Dock = DockStyle.Fill, Name = "pnBody" };
		private readonly TextBox sourceBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Left, Name = "edSource" };
		private readonly TextBox targetBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Name = "edTarget" };
		private ITextCompareControl textCompare;

		public class UpdateDataCompareParams
		{
			public enum Direction
			{
				None,
				ToTarget,
				ToSource
			}

			public IComparisonObject ComparisonObject { get; set; }

			public string SourceCaption { get; set; }

			public string DifferentCaption { get; set; }

			public string TargetCaption { get; set; }

			public string EqualCaption { get; set; }

			public Direction SynchronizationDirection { get; set; }
		}

		public CompareHostControl()
		{
			Panel header = new Panel { Dock = DockStyle.Top, Height = 22, Name = "pnHeader" };
			header.Controls.Add(sourceCaption);
			header.Controls.Add(targetCaption);
			// Docking lays controls out in reverse order of addition, so the Fill box is added
			// first and docks last, taking what the left box leaves; the body and header below
			// follow the same rule.
			body.Controls.Add(targetBox);
			body.Controls.Add(sourceBox);
			// Keeps the left box at half the body, rounding down: a body 801 pixels wide gives 400
			// to the source and 401 to the target.
			body.Resize += (sender, e) => sourceBox.Width = body.Width / 2;
			Controls.Add(body);
			Controls.Add(header);
		}

		/// <summary>
		/// Takes the shell's text comparer when it offers one.
		/// </summary>
		public void Initialize(IIocContainer container, SplitContainerControl splitContainer)
		{
			ITextCompareService service = ServiceManager.TryGetService<ITextCompareService>();
			// Leaves a comparer that was already created in place, so repeat calls do nothing.
			if (service == null || textCompare != null)
				return;
			textCompare = service.CreateControl(ServiceManager.TryGetService<ILanguageService>());
			if (textCompare == null)
				return;
			textCompare.ReadOnly = true;
			// Removes the text boxes from view, but SetTexts still fills them, so SourceText and
			// TargetText keep returning the texts.
			body.Controls.Clear();
			textCompare.Create(body);
		}

		public VersionControlCompareMode Mode { get; set; }

		public string SourceCaption
		{
			get { return sourceCaption.Text; }
			set { sourceCaption.Text = value; }
		}

		public string TargetCaption
		{
			get { return targetCaption.Text; }
			set { targetCaption.Text = value; }
		}

		public int SourceImageIndex { get; set; } = -1;

		public int TargetImageIndex { get; set; } = -1;

		public ImageDescriptor EqualityImage { get; set; }

		public bool ShowDifferences { get; private set; }

		public string SourceText
		{
			get { return sourceBox.Text; }
		}

		public string TargetText
		{
			get { return targetBox.Text; }
		}

		public UpdateDataCompareParams DataCompare { get; private set; }

		public string ShortcutContext
		{
			get { return null; }
		}

		public void SetShowDifferences(bool value)
		{
			ShowDifferences = value;
			if (textCompare != null)
				textCompare.ShowDifferences = value;
		}

		public void SetTexts(string sourceText, string targetText, IOptionGroup options)
		{
			// Clears DataCompare, which UpdateDataCompare sets again only after this call returns.
			DataCompare = null;
			// Converts CRLF to LF first so that the second step doesn't turn it into CR CR LF:
			// a\r\nb\nc becomes a\r\nb\r\nc on Windows. The comparer gets the raw texts.
			sourceBox.Text = (sourceText ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
			targetBox.Text = (targetText ?? string.Empty).Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
			textCompare?.SetTexts(sourceText, targetText, options);
		}

		/// <summary>
		/// The data rows of a table's static data, each side's (its columns, then a line a row) in the text panes with the
		/// rows that differ marked; the parameters keep the captions of the kinds of difference.
		/// </summary>
		public void UpdateDataCompare(UpdateDataCompareParams parameters)
		{
			SetShowDifferences(true);
			SetTexts(GetRowsText(parameters.ComparisonObject?.Source as TableRecords), GetRowsText(parameters.ComparisonObject?.Target as TableRecords), null);
			Mode = VersionControlCompareMode.DataCompare;
			DataCompare = parameters;
		}

		private static string GetRowsText(TableRecords records)
		{
			// No rows gives an empty text even when columns exist, so a header line is never shown
			// on its own.
			if (records == null || records.Rows.Count == 0)
				return string.Empty;
			// Column names form the first line, then there is one line per row: 1, O'Brien, null,
			// bytes 0A FF and 2.5 give 1, 'O''Brien', NULL, X'0AFF', 2.5, with numbers and dates
			// in invariant culture.
			return string.Join("\n", new[] { string.Join(", ", records.Columns) }.Concat(records.Rows.Select(row => string.Join(", ", row.Select(value =>
				value == null || value is DBNull ? "NULL" : value is string text ? "'" + text.Replace("'", "''") + "'" : value is byte[] bytes ? "X'" + BitConverter.ToString(bytes).Replace("-", string.Empty) + "'"
				: Convert.ToString(value, CultureInfo.InvariantCulture))))));
		}

		public CommandStatus UpdateCommand(ICommand command, object parameter)
		{
			// Without a comparer, or with one that is not a command target, every command is
			// NotSupported.
			return (textCompare as ICommandTarget)?.UpdateCommand(command, parameter) ?? CommandStatus.NotSupported;
		}

		public CommandStatus InvokeCommand(ICommand command, object parameter)
		{
			return (textCompare as ICommandTarget)?.InvokeCommand(command, parameter) ?? CommandStatus.NotSupported;
		}
	}
}
