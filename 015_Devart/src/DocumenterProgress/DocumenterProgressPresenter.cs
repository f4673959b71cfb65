/*
 * Drives one ProgressControl that shows one of three kinds of progress in a shared BindingList:
 * loading reporters per connection, metadata bundles kept by document name, and a single
 * documentation run. Each Begin method clears the list, fills it with the new reporter's rows
 * between BeginUpdate and EndUpdate, and then attaches the control through the view initializer.
 * The control's Tag holds the document name last shown. Cancel, ShowProgressFor and RemoveDocument
 * compare a bundle's first row with the list to tell whether that bundle is the one on screen. The
 * OK button resets the list and publishes a StatusEvent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.UI.ProgressControl;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Repository;
using Devart.Shell;
using ControlBinding;
using Documenter.Events.General;
using DocumentGeneration;

namespace DocumenterProgress
{
	internal class DocumenterProgressPresenter : IProgressControlPresenter, IDisposable
	{
		/// <summary>
		/// Bundles stay here after they finish until removed, so a finished document's rows can be
		/// shown again; two documents with the same Name share one entry.
		/// </summary>
		private Dictionary<string, TaskProgress.TaskProgressReporter> activeBundles;
		private BindingList<TaskViewModel> dataSource;
		private IViewInitializer feedback;
		/// <summary>
		/// Current documentation run; CompleteDocumentation sets it back to null.
		/// </summary>
		private DocumentationProgress simpleProgress;
		/// <summary>
		/// Reporters from the last BeginConnections, index matching the connection array;
		/// ResetProgress drops them.
		/// </summary>
		private ProgressTasks.TaskProgressReporter[] commands;
		private IEventAggregator eventAggregator;
		private ProgressControl progressControl;

		public BindingList<TaskViewModel> DataSource
		{
			get
			{
				return dataSource;
			}
		}

		string IProgressControlPresenter.Title
		{
			get
			{
				return progressControl.Title;
			}
		}

		IBindingList IProgressControlPresenter.DataSource
		{
			get
			{
				return dataSource;
			}
		}

		public DocumenterProgressPresenter(IViewInitializer feedback, IEventAggregator eventAggregator)
		{
			this.feedback = feedback;
			this.eventAggregator = eventAggregator;
			dataSource = new BindingList<TaskViewModel>();

			progressControl = new ProgressControl()
			{
				Presenter = this,
			};

			this.activeBundles = new Dictionary<string, TaskProgress.TaskProgressReporter>();

			progressControl.OkClick += OkClicked;
		}

		void OkClicked(object sender, EventArgs e)
		{
			ResetProgress();
			// The list is cleared before StatusEvent is published, with this presenter as the
			// payload.
			eventAggregator.GetEvent<StatusEvent>().Publish(this);
		}

		internal ProgressControl GetProgressControl()
		{
			return progressControl;
		}

		public void Dispose()
		{
			// Running reporters are cancelled first, because CancelAllProgress needs the control
			// and the bundles that are disposed and nulled below.
			CancelAllProgress();
			if (this.progressControl != null)
			{
				this.progressControl.Dispose();
				this.progressControl = null;
			}
			if (this.activeBundles != null)
			{
				foreach (var activeBundle in activeBundles.Values)
				{
					if (activeBundle != null)
					{
						activeBundle.Dispose();
					}
				}
				this.activeBundles = null;
			}
		}

		public bool ContainsProgressFor(DocModel doc)
		{
			return this.activeBundles.ContainsKey(doc.Name);
		}

		public bool IsVisible
		{
			get
			{
				return feedback.IsContentVisible();
			}
		}

		public void ShowProgressFor(DocModel doc)
		{
			TaskProgress.TaskProgressReporter progressBundle;
			if (activeBundles.TryGetValue(doc.Name, out progressBundle))
			{
				// If the bundle's first row is already listed, its rows are on screen and only
				// reattaching is needed; otherwise the list is swapped to its rows.
				if (dataSource.Contains(progressBundle.GetTasks().FirstOrDefault()))
					feedback.AttachTo(progressControl);
				else
				{
					progressControl.BeginUpdate();
					try
					{
						progressControl.Tag = doc.Name;
						// The cancel button stays enabled only if this bundle was not already
						// cancelled.
						progressControl.CancelEnabled = !progressBundle.CancellationToken.IsCancellationRequested;
						dataSource.Clear();
						ListExtensions.AddRange(dataSource, progressBundle.GetTasks());
						feedback.AttachTo(progressControl);
					}
					finally
					{
						progressControl.EndUpdate();
					}
				}
			}
			else
			{
				// Precondition: a bundle must exist for the name, so ContainsProgressFor should be
				// checked first.
				throw new InvalidOperationException();
			}
		}

		public void CancelAllProgress()
		{
			// Unlike Cancel, this stops every bundle, not only the one on screen.
			progressControl.CancelEnabled = false;
			foreach (KeyValuePair<string, TaskProgress.TaskProgressReporter> current in activeBundles)
			{
				current.Value.CancelProgress();
			}
			if (simpleProgress != null)
			{
				simpleProgress.CancelProgress();
			}
			if (commands != null)
			{
				foreach (ProgressTasks.TaskProgressReporter current2 in this.commands)
				{
					current2.Cancel();
				}
			}
		}

		public void Skip()
		{
			throw new NotSupportedException();
		}

		public void Cancel()
		{
			// While any shown row is Processing, only the on-screen bundle is cancelled, along
			// with the documentation run and all connection reporters. Otherwise, if the shown
			// rows contain an Error, Cancel acts as a dismiss: it drops the bundle and clears the
			// view.
			if (dataSource.Any((TaskViewModel i) => i.Status == TaskState.Processing))
			{
				progressControl.CancelEnabled = false;
				if (activeBundles.Count > 0)
				{
					// Tag holds the name of the last shown document; its bundle is cancelled only
					// while it exists and its rows are on screen.
					string shownKey = progressControl.Tag as string;
					TaskProgress.TaskProgressReporter shownBundle;
					if (shownKey != null && activeBundles.TryGetValue(shownKey, out shownBundle)
						&& dataSource.Contains(shownBundle.GetTasks().FirstOrDefault()))
						shownBundle.CancelProgress();
				}
				if (simpleProgress != null)
				{
					simpleProgress.CancelProgress();
				}
				if (commands != null)
				{
					foreach (ProgressTasks.TaskProgressReporter current in this.commands)
					{
						current.Cancel();
					}
				}
			}
			else if (HasRunningTask(progressControl.Tag as string))
			{
				// Tag can be null here, because HasRunningTask with a null key checks the shown
				// list; in that case there is nothing to remove.
				if (progressControl.Tag is string)
					activeBundles.Remove((string)progressControl.Tag);
				progressControl.BeginUpdate();
				try
				{
					dataSource.Clear();
					feedback.Initialize();
				}
				finally
				{
					progressControl.EndUpdate();
				}
			}
		}

		public void Hide()
		{
			if (progressControl.Parent != null)
			{
				progressControl.Visible = false;
			}
		}

		public bool HasRunningTask(string key = null)
		{
			// Returns true when an Error row exists. Example: a null key scans the shown list, a
			// known key scans that bundle's rows, and an unknown key gives false.
			if (key == null)
			{
				for (int i = 0; i < dataSource.Count; i++)
				{
					if (dataSource[i].Status == TaskState.Error)
						return true;
				}
			}
			else
			{
				TaskProgress.TaskProgressReporter bundle;
				if (this.activeBundles.TryGetValue(key, out bundle))
				{
					foreach (var task in bundle.GetTasks())
					{
						if (task.Status == TaskState.Error)
							return true;
					}
				}
			}
			return false;
		}

		public bool IsEmpty()
		{
			return activeBundles.Count == 0;
		}

		/// <summary>
		/// Whether a task shown is still waiting or running.
		/// </summary>
		public bool IsBusy()
		{
			// Only the rows currently in the list are checked, not hidden bundles.
			return dataSource.Any(task => task.Status == TaskState.Waiting || task.Status == TaskState.Active);
		}

		internal IProgress[] BeginConnections(IDataConnection[] connections)
		{
			commands = new ProgressTasks.TaskProgressReporter[connections.Length];

			// Loading cannot be cancelled from the control, so the button is hidden.
			progressControl.CancelVisible = false;
			progressControl.Title = DocumenterSR.Loading;

			progressControl.BeginUpdate();

			try
			{
				dataSource.Clear();
				for (int i = 0; i < connections.Length; i++)
				{
					var command = new ProgressTasks.TaskProgressReporter(connections[i].Name);
					dataSource.Add(command.GetTaskViewModel());
					commands[i] = command;
				}
			}
			finally
			{
				progressControl.EndUpdate();
			}

			feedback.AttachTo(progressControl);

			return commands;
		}

		internal IProgress BeginMetadataProgress(DocModel doc)
		{
			// A bundle with an error row for this name is dropped. A bundle without one stays, and
			// then Dictionary.Add below throws for the duplicate name.
			if (HasRunningTask(doc.Name))
				activeBundles.Remove(doc.Name);

			progressControl.CancelVisible = true;
			progressControl.CancelEnabled = true;
			progressControl.Title = DocumenterSR.RetrievingMetadata;
			progressControl.Tag = doc.Name;

			progressControl.BeginUpdate();
			TaskProgress.TaskProgressReporter bundle;
			try
			{
				dataSource.Clear();
				bundle = new TaskProgress.TaskProgressReporter(doc.Name);
				for (int i = 0; i < bundle.GetTasks().Length; i++)
				{
					dataSource.Add(bundle.GetTasks()[i]);
				}
				activeBundles.Add(doc.Name, bundle);
			}
			finally
			{
				progressControl.EndUpdate();
			}

			feedback.AttachTo(progressControl);

			return bundle;
		}

		internal IProgress BeginDocumentation(IEnumerable<IDocModel> docs)
		{
			progressControl.CancelVisible = true;
			progressControl.CancelEnabled = true;
			progressControl.Title = DocumenterSR.Generating;

			progressControl.BeginUpdate();
			DocumentationProgress simpleProgress;
			try
			{
				dataSource.Clear();
				simpleProgress = new DocumentationProgress(docs);
				for (int i = 0; i < simpleProgress.GetTasks().Length; i++)
				{
					dataSource.Add(simpleProgress.GetTasks()[i]);
				}
				// The field is set only after the rows are listed; Cancel and CancelAllProgress
				// reach the run through it.
				this.simpleProgress = simpleProgress;
			}
			finally
			{
				progressControl.EndUpdate();
			}

			feedback.AttachTo(progressControl);

			return simpleProgress;
		}

		internal void ResetProgress()
		{
			progressControl.BeginUpdate();

			try
			{
				dataSource.Clear();
				feedback.Initialize();
				// Only the list and the connection reporters are cleared; bundles and the
				// documentation run are kept.
				commands = null;
			}
			finally
			{
				progressControl.EndUpdate();
			}
		}

		internal void RemoveDocument(DocModel doc)
		{
			// With a single bundle the view resets whatever is shown. With more bundles the
			// document must have one, or the indexer throws, and the view resets only when the
			// removed bundle's rows are on screen.
			if (activeBundles.Count == 1)
			{
				activeBundles.Remove(doc.Name);
				progressControl.BeginUpdate();
				try
				{
					dataSource.Clear();
					feedback.Initialize();
				}
				finally
				{
					progressControl.EndUpdate();
				}
			}
			else
			{
				var item = activeBundles[doc.Name].GetTasks().FirstOrDefault();
				activeBundles.Remove(doc.Name);
				if (dataSource.Contains(item))
				{
					dataSource.Clear();
					feedback.Initialize();
				}
			}
		}

		internal void CompleteDocumentation()
		{
			// Later Cancel calls then skip the finished run; the OK button lets the user dismiss
			// the list.
			simpleProgress = null;
			progressControl.CancelEnabled = true;
			progressControl.SetOkVisible();
		}
	}
}
