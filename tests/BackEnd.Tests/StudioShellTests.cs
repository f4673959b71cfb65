using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Common.Document;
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

			/// <summary>
			/// A start that never gets to its first idle closes the window after half a minute rather than hang the run.
			/// </summary>
			protected override void OnStarted ()
			{
				base.OnStarted();
				Timer timer = new Timer { Interval = 30000 };
				timer.Tick += (sender, e) => MainForm.Close();
				MainForm.Disposed += (sender, e) => timer.Dispose();
				timer.Start();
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

		/// <summary>
		/// Runs the shell on the test's thread as the program's main thread runs it. The program's main thread has the Windows
		/// Forms context the shell posts its startup action to; a test's thread has the test framework's, which would run it
		/// on another thread. Mono's Windows Forms context posts to the thread that made the process's first control (the
		/// program's main thread, but in a test run any earlier test's thread), so the test's thread gets a context of its own
		/// that controls made leave in place.
		/// </summary>
		private static void Start (StudioProgramShell shell)
		{
			System.Threading.SynchronizationContext previous = System.Threading.SynchronizationContext.Current;
			System.Threading.SynchronizationContext.SetSynchronizationContext(new ThreadContext());
			WindowsFormsSynchronizationContext.AutoInstall = false;
			try
			{
				shell.Start();
			}
			finally
			{
				WindowsFormsSynchronizationContext.AutoInstall = true;
				System.Threading.SynchronizationContext.SetSynchronizationContext(previous);
			}
		}

		private sealed class Project : IProject
		{
			public string ProjectPath { get; set; }

			public bool IsNew { get; set; }
		}

		/// <summary>
		/// A project workspace that opens the files named .proj as projects.
		/// </summary>
		private sealed class Workspace : IProjectWorkspace, IProjectCollection
		{
			public readonly List<IProject> Open = new List<IProject>();

			public IProjectCollection Projects
			{
				get { return this; }
			}

			public IProject this[string moniker]
			{
				get { return Open.FirstOrDefault(p => p.ProjectPath == moniker); }
			}

			public IProject CreateProject (Guid projectType, string path, bool open)
			{
				return path.EndsWith(".proj") ? new Project { ProjectPath = path } : null;
			}

			public bool OpenProject (string projectFilePath)
			{
				IProject project = CreateProject(Guid.Empty, projectFilePath, true);
				return project != null && AddProject(project);
			}

			public bool IsProjectOpened (IProject project)
			{
				return Open.Contains(project);
			}

			public bool AddProject (IProject project)
			{
				Open.Add(project);
				return true;
			}

			public bool RemoveProject (IProject project)
			{
				if (project == null)
					Open.Clear();
				return project == null || Open.Remove(project);
			}

			public IEnumerator<IProject> GetEnumerator ()
			{
				return Open.GetEnumerator();
			}

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
			{
				return GetEnumerator();
			}
		}

		private sealed class Messages : IMessageService
		{
			public readonly List<string> Shown = new List<string>();

			public int ShowMessage (IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Shown.Add(text);
				return 0;
			}

			public void ShowError (IWin32Window owner, string text)
			{
				Shown.Add(text);
			}

			public string DefaultCaption
			{
				get { return "Test"; }
			}
		}

		[Fact]
		public void ProjectFilesOpenInTheWorkspaceAndAreNotOpenedAgainAsDocuments ()
		{
			string project = Path.Combine(Path.GetTempPath(), "studio4-" + Guid.NewGuid().ToString("N") + ".proj");
			File.WriteAllText(project, "<project/>");
			try
			{
				ShellHost.SetLicence("Ent");
				using (StudioProgramShell shell = new StudioProgramShell(new string[0]))
				{
					Start(shell);
					Workspace workspace = new Workspace();
					Messages messages = new Messages();
					ServiceManager.Container.RegisterInstance<IProjectService>(workspace);
					ServiceManager.Container.RegisterInstance<IMessageService>(messages);

					// A project file opens in the workspace, not as a document; a second open leaves it there once.
					Assert.True(shell.OpenFile(project, null));
					Assert.True(shell.OpenProject(project));
					Assert.Single(workspace.Open);
					Assert.Null(ServiceManager.Documents.FindDocument(project));

					// Opened as a project, the file is not opened in an editor: the user is told.
					Assert.Null(shell.OpenEditor(project, Guid.Empty, new DocumentData()));
					Assert.Equal(string.Format(ShellSR.FileOpenedAsProject, project), messages.Shown.Single());

					// Only one project is open at a time: another one closes the first; a file that is no project is refused.
					IProject other = new Project { ProjectPath = "other.proj" };
					Assert.True(shell.OpenProject(other));
					Assert.Equal(new[] { other }, workspace.Open);
					Assert.False(shell.OpenProject("notes.txt"));
					Assert.Equal(string.Format(ShellSR.FileCouldNotBeOpenedAsProject, "notes.txt"), messages.Shown.Last());
					Assert.Empty(workspace.Open);
				}
			}
			finally
			{
				File.Delete(project);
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
				using (StudioProgramShell shell = new StudioProgramShell(new[] { file }))
				{
					Start(shell);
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
					VisualStyle style = ServiceManager.VisualStyle.Style;
					VisualStyle other = style == VisualStyle.Dark ? VisualStyle.Light : VisualStyle.Dark;
					try
					{
						ICommand command = ServiceManager.Commands.FindCommand(other.ToString(), "Standard");
						Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(command, null));
						Assert.Equal(style, ServiceManager.VisualStyle.Style);

						ServiceManager.Events.GetEvent<LicenseInfoEvent>().Publish(new LicenseInfoEventArgs(true));
						command = ServiceManager.Commands.FindCommand(other.ToString(), "Standard");
						Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));
						Assert.Equal(other, ServiceManager.VisualStyle.Style);
					}
					finally
					{
						ServiceManager.Options.SetValue("Shell", "VisualStyle", style);
					}
					// Its window goes with the document (the main window's closing left it open).
					ServiceManager.Documents.CloseDocuments(new[] { document }, SaveOptions.NoSave);
				}
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
