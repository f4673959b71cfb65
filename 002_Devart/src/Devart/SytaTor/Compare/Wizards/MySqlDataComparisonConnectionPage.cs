/*
 * Connection page of the MySQL data comparison wizard. It adds scripts folders to the selectable
 * storage kinds when that feature is on, builds MySQL scripts folder or source control metadata
 * providers through MetadataProviderHelper, and syncs settings between providers and destinations
 * in both directions. It also records whether the user changed the table mapping between
 * LoadStateInternal and SaveState.
 */
using Devart.SytaTor.Compare.Wizards;
using System;
using MySqlComparisonWizards;
using Devart.SytaTor.Compare.MySql;

namespace Devart.SytaTor.Compare.Wizards
{
	public class MySqlDataComparisonConnectionPage : DataComparisonConnectionsPage
	{
		public MySqlDataComparisonConnectionPage(Devart.Shell.IWizard wizard)
			: base(wizard)
		{
		}

		protected override StorageTypes SupportedTypes
		{
			get
			{
				StorageTypes types = base.SupportedTypes;
				// Scripts folders become selectable only when the ComparerScriptsFolder feature is
				// available; every other kind comes from the base page.
				if (Devart.Shell.ServiceManager.Features.IsAvailable("ComparerScriptsFolder")) types |= StorageTypes.ScriptsFolder;
				return types;
			}
		}

		protected override void LoadStateInternal(bool reload)
		{
			base.LoadStateInternal(reload);
			// Cleared after the base load, so at SaveState the flag reflects only edits made since
			// loading.
			SourceTargetControl.MappingChanged = false;
		}

		public override void SaveState()
		{
			base.SaveState();
			// Only an edited mapping adds DataMapping to the controller's CompareOperations; the
			// cast expects the owning wizard to be a DataComparisonWizard.
			if (SourceTargetControl.MappingChanged)
				((DataComparisonWizard)Wizard).Controller.CompareOperations |= CompareOperationType.DataMapping;
		}

		protected override IMetadataProvider CreateMetadataProvider(Controls.IDestination destination)
		{
			IMetadataProvider provider;
			switch (destination.Type)
			{
				case StorageTypes.ScriptsFolder:
					provider = MetadataProviderHelper.CreateScriptsFolderProvider(destination);
					break;
				case StorageTypes.SourceControl:
					provider = MetadataProviderHelper.CreateSourceControlProvider(destination);
					break;
				default:
					provider = base.CreateMetadataProvider(destination);
					break;
			}

			return provider;
		}

		protected override void UpdateMetadataProvider(Controls.IDestination destination, IMetadataProvider provider)
		{
			// Both file-based kinds are synced by the helper and return early; the base update
			// runs only for the other kinds.
			if (provider.Type == StorageTypes.ScriptsFolder || provider.Type == StorageTypes.SourceControl)
			{
				MetadataProviderHelper.UpdateDestination(destination, (IMySqlScriptsFolderMetadataProvider)provider);
				return;
			}

			base.UpdateMetadataProvider(destination, provider);
		}

		protected override void UpdateScriptFolderProvider(Compare.MetadataProviders.ScriptFolderMetadataProvider provider, Controls.IDestination destination)
		{
			MetadataProviderHelper.UpdateProvider((IMySqlScriptsFolderMetadataProvider)provider, destination);
		}
	}
}
