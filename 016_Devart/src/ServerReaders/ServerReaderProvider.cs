using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using System;

namespace ServerReaders
{
    /// <summary>
    /// Registers, for one server connection, the readers that load its objects, each gated on a
    /// server capability flag.
    /// </summary>
    internal partial class ServerReaderProvider : IServerReaderProvider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PrepareReaders(IDataConnectionSupport c, IServerReaderContext m)
        {
            // Every Fill and Add method reads capability flags from this field, so PrepareReaders
            // must run before FillReaders.
            this.serverInformation = c.ServerInformation;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDbObjectModel GetServerModel(ILocation c)
        {
            return new MySqlServerModel(c);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FillReaders(IServerReaderContext c)
        {
            // Only server and database parents get readers; any other parent type adds nothing.
            if (c.Parent.Type == DbObjectType.Server)
            {
                this.FillServerReaders(c);
                return;
            }
            if (c.Parent.Type == DbObjectType.Database)
            {
                // This database reader is never added to the context here; it only serves as the
                // parent whose Name the table, view and routine readers attach to.
                MySqlDocumenter.DatabasesRetriever databaseReader = new MySqlDocumenter.DatabasesRetriever();
                this.FillDatabaseReaders(c, databaseReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillServerReaders(IServerReaderContext c)
        {
            // Readers are chained by passing the parent reader's Name to AddDependency, so each parent
            // must exist before its children are created.
            MySql5.Core.Scripting.Readers.ServerReader serverReader = new MySql5.Core.Scripting.Readers.ServerReader();
            c.AddReader(serverReader);
            MySqlDocumenter.DatabasesRetriever databaseReader = new MySqlDocumenter.DatabasesRetriever();
            databaseReader.AddDependency(serverReader.Name);
            c.AddReader(databaseReader);
            this.AddPrincipalReaders(c, serverReader);
        }

        /// <summary>
        /// The user and role readers (ServerReaderProvider.Principals.cs); without that file the call is
        /// left out and the server's principals are not read.
        /// </summary>
        partial void AddPrincipalReaders(IServerReaderContext c, MySql5.Core.Scripting.Readers.ServerReader m);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillDatabaseReaders(IServerReaderContext c, MySqlDocumenter.DatabasesRetriever m)
        {
            // Table readers are always added; every other database object kind depends on a
            // capability flag.
            this.AddTableReaders(c, m);
            if (this.serverInformation.IsPropertySupported("View"))
            {
                this.AddViewReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Function"))
            {
                this.AddFunctionReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Procedure"))
            {
                this.AddProcedureReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Trigger"))
            {
                this.AddTriggerReaders(c, m);
            }
            if (this.serverInformation.IsPropertySupported("Event"))
            {
                this.AddEventReaders(c, m);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddTableReaders(IServerReaderContext c, MySqlDocumenter.DatabasesRetriever m)
        {
            MySql5.Core.Scripting.Readers.TableReader tableReader = new MySql5.Core.Scripting.Readers.TableReader();
            tableReader.AddDependency(m.Name);
            c.AddReader(tableReader);
            ColumnReaders.MySqlColumnReader columnReader = new ColumnReaders.MySqlColumnReader(DbObjectType.Table);
            columnReader.AddDependency(tableReader.Name);
            c.AddReader(columnReader);
            PrimaryKeys.PrimaryKeyReader primaryKeyReader = new PrimaryKeys.PrimaryKeyReader();
            // Primary keys attach to the column reader because they mark existing column models;
            // the columns must be loaded first.
            primaryKeyReader.AddDependency(columnReader.Name);
            c.AddReader(primaryKeyReader);
            IndexesReader indexReader = new IndexesReader();
            indexReader.AddDependency(tableReader.Name);
            c.AddReader(indexReader);
            IndexColumnsReader indexColumnReader = new IndexColumnsReader(DbObjectType.Table);
            // Index columns chain off the index reader, and foreign key columns off the foreign
            // key reader, so each parent set exists before its children are read.
            indexColumnReader.AddDependency(indexReader.Name);
            c.AddReader(indexColumnReader);
            ForeignKeysReader foreignKeyReader = new ForeignKeysReader();
            foreignKeyReader.AddDependency(tableReader.Name);
            c.AddReader(foreignKeyReader);
            ForeignKeys.ForeignKeyColumnReader foreignKeyColumnReader = new ForeignKeys.ForeignKeyColumnReader();
            foreignKeyColumnReader.AddDependency(foreignKeyReader.Name);
            c.AddReader(foreignKeyColumnReader);
            if (this.serverInformation.IsPropertySupported("CheckConstraint"))
            {
                CheckConstraintsReader checkConstraintReader = new CheckConstraintsReader();
                checkConstraintReader.AddDependency(tableReader.Name);
                c.AddReader(checkConstraintReader);
            }
            // Subpartitions are read only together with partitions, under the same flag.
            if (this.serverInformation.IsPropertySupported("SupportsPartitioning"))
            {
                PartitionsReader partitionReader = new PartitionsReader();
                partitionReader.AddDependency(tableReader.Name);
                c.AddReader(partitionReader);
                SubpartitionsReader subpartitionReader = new SubpartitionsReader();
                subpartitionReader.AddDependency(partitionReader.Name);
                c.AddReader(subpartitionReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddViewReaders(IServerReaderContext c, MySqlDocumenter.DatabasesRetriever m)
        {
            MySqlDocumenterReaders.ViewsReader viewReader = new MySqlDocumenterReaders.ViewsReader();
            viewReader.AddDependency(m.Name);
            c.AddReader(viewReader);
            ColumnReaders.MySqlColumnReader viewColumnReader = new ColumnReaders.MySqlColumnReader(DbObjectType.View);
            viewColumnReader.AddDependency(viewReader.Name);
            c.AddReader(viewColumnReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddFunctionReaders(IServerReaderContext c, MySqlDocumenter.DatabasesRetriever m)
        {
            RoutinesReader functionReader = new RoutinesReader(DbObjectType.Function);
            functionReader.AddDependency(m.Name);
            c.AddReader(functionReader);
            ParametersReader functionParameterReader = new ParametersReader(DbObjectType.Function);
            functionParameterReader.AddDependency(functionReader.Name);
            c.AddReader(functionParameterReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddProcedureReaders(IServerReaderContext c, MySqlDocumenter.DatabasesRetriever m)
        {
            RoutinesReader procedureReader = new RoutinesReader(DbObjectType.Procedure);
            procedureReader.AddDependency(m.Name);
            c.AddReader(procedureReader);
            ParametersReader procedureParameterReader = new ParametersReader(DbObjectType.Procedure);
            procedureParameterReader.AddDependency(procedureReader.Name);
            c.AddReader(procedureParameterReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddTriggerReaders(IServerReaderContext c, MySqlDocumenter.DatabasesRetriever m)
        {
            TriggersReader triggerReader = new TriggersReader();
            triggerReader.AddDependency(m.Name);
            c.AddReader(triggerReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddEventReaders(IServerReaderContext c, MySqlDocumenter.DatabasesRetriever m)
        {
            EventsReader eventReader = new EventsReader();
            eventReader.AddDependency(m.Name);
            c.AddReader(eventReader);
        }

        private IServerInformation serverInformation;
    }
}
