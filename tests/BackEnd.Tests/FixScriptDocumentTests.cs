/*
 * Tests that the fix script generator's ALTER and DROP actions open their scripts in new SQL
 * documents tied to the given connection. The invalid-object models are built by hand rather than
 * read from the server. Each test still opens a MySQL connection from BACKEND_TEST_MYSQL and
 * returns early without one. Every document a test opens is closed without saving before the test
 * ends.
 */
using System;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.FindInvalidObjects.Models;
using Devart.SytaTor.ScriptSupport.MySql;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// Find Invalid Objects' ALTER and DROP fix scripts to a new SQL window (the buttons' default).
	/// </summary>
	public class FixScriptDocumentTests
	{
		[Fact]
		public void AlterAndDropOpenTheirScriptsInSqlDocumentsOnTheConnection ()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				// Appending Database=mysql gives the connection mysql as its current database. The
				// new document takes that as DatabaseName, while the script's USE names the
				// model's own "database" part, "db".
				using (MySqlDataConnectionSupport support = new MySqlDataConnectionSupport(connectionString + ";Database=mysql"))
				{
					support.Open();
					MySqlViewModel view = new MySqlViewModel(new ObjectModelName(null, "broken"), null) { DefinitionText = "CREATE VIEW broken AS\nSELECT id FROM gone" };
					InvalidObjectModel model = new InvalidObjectModel(new Devart.SytaTor.TextCache()) { FullName = "broken", Type = "View", DbObjectModel = view };
					model.FullNameParts["database"] = "db";
					// The error's span is given against the view's definition text. The generated
					// script puts a header before the definition, so the alter document lists the
					// warning at a different span, as checked below.
					model.Errors.Add(new InvalidObjectError { Type = ErrorType.Critical, Message = "The object 'gone' does not exist.", BrokenObjectName = "gone", Position = new TextSpan(15, 1, 19, 1) });

					Devart.SytaTor.FindInvalidObjects.Actions.FixScriptGenerator.AlterScriptToNewDocument(support, new[] { model });
					SqlDocument alter = (SqlDocument)ServiceManager.Documents.ActiveDocument;
					Assert.True(alter.Window.Visible);
					Assert.StartsWith("USE `db`;", alter.Text);
					// Line endings are normalised to "\n" so the comparison holds whichever line
					// separator the script was written with.
					Assert.Contains("\nCREATE VIEW broken AS\nSELECT id FROM gone\n$$", alter.Text.Replace("\r\n", "\n"));
					Assert.Equal(support.ServerIdentity, alter.ConnectionSupport.ServerIdentity);
					Assert.Equal("mysql", alter.DatabaseName);
					IError warning = Assert.Single(ServiceManager.ErrorList.GetErrors(alter.Moniker));
					Assert.Equal(new TextSpan(16, 13, 20, 13), warning.Span);

					Devart.SytaTor.FindInvalidObjects.Actions.FixScriptGenerator.DropScriptToNewDocument(support, new[] { model });
					SqlDocument drop = (SqlDocument)ServiceManager.Documents.ActiveDocument;
					// Each action opens a document of its own; the DROP script does not reuse the
					// ALTER one.
					Assert.NotSame(alter, drop);
					Assert.EndsWith("\nDROP VIEW broken;", drop.Text.Replace("\r\n", "\n"));
					ServiceManager.Documents.CloseDocument(alter, SaveOptions.DontSave);
					ServiceManager.Documents.CloseDocument(drop, SaveOptions.DontSave);
				}
			});
		}

		/// <summary>
		/// Script as DROP of procedures named `p odd name` and `p``bt` (Find Invalid Objects' results) quotes the names, so the
		/// script runs; a plain name stays bare.
		/// </summary>
		[Fact]
		public void DropScriptQuotesNamesThatAreNoPlainIdentifiers ()
		{
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			StudioHost.Run("Ent", shell =>
			{
				using (MySqlDataConnectionSupport support = new MySqlDataConnectionSupport(connectionString + ";Database=mysql"))
				{
					support.Open();
					// Three names cover the quoting cases: one with a space, one with a backtick,
					// and a plain identifier.
					InvalidObjectModel[] models = new[] { "p odd name", "p`bt", "p_plain" }.Select(name =>
					{
						InvalidObjectModel model = new InvalidObjectModel(new Devart.SytaTor.TextCache()) { FullName = name, Type = "Procedure", DbObjectModel = new MySqlProcedureModel(new ObjectModelName(null, name), null) };
						model.FullNameParts["database"] = "db";
						return model;
					}).ToArray();

					Devart.SytaTor.FindInvalidObjects.Actions.FixScriptGenerator.DropScriptToNewDocument(support, models);
					SqlDocument drop = (SqlDocument)ServiceManager.Documents.ActiveDocument;
					string text = drop.Text.Replace("\r\n", "\n");
					Assert.Contains("\nDROP PROCEDURE `p odd name`;", text);
					// A backtick inside a name is doubled within the enclosing backticks, so p`bt
					// becomes `p``bt`.
					Assert.Contains("\nDROP PROCEDURE `p``bt`;", text);
					// The plain name stays unquoted, and EndsWith also shows its DROP comes last,
					// as it is last among the models.
					Assert.EndsWith("\nDROP PROCEDURE p_plain;", text);
					ServiceManager.Documents.CloseDocument(drop, SaveOptions.DontSave);
				}
			});
		}
	}
}
