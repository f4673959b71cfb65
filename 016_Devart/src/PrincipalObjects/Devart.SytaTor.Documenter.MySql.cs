/*
 * Looks up the MySQL principal model for the current data reader row by matching the row's
 * principal name and, when one is present, its host.
 */
using System.Data;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;

namespace PrincipalObjects
{
    abstract class PrincipalDocumenterObjectBase : tfpr
    {
        public PrincipalDocumenterObjectBase(DbObjectType type, string name) : base(type, name)
        {
        }

        protected MySqlPrincipalModel FindPrincipal(IDataReader reader) {
            var principalName = reader.GetString(reader.GetOrdinal("PrincipalName"));
            // When the reader has no host column, host stays null, and the match below then
            // accepts any host with that name.
            var host = reader.HasColumn("host") ? reader.GetString(reader.GetOrdinal("host")) : null;
            var itemIndex = 0;
            return (MySqlPrincipalModel) ufL7.jfLl(lfpu.GfKq, null, host, principalName, ref itemIndex, item => 
                ((MySqlPrincipalModel)item).Name == principalName && (string.IsNullOrEmpty(host) || ((MySqlPrincipalModel)item).Host == host));
        }
    }
}
