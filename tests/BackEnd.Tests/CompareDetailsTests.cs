using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The schema comparison document's smaller pieces as the shell joins them: the details panel's text comparison of the
	/// focused object's source and target DDL; then the rules they rest on.
	/// </summary>
	public class CompareDetailsTests
	{
		private const string Db = "backend_cmpdet";

		private static string ConnectionString
		{
			get { return Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL"); }
		}

		private static void Pump(Func<bool> done, Func<string> state = null)
		{
			DateTime until = DateTime.Now.AddSeconds(30);
			while (!done() && DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			Assert.True(done(), "Timed out. " + state?.Invoke());
		}

		private static IEnumerable<T> FindAll<T>(Control parent) where T : Control
		{
			foreach (Control child in parent.Controls)
			{
				if (child is T found)
					yield return found;
				foreach (T inner in FindAll<T>(child))
					yield return inner;
			}
		}

		/// <summary>
		/// The lines the editor's markers cover.
		/// </summary>
		private static int[] MarkedLines(ITextEditor editor)
		{
			return ((IEnumerable<ITextMarker>)editor.Markers).Select(m => m.Span.Start.Y).ToArray();
		}

		[Fact]
		public void ScompDetailsShowTheChangedTablesDdlWithItsDifferingLinesMarked()
		{
			if (ConnectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				Assert.IsType<TextCompareService>(ServiceManager.GetService<ITextCompareService>());
				Answers answers = new Answers();
				ServiceManager.Container.RegisterInstance<IMessageService>(answers);
				IDataConnection connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, ConnectionString);
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				string source = Db + "_src", target = Db + "_tgt";
				string file = Path.Combine(Path.GetTempPath(), "backend_cmpdet_" + Guid.NewGuid().ToString("N") + ".scomp");
				foreach (string statement in new[]
				{
					"DROP DATABASE IF EXISTS " + source, "DROP DATABASE IF EXISTS " + target, "CREATE DATABASE " + source, "CREATE DATABASE " + target,
					"CREATE TABLE " + source + ".changed (id INT PRIMARY KEY, amount BIGINT NOT NULL, note VARCHAR(10))",
					"CREATE TABLE " + target + ".changed (id INT PRIMARY KEY, amount INT NOT NULL, note VARCHAR(10))",
				})
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				ComparisonDocument<SchemaComparisonObject> document = null;
				try
				{
					ISchemaComparison saved = container.Resolve<ISchemaComparison>();
					saved.SourceProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, source);
					saved.TargetProvider = MetadataProviderFactory.CreateDatabaseProvider(container, connection, target);
					using (XmlWriter writer = XmlWriter.Create(file))
						saved.SaveToXml(writer);

					using (Timer user = new Timer { Interval = 50 })
					{
						user.Tick += (sender, e) =>
						{
							Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().LastOrDefault();
							if (wizard == null)
								return;
							user.Stop();
							((Button)wizard.Controls.Find("btnFinish", true).Single()).PerformClick();
						};
						user.Start();
						Assert.True(shell.OpenFile(file, null));
						document = (ComparisonDocument<SchemaComparisonObject>)ServiceManager.Documents.FindDocument(file);
						Pump(() => document.Comparison != null && document.Comparison.Result != null && !document.Comparison.IsRunning, () => "messages: " + string.Join(" / ", answers.Asked));
					}
					Control control = document.ComparisonControl;
					DevExpress.XtraGrid.GridControl grid = FindAll<DevExpress.XtraGrid.GridControl>(control).First();
					DataTable rows = null;
					Pump(() => (rows = grid.DataSource as DataTable) != null && rows.Rows.Count >= 1);
					DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;

					// Focusing the changed table shows both sides' DDL, lined up, with the differing line marked on each.
					ITextCompareControl compare = null;
					Pump(() => (compare = FindAll<Control>(control).OfType<ITextCompareControl>().SingleOrDefault()) != null);
					ITextEditor sourceEditor = (ITextEditor)FindAll<Control>((Control)compare).Single(c => c.Name == "SourceEditor");
					ITextEditor targetEditor = (ITextEditor)FindAll<Control>((Control)compare).Single(c => c.Name == "TargetEditor");
					// The grid may fill again as the document settles: the focus is set until the details show the row.
					Pump(() =>
					{
						int changed = Enumerable.Range(0, view.RowCount).Where(handle => view.IsDataRow(handle) && (string)view.GetDataRow(handle)["SourceObject"] == "changed").DefaultIfEmpty(-1).First();
						if (changed < 0)
							return false;
						if (view.FocusedRowHandle != changed)
							view.FocusedRowHandle = changed;
						return sourceEditor.Text.Contains("amount") && targetEditor.Text.Contains("amount");
					}, () => "source: " + sourceEditor.Text + "; target: " + targetEditor.Text);
					string[] sourceLines = TextDiff.SplitLines(sourceEditor.Text), targetLines = TextDiff.SplitLines(targetEditor.Text);
					Assert.Equal(sourceLines.Length, targetLines.Length);
					int amount = Array.FindIndex(sourceLines, l => l.Contains("amount"));
					Assert.Contains("bigint", sourceLines[amount], StringComparison.OrdinalIgnoreCase);
					Assert.DoesNotContain("bigint", targetLines[amount], StringComparison.OrdinalIgnoreCase);
					Assert.Equal(new[] { amount }, MarkedLines(sourceEditor));
					Assert.Equal(new[] { amount }, MarkedLines(targetEditor));

					// The grid's context menu: the comparison's commands (ShowChangesPopupProvider's) with the schema grid's,
					// in their order; the group-by menu holds its four groupings; the object menus offer nothing here, as no
					// object type has a menu of its own in this program.
					IPopupProvider popup = (IPopupProvider)typeof(ComparisonControl<SchemaComparisonObject>).GetProperty("PopupProvider", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
					List<IComparisonObject> selected = new List<IComparisonObject> { (IComparisonObject)view.GetDataRow(view.FocusedRowHandle)["Object"] };
					Assert.Equal(new[] { "ComparisonGroupBy", "ObjectsFilter", "ExpandAll", "CollapseAll", "ExcludeSelected", "IncludeSelected", "ResetOperationToDefault", "ComparisonSourceObject", "ComparisonTargetObject", "GenerateComparisonReport", "ScriptPreview", "ChangeComparison", "Refresh", "Synchronize" },
						popup.GetPopupCommands(selected, null).Select(c => c.Name));
					Assert.Equal(new[] { "ComparisonGroupByStatus", "ComparisonGroupByType", "ComparisonGroupByOperation", "ComparisonGroupByNoGroup" },
						popup.GetPopupCommands(selected, ServiceManager.Commands.FindCommand("ComparisonGroupBy", "DocumentCompare")).Select(c => c.Name));
					Assert.Empty(popup.GetPopupCommands(selected, ServiceManager.Commands.FindCommand("ComparisonSourceObject", "DocumentCompare")));
					// The grid's context menu as the shell shows it: the group-by command opens its groupings, which group.
					using (ContextMenuStrip menu = new ContextMenuStrip())
					{
						((CommandBarService)ServiceManager.CommandBars).AddPopupItems(menu.Items, selected, popup, null);
						ToolStripMenuItem groupBy = menu.Items.OfType<ToolStripMenuItem>().Single(item => item.DropDownItems.Count > 0);
						Assert.Equal(ServiceManager.Commands.FindCommand("ComparisonGroupBy", "DocumentCompare").Text, groupBy.Text);
						Assert.Equal(4, groupBy.DropDownItems.Count);
						groupBy.DropDownItems[3].PerformClick();
						Assert.Equal("", ((SchemaComparison)document.Comparison).CurrentGroupType);
						groupBy.DropDownItems[1].PerformClick();
						Assert.Equal("ObjectType", ((SchemaComparison)document.Comparison).CurrentGroupType);
					}

					// The script preview command shows its window; once the document's window is activated, the window
					// shows the script that synchronizes the selected table, and says which.
					Assert.IsType<EditorStylesOptionGroup>(ServiceManager.Options.GetOptionGroup("Text"));
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ScriptPreview", "DocumentCompare"), null));
					IToolWindow preview = ServiceManager.Windows.FindToolWindow(ToolWindows.ScriptPreview);
					Assert.IsType<Devart.SytaTor.Controls.ScriptPreviewControl>(preview.HostedControl);
					ITextEditor script = FindAll<Control>(preview.HostedControl).OfType<ITextEditor>().Single();
					document.SelectedObjects = selected;
					// The window the wizard's Finish made for the document.
					((ToolWindowService)ServiceManager.Windows).OnWindowActivated(document.Window);
					Pump(() => script.Text.Contains("ALTER TABLE"), () => "preview: " + script.Text);
					Assert.Contains("bigint", script.Text, StringComparison.OrdinalIgnoreCase);
					Assert.StartsWith(CompareSR.SchemaComparisonPreviewWindow + " - ", preview.Caption);
					Assert.Contains("changed", preview.Caption);

					// Hidden, the window only notes that the script changed; it shows the new script once it is on screen again.
					preview.Close();
					document.SelectedObjects = new List<IComparisonObject>();
					document.OnUpdatePreview();
					Assert.Contains("ALTER TABLE", script.Text);
					preview.ShowNoActivate();
					Pump(() => !script.Text.Contains("ALTER TABLE"), () => "preview: " + script.Text);
					Assert.Equal(CompareSR.SchemaComparisonPreviewWindow, preview.Caption);

					// The preview's own commands, registered with its editor: word wrap toggles, the large font is 1.2 times the
					// code font.
					ICommand wrap = new EditorCommand("WordWrapLocal"), large = new EditorCommand("LargeFontLocal");
					IPropertyProvider properties = (IPropertyProvider)script;
					Assert.Equal(CommandStatus.Handled, ((ICommandTarget)script).UpdateCommand(wrap, null));
					Assert.True(wrap.Enabled && !wrap.Checked);
					Assert.Equal(CommandStatus.Handled, ((ICommandTarget)script).InvokeCommand(wrap, null));
					Assert.True((bool)properties.GetProperty("WordWrap"));
					Assert.Equal(CommandStatus.Handled, ((ICommandTarget)script).InvokeCommand(large, null));
					Assert.Equal(12f, ((System.Drawing.Font)properties.GetProperty("Font")).Size, 3);
					ICommand numbers = new EditorCommand("ShowLineNumbersLocal");
					((ICommandTarget)script).InvokeCommand(numbers, null);
					((ICommandTarget)script).UpdateCommand(numbers, null);
					Assert.True(numbers.Checked);
				}
				finally
				{
					if (document != null)
						ServiceManager.Documents.CloseDocuments(new IDocument[] { document }, SaveOptions.NoSave);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + source, null);
					QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS " + target, null);
					File.Delete(file);
				}
			});
		}

		/// <summary>
		/// Answers every message with the button given.
		/// </summary>
		private sealed class Answers : IMessageService
		{
			public int Answer;
			public readonly List<string> Asked = new List<string>();

			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Asked.Add(text);
				return Answer;
			}

			public void ShowError(IWin32Window owner, string text)
			{
				Asked.Add(text);
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		/// <summary>
		/// A command of the text comparison's group, by name.
		/// </summary>
		private sealed class EditorCommand : ICommand
		{
			public EditorCommand(string name)
			{
				Name = name;
			}

			public string Name { get; }
			public string Group { get { return "TextCompare"; } }
			public bool Enabled { get; set; }
			public bool Checked { get; set; }
			public string Text { get; set; }
			public string ToolTip { get; set; }
			public int ImageId { get; set; }
			public bool Visible { get; set; }
		}

		private static void Close(IDocument document)
		{
			(document.Window as Form)?.Dispose();
			ServiceManager.Documents.CloseDocument(document, SaveOptions.DontSave);
		}

		[Fact]
		public void SynchronizationScriptOpensAsANewDocumentOrInTheDocumentOfItsFile()
		{
			StudioHost.Run("Ent", shell =>
			{
				Answers answers = new Answers { Answer = 1 };
				ServiceManager.Container.RegisterInstance<IMessageService>(answers);
				// The comparison control asks its comparison's container for the factory.
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				ISynchronizationFileOpenFactory factory = container.Resolve<ISynchronizationFileOpenFactory>();
				string directory = Path.Combine(Path.GetTempPath(), "backend_cmpsync_" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(directory);
				List<IDocument> opened = new List<IDocument>();
				try
				{
					// A script written for the editor opens as a new document under the moniker given, unsaved; its file goes.
					string script = Path.Combine(directory, "sync.tmp.sql"), moniker = Path.Combine(directory, "SchemaSync.sql");
					File.WriteAllText(script, "ALTER TABLE t MODIFY amount BIGINT;");
					IDocument editor = factory.CreateFileOpenStrategy(SynchronizeType.OpenScriptInEditor).Open(moniker, script, null, null);
					opened.Add(editor);
					Assert.Equal("ALTER TABLE t MODIFY amount BIGINT;", ((ITextDocument)editor).Text);
					Assert.Equal(moniker, editor.Moniker);
					Assert.Equal(moniker, editor.Name);
					Assert.True(editor.IsNew && editor.Modified);
					Assert.NotNull(editor.Window);
					Assert.False(File.Exists(script));
					Assert.Same(editor, ServiceManager.Documents.FindDocument(moniker));

					// A script saved to a file opens in the document of that file, the same one again once it is open; the
					// file stays.
					string saved = Path.Combine(directory, "saved.sql");
					File.WriteAllText(saved, "CREATE TABLE a (id INT);");
					ISynchronizationFileOpenStrategy toFile = factory.CreateFileOpenStrategy(SynchronizeType.SaveToFile);
					IDocument first = toFile.Open(Path.Combine(directory, "other.sql"), saved, null, null);
					opened.Add(first);
					Assert.Equal(saved, first.Moniker);
					Assert.False(first.IsNew);
					File.WriteAllText(saved, "CREATE TABLE b (id INT);");
					IDocument again = toFile.Open(Path.Combine(directory, "other.sql"), saved, null, null);
					Assert.Same(first, again);
					Assert.Equal("CREATE TABLE b (id INT);", ((ITextDocument)again).Text);
					Assert.True(File.Exists(saved));

					// A file its verifier refuses (a big XML file the user does not open) opens no document.
					string big = Path.Combine(directory, "big.xml");
					using (FileStream stream = new FileStream(big, FileMode.Create))
						stream.SetLength(51L * 1024 * 1024);
					int documents = ServiceManager.Documents.Count();
					Assert.Null(toFile.Open(Path.Combine(directory, "big2.xml"), big, null, null));
					Assert.Contains(answers.Asked, text => text.Contains(big));
					Assert.Equal(documents, ServiceManager.Documents.Count());

					// Other kinds of synchronization have no file to open.
					Assert.Throws<NotSupportedException>(() => factory.CreateFileOpenStrategy(SynchronizeType.ExecuteAgainstServer));
				}
				finally
				{
					foreach (IDocument document in opened)
						Close(document);
					Directory.Delete(directory, true);
				}
			});
		}

		[Fact]
		public void TextCompareControlLinesUpBothTextsAndMarksWhatDiffers()
		{
			StudioHost.Run("Ent", shell =>
			{
				ITextCompareControl compare = ServiceManager.GetService<ITextCompareService>().CreateControl(ServiceManager.GetService<ILanguageService>());
				using ((Control)compare)
				{
					ITextEditor source = (ITextEditor)FindAll<Control>((Control)compare).Single(c => c.Name == "SourceEditor");
					ITextEditor target = (ITextEditor)FindAll<Control>((Control)compare).Single(c => c.Name == "TargetEditor");

					// Lines that differ face each other, marked on both sides.
					compare.SetTexts("id INT\nname TEXT\nAMOUNT INT", "id INT\namount INT\nnote TEXT", null);
					Assert.Equal(new[] { "id INT", "name TEXT", "AMOUNT INT" }, TextDiff.SplitLines(source.Text));
					Assert.Equal(new[] { "id INT", "amount INT", "note TEXT" }, TextDiff.SplitLines(target.Text));
					Assert.Equal(new[] { 1, 2 }, MarkedLines(source));
					Assert.Equal(new[] { 1, 2 }, MarkedLines(target));

					// With the comparison's options letter case is no difference: the shared line stays level, and a line
					// only one side has faces an empty line on the other.
					SchemaComparisonOptions options = new SchemaComparisonOptions();
					options.SetValue("IgnoreCase", true);
					compare.SetTexts("id INT\nname TEXT\nAMOUNT INT", "id INT\namount INT\nnote TEXT", options);
					Assert.Equal(new[] { "id INT", "name TEXT", "AMOUNT INT", "" }, TextDiff.SplitLines(source.Text));
					Assert.Equal(new[] { "id INT", "", "amount INT", "note TEXT" }, TextDiff.SplitLines(target.Text));
					Assert.Equal(new[] { 1 }, MarkedLines(source));
					Assert.Equal(new[] { 3 }, MarkedLines(target));

					// Without ShowDifferences the texts are only lined up.
					compare.ShowDifferences = false;
					compare.SetTexts("a\nb", "a\nc", null);
					Assert.Empty(MarkedLines(source));
					Assert.Empty(MarkedLines(target));

					// A view setting goes to both editors and is told once.
					List<TextCompareControlProperties> changes = new List<TextCompareControlProperties>();
					compare.PropertyChanged += changes.Add;
					compare.WordWrap = true;
					compare.WordWrap = true;
					Assert.Equal(TextCompareControlProperties.WrapMode, Assert.Single(changes));
					Assert.True((bool)((IPropertyProvider)source).GetProperty("WordWrap") && (bool)((IPropertyProvider)target).GetProperty("WordWrap"));
				}
			});
		}

		private static string Kinds(IList<TextDiffLine> lines)
		{
			return string.Join(" ", lines.Select(l => l.Kind + ":" + l.SourceLine + "/" + l.TargetLine));
		}

		[Fact]
		public void TextDiffKeepsSharedLinesAndPairsTheRest()
		{
			// One line changed, one line only the source has, one only the target has.
			string source = "CREATE TABLE t (\n  id INT\n  a INT\n  b INT\n  c INT\n)";
			string target = "CREATE TABLE t (\n  id INT\n  a BIGINT\n  c INT\n  d INT\n)";
			Assert.Equal("Equal:0/0 Equal:1/1 Changed:2/2 SourceOnly:3/-1 Equal:4/3 TargetOnly:-1/4 Equal:5/5",
				Kinds(TextDiff.Compare(source, target, false, false, false)));

			// More lines replaced on one side than the other: pairs while both have one, then the longer side alone.
			Assert.Equal("Equal:0/0 Changed:1/1 Changed:2/2 SourceOnly:3/-1 Equal:4/3",
				Kinds(TextDiff.Compare("x\na\nb\nc\ny", "x\n1\n2\ny", false, false, false)));

			// A missing side is all lines the other has; two missing sides have none.
			Assert.Equal("TargetOnly:-1/0 TargetOnly:-1/1", Kinds(TextDiff.Compare(null, "a\r\nb", false, false, false)));
			Assert.Empty(TextDiff.Compare(null, string.Empty, false, false, false));
		}

		[Fact]
		public void TextDiffIgnoresCaseWhiteSpaceAndCommentsWhenAsked()
		{
			Assert.Equal("Changed:0/0", Kinds(TextDiff.Compare("id int", "ID INT", false, false, false)));
			Assert.Equal("Equal:0/0", Kinds(TextDiff.Compare("id int", "ID INT", true, false, false)));

			Assert.Equal("Changed:0/0", Kinds(TextDiff.Compare("  id   INT ", "id INT", false, false, false)));
			Assert.Equal("Equal:0/0", Kinds(TextDiff.Compare("  id\t  INT ", "id INT", false, true, false)));

			// Line, hash and block comments go (a block's line breaks stay); quoted text and the versioned comment the
			// server runs stay.
			string source = "a INT, -- first\nb INT /* two\nlines */ ,\nc INT # third\nd VARCHAR(5) DEFAULT '-- kept'\n/*!50100 PARTITION BY HASH(a) */";
			string target = "a INT, \nb INT\n ,\nc INT \nd VARCHAR(5) DEFAULT '-- kept'\n/*!50100 PARTITION BY HASH(a) */";
			Assert.Equal("Equal:0/0 Equal:1/1 Equal:2/2 Equal:3/3 Equal:4/4 Equal:5/5", Kinds(TextDiff.Compare(source, target, false, true, true)));
			Assert.Contains("Changed", Kinds(TextDiff.Compare(source, target, false, true, false)));
			Assert.Equal("Changed:0/0", Kinds(TextDiff.Compare("DEFAULT '-- a'", "DEFAULT '-- b'", false, false, true)));
			Assert.Equal("Changed:0/0", Kinds(TextDiff.Compare("/*!50100 HASH(a) */", "/*!50100 HASH(b) */", false, false, true)));
		}
	}
}
