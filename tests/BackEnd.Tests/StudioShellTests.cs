using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;
using Devart.Shell.Studio;
using Devart.SytaTor.Core.Events.Shell.Events;
using Devart.SytaTor.Shell;
using Features;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The studio shell of 021 on the studio-host stand-in, built as a program would build it, behind the licence check.
	/// </summary>
	[Collection("Windows Forms")]
	public class StudioShellTests
	{
		/// <summary>
		/// The studio shell with the edition's features, as 001's MainShell turns them on; it closes its main window once it
		/// has run its startup action.
		/// </summary>
		private sealed class StudioProgramShell : SytaTorShell
		{
			public StudioProgramShell (string[] args)
				: base(new StudioInitParameters(new Product.ProductInfo()) { Arguments = args })
			{
			}

			public bool FirstIdleDone;

			protected override void InitializeFeatures (IFeaturesContainer features)
			{
				base.InitializeFeatures(features);
				FeatureRegistrar.RegisterFeatures(ProductInfo, features);
			}

			public override void Attach (IShellIntegration shellIntegration)
			{
				base.Attach(shellIntegration);
				ServiceManager.Events.GetEvent<AfterFirstIdleEvent>().Subscribe(shell =>
				{
					FirstIdleDone = shell == this;
					MainForm.Close();
				});
			}
		}

		[Fact]
		public void StudioShellOpensTheFilesNamedAndBlocksItsCommandsUntilALicenceIsReported ()
		{
			string file = Path.Combine(Path.GetTempPath(), "studio4-" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(file, "<root><item/></root>");
			try
			{
				ShellHost.SetLicence("Ent");
				// The program's main thread has the Windows Forms context the shell posts its startup action to; a test's
				// thread has the test framework's, which would run it on another thread.
				System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
				System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
				using (StudioProgramShell shell = new StudioProgramShell(new[] { file }))
				{
					try
					{
						shell.Start();
					}
					finally
					{
						System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
					}
					Assert.True(shell.FirstIdleDone);
					Assert.Equal(0, shell.ExitCode);

					// The file named on the command line is open in a window of its own.
					IDocument document = ServiceManager.Documents.FindDocument(file);
					Assert.NotNull(document);
					Assert.Equal("<root><item/></root>", ((ErrorList.TextDocument)document).Text);

					// The start is written to the General pane of the studio's output, nothing to another pane.
					ErrorList.OutputService output = Assert.IsType<ErrorList.OutputService>(ServiceManager.Output);
					Assert.StartsWith("Application started at ", output.GetPaneText("General"));
					Assert.Equal(string.Empty, output.GetPaneText("Find Results"));
					// A line written to be activated shows the Output window, which shows the lines written before it too.
					IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.Output);
					Assert.False(window.Visible);
					output.OutputString("Find Results", "found", true);
					Application.DoEvents();
					Assert.True(window.Visible);
					string shown = window.HostedControl.Controls.OfType<TextBox>().Single().Text;
					Assert.StartsWith("Application started at ", shown);
					Assert.EndsWith("found" + Environment.NewLine, shown);
					window.Close();
					Assert.IsType<ShortcutManager>(ServiceManager.Shortcuts);

					// The trial commands are there; every command is blocked until a licence is reported.
					Assert.NotNull(ServiceManager.Commands.FindCommand("ActivateProduct", "Standard"));
					ICommand dark = ServiceManager.Commands.FindCommand("Dark", "Standard");
					Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(dark, null));
					Assert.Equal(VisualStyle.Light, ServiceManager.VisualStyle.Style);

					ServiceManager.Events.GetEvent<LicenseInfoEvent>().Publish(new LicenseInfoEventArgs(true));
					dark = ServiceManager.Commands.FindCommand("Dark", "Standard");
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(dark, null));
					Assert.Equal(VisualStyle.Dark, ServiceManager.VisualStyle.Style);
					ServiceManager.Options.SetValue("Shell", "VisualStyle", VisualStyle.Light);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
