using System;
using System.IO;
using System.Linq;
using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// How a comparison names its sides: the server (short: the host alone), the database or folder, the tooltip of a
	/// side and the file name a new comparison document proposes.
	/// </summary>
	public class ComparisonProviderSpecifics
	{
		public virtual string GetServerName(IMetadataProvider provider)
		{
			if (provider is IDatabaseMetadataProvider database)
				return database.ConnectionSupport?.ServerIdentity ?? string.Empty;
			if (provider is IScriptFolderMetadataProvider folder)
				return folder.FolderPath ?? string.Empty;
			return string.Empty;
		}

		public virtual string GetShortServerName(IMetadataProvider provider)
		{
			string name = GetServerName(provider);
			if (provider is IScriptFolderMetadataProvider)
				return Path.GetFileName(name.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			int user = name.IndexOf('@');
			return user >= 0 ? name.Substring(user + 1) : name;
		}

		public virtual string GetDatabaseName(IStorageComparison comparison, bool source)
		{
			IMetadataProvider provider = source ? comparison.SourceProvider : comparison.TargetProvider;
			return provider?.SchemaName ?? string.Empty;
		}

		/// <summary>
		/// The connection category of a side; null where the shell keeps no categories.
		/// </summary>
		public virtual ICategory GetProviderCategory(IMetadataProvider provider)
		{
			return null;
		}

		public virtual string GetProviderTooltip(IMetadataProvider provider, string storageType)
		{
			string schema = provider?.SchemaName;
			return string.IsNullOrEmpty(schema) ? storageType + ": " + GetServerName(provider) : storageType + ": " + GetServerName(provider) + ", " + schema;
		}

		/// <summary>
		/// "source vs target", the name a new comparison document proposes.
		/// </summary>
		public virtual string GenerateComparisonFileName(IStorageComparison comparison)
		{
			return GetDatabaseName(comparison, true) + " vs " + GetDatabaseName(comparison, false);
		}

		public virtual string GetDatabaseName(IStorageSynchronization synchronization, bool source)
		{
			IMetadataProvider provider = source ? synchronization.SourceProvider : synchronization.TargetProvider;
			return provider?.SchemaName ?? string.Empty;
		}

		/// <summary>
		/// How many databases a side of a schema mapping has (one where nothing is mapped).
		/// </summary>
		public virtual int GetDatabasesCount(ISchemaMappingProvider provider, bool source)
		{
			ISchemaMappingData data = provider?.SchemaMapping?.MappingData;
			if (data == null || data.SchemasMap.Count == 0)
				return 1;
			return source ? data.SchemasMap.Count : data.SchemasMap.Values.SelectMany(m => m).Select(m => m.TargetSchema).Distinct().Count();
		}
	}
}
