using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using DevExpress.XtraGrid;
using ErrorList;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The error-list window under the X display, opened through the shell's window service as the ShowErrorList command
	/// does.
	/// </summary>
	public class ErrorListWindowTests
	{
		private static void Pump (int milliseconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		private static string[] Descriptions (GridControl grid)
		{
			DataGridViewColumn column = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.DataPropertyName == "Description");
			return grid.Rows.Cast<DataGridViewRow>().Select(row => Convert.ToString(row.Cells[column.Index].Value)).ToArray();
		}

		/// <summary>
		/// In the studio, the Error List opened while a SQL document is active lists, as its pressed In Active Document button
		/// says, only that document's errors.
		/// </summary>
		[Fact]
		public void ErrorListOpenedOverADocumentListsThatDocumentsErrors ()
		{
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				IErrorListService errorList = ServiceManager.ErrorList;
				errorList.Add(new Error(null, ErrorCategory.Error, "Unknown column 'a'", ServiceManager.Documents.ActiveDocument.Moniker, TextSpan.Empty));
				errorList.Add(new Error(null, ErrorCategory.Error, "Unknown table 'b'", "other.sql", TextSpan.Empty));
				IWindow window = errorList.Window;
				window.Show();
				try
				{
					Pump(600);
					Control control = (Control)((IToolWindow)window).HostedControl;
					Assert.Equal(new[] { "Unknown column 'a'" }, Descriptions(control.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<GridControl>().Single()));
				}
				finally
				{
					window.Close();
				}
			});
		}

		/// <summary>
		/// The Error List's Word Wrap command, run twice, shows a description too long for its column in lines (the row grows)
		/// while it is checked and in one cut line while it is not.
		/// </summary>
		[Fact]
		public void WordWrapShowsALongDescriptionInLinesWhileChecked ()
		{
			WithOneError(string.Join(" ", Enumerable.Repeat("Unknown column 'a_long_column_name'", 20)), (control, grid, wrap) =>
			{
				for (int time = 0; time < 2; time++)
				{
					Toggle(control, wrap);
					Pump(300);
					Assert.Equal(wrap.Checked, grid.Rows[0].Height > grid.RowTemplate.Height);
				}
			});
		}

		/// <summary>
		/// Under Word Wrap a description that takes lines in a narrow Error List is back in one line, its row as high as the
		/// others, once the list is wide enough for it.
		/// </summary>
		[Fact]
		public void AWrappedRowGoesBackToOneLineWhenTheListIsWidened ()
		{
			WithOneError("Table 's2.nosuch_table_with_a_long_name_to_make_the_error_message_wrap' doesn't exist", (control, grid, wrap) =>
			{
				while (!wrap.Checked)
					Toggle(control, wrap);
				control.FindForm().Width = 700;
				Pump(300);
				Assert.True(grid.Rows[0].Height > grid.RowTemplate.Height);
				control.FindForm().Width = 1180;
				Pump(300);
				Assert.Equal(grid.RowTemplate.Height, grid.Rows[0].Height);
			});
		}

		/// <summary>
		/// The Error List window shown with one error of the description; the body gets its control, its grid and the Word
		/// Wrap command.
		/// </summary>
		private static void WithOneError (string description, Action<ErrorListControl, GridControl, Devart.Shell.Core.Interfaces.Services.Command.ICommand> body)
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				ServiceManager.ErrorList.Add(new Error(null, ErrorCategory.Error, description, "a.sql", TextSpan.Empty));
				IWindow window = ServiceManager.ErrorList.Window;
				window.Show();
				try
				{
					Pump(100);
					ErrorListControl control = (ErrorListControl)((IToolWindow)window).HostedControl;
					body(control, control.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<GridControl>().Single(), ServiceManager.Commands.FindCommand("WordWrap", "ErrorList"));
				}
				finally
				{
					window.Close();
				}
			}
		}

		/// <summary>
		/// A right click on an error opens the Error List's menu of its commands.
		/// </summary>
		[Fact]
		public void ARightClickOnAnErrorOpensTheErrorListMenu ()
		{
			WithOneError("Unknown column 'a'", (control, grid, wrap) =>
			{
				Rectangle row = grid.GetRowDisplayRectangle(0, true);
				typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Right, 1, row.X + 5, row.Y + 5, 0) });
				// (Mono keeps the tool strips it made, the shown context menu among them.)
				ContextMenuStrip menu = ((System.Collections.Generic.List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null))
					.Select(strip => strip.Target).OfType<ContextMenuStrip>().Single(strip => strip.Visible);
				// (Copy shows when the focused control can copy.)
				Assert.Equal(new[] { "Go To Error", "Word Wrap", "Clear All" }, menu.Items.OfType<ToolStripMenuItem>().Select(item => item.Text.Replace("&", string.Empty)).Where(text => text != "Copy"));
				menu.Close();
			});
		}

		/// <summary>Runs the command in the control and updates its state, as the menu does.</summary>
		private static void Toggle (ErrorListControl control, Devart.Shell.Core.Interfaces.Services.Command.ICommand command)
		{
			((Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget)control).InvokeCommand(command, null);
			((Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget)control).UpdateCommand(command, null);
		}

		[Fact]
		public void ErrorListWindowOpensWithItsRowsAndFollowsTheList ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				IErrorListService errorList = ServiceManager.ErrorList;
				errorList.Add(new Error(null, ErrorCategory.Error, "Unknown column 'a'", "a.sql", TextSpan.Empty));
				errorList.Add(new Error(null, ErrorCategory.Warning, "Implicit conversion", "b.sql", TextSpan.Empty));

				IWindow window = errorList.Window;
				Assert.Same(ServiceManager.Windows.FindToolWindow(ToolWindows.ErrorList), window);
				Assert.Equal("Error List", window.Caption);
				window.Show();
				try
				{
					Pump(100);
					Assert.True(window.Visible);
					ErrorListControl control = Assert.IsType<ErrorListControl>(((IToolWindow)window).HostedControl);
					GridControl grid = control.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<GridControl>().Single();
					Assert.Equal(new[] { "Unknown column 'a'", "Implicit conversion" }, Descriptions(grid));
					// The kind of each row is shown as its image (blank placeholders: the image library is missing art).
					Assert.All(grid.Rows.Cast<DataGridViewRow>(), row => Assert.IsAssignableFrom<Image>(row.Cells[0].FormattedValue));
					// The image and number columns hide their captions.
					Assert.Equal(new[] { "", "" }, grid.Columns.Cast<DataGridViewColumn>().Take(2).Select(c => c.HeaderText));

					// Later changes reach the window on its timer.
					errorList.Add(new Error(null, ErrorCategory.Message, "3 rows affected", "a.sql", TextSpan.Empty));
					Pump(600);
					Assert.Equal(3, grid.Rows.Count);
					Assert.Equal("3 rows affected", Descriptions(grid)[2]);

					// The Warnings button of its toolbar, pressed, hides the warnings; pressed again, shows them.
					ToolStripButton warnings = (ToolStripButton)control.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Prepend(c)).OfType<ToolStrip>().SelectMany(bar => bar.Items.Cast<ToolStripItem>()).Single(item => item.Name == "btWarnings");
					Assert.True(warnings.Checked);
					warnings.PerformClick();
					Assert.Equal(new[] { "Unknown column 'a'", "3 rows affected" }, Descriptions(grid));
					Assert.False(warnings.Checked);
					warnings.PerformClick();
					Assert.Equal(3, grid.Rows.Count);

					errorList.RemoveErrors("b.sql");
					Pump(600);
					Assert.Equal(new[] { "Unknown column 'a'", "3 rows affected" }, Descriptions(grid));

					errorList.Clear();
					Pump(600);
					Assert.Equal(0, grid.Rows.Count);
				}
				finally
				{
					window.Close();
				}
				Assert.False(window.Visible);
			}
		}
	}
}
