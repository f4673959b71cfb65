/*
 * Checks the DbExplorer group's ShowTableSize flag in an edition that has the feature: it starts
 * false, is set by ticking its check box on the MySqlExplorerGeneral page, and still reads true in
 * a second host run, so it is saved to the option file. Under the Pro edition the group is not
 * registered at all.
 */
using System;
using System.IO;
using System.Linq;
using Devart.Shell;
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
			// This is assigned inside the host callback, so the finally deletes the option file
			// only once its name is known.
			string fileName = null;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					fileName = OptionStore.GetFileName("DbExplorer");
					// Deleting the saved file makes the first read return the default.
					File.Delete(fileName);
					Assert.False(ServiceManager.Options.GetValue<bool>("DbExplorer", "ShowTableSize"));
					StudioOptionsTests.EditPage("MySqlExplorerGeneral", page =>
					{
						DCheckEdit check = (DCheckEdit)page.Controls.Find("chkShowTableSize", true).Single();
						Assert.True(check.Visible);
						Assert.False(check.Checked);
						check.Checked = true;
					});
					Assert.True(ServiceManager.Options.GetValue<bool>("DbExplorer", "ShowTableSize"));
				});

				// A second host run can only see true if the value was written to the option file.
				StudioHost.Run("Ent", shell => Assert.True(ServiceManager.Options.GetValue<bool>("DbExplorer", "ShowTableSize")));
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
			// Looking up the group throws KeyNotFoundException, which is how the test shows the
			// group is missing.
			ShellHost.Run run = ShellHost.Start("Pro");
			using (run.Shell)
				Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => ServiceManager.Options.GetOptionGroup("DbExplorer"));
		}
	}
}
