/*
 * Checks the recent-files panel and list. RecentFilesDataModel turns a sequence of paths into rows
 * with name, path and zero-based index. RecentFilesViewModel exposes those rows with a Detailed or
 * Brief mode that is stored as the Shell group's RecentFilesView option. RecentFilesView swaps the
 * grid's layout when its Brief button is pressed. Studio runs also check that files opened from
 * the command line show in the File menu's recent list after a restart. Each test instance works
 * in its own temp directory, created by the constructor and deleted with its contents by Dispose.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Common.Document;
using Devart.SytaTor.Shell.RecentFiles.Model;
using Devart.SytaTor.Shell.RecentFiles.View;
using Devart.SytaTor.Shell.RecentFiles.ViewModel;
using Devart.ComponentModel.MVVM;
using Devart.Windows.Forms.XtraEditors;
using Devart.Windows.Forms.XtraGrid;
using System.Windows.Forms;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The recent-files panel's view model over the files the shell's document service opened, behind the licence check.
	/// </summary>
	[Collection("Windows Forms")]
	public class RecentFilesTests : IDisposable
	{
		/// <summary>
		/// A new GUID in the name keeps repeated or parallel runs from sharing files.
		/// </summary>
		private readonly string directory = Path.Combine(Path.GetTempPath(), "recent-" + Guid.NewGuid().ToString("N"));

		public RecentFilesTests ()
		{
			Directory.CreateDirectory(directory);
		}

		public void Dispose ()
		{
			Directory.Delete(directory, true);
		}

		/// <summary>
		/// Writes a UTF-8 file into the test directory and returns its full path. Inside this class
		/// the name File means this method, so the IO class is written out in full.
		/// </summary>
		private string File (string name, string text)
		{
			string fileName = Path.Combine(directory, name);
			System.IO.File.WriteAllText(fileName, text, Encoding.UTF8);
			return fileName;
		}

		[Fact]
		public void PanelShowsTheRecentFilesInTheLayoutItsButtonsChoose ()
		{
			string optionFile = null;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					// The Shell option file holds the saved view mode; deleting it makes the view
					// start in the detailed layout.
					optionFile = OptionStore.GetFileName("Shell");
					System.IO.File.Delete(optionFile);
					string xmlFile = File("data.xml", "<a/>");
					string textFile = File("notes.txt", "line");
					// Rows keep the order of the given paths.
					RecentFilesDataModel data = new RecentFilesDataModel(new[] { xmlFile, textFile });
					using (RecentFilesView view = new RecentFilesView(new ViewModelInfo<RecentFilesViewModel>("Recent Files", data)))
					using (Form form = new Form { Width = 400, Height = 400 })
					{
						view.Dock = DockStyle.Fill;
						form.Controls.Add(view);
						form.Show();
						// One pass of the message loop lets the shown form lay out and bind its
						// controls before they are looked up.
						Application.DoEvents();
						Assert.Equal("Recent Files", view.Controls.Find("lbTitle", true).Single().Text);
						DGridControl grid = (DGridControl)view.Controls.Find("gcRecentFiles", true).Single();
						// The detailed layout first: names over paths.
						Assert.Equal("bgvRecentFiles", grid.MainView.Name);
						Assert.Equal(new[] { "data.xml", "notes.txt" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colName"].Value));
						Assert.Equal(new[] { xmlFile, textFile }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colPath"].Value));

						((DCheckButton)view.Controls.Find("btBrief", true).Single()).PerformClick();
						Application.DoEvents();
						Assert.Equal("gvRecentFiles", grid.MainView.Name);
						Assert.Equal(new[] { "data.xml", "notes.txt" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colName"].Value));
						// The brief layout drops the path column entirely.
						Assert.False(grid.Columns.Contains("colPath"));
						Assert.Equal(RecentFilesViewMode.Brief, ServiceManager.Options.GetValue<RecentFilesViewMode>("Shell", "RecentFilesView"));
					}
				});
			}
			finally
			{
				if (optionFile != null)
					System.IO.File.Delete(optionFile);
			}
		}

		[Fact]
		public void FilesOpenedAreListedUnderRecentFilesAfterARestartAndReopenFromThere ()
		{
			string xmlFile = File("data.xml", "<a/>");
			string textFile = File("notes.txt", "line");
			string store = null;
			try
			{
				// The first run opens both files passed after the callback and records where the
				// recent list is kept, so the finally can remove it.
				StudioHost.Run("Ent", shell => store = Path.Combine(shell.GetDirectory(ShellDirectoryType.Settings), "RecentFiles.txt"), xmlFile, textFile);
				StudioHost.Run("Ent", shell =>
				{
					ToolStripMenuItem recent = shell.MainForm.MainMenuStrip.Items.Cast<ToolStripMenuItem>().Single(i => i.Text == "&File")
						.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == ShellSR.FileRecentFilesBar_DisplayName);
					// The file opened last comes first, so notes.txt is entry 1 and data.xml entry
					// 2.
					Assert.Equal(new[] { "1 " + textFile, "2 " + xmlFile }, recent.DropDownItems.Cast<ToolStripItem>().Take(2).Select(i => i.Text));
					// The panel lists them in the same order.
					Devart.Shell.Studio.IRecentFilesService files = ServiceManager.GetService<Devart.Shell.Studio.IRecentFilesService>();
					RecentFilesDataModel data = new RecentFilesDataModel(files.Files);
					Assert.Equal(new[] { "notes.txt", "data.xml" }, data.Take(2).Select(r => r.Name));

					// Reopening entry 2 makes data.xml the active document and moves it to the top
					// of the service's list.
					recent.DropDownItems[1].PerformClick();
					Assert.Equal(xmlFile, ServiceManager.Documents.ActiveDocument.Moniker);
					Assert.Equal(new[] { xmlFile, textFile }, files.Files.Take(2));
				});
			}
			finally
			{
				if (store != null)
					System.IO.File.Delete(store);
			}
		}

		[Fact]
		public void PanelListsTheOpenedFilesAndKeepsItsModeInTheShellOptions ()
		{
			string optionFile = null;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					optionFile = OptionStore.GetFileName("Shell");
					System.IO.File.Delete(optionFile);
					string xmlFile = File("data.xml", "<a/>");
					string textFile = File("notes.txt", "line");
					// The rows below are built from the document service's monikers, which here
					// are these two paths in opening order.
					ServiceManager.Documents.CreateDocument(xmlFile, new DocumentData());
					ServiceManager.Documents.CreateDocument(textFile, new DocumentData());

					RecentFilesDataModel data = new RecentFilesDataModel(ServiceManager.Documents.Select(d => d.Moniker));
					RecentFilesViewModel model = new RecentFilesViewModel("Recent Files", data);
					Assert.Equal("Recent Files", model.Title);
					RecentFile[] rows = model.Data.Cast<RecentFile>().ToArray();
					Assert.Equal(new[] { "data.xml", "notes.txt" }, rows.Select(r => r.Name));
					Assert.Equal(new[] { xmlFile, textFile }, rows.Select(r => r.Path));
					// Index is the row's zero-based position in the sequence the model was built
					// from.
					Assert.Equal(new[] { 0, 1 }, rows.Select(r => r.Index));

					// Nothing saved yet: the detailed layout.
					Assert.Equal(RecentFilesViewMode.Detailed, model.Mode);
					List<string> changed = new List<string>();
					// Collects each raised property name, so the steps below can check which flags
					// notify.
					model.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
					// Clearing a flag leaves the mode as it is.
					model.IsInDetailedMode = false;
					Assert.True(model.IsInDetailedMode);
					Assert.Empty(changed);
					// Setting the brief flag changes Mode, raises change notifications for both
					// flags, and saves Brief to the Shell options.
					model.IsInBriefMode = true;
					Assert.Equal(RecentFilesViewMode.Brief, model.Mode);
					Assert.False(model.IsInDetailedMode);
					Assert.Contains(nameof(RecentFilesViewModel.IsInBriefMode), changed);
					Assert.Contains(nameof(RecentFilesViewModel.IsInDetailedMode), changed);
					Assert.Equal(RecentFilesViewMode.Brief, ServiceManager.Options.GetValue<RecentFilesViewMode>("Shell", "RecentFilesView"));

					// The command-line shell registers no RecentFile commands: opening a row does nothing.
					model.Open(rows[1]);
				}

				// A new shell reads the saved mode, so a view model over no files starts in Brief,
				// and an empty path list gives no rows.
				run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					RecentFilesViewModel model = new RecentFilesViewModel("Recent Files", new RecentFilesDataModel(new string[0]));
					Assert.Equal(RecentFilesViewMode.Brief, model.Mode);
					Assert.Empty(model.Data.Cast<RecentFile>());
				}
			}
			finally
			{
				if (optionFile != null)
					System.IO.File.Delete(optionFile);
			}
		}
	}
}
