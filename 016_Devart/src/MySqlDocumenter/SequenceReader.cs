/*
 * Gets a sequence model for each SEQUENCE row of the given schema in information_schema.tables. It
 * fills the model's create and update times and a non-null comment before passing it to ET.
 */
using System.Data;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Common.MySql;
namespace MySqlDocumenter
{
    internal class SequenceReader : ImD
    {
        public SequenceReader() : base("Sequences")
        {
        }

        public override string GetQuery(string databaseName)
        {
            // EnsureCorrectDescribingCollation resolves the collation markers together with gH().
            // string.Format then puts PmS(databaseName) into {0}. @@sql_mode is the session value,
            // so every row carries the same mode.
            return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.table_name,\r\n  t.create_time,\r\n  t.update_time,\r\n  @@sql_mode AS sql_mode\r\nFROM information_schema.tables AS t\r\nWHERE\r\n  t.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = '{0}'\r\n  AND  t.table_type = 'SEQUENCE'", gH()), PmS(databaseName));
        }

        public override void Read(IDataReader reader)
        {
            string sequenceName = reader.GetString(reader.GetOrdinal("table_name"));
            string sqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));
            // The model key is built by NameConverter from nmz.Name and the sequence name, and the
            // row's sql_mode is passed to om8 with it.
            MySqlSequenceModel sequence = (MySqlSequenceModel)om8(DbObjectType.Sequence, Context.NameConverter.Build(0, new string[2]
            {
                nmz.Name,
                sequenceName
            }), sqlMode);
            // Guards against om8 giving no model, with the message naming this reader.
            Argument.VerifyNotNull(sequence, string.Format("Could not get a sequence model in the {0}.", (object)"SequenceReader"));
            // Null timestamps are skipped, which leaves the model's existing dates unchanged.
            if (!reader.IsDBNull(reader.GetOrdinal("create_time")))
                sequence.CreateDate = reader.GetDateTime(reader.GetOrdinal("create_time"));
            if (!reader.IsDBNull(reader.GetOrdinal("update_time")))
                sequence.ModifyDate = reader.GetDateTime(reader.GetOrdinal("update_time"));
            // A null comment becomes an empty string, and an existing comment is kept.
            if (((MySqlSchemaObjectModel)(object)sequence).Comment == null)
            {
                ((MySqlSchemaObjectModel)(object)sequence).Comment = string.Empty;
            }

            ET(sequence, null);
        }
    }
}
