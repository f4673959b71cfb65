using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.CommadLineSettingsEditor;
using Devart.SytaTor.Documenter.ConsoleMode;
using Devart.SytaTor.UI.CommandLineSettingsEditor;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The documenter designer's screens: the "save command line" editor of the document.
	/// </summary>
	[Collection("Windows Forms")]
	public class DocumenterDesignerTests
	{
		private static DocumenterCommandLineParameters Parameters()
		{
			return new DocumenterCommandLineParameters { ProjFile = "/tmp/sales.ddoc", DocumentFormat = FileFormat.Pdf, Author = "Ann \"A\" Lee" };
		}

		[Fact]
		public void CommandLineWritesTheSwitchesThatHoldValuesAndAlwaysTheBreadcrumbs()
		{
			DocumenterCmdEditorBuilder builder = new DocumenterCmdEditorBuilder(new IocContainer(), Parameters());

			Assert.Equal(new[] { "projfile", "documentformat", "author", "breadcrumbs" }, builder.Attributes.Where(a => a.Enabled).Select(a => a.Key));
			Assert.Equal("/document /projfile:\"/tmp/sales.ddoc\" /documentformat:Pdf /author:\"Ann \"\"A\"\" Lee\" /breadcrumbs:Y", builder.Model.GetCmdText());

			// Turned off, the breadcrumbs switch stays, with N.
			builder.Attributes.Single(a => a.Key == "breadcrumbs").Enabled = false;
			Assert.EndsWith("/author:\"Ann \"\"A\"\" Lee\" /breadcrumbs:N", builder.Model.GetCmdText());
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
	}
}
