/*
 * Shows the SQL definition text of a selected search result in a read-only SQL editor and
 * highlights the search hits inside it. OnReady clears the editor, shows a wait overlay and starts
 * a background worker that fetches the text; OnWorkerCompleted then fills the editor and places
 * the markers. If the user picks another item while the worker runs, completion restarts the
 * worker for that item instead of showing the older text. Highlighting uses the line-numbered
 * matches the item supplies, or else looks for the object's name line by line. Toolbar toggles and
 * a popup menu with copy and select-all work on the same editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.SqlSearch.Interfaces;
using Devart.SytaTor.SqlSearch.ViewModel;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.Controls;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.UI.XtraBars;
using DevExpress.XtraBars;
using Devart.Windows.Forms.XtraBars;

namespace SytaTor.SqlSearch
{
	internal class SqlViewer : ScalableControl, ISearchResultDetailsViewer
	{
		public SqlViewer()
		{
			// InitializeComponent must come first, because the popup-menu setup fills in the menu
			// items it creates.
			this.InitializeComponent();
			this.InitializeBackgroundWorker();
			this.InitializePopupMenuIcons();
			this.InitializeEditor();
			this.InitializeActions();
		}

		public IIocContainer IocContainer
		{
			get
			{
				return this.container;
			}
			set
			{
				// A new editor source is made only when a different container is set and the
				// editor exists, and the source is then tagged with a fixed moniker.
				if (this.container != value && this.codeEditor != null)
				{
					ServiceManager.GetService<ILanguageService>().CreateEditorSource((ICodeEditor)this.codeEditor);
					((Devart.Shell.LanguageService.IIdentifiedByMoniker)((ICodeEditor)this.codeEditor).EditorSource).Moniker = "FF7474C8-BF82-43FD-8350-FD93500328B5";
				}
				this.container = value;
			}
		}

		public void OnReady(ISearchResultItem p_item)
		{
			// currentItem is updated even when the worker is busy, so a finished run can notice
			// the newer item. Example: select A, then B while A loads; A's completion sees B and
			// reruns the worker for B.
			this.currentItem = p_item;
			if (this.codeEditor == null)
			{
				return;
			}
			// A null item only clears the text and leaves any running worker alone.
			if (p_item == null)
			{
				this.codeEditor.Text = string.Empty;
				return;
			}
			if (this.backgroundWorker.IsBusy)
			{
				return;
			}
			this.codeEditor.Text = string.Empty;
			// The overlay handle is kept so the completion handler can close it.
			this.waitOverlay = WaitOverlayControl.Show(this, 300);
			this.backgroundWorker.RunWorkerAsync(p_item);
		}

		public BarItem[] GetToolBarItems()
		{
			return new BarItem[] { this.wordWrapItem, this.showLineNumbersItem };
		}

		public void UpdatePosition()
		{
		}

		private void InitializeBackgroundWorker()
		{
			// Guards against wiring the worker handlers twice.
			if (this.backgroundWorker != null)
			{
				return;
			}
			this.backgroundWorker = new BackgroundWorker();
			this.backgroundWorker.DoWork += this.OnWorkerDoWork;
			this.backgroundWorker.RunWorkerCompleted += this.OnWorkerCompleted;
		}

		private void OnWorkerCompleted(object p_sender, RunWorkerCompletedEventArgs p_args)
		{
			// A missing object is reported as a warning and the editor keeps its cleared text;
			// other worker errors are reported with their message as well.
			NotExistedException e = p_args.Error as NotExistedException;
			if (e != null)
			{
				WaitOverlayControl.Close(ref this.waitOverlay);
				this.codeEditor.Markers.RemoveAll();
				ServiceManager.Messages.ShowWarning(this.editorControl.FindForm(), e.Message);
				return;
			}
			Tuple<ISearchResultItem, string> tuple;
			try
			{
				tuple = p_args.Result as Tuple<ISearchResultItem, string>;
			}
			catch (Exception ex)
			{
				WaitOverlayControl.Close(ref this.waitOverlay);
				ServiceManager.Messages.ShowWarning(this.editorControl.FindForm(), (p_args.Error ?? ex).Message);
				return;
			}
			// The result belongs to an item the user has already left, so fetch the current one
			// and keep the overlay up.
			if (this.currentItem != tuple.Item1 && this.currentItem != null)
			{
				this.backgroundWorker.RunWorkerAsync(this.currentItem);
				return;
			}
			WaitOverlayControl.Close(ref this.waitOverlay);
			// Old markers are removed before the new text is set so no highlights carry over from
			// the last item.
			this.codeEditor.Markers.RemoveAll();
			this.codeEditor.Text = tuple.Item2;
			SearchResultByObjectItem searchResultByObjectItem = this.currentItem as SearchResultByObjectItem;
			if (searchResultByObjectItem != null)
			{
				IEnumerable<Tuple<int, string>> ddlmatches = searchResultByObjectItem.GetDDLMatches();
				IDbObjectFindProvider service = this.IocContainer.Resolve<IDbObjectFindProvider>();
				RegexOptions regexOptions = RegexOptions.None;
				// Case sensitivity follows the current find options.
				if (!service.FindOptions.MatchCase)
				{
					regexOptions |= RegexOptions.IgnoreCase;
				}
				string regexpPattern = MiscUtils.GetRegexpPattern(service.FindWhat, service.FindOptions.UseWildCards, service.FindOptions.MatchWholeWord, false);
				// Only the first hit moves the caret, so the view opens on it.
				bool isFirstMatch = true;
				if (ddlmatches != null && ddlmatches.Count<Tuple<int, string>>() > 0)
				{
					foreach (Tuple<int, string> ddlMatch in ddlmatches)
					{
						foreach (Match match in Regex.Matches(ddlMatch.Item2, regexpPattern, regexOptions))
						{
							this.codeEditor.Markers.Add(TextMarkerType.StatementBreakpoint, new TextSpan(match.Index, ddlMatch.Item1 - 1, match.Index + match.Length, ddlMatch.Item1 - 1));
							if (isFirstMatch)
							{
								this.codeEditor.CaretPosition = new Point(match.Index, ddlMatch.Item1 - 1);
								isFirstMatch = false;
							}
						}
					}
					// With line-numbered matches available, the name-based scan below is skipped.
					return;
				}
				IDbObject dbObject = searchResultByObjectItem.GetDbObject();
				if (dbObject == null)
				{
					return;
				}
				// Matches a token holding the escaped object name, preceded by "create <word> " or
				// by whitespace, an optional comma and dotted or bracketed words, with an optional
				// leading dot or bracket and a trailing dot, bracket or comma.
				string namePattern = "(?<=(create\\s+\\w+\\s+)|(?<=\\s+,?([\\w\\.\\[\\]]+\\s+)*))\\S*[\\.\\[]?" + Regex.Escape(dbObject.Name) + "[\\.\\],]?";
				// Lines are split only on '\n'; lineNumber is 1-based and becomes a 0-based editor
				// line by subtracting one.
				string[] lines = tuple.Item2.Split(this.lineSeparators, StringSplitOptions.None);
				int lineNumber = 0;
				foreach (string line in lines)
				{
					lineNumber++;
					Match nameMatch = Regex.Match(line, namePattern, regexOptions);
					if (nameMatch.Success)
					{
						// The search is limited to the name token, which ends at the next space or
						// tab. Example: name match at 13 and a space at 23 give Substring(13, 10);
						// hit offsets inside it are shifted back by 13.
						int separatorIndex = line.IndexOfAny(this.wordSeparators, nameMatch.Index);
						MatchCollection matchCollection = Regex.Matches((separatorIndex > nameMatch.Index) ? line.Substring(nameMatch.Index, separatorIndex - nameMatch.Index) : line.Substring(nameMatch.Index), regexpPattern, regexOptions);
						if (matchCollection.Count != 0)
						{
							foreach (Match findMatch in matchCollection)
							{
								this.codeEditor.Markers.Add(TextMarkerType.StatementBreakpoint, new TextSpan(nameMatch.Index + findMatch.Index, lineNumber - 1, nameMatch.Index + findMatch.Index + findMatch.Length, lineNumber - 1));
								// The caret is set only while it is still at (0, 0), which is what
								// Point.IsEmpty tests.
								if (this.codeEditor.CaretPosition.IsEmpty)
								{
									this.codeEditor.CaretPosition = new Point(nameMatch.Index + findMatch.Index, lineNumber - 1);
								}
							}
							// Stops after the first line whose name token holds a hit; lines where
							// only the name matches are passed over.
							break;
						}
					}
				}
			}
		}

		private void OnWorkerDoWork(object p_sender, DoWorkEventArgs p_args)
		{
			// Runs off the UI thread and only builds a result tuple; the completion handler does
			// all editor work.
			ISearchResultItem searchResultItem = (ISearchResultItem)p_args.Argument;
			try
			{
				p_args.Result = new Tuple<ISearchResultItem, string>(searchResultItem, searchResultItem.GetDdlObject());
			}
			catch (OperationAbortedException)
			{
				p_args.Result = new Tuple<ISearchResultItem, string>(searchResultItem, string.Empty);
			}
		}

		private void InitializePopupMenuIcons()
		{
			// Without the image service, or without the shell's standard commands, the popup menu
			// gets no items at all, so right-click shows an empty menu.
			if (ServiceManager.Images == null)
			{
				return;
			}
			ICommand command = ServiceManager.Commands.FindCommand("SelectAll", "Standard");
			if (command == null || ServiceManager.Commands.FindCommand("Copy", "Standard") == null)
			{
				return;
			}
			// Caption, hint, image and shortcut text are taken from the shell's standard command,
			// so the menu matches the main UI.
			this.selectAllItem.Caption = command.Text;
			this.selectAllItem.Hint = command.ToolTip;
			this.selectAllItem.ImageIndex = ServiceManager.Images.GetImageIndex(command.ImageId);
			this.selectAllItem.ShortcutKeyDisplayString = SytaTorUtils.GetShortcut("Global", command);
			this.editorPopupMenu.AddItem(this.selectAllItem);
			// Adding each item to components ties its disposal to this control.
			this.components.Add(this.selectAllItem);
			command = ServiceManager.Commands.FindCommand("Copy", "Standard");
			this.copyItem.Caption = command.Text;
			this.copyItem.Hint = command.ToolTip;
			this.copyItem.ImageIndex = ServiceManager.Images.GetImageIndex(command.ImageId);
			this.copyItem.ShortcutKeyDisplayString = SytaTorUtils.GetShortcut("Global", command);
			this.editorPopupMenu.AddItem(this.copyItem);
			this.components.Add(this.copyItem);
		}

		private void InitializeActions()
		{
			// Word wrap starts unchecked, and line numbers start checked to match the
			// ShowLineNumbers setting in InitializeEditor.
			this.wordWrapItem = new DBarCheckItem
			{
				Name = "btItemWrap",
				Hint = TextCompareSR.WordWrapCmdTooltip,
				Enabled = true,
				CheckBoxVisibility = CheckBoxVisibility.None
			};
			if (ServiceManager.Images != null)
			{
				this.wordWrapItem.ImageIndex = ServiceManager.Images.GetImageIndex(212);
			}
			this.wordWrapItem.ItemClick += this.OnWordWrapItemClick;
			this.showLineNumbersItem = new DBarCheckItem
			{
				Name = "btShowNumbers",
				Hint = TextCompareSR.ShowLineNumbersCmdTooltip,
				Enabled = true,
				Checked = true,
				CheckBoxVisibility = CheckBoxVisibility.None
			};
			if (ServiceManager.Images != null)
			{
				this.showLineNumbersItem.ImageIndex = ServiceManager.Images.GetImageIndex(218);
			}
			this.showLineNumbersItem.ItemClick += this.OnShowLineNumbersItemClick;
		}

		private void InitializeEditor()
		{
			// Safe to call more than once; an existing editor is kept. With no editor service,
			// codeEditor stays null and the viewer shows nothing.
			if (this.codeEditor != null)
			{
				return;
			}
			if (ServiceManager.TextEditors == null)
			{
				return;
			}
			this.codeEditor = (ITextEditor)ServiceManager.TextEditors.CreateEditor(TextEditorType.SQL, null);
			this.codeEditor.SetProperty("Inplaced", true);
			this.codeEditor.SetProperty("GutterVisible", false);
			this.codeEditor.SetProperty("AllowOutlining", true);
			this.codeEditor.SetProperty("DrawLineModifiers", false);
			this.codeEditor.SetProperty("DrawStatementContours", false);
			this.codeEditor.SetProperty("BorderVisible", true);
			this.codeEditor.SetProperty("PopupMenuId", null);
			this.codeEditor.SetProperty("BorderVisible", false);
			this.codeEditor.SetProperty("ShowLineNumbers", true);
			this.codeEditor.SetProperty("AllowSplitHorz", false);
			this.codeEditor.SetProperty("AllowSplitVert", false);
			((ICodeEditor)this.codeEditor).ReadOnly = true;
			this.codeEditor.MouseAction += this.OnEditorMouseAction;
			this.codeEditor.KeyUp += this.OnEditorKeyUp;
			this.codeEditor.KeyDown += this.OnEditorKeyDown;
			// editorControl is also used to find the owner form for warning messages.
			this.editorControl = this.codeEditor as Control;
			this.editorControl.Dock = DockStyle.Fill;
			base.Controls.Add(this.editorControl);
		}

		private void ShowPopupMenu(ITextEditor p_textEditor, Point p_point)
		{
			// While the menu is open nothing happens; when it opens, copy is enabled only with a
			// selection and select-all only with text.
			if (!this.editorPopupMenu.Opened)
			{
				this.copyItem.Enabled = !string.IsNullOrEmpty(p_textEditor.SelectedText);
				this.selectAllItem.Enabled = !p_textEditor.IsEmpty;
				this.editorPopupMenu.ShowPopup(p_point);
			}
		}

		private void OnShowLineNumbersItemClick(object p_sender, ItemClickEventArgs p_args)
		{
			// Passes the item's current Checked state straight to the editor.
			this.codeEditor.SetProperty("ShowLineNumbers", this.showLineNumbersItem.Checked);
		}

		private void OnWordWrapItemClick(object p_sender, ItemClickEventArgs p_args)
		{
			this.codeEditor.SetProperty("WordWrap", this.wordWrapItem.Checked);
		}

		private void OnEditorMouseAction(object p_sender, TextMouseEventArgs p_args)
		{
			if (p_args.Button == MouseButtons.Right)
			{
				this.ShowPopupMenu((ITextEditor)p_sender, Control.MousePosition);
			}
		}

		private void OnEditorKeyDown(object p_sender, KeyEventArgs p_args)
		{
			// Ctrl+C copies only the selected text as plain text, and Handled stops the editor's
			// own handling. MessageException goes to the shell's handler, while other exceptions
			// propagate.
			if (p_args.KeyCode == Keys.C && p_args.Control)
			{
				p_args.Handled = true;
				try
				{
					ClipboardUtils.SetDataToClipboard(this.codeEditor.SelectedText, DataFormats.Text);
					return;
				}
				catch (MessageException ex)
				{
					ServiceManager.HandleException(this, ex);
					return;
				}
			}
			if (p_args.KeyCode == Keys.A && p_args.Control)
			{
				p_args.Handled = true;
				this.codeEditor.InvokeCommand(ServiceManager.Commands.FindCommand("SelectAll", "Standard"), null);
			}
		}

		private void OnEditorKeyUp(object p_sender, KeyEventArgs p_args)
		{
			// The Apps key opens the menu at the caret, turning its text position into client and
			// then screen coordinates.
			if (p_args.KeyCode == Keys.Apps)
			{
				ITextEditor textEditor = (ITextEditor)p_sender;
				Point caretPosition = textEditor.CaretPosition;
				this.ShowPopupMenu(textEditor, ((Control)p_sender).PointToScreen(textEditor.PosToClient(caretPosition.X, caretPosition.Y)));
			}
		}

		private void OnCopyItemClick(object p_sender, ItemClickEventArgs p_args)
		{
			try
			{
				ClipboardUtils.SetDataToClipboard(this.codeEditor.SelectedText, DataFormats.Text);
			}
			catch (MessageException ex)
			{
				ServiceManager.HandleException(this, ex);
			}
		}

		private void OnSelectAllItemClick(object p_sender, ItemClickEventArgs p_args)
		{
			this.codeEditor.InvokeCommand(ServiceManager.Commands.FindCommand("SelectAll", "Standard"), null);
		}

		protected override void Dispose(bool p_disposing)
		{
			// The worker is unhooked and disposed whether or not p_disposing is set.
			if (this.backgroundWorker != null)
			{
				this.backgroundWorker.DoWork -= this.OnWorkerDoWork;
				this.backgroundWorker.RunWorkerCompleted -= this.OnWorkerCompleted;
				this.backgroundWorker.Dispose();
				this.backgroundWorker = null;
			}
			if (p_disposing && this.components != null)
			{
				// Disposing components also disposes the bar manager, the popup menu and any menu
				// items added to it.
				this.components.Dispose();
			}
			base.Dispose(p_disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.barManager = new BitmapBarManager(this.components);
			this.editorPopupMenu = new DPopupMenu(this.components);
			this.copyItem = new DBarButtonItem();
			this.selectAllItem = new DBarButtonItem();
			((ISupportInitialize)this.barManager).BeginInit();
			((ISupportInitialize)this.editorPopupMenu).BeginInit();
			this.SuspendLayout();
			this.barManager.Form = this;
			this.barManager.MaxItemId = 0;
			this.editorPopupMenu.Manager = this.barManager;
			this.editorPopupMenu.Name = "editorPopupMenu";
			this.copyItem.Id = 1;
			this.copyItem.Name = "buttonItemCopy";
			this.copyItem.ItemClick += this.OnCopyItemClick;
			this.selectAllItem.Id = 2;
			this.selectAllItem.Name = "buttonItemSelectAll";
			this.selectAllItem.ItemClick += this.OnSelectAllItemClick;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "SqlViewer";
			this.Size = new Size(486, 251);
			((ISupportInitialize)this.barManager).EndInit();
			((ISupportInitialize)this.editorPopupMenu).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Stays null when no text-editor service exists.
		/// </summary>
		private ITextEditor codeEditor;

		private IIocContainer container;

		private DBarCheckItem wordWrapItem;

		private DBarCheckItem showLineNumbersItem;

		/// <summary>
		/// The last item given to OnReady; completion compares it with the item the worker actually
		/// loaded.
		/// </summary>
		private ISearchResultItem currentItem;

		private BackgroundWorker backgroundWorker;

		private WaitOverlayControlHandle waitOverlay;

		private Control editorControl;

		private IContainer components;

		private BitmapBarManager barManager;

		private PopupMenu editorPopupMenu;

		private DBarButtonItem selectAllItem;

		private DBarButtonItem copyItem;

		/// <summary>
		/// Only '\n' splits lines; any '\r' stays at the end of the line.
		/// </summary>
		private readonly char[] lineSeparators = new char[] { '\n' };

		/// <summary>
		/// Space and tab end the name token in the name-based scan.
		/// </summary>
		private readonly char[] wordSeparators = new char[] { ' ', '\t' };
	}
}
