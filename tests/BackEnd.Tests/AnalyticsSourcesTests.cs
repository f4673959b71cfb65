/*
 * Records what three analytics sources send while the test drives the shell. A recorder replaces
 * the analytics service, and the style is set to Light before the sources start and to Dark after.
 * Two tool windows are shown and activated, and two command bar clicks are published. The sources
 * stop before the style is restored, and then the recorded events are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
		/// <summary>
		/// Keeps each Track call's name and properties in order; feature and internal-error calls
		/// are dropped.
		/// </summary>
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

		/// <summary>
		/// Chooses the visual style as Tools' style commands do.
		/// </summary>
		private static void Choose (VisualStyle style)
		{
			ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand(style.ToString(), "Standard"), null);
		}

		/// <summary>
		/// Reads a public property of the event's properties object by name; a missing name or a
		/// null object ends in NullReferenceException.
		/// </summary>
		private static object Property (object properties, string name)
		{
			return properties.GetType().GetProperty(name).GetValue(properties);
		}

		[Fact]
		public void SourcesTrackSkinsToolWindowsAndToolbarButtons ()
		{
			StudioHost.Run("Ent", shell =>
			{
				Recorder recorder = new Recorder();
				ServiceManager.Container.RegisterInstance<IAnalyticsService>(recorder);
				VisualStyle before = ServiceManager.GetService<IVisualStyleService>().Style;
				// Set before the sources start, so the switch to Dark is the one Skin.Changed
				// event that Single expects.
				Choose(VisualStyle.Light);
				SkinChangeAnalytics skins = new SkinChangeAnalytics();
				ToolWindowAnalytics toolWindows = new ToolWindowAnalytics();
				CommandBarItemClickAnalytics clicks = new CommandBarItemClickAnalytics();
				skins.Start();
				toolWindows.Start();
				clicks.Start();

				Choose(VisualStyle.Dark);
				IToolWindow errorList = ServiceManager.Windows.FindToolWindow(ToolWindows.ErrorList), output = ServiceManager.Windows.FindToolWindow(ToolWindows.Output);
				// Showing a window activates it.
				errorList.Show();
				output.Show();
				// The error list is expected with 2 activations: one from its Show and one from
				// this Activate.
				errorList.Activate();

				CommandInfo command = new CommandInfo { Name = "Execute", Group = "Standard", Category = "Query" };
				CompositePresentationEvent<CommandBarItemClickEventArgs> click = ServiceManager.Events.GetEvent<CommandBarItemClickEvent>();
				click.Publish(new CommandBarItemClickEventArgs(new CommandBarInfo { Type = CommandBarType.ToolStrip, Name = "Standard" }, new CommandBarControlInfo { Type = CommandBarControlType.Button, Caption = "Execute", Command = command }));
				// Only one CommandBarItemClick is expected, named Standard, so of these two clicks
				// only the toolstrip's is recorded.
				click.Publish(new CommandBarItemClickEventArgs(new CommandBarInfo { Type = CommandBarType.Menu, Name = "MainMenu" }, new CommandBarControlInfo { Type = CommandBarControlType.Button, Caption = "Execute", Command = command }));

				// Stopped before the style is restored, so restoring it adds no event.
				skins.Stop();
				toolWindows.Stop();
				clicks.Stop();
				Choose(before);

				Assert.Equal("Dark", Property(recorder.Events.Single(e => e.Key == "Skin.Changed").Value, "Theme"));
				object clicked = recorder.Events.Single(e => e.Key == "CommandBarItemClick").Value;
				Assert.Equal("Standard", Property(clicked, "Name"));
				Assert.Equal("Execute", Property(clicked, "CommandName"));
				// ToDictionary throws on a repeated window name, so each tracked window must come
				// in a single event.
				Dictionary<string, int> activations = recorder.Events.Where(e => e.Key == "ToolWindow").ToDictionary(e => (string)Property(e.Value, "ToolWindowName"), e => (int)Property(e.Value, "CountActivation"));
				// The output window's control has no name: it is not tracked.
				Assert.Equal(new Dictionary<string, int> { { errorList.HostedControl.Name, 2 } }, activations);
			});
		}
	}
}
