/*
 * Runs an object search as a background UI operation. DoWork opens the connection, creates one
 * command per requested database (each on a locked connection set to that database) and calls the
 * search delegate, which can fetch them through GetCommand and report progress through
 * StatusBarText. Whether the delegate returns or throws, every connection is then unlocked, every
 * command disposed and the dictionary cleared, so GetCommand works only while DoWork runs.
 * Cancelling cancels each command whose connection is still open.
 */
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.Data;
using Devart.ComponentModel.Extensions;

namespace Devart.SytaTor
{
	public class FindObjectOperation : AsyncUIOperation
	{
		readonly FindObjectsDelegate findObject;
		Dictionary<string, IDbCommandExtension> commands;
		int matchesCount;
		IDataConnectionSupport connectionSupport;
		IEnumerable<string> databases;
		ObjectSearchMode searchMode;

		public FindObjectOperation(FindObjectsDelegate findObject, ObjectSearchMode searchMode)
		{
		    name = "FindObject";
			this.SearchMode = searchMode;
			this.findObject = findObject;
		}

		public int MatchCount
		{
			get { return matchesCount; }
			private set { matchesCount = value; }
		}

		public IDataConnectionSupport ConnectionSupport
		{
			get { return connectionSupport; }
			set { connectionSupport = value; }
		}

		public IEnumerable<string> Databases
		{
			get { return databases; }
			set { databases = value; }
		}

		public ObjectSearchMode SearchMode
		{
			get { return searchMode; }
			set { searchMode = value; }
		}

		/// <summary>
		/// Counts a hit only when isFound is true, then rewrites the status text for the current
		/// mode. Only Data mode appends the schema.name being searched; an unlisted mode leaves the
		/// text unchanged.
		/// </summary>
		public void StatusBarText(string schema, string name, bool isFound = true)
		{
			if (isFound)
			{
				this.MatchCount++;
			}

			if (SearchMode == ObjectSearchMode.Name)
			{
				base.StatusText = string.Format(SR.FindObjectForm_SearchStatusName, MatchCount);
			}
			else if (SearchMode == ObjectSearchMode.Source)
			{
				base.StatusText = string.Format(SR.FindObjectForm_SearchStatusSource, MatchCount);
			}
			else if (SearchMode == ObjectSearchMode.Data)
			{
				base.StatusText = string.Format(SR.FindObjectForm_SearchStatusData, MatchCount) + ": " + schema + "." + name;
			}
		}

		public IDbCommandExtension GetCommand(string database)
		{
			// A null database is looked up under the empty-string key, so it works only if
			// Databases held an empty entry. An absent key throws KeyNotFoundException, and
			// outside DoWork the dictionary is null.
			return commands[database ?? string.Empty];
		}

		protected override void DoWork()
		{
			connectionSupport.Open();

			// ToDictionary throws on duplicate database names, so Databases must be distinct.
			commands = Databases.ToDictionary(database => database, c =>
			{
				var cmd = connectionSupport.CreateCommand(string.Empty);
				var container = ServiceManager.GetContainer(connectionSupport.Provider);
				cmd.Connection = (System.Data.IDbConnection)this.connectionSupport.LockConnection(container.Resolve<LockConnectionContext>(container).SetDatabase(c, null).AddLocker("ReadUncommitedConnectionLocker"));
				return cmd;
			});

			try
			{
				this.findObject();
			}
			finally
			{
				foreach (var command in commands.Values)
				{
					this.connectionSupport.UnlockConnection((IDbConnectionExtension)command.Connection);
					command.Dispose();
				}
				// Nulling the dictionary turns a later DoCancel into a no-op.
				commands = null;
			}
		}

		protected override void DoCancel()
		{
			commands?.Values?.Where(c => c.Connection.State == System.Data.ConnectionState.Open).ForEach(c => c.Cancel(connectionSupport));

			base.DoCancel();
		}
	}
}
