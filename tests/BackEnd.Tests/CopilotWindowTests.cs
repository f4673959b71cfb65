using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.AiAssistant.StandIn;
using Devart.Shell;
using Devart.SytaTor.Copilot;
using Devart.SytaTor.Copilot.Data;
using Devart.SytaTor.Copilot.Services;
using DevExpress.XtraEditors;
using Devart.Shell.Core.Interfaces.Services.Command;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The assistant's window as the shell joins 003's module: its command shows it, on the sign-in page; signed in, a
	/// message sent from it is answered by the stand-in AI server.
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
		/// Signed in with the stand-in server, a message typed into the window and sent gets its streamed answer in the
		/// window's message list.
		/// </summary>
		[Fact]
		public void MessageTypedIntoTheWindowGetsItsAnswer ()
		{
			System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(Posted);
			WindowsFormsSynchronizationContext.AutoInstall = false;
			// An exception a window's message handler throws (here the message box's binding, when the chat page is made)
			// goes to Application.ThreadException; with no handler Mono prints it and calls Application.Exit, which closes
			// every form of the process, and closing one an earlier test left open on another thread never ends. The
			// handler prints it as Mono does, without the exit.
			System.Threading.ThreadExceptionEventHandler printed = (sender, e) => Console.WriteLine(e.Exception);
			Application.ThreadException += printed;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					ServiceManager.Shell = new CopilotEngineTests.ConfiguredShell(ServiceManager.Shell, Server.Url);
					ServiceManager.Container.RegisterInstance<IImageRepository>(new BlankImageRepository());
					// The studio shell (021) gives the editor's text styles and a visual style; here they are added as it would.
					ServiceManager.Options.RegisterOptionGroup(new EditorStylesOptionGroup());
					ServiceManager.Container.RegisterInstance<IVisualStyleService>(new LightStyle());
					ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Window", "AiAssistant"), null);
					Pump(300);
					Control host = (Control)ServiceManager.Windows.FindToolWindow(ToolWindows.AiAssistant).HostedControl;

					IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
					CopilotModel model = container.Resolve<CopilotModel>();
					Task<Devart.ComponentModel.Runtime.Result> signIn = SignInAsync(container, model);
					Assert.True(PumpUntil(() => signIn.IsCompleted));
					Assert.Equal(Devart.ComponentModel.Runtime.Severity.Success, signIn.Result.Severity);
					Pump(300);

					MemoEdit edMessage = Descendants(host).OfType<MemoEdit>().Single(e => e.Name == "edMessage");
					edMessage.Text = "How do I write a join?";
					Descendants(host).OfType<HtmlContentControl>().Single(c => c.Name == "typingBox").PerformElementClick("btnSend");
					DevExpress.XtraGrid.GridControl grid = Descendants(host).OfType<DevExpress.XtraGrid.GridControl>().Single(g => g.Name == "gridControl");
					Func<Devart.SytaTor.Copilot.ViewModel.Message.AiMessageViewModel> answer = () => ((IEnumerable<object>)grid.DataSource)
						.OfType<Devart.SytaTor.Copilot.ViewModel.Message.AiMessageViewModel>().FirstOrDefault(m => !m.IsLoading && !string.IsNullOrEmpty(m.Text));
					Assert.True(PumpUntil(() => answer() != null));
					Assert.Equal("You asked: \"How do I write a join?\".", answer().Text);
					host.FindForm().Close();
				}
			}
			finally
			{
				Application.ThreadException -= printed;
				WindowsFormsSynchronizationContext.AutoInstall = true;
				System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
			}
		}

		private static async Task<Devart.ComponentModel.Runtime.Result> SignInAsync (IIocContainer container, CopilotModel model)
		{
			LicenseStatusResult status = await CopilotService.CheckLicenseAsync(container, "LIC-WINDOW-1");
			Devart.ComponentModel.Runtime.Result result = await model.SignInAsync(new LicenseModel(status.Licenses.Single()), true);
			return result.Severity == Devart.ComponentModel.Runtime.Severity.Success ? await model.LoadAsync() : result;
		}

		private sealed class LightStyle : IVisualStyleService
		{
			public event EventHandler StyleChanged;

			public VisualStyle Style => VisualStyle.Light;

			public bool IsDark => false;

			public System.Drawing.Color GetColor (SkinColors skinColor)
			{
				return System.Drawing.SystemColors.Window;
			}
		}

		private static readonly AiAssistantServer Server = new AiAssistantServer().Start();

		private static bool PumpUntil (Func<bool> condition)
		{
			System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.ElapsedMilliseconds > 15000)
					return false;
				Posted.Run();
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
			return true;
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
