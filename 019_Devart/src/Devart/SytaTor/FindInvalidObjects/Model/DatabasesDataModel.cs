/*
 * Holds the database list for one connection and keeps a second list, SelectedDatabases, in step
 * with each item's Selected flag. Refresh opens the connection on a worker task, rebuilds the list
 * from the provider, reuses existing objects so that earlier selections survive, and then applies
 * any requested selection by name. A lock on the token source guards the running task and the
 * pending names, so a Refresh during a load only replaces the pending names and returns the same
 * task. Database errors and cancellation are reported through Status.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Devart.ComponentModel;
using Devart.ComponentModel.Data;
using Devart.SytaTor.FindInvalidObjects.Interfaces;
using Devart.Windows.Forms.Data;

namespace Devart.SytaTor.FindInvalidObjects.Model
{
	public class DatabasesDataModel : DataModel<DatabaseModelObject>
	{
		/// <summary>
		/// Shared placeholder used when no connection is chosen; its Status prompts the user to
		/// choose one.
		/// </summary>
		public static readonly DatabasesDataModel Empty = new DatabasesDataModel(null, null) { Status = new Status(StatusKind.Information, SR.InformationChooseConnectionToSelectDatabases) };

		private readonly IDataConnectionSupport _connection;
		private readonly IFindInvalidObjectConnectionProvider _connectionProvider;

		private readonly CancellationTokenSource _cts;
		private readonly DataModel<DatabaseModelObject> _selectedDatabases = new DataModel<DatabaseModelObject>();

		private Task _openTask;
		private string[] _toSelect;
		private Status _status;

		public DatabasesDataModel(IDataConnectionSupport connection, IFindInvalidObjectConnectionProvider connectionProvider)
		{
			_connection = connection;
			_connectionProvider = connectionProvider;
			_cts = new CancellationTokenSource();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Cancelling a running load also fires OpenAsyncCancel through the token registration;
			// disposal waits until the task ends because the task still uses the source.
			lock (_cts)
			{
				if (_openTask != null)
				{
					_cts.Cancel();
					_openTask.ContinueWith(_ => _cts.Dispose());
				}
				else
				{
					_cts.Dispose();
				}
			}
		}

		public DataModel<DatabaseModelObject> SelectedDatabases
		{
			get { return _selectedDatabases; }
		}

		public Status Status
		{
			get
			{
				return _status;
			}
			private set
			{
				_status = value;
			}
		}

		public Task Refresh(string[] toSelect = null)
		{
			lock (_cts)
			{
				_toSelect = toSelect;
				// A second call during a load returns the running task; its names replace the
				// pending ones, so the latest request is applied when the load finishes.
				if (_openTask != null)
				{
					return _openTask;
				}
				Status = null;
				BeginLoad();
				_openTask = Task.Run(() =>
				{
					try
					{
						try
						{
							// Cancelling the token while OpenAsync runs forwards to the
							// connection's OpenAsyncCancel; the registration is removed once
							// opening ends.
							CancellationTokenRegistration registration = _cts.Token.Register(OpenAsyncCancel);
							try
							{
								_connection.OpenAsync().Wait();
							}
							finally
							{
								registration.Dispose();
							}
						}
						catch (AggregateException ex) when(ex.InnerException is System.Data.Common.DbException error)
						{
							// An open failure stops here and leaves the list as it was; the
							// finally block below still applies the selection and ends loading.
							Status = new Status(StatusKind.Error, string.Format(SR.ErrorNotOpenConnection, error.Message));
							return;
						}
						catch (AggregateException ex) when(ex.InnerException is OperationCanceledException oce)
						{
							// Rethrown unwrapped so that the outer catch records the cancelled
							// status.
							throw oce;
						}
						base.BeginUpdate();
						try
						{
							// The snapshot is taken before Clear so that a returned name equal to
							// an existing object reuses that object and keeps its Selected flag;
							// for example, a checked "Sales" stays checked and goes back into
							// SelectedDatabases through Add.
							var existedDatabases = new HashSet<DatabaseModelObject>(this);
							this.Clear();

							try
							{
								foreach (var databaseName in _connectionProvider.GetDatabases(_connection))
								{
									var dbobject = new DatabaseModelObject(databaseName, _connection.ServerInformation);
									DatabaseModelObject found;
									if (existedDatabases.TryGetValue(dbobject, out found))
									{
										dbobject = found;
									}
									this.Add(dbobject);
								}
							}
							catch (System.Data.Common.DbException error)
							{
								// A listing failure keeps whatever names were added before it.
								Status = new Status(StatusKind.Error, string.Format(SR.ErrorNotRetrieveDatabases, error.Message));
							}
						}
						finally
						{
							this.EndUpdate();
						}
					}
					catch (OperationCanceledException)
					{
						Status = new Status(StatusKind.Information, SR.ErrorRetrievingDatabasesCancelled);
					}
					finally
					{
						lock (_cts)
						{
							// This runs after success, failure or cancellation. The selection is
							// replaced, not merged: everything is unchecked, then only names in
							// _toSelect are checked, matched by the server's case rule.
							if (_toSelect != null)
							{
								base.BeginUpdate();
								try
								{
									this.ToggleCheckState(false);
									var set = new HashSet<DatabaseModelObject>(Array.ConvertAll(_toSelect, s => new DatabaseModelObject(s, _connection.ServerInformation)));
									foreach (DatabaseModelObject model in this)
									{
										model.Selected = set.Contains(model);
									}
								}
								finally
								{
									this.EndUpdate();
									_toSelect = null;
								}
							}
							// Cleared under the lock so that the next Refresh starts a new load
							// instead of returning this task.
							_openTask = null;
						}
						// we want the EndLoad be called at the end
						EndLoad();
					}
				});
				return _openTask;
			}
		}

		private void OpenAsyncCancel()
		{
			_connection.OpenAsyncCancel();
		}

		public void ToggleCheckState(bool checkState)
		{
			BeginUpdate();
			try
			{
				foreach (var database in this)
				{
					database.Selected = checkState;
				}
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <summary>
		/// Add, Remove and Clear keep SelectedDatabases equal to the items whose Selected flag is
		/// set.
		/// </summary>
		public override void Add(DatabaseModelObject toAdd)
		{
			if (toAdd.Selected)
			{
				SelectedDatabases.Add(toAdd);
			}
			base.Add(toAdd);
		}

		public override void Remove(DatabaseModelObject toRemove)
		{
			if (toRemove.Selected)
			{
				SelectedDatabases.Remove(toRemove);
			}
			base.Remove(toRemove);
		}

		public override void Clear()
		{
			SelectedDatabases.Clear();
			base.Clear();
		}

		/// <summary>
		/// The SelectedDatabases batch opens before the main list's batch and closes after it, so
		/// its pending changes are released last.
		/// </summary>
		protected override void OnBeginUpdate()
		{
			SelectedDatabases.BeginUpdate();
			base.OnBeginUpdate();
		}

		protected override void OnEndUpdate()
		{
			base.OnEndUpdate();
			SelectedDatabases.EndUpdate();
		}

		/// <summary>
		/// Checking or unchecking an item moves it into or out of SelectedDatabases; the cast
		/// relies on Selected raising PropertyValueChangedEventArgs&lt;bool&gt;.
		/// </summary>
		protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Selected")
			{
				var database = (DatabaseModelObject)sender;
				if (((PropertyValueChangedEventArgs<bool>)e).NewValue)
				{
					SelectedDatabases.Add(database);
				}
				else
				{
					SelectedDatabases.Remove(database);
				}
			}
			base.OnPropertyChanged(sender, e);
		}
	}
}
