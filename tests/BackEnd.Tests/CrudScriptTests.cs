/*
 * Checks the CRUD procedure script builders, the template validator, the options page and the
 * saved CRUD options, each inside a shell that ShellHost.Start opens for the "Ent" edition and the
 * test disposes. Builders and the validator are resolved by name from ServiceManager.Container,
 * and most tests feed them the same three-column table from Table. Option reads and edits go
 * through the "CRUD" group of ServiceManager.Options, so the saving test deletes the options file
 * before and after. The last test needs the MySQL server named by BACKEND_TEST_MYSQL and returns
 * without checking anything when that variable is unset. The xUnit "Windows Forms" collection
 * keeps its tests from running in parallel with each other.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.Controllers.Crud;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Repository;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The CRUD procedure scripts (part 014) as the shell registers their builders and validator.
	/// </summary>
	[Collection("Windows Forms")]
	public class CrudScriptTests
	{
		/// <summary>
		/// Builds a fresh model on each call, so a test can change its columns without affecting
		/// the others. The hyphen in "e-mail" makes the scripts quote both that column and its
		/// parameter in backticks, as the assertions expect. The parent reference supplies the
		/// database name "shop" that the missing-key message quotes.
		/// </summary>
		private static MySqlTableModel Table ()
		{
			MySqlTableModel table = new MySqlTableModel(null, null) { Name = "customers" };
			table.Parent = new DbObjectReference { Name = "shop", ObjectType = DbObjectType.Database };
			table.AddMember(new MySqlColumnModel(null, null) { Name = "id", TypeName = "INT", IsPrimary = true });
			table.AddMember(new MySqlColumnModel(null, null) { Name = "name", TypeName = "VARCHAR(50)" });
			table.AddMember(new MySqlColumnModel(null, null) { Name = "e-mail", TypeName = "VARCHAR(100)" });
			return table;
		}

		/// <summary>
		/// Resolves the builder registered under name from the shell's container, so it works only
		/// while a shell from ShellHost.Start is open.
		/// </summary>
		private static string Build (string name)
		{
			return ServiceManager.Container.Resolve<IScriptBuilder>(name).Build(Table());
		}

		[Fact]
		public void EachBuilderTakenByItsNameWritesItsProcedure ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				string insert = Build("CRUD.InsertScriptBuilder");
				Assert.Contains("CREATE PROCEDURE usp_customers_Insert", insert);
				// The insert takes every column as an IN parameter named p_ plus the column name,
				// in the table's column order.
				Assert.Contains("(IN p_id INT,", insert);
				Assert.Contains("INSERT INTO customers (id, name, `e-mail`)", insert);
				Assert.Contains("VALUES (p_id, p_name, `p_e-mail`);", insert);
				// Without an auto-increment key, the insert reads its row back by matching every
				// column against its parameter; compare the LAST_INSERT_ID form in the next test.
				Assert.Contains("WHERE  id = p_id AND name = p_name AND `e-mail` = `p_e-mail`;", insert);
				Assert.DoesNotContain("/*", insert);

				string select = Build("CRUD.SelectScriptBuilder");
				Assert.Contains("CREATE PROCEDURE usp_customers_Select", select);
				// Select, update and delete take only the primary key as a parameter.
				Assert.Contains("(IN p_id INT)", select);
				Assert.Contains("SELECT id, name, `e-mail`", select);
				Assert.Contains("WHERE  id = p_id", select);

				string update = Build("CRUD.UpdateScriptBuilder");
				Assert.Contains("CREATE PROCEDURE usp_customers_Update", update);
				// The key is left out of SET and appears only in WHERE.
				Assert.Contains("SET    name = p_name, `e-mail` = `p_e-mail`", update);
				Assert.Contains("WHERE  id = p_id;", update);

				string delete = Build("CRUD.DeleteScriptBuilder");
				Assert.Contains("CREATE PROCEDURE usp_customers_Delete", delete);
				// Unlike the other scripts, the delete's parameter list carries no IN.
				Assert.Contains("(p_id INT)", delete);
				Assert.Contains("FROM   customers", delete);
				Assert.Contains("WHERE  id = p_id;", delete);
			}
		}

		[Fact]
		public void AutoIncrementAndMissingKeyChangeTheScripts ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				// Marking id, the first column, as auto-increment drops it from the inserted
				// columns and makes the insert read the row back by LAST_INSERT_ID().
				MySqlTableModel table = Table();
				((MySqlColumnModel)table.Columns.First()).IsAutoIncrement = true;
				string insert = ServiceManager.Container.Resolve<IScriptBuilder>("CRUD.InsertScriptBuilder").Build(table);
				Assert.Contains("INSERT INTO customers (name, `e-mail`)", insert);
				Assert.Contains("WHERE  id = LAST_INSERT_ID();", insert);

				// With no primary key left, the delete builder returns a single SQL comment line
				// naming the table and its database instead of a procedure.
				foreach (IColumnModel column in table.Columns)
					((MySqlColumnModel)column).IsPrimary = false;
				Assert.Equal("-- The [customers] table in the [shop] database does not contain the PRIMARY KEY for DELETE",
					ServiceManager.Container.Resolve<IScriptBuilder>("CRUD.DeleteScriptBuilder").Build(table));
			}
		}

		[Fact]
		public void TheValidatorRefusesABrokenOrEmptyTemplate ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				ITemplateValidator validator = ServiceManager.Container.Resolve<ITemplateValidator>();
				CrudOptions options = (CrudOptions)ServiceManager.Options.GetOptionGroup("CRUD");
				// The default update templates pass.
				Assert.True(validator.Validate(options.UpdateOptions, new TemplateErrorProvider()));

				// "$table" has no closing $, so the procedure code template fails while the name
				// template passes.
				SelectOptions broken = new SelectOptions { ProcedureNameTemplate = "usp_$table$", ProcedureTemplate = "SELECT $columns$ FROM $table" };
				TemplateErrorProvider errors = new TemplateErrorProvider();
				Assert.False(validator.Validate(broken, errors));
				Assert.Contains(errors.Errors, e => e.TemplateName == "procedure code");

				// A name of only whitespace counts as empty, and it is the single error because
				// the code template passes.
				DeleteOptions empty = new DeleteOptions { ProcedureNameTemplate = " ", ProcedureTemplate = "DELETE FROM $table$" };
				errors = new TemplateErrorProvider();
				Assert.False(validator.Validate(empty, errors));
				Assert.Equal("procedure name: Template cannot be empty", errors.Errors.Single().ToString());
			}
		}

		[Fact]
		public void TheOptionsPageShowsTheTemplatesAndKeepsABrokenOneOut ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			using (Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql.MySqlCrudOptionsPage page = new Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql.MySqlCrudOptionsPage())
			using (System.Windows.Forms.Form form = new System.Windows.Forms.Form { Width = 600, Height = 500 })
			{
				page.Dock = System.Windows.Forms.DockStyle.Fill;
				form.Controls.Add(page);
				form.Show();
				// LoadToControls copies the stored CRUD options into the page. DoEvents then lets
				// the shown form handle its pending window messages before the controls are read.
				page.LoadToControls();
				System.Windows.Forms.Application.DoEvents();
				System.Windows.Forms.Control name = page.Controls.Find("txtSelectProcedureName", true).Single();
				Assert.Equal("usp_$table$_Select", name.Text);
				page.Controls.Find("txtSelectProcedureTemplate", true).Single().Text = "SELECT $columns$ FROM $table";
				// ApplyChanges checks the edited template, and its error text names the operation
				// first and then the template.
				page.ApplyChanges();
				Assert.Contains("Select, procedure code", page.ErrorText);
				// DiscardChanges drops the edit, and the stored select template still holds its
				// default WHERE clause, so the broken text never reached the options.
				page.DiscardChanges();
				Assert.Contains("WHERE  $where$;", ((CrudOptions)ServiceManager.Options.GetOptionGroup("CRUD")).SelectOptions.ProcedureTemplate);
			}
		}

		[Fact]
		public void ChangedCrudOptionsAreSavedAndReadBack ()
		{
			string fileName = null;
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					// Deleting the stored file first means the second shell reads only what this
					// edit saved. The finally block deletes it again so other tests start from the
					// defaults.
					fileName = OptionStore.GetFileName("CRUD");
					System.IO.File.Delete(fileName);
					CrudOptions edit = (CrudOptions)ServiceManager.Options.StartEditGroup("CRUD");
					edit.SelectOptions.ReturnAllData = true;
					edit.DeleteOptions.ProcedureNameTemplate = "del_$table$";
					edit.InsertOptions.ColumnsOrder = ColumnsOrder.Alphabetical;
					// Passing true keeps the edit; the shell is then disposed, and a new one reads
					// the options back.
					ServiceManager.Options.FinishEditGroup("CRUD", true);
				}

				run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					CrudOptions options = (CrudOptions)ServiceManager.Options.GetOptionGroup("CRUD");
					Assert.True(options.SelectOptions.ReturnAllData);
					Assert.Equal("del_$table$", options.DeleteOptions.ProcedureNameTemplate);
					Assert.Equal(ColumnsOrder.Alphabetical, options.InsertOptions.ColumnsOrder);
					// A template that was not edited keeps its default after the round trip.
					Assert.Contains("WHERE  $where$;", options.DeleteOptions.ProcedureTemplate);
					Assert.Contains("CREATE PROCEDURE del_customers", Build("CRUD.DeleteScriptBuilder"));
					// Alphabetical order sorts by column name: e-mail, id, name.
					Assert.Contains("INSERT INTO customers (`e-mail`, id, name)", Build("CRUD.InsertScriptBuilder"));
				}
			}
			finally
			{
				if (fileName != null)
					System.IO.File.Delete(fileName);
			}
		}

		/// <summary>
		/// Runs a procedure with its arguments as parameters; the first column of the last row it returns, if any.
		/// </summary>
		private static string Call (IDataConnectionSupport support, string procedure, params object[] values)
		{
			using (System.Data.IDbCommand command = support.CreateCommand())
			{
				// Builds one numbered placeholder per value and binds each value to the parameter
				// with the same number. For example, three values give CALL
				// usp_products_Insert(@p0, @p1, @p2).
				command.CommandText = "CALL " + procedure + "(" + string.Join(", ", values.Select((v, i) => "@p" + i)) + ")";
				for (int i = 0; i < values.Length; i++)
				{
					System.Data.IDbDataParameter parameter = command.CreateParameter();
					parameter.ParameterName = "@p" + i;
					parameter.Value = values[i];
					command.Parameters.Add(parameter);
				}
				string last = null;
				using (System.Data.IDataReader reader = command.ExecuteReader())
				{
					// Each row's columns are joined with | rather than a comma because values such
					// as "Sea otter, large" contain commas. Each row overwrites the one before, so
					// null means the procedure returned no row.
					while (reader.Read())
						last = string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(reader.GetValue));
				}
				return last;
			}
		}

		[Fact]
		public void TheProceduresWrittenForATableReadFromTheServerRunOnIt ()
		{
			// Without a server in BACKEND_TEST_MYSQL, the test returns at once and passes.
			string connectionString = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (connectionString == null)
				return;
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				// The MySQL provider's container supplies the server reader, while the script
				// builders still come from ServiceManager.Container.
				IIocContainer container = ServiceManager.GetContainer(Devart.SytaTor.Constants.MySqlProviderId);
				IDataConnectionSupport support = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, connectionString).ConnectionSupport;
				// Dropping first clears a database that an earlier run left behind.
				QueryHelper.ExecuteNonQuery(support, "DROP DATABASE IF EXISTS backend_crud", null);
				QueryHelper.ExecuteNonQuery(support, "CREATE DATABASE backend_crud", null);
				try
				{
					QueryHelper.ExecuteNonQuery(support, "CREATE TABLE products (id INT NOT NULL AUTO_INCREMENT PRIMARY KEY, sku CHAR(8) NOT NULL, full_name VARCHAR(60), price DECIMAL(10,2))", "backend_crud");
					IServerReaderProvider reader = container.Resolve<IServerReaderProvider>("DocumenterReaderProvider");
					// Reads the database model, then reads into that same model again before its
					// members are searched for products.
					IDbObjectModel database = new ServerModelReader(reader).Read(support, "backend_crud", container).GetRootModel(DbObjectType.Database);
					new ServerModelReader(reader).Read(support, database, "backend_crud", container);
					TableModel table = (TableModel)database.Members.GetMember(DbObjectType.Table, "products");

					string[] scripts = new[] { "Insert", "Select", "Update", "Delete" }.Select(s => ServiceManager.Container.Resolve<IScriptBuilder>("CRUD." + s + "ScriptBuilder").Build(table)).ToArray();
					// The reader gives the columns in the table's order; each parameter has the column's full type. The auto-increment key is
					// the server's: the insert takes no value for it and returns the row it made by LAST_INSERT_ID().
					Assert.Contains("(IN p_sku char(8),\n     IN p_full_name varchar(60),\n     IN p_price decimal(10,2))", scripts[0]);
					// Only the text from CREATE PROCEDURE through the END that $$ follows is run.
					// The lookahead keeps $$ out of the match, Singleline lets the match span
					// lines, and the lazy .*? stops at the first such END.
					foreach (string script in scripts)
						QueryHelper.ExecuteNonQuery(support, Regex.Match(script, @"CREATE PROCEDURE.*?END(?=\$\$)", RegexOptions.Singleline).Value, "backend_crud");

					// The database is new, so the inserted row gets id 1, which the calls below
					// use.
					Assert.Equal("ABCD-123|Sea otter, large|12.34", Call(support, "usp_products_Insert", "ABCD-123", "Sea otter, large", 12.34m));
					Assert.Equal("1|ABCD-123|Sea otter, large|12.34", Call(support, "usp_products_Select", 1));
					Call(support, "usp_products_Update", 1, "ABCD-999", "Sea otter", 99.5m);
					// The 99.5 passed in comes back as 99.50 because the price column keeps two
					// decimals.
					Assert.Equal("1|ABCD-999|Sea otter|99.50", Call(support, "usp_products_Select", 1));
					Call(support, "usp_products_Delete", 1);
					// After the delete, the select returns no row, so Call returns null.
					Assert.Null(Call(support, "usp_products_Select", 1));
				}
				finally
				{
					// Runs even when an assertion fails, so the test database never outlives the
					// test.
					QueryHelper.ExecuteNonQuery(support, "DROP DATABASE backend_crud", null);
				}
			}
		}
	}
}
