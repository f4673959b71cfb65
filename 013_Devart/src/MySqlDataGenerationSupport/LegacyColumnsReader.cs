using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;

namespace MySqlDataGenerationSupport
{
/// <summary>
/// Reads the columns of one table or view with SHOW FULL COLUMNS, for servers without information_schema.
/// </summary>
internal class LegacyColumnsReader : ColumnsReaderBase
{
public LegacyColumnsReader(IDbObjectModel parent)
: base(parent)
{
}
public override string GetQuery(string database)
{
return string.Format("SHOW FULL COLUMNS FROM `{0}`.`{1}`", database.Replace("`", "``"), (parentModel.Name ?? string.Empty).Replace("`", "``"));
}
public override void Read(IDataReader reader)
{
MySqlColumnModel column;
column = new MySqlColumnModel(new ObjectModelName(base.Context.NameConverter, null), ParentLocation);
((DbObjectModel)(column)).Name = reader.GetString(reader.GetOrdinal("Field"));
this.SetDataType(column, reader.GetString(reader.GetOrdinal("Type")));
((ColumnModel)(column)).Nullable = (reader.GetString(reader.GetOrdinal("Null")) == "YES");
// The statement names no table: the columns belong to the parent read.
this.AttachToParent(column, parentModel.Name);
}
}
}
