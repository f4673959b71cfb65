using System;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.Core.Events.Shell.Events;
using Devart.SytaTor.Shell;

namespace BackEnd.Tests
{
	/// <summary>
	/// Starts the studio as its start (Studio.exe) does, behind the licence check with the test's licence.
	/// </summary>
	internal static class StudioHost
	{
		/// <summary>
		/// Starts the studio as the program's studio start does (the program's own shell class: features, services,
		/// main window), behind the licence check with the test's edition (null = no licence: the start ends at the check);
		/// once the studio is idle, runs body on the main window's thread inside its message loop, then closes the main
		/// window. Exceptions of body are rethrown to the test.
		/// </summary>
		public static void Run (string edition, Action<SytaTorShell> body, params string[] args)
		{
			ShellHost.SetLicence(edition);
			Exception failure = null;
			bool ran = false;
			EventHandler idle = null;
			// Mono raises Idle for the loops of every thread: only the studio's own loop (this thread's) starts the body.
			System.Threading.Thread runner = System.Threading.Thread.CurrentThread;
			// A start whose main window never comes to an idle of this thread ends its loop after two minutes.
			Timer watchdog = new Timer { Interval = 120000 };
			watchdog.Tick += (sender, e) => Application.ExitThread();
			watchdog.Start();
			idle = (sender, e) =>
			{
				SytaTorShell shell = ServiceManager.Shell as SytaTorShell;
				if (shell?.MainForm == null || System.Threading.Thread.CurrentThread != runner)
					return;
				Application.Idle -= idle;
				watchdog.Dispose();
				// A start that never gets past its first idle closes after a minute rather than hang the run.
				Timer timeout = new Timer { Interval = 60000 };
				bool quitting = false;
				// The dialogs still open go first, so that a body waiting on a modal one goes on and fails; the main
				// window goes once no other window is left (a dialog may first answer its closing with a message).
				timeout.Tick += (s, a) =>
				{
					timeout.Interval = 2000;
					System.Collections.Generic.List<Form> others = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(System.Linq.Enumerable.OfType<Form>(Application.OpenForms), form => form != shell.MainForm && form.Visible && !form.InvokeRequired));
					foreach (Form form in System.Linq.Enumerable.Reverse(others))
						form.Close();
					// A main window whose close was refused (or failed) on the tick before ends the loop itself.
					if (others.Count == 0 && quitting)
						Application.ExitThread();
					else if (others.Count == 0)
					{
						quitting = true;
						Quit(shell);
					}
				};
				// A main window gone ends the loop (its close may have failed before the loop heard of it).
				shell.MainForm.Disposed += (s, a) =>
				{
					timeout.Dispose();
					if (Application.MessageLoop)
						Application.ExitThread();
				};
				timeout.Start();
				ServiceManager.Events.GetEvent<AfterFirstIdleEvent>().Subscribe(started =>
				{
					ran = true;
					// A body that runs gets five minutes before its windows go: on a loaded machine a long body outlasts one.
					timeout.Interval = 300000;
					try
					{
						body(shell);
					}
					catch (Exception exception)
					{
						failure = exception;
					}
					finally
					{
						// Once the body is done, what its quit leaves goes within seconds, as before it ran.
						timeout.Interval = 2000;
						Quit(shell);
					}
				});
			};
			// Mono's Windows Forms context posts to the thread that made the process's first control (the program's main
			// thread, but in a test run any earlier test's thread): the test's thread gets a context of its own.
			System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(new ThreadContext());
			WindowsFormsSynchronizationContext.AutoInstall = false;
			Application.Idle += idle;
			try
			{
				if (edition == null)
					Startup.StudioProgram.Main(args);
				else
					Startup.StudioProgram.Run(args);
			}
			finally
			{
				Application.Idle -= idle;
				watchdog.Dispose();
				WindowsFormsSynchronizationContext.AutoInstall = true;
				System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
				Environment.ExitCode = 0;
			}
			if (failure != null)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
			if (!ran)
				throw new TimeoutException("The studio did not get to its first idle.");
		}

		/// <summary>
		/// Closes the main window, the documents left open first without saving them (quitting would ask for each changed one).
		/// </summary>
		private static void Quit (SytaTorShell shell)
		{
			ServiceManager.Documents?.CloseDocuments(System.Linq.Enumerable.ToList(ServiceManager.Documents), SaveOptions.NoSave);
			shell.MainForm.Close();
		}

		/// <summary>Clicks the middle of a grid's cell with the mouse, as a user does (xdotool).</summary>
		public static void Click (DataGridViewCell cell)
		{
			System.Drawing.Rectangle bounds = cell.DataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
			System.Drawing.Point at = cell.DataGridView.PointToScreen(new System.Drawing.Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
			System.Diagnostics.Process.Start("xdotool", "mousemove --sync " + at.X + " " + at.Y + " click 1").WaitForExit();
		}

		/// <summary>
		/// Waits in the body for a task it started, as the studio's message loop would: what the task posts to the main
		/// window's thread runs meanwhile. A task not done within a minute fails the test.
		/// </summary>
		public static void Wait (System.Threading.Tasks.Task task)
		{
			DateTime until = DateTime.Now.AddMinutes(1);
			while (!task.IsCompleted && DateTime.Now < until)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			}
			if (!task.IsCompleted)
				throw new TimeoutException("The task did not end within a minute.");
			task.GetAwaiter().GetResult();
		}

		public static T Wait<T> (System.Threading.Tasks.Task<T> task)
		{
			Wait((System.Threading.Tasks.Task)task);
			return task.Result;
		}
	}
}
