/*
 * Output page of the schema synchronization wizard that reacts to the execute-to-database choice
 * and to the DisableDependencyAnalysis option. OnExecuteToDatabaseChanged runs on each load and
 * each change of the radio button: for a snapshot target it hands the choice to the wizard as
 * DisablePages and rebuilds the page sequence, then refreshes the buttons and the synchronization
 * options. CanContinue and the load-time warning both turn on the same option.
 */
using System;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.Compare.UI.Wizards.DatabaseSynchronization;
using Devart.SytaTor.Utils;

namespace Devart.SytaTor.Compare.Wizards
{
	[Serializable]
	public class SchemaSynchronizationOutputPage : DatabaseSynchronizationOutputPage<SchemaComparisonObject>
	{
		private SchemaSynchronizationWizard schemaSynchronizationWizard;

		public SchemaSynchronizationOutputPage(IWizard wizard)
			: base(wizard)
		{
			// The cast throws InvalidCastException if the page is created for any other wizard
			// type.
			schemaSynchronizationWizard = (SchemaSynchronizationWizard)wizard;
			rbExecuteToDatabase.CheckedChanged += rb_CheckedChanged;
		}

		protected override bool ShowSynchronizationDirection => true;

		protected override int VerticalOffset => 80;

		protected override bool CanContinue
		{
			get
			{
				bool value = base.CanContinue;
				if (schemaSynchronizationWizard.TargetProvider.Type == StorageTypes.Snapshot)
				{
					// With a snapshot target, executing directly means overwriting the snapshot,
					// so going on is refused while that choice is checked.
					value &= !rbExecuteToDatabase.Checked;
				}
				value &= !SytaTorUtils.GetOptionValue<bool>(databaseSynchronizationWizard.Options, "DisableDependencyAnalysis", false);
				return value;
			}
		}

		protected override void LoadStateInternal(bool reload)
		{
			base.LoadStateInternal(reload);
			if (schemaSynchronizationWizard.TargetProvider.Type == StorageTypes.Snapshot)
			{
				rbExecuteToDatabase.Text = CompareSR.DatabaseSyncOutputPage_OverwriteSnapshot;
			}
			OnExecuteToDatabaseChanged();
			if (SytaTorUtils.GetOptionValue<bool>(databaseSynchronizationWizard.Options, "DisableDependencyAnalysis", false))
			{
				ShowWarning(CompareSR.DisabledDependencyAnalisys);
			}
		}

		protected virtual void OnExecuteToDatabaseChanged()
		{
			if (schemaSynchronizationWizard.TargetProvider.Type == StorageTypes.Snapshot)
			{
				// CanShowPage reads this flag to stop forward moves from this page; UpdatePages
				// recomputes the sequence so the change takes effect at once.
				schemaSynchronizationWizard.DisablePages = rbExecuteToDatabase.Checked;
				schemaSynchronizationWizard.UpdatePages();
			}
			UpdateButtons();
			if (databaseSynchronizationWizard.HasSelectedItem && !SytaTorUtils.GetOptionValue<bool>(databaseSynchronizationWizard.Options, "DisableDependencyAnalysis", false))
			{
				// Runs after UpdateButtons so it overrides whatever Finish state that call set,
				// letting the user finish from here when items are selected.
				schemaSynchronizationWizard.SetButtonsState(WizardButtons.Finish, state: true);
			}
			UpdateSynchronizationOptions(schemaSynchronizationWizard.TargetProvider);
		}

		private void rb_CheckedChanged(object sender, EventArgs e)
		{
			OnExecuteToDatabaseChanged();
		}

	}
}
