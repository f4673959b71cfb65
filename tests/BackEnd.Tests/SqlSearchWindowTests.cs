using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.SqlSearch;
using Devart.SytaTor.SqlSearch.Interfaces;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The SQL search window under the X display, behind the licence check with the "Search" feature turned on as the
	/// studio shell would: the FindObject command opens it and its controller refuses an empty search text. The studio's image and message services are stood in by the test.
	/// </summary>
	public class SqlSearchWindowTests
	{
		private const string Database = "backend_search_window";

		private sealed class BlankImages : IImageRepository
		{
			private readonly ImageList imageList = new ImageList();

			public Image GetImage (int index)
			{
				return null;
			}

			public int GetImageIndex (int index)
			{
				return -1;
			}

			public int GetImageIndex (int index, SkinColors colors)
			{
				return -1;
			}

			public Size ImageSize
			{
				get { return new Size(16, 16); }
			}

			public object ImageList
			{
				get { return imageList; }
			}
		}

		private sealed class RecordingMessages : IMessageService
		{
			public readonly List<string> Texts = new List<string>();

			public string DefaultCaption
			{
				get { return null; }
			}

			public int ShowMessage (IWin32Window owner, string text, string caption, string details, string[] buttons, int defaultButton, int cancelButton, MessageIcon icon, string checkBoxText, ref bool checkBoxValue)
			{
				Texts.Add(text);
				return 0;
			}

			public void ShowError (IWin32Window owner, string text)
			{
				Texts.Add(text);
			}
		}

		private static void Pump (Func<bool> done, int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		private static RecordingMessages StartShell ()
		{
			ShellHost.StartWithFeatures("Ent", new[] { "Search" });
			RecordingMessages messages = new RecordingMessages();
			ServiceManager.Container.RegisterInstance<IImageRepository>(new BlankImages());
			ServiceManager.Container.RegisterInstance<IMessageService>(messages);
			return messages;
		}

		private static SqlSearchToolWindow OpenByCommand ()
		{
			ICommand command = ServiceManager.Commands.FindCommand("FindObject", "SytaTor");
			Assert.NotNull(command);
			Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));
			IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch);
			Assert.True(window.Visible);
			return Assert.IsAssignableFrom<SqlSearchToolWindow>(window.HostedControl);
		}

		private static PscSearchController Controller (SqlSearchToolWindow window)
		{
			return (PscSearchController)typeof(SqlSearchToolWindow).GetField("searchController", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window);
		}

		[Fact]
		public void FindObjectOpensTheSearchWindowAndAnEmptySearchTextIsRefused ()
		{
			RecordingMessages messages = StartShell();
			SqlSearchToolWindow window = OpenByCommand();
			try
			{
				Assert.NotNull(window.Controls.Find("edSearch", true).SingleOrDefault());
				Assert.NotNull(window.Controls.Find("btSearchByObjects", true).SingleOrDefault());

				PscSearchController controller = Controller(window);
				controller.Settings.SearchString = string.Empty;
				controller.Search();
				Assert.Equal(new[] { CommonServicesSR.FindObjectForm_Invalid_DataMask }, messages.Texts);
				Assert.False(controller.Settings.SearchProcessing);

				// With no connection left the window stops and clears at once: no data search ran, so
				// none is waited for.
				Task<bool> cleared = controller.SetConnection(null);
				Assert.True(cleared.Wait(10000) && cleared.Result);
			}
			finally
			{
				ServiceManager.Windows.FindToolWindow(ToolWindows.SqlSearch).Close();
			}
		}
	}
}
