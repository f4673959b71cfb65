/*
 * Checks that the studio start registers the schema and data comparison commands, and that a plain
 * shell start does not. Each command is looked up, updated and checked for being enabled. A
 * recording wizard is then registered in the MySQL comparison container in place of the real one.
 * Each command is invoked, and the test checks that the wizard was shown once and which properties
 * the command set on it.
 */
using System.Collections.Generic;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Compare;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The comparison commands as the studio joins them (its start turns on SchemaComparer and DataComparer for the
	/// edition); the command-line shell has none of them.
	/// </summary>
	public class CompareUITests
	{
		/// <summary>
		/// Command group the MySQL comparison commands are looked up in; the first test also finds
		/// them under "DatabaseCompare".
		/// </summary>
		private const string Group = "MySqlDatabaseCompare";

		/// <summary>
		/// Stands in for the MySQL comparison wizard: keeps what the command set on it and that it was shown.
		/// </summary>
		private sealed class RecordingWizard : ISchemaComparisonWizard, IDataComparisonWizard
		{
			/// <summary>
			/// Every property the command sets, by name; a later set of the same name overwrites
			/// the earlier value.
			/// </summary>
			public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
			/// <summary>
			/// Counts Execute calls, so one invocation of a command must leave it at 1.
			/// </summary>
			public int Shown;

			public bool IsPropertySupported (string name)
			{
				// Reporting every property as supported lets the command set whatever it chooses,
				// so the tests see both the properties set and the ones left out.
				return true;
			}

			public object GetProperty (string name)
			{
				return Properties.TryGetValue(name, out object value) ? value : null;
			}

			public void SetProperty (string name, object value)
			{
				Properties[name] = value;
			}

			public WizardResult Execute ()
			{
				// The count is all that records the showing; no dialog opens, so the command
				// returns without user input.
				Shown++;
				return new WizardResult();
			}
		}

		[Fact]
		public void ComparisonCommandsCameWithTheirFeatures ()
		{
			StudioHost.Run ("Ent", shell =>
			{
				// Both commands get the same four checks, since they are registered side by side.
				foreach (string name in new[] { "SchemaComparison", "DataComparison" })
				{
					ICommand command = ServiceManager.Commands.FindCommand(name, Group);
					Assert.NotNull(command);
					// The same command name must resolve in the "DatabaseCompare" group as well as
					// in Group.
					Assert.NotNull(ServiceManager.Commands.FindCommand(name, "DatabaseCompare"));
					// Updating with null parameters must be handled and must leave the command
					// enabled, as it would be for a menu with nothing selected.
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.UpdateCommand(command, null));
					Assert.True(command.Enabled);
				}
				Assert.NotNull(ServiceManager.Commands.FindCommand("Synchronize", "DocumentCompare"));
			});

			// After the studio run, a start of the command-line shell alone must find neither
			// command in Group; its shell is disposed at the end.
			ShellHost.Run plain = ShellHost.Start("Ent");
			Assert.Null(ServiceManager.Commands.FindCommand("SchemaComparison", Group));
			Assert.Null(ServiceManager.Commands.FindCommand("DataComparison", Group));
			plain.Shell.Dispose();
		}

		[Fact]
		public void SchemaComparisonCommandShowsItsWizardWithAComparisonAndBothSides ()
		{
			StudioHost.Run ("Ent", shell =>
			{
				RecordingWizard wizard = new RecordingWizard();
				// The MySQL provider's container comes from the comparison service; the command
				// resolves its wizard from this container.
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container;
				// Registering the recorder here makes the command show it instead of the real
				// wizard.
				container.RegisterInstance<ISchemaComparisonWizard>(wizard);

				// TargetSchema is given alongside the two folders; the asserts below require it to
				// be dropped, because a scripts folder names no schema.
				ComparisonCommandParameters parameters = new ComparisonCommandParameters { SourceScriptsFolder = "/tmp/source", TargetScriptsFolder = "/tmp/target", TargetSchema = "ignored" };
				ICommand command = ServiceManager.Commands.FindCommand("SchemaComparison", Group);
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, parameters));

				Assert.Equal(1, wizard.Shown);
				Assert.IsAssignableFrom<SchemaComparison>(wizard.Properties["Comparison"]);
				// Folder paths are handed on under the metadata-provider property names, not under
				// the parameter names.
				Assert.Equal("/tmp/source", wizard.Properties["SourceScriptsFolderMetadataProvider"]);
				Assert.Equal("/tmp/target", wizard.Properties["TargetScriptsFolderMetadataProvider"]);
				// Since IsPropertySupported accepts everything, the absence of the key proves the
				// command never set it.
				Assert.False(wizard.Properties.ContainsKey("TargetSchema"));
			});
		}

		[Fact]
		public void DataComparisonCommandWithoutASelectionShowsAnEmptyWizard ()
		{
			StudioHost.Run ("Ent", shell =>
			{
				RecordingWizard wizard = new RecordingWizard();
				ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container.RegisterInstance<IDataComparisonWizard>(wizard);

				ICommand command = ServiceManager.Commands.FindCommand("DataComparison", Group);
				// Null parameters stand for invoking the command with nothing selected.
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));

				Assert.Equal(1, wizard.Shown);
				Assert.IsType<DataComparison>(wizard.Properties["Comparison"]);
				// Single means the new comparison is the only property set: no sides are given.
				Assert.Single(wizard.Properties);
			});
		}
	}
}
