/*
 * Turns one MySQL column object model into a "Column" document model. The model holds the column's
 * name, a key summary, data type facets, nullability, default, auto-increment, virtual and
 * visibility flags, a description, and a system-versioning property for system-versioned tables.
 * Build does the conversion, and BuildColumnsCollection applies it to every column of a table with
 * a shared owner and context. BuildComputedColumnsList makes separate "Expression" models for
 * virtual columns only. The key summary comes from AddColumnKeyReference, which matches the column
 * by name against the parent table's primary key, foreign keys and indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter.Model;
using Devart.SytaTor.Documenter.ModelBuilder;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.Documenter.DocModelBuilders
{
  internal class MySqlColumnModelBuilder : IModelBuilder
  {
    public IDocModel Build(IDbObjectModel dbObjectModel, IDocModel owner, BuilderContext context)
    {
      var mySqlColumnModel = (MySqlColumnModel) dbObjectModel;
      var docModel = new DocModel("Column") {Id = mySqlColumnModel.UID, Owner = owner};
      // The existing Name property is fetched and filled in, then made visible, rather than added.
      var property1 = (Property) docModel.GetProperty("Name");
      property1.Value = (object) mySqlColumnModel.Name;
      property1.Visible = true;
      // The key summary is inserted at position 0 so it is placed ahead of every property that
      // exists or is added later.
      docModel.InsertProperty(0, (IProperty) new IncludableProperty(
        "Key", (object) AddColumnKeyReference(mySqlColumnModel), PresentationType.Text,
        DocumenterSR.PropertyNameKey));
      // Length, precision, scale and the unsigned, zerofill and binary flags are read from the
      // resolved data type object, not from the column itself.
      MySqlDataTypeModel object1 = (mySqlColumnModel.DataType.Object as MySqlDataTypeModel);
      docModel.AddProperty((IProperty) new IncludableProperty(
        "DataType", (object) object1.Name, PresentationType.Text, DocumenterSR.PropertyNameDataType));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Length", (object) object1.Length, PresentationType.Text, DocumenterSR.PropertyNameLength));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Precision", (object) object1.Precision, PresentationType.Text, DocumenterSR.PropertyNamePrecision));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Scale", (object) object1.Scale, PresentationType.Text, DocumenterSR.PropertyNameScale));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Unsigned", (object) object1.IsUnsigned, PresentationType.Text,
        MySqlDocumenterSR.PropertyNameUnsigned));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Zerofill", (object) object1.IsZerofill, PresentationType.Text,
        MySqlDocumenterSR.PropertyNameZerofill));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Binary", (object) object1.IsBinary, PresentationType.Text,
        MySqlDocumenterSR.PropertyNameBinary));
      // The stored value is the negation of Nullable, so true means the column rejects NULL and
      // false means it accepts it.
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Nulls", (object) !mySqlColumnModel.Nullable, PresentationType.Text, DocumenterSR.PropertyNameNulls));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "AutoIncrement", (object) mySqlColumnModel.IsAutoIncrement,
        PresentationType.Text, MySqlDocumenterSR.PropertyNameAutoIncrement));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Default", (object) mySqlColumnModel.DefaultValue,
        PresentationType.Text, DocumenterSR.PropertyNameDefault));
      // IsVirtual is not stored raw: it passes through ModelBuilderUtils.GetPropertyValue with the
      // "SupportsComputedColumns" key and the builder context.
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Virtual", (object) ModelBuilderUtils.GetPropertyValue("SupportsComputedColumns", context, (object) mySqlColumnModel.IsVirtual), PresentationType.Text,
        MySqlDocumenterSR.PropertyNameVirtual));
      // The source object model itself is attached here, with false as the boolean argument and no
      // display name, unlike the other properties.
      docModel.AddProperty((IProperty) new IncludableProperty(
        "DbObjectModel", (object) dbObjectModel, PresentationType.Text, false, (string) null));
      // The boolean argument for Description is false for system columns and for owners whose
      // Engine is COLUMNSTORE in any letter case. For example, a user column in an InnoDB table
      // gets true. A null description is stored as an empty string.
      string propertyValue = owner.GetPropertyValue<string>("Engine");
      bool flag = !mySqlColumnModel.IsSystem && !propertyValue.Equals("COLUMNSTORE", StringComparison.InvariantCultureIgnoreCase);
      docModel.AddMember((IProperty) new IncludableProperty("Description",
                                                            (object) (mySqlColumnModel.Description ?? string.Empty), PresentationType.Text, flag, DocumenterSR.PropertyNameDescription));
      docModel.AddProperty((IProperty) new IncludableProperty(
        "Invisible", (object) mySqlColumnModel.Invisible, PresentationType.Text,
        DocumenterSR.PropertyNameInvisible));
      // Only columns of a system-versioned MySqlTableModel get this property. Row start and row
      // end columns show an empty string instead of their WithoutSystemVersioning value.
      if (mySqlColumnModel.Parent.Object is MySqlTableModel parent && parent.IsSystemVersioning)
        docModel.AddProperty((IProperty) new IncludableProperty(
          "WithoutSystemVersioning",
          mySqlColumnModel.IsRowStart || mySqlColumnModel.IsRowEnd
            ? (object) string.Empty
            : (object) mySqlColumnModel.WithoutSystemVersioning, PresentationType.Text,
          MySqlDocumenterSR.PropertyNameWithoutSystemVersioning));
      return (IDocModel) docModel;
    }

    public void BuildDependencies(IDocModel model, IDictionary<DbObjectType, IEnumerable<IDocModel>> dependencyModels)
    {
    }

    /// <summary>
    /// Builds one Column model per member in input order, each through Build with the same owner
    /// and context. An empty list yields an empty collection.
    /// </summary>
    public IncludableList<IDocModel> BuildColumnsCollection(
      IList<IColumnModel> members,
      IDocModel owner,
      BuilderContext context)
    {
      var includableList = new IncludableList<IDocModel>(members.Count);
      foreach (var dbObjectModel in (IEnumerable<IDbObjectModel>) members)
        ((List<IDocModel>) includableList).Add(Build(dbObjectModel, owner, context));
      return includableList;
    }

    /// <summary>
    /// Only columns with IsVirtual set produce an "Expression" model with a definition and storage
    /// type. The capacity is sized for all members even though fewer may be added.
    /// </summary>
    public IncludableList<IDocModel> BuildComputedColumnsList(
      IList<IColumnModel> members,
      IServerInformation serverInformation)
    {
      IncludableList<IDocModel> includableList = new IncludableList<IDocModel>(members.Count);
      foreach (var column in members.Where<IColumnModel>((Func<IColumnModel, bool>) (c => c.IsVirtual)))
      {
        var mySqlColumnModel = (MySqlColumnModel) column;
        var docModel1 = new DocModel("Expression");
        var property = (Property) docModel1.GetProperty("Name");
        property.Value = (object) mySqlColumnModel.Name;
        property.Visible = true;
        docModel1.AddProperty((IProperty) new IncludableProperty("Definition",
                                                                 (object) ((ColumnModel) mySqlColumnModel).ComputeExpression, PresentationType.Text, DocumenterSR.PropertyNameDefinition));
        string str;
        // NotSupported gives an empty string and Virtual gives "VIRTUAL". Persistent gives
        // "PERSISTENT" when the server reports SupportsPersistedColumnClause and "STORED"
        // otherwise. Any other value throws InvalidOperationException.
        switch (mySqlColumnModel.ComputedValuesStorageType)
        {
          case MySqlComputedValuesStorageType.NotSupported:
            str = string.Empty;
            break;
          case MySqlComputedValuesStorageType.Virtual:
            str = "VIRTUAL";
            break;
          case MySqlComputedValuesStorageType.Persistent:
            str = serverInformation.IsPropertySupported("SupportsPersistedColumnClause") ? "PERSISTENT" : "STORED";
            break;
          default:
            throw new System.InvalidOperationException(string.Format("Unknown storage type {0}", (object) mySqlColumnModel.ComputedValuesStorageType));
        }
        docModel1.AddProperty((IProperty) new IncludableProperty("StorageType",
                                                                 (object) str, PresentationType.Text, DocumenterSR.PropertyNameStorageType));
        ((List<IDocModel>) includableList).Add((IDocModel) docModel1);
      }
      return includableList;
    }

    /// <summary>
    /// Collects the column's key roles by exact name match against the parent table. A Primary
    /// entry is added when the column is flagged primary and the primary key lists it. One
    /// ForeignKey entry is added per foreign key whose own columns list it. At most one combined
    /// Index entry covers all matching indexes.
    /// </summary>
    private KeyModelReference AddColumnKeyReference(MySqlColumnModel column)
    {
      TableModel parent = (TableModel) column.Parent.Object;
      List<KeyModelInfo> keys = new List<KeyModelInfo>(1);
      UniqueKeyModel primaryKey;
      if (column.IsPrimary)
      {
        primaryKey = (UniqueKeyModel) parent.PrimaryKey;
        if (primaryKey != null && primaryKey.Columns.FirstOrDefault<IDbObjectReference>((Func<IDbObjectReference, bool>) (c => c.Name == column.Name)) != null)
          keys.Add(new KeyModelInfo()
          {
            ObjectType = "Primary",
            Description = string.Format(DocumenterSR.KeyInfoDescriptionPrimaryKey, (object) primaryKey.Name),
            KeyMember = "Indexes"
          });
      }
      foreach (ForeignKeyModel builderForeignKey in parent.Members.GetMembersOfType(DbObjectType.ForeignKey))
      {
        // The foreign key's target appears by its full name when the reference resolves to an
        // object, otherwise by the bare reference name.
        if (builderForeignKey.GetOwnColumns().FirstOrDefault<IDbObjectReference>((Func<IDbObjectReference, bool>) (c => c.Name == column.Name)) != null)
          keys.Add(new KeyModelInfo()
          {
            ObjectType = "ForeignKey",
            Description = string.Format(DocumenterSR.KeyInfoDescriptionForeignKeys, (object) builderForeignKey.Name, builderForeignKey.TargetTable.Object == null ? (object) builderForeignKey.TargetTable.Name : (object) builderForeignKey.TargetTable.Object.FullName),
            KeyMember = "ForeignKeys"
          });
      }
      if (parent.Indexes.Any<IIndexModel>())
      {
        int num = 0;
        StringBuilder stringBuilder = new StringBuilder();
        foreach (IIndexModel index in (IEnumerable<IIndexModel>) parent.Indexes)
        {
          if (index.Columns.FirstOrDefault<IDbObjectReference>((Func<IDbObjectReference, bool>) (c => c.Name == column.Name)) != null)
          {
            // The first matching index name goes through the KeyInfoDescriptionIndexes format, and
            // later names follow on new lines. For example, a column in idx_a and idx_b gives num
            // 2: the formatted idx_a text, a line break, then "idx_b".
            if (num++ == 0)
              stringBuilder.AppendFormat(DocumenterSR.KeyInfoDescriptionIndexes, (object) index.Name);
            else
              stringBuilder.AppendLine().Append(index.Name);
          }
        }
        // KeyCount records how many indexes matched, so a column that is in no index adds no Index
        // entry.
        if (num > 0)
          keys.Add(new KeyModelInfo()
          {
            ObjectType = "Index",
            Description = stringBuilder.ToString(),
            KeyCount = num,
            KeyMember = "Indexes"
          });
      }
      return new KeyModelReference(keys.ToArray());
    }
  }
}
