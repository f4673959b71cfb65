using System;
using System.ComponentModel;

using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.MySql;
using Devart.Shell.Common.OptionGroup;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.MySql.Options
{
	/// <summary>
	/// Represents data synchronization option group for MySql.
	/// </summary>
	[Serializable]
	[OptionGroup(Name = "MySqlDataGenerationSync", Feature = "DataGenerator")]
	[CategoryInfo("Common", typeof (CompareSR), "Synchronization_CategoryCommonOptions", "Synchronization_CategoryCommonDescription", -1, 1)]
	[CategoryInfo("ScriptComments", typeof(CompareSR), "Synchronization_CategoryScriptCommentsOptions", "Synchronization_CategoryScriptCommentsDescription", -1, 2)]
	[OptionGroupController(typeof(MySqlDgDataSynchronizationOptionGroupController))]
	public class DataSyncOptionGroup : DgDataSynchronizationOptions
	{
		/// <summary>
		/// Initializes new instance of DataSyncOptionGroup class.
		/// </summary>
		public DataSyncOptionGroup()
		{
			// Applies the DefaultValue attributes so a new group starts with the documented
			// defaults.
			SetDefaults();
		}

		#region DefaultOptions

		/// <summary>
		/// Gets or sets a value indicating whether to use a delimiter.
		/// </summary>
		/// <value>
		/// The default value is false.
		/// </value>
		[Persistent]
		[DefaultValue(false)]
		public bool UseDelimiter { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to use the schema name prefix.
		/// </summary>
		/// <value>
		/// The default value is true.
		/// </value>
		[Category("Common")]
		[Persistent]
		[DefaultValue(true)]
		public bool UseSchemaNamePrefix { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to use the compit mode.
		/// </summary>
		/// <value>
		/// True if use compit mode.
		/// </value>
		[Category("Common")]
		[Persistent]
		[DefaultValue(false)]
		[SortOrder(3)]
		[FullDescription(typeof(CompareSR), "DataSynchronizationOptionDesc_UseCommitMode")]
		[Name(typeof(MySqlDataGeneratorSR), "DataGenerationOptionName_UseCommitMode")]
		public bool UseCommitMode { get; set; }

		/// <summary>
		/// Gets or sets the commit page length. 
		/// </summary>
		/// <value>
		/// The default value is 200.
		/// </value>
		[DefaultValue(200)]
		[Persistent]
		public int CommitPageLength { get; set; }

		/// <summary>
		/// Gets or sets the bulk insert
		/// </summary>
		public bool BulkInsert { get; set; }

		/// <summary>
		/// With LimitBulk on, BulkMaxSize bounds each bulk insert; the default is 300000.
		/// </summary>
		[Category("Common")]
		[Persistent]
		[Name(typeof(MySqlDataGeneratorSR), "DataGenerationOptionName_LimitBulk")]
		[SortOrder(4)]
		[FullDescription(typeof(MySqlCompareSR), "DataSynchronizationOptionDesc_LimitBulkSize")]
		[DefaultValue(true)]
		public bool LimitBulk { get; set; }

		[DefaultValue(300000)]
		[Persistent]
		public int BulkMaxSize { get; set; }

		#endregion

		#region CommonOptions

		/// <summary>
		/// Gets or sets a value indicating whether to use USE database statements.
		/// </summary>
		/// <value>
		/// True if USE database statements are used.
		/// </value>
		[Category("Common")]
		[SortOrder(-1)]
		[Persistent]
		[StringResource(typeof(CompareSR), "IncludeUseDatabase")]
		[FullDescription(typeof(CompareSR), "IncludeUseDatabaseDescription")]
		[DefaultValue(true)]
		public override bool IncludeUseDatabase { get; set; }

		/// <summary>
		/// Gets or sets drop check constraints.
		/// </summary>
		/// <value>
		/// True if the synchronization script contains the DROP CHECK CONSTRAINT statements; otherwise false.
		/// </value>
		[Category("Common")]
		[Persistent]
		[Name(typeof(CompareSR), "DataSynchronizationOptions_DropCheckConstraints")]
		[FullDescription(typeof(DataGeneratorSR), "DataGenerationOptionDesc_DropCheckConstraints")]
		[DefaultValue(false)]
		[SortOrder(-1)]
		public bool DropCheckConstraints { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether foreign keys are disabled during data synchronization script execution.
		/// </summary>
		/// <value>
		/// The default value is false.
		/// </value>
		[Category("Common")]
		[Persistent]
		[Name(typeof(CompareSR), "DataSynchronizationOptions_DisableForeignKeys")]
		[FullDescription(typeof(DataGeneratorSR), "DataGenerationOptionDesc_DisableForeignKeys")]
		[DefaultValue(false)]
		[SortOrder(5)]
		public bool DisableForeignKeys { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to recreate indexes.
		/// </summary>
		/// <value>
		/// True if the index will be dropped and created; otherwise false.
		/// </value>
		[Category("Common")]
		[Persistent]
		[Name(typeof(CompareSR), "DataSynchronizationOptions_DropKeys")]
		[FullDescription(typeof(MySqlDataGeneratorSR), "DataGenerationOptionDesc_DropKeys")]
		[DefaultValue(false)]
		[SortOrder(6)]
		public bool DropKeys { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether DML triggers are disabled.
		/// </summary>
		/// <value>
		/// The default value is true.
		/// </value>
		[Name(typeof(CompareSR), "DataSynchronizationOptions_DisableDmlTrigger")]
		[FullDescription(typeof(MySqlDataGeneratorSR), "DataGenerationOptionDesc_DisableDmlTriggers")]
		[SortOrder(9)]
		[DefaultValue(true)]
		[Category("Common")]
		[Persistent]
		public bool DisableDmlTriggers { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to use checking optimistic concurrency.
		/// </summary>
		/// <value>
		/// True if verification detects that neither the source nor the target data changed; otherwise false.
		/// </value>
		[Category("Common")]
		[Persistent]
		[DefaultValue(false)]
		public bool CheckConcurrencyUpdates { get; set; }

		#endregion

		#region SripptCommentsOptions

		/// <summary>
		/// Gets or sets the exclude comments.
		/// </summary>
		/// <value>
		/// The exclude comments.
		/// </value>
		[Category("ScriptComments")]
		[Persistent]
		[FullDescription(typeof(DataGeneratorSR), "DataGenerationOptionDesc_ExcludeComments")]
		[Name(typeof(CompareSR), "DataSynchronizationOptions_ExcludeComments")]
		[DefaultValue(false)]
		[SortOrder(12)]
		public bool ExcludeComments { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to convert ARCHIVE target tables to conform to the source.
		/// </summary>
		[Category("Common")]
		[Persistent]
		[FullDescription(typeof(MySqlCompareSR), "DataSynchronizationOptionDesc_ConvertFromArchiveEngine")]
		[Name(typeof(MySqlCompareSR), "DataSynchronizationOptionName_ConvertFromArchiveEngine")]
		[DefaultValue(false)]
		public bool ConvertFromArchiveEngine { get; set; }

		#endregion

		/// <summary>
		/// Gets or sets a value indicating whether include IF EXISTS statements.
		/// </summary>
		[DefaultValue(false)]
		public bool IncludeIfExists { get; set; }

		public override string OptionsId
		{
			// Must match the OptionGroup Name so the stored settings load into this group.
			get { return "MySqlDataGenerationSync"; }
		}

		#region Methods

		/// <summary>
		/// Gets option value by option name.
		/// </summary>
		/// <param name="optionName">Option name.</param>
		/// <returns>Option value.</returns>
		public override object GetValue(string optionName)
		{
			switch (optionName)
			{
				default:
					return base.GetValue(optionName);
				// The sub-schema prefix is an alias for UseSchemaNamePrefix, so both names read
				// and write one property.
				case "UseSubSchemaNamePrefix":
					return UseSchemaNamePrefix;
				case "UseSchemaNamePrefix":
					return UseSchemaNamePrefix;
				case "SynchronizeType":
					return base.SynchronizeType;

				case "IncludePrintComments":
					// Print comments are always off for this server, and SetValue ignores writes
					// to them.
					return false;

				case "ExcludeComments":
					return ExcludeComments;

				case "DisableForeignKeys":
					return DisableForeignKeys;
				case "DisableDmlTriggers":
					return DisableDmlTriggers;
				case "DropKeys":
					return DropKeys;
				case "CheckConcurrencyUpdates":
					return CheckConcurrencyUpdates;

				case "BulkInsert":
					return BulkInsert;
				case "UseDelimiter":
					return UseDelimiter;
				case "LimitBulk":
					return LimitBulk;
				case "BulkMaxSize":
					return BulkMaxSize;
				case "UseCommitMode":
					return UseCommitMode;
				case "CommitPageLength":
					return CommitPageLength;

				// These options are fixed to false. Most throw on write, but DisableDdlTriggers
				// falls through to the base class.
				case "ExecuteAsSingleTransaction":
				case "DropNotNullConstraints":
				case "DropDefaultConstraints":
				case "SynchronizeViaFiles":
				case "DisableDdlTriggers":
				case "BackupDatabase":
					return false;

				case "ConvertFromArchiveEngine":
					return ConvertFromArchiveEngine;
				case "IncludeIfExists":
					return IncludeIfExists;
				case "IncludeUseDatabase":
					return IncludeUseDatabase;
				case "DropCheckConstraints":
					return DropCheckConstraints;
			}
		}

		/// <summary>
		/// Sets option value by option name.
		/// </summary>
		/// <param name="optionName">Name of the option.</param>
		/// <param name="value">Option value.</param>
		public override void SetValue(string optionName, object value)
		{
			switch (optionName)
			{
				// Casts throw InvalidCastException if the value type does not match the option.
				case "UseSubSchemaNamePrefix":
					UseSchemaNamePrefix = (bool)value;
					break;
				case "UseSchemaNamePrefix":
					UseSchemaNamePrefix = (bool)value;
					break;
				case "SynchronizeType":
					SynchronizeType = (SynchronizeType) value;
					break;

				// Accepted and dropped so that callers copying every option do not fail.
				case "IncludePrintComments":
					break;

				case "ExcludeComments":
					ExcludeComments = (bool)value;
					break;

				case "DisableForeignKeys":
					DisableForeignKeys = (bool)value;
					break;
				case "DisableDmlTriggers":
					DisableDmlTriggers = (bool)value;
					break;
				case "DropKeys":
					DropKeys = (bool)value;
					break;
				case "CheckConcurrencyUpdates":
					CheckConcurrencyUpdates = (bool)value;
					break;

				case "BulkInsert":
					BulkInsert = (bool)value;
					break;
                case "UseDelimiter":
	                UseDelimiter = (bool)value;
	                break;
				case "LimitBulk":
					LimitBulk = (bool)value;
					break;
				case "BulkMaxSize":
					BulkMaxSize = (int)value;
					break;
				case "UseCommitMode":
					UseCommitMode = (bool)value;
					break;
				case "CommitPageLength":
					CommitPageLength = (int)value;
					break;
				case "ConvertFromArchiveEngine":
					ConvertFromArchiveEngine = (bool)value;
					break;

				// These options cannot be changed here and throw NotSupportedException.
				case "ExecuteAsSingleTransaction":
				case "BackupDatabase":					
				case "DropNotNullConstraints":
				case "DropDefaultConstraints":
				case "SynchronizeViaFiles":
					throw new NotSupportedException("This option is readonly.");
				case "IncludeIfExists":
					IncludeIfExists = (bool) value;
					break;
				case "IncludeUseDatabase":
					IncludeUseDatabase = (bool) value;
					break;
				case "DropCheckConstraints":
					DropCheckConstraints = (bool)value;
					break;
				default:
					base.SetValue(optionName, value);
					break;
			}
		}

		/// <summary>
		/// Checks is option supported by option name.
		/// </summary>
		/// <param name="optionName">Option name.</param>
		/// <returns>True if supported; otherwise false.</returns>
		public override bool IsOptionSupported(string optionName)
		{
			// Some options reported as supported, such as ExecuteAsSingleTransaction, always read
			// as false and throw on write.
			switch (optionName)
			{
				default:
					return base.IsOptionSupported(optionName);

				case "UseSchemaNamePrefix":
				case "DropNotNullConstraints":
				case "DropDefaultConstraints":
				case "SynchronizeType":

				case "ExcludeComments":

				case "IncludeIfExists":
				case "ExecuteAsSingleTransaction":
				case "UseSubSchemaNamePrefix":
				case "SynchronizeViaFiles":

				case "DisableForeignKeys":
				case "DisableDmlTriggers":
				case "DisableDdlTriggers":
				case "IncludeUseDatabase":
				case "DropKeys":
				case "CheckConcurrencyUpdates":

				case "BulkInsert":
				case "UseDelimiter":
				case "LimitBulk":
				case "BulkMaxSize":
				case "UseCommitMode":
				case "CommitPageLength":
				case "ConvertFromArchiveEngine":
				case "DropCheckConstraints":
					return true;
			}
		}

		/// <summary>
		/// Checks to see whether the specified object is equal to the current one.
		/// </summary>
		/// <param name="obj">The object to compare with the current instance.</param>
		/// <returns>True or false.</returns>
		public override bool Equals(object obj)
		{
			if (!(obj is DataSyncOptionGroup))
				return false;

			// Compares most persisted options. UseDelimiter, IncludeIfExists and ExcludeComments'
			// category partner DropKeys are covered, but UseDelimiter and IncludeIfExists are not
			// compared.
			return base.Equals(obj) &&
			       SynchronizeType == ((DataSyncOptionGroup) obj).SynchronizeType &&
			       UseSchemaNamePrefix == ((DataSyncOptionGroup) obj).UseSchemaNamePrefix &&
			       ExcludeComments == ((DataSyncOptionGroup) obj).ExcludeComments &&

			       DisableForeignKeys == ((DataSyncOptionGroup) obj).DisableForeignKeys &&
			       DisableDmlTriggers == ((DataSyncOptionGroup) obj).DisableDmlTriggers &&

			       DropKeys == ((DataSyncOptionGroup) obj).DropKeys &&
			       CheckConcurrencyUpdates == ((DataSyncOptionGroup) obj).CheckConcurrencyUpdates &&
			       UseCommitMode == ((DataSyncOptionGroup) obj).UseCommitMode &&
			       CommitPageLength == ((DataSyncOptionGroup) obj).CommitPageLength &&
			       BulkMaxSize == ((DataSyncOptionGroup)obj).BulkMaxSize &&
			       LimitBulk == ((DataSyncOptionGroup)obj).LimitBulk &&
			       BulkInsert == ((DataSyncOptionGroup)obj).BulkInsert &&
			       ConvertFromArchiveEngine == ((DataSyncOptionGroup)obj).ConvertFromArchiveEngine &&
			       IncludeUseDatabase == ((DataSyncOptionGroup) obj).IncludeUseDatabase &&
			       DropCheckConstraints == ((DataSyncOptionGroup)obj).DropCheckConstraints;
		}

		/// <summary>
		/// See <see cref="Object.GetHashCode"/> 
		/// </summary>
		public override int GetHashCode()
		{
			// Uses the base hash, so objects that are equal here also hash the same whenever base
			// Equals holds.
			return base.GetHashCode();
		}

		#endregion
	}
}
