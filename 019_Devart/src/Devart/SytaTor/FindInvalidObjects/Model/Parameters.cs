/*
 * Holds the search settings: the IoC container, the current connection with its database list, and
 * the object types to search. ChangeConnection caches one DatabasesDataModel per connection.
 * Switching back to a connection therefore reuses its earlier list and selection, and each switch
 * to a non-null connection triggers a Refresh. Disposing disposes every cached list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.Shell;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.SytaTor.FindInvalidObjects.Interfaces;

namespace Devart.SytaTor.FindInvalidObjects.Model
{
	public class Parameters : Devart.ComponentModel.BindableBase, IDisposable
	{
		private IEnumerable<string> _availableObjectTypes;
		private readonly Dictionary<IDataConnectionSupport, DatabasesDataModel> _databaseLists = new Dictionary<IDataConnectionSupport, DatabasesDataModel>();
		private DatabasesDataModel _databases;
		private bool _disposd;
		private IDataConnectionSupport _connection;
		private readonly IIocContainer _container;

		public Parameters(IIocContainer container)
		{
			_container = container;
			// Starts on the shared Empty list so that Databases is not null before a connection is
			// chosen.
			_databases = DatabasesDataModel.Empty;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		public IIocContainer Container
		{
			get
			{
				return _container;
			}
		}

		public IDataConnectionSupport Connection
		{
			get { return _connection; }
			private set { SetPropertyValue(ref _connection, value); }
		}

		public DatabasesDataModel Databases
		{
			get
			{
				return this._databases;
			}
			private set
			{
				// The reference check avoids a change event when the same cached list is chosen
				// again; the event carries both the old and the new list.
				if (!object.ReferenceEquals(_databases, value))
				{
					PropertyValueChangedEventArgs<DatabasesDataModel> e = new PropertyValueChangedEventArgs<DatabasesDataModel>(nameof(Databases), _databases, value);
					_databases = value;
					RaisePropertyChanged(e);
				}
			}
		}

		public IEnumerable<string> SelectedObjectTypes
		{
			get
			{
				// The provider is resolved once and its result cached, so later reads return the
				// same sequence.
				if (_availableObjectTypes == null)
				{
					IFindInvalidObjectConnectionProvider connectionProvider = this.Container.Resolve<IFindInvalidObjectConnectionProvider>();
					_availableObjectTypes = connectionProvider.GetObjectTypes();
					
				}
				return _availableObjectTypes;
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!this._disposd)
			{
				if (disposing)
				{
					// Only lists created by ChangeConnection are cached, so the shared Empty
					// placeholder is not disposed here.
					foreach (DatabasesDataModel item in this._databaseLists.Values)
					{
						item.Dispose();
					}
				}
				this._disposd = true;
			}
		}

		public void ChangeConnection(IDataConnectionSupport connection, string[] databases = null)
		{
			this.Connection = connection;
			// A null connection shows the placeholder and starts no load.
			if (this.Connection == null)
				Databases = DatabasesDataModel.Empty;
			else
			{
				DatabasesDataModel existedDatabases;
				if (this._databaseLists.TryGetValue(this.Connection, out existedDatabases))
				{
					Databases = existedDatabases;
				}
				else
				{
					Databases = new DatabasesDataModel(this.Connection, this.Container.Resolve<IFindInvalidObjectConnectionProvider>());
					_databaseLists.Add(this.Connection, Databases);
				}

				// Refresh runs even for a cached list and its task is not awaited, so loading
				// continues in the background; databases, when given, become the new selection.
				Databases.Refresh(databases);
			}
		}
	}
}
