/*
 * Attaches column pairs to foreign key models that are already loaded for a MySQL schema.
 * BeforeFetch takes the table foreign-key collection and resets a search position. GetQuery lists
 * each foreign key column of the schema. Read then runs once per row, finds the key by table and
 * constraint name, and adds a referencing-column reference and a referenced-column reference to
 * it.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using System.Data;

namespace ForeignKeys
{
    internal class ForeignKeyColumnReader : ServerReaderBase
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ForeignKeyColumnReader()
            : base("Foreign Key Columns")
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void BeforeFetch()
        {
            base.BeforeFetch();
            // The position is carried across Read calls, so it is reset here; otherwise a new
            // fetch would start searching where the previous fetch stopped.
            this.searchIndex = 0;
            this.foreignKeys = this.Context.GetCollection(this, DbObjectType.Table | DbObjectType.ForeignKey);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string GetQuery(string mydb)
        {
            // Both sides of the schema test are lowercased, so "Shop" matches "shop". The IS NOT
            // NULL filter drops primary and unique key columns, which have no referenced table.
            return string.Format("SELECT fk.CONSTRAINT_NAME AS fk_name\r\n, fk.table_name\r\n, fk.column_name\r\n, fk.referenced_column_name \r\nFROM information_schema.key_column_usage fk \r\nWHERE LOWER(TABLE_SCHEMA) = LOWER('{0}') AND referenced_table_schema IS NOT NULL\r\nORDER BY table_name, fk_name, fk.ORDINAL_POSITION;", Context.NameConverter.DoubleStringQuote(mydb));
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void Read(IDataReader reader)
        {
            if (this.foreignKeys == null)
            {
                // With no foreign key collection there is nothing to attach to, so every row is
                // ignored.
                return;
            }
            string @string = reader.GetString(reader.GetOrdinal("table_name"));
            string string2 = reader.GetString(reader.GetOrdinal("fk_name"));
            // searchIndex is passed by ref and kept in a field, so each lookup starts where the
            // last row left it, in the table and constraint order of the query. A key that is not
            // found, or a model of another type, gives null and the row is skipped.
            MySqlForeignKeyModel mySqlForeignKeyModel = FindModelByParent(this.foreignKeys, @string, string2, ref this.searchIndex) as MySqlForeignKeyModel;
            if (mySqlForeignKeyModel != null)
            {
                string string3 = reader.GetString(reader.GetOrdinal("column_name"));
                string string4 = reader.GetString(reader.GetOrdinal("referenced_column_name"));
                // Rows arrive in ordinal order, so a key on (a, b) that references (x, y) receives
                // a, x, b, y in that order.
                IDbObjectReference dbObjectReference = this.GetReference(string3, DbObjectType.Column, DbObjectReferenceType.ForeignKeyReferencingColumn);
                dbObjectReference.Parent = mySqlForeignKeyModel.Parent;
                mySqlForeignKeyModel.AddReference(dbObjectReference);
                dbObjectReference = this.GetReference(string4, DbObjectType.Column, DbObjectReferenceType.ColumnReference);
                dbObjectReference.Parent = mySqlForeignKeyModel.Parent;
                mySqlForeignKeyModel.AddReference(dbObjectReference);
            }
        }

        private IDescribeModelCollection foreignKeys;

        private int searchIndex;
    }
}
