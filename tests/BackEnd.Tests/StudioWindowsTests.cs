using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Document;
using Devart.Shell.UI.Forms.Options;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The studio's Options dialog and document windows, behind the licence check.
	/// </summary>
	[Collection("Windows Forms")]
	public class StudioWindowsTests
	{
		[Fact]
		public void OptionsDialogOpensAtItsPageAndOkAppliesTheChange ()
		{
			string fileName = null;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					fileName = OptionStore.GetFileName("ScrollBar");
					File.Delete(fileName);
					Type shown = null;
					EventHandler edit = null;
					edit = (sender, e) =>
					{
						OptionsForm form = Application.OpenForms.OfType<OptionsForm>().FirstOrDefault();
						if (form == null || form.CurrentPage == null)
							return;
						Application.Idle -= edit;
						shown = form.CurrentPage.GetType();
						((DevExpress.XtraEditors.CheckEdit)form.CurrentPage.Controls.Find("chkShowAnnotationOverVerticalScrollBar", true).Single()).Checked = false;
						((Button)form.Controls.Find("btOk", true).Single()).PerformClick();
					};
					Application.Idle += edit;
					ServiceManager.Options.EditOptions("ScrollBar");
					Assert.Equal("ScrollBar", shown.GetCustomAttributes(typeof(OptionPageAttribute), false).Cast<OptionPageAttribute>().Single().Id);
					Assert.False(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowAnnotationOverVerticalScrollBar"));
				}
			}
			finally
			{
				if (fileName != null)
					File.Delete(fileName);
			}
		}

		[Fact]
		public void DocumentOpensInAWindowShowingItsView ()
		{
			string fileName = Path.Combine(Path.GetTempPath(), "window-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(fileName, "select 1");
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					IDocument document = ServiceManager.Documents.CreateDocument(fileName, new DocumentData());
					IDocumentWindow window = ServiceManager.Windows.CreateDocumentWindow(document);
					Application.DoEvents();
					Assert.True(window.Visible);
					Assert.Same(window, document.Window);
					Assert.Equal(Path.GetFileName(fileName), window.Caption);
					Assert.Equal("Text", window.ActiveView.Name);
					Assert.Contains(((Form)window).Controls.Cast<Control>(), control => control.Text == "select 1");
					window.Close();
				}
			}
			finally
			{
				File.Delete(fileName);
			}
		}
	}
}
