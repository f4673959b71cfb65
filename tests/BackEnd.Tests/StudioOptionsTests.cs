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
using Devart.SytaTor.Shell;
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
				StudioHost.Run("Ent", shell =>
				{
					fileName = OptionStore.GetFileName("ScrollBar");
					File.Delete(fileName);
					EditPage("ScrollBar", page =>
					{
						DCheckEdit annotations = (DCheckEdit)page.Controls.Find("chkShowAnnotationOverVerticalScrollBar", true).Single();
						DCheckEdit errors = (DCheckEdit)page.Controls.Find("chkShowErrorsAndWarnings", true).Single();
						Assert.True(annotations.Checked);
						Assert.True(errors.Enabled);
						annotations.Checked = false;
						Application.DoEvents();
						// The markers depend on the annotations.
						Assert.False(errors.Enabled);
					});
					Assert.False(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowAnnotationOverVerticalScrollBar"));
				});

				StudioHost.Run("Ent", shell =>
				{
					Assert.False(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowAnnotationOverVerticalScrollBar"));
					Assert.True(ServiceManager.Options.GetValue<bool>("ScrollBar", "ShowMarks"));
				});
			}
			finally
			{
				if (fileName != null)
					File.Delete(fileName);
			}
		}

		/// <summary>
		/// In the studio, the Options dialog, its General page and then its Output page (by its caption) changed, both of the "Shell"
		/// group: OK keeps the change of each, read back by the next shell.
		/// </summary>
		[Fact]
		public void ShellOptionsChangedOnTheGeneralAndOutputPagesOfOneDialogAreBothKept ()
		{
			string[] fileNames = null;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					fileNames = new[] { OptionStore.GetFileName("Shell"), OptionStore.GetFileName("Document"), OptionStore.GetFileName("RestoreDocuments") };
					foreach (string fileName in fileNames)
						File.Delete(fileName);
					// Polled: the dialog is modal, and its page loads once it is shown.
					using (Timer edit = new Timer { Interval = 50 })
					{
						edit.Tick += (sender, e) =>
						{
							OptionsForm form = Application.OpenForms.OfType<OptionsForm>().FirstOrDefault();
							if (form == null || form.CurrentPage == null)
								return;
							edit.Stop();
							try
							{
								((DevExpress.XtraEditors.SpinEdit)form.CurrentPage.Controls.Find("edMruItemsCount", true).Single()).Value = 5m;
								ListBox pages = (ListBox)form.Controls.Find("lbPages", true).Single();
								pages.SelectedItem = pages.Items.Cast<object>().Single(item => item.ToString() == "Environment - Output");
								((DevExpress.XtraEditors.CheckEdit)form.CurrentPage.Controls.Find("chkShowEventTime", true).Single()).Checked = true;
								((DevExpress.XtraEditors.CheckEdit)form.CurrentPage.Controls.Find("chkEnableLogging", true).Single()).Checked = true;
							}
							finally
							{
								((Button)form.Controls.Find("btOk", true).Single()).PerformClick();
							}
						};
						edit.Start();
						ServiceManager.Options.EditOptions("EnvGeneral");
					}
				});

				StudioHost.Run("Ent", shell =>
				{
					Assert.Equal(5, ServiceManager.Options.GetValue<int>("Shell", "MruItemsCount"));
					Assert.True(ServiceManager.Options.GetValue<bool>("Shell", "ShowEventTime"));
					// The box maps to two levels only: ticked is Verbose.
					Assert.Equal(System.Diagnostics.TraceLevel.Verbose, ServiceManager.Options.GetValue<System.Diagnostics.TraceLevel>("Shell", "TraceLevel"));
					Assert.False(ServiceManager.Options.GetValue<bool>("Shell", "DeleteAppLogFile"));
				});
			}
			finally
			{
				if (fileNames != null)
					foreach (string fileName in fileNames)
						File.Delete(fileName);
			}
		}

		/// <summary>
		/// The General, Tabs and Windows and Restore Documents pages: each opens with its group's values, and a value
		/// changed on it is saved and read back by the next shell.
		/// </summary>
		[Fact]
		public void OptionsChangedOnTheEnvironmentPagesAreSavedAndReadBack ()
		{
			string[] groups = { "Shell", "TabsAndWindows", "RestoreDocuments" };
			string[] fileNames = null;
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					fileNames = groups.Select(OptionStore.GetFileName).ToArray();
					foreach (string fileName in fileNames)
						File.Delete(fileName);
					EditPage("EnvGeneral", page =>
					{
						DevExpress.XtraEditors.SpinEdit mruItems = (DevExpress.XtraEditors.SpinEdit)page.Controls.Find("edMruItemsCount", true).Single();
						DevExpress.XtraEditors.ImageComboBoxEdit startup = (DevExpress.XtraEditors.ImageComboBoxEdit)page.Controls.Find("cbStart", true).Single();
						Assert.Equal(10m, mruItems.Value);
						Assert.Equal(StartupAction.RestoreSession, startup.EditValue);
						mruItems.Value = 5m;
						startup.EditValue = StartupAction.ShowEmptyEnvironment;
					});
					EditPage("TabsAndWindows", page =>
					{
						DevExpress.XtraEditors.ComboBoxEdit insertTabs = (DevExpress.XtraEditors.ComboBoxEdit)page.Controls.Find("cbInsertTabsPosition", true).Single();
						Assert.Equal(200m, ((DevExpress.XtraEditors.SpinEdit)page.Controls.Find("edMaxTabWidth", true).Single()).Value);
						Assert.Equal("First in the active group", insertTabs.EditValue);
						insertTabs.SelectedIndex = 2;
						// The page shows whole in the dialog, its right-most box (the tab orientation's) within it.
						Control orientation = page.Controls.Find("cbTabOrientation", true).Single();
						Assert.True(page.FindForm().ClientRectangle.Contains(page.FindForm().RectangleToClient(orientation.RectangleToScreen(orientation.ClientRectangle))));
					});
					EditPage("EnvRestoreDocument", page =>
					{
						DevExpress.XtraEditors.CheckedListBoxControl types = (DevExpress.XtraEditors.CheckedListBoxControl)page.Controls.Find("lbxExstencions", true).Single();
						int text = types.Items.ToList().FindIndex(item => (string)item.Value == "*.txt");
						// The SQL document's files are restored unless the user says otherwise.
						Assert.Equal(1, types.CheckedItemsCount);
						Assert.Equal(CheckState.Checked, types.Items.Single(item => (string)item.Value == "*.sql").CheckState);
						Assert.Contains(types.Items, item => (string)item.Value == "*.xml;*.xsd;*.xsl;*.xslt");
						types.SetItemChecked(text, true);
						// The interval typed as the user does: the box clicked, one digit typed, the focus gone on to OK.
						NumericUpDown interval = ((DevExpress.XtraEditors.SpinEdit)page.Controls.Find("edAutosaveInterval", true).Single()).UpDown;
						interval.Focus();
						interval.Text = "5";
						page.FindForm().Controls.Find("btOk", true).Single().Focus();
					});
				});

				StudioHost.Run("Ent", shell =>
				{
					Assert.Equal(5, ServiceManager.Options.GetValue<int>("Shell", "MruItemsCount"));
					Assert.Equal(StartupAction.ShowEmptyEnvironment, ServiceManager.Options.GetValue<StartupAction>("Shell", "StartupAction"));
					// Only the startup actions that reopen earlier work activate the last window again.
					Assert.False(ServiceManager.Options.GetValue<bool>("RestoreDocuments", "ActivateLastActiveWindow"));
					// "After the active tab" is the pair of options right and next to the active tab.
					Assert.True(ServiceManager.Options.GetValue<bool>("TabsAndWindows", "InsertTabsToTheRight"));
					Assert.True(ServiceManager.Options.GetValue<bool>("TabsAndWindows", "InsertTabsNextToActive"));
					Assert.Equal("sql|txt", ServiceManager.Options.GetValue<string>("RestoreDocuments", "RestorableFileTypes"));
					Assert.True(ServiceManager.Options.GetValue<bool>("RestoreDocuments", "RestoreOpenDocuments"));
					Assert.Equal(5, ServiceManager.Options.GetValue<int>("RestoreDocuments", "AutoSaveInterval"));
				});
			}
			finally
			{
				if (fileNames != null)
					foreach (string fileName in fileNames)
						File.Delete(fileName);
			}
		}

		/// <summary>
		/// Keyboard: the Options dialog opens on its page list, and Tab goes from the list into the page, not to its buttons.
		/// </summary>
		[Fact]
		public void OptionsDialogOpensOnItsPageListAndTabsIntoThePage ()
		{
			StudioHost.Run("Ent", shell => EditPage("EnvGeneral", page =>
			{
				Form form = page.FindForm();
				Control pages = form.Controls.Find("lbPages", true).Single();
				Assert.Same(pages, form.ActiveControl);
				form.SelectNextControl(pages, true, true, true, true);
				Assert.Same(page, form.ActiveControl);
			}));
		}

		/// <summary>
		/// The Options dialog opened at the page, the page edited as the user would, then OK.
		/// </summary>
		internal static void EditPage (string id, Action<OptionPage> edit)
		{
			Exception failure = null;
			// Polled: the dialog is modal, and its page loads once it is shown.
			using (Timer user = new Timer { Interval = 50 })
			{
				user.Tick += (sender, e) =>
				{
					OptionsForm form = Application.OpenForms.OfType<OptionsForm>().FirstOrDefault();
					if (form == null || form.CurrentPage == null)
						return;
					user.Stop();
					try
					{
						Application.DoEvents();
						edit(form.CurrentPage);
						Application.DoEvents();
					}
					catch (Exception exception)
					{
						failure = exception;
					}
					finally
					{
						((Button)form.Controls.Find("btOk", true).Single()).PerformClick();
					}
				};
				user.Start();
				ServiceManager.Options.EditOptions(id);
			}
			if (failure != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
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
