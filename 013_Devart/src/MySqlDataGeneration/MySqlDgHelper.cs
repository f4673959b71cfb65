/*
 * Turns MySQL schema objects into the data generator's table and column models and gives
 * MySQL-specific answers to the generator. CreateTable runs each column through CreateColumn,
 * collects the column sets of unique indexes and unique keys, and flags insert triggers and table
 * support. The registrator and the collation helper are each resolved lazily from containers.
 * Check constraints are filtered per column and stripped of charset introducers. InitializeOptions
 * copies user settings into whichever option interfaces a generator implements.
 */
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Resources;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Devart.Shell.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace MySqlDataGeneration;

internal class MySqlDgHelper : IDgHelper
{
    private readonly IIocContainer container;

    private Devart.SytaTor.Compare.CompareHelper compareHelper;

    /// <summary>
    /// Resolved on first access through Registrator, so the container lookup and the cast to the
    /// MySQL registrator happen when the first column is created.
    /// </summary>
    private readonly System.Lazy<MySqlDataGeneratorRegistrator> registrator;

    public MySqlDgHelper(IIocContainer c)
    {
        Argument.VerifyNotNull(c, "container");
        container = c;
        registrator = new System.Lazy<MySqlDataGeneratorRegistrator>(() => (MySqlDataGeneratorRegistrator)c.Resolve<IDgRegistrator>());
    }

    public DgTable CreateTable(IDbTable table)
    {
        Argument.VerifyNotNull(table, "table");
        DbTable dbTable = (DbTable)(object)table;
        DgTable dgTable = new DgTable(((IDbObject)table).Name, ((DbObject)dbTable).ValidName, DbObjectUtils.GetDatabaseName((IDbObject)table));
        System.Collections.Generic.List<DgColumn> list = new System.Collections.Generic.List<DgColumn>();
        DbTableColumnCollection columns = dbTable.Columns;
        foreach (Devart.SytaTor.DbObjects.DbColumn item in ((System.Collections.CollectionBase)columns).InnerList)
        {
            list.Add(CreateColumn(dgTable, item));
        }

        // Each unique MySqlIndex and each unique MySqlUniqueKey contributes its column collection;
        // Union drops repeats according to the collections' default equality.
        IDbColumnCollection[] manySideKeys = (from bh in dbTable.Indexes.OfType<MySqlIndex>()
                                              where ((DbIndex)bh).Unique
                                              select ((DbIndex)bh).Columns).Union(from bk in dbTable.Constraints.OfType<MySqlUniqueKey>()
                                                                                  where ((DbIndex)bk).Unique
                                                                                  select ((DbIndex)bk).Columns).ToArray();
        dgTable.Initialize(list, HasInsertTriggers(dbTable), manySideKeys);
        dgTable.CanTruncate = dbTable.CanTruncate;
        // Only MySqlTable instances are marked supported; other DbTable types still get a model,
        // with IsSupported false.
        dgTable.IsSupported = IsTableSupported(dbTable);
        return dgTable;
    }

    public DgColumn CreateColumn(DgTable table, IDbColumn c)
    {
        Devart.SytaTor.DbObjects.DbColumn dbColumn = (Devart.SytaTor.DbObjects.DbColumn)(object)c;
        CollationInfo collation = null;
        // A null or empty collation yields a null CollationInfo without a lookup.
        if (!string.IsNullOrEmpty(dbColumn.Collation))
        {
            collation = FindCollationInfo(dbColumn.Collation);
        }

        // The third argument tells DgColumn whether any generator is registered for the column's
        // data type.
        DgColumn dgColumn = new DgColumn(table, dbColumn, Registrator.HasRegisteredGenerators(new DgColumnType(dbColumn.DataType)), false, false, collation);
        // NormalizeDataType renames the type in place and returns an empty string, so the branch
        // below is skipped. For example, TINYINT with precision 1 or length 1 leaves here as BOOL,
        // while TINYINT with length 4 stays TINYINT.
        string text = NormalizeDataType(dgColumn.DataType);
        if (!string.IsNullOrEmpty(text))
        {
            dgColumn.DataType.Name = text;
        }

        return dgColumn;
    }

    public string GetCustomGeneratorsDirectory()
    {
        return RegUtils.GetDirectoryFromRegistry(string.Empty, "DataGenerators", false);
    }

    public void InitializeGeneratorOptions(IGeneratorOptions options, DgColumn column, DgSettings settings, GeneralSettingsProperties flags)
    {
        InitializeOptions(options, column, settings, flags);
    }

    private MySqlDataGeneratorRegistrator Registrator => registrator.Value;

    public string GetSelectedObjectsText(System.Collections.Generic.IEnumerable<DgTable> tables)
    {
        // Uses the singular text when exactly one table is given and the plural text otherwise,
        // zero included, then inserts the count.
        return string.Format(CultureInfo.InvariantCulture, tables.Count() == 1 ? DataGeneratorSR.TableToPopulate : DataGeneratorSR.TablesToPopulate, tables.Count());
    }

    public System.Collections.Generic.IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connectionSupport, bool exactSearch)
    {
        IDbObjectCache dbObjectCache = container.Resolve<IDbObjectCache>();
        // With exactSearch, the cached names for this connection are reset before the lookup
        // below.
        if (exactSearch)
        {
            dbObjectCache.ResetDatabaseNamesCache(connectionSupport);
        }

        return container.Resolve<IDbObjectCache>().GetDatabaseNames(connectionSupport);
    }

    public void InitializeSynchronizationOptions(IDataConnectionSupport srcConnectionSupport, DgDataSynchronizationOptions options, IOptionGroup gridOptions)
    {
        // Bulk insert is switched off when the server information does not report
        // SupportsBulkInsert; otherwise the options are left unchanged.
        if (!((IPropertyProvider)srcConnectionSupport.ServerInformation).IsPropertySupported("SupportsBulkInsert"))
        {
            ((Devart.Shell.Common.OptionGroup.OptionGroup)options).SetValue("BulkInsert", false);
        }
    }

    public bool HasNotNullCheckConstraint(string columnName, System.Collections.Generic.IEnumerable<DbCheckConstraint> constraints)
    {
        // Returns false for every column and constraint set.
        return false;
    }

    public DbCheckConstraint[] GetCheckConstraints(string columnName, System.Collections.Generic.IEnumerable<DbCheckConstraint> constraints)
    {
        // Keeps constraints listing a column whose ValidName equals columnName, ignoring case;
        // constraints with null Columns are skipped. The query is lazy, so
        // RemoveCharsetIntroducers evaluates it and edits those constraint objects in place, and
        // ToArray evaluates it again and returns the same edited objects.
        System.Collections.Generic.IEnumerable<DbCheckConstraint> enumerable = constraints.Where((DbCheckConstraint constraint) => constraint.Columns != null && constraint.Columns.Cast<Devart.SytaTor.DbObjects.DbColumn>().ToList().Any((Devart.SytaTor.DbObjects.DbColumn c) => string.Equals(((DbObject)c).ValidName, columnName, System.StringComparison.OrdinalIgnoreCase)));
        RemoveCharsetIntroducers(enumerable);
        return enumerable.ToArray();
    }

    private void RemoveCharsetIntroducers(System.Collections.Generic.IEnumerable<DbCheckConstraint> constraints)
    {
        if (constraints.IsNullOrEmpty())
        {
            return;
        }
        // Matches an underscore-prefixed charset name and optional spaces only when a quoted
        // literal, optionally X or B prefixed, or a 0b/0x literal follows. For example, "c =
        // _utf8mb4'abc'" becomes "c = 'abc'".
        Regex regex = new Regex("_[A-z0-9]+\\s*(?=([XxBb]?\\'.*\\')|(0[bx].*))");
        foreach (DbCheckConstraint item in constraints)
        {
            MatchCollection matchCollection = regex.Matches(item.Condition);
            // Removing matches from last to first keeps earlier Index values valid after each
            // removal shortens the string.
            for (int num = matchCollection.Count - 1; num >= 0; num--)
            {
                item.Condition = item.Condition.Remove(matchCollection[num].Index, matchCollection[num].Length);
            }
        }
    }

    private string NormalizeDataType(DgColumnType columnType)
    {
        if (columnType.Name == "TINYINT" && (columnType.Precision == 1 || columnType.Length == 1))
        {
            columnType.Name = "BOOL";
        }

        return string.Empty;
    }

    private bool HasInsertTriggers(IDbTable table)
    {
        Argument.VerifyNotNull(table, "table");
        if (table.Triggers == null || ((System.Collections.ICollection)table.Triggers).Count == 0)
        {
            return false;
        }

        string match = "INSERT";
        // One trigger whose Event contains "INSERT" (case-sensitive) is enough to return true.
        foreach (MySqlTrigger trigger in (System.Collections.IEnumerable)table.Triggers)
        {
            if (((DbTrigger)trigger).Event != null && ((DbTrigger)trigger).Event.Contains(match))
            {
                return true;
            }
        }

        return false;
    }

    private CollationInfo FindCollationInfo(string collation)
    {
        // Resolved from the comparison service's container on first use, then reused for every
        // later lookup.
        if (compareHelper == null)
        {
            IIocContainer comparisonContainer = container.Resolve<IComparisonService>().Container;
            compareHelper = comparisonContainer.Resolve<CompareHelper>();
        }

        return compareHelper.FindCollationInfo(collation);
    }

    private bool IsTableSupported(DbTable table)
    {
        return (object)table is MySqlTable;
    }

    private void InitializeOptions(IGeneratorOptions options, DgColumn column, DgSettings settings, GeneralSettingsProperties flags)
    {
        Argument.VerifyNotNull(options, "options");
        Argument.VerifyNotNull(column, "column");
        Argument.VerifyNotNull(settings, "settings");
        // Each block applies only when the options implement the matching interface and flags
        // contain the matching bit; otherwise those options stay untouched.
        if (options is INullableOptions nullableOptions && (flags & GeneralSettingsProperties.AllowNulls) != 0)
        {
            // Non-nullable columns always get AllowNulls false, whatever the settings say; their
            // NullProportion is not changed.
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

        if (options is IEmptyStringOptions emptyStringOptions && (flags & GeneralSettingsProperties.AllowEmptyString) != 0)
        {
            emptyStringOptions.AllowEmptyStrings = settings.AllowEmptyString;
            emptyStringOptions.EmptyStringProportion = settings.IncludeEmptyStringPercent;
        }

        if (options is IUniqueableOptions uniqueableOptions && (flags & GeneralSettingsProperties.GenerateUniqueValues) != 0)
        {
            // A column already unique in the schema forces Unique on even when the settings don't
            // ask for unique values.
            uniqueableOptions.Unique = column.IsUnique || settings.GenerateUniqueValues;
        }

        if (options is IValueDistributionOptions valueDistributionOptions && (flags & GeneralSettingsProperties.ValueDistributionMode) != 0)
        {
            // SequentialUnique is kept only for generators implementing
            // IValueDistributionSequential; others fall back to Random. A SeedValue of 0 counts as
            // unset and is replaced by the column's DefaultSeed.
            valueDistributionOptions.ValueDistributionMode = ((settings.ValueDistributionMode == ValueDistributionMode.SequentialUnique && !(options is IValueDistributionSequential)) ? ValueDistributionMode.Random : settings.ValueDistributionMode);
            if (valueDistributionOptions.SeedValue == 0)
            {
                valueDistributionOptions.SeedValue = column.DefaultSeed;
            }
        }
    }

    public bool OpenScriptInExternalEditor(DgDataSynchronizationOptions options, IMetadataProvider provider)
    {
        return false;
    }
}
