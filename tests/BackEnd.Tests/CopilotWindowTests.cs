using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The assistant's window as the shell joins 003's module: its command shows it, on the sign-in page.
	/// </summary>
	public class CopilotWindowTests
	{
		[Fact]
		public void WindowCommandShowsTheAssistantOnItsSignInPage ()
		{
			System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(Posted);
			// A control made on the thread would otherwise put a Windows Forms context in place of the test's.
			WindowsFormsSynchronizationContext.AutoInstall = false;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					ServiceManager.Container.RegisterInstance<IImageRepository>(new BlankImageRepository());
					ICommand command = ServiceManager.Commands.FindCommand("Window", "AiAssistant");
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));
					Pump(300);
					Control host = (Control)ServiceManager.Windows.FindToolWindow(ToolWindows.AiAssistant).HostedControl;
					Assert.True(host.FindForm().Visible);
					Assert.IsType<Devart.SytaTor.Copilot.View.MySqlCopilotToolWindow>(host);
					Assert.True(Descendants(host).OfType<Devart.SytaTor.Copilot.View.Login.LoginControlDevX>().Single().Visible);
					host.FindForm().Close();
				}
			}
			finally
			{
				WindowsFormsSynchronizationContext.AutoInstall = true;
				System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
			}
		}

		/// <summary>
		/// What the window posts to the UI thread runs on the test's thread as it pumps.
		/// </summary>
		private sealed class PostedContext : System.Threading.SynchronizationContext
		{
			private readonly System.Collections.Concurrent.ConcurrentQueue<Action> posted = new System.Collections.Concurrent.ConcurrentQueue<Action>();

			public override void Post (System.Threading.SendOrPostCallback callback, object state)
			{
				posted.Enqueue(() => callback(state));
			}

			public void Run ()
			{
				Action action;
				while (posted.TryDequeue(out action))
					action();
			}
		}

		private static readonly PostedContext Posted = new PostedContext();

		private static IEnumerable<Control> Descendants (Control control)
		{
			foreach (Control child in control.Controls)
			{
				yield return child;
				foreach (Control descendant in Descendants(child))
					yield return descendant;
			}
		}

		private static void Pump (int milliseconds)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				Posted.Run();
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}
	}
}
