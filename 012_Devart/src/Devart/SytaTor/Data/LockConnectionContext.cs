using System.Collections.Generic;
using Devart.Shell;

namespace Devart.SytaTor.Data
{
	/// <summary>
	/// What a locked connection is to be: the database it works in and the lockers that set up its
	/// session (e.g. "ReadUncommitedConnectionLocker": reads do not wait for other sessions' locks).
	/// </summary>
	public class LockConnectionContext
	{
		private readonly List<string> lockers = new List<string>();

		public LockConnectionContext(IIocContainer container)
		{
			Container = container;
		}

		public IIocContainer Container { get; }

		public string Database { get; private set; }

		public string Schema { get; private set; }

		public IEnumerable<string> Lockers
		{
			get { return lockers; }
		}

		public LockConnectionContext SetDatabase(string database, string schema)
		{
			Database = database;
			Schema = schema;
			return this;
		}

		public LockConnectionContext AddLocker(string locker)
		{
			if (!lockers.Contains(locker))
			{
				lockers.Add(locker);
			}
			return this;
		}
	}
}
