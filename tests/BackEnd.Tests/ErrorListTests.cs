/*
 * Tests for the shell's error list service. Each test starts a shell host and disposes that shell
 * when it ends. The tests add errors built from the small TestError and TestProvider fakes, then
 * check what the list returns, which ErrorsAdded and ErrorsRemoved events it raises, and which
 * OnRemoveError callbacks reach a provider. The last test needs a MySQL server named by
 * BACKEND_TEST_MYSQL and returns without asserting when that variable is unset.
 */
using System;
using System.Collections.Generic;
using Devart.Shell;
using Xunit;

namespace BackEnd.Tests
{
	public class ErrorListTests
	{
		/// <summary>
		/// An error with fixed values whose Location repeats its moniker. Line, column and span are
		/// constants, so the tests tell errors apart only by identity, category, moniker and
		/// provider.
		/// </summary>
		private sealed class TestError : IError
		{
			public TestError (ErrorCategory category, string description, string moniker, IErrorProvider provider = null)
			{
				Category = category;
				Description = description;
				Moniker = moniker;
				Location = moniker;
				ErrorProvider = provider;
			}

			public ErrorCategory Category { get; }
			public string Description { get; }
			public int Line { get { return 1; } }
			public int Column { get { return 1; } }
			public TextSpan Span { get { return TextSpan.Empty; } }
			public string Moniker { get; set; }
			public string Location { get; set; }
			public Guid EditorFactoryId { get; set; }
			public IErrorProvider ErrorProvider { get; set; }
			/// <summary>
			/// Each read builds a new empty list, so anything added to the returned list is not
			/// kept.
			/// </summary>
			public List<ITextMarker> Markers { get { return new List<ITextMarker>(); } }
		}

		private sealed class TestProvider : IErrorProvider
		{
			/// <summary>
			/// Collects every error the list hands back to this provider when removing it, in the
			/// order the calls arrive.
			/// </summary>
			public readonly List<IError> Removed = new List<IError>();

			/// <summary>
			/// Throws, so any path that asks the provider to create an error fails the test instead
			/// of passing quietly.
			/// </summary>
			public IError AddError (ErrorCategory category, string message, string description, object data) { throw new NotSupportedException(); }
			public bool CanNavigate (IError error) { return false; }
			public void NavigateToError (IError error) { }
			public void OnRemoveError (IError error) { Removed.Add(error); }
		}

		[Fact]
		public void ErrorsReportedThroughTheShellAreListedAndCleared ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				IErrorListService errorList = ServiceManager.ErrorList;
				Assert.Same(errorList, ServiceManager.GetService<IErrorListService>());
				Assert.False(errorList.Window.Visible);
				// The handlers gather the errors of every event, so the order and count of raised
				// errors can be compared after each step.
				List<IError> added = new List<IError>(), removed = new List<IError>();
				errorList.ErrorsAdded += (sender, e) => added.AddRange(e.Errors);
				errorList.ErrorsRemoved += (sender, e) => removed.AddRange(e.Errors);

				TestProvider provider = new TestProvider();
				IError error = new TestError(ErrorCategory.Error, "Unknown column", "a.sql", provider);
				// The warning has no provider, so clearing should hand only the first error to
				// provider.Removed.
				IError warning = new TestError(ErrorCategory.Warning, "Implicit conversion", "b.sql");
				// Both Add overloads are used: the single one and the list one. GetErrors returns
				// errors in the order they were added, error then warning.
				errorList.Add(error);
				errorList.Add(new List<IError> { warning });

				Assert.Equal(new[] { error, warning }, errorList.GetErrors());
				Assert.Equal(new[] { error, warning }, added);
				Assert.True(errorList.HasErrors("a.sql"));
				// Filtering by moniker returns only errors with that moniker, so "b.sql" yields
				// just the warning.
				Assert.Equal(new[] { warning }, errorList.GetErrors("b.sql"));

				errorList.Clear();
				Assert.Empty(errorList.GetErrors());
				Assert.False(errorList.HasErrors());
				Assert.Equal(new[] { error, warning }, removed);
				// Only errors that carry a provider reach OnRemoveError. The warning's provider is
				// null, so it is absent here although it is in removed.
				Assert.Equal(new[] { error }, provider.Removed);

				// Clearing an empty list raises nothing.
				errorList.Clear();
				Assert.Equal(2, removed.Count);
			}
		}

		[Fact]
		public void ErrorListModuleAddsItsCommandsAndPopup ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				// Assert.Equal compares sequences, so both the set of commands on the popup and
				// their order must match.
				Assert.Equal(new[] { "ErrorList.GoToError", "Standard.Copy", "ErrorList.WordWrap", "ErrorList.ClearAll" }, ServiceManager.CommandBars.GetBarCommands("ErrorListPopup"));
			}
		}

		[Fact]
		public void RemovingByProviderOrMonikerTakesOnlyTheMatchingErrors ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				IErrorListService errorList = ServiceManager.ErrorList;
				TestProvider provider = new TestProvider();
				IError first = new TestError(ErrorCategory.Error, "1", "a.sql", provider);
				IError second = new TestError(ErrorCategory.Error, "2", "a.sql");
				IError third = new TestError(ErrorCategory.Hint, "3", "c.sql", provider);
				errorList.Add(new List<IError> { first, second, third });

				// Provider matching ignores moniker and category. It takes first ("a.sql", Error)
				// and third ("c.sql", Hint), leaves second, and calls OnRemoveError for each in
				// list order.
				errorList.RemoveErrors(provider);
				Assert.Equal(new[] { second }, errorList.GetErrors());
				Assert.Equal(new[] { first, third }, provider.Removed);

				// A moniker with no errors removes nothing. "a.sql" then takes second, which has
				// no provider to notify.
				errorList.RemoveErrors("other.sql");
				Assert.Single(errorList.GetErrors());
				errorList.RemoveErrors("a.sql");
				Assert.Empty(errorList.GetErrors());
			}
		}

		/// <summary>
		/// A statement the server refuses in a run of a New SQL document is listed on the document at its line (one-based),
		/// where Explain Error finds the statement; the next run clears it.
		/// </summary>
		[Fact]
		public void AServersErrorOfAnExecutedStatementIsListedAtItsLineUntilTheNextRun ()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			// Without a configured server the test returns early and passes without asserting
			// anything.
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("NewSql", "Standard"), null);
				var document = (Devart.SytaTor.ScriptSupport.MySql.SqlDocument)ServiceManager.Documents.ActiveDocument;
				document.ConnectionSupport = new Devart.SytaTor.Common.MySql.MySqlDataConnectionSupport(connectionString);
				document.DatabaseName = "mysql";
				document.Text = "SELECT 1;\n  SELECT * FROM missing_tbl;";
				// The second statement names a missing table, so Execute throws a DbException; the
				// error is still expected in the list afterwards.
				Assert.ThrowsAny<System.Data.Common.DbException>(() => document.Execute());

				IError error = Assert.Single(ServiceManager.ErrorList.GetErrors(document.Moniker));
				Assert.Equal(ErrorCategory.Error, error.Category);
				Assert.Contains("missing_tbl' doesn't exist", error.Description);
				Assert.Same(document, error.ErrorProvider);
				Assert.Equal(new[] { 2, 3 }, new[] { error.Line, error.Column });
				// The span start is one-based while GetStatementByPosition takes a zero-based
				// point, hence the minus one on both coordinates.
				Assert.Equal("SELECT * FROM missing_tbl", document.GetStatementByPosition(new System.Drawing.Point(error.Span.Start.X - 1, error.Span.Start.Y - 1)));

				// (The transaction reminder counts the open transactions on the first run's connection in the background.)
				document.ConnectionSupport = new Devart.SytaTor.Common.MySql.MySqlDataConnectionSupport(connectionString);
				document.Text = "SELECT 1;";
				// A run without errors removes the earlier run's error for this document's
				// moniker.
				Assert.True(document.Execute());
				Assert.Empty(ServiceManager.ErrorList.GetErrors(document.Moniker));
			});
		}
	}
}
