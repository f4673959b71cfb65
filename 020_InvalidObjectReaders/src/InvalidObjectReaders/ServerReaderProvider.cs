/*
 * Sets up describing of one MySQL database when the context's parent is a server. PrepareReaders
 * keeps the connection's server information and creates a database model for the context's default
 * database, registering it as the context's root. FillReaders then registers the table and column
 * readers. For views, functions, procedures, triggers and events, it registers a reader only when
 * the server information reports that feature as supported. PrepareReaders must run before
 * FillReaders, because the feature checks read the server information it stores.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Devart.ComponentModel;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Devart.SytaTor.ScriptSupport.MySql;
using Devart.SytaTor.Utils;
using Devart.Shell;
using TextSpan = Devart.Shell.TextSpan;

using IPropertyProvider = Devart.Shell.IPropertyProvider;

namespace InvalidObjectReaders
{
	internal class ServerReaderProvider : IServerReaderProvider
	{
		#region Private Methods

		#region Other Methods

		/// <summary>
		/// Null until PrepareReaders runs.
		/// </summary>
		Devart.SytaTor.IServerInformation serverInformation;

		public void PrepareReaders(
			IDataConnectionSupport connectionSupport,
			IServerReaderContext context)
		{
			serverInformation = connectionSupport.ServerInformation;
			// For any other parent type no root model is created, and FillReaders later throws.
			if(context.Parent.Type == DbObjectType.Server)
			{
				MySqlDatabaseModel rootDatabaseModel = new MySqlDatabaseModel(new ObjectModelName(context.NameConverter)
				{
					Parts = 
					{
						{"Database", context.DefaultDatabase}
					}
				},
					context.Parent.Location, serverInformation);
				// RootUID and ParentUID both point at the server model.
				rootDatabaseModel.RootUID = rootDatabaseModel.ParentUID = context.Parent.UID;
				rootDatabaseModel.Parent = new DbObjectReference{
					ObjectType = DbObjectType.Server,
					Object = context.Parent
				};
				// Readers fetch this model through GetRootModel(DbObjectType.Database) in their
				// BeforeFetch.
				context.SetRootModel(rootDatabaseModel);
				context.AddModel(rootDatabaseModel);
			}
		}

		public IDbObjectModel GetServerModel(ILocation location)
		{
			return new MySqlServerModel(location);
		}

		public void FillReaders(IServerReaderContext context)
		{
			if(context.Parent.Type == DbObjectType.Server)
			{
				FillServerReaders(context);
				return;
			}

			throw new ArgumentException("Incorrect context parameter");
		}

		private void FillServerReaders(IServerReaderContext context)
		{
			AddTableReaders(context);
			// Feature support is queried by property name on the stored server information.
			if(((IPropertyProvider)serverInformation).IsPropertySupported("View"))
			{
				AddViewReader(context);
			}

			if(((IPropertyProvider)serverInformation).IsPropertySupported("Function"))
			{
				AddFunctionReader(context);
			}

			if(((IPropertyProvider)serverInformation).IsPropertySupported("Procedure"))
			{
				AddProcedureReader(context);
			}

			if(((IPropertyProvider)serverInformation).IsPropertySupported("Trigger"))
			{
				AddTriggerReader(context);
			}

			if(((IPropertyProvider)serverInformation).IsPropertySupported("Event"))
			{
				AddEventReader(context);
			}
		}

		private void AddTableReaders(IServerReaderContext context)
		{
			TablesReader reader = new TablesReader();
			context.AddReader(reader);
			ColumnsReader columns = new ColumnsReader(DbObjectType.Table);
			// ColumnsReader attaches each column to a table model added by TablesReader, so it is
			// made to depend on that reader by name.
			columns.AddDependency(reader.Name);
			context.AddReader(columns);
		}

		private void AddViewReader(IServerReaderContext context)
		{
			ViewReader reader = new ViewReader(context.ServerInfo);
			context.AddReader(reader);
		}

		private void AddFunctionReader(IServerReaderContext context)
		{
			FunctionsReader reader = new FunctionsReader();
			context.AddReader(reader);
		}

		private void AddProcedureReader(IServerReaderContext context)
		{
			ProceduresReader reader = new ProceduresReader();
			context.AddReader(reader);
		}

		private void AddTriggerReader(IServerReaderContext context)
		{
			TriggerReader reader = new TriggerReader();
			context.AddReader(reader);
		}

		private void AddEventReader(IServerReaderContext context)
		{
			EventsReader reader = new EventsReader();
			context.AddReader(reader);
		}
		#endregion

		#endregion
	}
}
