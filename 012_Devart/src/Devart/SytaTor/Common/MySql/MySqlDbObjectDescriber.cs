/*
 * Describes a batch of database objects. Invoke turns each criterion into an object, describes it
 * under a retry-or-skip policy driven by the Error event, and collects the successes in
 * DescribedObjects. A failure that escapes that policy stops the batch and is reported once
 * through Failed, whose handler decides whether to rethrow. Cancel is checked between objects, not
 * while one is being described.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// Reads the named objects of one type of one database, each with its SHOW CREATE text. An object
	/// that fails goes to Error (Ignore skips it, Retry reads it again once); a failure of the whole
	/// reading goes to Failed.
	/// </summary>
	public class MySqlDbObjectDescriber : IDbObjectDescriber
	{
		private readonly List<IDbObject> describedObjects = new List<IDbObject>();
		private volatile bool cancelRequested;

		public IDataConnectionSupport ConnectionSupport { get; set; }

		public bool CacheObjects { get; set; }

		public ITextCache TextCache { get; set; }

		public string DatabaseName { get; set; }

		public string GroupName { get; set; }

		public object[] Criteria { get; set; }

		public bool ForceRefresh { get; set; }

		public bool CancelRequested
		{
			get { return cancelRequested; }
		}

		public IList<IDbObject> DescribedObjects
		{
			get { return describedObjects; }
		}

		public event EventHandler<DbObjectFailedEventArgs> Failed;

		public event EventHandler<DbObjectErrorEventArgs> Error;

		public void Invoke()
		{
			// Clears the results of any earlier run; when a failure is swallowed, the list keeps
			// the objects described before it.
			describedObjects.Clear();
			try
			{
				foreach (object criterion in Criteria ?? new object[0])
				{
					if (cancelRequested)
					{
						return;
					}
					// A criterion that is already an IDbObject is used as is; anything else is
					// turned into a string name and wrapped as a MySqlDbObject of DatabaseName and
					// GroupName.
					IDbObject dbObject = criterion as IDbObject ?? new MySqlDbObject(ConnectionSupport, DatabaseName, Convert.ToString(criterion), GroupName);
					if (Describe(dbObject))
					{
						describedObjects.Add(dbObject);
					}
				}
			}
			catch (Exception ex)
			{
				var args = new DbObjectFailedEventArgs(ex);
				Failed?.Invoke(this, args);
				// Without Rethrow the exception is swallowed; throw keeps its original stack
				// trace.
				if (args.Rethrow)
				{
					throw;
				}
			}
		}

		public void Cancel()
		{
			cancelRequested = true;
		}

		public void DescribeSingleObject(IDbObject dbObject, object options)
		{
			// Always forces a refresh, and goes past the error events and the text cache.
			dbObject.Describe(true);
		}

		private bool Describe(IDbObject dbObject)
		{
			// If attempt 0 fails and the handler answers Retry, the loop runs attempt 1. A second
			// failure throws whatever the handler answers, so one object is tried at most twice.
			// Ignore returns false and leaves the object out of the results.
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					dbObject.Describe(ForceRefresh);
					if (TextCache != null)
					{
						TextCache.AddObject(dbObject.GetObjectId(), dbObject.GetDdlText(null));
					}
					return true;
				}
				catch (Exception ex) when (!ConnectionSupport.IsFatalError(ex))
				{
					// Errors that ConnectionSupport deems fatal skip this filter and go straight
					// to the Failed handling in Invoke.
					var args = new DbObjectErrorEventArgs(ex);
					Error?.Invoke(this, args);
					if (args.Action == ErrorAction.Ignore)
					{
						return false;
					}
					if (args.Action != ErrorAction.Retry || attempt > 0)
					{
						throw;
					}
				}
			}
		}
	}
}
