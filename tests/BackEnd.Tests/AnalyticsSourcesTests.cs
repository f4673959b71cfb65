using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Studio.Events;
using Devart.SytaTor.Shell.Analytics;
using ErrorList;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The studio shell's analytics sources: what each sends to the analytics service.
	/// </summary>
	public class AnalyticsSourcesTests
	{
		private sealed class Recorder : IAnalyticsService
		{
			public readonly List<KeyValuePair<string, object>> Events = new List<KeyValuePair<string, object>>();

			public void Track (string eventName, object properties = null)
			{
				Events.Add(new KeyValuePair<string, object>(eventName, properties));
			}

			public void TrackFeature (string featureName)
			{
			}

			public void TrackInternalError (Exception exception, object properties = null)
			{
			}
		}

		private sealed class Styles : IVisualStyleService
		{
			public event EventHandler StyleChanged;

			public VisualStyle Style { get; set; }

			public bool IsDark
			{
				get { return Style == VisualStyle.Dark; }
			}

			public Color GetColor (SkinColors skinColor)
			{
				return Color.Empty;
			}

			public void Change (VisualStyle style, object sender)
			{
				Style = style;
				StyleChanged?.Invoke(sender, EventArgs.Empty);
			}
		}

		private sealed class Windows : IWindowService
		{
			public event WindowEventHandler WindowActivated;

			public IDocumentWindow ActiveDocumentWindow
			{
				get { return null; }
			}

			public IWindow ActiveWindow
			{
				get { return null; }
			}

			public System.Collections.Generic.IEnumerator<IWindow> GetEnumerator ()
			{
				yield break;
			}

			public IDocumentWindow CreateDocumentWindow (IDocument document)
			{
				return null;
			}

			public IWin32Window DialogOwner
			{
				get { return null; }
			}

			public IToolWindow FindToolWindow (Guid id)
			{
				return null;
			}

			public void Activate (IWindow window)
			{
				WindowActivated?.Invoke(window);
			}
		}

		private sealed class ToolWindow : IToolWindow
		{
			public ToolWindow (string name)
			{
				HostedControl = new Control { Name = name };
			}

			public Control HostedControl { get; }
			public event EventHandler Closed { add { } remove { } }
			public string Caption { get { return HostedControl.Name; } set { } }
			public bool Visible { get { return true; } }
			public void Show () { }
			public void ShowNoActivate () { }
			public void Activate () { }
			public void Close () { }
		}

		private static object Property (object properties, string name)
		{
			return properties.GetType().GetProperty(name).GetValue(properties);
		}

		[Fact]
		public void SourcesTrackSkinsToolWindowsAndToolbarButtons ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				Recorder recorder = new Recorder();
				Styles styles = new Styles();
				Windows windows = new Windows();
				ServiceManager.Container.RegisterInstance<IAnalyticsService>(recorder);
				ServiceManager.Container.RegisterInstance<IVisualStyleService>(styles);
				ServiceManager.Container.RegisterInstance<IWindowService>(windows);
				SkinChangeAnalytics skins = new SkinChangeAnalytics();
				ToolWindowAnalytics toolWindows = new ToolWindowAnalytics();
				CommandBarItemClickAnalytics clicks = new CommandBarItemClickAnalytics();
				skins.Start();
				toolWindows.Start();
				clicks.Start();

				styles.Change(VisualStyle.Dark, styles);
				// Only the service itself reports a skin.
				styles.Change(VisualStyle.Blue, this);

				ToolWindow errorList = new ToolWindow("ErrorListControl"), output = new ToolWindow("OutputControl");
				windows.Activate(errorList);
				windows.Activate(output);
				windows.Activate(errorList);

				CommandInfo command = new CommandInfo { Name = "Execute", Group = "Standard", Category = "Query" };
				CompositePresentationEvent<CommandBarItemClickEventArgs> click = ServiceManager.Events.GetEvent<CommandBarItemClickEvent>();
				click.Publish(new CommandBarItemClickEventArgs(new CommandBarInfo { Type = CommandBarType.ToolStrip, Name = "Standard" }, new CommandBarControlInfo { Type = CommandBarControlType.Button, Caption = "Execute", Command = command }));
				click.Publish(new CommandBarItemClickEventArgs(new CommandBarInfo { Type = CommandBarType.Menu, Name = "MainMenu" }, new CommandBarControlInfo { Type = CommandBarControlType.Button, Caption = "Execute", Command = command }));

				skins.Stop();
				toolWindows.Stop();
				clicks.Stop();
				styles.Change(VisualStyle.Light, styles);

				Assert.Equal("Dark", Property(recorder.Events.Single(e => e.Key == "Skin.Changed").Value, "Theme"));
				object clicked = recorder.Events.Single(e => e.Key == "CommandBarItemClick").Value;
				Assert.Equal("Standard", Property(clicked, "Name"));
				Assert.Equal("Execute", Property(clicked, "CommandName"));
				Dictionary<string, int> activations = recorder.Events.Where(e => e.Key == "ToolWindow").ToDictionary(e => (string)Property(e.Value, "ToolWindowName"), e => (int)Property(e.Value, "CountActivation"));
				Assert.Equal(2, activations["ErrorListControl"]);
				Assert.Equal(1, activations["OutputControl"]);
			}
		}
	}
}
