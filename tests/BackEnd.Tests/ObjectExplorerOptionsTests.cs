using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.UI.Forms.Options;
using Devart.Windows.Forms.XtraEditors;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The Database Explorer's MySQL option (part 004) as the shell loads it.
	/// </summary>
	[Collection("Windows Forms")]
	public class ObjectExplorerOptionsTests
	{
		[Fact]
		public void ShowTableSizeIsSavedThroughItsPageAndReadBack ()
		{
			string fileName = null;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					fileName = OptionStore.GetFileName("DbExplorer");
					File.Delete(fileName);
					Assert.False(ServiceManager.Options.GetValue<bool>("DbExplorer", "ShowTableSize"));
					Type pageType = run.Shell.ExportedTypes.Single(t => t.GetCustomAttribute<OptionPageAttribute>()?.Id == "MySqlExplorerGeneral");
					using (OptionPage page = (OptionPage)Activator.CreateInstance(pageType, true))
					using (Form form = new Form { Width = 400, Height = 300 })
					{
						page.Dock = DockStyle.Fill;
						form.Controls.Add(page);
						form.Show();
						page.LoadToControls();
						Application.DoEvents();
						DCheckEdit check = (DCheckEdit)page.Controls.Find("chkShowTableSize", true).Single();
						Assert.True(check.Visible);
						Assert.False(check.Checked);
						check.Checked = true;
						page.ApplyChanges();
					}
					Assert.True(ServiceManager.Options.GetValue<bool>("DbExplorer", "ShowTableSize"));
				}

				run = ShellHost.Start("Ent");
				using (run.Shell)
					Assert.True(ServiceManager.Options.GetValue<bool>("DbExplorer", "ShowTableSize"));
			}
			finally
			{
				if (fileName != null)
					File.Delete(fileName);
			}
		}

		[Fact]
		public void WithoutTheDatabaseExplorerFeatureTheGroupIsNotRegistered ()
		{
			ShellHost.Run run = ShellHost.Start("Pro");
			using (run.Shell)
				Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ServiceManager.Options.GetOptionGroup("DbExplorer"));
		}
	}
}
