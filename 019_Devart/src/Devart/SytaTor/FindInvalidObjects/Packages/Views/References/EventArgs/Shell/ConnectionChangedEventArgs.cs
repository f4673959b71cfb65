/*
 * Payload for a connection change, holding the new connection and the database names to select;
 * both are settable.
 */
using System;
using Devart.SytaTor;

namespace Devart.SytaTor.FindInvalidObjects.Packages.Views.References.EventArgs.Shell
{
	class ConnectionChangedEventArgs: System.EventArgs
	{
		private IDataConnection _connection;
		private string[] _selectedDatabases;

		public IDataConnection Connection
		{
			get
			{
				return _connection;
			}

			set
			{
				_connection = value;
			}
		}

		/// <summary>
		/// The getter returns the stored array itself, so changes to it are seen by every holder.
		/// </summary>
		public string[] Databases
		{
			get
			{
				return _selectedDatabases;
			}

			set
			{
				_selectedDatabases = value;
			}
		}
	}
}
