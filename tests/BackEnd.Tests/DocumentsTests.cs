/*
 * Tests text and XML documents and the studio's document service. Each test runs inside
 * StudioHost.Run, some with files opened at start-up. Every test instance gets its own temp
 * directory, created in the constructor and deleted in Dispose. File writes a text file in a
 * chosen encoding, and BigFile makes a 51 MB file. Answers replaces IMessageService in the
 * container so prompts return a preset button and the last question asked is recorded. The window
 * tests act as the user through Close, PerformClick and a timer that answers the wizards and the
 * New File dialog.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using ErrorList;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Text and XML documents opened from files through their factories, in the studio started as its start does.
	/// </summary>
	[Collection("Windows Forms")]
	public class DocumentsTests : IDisposable
	{
		/// <summary>
		/// One directory per test instance, so the tests never see each other's files.
		/// </summary>
		private readonly string directory = Path.Combine(Path.GetTempPath(), "documents-" + Guid.NewGuid().ToString("N"));

		private sealed class Answers : IMessageService
		{
			/// <summary>
			/// Returned as the chosen button for every prompt; in the prompts these tests meet, 0
			/// answers Yes, 1 No and 2 Cancel.
			/// </summary>
			public int Answer;
			/// <summary>
			/// Null until the first message or error; afterwards it holds the most recent text,
			/// whichever method received it.
			/// </summary>
			public string Asked;

			public int ShowMessage (IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				// The check box value is left as passed in, and no window is shown.
				Asked = text;
				return Answer;
			}

			public void ShowError (IWin32Window owner, string text)
			{
				Asked = text;
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		public DocumentsTests ()
		{
			Directory.CreateDirectory(directory);
		}

		public void Dispose ()
		{
			// Recursive, so files the tests save or rename inside the directory go with it.
			Directory.Delete(directory, true);
		}

		/// <summary>
		/// Because this helper is named File, code in this class has to write System.IO.File to
		/// reach the framework's File.
		/// </summary>
		private string File (string name, string text, Encoding encoding)
		{
			string fileName = Path.Combine(directory, name);
			// The encoding decides the byte order mark: new UTF8Encoding(true) and Encoding.UTF8
			// write one, new UTF8Encoding(false) writes none, and Encoding.Unicode writes the
			// UTF-16 little-endian mark.
			System.IO.File.WriteAllText(fileName, text, encoding);
			return fileName;
		}

		/// <summary>
		/// A file of more than 50 MB (sparse: nothing is written).
		/// </summary>
		private string BigFile (string name)
		{
			string fileName = Path.Combine(directory, name);
			// 51 × 1024 × 1024 = 53,477,376 bytes, just above 50 × 1024 × 1024 = 52,428,800; the
			// file reads as zeros.
			using (FileStream stream = new FileStream(fileName, FileMode.Create))
				stream.SetLength(51L * 1024 * 1024);
			return fileName;
		}

		[Fact]
		public void TextAndXmlDocumentsOpenFromFilesThroughTheirFactories ()
		{
			StudioHost.Run("Ent", shell =>
			{
				string textFile = File("notes.txt", "first line\nsecond line", new UTF8Encoding(true));
				TextDocumentFactory textFactory = new TextDocumentFactory();
				Assert.Equal(typeof(TextDocument), textFactory.GetDocumentType(textFile));
				// Creating the document does not read the file; the Load call after it does.
				TextDocument text = (TextDocument)textFactory.CreateDocument(textFile, new DocumentData());
				text.Load(textFile);
				Assert.Equal("first line\nsecond line", text.Text);
				Assert.Equal("notes.txt", text.Name);
				Assert.Equal(textFile, text.Moniker);
				// The file was written with a UTF-8 byte order mark, so the loaded document
				// reports UTF-8.
				Assert.Equal(Encoding.UTF8, text.Encoding);
				Assert.False(text.IsNew);
				Assert.False(text.Modified);

				string xmlFile = File("data.xml", "<?xml version=\"1.0\"?><rows><row id=\"1\"/></rows>", new UTF8Encoding(false));
				XmlDocumentFactory xmlFactory = new XmlDocumentFactory();
				IDocument xml = xmlFactory.CreateDocument(xmlFile, new DocumentData());
				Assert.IsType<XmlDocumentEditor>(xml);
				xml.Load(xmlFile);
				Assert.Equal("<?xml version=\"1.0\"?><rows><row id=\"1\"/></rows>", ((ITextDocument)xml).Text);
				// A file without a byte order mark reads as UTF-8, the XML default.
				Assert.Equal(Encoding.UTF8, ((ISupportEncoding)xml).Encoding);
				// Opening both files must leave nothing in the studio's error list.
				Assert.Empty(ServiceManager.ErrorList.GetErrors());
			});
		}

		[Fact]
		public void SavedTextDocumentKeepsItsEncodingAndLeavesACopyUnnamed ()
		{
			StudioHost.Run("Ent", shell =>
			{
				// Written as UTF-16 with its byte order mark, so the later save can be checked for
				// keeping that encoding.
				string fileName = File("a.txt", "abc", Encoding.Unicode);
				TextDocument document = (TextDocument)new TextDocumentFactory().CreateDocument(fileName, new DocumentData());
				document.Load(fileName);
				document.Text = "changed";
				string copy = Path.Combine(directory, "copy.txt");
				// Saving with true writes the copy but keeps the document's own file name; saving
				// with false below moves the document to the new file and renames it.
				document.Save(copy, -1, true);
				Assert.Equal(fileName, document.FileName);
				string renamed = Path.Combine(directory, "b.txt");
				document.Save(renamed, -1, false);
				Assert.Equal(renamed, document.Moniker);
				Assert.Equal("b.txt", document.Name);
				// The copy holds the edited text in the document's UTF-16 encoding.
				Assert.Equal("changed", System.IO.File.ReadAllText(copy, Encoding.Unicode));
				Assert.Equal(Encoding.Unicode, FileUtilsEncoding(renamed));
			});
		}

		[Fact]
		public void DocumentRestoredBeforeItHasAWindowTakesTheRestoreCopysText ()
		{
			StudioHost.Run("Ent", shell =>
			{
				string fileName = File("kept.txt", "saved text", new UTF8Encoding(false));
				string copy = File("kept-restore.txt", "unsaved edits", new UTF8Encoding(false));
				TextDocument document = (TextDocument)new TextDocumentFactory().CreateDocument(fileName, new DocumentData());
				((IRestorableDocument)document).RestoreDocument(fileName, copy);
				Assert.Equal("unsaved edits", document.Text);
				Assert.True(document.Modified);
			});
		}

		private static Encoding FileUtilsEncoding (string fileName)
		{
			return Devart.Shell.Common.Utils.FileUtils.GetFileEncoding(fileName);
		}

		[Fact]
		public void BigXmlFileIsRefusedUnlessTheUserOpensItAndThenOpensAsPlainText ()
		{
			StudioHost.Run("Ent", shell =>
			{
				// Answer 1 declines, so the first Verify of the big file must fail.
				Answers answers = new Answers { Answer = 1 };
				ServiceManager.Container.RegisterInstance<IMessageService>(answers);
				XmlFileVerifier verifier = new XmlFileVerifier();

				string small = File("small.xml", "<a/>", Encoding.UTF8);
				// A small file passes without any question being asked.
				Assert.True(verifier.Verify(small));
				Assert.Null(answers.Asked);

				string big = BigFile("big.xml");
				Assert.False(verifier.Verify(big));
				// The question names the big file's path; answering 0 then lets the same file
				// through.
				Assert.Contains(big, answers.Asked);
				answers.Answer = 0;
				Assert.True(verifier.Verify(big));

				// For a big file the XML factory falls back to a plain TextDocument and records a
				// single warning against that file, telling the user highlighting is off.
				IDocument document = new XmlDocumentFactory().CreateDocument(big, new DocumentData());
				Assert.IsType<TextDocument>(document);
				IError warning = ServiceManager.ErrorList.GetErrors(big).Single();
				Assert.Equal(ErrorCategory.Warning, warning.Category);
				Assert.Equal(TextEditorSR.FileOpenWithoutHighlight, warning.Description);
			});
		}

		[Fact]
		public void ShellKeepsTheDocumentsItOpensByExtensionAndClosesThemWithoutSaving ()
		{
			StudioHost.Run("Ent", shell =>
			{
				// 021's export module lists the text and XML factories.
				DocumentService documents = Assert.IsType<DocumentService>(ServiceManager.Documents);
				string xmlFile = File("data.xml", "<a/>", Encoding.UTF8);
				string logFile = File("run.log", "line", Encoding.UTF8);
				IDocument xml = documents.CreateDocument(xmlFile, new DocumentData());
				// No factory names .log: the text factory's "*" opens it.
				IDocument log = documents.CreateDocument(logFile, new DocumentData());
				Assert.IsType<XmlDocumentEditor>(xml);
				Assert.Equal("line", ((TextDocument)log).Text);
				// The service lists documents in the order they were created.
				Assert.Equal(new[] { xml, log }, documents.ToArray());

				IDocument closed = null;
				// The handler records which document the service reports as closed.
				documents.DocumentClosed += document => closed = document;
				((TextDocument)log).Text = "changed";
				// NoSave closes the changed document without prompting; the file on disk keeps its
				// original text.
				documents.CloseDocuments(new[] { log }, SaveOptions.NoSave);
				Assert.Same(log, closed);
				Assert.Equal(new[] { xml }, documents.ToArray());
				Assert.Equal("line", System.IO.File.ReadAllText(logFile));
			});
		}

		/// <summary>
		/// A document's window lies over the main window's document area, below its menu and toolbars, and follows the main
		/// window's size.
		/// </summary>
		[Fact]
		public void DocumentWindowFitsTheMainWindowAndFollowsItsSize ()
		{
			// Written before Run so the studio opens it at start-up and it becomes the active
			// document.
			string file = File("script.sql", "SELECT 1;", Encoding.UTF8);
			StudioHost.Run("Ent", shell =>
			{
				Form window = (Form)((TextDocument)ServiceManager.Documents.ActiveDocument).Window;
				// Narrows the main window 300 pixels at a time while it is wider than 700; a
				// 1600-pixel window is checked at 1600, 1300 and 1000.
				for (int width = shell.MainForm.Width; width > 700; width -= 300)
				{
					shell.MainForm.Width = width;
					System.Drawing.Rectangle area = shell.MainForm.RectangleToScreen(shell.MainForm.ClientRectangle);
					// The expected top is the screen Y of the lowest ToolStrip bottom among the
					// main form's controls; MenuStrip derives from ToolStrip, so the menu counts
					// too.
					Assert.Equal(System.Drawing.Rectangle.FromLTRB(area.Left, shell.MainForm.PointToScreen(new System.Drawing.Point(0, shell.MainForm.Controls.OfType<ToolStrip>().Max(bar => bar.Bottom))).Y, area.Right, area.Bottom), window.Bounds);
				}
			}, file);
		}

		/// <summary>
		/// A changed document's window closed by the user asks to save it: Cancel keeps it open (quitting too, with the
		/// documents opened before it), No closes it unsaved and out of the document service, so reopening the file shows the
		/// file's text; Yes saves it as it closes.
		/// </summary>
		[Fact]
		public void ClosingAChangedDocumentAsksToSaveItAndTakesItOutOfTheService ()
		{
			string file = File("script.sql", "SELECT 1;", Encoding.UTF8);
			string other = File("other.sql", "SELECT 0;", Encoding.UTF8);
			// Files are opened in the order given, so script.sql, opened last, is the active
			// document.
			StudioHost.Run("Ent", shell =>
			{
				// Answer 2 cancels the first close.
				Answers answers = new Answers { Answer = 2 };
				ServiceManager.Container.RegisterInstance<IMessageService>(answers);
				TextDocument document = (TextDocument)ServiceManager.Documents.ActiveDocument;
				// Text set by code leaves the editor unmodified; the user's typing marks it.
				document.Text = "SELECT 2;";
				document.SetModified(true);
				((Form)document.Window).Close();
				Assert.Equal("Save changes to script.sql?", answers.Asked);
				// Quitting with a changed document asks again and is cancelled, so the main window
				// stays alive with both documents open.
				shell.MainForm.Close();
				Assert.False(shell.MainForm.IsDisposed);
				Assert.Equal(new[] { other, file }, ServiceManager.Documents.Select(open => open.Moniker));
				// other.sql is closed unsaved, so the next close leaves the service empty.
				ServiceManager.Documents.CloseDocuments(new[] { ServiceManager.Documents.FindDocument(other) }, SaveOptions.NoSave);

				// Answer 1 closes without saving.
				answers.Answer = 1;
				((Form)document.Window).Close();
				Assert.Empty(ServiceManager.Documents);
				Assert.Null(ServiceManager.Documents.ActiveDocument);
				// Reopening shows the disk text, proving the discarded edit never reached the
				// file.
				Assert.True(shell.OpenFile(file, null));
				document = (TextDocument)ServiceManager.Documents.Single();
				Assert.Equal("SELECT 1;", document.Text);

				// Answer 0 saves as the window closes, so the file now holds the new text.
				answers.Answer = 0;
				document.Text = "SELECT 3;";
				document.SetModified(true);
				((Form)document.Window).Close();
				Assert.Empty(ServiceManager.Documents);
				Assert.Equal("SELECT 3;", System.IO.File.ReadAllText(file));
			}, other, file);
		}

		/// <summary>
		/// New File on the main window's toolbar offers the document factories' kinds; the documentation one makes a new
		/// .ddoc in a window of its own. A new schema comparison's Edit Comparison shows the wizard that makes its comparison;
		/// so does a new data comparison's, chosen from its Compare menu, and with a server (BACKEND_TEST_MYSQL) Compare
		/// from it on two databases gives the document their rows.
		/// </summary>
		[Fact]
		public void NewFileMakesADocumentOfTheKindChosen ()
		{
			StudioHost.Run("Ent", shell =>
			{
				// Finds the New File button on a non-menu toolbar by matching the command's text;
				// Single fails if the button is missing or appears twice.
				ToolStripItem newFile = shell.MainForm.Controls.OfType<ToolStrip>().Where(strip => !(strip is MenuStrip)).SelectMany(strip => strip.Items.Cast<ToolStripItem>()).Single(item => item.Text == ServiceManager.Commands.FindCommand("NewFile", "Standard").Text);
				// Read by the timer when the kind dialog shows; changing it before each click
				// picks the next kind.
				string chosen = "ddoc";
				string wizardPage = null;
				string server = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
				// Null without a server; the data comparison part then stops after checking which
				// wizard page appeared.
				Devart.SytaTor.IDataConnection connection = server == null ? null : ServiceManager.GetService<Devart.SytaTor.IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, server);
				string[] databases = { "backend_newdcomp", "backend_newdcomp2" };
				// Source t holds 1 and 2 and target t holds 2 and 3, so the comparison should find
				// one row only in the source, one equal row and one only in the target.
				if (connection != null)
					foreach (string statement in new[] { "DROP DATABASE IF EXISTS backend_newdcomp", "DROP DATABASE IF EXISTS backend_newdcomp2", "CREATE DATABASE backend_newdcomp", "CREATE DATABASE backend_newdcomp2",
						"CREATE TABLE backend_newdcomp.t (id INT PRIMARY KEY)", "CREATE TABLE backend_newdcomp2.t (id INT PRIMARY KEY)", "INSERT INTO backend_newdcomp.t VALUES (1), (2)", "INSERT INTO backend_newdcomp2.t VALUES (2), (3)" })
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, statement, null);
				// A Windows Forms timer ticks on the UI thread while the modal dialogs pump
				// messages, so each tick can act as the user inside them.
				using (Timer user = new Timer { Interval = 50 })
				{
					user.Tick += (sender, e) =>
					{
						Devart.Shell.Wizards.WizardForm wizard = Application.OpenForms.OfType<Devart.Shell.Wizards.WizardForm>().FirstOrDefault(form => form.Visible && form.Page != null);
						if (wizard != null)
						{
							wizardPage = wizard.Page.GetType().Name;
							// On the data comparison connection page, with a server, the tick
							// fills in source and target with the connection and the two
							// databases, then clicks Finish; every other wizard is closed once its
							// page has been recorded.
							if (connection != null && wizard.Page is Devart.SytaTor.Compare.Wizards.MySqlDataComparisonConnectionPage page)
							{
								foreach (Tuple<IDestination, string> side in new[] { Tuple.Create(page.SourceTargetControl.SourceDestination, databases[0]), Tuple.Create(page.SourceTargetControl.TargetDestination, databases[1]) })
								{
									side.Item1.SetProperty(DestinationProperty.ConnectionSupport, connection.ConnectionSupport);
									side.Item1.SetProperty(DestinationProperty.SchemaName, side.Item2);
								}
								((Button)wizard.Controls.Find("btnFinish", true).Single()).PerformClick();
							}
							else
								wizard.Close();
						}
						// The kind dialog is recognised by its "kinds" list; until it is visible
						// the tick does nothing more.
						Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Controls.ContainsKey("kinds") && form.Visible);
						if (dialog == null)
							return;
						ListBox kinds = (ListBox)dialog.Controls["kinds"];
						// Each item is a tuple whose third value is a file extension; the one
						// equal to chosen is selected and the dialog accepted.
						kinds.SelectedItem = kinds.Items.Cast<Tuple<string, Guid, string>>().Single(kind => kind.Item3 == chosen);
						((IButtonControl)dialog.AcceptButton).PerformClick();
					};
					user.Start();
					// PerformClick returns only after the timer has closed the modal dialog, so
					// the new document already exists on the next line.
					newFile.PerformClick();
					IDocument document = ServiceManager.Documents.Single();
					Assert.Equal("Document1.ddoc", document.Moniker);
					Assert.Equal(typeof(Devart.SytaTor.Documenter.MySql.DocumentFactory).GUID, ((Document)document).EditorFactoryId);
					Assert.NotNull(((Document)document).Window);

					chosen = "scomp";
					newFile.PerformClick();
					Assert.Equal("Document1.scomp", ServiceManager.Documents.ActiveDocument.Moniker);
					// Invoking Edit Comparison opens the wizard; the timer records its page type
					// and closes it.
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("ChangeComparison", "DocumentCompare"), null);
					Assert.Equal("MySqlSchemaComparisonSourceTargetPage", wizardPage);

					chosen = "dcomp";
					newFile.PerformClick();
					Assert.Equal("Document1.dcomp", ServiceManager.Documents.ActiveDocument.Moniker);
					ComparisonDocument<DataComparisonObject> compared = (ComparisonDocument<DataComparisonObject>)ServiceManager.Documents.ActiveDocument;
					bool done = false;
					// Set once the document reports IsDone; the wait below also checks the result
					// and that the comparison is no longer running.
					compared.PropertyChanged += (sender, e) => done |= e.PropertyName == "IsDone";
					ToolStripMenuItem compare = shell.MainForm.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == "Compare");
					compare.ShowDropDown();
					compare.DropDownItems.OfType<ToolStripMenuItem>().Single(item => item.Text == ServiceManager.Commands.FindCommand("ChangeComparison", "DocumentCompare").Text).PerformClick();
					Assert.Equal("MySqlDataComparisonConnectionPage", wizardPage);
					if (connection == null)
						return;
					// Pumps messages for up to 60 seconds so the comparison started by Finish can
					// complete on the UI thread.
					for (DateTime until = DateTime.Now.AddSeconds(60); !(done && compared.Comparison.Result != null && !compared.Comparison.IsRunning) && DateTime.Now < until; System.Threading.Thread.Sleep(20))
						Application.DoEvents();
					DataComparisonResult rows = compared.Comparison.Result.ComparisonObjects.OfType<DataComparisonObject>().Single().ComparisonResult;
					// Source-only, equal and target-only counts, each 1 from the rows inserted
					// above.
					Assert.Equal(new long[] { 1, 1, 1 }, new[] { rows.SourceRecordCount, rows.EqualRecordCount, rows.TargetRecordCount });
					// Dropped only when the comparison check passes; the next run's setup drops
					// them first anyway.
					foreach (string database in databases)
						QueryHelper.ExecuteNonQuery(connection.ConnectionSupport, "DROP DATABASE " + database, null);
				}
			});
		}
	}
}
