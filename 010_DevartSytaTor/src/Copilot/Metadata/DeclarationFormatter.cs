/*
 * Turns a list of declarations into compact, comma-separated text for chat prompts, choosing a
 * layout by declaration type. Columns and routine parameters become name:type pairs. Foreign keys
 * and declaration references become phrases naming the referenced table, and indexes become
 * descriptions with their owner and table. Any other type becomes a list of names in backticks.
 * The virtual members let subclasses change the column, parameter, data type and foreign-key
 * output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Devart.SytaTor.DeclarationRepository;
using Devart.Shell.Common;

namespace Devart.SytaTor.Copilot.Metadata
{
  public class DeclarationFormatter : IDeclarationFormatter
  {
    public virtual string Format(BitSet declarationType, IEnumerable<IDeclaration> declarations)
    {
      // The casts assume every declaration matches the requested type; a mismatch throws
      // InvalidCastException.
      if (declarationType == DeclarationType.Column)
        return string.Join(",", declarations.Select(d => FormatColumn((ColumnDeclaration)d)));

      if (declarationType == DeclarationType.ForeignKey)
        return FormatForeignKeys(declarations);

      if (declarationType == DeclarationType.DeclarationReferences)
        return FormatDeclarationReferences(declarations);

      if (declarationType == DeclarationType.Parameter)
        return string.Join(",", declarations.Select(d => FormatRoutineParameter((ParameterDeclaration)d)));

      if (declarationType == DeclarationType.Index)
        return FormatIndexes(declarations);
      
      // Fallback for all other types, e.g. `Orders`,`Customers`.
      return FormatObjectList(declarations, d => d.Name);
    }

    protected virtual string FormatColumn(ColumnDeclaration column)
    {
      // Gives e.g. `Id`:int or `Title`:varchar(50).
      return $"{FormatObjectName(column)}:{FormatDataType(column.DataTypeInfo)}";
    }

    protected virtual string FormatRoutineParameter(ParameterDeclaration parameter)
    {
      return $"{FormatObjectName(parameter)}:{FormatDataType(parameter.DataTypeInfo)}";
    }

    /// <summary>
    /// Length wins over precision and scale. Name varchar with Length 50 gives varchar(50). Name
    /// decimal with Length 0, Precision 10 and Scale 2 gives decimal(10,2). With Scale 0 only the
    /// name is returned, so numeric(10,0) prints as numeric.
    /// </summary>
    protected virtual string FormatDataType(IDataTypeInfo dataTypeInfo)
    {
      if (dataTypeInfo.Length > 0)
        return $"{dataTypeInfo.Name}({dataTypeInfo.Length})";

      if (dataTypeInfo.Scale > 0 && dataTypeInfo.Precision > 0)
        return $"{dataTypeInfo.Name}({dataTypeInfo.Precision},{dataTypeInfo.Scale})";

      return dataTypeInfo.Name;
    }

    protected virtual string FormatForeignKeys(IEnumerable<IDeclaration> declarations)
    {
      var result = new StringBuilder();
      // Each entry ends with a newline from AppendLine, so the comma before the next key starts
      // the following line. ReferenceNames must hold at least one name.
      foreach (var declaration in declarations.Cast<IForeignKey>())
      {
        if (result.Length > 0)
          result.Append(",");

        // Columns are plain strings here, so the selector only adds backticks.
        result.Append(FormatObjectList(declaration.Columns, c => c));
        result.AppendLine($": references the {FormatObjectName(declaration.ReferenceNames[0])} table");
      }

      return result.ToString();
    }

    private static string FormatDeclarationReferences(IEnumerable<IDeclaration> declarations)
    {
      // formatted in a similar way to foreign keys
      var result = new StringBuilder();
      // Entries stay on one line, lead with the declaration's parent name in backticks, and list
      // the columns without backticks.
      foreach (var declaration in declarations.Cast<IForeignKey>())
      {
        if (result.Length > 0)
          result.Append(",");

        result.Append("`" + declaration.Parent.Name + "`: referes on table `" + declaration.ReferenceNames[0] + "` with: ");
        result.Append(string.Join(",", declaration.Columns)).Append(" column(s)");
      }

      return result.ToString();
    }

    private static string FormatIndexes(IEnumerable<IDeclaration> declarations)
    {
      StringBuilder result = new StringBuilder();
      foreach (IndexDeclaration declaration in declarations)
      {
        // On these Append calls the second argument decides whether the text is added; here the
        // separator goes in only after the first index.
        result.Append(",\r\n", result.Length > 0);

        // Primary key takes precedence over unique; a plain index gets no prefix.
        string contraintKind =
          declaration.IsPrimaryKey ? "Primary Key " :
          declaration.IsUniqueConstraint ? "Unique " :
          null;
        result.Append(contraintKind, !string.IsNullOrEmpty(contraintKind));

        IDeclaration pk1Owner = declaration.Parent;
        // If the index's parent is not a table source, that parent is the owner and pkIsColumn is
        // true, so the owner is written before the index name and the table comes from
        // ColumnOwnerName. If the parent is a table such as Orders, the owner is the table's own
        // parent, e.g. dbo, and the text ends with "on table `dbo`.`Orders`".
        IDeclaration pk2Owner = (pk1Owner.Type & DeclarationType.TablesSourceTypes) == DeclarationType.None ? pk1Owner : pk1Owner.Parent;
        bool pkIsColumn = pk1Owner == pk2Owner;

        result.Append("Index ");
        result.Append(FormatObjectName(pk2Owner.Name), pkIsColumn).Append(".", pkIsColumn);
        result.Append(FormatObjectName(declaration));

        result.Append(" for columns (")
          .Append(FormatObjectList(declaration.Columns, (r) => r.Name))
          .Append(")");

        var tableName = pkIsColumn
          ? declaration.ColumnOwnerName
          : pk1Owner.Name;
        // An empty table name leaves out the whole "on table" part.
        if (!string.IsNullOrEmpty(tableName))
        {
          result.Append(" on table ");
          result.Append(FormatObjectName(pk2Owner.Name), !pkIsColumn).Append(".", !pkIsColumn);
          result.Append(FormatObjectName(tableName));
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// E.g. Orders becomes `Orders`.
    /// </summary>
    protected static string FormatObjectName(string name) => "`" + name + "`";

    protected static string FormatObjectName(IDeclaration declaration) => FormatObjectName(declaration.Name);

    /// <summary>
    /// Each element is converted by the selector, quoted, and joined with commas; an empty input
    /// gives an empty string.
    /// </summary>
    protected static string FormatObjectList<T>(IEnumerable<T> objects, Func<T, string> toString)
    {
      var names = objects.Select(o => FormatObjectName(toString(o)));
      return string.Join(",", names);
    }
  }
}
