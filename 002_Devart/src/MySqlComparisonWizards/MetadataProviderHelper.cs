/*
 * Bridges the wizard's destination controls and MySQL file-based metadata providers. The Create
 * methods build a scripts folder or source control provider on the container of the comparison
 * service registered for the MySQL provider id, then fill it from the destination.
 * UpdateDestination copies provider values back to the controls, and UpdateProvider copies control
 * values into an existing provider. The server version is kept as a string on the provider and as
 * a MySqlServerVersion on file-based destinations.
 */
using System;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using static Devart.SytaTor.Common.MySql.Constants;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.MetadataProviders;
using Devart.SytaTor.Compare.MySql;
using Devart.SytaTor.Controls;
using Devart.Shell;

namespace MySqlComparisonWizards
{
	static class MetadataProviderHelper
	{
		public static IMetadataProvider CreateScriptsFolderProvider(IDestination destination)
		{
			var provider = new MySqlScriptsFolderMetadataProvider(ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container);
			InitializeScriptsFolderProvider(provider, destination);
			return provider;
		}

		public static IMetadataProvider CreateSourceControlProvider(IDestination destination)
		{
			var provider = new MySqlSourceControlMetadataProvider(ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId).Resolve<IComparisonService>().Container);
			InitializeSourceControlProvider(provider, destination);
			return provider;
		}

		public static void UpdateDestination(IDestination destination, IMySqlScriptsFolderMetadataProvider provider)
		{
			// Parsed before any property is set, so a version string that System.Version cannot
			// parse throws and leaves the destination unchanged.
			var serverVersion = new MySqlServerVersion(new Version(provider.ServerVersion), provider.ServerType);

			// Only scripts folders get a folder path; source control destinations receive just the
			// version and character set.
			if (provider.Type == StorageTypes.ScriptsFolder)
			{
				destination.SetProperty(DestinationProperty.FolderPath, provider.FolderPath);
			}

			destination.SetProperty(DestinationProperty.ServerVersion, serverVersion);
			destination.SetProperty(DestinationProperty.ConnectionCharacterSet, provider.Collation);
		}

		public static void UpdateProvider(IMySqlScriptsFolderMetadataProvider provider, IDestination destination)
		{
			// Collation is copied for every destination kind; a null ConnectionCharacterSet value
			// throws NullReferenceException at ToString.
			provider.Collation = destination.GetProperty(DestinationProperty.ConnectionCharacterSet).ToString();
			if (destination.Type == StorageTypes.ScriptsFolder || destination.Type == StorageTypes.SourceControl)
			{
				var serverVersion = (MySqlServerVersion)destination.GetProperty(DestinationProperty.ServerVersion);
				provider.ServerType = serverVersion.ServerType;
				provider.ServerVersion = serverVersion.Value.ToString();
			}
			else
			{
				// For other destinations the version property is formatted through
				// MySqlCommonUtils, and the server type comes from ConnectionType rather than from
				// a MySqlServerVersion.
				provider.ServerVersion = MySqlCommonUtils.GetServerVersionString(destination.GetProperty(DestinationProperty.ServerVersion).ToString());
				provider.ServerType = (MySqlServerType)destination.GetProperty(DestinationProperty.ConnectionType);
			}
		}

		private static void InitializeSourceControlProvider(MySqlSourceControlMetadataProvider provider, IDestination destination)
		{
			// Runs the shared scripts folder setup first, then adds the repository and revision
			// that only source control providers carry.
			InitializeScriptsFolderProvider(provider, destination);

			provider.RepositoryInfo = (Devart.SytaTor.VersionControl.IRepositoryInfo)destination.GetProperty(DestinationProperty.RepositoryInfo);
			provider.RevisionId = (string)destination.GetProperty(DestinationProperty.SourceControlRevision);
		}

		private static void InitializeScriptsFolderProvider(IMySqlScriptsFolderMetadataProvider provider, IDestination destination)
		{
			// The destination must hold a MySqlServerVersion here; any other type fails the cast.
			var serverVersion = (MySqlServerVersion)destination.GetProperty(DestinationProperty.ServerVersion);

			if (destination.IsPropertySupported(DestinationProperty.FolderPath))
			{
				provider.FolderPath = destination.GetProperty(DestinationProperty.FolderPath)?.ToString();
			}

			provider.ServerVersion = serverVersion.Value.ToString();
			provider.ServerType = serverVersion.ServerType;
			provider.Collation = destination.GetProperty(DestinationProperty.ConnectionCharacterSet).ToString();

			if (destination.IsPropertySupported(DestinationProperty.SchemaName))
			{
				provider.SchemaName = destination.GetProperty(DestinationProperty.SchemaName)?.ToString();
			}

			// When the destination's database is itself a scripts folder provider, its
			// SupportsConnectEngine and SqlMode server settings are carried over to the new
			// provider.
			if (destination.GetProperty(DestinationProperty.Database) is IScriptFolderMetadataProvider sourceScriptFoldersMetadataProvider)
			{
				provider.ServerInformation.SetProperty("SupportsConnectEngine", sourceScriptFoldersMetadataProvider.ServerInformation.GetProperty("SupportsConnectEngine"));
				provider.ServerInformation.SetProperty("SqlMode", sourceScriptFoldersMetadataProvider.ServerInformation.GetProperty("SqlMode"));
			}
		}
	}
}
