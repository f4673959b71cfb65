/*
 * Fills the SRID of spatial columns in tables that have already been read. GetQuery takes the
 * table collection and builds a query only when some column has a spatial type. Read then finds
 * each row's table and column in that collection and sets its Srid. The rows are sorted by table
 * name to suit the by-name table lookup.
 */
using System;
using System.Collections.Generic;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Repository;
using System.Data;
using System.Linq;

namespace MySqlObjectReaders
{
  internal class SridReader : DatabaseObjectReaderBase
  {
    /// <summary>
    /// Assigned in GetQuery, not BeforeFetch, so Read depends on GetQuery having run first.
    /// </summary>
    private IDescribeModelCollection tables;
    /// <summary>
    /// Position kept between rows by the FindModelByName lookup; rows are ordered by table name for this
    /// lookup.
    /// </summary>
    private int tableIndex;

    public SridReader()
      : base("Srid")
    {
    }

    public override string GetQuery(string database)
    {
      this.tables = this.Context.GetCollection((IServerReader) this, DbObjectType.Table);
      // Returns a null query when no table was collected or no collected column has a spatial type.
      return this.tables != null && Enumerable.Range(0, this.tables.Count).Select(this.tables.Get).SelectMany<IDbObjectModel, IDbObjectModel>((Func<IDbObjectModel, IEnumerable<IDbObjectModel>>) (table => table.Members.GetMembersOfType(DbObjectType.Column))).Cast<MySqlColumnModel>().Any<MySqlColumnModel>((Func<MySqlColumnModel, bool>) (m => MySqlColumnType.IsSpatialType(m.DataType.Name))) ? string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("\r\nSELECT\r\n  G_TABLE_NAME,\r\n  G_GEOMETRY_COLUMN,\r\n  SRID\r\nFROM information_schema.GEOMETRY_COLUMNS\r\nWHERE G_TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = '{0}'\r\nORDER BY G_TABLE_NAME #if(collation)#COLLATE #collation# #endif#", this.ServerInfo), (object) this.Context.NameConverter.DoubleStringQuote(database)) : (string) null;
    }

    public override void Read(IDataReader reader)
    {
      string str1 = reader.GetString(reader.GetOrdinal("G_TABLE_NAME"));
      string name = reader.GetString(reader.GetOrdinal("G_GEOMETRY_COLUMN"));
      // The table is found from the collection and the saved position, then the column is taken by
      // G_GEOMETRY_COLUMN. A column that is not found fails the check on the next line.
      IDbObjectModel memberByMask = FindModelByName(this.tables, str1, ref this.tableIndex).Members.GetMember(DbObjectType.Column, name);
      Argument.VerifyNotNull<IDbObjectModel>(memberByMask, "column");
      ((MySqlColumnModel) memberByMask).Srid = (uint) reader.GetInt32(reader.GetOrdinal("SRID"));
    }
  }
}
