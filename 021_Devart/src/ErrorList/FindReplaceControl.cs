using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Shell.Windows;

namespace ErrorList
{
	/// <summary>
	/// The Find and Replace tool window: the text to find, Match case, and Find Next (also Enter in "Find what") and Find
	/// All, which hand them to the studio's find controller; Find All lists the matches in the Find Results window. The
	/// text to replace it with, Replace and Replace All show where the controller's target offers replacing.
	/// </summary>
	internal class FindReplaceControl : ToolWindowControl
	{
		private readonly Label replaceLabel = new Label { Text = "Replace with:", AutoSize = true };
		private readonly FlowLayoutPanel replaceButtons = new FlowLayoutPanel { AutoSize = true };

		public FindReplaceControl()
		{
			TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 1, AutoSize = true };
			FlowLayoutPanel findButtons = new FlowLayoutPanel { AutoSize = true };
			findButtons.Controls.Add(FindNextButton);
			findButtons.Controls.Add(FindAllButton);
			replaceButtons.Controls.Add(ReplaceButton);
			replaceButtons.Controls.Add(ReplaceAllButton);
			layout.Controls.Add(new Label { Text = "Find what:", AutoSize = true });
			layout.Controls.Add(FindWhat);
			layout.Controls.Add(MatchCase);
			layout.Controls.Add(findButtons);
			layout.Controls.Add(replaceLabel);
			layout.Controls.Add(ReplaceWith);
			layout.Controls.Add(replaceButtons);
			Controls.Add(layout);
			FindNextButton.Click += (sender, e) => SetPattern().FindNext();
			FindAllButton.Click += (sender, e) => SetPattern().FindAll(ShowResults());
			ReplaceButton.Click += (sender, e) => SetPattern().Target?.ReplaceCurrent(Controller as IFindReplaceParameters);
			ReplaceAllButton.Click += (sender, e) => SetPattern().Target?.ReplaceAll(Controller as IFindReplaceParameters, ShowResults());
			FindWhat.KeyDown += (sender, e) =>
			{
				if (e.KeyCode != Keys.Enter)
					return;
				e.SuppressKeyPress = true;
				FindNextButton.PerformClick();
			};
			foreach (string edit in new[] { "Cut", "Copy", "Paste", "SelectAll" })
				RegisterCommandHandlers(edit, "Standard", OnEdit, OnEditStatus);
		}

		public ComboBox FindWhat { get; } = new ComboBox { Dock = DockStyle.Fill };

		public CheckBox MatchCase { get; } = new CheckBox { Text = "Match case", AutoSize = true };

		public Button FindNextButton { get; } = new Button { Text = "Find Next", AutoSize = true };

		public Button FindAllButton { get; } = new Button { Text = "Find All", AutoSize = true };

		public ComboBox ReplaceWith { get; } = new ComboBox { Dock = DockStyle.Fill };

		public Button ReplaceButton { get; } = new Button { Text = "Replace", AutoSize = true };

		public Button ReplaceAllButton { get; } = new Button { Text = "Replace All", AutoSize = true };

		private static IFindReplaceController Controller
		{
			get { return ServiceManager.Container.Resolve<IFindReplaceController>(); }
		}

		/// <summary>
		/// The replacing parts show where the target offers replacing; the text to find takes the focus.
		/// </summary>
		public override void OnToolWindowActivated()
		{
			FindReplaceOperations operations = Controller.Target?.SupportedOperations ?? FindReplaceOperations.None;
			replaceLabel.Visible = ReplaceWith.Visible = replaceButtons.Visible = (operations & (FindReplaceOperations.Replace | FindReplaceOperations.ReplaceAll)) != 0;
			ReplaceButton.Visible = (operations & FindReplaceOperations.Replace) != 0;
			ReplaceAllButton.Visible = (operations & FindReplaceOperations.ReplaceAll) != 0;
			FindWhat.Focus();
		}

		/// <summary>
		/// Hands the text to find, Match case and the text to replace it with to the controller.
		/// </summary>
		private IFindReplaceController SetPattern()
		{
			IFindReplaceController controller = Controller;
			controller.Pattern = FindWhat.Text;
			controller.Options = MatchCase.Checked ? FindReplaceOptions.CaseSensitive : FindReplaceOptions.None;
			controller.ReplaceWith = ReplaceWith.Text;
			return controller;
		}

		/// <summary>
		/// Cut, Copy, Paste and Select All work on the box with the focus ("Find what" or "Replace with"), not on the document.
		/// </summary>
		private void OnEdit(ICommand command, ref CommandStatus status, object parameter)
		{
			if (!(ActiveControl is ComboBox box))
				return;
			if (command.Name == "Cut" || command.Name == "Copy")
				ClipboardUtils.SetDataToClipboard(box.SelectedText);
			if (command.Name == "Cut")
				box.SelectedText = string.Empty;
			else if (command.Name == "Paste")
				box.SelectedText = Clipboard.GetText();
			else if (command.Name == "SelectAll")
				box.SelectAll();
		}

		private void OnEditStatus(ICommand command, ref CommandStatus status, object parameter)
		{
			command.Enabled = ActiveControl is ComboBox box && (box.SelectionLength > 0 || command.Name == "Paste" || command.Name == "SelectAll" && box.Text.Length > 0);
		}

		/// <summary>
		/// The Find Results window shown, its earlier results cleared.
		/// </summary>
		private static FindResultsControl ShowResults()
		{
			IToolWindow window = ServiceManager.Windows.FindToolWindow(ShellToolWindows.FindResults);
			window.Show();
			FindResultsControl results = (FindResultsControl)window.HostedControl;
			results.Clear();
			return results;
		}
	}
}
