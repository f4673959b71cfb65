/*
 * Turns MySQL table metadata into data-generation tables and columns, and prepares generator and
 * synchronization options from the user's settings. CreateTable calls CreateColumn for each
 * column, and CreateColumn draws on the lazily resolved registrator and a collation helper cached
 * on first use. GetCheckConstraints filters a column's check constraints and strips charset
 * introducers from their conditions in place. InitializeGeneratorOptions hands off to
 * InitializeOptions, which copies settings per selected flag. The injected container is the shared
 * source for every service used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.MySql;
using Devart.Shell;
using Devart.Shell.Common.Utils;

namespace MySqlDataGenerationSupport
{
	internal class MySqlDataGenerationHelper : IDgHelper
	{
        private readonly IIocContainer container;
        /// <summary>
        /// Resolved and cast on first access of Registrator, so a missing or wrongly typed
        /// registration fails there and not in the constructor.
        /// </summary>
        private readonly Lazy<MySqlDataGeneratorRegistrator> lazyRegistrator;

        /// <summary>
        /// Filled by FindCollationInfo on its first call and reused after that.
        /// </summary>
        private CompareHelper compareHelper;

        public MySqlDataGenerationHelper(IIocContainer container)
		{
			Argument.VerifyNotNull(container, "container");
			this.container = container;
			lazyRegistrator = new Lazy<MySqlDataGeneratorRegistrator>(() => (MySqlDataGeneratorRegistrator)container.Resolve<IDgRegistrator>());
        }

        private MySqlDataGeneratorRegistrator Registrator
		{
			get
			{
				return lazyRegistrator.Value;
			}
		}

		/// <summary>
		/// Builds one DgColumn per table column in column order, plus the column sets of unique
		/// MySQL indexes and unique keys. Throws InvalidCastException if dbTable is not a DbTable,
		/// and IsSupported is true only for a MySqlTable.
		/// </summary>
		public DgTable CreateTable(IDbTable dbTable)
		{
			Argument.VerifyNotNull(dbTable, "table");
			DbTable table = (DbTable)dbTable;
			DgTable result = new DgTable(dbTable.Name, table.ValidName, dbTable.GetDatabaseName());
			List<DgColumn> dgColumns = new List<DgColumn>();
			for (int i = 0; i < table.Columns.Count; i++)
			{
				dgColumns.Add(CreateColumn(result, table.Columns[i]));
			}
			// Union drops entries that are equal under the collection type's own equality.
			IDbColumnCollection[] uniqueConstraintColumns = (from idx in table.Indexes.OfType<MySqlIndex>()
				where idx.Unique
				select idx.Columns).Union(from idx in table.Constraints.OfType<MySqlUniqueKey>()
				where idx.Unique
				select idx.Columns).ToArray();
			result.Initialize(dgColumns, HasInsertTriggers(table), uniqueConstraintColumns);
			result.CanTruncate = table.CanTruncate;
			result.IsSupported = IsSupportedTable(table);
			return result;
		}

		/// <summary>
		/// A null or empty collation skips the lookup and leaves collationInfo null. The generator
		/// check runs on a DgColumnType built from the column's data type, before
		/// AdjustDataTypeName renames the result's type.
		/// </summary>
		public DgColumn CreateColumn(DgTable table, IDbColumn dbColumn)
		{
			DbColumn column = (DbColumn)dbColumn;
			CollationInfo collationInfo = null;
			if (!string.IsNullOrEmpty(column.Collation))
			{
				collationInfo = FindCollationInfo(column.Collation);
			}
			DgColumn result = new DgColumn(table, column, Registrator.HasRegisteredGenerators(new DgColumnType(column.DataType)), false, false, collationInfo);
			string value = AdjustDataTypeName(result.DataType);
			if (!string.IsNullOrEmpty(value))
			{
				result.DataType.Name = value;
			}
			return result;
		}

		public string GetCustomGeneratorsDirectory()
		{
			return RegUtils.GetDirectoryFromRegistry(string.Empty, "DataGenerators", false);
		}

		public void InitializeGeneratorOptions(IGeneratorOptions options, DgColumn column, DgSettings settings, GeneralSettingsProperties properties)
		{
			InitializeOptions(options, column, settings, properties);
		}

        /// <summary>
        /// Uses the singular text only when there is exactly one table, so zero or several tables
        /// get the plural text. The sequence is counted twice and is therefore enumerated twice.
        /// </summary>
        public string GetSelectedObjectsText(IEnumerable<DgTable> tables)
        {
            return string.Format(CultureInfo.InvariantCulture, (
                tables.Count() == 1)
                ? DataGeneratorSR.TableToPopulate
                : DataGeneratorSR.TablesToPopulate, tables.Count());
        }

        public IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connection, bool refresh)
		{
			IDbObjectCache dbObjectCache = container.Resolve<IDbObjectCache>();
            // Clears this connection's cached names before they are read below.
            if (refresh)
            {
                dbObjectCache.ResetDatabaseNamesCache(connection);
            }
            return container.Resolve<IDbObjectCache>().GetDatabaseNames(connection);
        }

		public void InitializeSynchronizationOptions(IDataConnectionSupport connection, DgDataSynchronizationOptions options, IOptionGroup optionGroup)
		{
			// Servers that don't report SupportsBulkInsert get BulkInsert forced off. The cast
			// needs options to be a concrete OptionGroup.
			if (!connection.ServerInformation.IsPropertySupported("SupportsBulkInsert"))
			{
				((Devart.Shell.Common.OptionGroup.OptionGroup)options).SetValue("BulkInsert", false);
			}
		}

		public bool HasNotNullCheckConstraint(string columnName, IEnumerable<DbCheckConstraint> constraints)
		{
			return false;
		}

		/// <summary>
		/// Keeps constraints whose column list has a column whose ValidName matches columnName,
		/// ignoring case; constraints with null Columns are dropped. The filter is lazy, so
		/// RemoveCharsetIntroducers and ToArray each enumerate it. The edits to the conditions land
		/// on the constraint objects themselves, which the caller's collection also holds.
		/// </summary>
		public DbCheckConstraint[] GetCheckConstraints(string columnName, IEnumerable<DbCheckConstraint> constraints)
		{
            Func<DbCheckConstraint, bool> predicate = (DbCheckConstraint constraint) => constraint.Columns != null && (from col in constraint.Columns.Cast<DbColumn>().ToList()
                select col).Any((DbColumn col) => string.Equals(col.ValidName, columnName, StringComparison.OrdinalIgnoreCase));

            IEnumerable<DbCheckConstraint> enumerable = constraints.Where(predicate);
            RemoveCharsetIntroducers(enumerable);
            return enumerable.ToArray();
        }

        private void RemoveCharsetIntroducers(IEnumerable<DbCheckConstraint> constraints)
        {
            if (constraints.IsNullOrEmpty())
            {
                return;
            }
            // Matches an underscore-prefixed charset name plus trailing whitespace, but only when
            // a quoted literal (optionally X or B prefixed) or a 0b/0x literal follows. For
            // example, "c = _utf8mb4 'a'" becomes "c = 'a'".
            Regex regex = new Regex("_[A-z0-9]+\\s*(?=([XxBb]?\\'.*\\')|(0[bx].*))");
            foreach (DbCheckConstraint item in constraints)
            {
                MatchCollection matchCollection = regex.Matches(item.Condition);
                // Removing from the last match backwards keeps the indexes of the earlier matches
                // valid.
                for (int num = matchCollection.Count - 1; num >= 0; num--)
                {
                    item.Condition = item.Condition.Remove(matchCollection[num].Index, matchCollection[num].Length);
                }
            }
        }

        /// <summary>
        /// Changes the name on the passed object itself: a TINYINT with precision 1 or length 1, as
        /// in TINYINT(1), becomes BOOL, while TINYINT(4) keeps its name.
        /// </summary>
        private string AdjustDataTypeName(DgColumnType dataType)
		{
			if (dataType.Name == "TINYINT" && (dataType.Precision == 1 || dataType.Length == 1))
			{
				dataType.Name = "BOOL";
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns true when any trigger's Event text contains INSERT, compared case-sensitively;
		/// null events are skipped, and a null or empty trigger list gives false. Each trigger is
		/// cast to MySqlTrigger.
		/// </summary>
		private bool HasInsertTriggers(IDbTable table)
		{
			Argument.VerifyNotNull(table, "table");
			if (table.Triggers != null && ((ICollection)table.Triggers).Count != 0)
			{
				string oldValue = "INSERT";
                foreach (MySqlTrigger trigger in (IEnumerable)table.Triggers)
                {
                    if (trigger.Event != null && trigger.Event.Contains(oldValue))
                    {
                        return true;
                    }
                }
            }
            return false;
		}

		/// <summary>
		/// CompareHelper comes from the comparison service's own container, not from this class's
		/// container, and is cached after the first call.
		/// </summary>
		private CollationInfo FindCollationInfo(string collation)
		{
			if (compareHelper == null)
			{
				IIocContainer comparisonContainer = container.Resolve<IComparisonService>().Container;
				compareHelper = comparisonContainer.Resolve<CompareHelper>();
			}
			return compareHelper.FindCollationInfo(collation);
		}

		private bool IsSupportedTable(DbTable table)
		{
			return table is MySqlTable;
		}

		/// <summary>
		/// Each block applies only when options implements that interface and the matching flag is
		/// set in properties.
		/// </summary>
		private void InitializeOptions(IGeneratorOptions options, DgColumn column, DgSettings settings, GeneralSettingsProperties properties)
		{
			Argument.VerifyNotNull(options, "options");
			Argument.VerifyNotNull(column, "column");
			Argument.VerifyNotNull(settings, "settings");
			if (options is INullableOptions nullableOptions && (properties & GeneralSettingsProperties.Nullable) != 0)
			{
				// A non-nullable column forces AllowNulls off and leaves NullProportion as it was.
				if (column.Nullable)
				{
					nullableOptions.AllowNulls = settings.AllowNulls;
					nullableOptions.NullProportion = settings.IncludeNullsPercent;
				}
				else
				{
					nullableOptions.AllowNulls = false;
				}
			}
			if (options is IEmptyStringOptions emptyStringOptions && (properties & GeneralSettingsProperties.EmptyString) != 0)
			{
				emptyStringOptions.AllowEmptyStrings = settings.AllowEmptyString;
				emptyStringOptions.EmptyStringProportion = settings.IncludeEmptyStringPercent;
			}
			if (options is IUniqueableOptions uniqueableOptions && (properties & GeneralSettingsProperties.Unique) != 0)
			{
				uniqueableOptions.Unique = column.IsUnique || settings.GenerateUniqueValues;
			}
			if (options is IValueDistributionOptions valueDistributionOptions && (properties & GeneralSettingsProperties.ValueDistributionMode) != 0)
			{
				// Sequential falls back to Random for options that don't implement
				// IValueDistributionSequential. For example, settings of Sequential with such
				// options give Random, and settings of Random stay Random.
				valueDistributionOptions.ValueDistributionMode = ((settings.ValueDistributionMode == ValueDistributionMode.Sequential && !(options is IValueDistributionSequential)) ? ValueDistributionMode.Random : settings.ValueDistributionMode);
				// A zero seed is replaced by the column's DefaultSeed, and any non-zero seed
				// already set is kept.
				if (valueDistributionOptions.SeedValue == 0)
				{
					valueDistributionOptions.SeedValue = column.DefaultSeed;
				}
			}
		}

		public bool OpenScriptInExternalEditor(DgDataSynchronizationOptions options, IMetadataProvider metadataProvider)
		{
			return false;
		}
    }
}
