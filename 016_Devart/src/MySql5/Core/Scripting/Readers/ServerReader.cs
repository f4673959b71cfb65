/*
 * Fills the server root model with connection details and selected server variables. GetQuery
 * picks the variable statement by server version number. Read first sets the version, name, host
 * and port from the connection, then walks the name-value rows of the result and copies the
 * recognized variables.
 */
namespace MySql5.Core.Scripting.Readers {
    using MySql5.Core.Scripting;
using System;
    using System.Data;
    using Devart.ComponentModel;
    using Devart.Data.MySql;
    using Devart.SytaTor;
    using Devart.SytaTor.Common;
    using Devart.SytaTor.Common.MySql;
    using Devart.SytaTor.DbObjectModels;
    using Devart.SytaTor.DbObjectModels.MySql;
    using Devart.Shell;
    using Devart.SytaTor.Repository;
    
    internal class ServerReader : ServerReaderBase {
        public ServerReader() : 
                base("Server") {
        }
        
        /// <summary>
        /// Thresholds are checked from the highest down. A ServerVersionNumber of 50700 or more
        /// uses SHOW GLOBAL VARIABLES, 50100 to 50699 uses the MySqlSystemQueries query, and
        /// anything lower uses SHOW VARIABLES; for example, 50600 takes the middle branch.
        /// </summary>
        public override string GetQuery(string schemaName) {
            if (SupportsGlobalVariables()) {
                return "SHOW GLOBAL VARIABLES;";
            }
            if (SupportsSystemVariables()) {
                return MySqlSystemQueries.SelectSystemVariables();
            }
            return "SHOW VARIABLES;";
        }
        
        public override void Read(IDataReader reader) {
            MySqlServerModel serverModel = ((MySqlServerModel)(this.Context.GetRootModel(DbObjectType.Server)));
            IServerInformation serverInfo = this.Context.ServerInfo;
            serverModel.ServerVersion = serverInfo.ServerVersionNumber;
            IDataConnectionSupport connectionSupport = LocationExtensions.FindConnectionSupport(serverModel.Location);
            // Falls back to ServerIdentity when there is no data connection or the connection has
            // no name.
            serverModel.ServerName = connectionSupport.DataConnection?.Name ?? connectionSupport.ServerIdentity;
            MySqlConnectionStringBuilder connectionStringBuilder = new MySqlConnectionStringBuilder(connectionSupport.ConnectionString);
            serverModel.Hostname = connectionStringBuilder.Host;
            serverModel.Port = connectionStringBuilder.Port;
            // The connection-derived fields are set above this check, so they are filled even when
            // there is no open reader.
            if (((reader == null) || reader.IsClosed)) {
                return;
            }
            // This is a do-while, so the reader must already be positioned on a row, and Read then
            // consumes all remaining rows itself. Column 0 is the variable name, compared after
            // ToUpperInvariant, and column 1 is its value.
            do {
                string str = reader.GetString(0);
                string text = str.ToUpperInvariant();
                if ((text == "COLLATION_SERVER")) {
                    serverModel.CollationName = reader.GetString(1);
                }
                else if ((text == "BASEDIR")) {
                    serverModel.RootDirectory = reader.GetString(1);
                }
                else if ((text == "VERSION")) {
                    serverModel.Version = reader.GetString(1);
                    // The test is case-sensitive: a version value containing MariaDB gives
                    // MariaDB, and anything else gives MySQL.
                    serverModel.ProductName = (serverModel.Version.Contains("MariaDB") ? "MariaDB" : "MySQL");
                }
                else if ((text == "VERSION_COMMENT")) {
                    serverModel.VersionComment = reader.GetString(1);
                }
                else if ((text == "VERSION_COMPILE_MACHINE")) {
                    serverModel.VersionCompileMachine = reader.GetString(1);
                }
                else if ((text == "VERSION_COMPILE_OS")) {
                    serverModel.Platform = reader.GetString(1);
                }
                else if ((text == "SQL_MODE")) {
                    serverModel.SqlMode = reader.GetString(1);
                }
            }
            while (reader.Read());
        }
        
        private bool SupportsGlobalVariables() {
            return (this.Context.ServerInfo.ServerVersionNumber >= 50700);
        }
        
        private bool SupportsSystemVariables() {
            return (this.Context.ServerInfo.ServerVersionNumber >= 50100);
        }
    }
}
