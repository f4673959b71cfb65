using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Controls;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Common;

namespace SourceControlActions
{
    /// <summary>
	/// Represents update task.
	/// </summary>
	internal class RefreshOperation : LFe
	{
		private UEQ refreshDatabaseStep;
		private UEQ checkoutStep;
		private UEQ refreshSourceFolderStep;
		private UEQ compareStep;
		private UEQ compareStaticDataStep;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="parameters">The parameters instance.</param>
		public RefreshOperation(qkl model, wok parameters) : base(model, parameters)
		{
		}

		/// <summary>
		/// Get the task type.
		/// </summary>
		protected override k7X Ahv()
		{
			return k7X.Refresh;
		}

		/// <summary>
		/// Initializes the task.
		/// </summary>
		/// <param name="tasks">List of tasks to be performed.</param>
		protected override void mh9(List<y7c> tasks)
		{
			this.refreshDatabaseStep = new UEQ(P7d.RefreshRepository, v7U.Database, v7U.None, qF0());
			this.checkoutStep = new UEQ(P7d.Checkout, v7U.SourceFolder, v7U.None, qF0());
			this.refreshSourceFolderStep = new UEQ(P7d.RefreshRepository, v7U.SourceFolder, v7U.None, qF0());
			this.compareStep = new UEQ(P7d.OneWayCompare, v7U.None, v7U.None, qF0());
			this.compareStaticDataStep = new UEQ(P7d.OneWayCompareStaticData, v7U.None, v7U.None, qF0());
			// Steps are added in the order they are shown for progress, which is not the order
			// they start in: the database refresh starts first and the checkout runs alongside it.
			tasks.Add(this.checkoutStep);
			tasks.Add(this.refreshSourceFolderStep);
			tasks.Add(this.refreshDatabaseStep);
			tasks.Add(this.compareStep);
			tasks.Add(this.compareStaticDataStep);
		}

		/// <summary>
		/// Performs the task.
		/// </summary>
		/// <param name="actionParams">Action UI parameters instance.</param>
		/// <returns>Task for synchrony.</returns>
		protected override async Task Hhw(OperationParameters actionParams)
		{
			// Results from any earlier run are cleared first so that the comparisons below do not
			// mix old objects or differences with new ones.
			this.SourceControlModel.Bki().Clear();
			this.SourceControlModel.dku().Clear();
			this.SourceControlModel.okB().Clear();
			this.UF2().Po2.Clear();
			this.UF2().fow.Clear();
			this.UF2().co5.Clear();
			this.UF2().loI();
			Task<IDatabase> databaseTask;
			// The database clone starts first and its IDatabase is awaited before the checkout
			// begins, so the model's Database is set while the clone itself may still be running;
			// cloneDatabaseTask is only awaited later alongside the checkout.
			Task cloneDatabaseTask = TK7.wKK(v7U.Database, this.UF2().boy(), actionParams.GetCancellationToken(), this.refreshDatabaseStep, out databaseTask);
			this.UF2().Database = await databaseTask;
			Func<Task> checkout = async () =>
			{
				await TK7.wK1(this.UF2().boy(), actionParams.GetCancellationToken(), this.checkoutStep);
				await TK7.vKJ(v7U.SourceFolder, this.UF2().boy(), actionParams.GetCancellationToken(), this.refreshSourceFolderStep);
			};
			// Checkout and the source folder refresh run in order inside one task, while that task
			// runs side by side with the database clone; the refresh must not start before the
			// checkout has finished.
			Task checkoutTask = checkout();
			actionParams.GetCancellationToken().ThrowIfCancellationRequested();
			// Both sides must be complete before comparing, since the schema and static data
			// comparisons read the cloned database and the refreshed source folder.
			await Task.WhenAll(new Task[]
			{
				cloneDatabaseTask,
				checkoutTask
			});
			CancellationToken cancellationToken = actionParams.GetCancellationToken();
			// A cancellation requested while clone and checkout were running is caught here, so no
			// comparison starts after it.
			cancellationToken.ThrowIfCancellationRequested();
			await this.CompareAsync(actionParams.GetCancellationToken());
			await this.CompareStaticDataAsync(actionParams.GetCancellationToken());
		}

		/// <summary>
		/// Executes the one way compare task.
		/// </summary>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>Task for waiting.</returns>
		private async Task CompareAsync(CancellationToken cancellationToken)
		{
			Grd oneway = (Grd)this.UF2().boy().gTo(P7d.OneWayCompare);
			try
			{
				await oneway.PerformAsync(cancellationToken, this.compareStep);
			}
			finally
			{
				// The task object is handed back in finally so it is released even when the
				// comparison fails or is cancelled.
				this.UF2().boy().ITb(oneway);
			}
		}

		/// <summary>
		/// Executes the one way static data compare task.
		/// </summary>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>Task for waiting.</returns>
		private async Task CompareStaticDataAsync(CancellationToken cancellationToken)
		{
			Arc oneway = (Arc)this.UF2().boy().gTo(P7d.OneWayCompareStaticData);
			try
			{
				await oneway.PerformAsync(cancellationToken, this.compareStaticDataStep);
			}
			finally
			{
				this.UF2().boy().ITb(oneway);
			}
		}
	}

	/// <summary>
	/// Represents exception, thrown when fail of getting current user.
	/// </summary>
	internal class CurrentUserException : Exception
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CurrentUserException() : base(SourceControlSR.FailingExceptionMessage)
		{
		}
	}

	/// <summary>
	/// Represents a base class for all tasks.
	/// </summary>
	internal abstract class TaskBase : IDisposable
	{
		private bool disposed;

		/// <summary>
		/// Gets the source control model.
		/// </summary>
		protected qkl SourceControlModel { get; private set; }

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		protected wok Parameters { get; private set; }

		/// <summary>
		/// Gets the information of the running task.
		/// </summary>
		protected UEQ TaskInfo { get; private set; }

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="parameters">The parameters instance.</param>
		public TaskBase(qkl model, wok parameters)
		{
			this.SourceControlModel = model;
			this.Parameters = parameters;
		}

		/// <summary>
		/// Performs the task in backgound thread.
		/// </summary>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>Synchronization task.</returns>
		protected abstract Task ExecuteAsync(CancellationToken cancellationToken);

		/// <summary>
		/// Performs the task.
		/// </summary>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <param name="taskInfo">Information of the task.</param>
		/// <returns>Synchronization task.</returns>
		/// <exception cref="T:System.OperationCanceledException">The task cancelled explicitly.</exception>
		public async Task PerformAsync(CancellationToken cancellationToken, y7c taskInfo)
		{
			// A task cancelled before it starts throws here without reporting Start, so no
			// progress entry is created for it.
			cancellationToken.ThrowIfCancellationRequested();
			// TaskInfo has to be set before the first ReportState, which writes the state and the
			// exception into it.
			this.TaskInfo = (UEQ)taskInfo;
			this.ReportState(TaskState.Start, null);
			try
			{
				Tracer.WriteInfoLine("{0} is started", new object[]
				{
					EKD.kKO(taskInfo)
				});
				using (new PerformanceHandle(length => Tracer.WriteInfoLine(string.Format("<<<<<< Performance trace >>>>>> {0} duration: {1}", EKD.kKO(taskInfo), length), new object[]
				{
					false
				})))
				{
					await this.ExecuteAsync(cancellationToken);
				}
				Tracer.WriteInfoLine("{0} is done", new object[]
				{
					EKD.kKO(taskInfo)
				});
				this.ReportState(TaskState.End, null);
			}
			catch (Exception ex)
			{
				Tracer.WriteInfoLine("{0} is failed with {1}", new object[]
				{
					EKD.kKO(taskInfo),
					ex.Message
				});
				this.ReportState(TaskState.Fail, ex);
				// The failure is reported and logged, and then the original exception is rethrown
				// so that callers, including Task.WhenAll, still see it; cancellation takes this
				// path too and is reported as Fail.
				throw;
			}
		}

		/// <summary>
		/// Creates task state data and send to model.
		/// </summary>
		/// <param name="state">Task state.</param>
		/// <param name="ex">Exception object</param>
		protected void ReportState(TaskState state, Exception ex = null)
		{
			G7e progressModel = this.Parameters.jop();
			// With no progress model, state is neither stored in TaskInfo nor reported.
			if (progressModel != null)
			{
				this.TaskInfo.NEm(state);
				this.TaskInfo.dE6(ex);
				progressModel.OnTaskProgress(this.TaskInfo);
			}
		}

		/// <summary>
		/// Represents a disposing of an object.
		/// </summary>
		public void Dispose()
		{
			if (!this.disposed)
			{
				this.Dispose(true);
			}
			// Dispose(true) runs at most once, however many times Dispose is called.
			this.disposed = true;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the resources.
		/// </summary>
		/// <param name="disposing">Disposing flag.</param>
		protected virtual void Dispose(bool disposing)
		{
		}
	}

	/// <summary>
	/// Executes the checkout task.
	/// </summary>
	internal class CheckoutTask : TaskBase
	{
		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="parameters">The parameters instance.</param>
		public CheckoutTask(qkl model, wok parameters) : base(model, parameters)
		{
		}

		/// <summary>
		/// Executes the checkout task.
		/// </summary>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>Task for synchrony.</returns>
		/// <exception cref="T:System.OperationCanceledException">The task canceled explicitly.</exception>
		protected override async Task ExecuteAsync(CancellationToken cancellationToken)
		{
			using (ILease<IVersionControlClient> client = await IocContainerExtentions.Resolve<IVersionControlClientManager>(ServiceManager.Container, new object[0]).LeaseClientAsync(this.SourceControlModel.Link.RepositoryInfo, false, cancellationToken))
			{
				cancellationToken.ThrowIfCancellationRequested();
				await client.Value.CheckOutAsync(cancellationToken, null, null);
			}
			// Checked again after the lease is released, so a cancellation during checkout
			// surfaces as OperationCanceledException even if the client returned normally.
			cancellationToken.ThrowIfCancellationRequested();
		}
	}

	/// <summary>
	/// Represents compare task.
	/// </summary>
	internal partial class CompareTask : TaskBase
	{
		private ISchemaComparison comparison;

		public IEnumerable<IDbObject> LeftObjects { get; set; }

		public IEnumerable<IDbObject> RightObjects { get; set; }

		public IComparisonResult Result { get; private set; }

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="model">The model instance.</param>
		/// <param name="parameters">The parameters instance.</param>
		public CompareTask(qkl model, wok parameters) : base(model, parameters)
		{
			this.comparison = IocContainerExtentions.Resolve<ISchemaComparison>(IocContainerExtentions.Resolve<IComparisonService>(parameters.VoE(), new object[0]).Container, new object[0]);
			// The options are cloned so that the change below applies to this comparison only and
			// not to the model's shared schema comparison options.
			this.comparison.Options = (IOptionGroup)((ICloneable)model.Options.SchemaComparisonOptions).Clone();
			this.comparison.UpdateStatusBar = false;
			this.comparison.Options.SetValue("IgnoreObjectTypeFilter", true);
		}

		/// <summary>
		/// Releases the comparison.
		/// </summary>
		/// <param name="disposing">Disposing flag.</param>
		protected override void Dispose(bool disposing)
		{
			this.comparison.Dispose();
		}

		/// <summary>
		/// Performs the task in backgound thread.
		/// </summary>
		/// <param name="cancellationToken">Cancellation token.</param>
		/// <returns>Synchronization task.</returns>
		protected override Task ExecuteAsync(CancellationToken cancellationToken)
		{
			// The comparison runs on a thread pool thread so the UI thread is not blocked; Result
			// is only set when it completes without throwing.
			return Task.Run(() =>
			{
				this.Result = this.Ybv(this.LeftObjects, this.RightObjects, cancellationToken);
			});
		}

		/// <summary>
		/// Creates dictionaries of objects by object type as key from two enumerables of <see cref="T:Devart.SytaTor.IDbObject" />.
		/// </summary>
		/// <param name="left">Enumerable of <see cref="T:Devart.SytaTor.IDbObject" />, from which dictionary left will be created.</param>
		/// <param name="right">Enumerable of <see cref="T:Devart.SytaTor.IDbObject" />, from which dictionary right will be created.</param>
		/// <param name="dbscLeft">Dictionary of left objects.</param>
		/// <param name="dicRight">Dictionary of right objects.</param>
		/// <param name="supportedObjectTypes">Object types that are allowed.</param>
		private static void SplitByObjectType(IEnumerable<IDbObject> left, IEnumerable<IDbObject> right, IDictionary<string, IList<IDbObject>> dbscLeft, IDictionary<string, IList<IDbObject>> dicRight, string[] supportedObjectTypes)
		{
			// Every object in both inputs is validated before either dictionary is filled, so an
			// unsupported type throws NotSupportedException and leaves both dictionaries
			// unchanged.
			List<string> list = new List<string>(supportedObjectTypes);
			foreach (IEnumerable<IDbObject> enumerable in new IEnumerable<IDbObject>[]
			{
				left,
				right
			})
			{
				// A null input is treated as empty here and skipped below.
				foreach (IDbObject dbObject in enumerable ?? Enumerable.Empty<IDbObject>())
				{
					if (!list.Contains(dbObject.ObjectType))
					{
						throw new NotSupportedException();
					}
				}
			}
			if (left != null)
			{
				foreach (IDbObject dbObject2 in left)
				{
					// Each object type gets a list in both dictionaries even when it appears on
					// only one side, so callers can index either dictionary by any type present.
					// For example, a left table and a right view give both dictionaries the keys
					// for table and view, with one list empty in each.
					if (!dbscLeft.ContainsKey(dbObject2.ObjectType))
					{
						dbscLeft.Add(dbObject2.ObjectType, new List<IDbObject>());
					}
					if (!dicRight.ContainsKey(dbObject2.ObjectType))
					{
						dicRight.Add(dbObject2.ObjectType, new List<IDbObject>());
					}
					dbscLeft[dbObject2.ObjectType].Add(dbObject2);
				}
			}
			if (right != null)
			{
				foreach (IDbObject dbObject3 in right)
				{
					if (!dbscLeft.ContainsKey(dbObject3.ObjectType))
					{
						dbscLeft.Add(dbObject3.ObjectType, new List<IDbObject>());
					}
					if (!dicRight.ContainsKey(dbObject3.ObjectType))
					{
						dicRight.Add(dbObject3.ObjectType, new List<IDbObject>());
					}
					dicRight[dbObject3.ObjectType].Add(dbObject3);
				}
			}
		}
	}
}
