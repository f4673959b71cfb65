/*
 * Source and target page of the MySQL schema comparison wizard. It adds scripts folder and source
 * control storage when their features are available, creates MySQL file-based metadata providers
 * through MetadataProviderHelper, and copies provider settings back into the destination controls.
 */
using Devart.SytaTor.Compare.Wizards;
using System;
using MySqlComparisonWizards;
using Devart.SytaTor.Compare.MySql;

namespace Devart.SytaTor.Compare.Wizards
{
	public class MySqlSchemaComparisonSourceTargetPage : SchemaComparisonSourceTargetPage
	{
		public MySqlSchemaComparisonSourceTargetPage(Devart.Shell.IWizard wizard)
			: base(wizard)
		{
		}

		protected override StorageTypes SupportedTypes
		{
			get
			{
				StorageTypes types = base.SupportedTypes;
				if (Devart.Shell.ServiceManager.Features.IsAvailable("ComparerScriptsFolder")) types |= StorageTypes.ScriptsFolder;
				// Source control storage is gated by the VersionedFolder feature, independently of
				// the scripts folder flag.
				if (Devart.Shell.ServiceManager.Features.IsAvailable("VersionedFolder")) types |= StorageTypes.SourceControl;
				return types;
			}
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

		protected override void UpdateMetadataProvider(StorageTypes type, Controls.IDestination destination, IMetadataProvider provider)
		{
			// Both file-based kinds get their version, collation and, for scripts folders, folder
			// path from the helper; a scripts folder stops there, while source control also runs
			// the base update.
			if (type == StorageTypes.ScriptsFolder || type == StorageTypes.SourceControl)
			{
				MetadataProviderHelper.UpdateDestination(destination, (IMySqlScriptsFolderMetadataProvider)provider);
				if (type == StorageTypes.ScriptsFolder)
					return;
			}

			base.UpdateMetadataProvider(type, destination, provider);
		}

		protected override void UpdateScriptFolderProvider(Compare.MetadataProviders.ScriptFolderMetadataProvider provider, Controls.IDestination destination)
		{
			MetadataProviderHelper.UpdateProvider((IMySqlScriptsFolderMetadataProvider)provider, destination);
		}
	}
}
