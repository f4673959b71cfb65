/*
 * Drives real studio windows inside StudioHost.Run. One test saves the window layout to an
 * in-memory XML string, changes which tool windows are open, then loads the string back and
 * expects the saved visibility restored. The other writes a temporary text file, opens it as a
 * document and checks the window it gets. Application.DoEvents after each change lets pending
 * window messages be processed before visibility is read.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.Shell.UI.Forms.Options;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The studio's window layout and document windows, in the studio started as its start does.
	/// </summary>
	[Collection("Windows Forms")]
	public class StudioWindowsTests
	{
		[Fact]
		public void WindowLayoutShowsTheToolWindowsItSavedAndClosesTheOthers ()
		{
			StudioHost.Run("Ent", shell =>
			{
				IToolWindow errors = ServiceManager.Windows.FindToolWindow(ToolWindows.ErrorList);
				IToolWindow output = ServiceManager.Windows.FindToolWindow(ToolWindows.Output);
				errors.Show();
				Application.DoEvents();
				// The layout provider is picked from the shell's exported types by its
				// WindowLayouts option group and created through a non-public constructor.
				UserSettingsProvider layout = (UserSettingsProvider)Activator.CreateInstance(shell.ExportedTypes.Single(t => t.GetCustomAttributes(typeof(UserSettingsOptionAttribute), false).Cast<UserSettingsOptionAttribute>().Any(o => o.OptionGroup == "WindowLayouts")), true);
				StringWriter saved = new StringWriter();
				using (XmlWriter writer = XmlWriter.Create(saved))
				{
					// The test writes the UserSettings root element itself around Save, and later
					// moves the reader onto that element before Load.
					writer.WriteStartElement("UserSettings");
					layout.Save(writer);
					writer.WriteEndElement();
				}
				errors.Close();
				output.Show();
				Application.DoEvents();

				using (XmlReader reader = XmlReader.Create(new StringReader(saved.ToString())))
				{
					reader.MoveToContent();
					layout.Load(reader);
				}
				Application.DoEvents();
				Assert.True(errors.Visible);
				Assert.False(output.Visible);
				errors.Close();
			});
		}

		[Fact]
		public void DocumentOpensInAWindowShowingItsView ()
		{
			// A unique name under the temp directory, deleted in finally even when the studio run
			// fails.
			string fileName = Path.Combine(Path.GetTempPath(), "window-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(fileName, "select 1");
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					IDocument document = ServiceManager.Documents.CreateDocument(fileName, new DocumentData());
					IDocumentWindow window = ServiceManager.Windows.CreateDocumentWindow(document);
					Application.DoEvents();
					Assert.True(window.Visible);
					Assert.Same(window, document.Window);
					Assert.Equal(Path.GetFileName(fileName), window.Caption);
					Assert.Equal("Text", window.ActiveView.Name);
					// Some control on the document window must show the file's text.
					Assert.Contains(((Form)window).Controls.Cast<Control>(), control => control.Text == "select 1");
					window.Close();
				});
			}
			finally
			{
				File.Delete(fileName);
			}
		}
	}
}
