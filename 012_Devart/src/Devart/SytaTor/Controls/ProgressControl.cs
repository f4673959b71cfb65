using System;
using System.ComponentModel;
using System.Linq;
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
					string progress = !string.IsNullOrEmpty(task.ProgressDescription) ? task.ProgressDescription : task.Maximum > task.Minimum ? string.Format("{0}%", 100 * (task.Position - task.Minimum) / (task.Maximum - task.Minimum)) : string.Empty;
					tasksView.Items.Add(new ListViewItem(new[] { task.Description, task.Status.ToString(), progress }));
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

		/// <summary>
		/// Whether the title tells how long the run has taken.
		/// </summary>
		public bool ElapsedEnabled { get; set; }

		/// <summary>
		/// Whether a row for the whole run comes before the steps' rows (kept; the steps' rows are shown).
		/// </summary>
		public bool ShowOverallProgress { get; set; }

		/// <summary>
		/// The time the run has taken, while ElapsedEnabled.
		/// </summary>
		public TimeSpan Elapsed
		{
			get { return elapsed.Elapsed; }
		}

		/// <summary>
		/// The presenter is set: the run starts (its time with it) and Cancel is offered.
		/// </summary>
		public void OnReady()
		{
			okButton.Visible = false;
			cancelButton.Visible = true;
			if (ElapsedEnabled)
				elapsed.Restart();
			RefreshTasks();
		}

		public void SetHeight(int height)
		{
			Height = height;
		}

		/// <summary>
		/// The run waits for the user (a question asked): its time stops.
		/// </summary>
		public void Pause()
		{
			elapsed.Stop();
		}

		public void Resume()
		{
			if (ElapsedEnabled)
				elapsed.Start();
		}

		/// <summary>
		/// The run is over.
		/// </summary>
		public void Stop()
		{
			elapsed.Stop();
			RefreshTasks();
		}

		/// <summary>
		/// How far the whole run is, between minimum and maximum (OverallProgress, in percent).
		/// </summary>
		public void UpdateProgressBar(int minimum, int maximum, int position)
		{
			if (InvokeRequired && IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(() => UpdateProgressBar(minimum, maximum, position)));
				return;
			}
			OverallProgress = maximum > minimum ? 100 * (Math.Max(minimum, Math.Min(maximum, position)) - minimum) / (maximum - minimum) : 0;
		}

		/// <summary>
		/// The whole run's progress in percent, as UpdateProgressBar last set it.
		/// </summary>
		public int OverallProgress { get; private set; }
	}
}
