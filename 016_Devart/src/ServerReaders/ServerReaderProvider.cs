/*
 * Registers the MySQL metadata readers for one fetch and links them into a dependency chain.
 * PrepareReaders stores the connection's server information, which the later feature checks read,
 * so it has to be called first. FillReaders branches on the parent type. A server context gets the
 * server reader, the database retriever and the principal readers. A database context gets table
 * readers, plus view, routine, trigger and event readers where the server reports support. Each
 * reader names the reader whose results it needs through AddDependency, and any other parent type
 * adds nothing.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.DbObjects.MySql;
using Devart.SytaTor.Repository;
using Devart.Shell;
using System;

namespace ServerReaders
{
    internal partial class ServerReaderProvider : IServerReaderProvider
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PrepareReaders(IDataConnectionSupport connectionSupport, IServerReaderContext context)
        {
            // FillDatabaseReaders and AddTableReaders test features through this field, so it must
            // be set before FillReaders runs for a database context.
            this.serverInformation = connectionSupport.ServerInformation;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IDbObjectModel GetServerModel(ILocation location)
        {
            return new MySqlServerModel(location);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void FillReaders(IServerReaderContext context)
        {
            // Server is tested first and returns, so a server context never also receives database
            // readers.
            if (context.Parent.Type == DbObjectType.Server)
            {
                this.FillServerReaders(context);
                return;
            }
            if (context.Parent.Type == DbObjectType.Database)
            {
                // This retriever is never added to the context here. Only its Name is used, as the
                // dependency that table, view, routine, trigger and event readers point at.
                MySqlDocumenter.DatabasesRetriever databaseReader = new MySqlDocumenter.DatabasesRetriever();
                this.FillDatabaseReaders(context, databaseReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillServerReaders(IServerReaderContext context)
        {
            // Readers are chained by passing the parent reader's Name to AddDependency, so each parent
            // must exist before its children are created.
            MySql5.Core.Scripting.Readers.ServerReader serverReader = new MySql5.Core.Scripting.Readers.ServerReader();
            context.AddReader(serverReader);
            MySqlDocumenter.DatabasesRetriever databaseReader = new MySqlDocumenter.DatabasesRetriever();
            databaseReader.AddDependency(serverReader.Name);
            context.AddReader(databaseReader);
            // Receives the server reader, so the principal readers can name it as their dependency
            // in the same way as the database retriever.
            this.AddPrincipalReaders(context, serverReader);
        }

        /// <summary>
        /// The user and role readers (ServerReaderProvider.Principals.cs); without that file the call is
        /// left out and the server's principals are not read.
        /// </summary>
        partial void AddPrincipalReaders(IServerReaderContext context, MySql5.Core.Scripting.Readers.ServerReader serverReader);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FillDatabaseReaders(IServerReaderContext context, MySqlDocumenter.DatabasesRetriever databaseReader)
        {
            // Table readers are added without a feature check. Each other group needs a named
            // server property, so a server that does not report "Trigger", for example, gets no
            // trigger reader.
            this.AddTableReaders(context, databaseReader);
            if (this.serverInformation.IsPropertySupported("View"))
            {
                this.AddViewReaders(context, databaseReader);
            }
            if (this.serverInformation.IsPropertySupported("Function"))
            {
                this.AddFunctionReaders(context, databaseReader);
            }
            if (this.serverInformation.IsPropertySupported("Procedure"))
            {
                this.AddProcedureReaders(context, databaseReader);
            }
            if (this.serverInformation.IsPropertySupported("Trigger"))
            {
                this.AddTriggerReaders(context, databaseReader);
            }
            if (this.serverInformation.IsPropertySupported("Event"))
            {
                this.AddEventReaders(context, databaseReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddTableReaders(IServerReaderContext context, MySqlDocumenter.DatabasesRetriever databaseReader)
        {
            MySql5.Core.Scripting.Readers.TableReader tableReader = new MySql5.Core.Scripting.Readers.TableReader();
            tableReader.AddDependency(databaseReader.Name);
            context.AddReader(tableReader);
            // The column reader takes its object type, so the same class serves table columns here
            // and view columns in AddViewReaders.
            ColumnReaders.MySqlColumnReader columnReader = new ColumnReaders.MySqlColumnReader(DbObjectType.Table);
            columnReader.AddDependency(tableReader.Name);
            context.AddReader(columnReader);
            PrimaryKeys.PrimaryKeyReader primaryKeyReader = new PrimaryKeys.PrimaryKeyReader();
            // Primary keys depend on the column reader rather than the table reader, because
            // PrimaryKeyReader marks column models that were already read and throws when a column
            // is missing.
            primaryKeyReader.AddDependency(columnReader.Name);
            context.AddReader(primaryKeyReader);
            IndexesReader indexReader = new IndexesReader();
            indexReader.AddDependency(tableReader.Name);
            context.AddReader(indexReader);
            IndexColumnsReader indexColumnReader = new IndexColumnsReader(DbObjectType.Table);
            // Index columns are chained to the index reader instead of the table reader, so the
            // indexes exist before their columns are read.
            indexColumnReader.AddDependency(indexReader.Name);
            context.AddReader(indexColumnReader);
            ForeignKeysReader foreignKeyReader = new ForeignKeysReader();
            foreignKeyReader.AddDependency(tableReader.Name);
            context.AddReader(foreignKeyReader);
            ForeignKeys.ForeignKeyColumnReader foreignKeyColumnReader = new ForeignKeys.ForeignKeyColumnReader();
            // ForeignKeyColumnReader looks up foreign key models by table and constraint name and
            // silently skips rows it cannot match. Without this dependency its rows would be lost.
            foreignKeyColumnReader.AddDependency(foreignKeyReader.Name);
            context.AddReader(foreignKeyColumnReader);
            // Check constraints and partitions are optional and gated by server properties.
            // Subpartitions depend on the partition reader, not the table reader, and are only
            // added together with it.
            if (this.serverInformation.IsPropertySupported("CheckConstraint"))
            {
                CheckConstraintsReader checkConstraintReader = new CheckConstraintsReader();
                checkConstraintReader.AddDependency(tableReader.Name);
                context.AddReader(checkConstraintReader);
            }
            if (this.serverInformation.IsPropertySupported("SupportsPartitioning"))
            {
                PartitionsReader partitionReader = new PartitionsReader();
                partitionReader.AddDependency(tableReader.Name);
                context.AddReader(partitionReader);
                SubpartitionsReader subpartitionReader = new SubpartitionsReader();
                subpartitionReader.AddDependency(partitionReader.Name);
                context.AddReader(subpartitionReader);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddViewReaders(IServerReaderContext context, MySqlDocumenter.DatabasesRetriever databaseReader)
        {
            MySqlDocumenterReaders.ViewsReader viewReader = new MySqlDocumenterReaders.ViewsReader();
            viewReader.AddDependency(databaseReader.Name);
            context.AddReader(viewReader);
            // View columns reuse the table column reader, typed View and chained to the view
            // reader.
            ColumnReaders.MySqlColumnReader viewColumnReader = new ColumnReaders.MySqlColumnReader(DbObjectType.View);
            viewColumnReader.AddDependency(viewReader.Name);
            context.AddReader(viewColumnReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddFunctionReaders(IServerReaderContext context, MySqlDocumenter.DatabasesRetriever databaseReader)
        {
            // Functions and procedures share RoutinesReader and ParametersReader, told apart by
            // the DbObjectType given to each. Parameters depend on the routine reader of the same
            // type.
            RoutinesReader functionReader = new RoutinesReader(DbObjectType.Function);
            functionReader.AddDependency(databaseReader.Name);
            context.AddReader(functionReader);
            ParametersReader functionParameterReader = new ParametersReader(DbObjectType.Function);
            functionParameterReader.AddDependency(functionReader.Name);
            context.AddReader(functionParameterReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddProcedureReaders(IServerReaderContext context, MySqlDocumenter.DatabasesRetriever databaseReader)
        {
            RoutinesReader procedureReader = new RoutinesReader(DbObjectType.Procedure);
            procedureReader.AddDependency(databaseReader.Name);
            context.AddReader(procedureReader);
            ParametersReader procedureParameterReader = new ParametersReader(DbObjectType.Procedure);
            procedureParameterReader.AddDependency(procedureReader.Name);
            context.AddReader(procedureParameterReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddTriggerReaders(IServerReaderContext context, MySqlDocumenter.DatabasesRetriever databaseReader)
        {
            // Triggers and events each add a single reader that hangs directly off the database
            // retriever.
            TriggersReader triggerReader = new TriggersReader();
            triggerReader.AddDependency(databaseReader.Name);
            context.AddReader(triggerReader);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddEventReaders(IServerReaderContext context, MySqlDocumenter.DatabasesRetriever databaseReader)
        {
            EventsReader eventReader = new EventsReader();
            eventReader.AddDependency(databaseReader.Name);
            context.AddReader(eventReader);
        }

        /// <summary>
        /// Set in PrepareReaders and read by every feature check; it is null until PrepareReaders
        /// has run.
        /// </summary>
        private IServerInformation serverInformation;
    }
}
