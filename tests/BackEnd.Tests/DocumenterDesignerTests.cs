using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataGenerator;
using DocumentationGeneration;
using DocumenterUI;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.CommadLineSettingsEditor;
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.Documenter.ViewModel;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using DevExpress.XtraTreeList;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The documenter designer's screens: the tree's filter in a new .ddoc document's window, and the "save command
	/// line" editor of the document.
	/// </summary>
	[Collection("Windows Forms")]
	public class DocumenterDesignerTests
	{
		private static DocumenterCommandLineParameters Parameters()
		{
			return new DocumenterCommandLineParameters { ProjFile = "/tmp/sales.ddoc", DocumentFormat = FileFormat.Pdf, Author = "Ann \"A\" Lee", OutputFile = "/tmp/sales.pdf" };
		}

		[Fact]
		public void CommandLineWritesTheSwitchesThatHoldValuesAndAlwaysTheBreadcrumbs()
		{
			DocumenterCmdEditorBuilder builder = new DocumenterCmdEditorBuilder(new IocContainer(), Parameters());

			Assert.Equal(new[] { "projfile", "documentformat", "outputfile", "author", "breadcrumbs" }, builder.Attributes.Where(a => a.Enabled).Select(a => a.Key));
			Assert.Equal("/document /projfile:\"/tmp/sales.ddoc\" /documentformat:Pdf /outputfile:\"/tmp/sales.pdf\" /author:\"Ann \"\"A\"\" Lee\" /breadcrumbs:Y", builder.Model.GetCmdText());

			// Turned off, the breadcrumbs switch stays, with N.
			builder.Attributes.Single(a => a.Key == "breadcrumbs").Enabled = false;
			Assert.EndsWith("/author:\"Ann \"\"A\"\" Lee\" /breadcrumbs:N", builder.Model.GetCmdText());
		}

		/// <summary>
		/// The databases (a list with a space after each comma) are one quoted switch, as /document reads them.
		/// </summary>
		[Fact]
		public void CommandLineQuotesTheListOfDatabases()
		{
			DocumenterCommandLineParameters parameters = Parameters();
			parameters.Databases = "sales, hr";
			DocumenterCmdEditorBuilder builder = new DocumenterCmdEditorBuilder(new IocContainer(), parameters);
			Assert.Contains("database", builder.Attributes.Where(a => a.Enabled).Select(a => a.Key));
			Assert.Contains(" /database:\"sales, hr\" ", builder.Model.GetCmdText());
		}

		[Fact]
		public void EditorFormShowsTheCommandLineOfTheSwitchesChecked()
		{
			DocumenterCmdEditorBuilder builder = new DocumenterCmdEditorBuilder(new IocContainer(), Parameters());
			using (CmdSettingsEditorForm form = new CmdSettingsEditorForm(new IocContainer(), 3000, "Documentation"))
			{
				form.Initialize(builder);
				form.Show();
				Application.DoEvents();
				Assert.Contains("/author:", form.CommandText);

				// The row of the author: its check box off, its switch leaves the command line.
				Control authorLabel = form.Controls.OfType<TableLayoutPanel>().Single().Controls.OfType<Label>().Single(l => l.Text == DocumenterSR.DocumenterCmdEditor_Author);
				TableLayoutPanel rows = (TableLayoutPanel)authorLabel.Parent;
				CheckBox authorCheck = (CheckBox)rows.GetControlFromPosition(0, rows.GetRow(authorLabel));
				authorCheck.Checked = false;
				Assert.DoesNotContain("/author:", form.CommandText);
				Assert.Contains("/projfile:", form.CommandText);
				form.Close();
			}
		}

		/// <summary>
		/// Answers every question with the answer given, and keeps the texts asked.
		/// </summary>
		private sealed class Messages : IMessageService
		{
			public readonly List<string> Asked = new List<string>();

			public int Answer { get; set; }

			public string DefaultCaption
			{
				get { return "Test"; }
			}

			public int ShowMessage(IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Asked.Add(text);
				return Answer;
			}

			public void ShowError(IWin32Window owner, string text)
			{
				Asked.Add(text);
			}
		}

		/// <summary>
		/// A new .ddoc in the studio, in its window, made by the documenter's document factory.
		/// </summary>
		private static DataGeneratorDocument OpenDocument(Devart.SytaTor.Shell.SytaTorShell shell)
		{
			shell.OpenEditor("Documentation1.ddoc", typeof(Devart.SytaTor.Documenter.MySql.DocumentFactory).GUID, new Devart.Shell.Common.Document.DocumentData());
			return (DataGeneratorDocument)ServiceManager.Documents.ActiveDocument;
		}

		private static T Find<T>(Control control) where T : Control
		{
			if (control is T found)
				return found;
			return control.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
		}

		private static TreeNodeViewModel Node(string name, bool hasChild, params TreeNodeViewModel[] children)
		{
			TreeNodeViewModel node = new TreeNodeViewModel(name, hasChild) { DocModel = new DocModel("Object") { Name = name } };
			node.Nodes?.AddRange(children);
			return node;
		}

		[Fact]
		public void TreeFilterHidesTheBranchesWithNoMatchingObjectAndKeepsTheCoverPage()
		{
			StudioHost.Run("Ent", shell =>
			{
				DataGeneratorDocument document = OpenDocument(shell);
				Control view = document.GetView();
				Application.DoEvents();
				// As the designer's run leaves it before it fills the tree, whose focused cover page it then shows: a model with
				// its cover page, and the progress panel.
				GenerationModel coverPage = new GenerationModel();
				document.Model = new DocModel("Project");
				document.Model.AddProperty(new Property("CoverPage", coverPage, false));
				DocumenterPresentation.RootPresenter presenter = document.GetPresenter();
				typeof(DocumenterPresentation.RootPresenter).GetField("progressPresenter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(presenter, new DocumenterProgress.DocumenterProgressPresenter((DocumentModel.DocumentPresenter)Field(presenter, "htmlPresenter"), presenter.GetEventAggregator()));

				Devart.SytaTor.Documenter.Views.TreeView tree = Find<Devart.SytaTor.Documenter.Views.TreeView>(view);
				TreeNodeViewModel cover = new TreeNodeViewModel("Cover Page", false) { DocModel = coverPage };
				cover.AllowFilter = false;
				tree.Show(new TreeViewModel
				{
					CoverPage = cover,
					ServersPage = Node("Servers", true, Node("localhost", true,
						Node("Databases", true, Node("shop", true), Node("sales", true)),
						Node("Users", true, Node("ann", false), Node("bob", false))))
				});
				TreeList list = Find<TreeList>(tree);
				Func<string, bool> visible = name => list.FindNode(n => (string)n.GetValue(0) == name).Visible;
				string[] names = { "Servers", "localhost", "Databases", "shop", "sales", "Users", "ann", "bob" };

				// Typed in the filter box: no object holds the text, so every branch goes; the cover page is not filtered.
				Find<FilterControl>(tree).SetTextAndActivate("zz");
				Assert.True(visible("Cover Page"));
				Assert.All(names, name => Assert.False(visible(name), name));

				// Cleared, the filter shows everything again.
				Find<FilterControl>(tree).SetTextAndActivate(string.Empty);
				Assert.All(names, name => Assert.True(visible(name), name));
			});
		}

		/// <summary>
		/// The design view's toolbar shows its actions but not Debug Design, which the view hides (Visibility Never).
		/// </summary>
		[Fact]
		public void DesignToolbarShowsItsActionsButNotDebugDesign()
		{
			StudioHost.Run("Ent", shell =>
			{
				Control view = OpenDocument(shell).GetView();
				Application.DoEvents();
				Func<string, ToolStripItem> item = name => ((DevExpress.XtraBars.BarItem)Field(view, name)).Links.Single().ToolStripItem;
				Assert.True(item("btnGenerate").Available);
				Assert.False(item("bar_DebugDesign").Available);
			});
		}

		private sealed class Feedback : ControlBinding.IViewInitializer
		{
			public bool IsInitialized { get; private set; }

			public void AttachTo(Control control)
			{
			}

			public void Initialize()
			{
				IsInitialized = true;
			}

			public bool IsContentVisible()
			{
				return true;
			}
		}

		/// <summary>
		/// Cancel under a generation run that ended with an error, no document's metadata having been read before, clears
		/// the progress list.
		/// </summary>
		[Fact]
		public void CancelAfterAGenerationThatFailedClearsTheProgress()
		{
			StudioHost.Run("Ent", shell =>
			{
				DocumenterProgress.DocumenterProgressPresenter progress = new DocumenterProgress.DocumenterProgressPresenter(new Feedback(), null);
				Devart.SytaTor.Repository.IProgress run = progress.BeginDocumentation(new IDocModel[0]);
				run.StartProgress("Generating");
				run.SetMessage(new Exception("Access denied"));

				progress.Cancel();

				Assert.Empty(progress.DataSource);
			});
		}

		[Fact]
		public void GenerateDialogKeepsTheFormatPickedAndAsksBeforeReplacingAFolder()
		{
			StudioHost.Run("Ent", shell => GenerateDialog(OpenDocument(shell)));
		}

		private static void GenerateDialog(DataGeneratorDocument document)
		{
			Messages messages = new Messages();
			ServiceManager.Container.RegisterInstance<IMessageService>(messages);
			document.Properties = new DocumenterProperties(new IDataConnection[0], null);
			string folder = Path.Combine(Path.GetTempPath(), "documenter-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				using (GenerateDocumentationDialog dialog = new GenerateDocumentationDialog())
				{
					DocumenterViewModel presenter = new DocumenterViewModel(document);
					dialog.SetPresenter(presenter);
					dialog.Show();
					Application.DoEvents();
					Button generate = dialog.Controls.Cast<Control>().Select(Find<TableLayoutPanel>).First(p => p != null).Controls.OfType<Button>().Single(b => b.Text == "&Generate");

					// HTML into a folder that exists: the user is asked, and No keeps the dialog open with nothing applied.
					presenter.GetHtmlOptions().Directory = folder;
					messages.Answer = 1;
					generate.PerformClick();
					Assert.Single(messages.Asked);
					Assert.Contains(folder, messages.Asked[0]);
					Assert.Equal(DialogResult.None, dialog.DialogResult);
					Assert.Null(document.Properties.GetGenerationOptions().FileName);

					// Yes: the HTML options and the folder typed go to the document's options.
					messages.Answer = 0;
					generate.PerformClick();
					Assert.Equal(DialogResult.OK, dialog.DialogResult);
					Assert.Equal(FileFormat.Html, document.Properties.GetGenerationOptions().FileFormat);
					Assert.Equal(folder, document.Properties.GetGenerationOptions().FileName);
					dialog.DialogResult = DialogResult.None;

					// The PDF button picks the format; the file name is kept with the .pdf extension.
					Find<ToolStrip>(dialog).Items.Cast<ToolStripItem>().Single(i => i.Text == "PDF").PerformClick();
					Assert.Equal(FileFormat.Pdf, presenter.SelectedFormat);
					presenter.GetPdfOptions().FileName = Path.Combine(folder, "sales");
					generate.PerformClick();
					Assert.Equal(DialogResult.OK, dialog.DialogResult);
					Assert.Equal(FileFormat.Pdf, document.Properties.GetGenerationOptions().FileFormat);
					Assert.Equal(Path.Combine(folder, "sales.pdf"), document.Properties.GetGenerationOptions().FileName);
					Assert.True(presenter.GetHasChanges());
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		private static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
		}

		private static void PumpUntil(Func<bool> done)
		{
			for (DateTime end = DateTime.Now.AddSeconds(60); !done(); System.Threading.Thread.Sleep(20))
			{
				Assert.True(DateTime.Now < end, "The designer did not get there in a minute.");
				Application.DoEvents();
			}
		}

		/// <summary>
		/// In the studio, a new .ddoc (the document factory's own) takes the program's connection, not open (as one kept from
		/// an earlier run), in Add Connection's picker, whose hint names it; two tables picked in the database's objects,
		/// listed when it is expanded, Generate writes their HTML pages into the folder typed in the dialog.
		/// </summary>
		[Fact]
		public void NewDocumentOnAKeptConnectionGeneratesHtmlOfTheTablesPickedIntoTheFolderChosen()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			string folder = Path.Combine(Path.GetTempPath(), "ddoc-html-" + Guid.NewGuid().ToString("N"));
			StudioHost.Run("Ent", shell =>
			{
				IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
				foreach (IDataConnection left in connections.GetConnections().ToList())
					connections.RemoveConnection(left);
				IDataConnection connection = connections.CreateConnection(Constants.MySqlProviderId, connectionString);
				connection.ConnectionSupport.Open();
				Devart.SytaTor.Common.MySql.QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE DATABASE IF NOT EXISTS backend_docdesign", null);
				foreach (string table in new[] { "customers", "orders", "notes" })
					Devart.SytaTor.Common.MySql.QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "CREATE TABLE IF NOT EXISTS backend_docdesign." + table + " (id INT PRIMARY KEY)", null);
				connection.ConnectionSupport.Close();
				shell.OpenEditor("Documentation1.ddoc", typeof(Devart.SytaTor.Documenter.MySql.DocumentFactory).GUID, new Devart.Shell.Common.Document.DocumentData());
				DataGeneratorDocument document = (DataGeneratorDocument)ServiceManager.Documents.ActiveDocument;
				// The dialogs are answered as they open: every connection listed is ticked and selected; the folder is typed.
				Timer answer = new Timer { Interval = 200 };
				answer.Tick += (sender, e) =>
				{
					if (Application.OpenForms.OfType<ConnectionSelection.SelectConnectionForm>().LastOrDefault() is ConnectionSelection.SelectConnectionForm picker)
					{
						DataConnectionSelection.ConnectionSelectionViewModel rows = (DataConnectionSelection.ConnectionSelectionViewModel)Field(picker, "viewModel");
						Assert.Equal(new[] { connection }, rows.Connections.Select(row => row.Connection));
						DataGridView grid = (DataGridView)Field(picker, "gridMain");
						DevExpress.Utils.ToolTipController tips = (DevExpress.Utils.ToolTipController)Field(picker, "toolTipController");
						Assert.Contains(Enumerable.Range(0, grid.ColumnCount).Select(column => grid.GetCellDisplayRectangle(column, 0, false))
							.Select(cell => tips.GetObjectInfo(grid, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2))?.Text), tip => tip != null && tip.Contains(connection.ConnectionSupport.ServerIdentity));
						// The connection is ticked as a user does it, by a click on its box (the click comes back on a later tick).
						if (!rows.Connections.Single().Included)
						{
							Rectangle box = grid.GetCellDisplayRectangle(0, 0, false);
							Point at = grid.PointToScreen(new Point(box.X + box.Width / 2, box.Y + box.Height / 2));
							picker.BringToFront();
							System.Diagnostics.Process.Start("xdotool", "mousemove " + at.X + " " + at.Y + " click 1").WaitForExit();
							return;
						}
						((Button)Field(picker, "btnConnect")).PerformClick();
					}
					if (Application.OpenForms.OfType<GenerateDocumentationDialog>().LastOrDefault() is GenerateDocumentationDialog dialog)
					{
						dialog.GetPresenter().GetHtmlOptions().Directory = folder;
						((Button)Field(dialog, "btnGenerate")).PerformClick();
					}
				};
				answer.Start();
				try
				{
					Control view = document.GetView();
					view.BeginInvoke((Action)(() => ((DevExpress.XtraBars.BarItem)Field(view, "btnAddConnection")).PerformClick()));
					PumpUntil(() => document.Model != null);
					TreeList tree = (TreeList)Field(((Control)Field(view, "pnHostLeft")).Controls.OfType<Devart.SytaTor.Documenter.Views.TreeView>().Single(), "treeList");
					Func<DevExpress.XtraTreeList.Nodes.TreeListNode, string> name = node => ((TreeNodeViewModel)node.Tag).Name;
					DevExpress.XtraTreeList.Nodes.TreeListNode database = null;
					PumpUntil(() => (database = tree.FindNode(node => name(node) == "backend_docdesign")) != null);
					// The user clicks the database, which gives the tree the keyboard, and opens it with Right.
					Rectangle label = database.NativeNode.Bounds;
					Point at = tree.PointToScreen(new Point(label.X + label.Width / 2, label.Y + label.Height / 2));
					tree.TopLevelControl.BringToFront();
					System.Diagnostics.Process.Start("xdotool", "mousemove --sync " + at.X + " " + at.Y + " click 1").WaitForExit();
					PumpUntil(() => tree.Focused && tree.FocusedNode == database);
					System.Diagnostics.Process.Start("xdotool", "key Right").WaitForExit();
					PumpUntil(() => database.Nodes.Count > 0);
					foreach (DevExpress.XtraTreeList.Nodes.TreeListNode table in database.Nodes.Single(node => name(node) == "Tables").Nodes.Where(node => name(node) != "notes"))
					{
						// As a click on its check box: the node is focused, then checked.
						tree.SetFocusedNode(table);
						tree.SetNodeCheckState(table, CheckState.Checked, true);
					}
					// The database is the node shown when the run ends.
					tree.SetFocusedNode(database);
					DevExpress.XtraBars.BarItem generate = (DevExpress.XtraBars.BarItem)Field(view, "btnGenerate");
					PumpUntil(() => generate.Enabled);
					view.BeginInvoke((Action)(() => generate.PerformClick()));
					PumpUntil(() => Directory.Exists(folder) && Directory.GetFiles(folder, "orders.html", SearchOption.AllDirectories).Length == 1);
					Assert.Equal(new[] { "Tables.html", "customers.html", "orders.html" }, Directory.GetFiles(Path.GetDirectoryName(Directory.GetFiles(folder, "orders.html", SearchOption.AllDirectories)[0]), "*.html").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
					// OK of the progress panel gives the designer back: its actions and its tree.
					Button ok = (Button)Field(Find<Devart.SytaTor.Controls.ProgressControl>(view), "okButton");
					PumpUntil(() => ok.Visible);
					ok.PerformClick();
					PumpUntil(() => generate.Enabled);
					Assert.True(tree.Enabled);
				}
				finally
				{
					answer.Dispose();
					Devart.SytaTor.Common.MySql.QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE IF EXISTS backend_docdesign", null);
					if (Directory.Exists(folder))
						Directory.Delete(folder, true);
				}
			});
		}

		/// <summary>
		/// A .ddoc opened from its file and generated at once, no node of its tree clicked: the cover page is the node
		/// focused, and OK of the progress panel gives the designer back. The file was saved on a connection made in New
		/// Connection (its Database left empty); it opens on that connection as kept for the next start, asking nothing.
		/// </summary>
		[Fact]
		public void DocumentOpenedFromItsFileAndGeneratedGivesTheDesignerBack()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			string folder = Path.Combine(Path.GetTempPath(), "ddoc-open-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			string fileName = Path.Combine(folder, "shop.ddoc");
			StudioHost.Run("Ent", shell =>
			{
				IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
				foreach (IDataConnection left in connections.GetConnections().ToList())
					connections.RemoveConnection(left);
				Devart.Data.MySql.MySqlConnectionStringBuilder settings = new Devart.Data.MySql.MySqlConnectionStringBuilder(connectionString);
				IDataConnection made = connections.CreateConnection(Constants.MySqlProviderId, new Devart.Data.MySql.MySqlConnectionStringBuilder { Host = settings.Host, Port = settings.Port, UserId = settings.UserId, Password = settings.Password, Database = string.Empty }.ConnectionString);
				DataConnectionModelSerializer kept = new DataConnectionModelSerializer(made);
				string saved = made.ConnectionSupport.ConnectionString;
				connections.RemoveConnection(made);
				_ = new DataConnectionModelSerializer { Provider = kept.Provider, ConnectionString = kept.ConnectionString }.DataConnectionModel;
				IDataConnection connection = connections.GetConnections().Single();
				WriteProject(fileName, saved, connection.Name, "<Section Uid=\"Root[Project].CoverPage[CoverPage]\" Included=\"true\" /><Section Uid=\"Root[Project].List[Servers].Server[" + connection.Name + "].List[Databases].Database[mysql]\" Included=\"true\" />");
				Timer answer = new Timer { Interval = 200 };
				answer.Tick += (sender, e) =>
				{
					// A connection not found is asked about; the question is closed, and the document opens without it.
					Application.OpenForms.OfType<Form>().FirstOrDefault(form => form.Text == DbStringsRes.ConnectionNotFound)?.Close();
					if (Application.OpenForms.OfType<GenerateDocumentationDialog>().LastOrDefault() is GenerateDocumentationDialog dialog)
					{
						dialog.GetPresenter().GetHtmlOptions().Directory = Path.Combine(folder, "html");
						((Button)Field(dialog, "btnGenerate")).PerformClick();
					}
				};
				answer.Start();
				try
				{
					Assert.True(shell.OpenFile(fileName, null));
					Assert.Equal(new[] { connection }, ((DataGeneratorDocument)ServiceManager.Documents.ActiveDocument).Properties.Connections);
					Control view = ((DataGeneratorDocument)ServiceManager.Documents.ActiveDocument).GetView();
					TreeList tree = (TreeList)Field(((Control)Field(view, "pnHostLeft")).Controls.OfType<Devart.SytaTor.Documenter.Views.TreeView>().Single(), "treeList");
					DevExpress.XtraBars.BarItem generate = (DevExpress.XtraBars.BarItem)Field(view, "btnGenerate");
					PumpUntil(() => generate.Enabled);
					Assert.Same(tree.Nodes[0], tree.FocusedNode);
					// A connection the project does not use, made and removed (a New Connection the server refused), leaves the project as it is.
					object properties = ((DataGeneratorDocument)ServiceManager.Documents.ActiveDocument).Properties;
					connections.RemoveConnection(connections.CreateConnection(Constants.MySqlProviderId, "host=127.0.0.1;port=1;user id=u"));
					Assert.Same(properties, ((DataGeneratorDocument)ServiceManager.Documents.ActiveDocument).Properties);
					view.BeginInvoke((Action)(() => generate.PerformClick()));
					PumpUntil(() => Find<Devart.SytaTor.Controls.ProgressControl>(view) != null);
					Button ok = (Button)Field(Find<Devart.SytaTor.Controls.ProgressControl>(view), "okButton");
					PumpUntil(() => ok.Visible);
					Assert.NotEmpty(Directory.GetFiles(Path.Combine(folder, "html"), "*.html", SearchOption.AllDirectories));
					ok.PerformClick();
					PumpUntil(() => generate.Enabled);
					Assert.True(tree.Enabled);
				}
				finally
				{
					answer.Dispose();
				}
			});
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// A .ddoc generated on a user that may read its database but not the definition of the view it holds: the
		/// server's refusal goes to the Error List, and OK of the progress panel gives the designer back.
		/// </summary>
		[Fact]
		public void GenerationThatTheServerRefusesGoesToTheErrorList()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			string fileName = Path.Combine(Path.GetTempPath(), "ddoc-deny-" + Guid.NewGuid().ToString("N") + ".ddoc");
			StudioHost.Run("Ent", shell =>
			{
				IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
				foreach (IDataConnection left in connections.GetConnections().ToList())
					connections.RemoveConnection(left);
				IDataConnection root = connections.CreateConnection(Constants.MySqlProviderId, connectionString);
				root.ConnectionSupport.Open();
				foreach (string sql in new[] { "DROP USER IF EXISTS backend_docdeny", "CREATE DATABASE IF NOT EXISTS backend_docdeny", "CREATE OR REPLACE VIEW backend_docdeny.v AS SELECT 1 AS id",
					"CREATE USER backend_docdeny IDENTIFIED BY 'deny'", "GRANT SELECT ON backend_docdeny.* TO backend_docdeny", "GRANT SELECT ON mysql.* TO backend_docdeny" })
					Devart.SytaTor.Common.MySql.QueryHelper.ExecuteNonQuery(root.ConnectionSupport, sql, null);
				Devart.Data.MySql.MySqlConnectionStringBuilder settings = new Devart.Data.MySql.MySqlConnectionStringBuilder(connectionString);
				IDataConnection connection = connections.CreateConnection(Constants.MySqlProviderId, new Devart.Data.MySql.MySqlConnectionStringBuilder { Host = settings.Host, Port = settings.Port, UserId = "backend_docdeny", Password = "deny" }.ConnectionString);
				WriteProject(fileName, connection.ConnectionSupport.ConnectionString, connection.Name, "<Section Uid=\"Root[Project].List[Servers].Server[" + connection.Name + "].List[Databases].Database[backend_docdeny]\" Included=\"true\" />");
				Timer answer = new Timer { Interval = 200 };
				answer.Tick += (sender, e) =>
				{
					if (Application.OpenForms.OfType<GenerateDocumentationDialog>().LastOrDefault() is GenerateDocumentationDialog dialog)
					{
						dialog.GetPresenter().GetHtmlOptions().Directory = fileName + ".html";
						((Button)Field(dialog, "btnGenerate")).PerformClick();
					}
				};
				answer.Start();
				try
				{
					Assert.True(shell.OpenFile(fileName, null));
					DataGeneratorDocument document = (DataGeneratorDocument)ServiceManager.Documents.ActiveDocument;
					Control view = document.GetView();
					DevExpress.XtraBars.BarItem generate = (DevExpress.XtraBars.BarItem)Field(view, "btnGenerate");
					PumpUntil(() => generate.Enabled);
					view.BeginInvoke((Action)(() => generate.PerformClick()));
					PumpUntil(() => Find<Devart.SytaTor.Controls.ProgressControl>(view) != null);
					Button ok = (Button)Field(Find<Devart.SytaTor.Controls.ProgressControl>(view), "okButton");
					PumpUntil(() => ok.Visible);
					Assert.Contains("SHOW VIEW command denied", Assert.Single(ServiceManager.ErrorList.GetErrors(document.Moniker)).Description);
					ok.PerformClick();
					PumpUntil(() => generate.Enabled);
				}
				finally
				{
					answer.Dispose();
					File.Delete(fileName);
					Devart.SytaTor.Common.MySql.QueryHelper.ExecuteNonQuery(root.ConnectionSupport, "DROP USER IF EXISTS backend_docdeny", null);
					Devart.SytaTor.Common.MySql.QueryHelper.ExecuteNonQuery(root.ConnectionSupport, "DROP DATABASE IF EXISTS backend_docdeny", null);
				}
			});
		}

		/// <summary>
		/// A saved .ddoc opened on one of two connections to one server: Add Connection with the other one ticked adds a
		/// server the file lacks, and the document is marked modified, so that closing it asks to save.
		/// </summary>
		[Fact]
		public void AServerAddedToASavedProjectMarksItModified()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			string fileName = Path.Combine(Path.GetTempPath(), "ddoc-add-" + Guid.NewGuid().ToString("N") + ".ddoc");
			StudioHost.Run("Ent", shell =>
			{
				IDataConnectionService connections = ServiceManager.GetService<IDataConnectionService>();
				foreach (IDataConnection left in connections.GetConnections().ToList())
					connections.RemoveConnection(left);
				IDataConnection first = connections.CreateConnection(Constants.MySqlProviderId, connectionString + ";Database=mysql");
				IDataConnection second = connections.CreateConnection(Constants.MySqlProviderId, connectionString + ";Database=sys");
				WriteProject(fileName, first.ConnectionSupport.ConnectionString, first.Name, "<Section Uid=\"Root[Project].CoverPage[CoverPage]\" Included=\"true\" />");
				Timer answer = new Timer { Interval = 200 };
				answer.Tick += (sender, e) =>
				{
					if (Application.OpenForms.OfType<ConnectionSelection.SelectConnectionForm>().LastOrDefault() is ConnectionSelection.SelectConnectionForm picker)
					{
						((DataConnectionSelection.ConnectionSelectionViewModel)Field(picker, "viewModel")).Connections.Single(row => row.Connection == second).Included = true;
						((Button)Field(picker, "btnConnect")).PerformClick();
					}
				};
				answer.Start();
				try
				{
					Assert.True(shell.OpenFile(fileName, null));
					DataGeneratorDocument document = (DataGeneratorDocument)ServiceManager.Documents.ActiveDocument;
					Control view = document.GetView();
					DevExpress.XtraBars.BarItem add = (DevExpress.XtraBars.BarItem)Field(view, "btnAddConnection");
					PumpUntil(() => add.Enabled);
					Assert.False(document.Modified);
					view.BeginInvoke((Action)(() => add.PerformClick()));
					PumpUntil(() => document.Properties.Connections.Length == 2);
					Assert.True(document.Modified);
				}
				finally
				{
					answer.Dispose();
					File.Delete(fileName);
				}
			});
		}

		/// <summary>
		/// Writes a .ddoc of one MySQL server (its connection string and name) whose included section holds sections.
		/// </summary>
		private static void WriteProject(string fileName, string connectionString, string connectionName, string sections)
		{
			File.WriteAllText(fileName, "<SerializationModel><Settings><FileFormat>Html</FileFormat><Servers><Server><Provider>MySql</Provider><ConnectionString>"
				+ System.Security.SecurityElement.Escape(connectionString) + "</ConnectionString><ConnectionName>" + connectionName + "</ConnectionName></Server></Servers></Settings><IncludedSection>"
				+ sections + "</IncludedSection></SerializationModel>");
		}

		private static DocModelCollection Collection(string name, params string[] objects)
		{
			DocModelCollection collection = new DocModelCollection { Name = name };
			collection.AddObjects(objects.Select(o => (IDocModel)new DocModel(name.TrimEnd('s')) { Name = o }).ToList(), name);
			return collection;
		}

		[Fact]
		public void ReadDatabaseNodeGetsAGroupForEachKindItHoldsWithItsObjects()
		{
			ShellHost.Start("Ent");
			DocModel database = new DocModel("Database") { Name = "shop" };
			database.AddMember(new Property("Tables", Collection("Tables", "customers", "orders")));
			database.AddMember(new Property("Views", Collection("Views")));
			database.AddMember(new Property("Procedures", Collection("Procedures", "add_order")));
			database.AddMember(new Property("Hidden", Collection("Hidden", "x"), false));
			TreeNodeViewModel node = new TreeNodeViewModel("shop", true) { DocModel = database };

			new Devart.SytaTor.Documenter.MySql.DatabaseTreeBuilder().Build(node, database);

			// Empty and hidden collections give no group.
			Assert.Equal(new[] { "Tables", "Procedures" }, node.Nodes.Select(n => n.DocModel.Name));
			Assert.Equal(new[] { "customers", "orders" }, node.Nodes[0].Nodes.Select(n => n.Name));
			Assert.False(node.Nodes[0].Nodes[0].CanHaveNodes);
		}
	}
}
