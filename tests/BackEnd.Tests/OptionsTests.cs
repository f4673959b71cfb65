/*
 * Checks the option service's edit cycle on the TabsAndWindows group. StartEditGroup gives an
 * editable group, and FinishEditGroup either applies and saves it (true) or drops it (false).
 * Saved values are read in a second shell start, so they must come from the option file and not
 * from memory.
 */
using System.IO;
using Devart.Shell;
using DevExpress.XtraTab;
using Xunit;

namespace BackEnd.Tests
{
	public class OptionsTests
	{
		[Fact]
		public void OptionChangedInAPageGroupIsSavedAndReadBack ()
		{
			string fileName = null;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					fileName = OptionStore.GetFileName("TabsAndWindows");
					// Removing the file makes this run start from the defaults.
					File.Delete(fileName);
					IOptionGroup edit = ServiceManager.Options.StartEditGroup("TabsAndWindows");
					edit.SetValue("MaxTabWidth", 150);
					edit.SetValue("TabLayout", TabHeaderLocation.Bottom);
					// A value outside the enum falls back to the default.
					edit.SetValue("TabOrientation", 99);
					// Passing true applies the edit and writes the file that the next shell start
					// reads.
					ServiceManager.Options.FinishEditGroup("TabsAndWindows", true);
				}

				run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					Assert.Equal(150, ServiceManager.Options.GetValue<int>("TabsAndWindows", "MaxTabWidth"));
					Assert.Equal(TabHeaderLocation.Bottom, ServiceManager.Options.GetValue<TabHeaderLocation>("TabsAndWindows", "TabLayout"));
					// The out-of-range 99 set above reads back as the default Horizontal.
					Assert.Equal(TabOrientation.Horizontal, ServiceManager.Options.GetValue<TabOrientation>("TabsAndWindows", "TabOrientation"));
					// DirtyIndicator was never set, so its default is read.
					Assert.Equal('*', ServiceManager.Options.GetValue<char>("TabsAndWindows", "DirtyIndicator"));
				}
			}
			finally
			{
				if (fileName != null)
					File.Delete(fileName);
			}
		}

		[Fact]
		public void CancelledEditIsNeitherAppliedNorSaved ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				string fileName = OptionStore.GetFileName("TabsAndWindows");
				File.Delete(fileName);
				ServiceManager.Options.StartEditGroup("TabsAndWindows").SetValue("MultiRowTabs", true);
				// Passing false discards the edit: the live value stays at its default and no
				// option file is written.
				ServiceManager.Options.FinishEditGroup("TabsAndWindows", false);
				Assert.False(ServiceManager.Options.GetValue<bool>("TabsAndWindows", "MultiRowTabs"));
				Assert.False(File.Exists(fileName));
			}
		}
	}
}
