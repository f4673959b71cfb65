/*
 * Reads the schema's sequences from information_schema.tables rows of type SEQUENCE and completes
 * their models. Read fetches each model through GetSchemaMember, passing a name built from the
 * current catalog and the sequence name plus the session sql_mode. It then copies the creation and
 * update times and adds the model to the current collection.
 */
namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
    using System.Data;
    using System.Text;
    using Devart.ComponentModel;
    using Devart.SytaTor;
    using Devart.SytaTor.Common;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    
    internal class SequenceReader : ObjectFetcher {
        public SequenceReader() : 
                base("Sequences") {
        }
        
        public override string GetQuery(string schemaName) {
            // {0} is the schema literal. @@sql_mode is selected on every row so each model
            // receives the mode in force for this session.
            return string.Format(DescribingQueriesTweaker.EnsureCorrectDescribingCollation("SELECT\r\n  t.table_name,\r\n  t.create_time,\r\n  t.update_time,\r\n  @@sql_mode AS sql_mode\r\nFROM information_schema.tables AS t\r\nWHERE\r\n  t.TABLE_SCHEMA #if(collation)#COLLATE #collation# #endif# = \u0027{0}\u0027\r\n  AND  t.table_type = \u0027SEQUENCE\u0027", this.GetServerProperties()), this.SchemaNameLiteral(schemaName));
        }
        
        public override void Read(IDataReader reader) {
            string sequenceName = reader.GetString(reader.GetOrdinal("table_name"));
            string sqlMode = reader.GetString(reader.GetOrdinal("sql_mode"));
            MySqlSequenceModel sequence = ((MySqlSequenceModel)(this.GetSchemaMember(DbObjectType.Sequence, this.Context.NameConverter.Build(SchemaObjectNameFormat.WithoutQuotes, this.m_catalogModel.Name, sequenceName), sqlMode)));
            Argument.VerifyNotNull(sequence, string.Format("Could not get a sequence model in the {0}.", "SequenceReader"));
            // NULL times leave the model's dates as they were instead of reaching GetDateTime.
            if ((!reader.IsDBNull(reader.GetOrdinal("create_time")))) {
                sequence.CreateDate = reader.GetDateTime(reader.GetOrdinal("create_time"));
            }
            if ((!reader.IsDBNull(reader.GetOrdinal("update_time")))) {
                sequence.ModifyDate = reader.GetDateTime(reader.GetOrdinal("update_time"));
            }
            // A null comment is replaced with an empty string; an existing comment is kept.
            if ((sequence.Comment == null)) {
                sequence.Comment = string.Empty;
            }
            this.AddModelToCurrentCollection(sequence, null);
        }
    }
}
