using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.SytaTor.UI.ProgressControl;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// A progress panel: its title, one row a step (the presenter's TaskViewModel rows: description, state, position and
	/// message) and a Cancel button, which turns into OK once the run ended with errors to read.
	/// </summary>
	public class ProgressControl : UserControl
	{
		private readonly Label titleLabel = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 24, Name = "lbTitle" };
		private readonly ListView tasksView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None, Name = "lvTasks" };
		private readonly Button cancelButton = new Button { Text = "Cancel", Name = "btnCancel" };
		private readonly Button okButton = new Button { Text = "OK", Name = "btnOk", Visible = false };
		/// <summary>
		/// Each state's own name, the first declared for its value (the names after it alias it, and ToString may give any of
		/// them).
		/// </summary>
		private static readonly Dictionary<TaskState, string> stateNames = typeof(TaskState).GetFields(BindingFlags.Public | BindingFlags.Static)
			.GroupBy(field => (TaskState)field.GetValue(null)).ToDictionary(group => group.Key, group => group.First().Name);
		private IProgressControlPresenter presenter;
		private int updateCount;

		public ProgressControl()
		{
			Dock = DockStyle.Fill;
			tasksView.Columns.Add("Task", 250);
			tasksView.Columns.Add("State", 80);
			tasksView.Columns.Add("Progress", 300);
			FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.Add(cancelButton);
			buttons.Controls.Add(okButton);
			Controls.Add(tasksView);
			Controls.Add(buttons);
			Controls.Add(titleLabel);
			cancelButton.Click += (sender, e) => presenter?.Cancel();
			okButton.Click += (sender, e) => OkClick?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler OkClick;

		public IProgressControlPresenter Presenter
		{
			get { return presenter; }
			set
			{
				if (presenter?.DataSource != null)
					presenter.DataSource.ListChanged -= DataSource_ListChanged;
				presenter = value;
				if (presenter?.DataSource != null)
					presenter.DataSource.ListChanged += DataSource_ListChanged;
				okButton.Visible = false;
				cancelButton.Visible = true;
				RefreshTasks();
			}
		}

		public string Title
		{
			get { return titleLabel.Text; }
			set { titleLabel.Text = value; }
		}

		public bool CancelEnabled
		{
			get { return cancelButton.Enabled; }
			set { cancelButton.Enabled = value; }
		}

		public bool CancelVisible
		{
			get { return cancelButton.Visible; }
			set { cancelButton.Visible = value; }
		}

		/// <summary>
		/// The steps as shown: description, state and message (or position) of each.
		/// </summary>
		public string[][] Rows
		{
			get { return tasksView.Items.Cast<ListViewItem>().Select(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text).ToArray()).ToArray(); }
		}

		public void BeginUpdate()
		{
			updateCount++;
		}

		public void EndUpdate()
		{
			if (updateCount > 0 && --updateCount == 0)
				RefreshTasks();
		}

		/// <summary>
		/// The run ended with errors: OK takes Cancel's place and closes the panel.
		/// </summary>
		public void SetOkVisible()
		{
			cancelButton.Visible = false;
			okButton.Visible = true;
			RefreshTasks();
		}

		private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (updateCount == 0)
				RefreshTasks();
		}

		private void RefreshTasks()
		{
			if (InvokeRequired && IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(RefreshTasks));
				return;
			}
			tasksView.BeginUpdate();
			tasksView.Items.Clear();
			if (presenter?.DataSource != null)
			{
				foreach (TaskViewModel task in presenter.DataSource.OfType<TaskViewModel>())
				{
					// A done step is complete; the state reads by its own name.
					int position = task.Status == TaskState.Done ? task.Maximum : task.Position;
					string progress = !string.IsNullOrEmpty(task.ProgressDescription) ? task.ProgressDescription : task.Maximum > task.Minimum ? string.Format("{0}%", 100 * (position - task.Minimum) / (task.Maximum - task.Minimum)) : string.Empty;
					tasksView.Items.Add(new ListViewItem(new[] { task.Description, stateNames[task.Status], progress }));
				}
			}
			tasksView.EndUpdate();
		}

		/// <summary>
		/// The least top the control takes in its parent (it stays below what is shown above it).
		/// </summary>
		public int MinTop { get; set; }

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, Math.Max(y, MinTop), width, height, specified);
		}

		private readonly System.Diagnostics.Stopwatch elapsed = new System.Diagnostics.Stopwatch();
		private readonly Label elapsedLabel = new Label { Dock = DockStyle.Bottom, Height = 18, Name = "lbElapsed", Visible = false };
		private readonly ProgressBar overallProgress = new ProgressBar { Dock = DockStyle.Bottom, Height = 16, Name = "pbOverall", Visible = false };
		private Timer elapsedTimer;

		/// <summary>
		/// Whether the time the run has taken shows under the steps.
		/// </summary>
		public bool ElapsedEnabled
		{
			get { return elapsedLabel.Visible; }
			set
			{
				AddBottomControls();
				elapsedLabel.Visible = value;
			}
		}

		/// <summary>
		/// Whether a bar shows the progress of the whole run.
		/// </summary>
		public bool ShowOverallProgress
		{
			get { return overallProgress.Visible; }
			set
			{
				AddBottomControls();
				overallProgress.Visible = value;
			}
		}

		public TimeSpan Elapsed
		{
			get { return elapsed.Elapsed; }
		}

		/// <summary>
		/// The run starts: the time starts from naught and the bar from empty.
		/// </summary>
		public void OnReady()
		{
			overallProgress.Value = overallProgress.Minimum;
			elapsed.Restart();
			if (elapsedTimer == null)
			{
				elapsedTimer = new Timer { Interval = 1000 };
				elapsedTimer.Tick += (sender, e) => ShowElapsed();
			}
			elapsedTimer.Start();
			ShowElapsed();
		}

		public void Stop()
		{
			elapsed.Stop();
			elapsedTimer?.Stop();
			ShowElapsed();
		}

		public void Pause()
		{
			elapsed.Stop();
			elapsedTimer?.Stop();
		}

		public void Resume()
		{
			elapsed.Start();
			elapsedTimer?.Start();
		}

		public void SetHeight(int height)
		{
			Height = height;
		}

		/// <summary>
		/// The bar of the whole run at position between minimum and maximum.
		/// </summary>
		public void UpdateProgressBar(int minimum, int maximum, int position)
		{
			if (InvokeRequired && IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(() => UpdateProgressBar(minimum, maximum, position)));
				return;
			}
			overallProgress.Minimum = minimum;
			overallProgress.Maximum = Math.Max(minimum, maximum);
			overallProgress.Value = Math.Min(overallProgress.Maximum, Math.Max(minimum, position));
		}

		private void AddBottomControls()
		{
			if (overallProgress.Parent != null)
				return;
			Controls.Add(overallProgress);
			Controls.Add(elapsedLabel);
			overallProgress.BringToFront();
			elapsedLabel.BringToFront();
			tasksView.BringToFront();
		}

		private void ShowElapsed()
		{
			if (InvokeRequired && IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(ShowElapsed));
				return;
			}
			elapsedLabel.Text = elapsed.Elapsed.ToString(@"hh\:mm\:ss");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				elapsedTimer?.Dispose();
			base.Dispose(disposing);
		}
	}
}
