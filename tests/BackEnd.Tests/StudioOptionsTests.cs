using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.UI.Forms.Options;
using Devart.SytaTor.Core.Trial;
using Devart.Windows.Forms.XtraEditors;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The studio shell's Scroll Bar page and user-settings provider, and the trial's command filter, behind the licence
	/// check.
	/// </summary>
	[Collection("Windows Forms")]
	public class StudioOptionsTests
	{
		[Fact]
		public void ScrollBarOptionChangedOnItsPageIsSavedAndReadBack ()
		{
			string fileName = null;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					fileName = OptionStore.GetFileName("ScrollBar");
					File.Delete(fileName);
					Type pageType = run.Shell.ExportedTypes.Single(t => t.GetCustomAttribute<OptionPageAttribute>()?.Id == "ScrollBar");
					using (OptionPage page = (OptionPage)Activator.CreateInstance(pageType, true))
					using (Form form = new Form { Width = 400, Height = 300 })
					{
						page.Dock = DockStyle.Fill;
						form.Controls.Add(page);
						form.Show();
						page.LoadToControls();
						Application.DoEvents();
						DCheckEdit annotations = (DCheckEdit)page.Controls.Find("chkShowAnnotationOverVerticalScrollBar", true).Single();
						DCheckEdit errors = (DCheckEdit)page.Controls.Find("chkShowErrorsAndWarnings", true).Single();
						Assert.True(annotations.Checked);
						Assert.True(errors.Enabled);
						annotations.Checked = false;
						Application.DoEvents();
						// The markers depend on the annotations.
						Assert.False(errors.Enabled);
						page.ApplyChanges();
					}
					Assert.False(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowAnnotationOverVerticalScrollBar"));
				}

				run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					Assert.False(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowAnnotationOverVerticalScrollBar"));
					Assert.True(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowMarks"));
				}
			}
			finally
			{
				if (fileName != null)
					File.Delete(fileName);
			}
		}

		[Fact]
		public void ShellOptionsChangedOnTheOutputPageAreSavedAndReadBack ()
		{
			string[] fileNames = null;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					fileNames = new[] { OptionStore.GetFileName("Shell"), OptionStore.GetFileName("Document") };
					foreach (string fileName in fileNames)
						File.Delete(fileName);
					Assert.Equal(System.Diagnostics.TraceLevel.Off, ServiceManager.Options.GetValue<System.Diagnostics.TraceLevel>("Shell", "TraceLevel"));
					Type pageType = run.Shell.ExportedTypes.Single(t => t.GetCustomAttribute<OptionPageAttribute>()?.Id == "EnvOutput");
					using (OptionPage page = (OptionPage)Activator.CreateInstance(pageType, true))
					using (Form form = new Form { Width = 400, Height = 300 })
					{
						page.Dock = DockStyle.Fill;
						form.Controls.Add(page);
						form.Show();
						page.LoadToControls();
						Application.DoEvents();
						DevExpress.XtraEditors.CheckEdit eventTime = (DevExpress.XtraEditors.CheckEdit)page.Controls.Find("chkShowEventTime", true).Single();
						DevExpress.XtraEditors.CheckEdit logging = (DevExpress.XtraEditors.CheckEdit)page.Controls.Find("chkEnableLogging", true).Single();
						Assert.False(eventTime.Checked);
						Assert.False(logging.Checked);
						eventTime.Checked = true;
						logging.Checked = true;
						page.ApplyChanges();
					}
					Assert.True(ServiceManager.Options.GetValue<bool>("Shell", "ShowEventTime"));
				}

				run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					Assert.True(ServiceManager.Options.GetValue<bool>("Shell", "ShowEventTime"));
					// The box maps to two levels only: ticked is Verbose.
					Assert.Equal(System.Diagnostics.TraceLevel.Verbose, ServiceManager.Options.GetValue<System.Diagnostics.TraceLevel>("Shell", "TraceLevel"));
					Assert.False(ServiceManager.Options.GetValue<bool>("Shell", "DeleteAppLogFile"));
				}
			}
			finally
			{
				if (fileNames != null)
					foreach (string fileName in fileNames)
						File.Delete(fileName);
			}
		}

		[Fact]
		public void UserSettingsProviderCarriesItsGroupToAnotherShell ()
		{
			string fileName = null;
			try
			{
				StringWriter saved = new StringWriter();
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					fileName = OptionStore.GetFileName("ScrollBar");
					ServiceManager.Options.SetValue("ScrollBar", "ShowMarks", false);
					UserSettingsProvider provider = (UserSettingsProvider)Activator.CreateInstance(run.Shell.ExportedTypes.Single(t => typeof(UserSettingsProvider).IsAssignableFrom(t) && t.GetCustomAttributes<UserSettingsOptionAttribute>().Any(o => o.OptionGroup == "ScrollBar")), true);
					using (XmlWriter writer = XmlWriter.Create(saved))
					{
						writer.WriteStartElement("UserSettings");
						provider.Save(writer);
						writer.WriteEndElement();
					}
					ServiceManager.Options.SetValue("ScrollBar", "ShowMarks", true);
					Assert.True(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowMarks"));

					using (XmlReader reader = XmlReader.Create(new StringReader(saved.ToString())))
					{
						reader.MoveToContent();
						provider.Load(reader);
					}
					Assert.False(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowMarks"));
				}
			}
			finally
			{
				if (fileName != null)
					File.Delete(fileName);
			}
		}

		[Fact]
		public void TrialFilterBlocksCommandsUntilALicenceIsReported ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				BlockCommandsFilter filter = new BlockCommandsFilter();
				TrialLogic trial = new TrialLogic(ServiceManager.Shell.ProductInfo, new Lazy<IBlockCommandsFilter>(() => filter), null);
				Assert.True(trial.IsTrialSupported);
				trial.OnShellStarted();
				Assert.True(filter.Enabled);

				ICommand command = ServiceManager.Commands.FindCommand("AnalyzeCode", "CodeAnalysis");
				command.Enabled = true;
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.UpdateCommand(command, null));
				Assert.False(command.Enabled);
				Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(command, null));

				ServiceManager.Events.GetEvent<LicenseInfoEvent>().Publish(new LicenseInfoEventArgs(true));
				Assert.False(filter.Enabled);
				Assert.Equal(CommandStatus.Continue, filter.UpdateCommand(command, null));
			}
		}
	}
}
