/*
 * Decides which readers run when MySQL objects are loaded, based on the parent object's type.
 * PrepareReaders registers the starting model. FillReaders then queues readers. A table or view
 * parent gets only a columns reader for itself. Any other parent gets a database reader, plus the
 * table and view column readers when the server supports information schema.
 */
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using CCMt7ycB6yjAibbIZBN;
using hkbIxDcpcm0msemFHJq;
using InformationSchemaReaders;

namespace ServerReaderProviders
{
	internal class MySqlServerReaderProvider : IServerReaderProvider
	{
		public void FillReaders(IServerReaderContext c)
		{
			if (c.Parent.Type == DbObjectType.Table || c.Parent.Type == DbObjectType.View)
			{
				AddColumnsReader(c, c.Parent);
				return;
			}
			AddTableReaders(c);
			AddViewReaders(c);
		}

		public IDbObjectModel GetServerModel(ILocation c)
		{
			return new MySqlServerModel(c);
		}

		public void PrepareReaders(IDataConnectionSupport c, IServerReaderContext i)
		{
			if (i.Parent.Type == DbObjectType.Table)
			{
				i.AddModel(i.Parent);
				return;
			}
			if (i.Parent.Type == DbObjectType.View)
			{
				i.AddModel(i.Parent);
				return;
			}
			// A server parent has no database model yet. One is built for the default database,
			// parented and rooted at the server's UID, and set as the context's root. Other parent
			// types add no model.
			if (i.Parent.Type == DbObjectType.Server)
			{
				MySqlDatabaseModel mySqlDatabaseModel = new MySqlDatabaseModel(new ObjectModelName(i.NameConverter)
				{
					Parts = 
					{
						{ "Database", i.DefaultDatabase }
					}
				}, i.Parent.Location);
				mySqlDatabaseModel.RootUID = (mySqlDatabaseModel.ParentUID = i.Parent.UID);
				mySqlDatabaseModel.Parent = new DbObjectReference
				{
					Type = DbObjectType.Server,
					Object = i.Parent
				};
				i.SetRootModel(mySqlDatabaseModel);
				i.AddModel(mySqlDatabaseModel);
			}
		}

		private void AddTableReaders(IServerReaderContext c)
		{
			DatabaseReader databaseReader = new DatabaseReader();
			c.AddReader(databaseReader);
			// The database reader is added regardless of support. Its columns reader is added only
			// when information schema is supported, and that reader is given the database reader's
			// name.
			if (c.ServerInfo.IsPropertySupported("SupportsInformationSchema"))
			{
				ColumnsReaderBase columnsReader = ColumnsReaderBase.CreateReaderForType(c.ServerInfo, DbObjectType.Table);
				columnsReader.GfajYK6PoI(databaseReader.Name);
				c.AddReader(columnsReader);
			}
		}

		private void AddColumnsReader(IServerReaderContext c, IDbObjectModel i)
		{
			c.AddReader(ColumnsReaderBase.CreateReader(c.ServerInfo, i));
		}

		private void AddViewReaders(IServerReaderContext c)
		{
			if (c.ServerInfo.IsPropertySupported("SupportsInformationSchema"))
			{
				ViewReader viewReader = new ViewReader();
				c.AddReader(viewReader);
				ColumnsReaderBase columnsReader = ColumnsReaderBase.CreateReaderForType(c.ServerInfo, DbObjectType.View);
				columnsReader.GfajYK6PoI(viewReader.Name);
				c.AddReader(columnsReader);
			}
		}
	}
}
