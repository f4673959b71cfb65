/*
 * Tests the data generation document and module inside a running shell or studio. Project files
 * are written with DgDocument.Save, then opened through the exported document factory or at the
 * studio's start, or a new project is made with the New Data Generation command. The tests then
 * read the Design view's lists and options pages, run the populate wizard through Synchronize, and
 * read back both the file and the database. Wizards are answered from Application.Idle handlers,
 * which run from the message loop while the command that opened them is still in progress. The
 * facts that need a MySQL server take its connection string from BACKEND_TEST_MYSQL, rebuild their
 * own database through Scalar, and return at once when the variable is unset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Common.Document;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.MySql.Generators;
using Devart.SytaTor.DataGeneration.MySql.Options;
using DevExpress.XtraEditors;
using Devart.SytaTor.DataGeneration.Serialization;
using Devart.SytaTor.DataGeneration.Views;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The data generator's module and .dgen document behind the licence check: the document factory the program
	/// exports opens a project file; in the studio, New Data Generation makes a project document on the database the user picks.
	/// </summary>
	[Collection("Windows Forms")]
	public class DataGenerationDocumentTests : IDisposable
	{
		/// <summary>
		/// xUnit runs each fact on a new instance of the class, so this field gives every fact its
		/// own folder under the temp path; the "N" format writes the GUID as 32 hex digits with no
		/// hyphens.
		/// </summary>
		private readonly string directory = Path.Combine(Path.GetTempPath(), "dgen-" + Guid.NewGuid().ToString("N"));

		/// <summary>
		/// Made before any fact body runs, so Project and the Save calls can write their .dgen
		/// files straight into it.
		/// </summary>
		public DataGenerationDocumentTests ()
		{
			Directory.CreateDirectory(directory);
		}

		/// <summary>
		/// Deletes the folder recursively, together with every project file the fact saved there;
		/// xUnit calls this after each fact, including one that failed.
		/// </summary>
		public void Dispose ()
		{
			Directory.Delete(directory, true);
		}

		/// <summary>
		/// Writes a fixed two-table project and returns its path; the first fact reads each value
		/// back, so a change here must be matched there: the list order orders then customers, the
		/// unchecked id column, amount's tinyint range of 1 to 9, and the unchecked customers
		/// table.
		/// </summary>
		private string Project ()
		{
			DgDocument document = new DgDocument { Connection = "Server=127.0.0.1;User Id=root", Database = "shop" };
			document.Tables.Add(new DgDocumentTable
			{
				Name = "orders",
				RowCount = 250,
				Columns = new List<DgDocumentColumn>
				{
					new DgDocumentColumn { Name = "id", DataType = "int", Checked = false },
					new DgDocumentColumn { Name = "amount", DataType = "tinyint", Options = new MySqlTinyIntegerGeneratorOptions { MinValue = 1, MaxValue = 9 } }
				}
			});
			// A table with no Columns list still saves and loads; Checked = false keeps it in the
			// file but out of a populate run.
			document.Tables.Add(new DgDocumentTable { Name = "customers", RowCount = 40, Checked = false });
			string fileName = Path.Combine(directory, "shop.dgen");
			document.Save(fileName);
			return fileName;
		}

		/// <summary>
		/// Of all the types the shell exports, picks the one document factory whose extension
		/// attribute names "dgen"; Single fails the test if none or more than one does. The factory
		/// must belong to the DataGenerator feature, whose absence keeps the module out in the last
		/// fact. CreateInstance with nonPublic true also accepts a parameterless constructor that
		/// is not public.
		/// </summary>
		private static IDocumentFactory Factory (ShellHost.Run run)
		{
			Type type = run.Shell.ExportedTypes.Single(t => typeof(IDocumentFactory).IsAssignableFrom(t)
				&& t.GetCustomAttributes<DocumentFactoryExtensionAttribute>().Any(e => e.Extension == "dgen"));
			Assert.Equal("DataGenerator", type.GetCustomAttribute<DocumentFactoryAttribute>().Feature);
			return (IDocumentFactory)Activator.CreateInstance(type, true);
		}

		[Fact]
		public void DgenFilesOpenThroughTheExportedFactory ()
		{
			// Under the "Ent" start the DataGenerator module is present; the using block disposes
			// run.Shell at the end.
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				IDocumentFactory factory = Factory(run);
				string fileName = Project();
				// The name is upper-cased to show that the extension test ignores case; a .txt
				// name gets null, so the factory declines files that are not projects.
				Assert.Equal(typeof(DataGenerationDocument), factory.GetDocumentType(fileName.ToUpperInvariant()));
				Assert.Null(factory.GetDocumentType("notes.txt"));

				// A freshly created document counts as new until Load reads the file; Load then
				// takes the provider, the name (the file name without its folder) and the tables
				// with their typed options.
				DataGenerationDocument document = (DataGenerationDocument)factory.CreateDocument(fileName, new DocumentData());
				Assert.True(document.IsNew);
				document.Load(fileName);
				Assert.Equal("MySql", document.ProviderId);
				Assert.Equal("shop.dgen", document.Name);
				Assert.False(document.IsNew);
				Assert.Equal(new[] { "orders", "customers" }, document.Project.Tables.Select(t => t.Name));
				// Columns[1] is amount; its options come back as the concrete MySQL tinyint
				// options type with MaxValue 9.
				Assert.Equal(9, Assert.IsType<MySqlTinyIntegerGeneratorOptions>(document.Project.Tables[0].Columns[1].Options).MaxValue);

				// A file that is no project leaves the document as it was.
				string other = Path.Combine(directory, "other.dgen");
				// A root element that is not a project's makes Load throw InvalidDataException,
				// and the Moniker still names the first file, so a failed load leaves the document
				// on its old path.
				File.WriteAllText(other, "<Other />");
				Assert.Throws<InvalidDataException>(() => document.Load(other));
				Assert.Equal(fileName, document.Moniker);
			}
		}

		[Fact]
		public void NewDataGenerationMakesAProjectOnThePickedDatabaseThatTheDesignViewEditsAndSaveWrites ()
		{
			// Without a server string the fact returns at once and counts as passed.
			string server = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (server == null)
				return;
			// One command drops and remakes the database, so every run starts from the same two
			// tables and one view; the view big is not listed among the Design view's tables
			// below.
			Scalar("DROP DATABASE IF EXISTS backend_dgnew; CREATE DATABASE backend_dgnew; CREATE TABLE backend_dgnew.orders (id INT PRIMARY KEY, amount TINYINT NOT NULL); "
				+ "CREATE TABLE backend_dgnew.customers (id INT PRIMARY KEY); CREATE VIEW backend_dgnew.big AS SELECT * FROM backend_dgnew.orders");
			StudioHost.Run("Ent", shell =>
			{
				// The connection is made for the MySQL provider from the same server string; its
				// ConnectionSupport is handed to the wizard as a user picking that connection
				// would.
				IDataConnectionSupport connection = ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, server).ConnectionSupport;
				// The user picks the connection and database, then OK.
				EventHandler answer = null;
				// answer starts as null so the lambda can name itself and unhook. Idle fires again
				// and again, so the handler returns until the PropertiesWizard is open, then
				// unhooks before touching the wizard, which keeps OK from being clicked twice.
				answer = (sender, e) =>
				{
					var wizard = Application.OpenForms.OfType<Devart.SytaTor.DataGeneration.Views.PropertiesWizard.PropertiesWizard>().SingleOrDefault();
					if (wizard == null)
						return;
					Application.Idle -= answer;
					wizard.ConnectionSupport = connection;
					wizard.Database = "backend_dgnew";
					((Button)wizard.Controls.Find("btOk", false).Single()).PerformClick();
				};
				Application.Idle += answer;
				// The command is found by the module's own name and group constants; Handled is
				// expected after the wizard's OK, with the new document then active.
				ICommand command = ServiceManager.Commands.FindCommand(DgModule.NewDataGenerationCommand, DgModule.CommandGroup);
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));
				DataGenerationDocument document = Assert.IsType<DataGenerationDocument>(ServiceManager.Documents.ActiveDocument);
				// A new project gets a generated name with a running number, and stays IsNew until
				// it is first saved.
				Assert.Equal("Data Generation1.dgen", document.Name);
				Assert.True(document.IsNew);
				DataGenerationProjectView view = (DataGenerationProjectView)document.Views.Single().Control;
				// Each table row reads name, row count and check box: both tables come with 1000
				// rows and checked, customers listed before orders although orders was created
				// first.
				Assert.Equal(new[] { "customers 1000 True", "orders 1000 True" }, view.Tables.Items.Cast<ListViewItem>()
					.Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text + " " + i.Checked));
				// Selecting orders (index 1) fills the Columns list with each column's name,
				// upper-case type and chosen generator.
				view.Tables.Items[1].Selected = true;
				Assert.Equal(new[] { "id INT MySqlIntegerGenerator", "amount TINYINT MySqlTinyIntegerGenerator" }, view.Columns.Items.Cast<ListViewItem>()
					.Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text));

				// Unchecking a table in the view takes it out of the run; Save writes the project to the file.
				view.Tables.Items[0].Checked = false;
				// The check box writes straight into the project model; row 0 and Tables[0] are
				// both customers.
				Assert.False(document.Project.Tables[0].Checked);
				string saved = Path.Combine(directory, "saved.dgen");
				// Saving under a new name clears Modified and moves the Moniker to that file;
				// reading the file back shows customers unchecked, orders checked, and the
				// connection string and database the wizard was given.
				Assert.True(ServiceManager.Documents.SaveDocument(document, SaveOptions.Overrite, saved));
				Assert.False(document.Modified);
				Assert.Equal(saved, document.Moniker);
				DgDocument project = DgDocument.Load(saved);
				Assert.Equal(new[] { "customers False", "orders True" }, project.Tables.Select(t => t.Name + " " + t.Checked));
				Assert.Equal(new[] { server, "backend_dgnew" }, new[] { project.Connection, project.Database });
			});
		}

		/// <summary>
		/// Finds a named editor anywhere below view, nested containers included; Single fails the
		/// test when the name is missing or appears more than once.
		/// </summary>
		private static SpinEdit Spin (Control view, string name)
		{
			return (SpinEdit)view.Controls.Find(name, true).Single();
		}

		/// <summary>
		/// The option page a generator names, bound to its view model over the options, in a window.
		/// </summary>
		private static Control OptionView (Type generatorType, IGeneratorOptions options, Form window)
		{
			// The generator's DgOptionViewAttribute names both the page type, made with its
			// parameterless constructor, and the view model type, made with the options as its one
			// argument. The page is added to a shown window before OnReady, and DoEvents then runs
			// the pending messages before the caller reads the editors.
			DgOptionViewAttribute optionView = generatorType.GetCustomAttribute<DgOptionViewAttribute>();
			Control view = (Control)Activator.CreateInstance(optionView.ViewType);
			((IGeneratorOptionsView)view).ViewModel = (GeneratorOptionsViewModel)Activator.CreateInstance(optionView.ViewModelType, options);
			window.Controls.Add(view);
			window.Show();
			((IGeneratorOptionsView)view).OnReady();
			Application.DoEvents();
			return view;
		}

		[Fact]
		public void GeometryOptionViewsEditTheirGeneratorsOptions ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				// New multipoint options start with X from -90 to 90 and with 2 to 10 points, as
				// the first assert reads them from the editors; each spin edit writes through the
				// view model into options at once.
				MySqlMultiPointGeneratorOptions options = new MySqlMultiPointGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlMultiPointGenerator), options, window);
					Assert.Equal(new decimal[] { -90, 90, 2, 10 }, new[] { Spin(view, "seMinX").Value, Spin(view, "seMaxX").Value, Spin(view, "seMinPoint").Value, Spin(view, "seMaxPoint").Value });
					Assert.Equal("Points:", view.Controls.Find("lbPoint", true).Single().Text);

					Spin(view, "seMaxX").Value = 45;
					Spin(view, "seMaxPoint").Value = 5;
					Assert.Equal(45, options.MaxX);
					Assert.Equal(5, options.MaxPointCount);
					// The editors keep to the allowed ranges.
					Spin(view, "seMinY").Value = -500;
					// -500 lies below the lowest Y allowed, so the editor clamps it and MinY
					// becomes -90.
					Assert.Equal(-90, options.MinY);
				}

				// Line strings, polygons, multi line strings, multipolygons and collections each
				// get their own page; each block reads the caption of that page's count label and
				// checks that one spin edit writes its own count property.
				MySqlLineStringGeneratorOptions line = new MySqlLineStringGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlLineStringGenerator), line, window);
					Assert.Equal(new decimal[] { 2, 10 }, new[] { Spin(view, "seMinPoint").Value, Spin(view, "seMaxPoint").Value });
					Assert.Equal("Points:", view.Controls.Find("lbPoint", true).Single().Text);
					Spin(view, "seMinPoint").Value = 4;
					Assert.Equal(4, line.MinPointCount);
				}

				MySqlPolygonGeneratorOptions polygon = new MySqlPolygonGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlPolygonGenerator), polygon, window);
					Assert.Equal("Vertices:", view.Controls.Find("lbVertex", true).Single().Text);
					Spin(view, "seMaxVertex").Value = 6;
					Assert.Equal(6, polygon.MaxVertexCount);
				}

				MySqlMultiLineStringGeneratorOptions lines = new MySqlMultiLineStringGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlMultiLineStringGenerator), lines, window);
					Assert.Equal("Lines:", view.Controls.Find("lbLine", true).Single().Text);
					Spin(view, "seMaxLine").Value = 3;
					Assert.Equal(3, lines.MaxLineCount);
				}

				MySqlMultiPolygonGeneratorOptions zones = new MySqlMultiPolygonGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlMultiPolygonGenerator), zones, window);
					Assert.Equal("Polygons:", view.Controls.Find("lbPolygon", true).Single().Text);
					Spin(view, "seMaxPolygon").Value = 3;
					Assert.Equal(3, zones.MaxPolygonCount);
				}

				MySqlGeometryGeneratorOptions shapes = new MySqlGeometryGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlGeometryGenerator), shapes, window);
					// The geometry page holds one tab per kind, in the order listed; the
					// MultiPolygon tab (index 5) is selected and messages are run before its
					// editor is looked up, and its seMaxPolygon edit lands in the nested
					// MultiPolygonGeneratorOptions.
					DevExpress.XtraTab.XtraTabControl tabs = view.Controls.OfType<DevExpress.XtraTab.XtraTabControl>().Single();
					Assert.Equal(new[] { "Point", "Linestring", "Polygon", "MultiPoint", "MultiLinestring", "MultiPolygon" }, tabs.TabPages.Cast<TabPage>().Select(p => p.Text));
					tabs.SelectedTabPageIndex = 5;
					Application.DoEvents();
					Spin(tabs.TabPages[5], "seMaxPolygon").Value = 4;
					Assert.Equal(4, shapes.MultiPolygonGeneratorOptions.MaxPolygonCount);
				}

				MySqlGeometryCollectionGeneratorOptions things = new MySqlGeometryCollectionGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlGeometryCollectionGenerator), things, window);
					Assert.Equal("Geometry objects:", view.Controls.Find("lbGeometryObjects", true).Single().Text);
					Spin(view, "seMaxGeometryObjects").Value = 3;
					Assert.Equal(3, things.MaxSpatialObjectsCount);
				}

				// The point page starts with Y up to 90 and writes X edits into MinX.
				MySqlPointGeneratorOptions point = new MySqlPointGeneratorOptions(ServiceManager.Container, null);
				using (Form window = new Form())
				{
					Control view = OptionView(typeof(MySqlPointGenerator), point, window);
					Assert.Equal(90m, Spin(view, "seMaxY").Value);
					Spin(view, "seMinX").Value = 7;
					Assert.Equal(7, point.MinX);
				}
			}
		}

		[Fact]
		public void TheConstantViewGivesTheEditorOfTheColumnsType ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				// open makes fresh constant options, lets Assign take the type from a column named
				// "c", and opens the constant page on them, so each using block shows the editor
				// that type calls for.
				Func<DgColumnType, Form, ConstantGeneratorView> open = (type, window) =>
				{
					MySqlConstantGeneratorOptions options = new MySqlConstantGeneratorOptions(ServiceManager.Container, null);
					options.Assign(new DgColumn("c", type), new DgSettings());
					return (ConstantGeneratorView)OptionView(typeof(MySqlConstantGenerator), options, window);
				};
				using (Form window = new Form())
				{
					// For an unsigned TINYINT the editor is a spin edit bounded 0 to 255 and
					// starting at 0; 300 typed into it is clamped, so 255 reaches
					// UserDefinedConstant.
					ConstantGeneratorView view = open(new DgColumnType("TINYINT") { Unsigned = true }, window);
					SpinEdit spin = Assert.IsType<SpinEdit>(view.Editor);
					Assert.Equal(new decimal[] { 0, 255 }, new[] { spin.Properties.MinValue, spin.Properties.MaxValue });
					Assert.Equal(0m, spin.Value);
					spin.Value = 300;
					Assert.Equal(255m, ((MySqlConstantGeneratorOptions)view.ViewModel.Options).UserDefinedConstant);
				}
				using (Form window = new Form())
				{
					// DECIMAL(5,2) leaves 3 integer and 2 fraction digits, so the spin edit steps
					// by 0.01, stops at 999.99 and masks its text as ###.##.
					SpinEdit spin = Assert.IsType<SpinEdit>(open(new DgColumnType("DECIMAL", precision: 5, scale: 2), window).Editor);
					Assert.Equal(new decimal[] { 0.01m, 999.99m }, new[] { spin.Properties.Increment, spin.Properties.MaxValue });
					Assert.Equal("###.##", spin.Properties.EditMask);
				}
				using (Form window = new Form())
				{
					// BOOL gets a drop-down holding true then false; picking index 0 makes the
					// boolean true its EditValue.
					ComboBoxEdit combo = Assert.IsType<ComboBoxEdit>(open(new DgColumnType("BOOL"), window).Editor);
					Assert.Equal(new object[] { true, false }, combo.Properties.Items);
					combo.SelectedIndex = 0;
					Assert.Equal(true, combo.EditValue);
				}
				// DATE gets the DDateEdit editor.
				using (Form window = new Form())
					Assert.IsType<Devart.Windows.Forms.XtraEditors.DDateEdit>(open(new DgColumnType("DATE"), window).Editor);
			}
		}

		[Fact]
		public void TheWeightedListViewEditsValuesAndWeights ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				// An INT column's default list is 11, 22 and 33 with weights 25, 15 and 10, as the
				// grid's first assert shows.
				MySqlWeightedListGeneratorSingleValuesOptions options = new MySqlWeightedListGeneratorSingleValuesOptions(ServiceManager.Container);
				options.Assign(new DgColumn("n", new DgColumnType("INT")), new DgSettings());
				using (Form window = new Form())
				{
					// The page is made by hand because this view model takes the settings as a
					// second constructor argument next to the options, which OptionView does not
					// pass.
					DgOptionViewAttribute optionView = typeof(Devart.SytaTor.DataGeneration.Generators.MySql.MySqlWeightedListGeneratorSingleValues).GetCustomAttribute<DgOptionViewAttribute>();
					WeightedListView view = Assert.IsType<WeightedListView>(Activator.CreateInstance(optionView.ViewType));
					view.ViewModel = (GeneratorOptionsViewModel)Activator.CreateInstance(optionView.ViewModelType, (IGeneratorOptions)options, new DgSettings());
					window.Controls.Add(view);
					window.Show();
					view.OnReady();
					Assert.Equal(new[] { "11 25", "22 15", "33 10" }, view.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + " " + r.Cells[1].Value));

					// Cells take text; "40" becomes weight 40 of the first item and "42" the int
					// value of the second, in options.Values.
					view.Grid.Rows[0].Cells[1].Value = "40";
					view.Grid.Rows[1].Cells[0].Value = "42";
					Assert.Equal(40, options.Values[0].Weight);
					Assert.Equal(42, options.Values[1].Value);
					// AddItem appends a fourth row and a fourth item whose value is 0.
					view.AddItem();
					Assert.Equal(4, view.Grid.Rows.Count);
					Assert.Equal(0, options.Values[3].Value);
				}
			}
		}

		/// <summary>
		/// Opens a new connection on the BACKEND_TEST_MYSQL string for every call and returns the
		/// first column of the first row, or null for statements such as DROP and CREATE that give
		/// no rows; callers send several statements, separated by semicolons, in one call.
		/// </summary>
		private static object Scalar (string sql)
		{
			using (Devart.Data.MySql.MySqlConnection connection = new Devart.Data.MySql.MySqlConnection(Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL")))
			{
				connection.Open();
				using (Devart.Data.MySql.MySqlCommand command = new Devart.Data.MySql.MySqlCommand(sql, connection))
					return command.ExecuteScalar();
			}
		}

		[Fact]
		public void ADgenOnTheStudiosCommandLinePopulatesItsCheckedTablesThroughSynchronize ()
		{
			string server = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (server == null)
				return;
			Scalar("DROP DATABASE IF EXISTS backend_dgdoc; CREATE DATABASE backend_dgdoc; "
				+ "CREATE TABLE backend_dgdoc.customers (id INT AUTO_INCREMENT PRIMARY KEY, name VARCHAR(60) NOT NULL); "
				+ "CREATE TABLE backend_dgdoc.orders (id INT AUTO_INCREMENT PRIMARY KEY, amount TINYINT NOT NULL, note VARCHAR(40) NOT NULL, "
				+ "customer_id INT NOT NULL, FOREIGN KEY (customer_id) REFERENCES backend_dgdoc.customers (id))");
			// The project lists orders before customers, and names a suppliers table, unchecked,
			// that the database does not have.
			DgDocument project = new DgDocument { Connection = server, Database = "backend_dgdoc" };
			project.Tables.Add(new DgDocumentTable { Name = "orders", RowCount = 25 });
			project.Tables.Add(new DgDocumentTable { Name = "customers", RowCount = 12 });
			project.Tables.Add(new DgDocumentTable { Name = "suppliers", RowCount = 5, Checked = false });
			string fileName = Path.Combine(directory, "shop.dgen");
			project.Save(fileName);
			string output = null;
			// Passing fileName after the body opens the project at the studio's start, so
			// FindDocument finds the document already open.
			StudioHost.Run("Ent", shell =>
			{
				DataGenerationDocument document = (DataGenerationDocument)ServiceManager.Documents.FindDocument(fileName);
				DataGenerationProjectView view = (DataGenerationProjectView)document.Views.Single().Control;
				// The database's columns with their generators; the auto-increment key is left to the server, the foreign key
				// takes the referenced column's values.
				string[] columns = { "id INT  False", "amount TINYINT MySqlTinyIntegerGenerator True", "note VARCHAR MySqlStringRegularExpressionGenerator True", "customer_id INT MySqlTableValuesGenerator True" };
				Assert.Equal(columns, view.Columns.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text + " " + i.Checked));
				// Only the third row, suppliers, carries the TableMissing tooltip, since the
				// database has no such table.
				Assert.Equal(new[] { false, false, true }, view.Tables.Items.Cast<ListViewItem>().Select(i => i.ToolTipText == DataGeneratorSR.TableMissing));

				// The user populates, then closes the step.
				EventHandler answer = null;
				answer = (sender, e) =>
				{
					DataPopulationWizard wizard = Application.OpenForms.OfType<DataPopulationWizard>().SingleOrDefault();
					if (wizard == null)
						return;
					Application.Idle -= answer;
					// The label's first line counts 2 tables to populate: suppliers is unchecked.
					Assert.Equal("2 tables to populate", wizard.Controls.Find("lbTables", false).Single().Text.Split('\n')[0].Trim());
					((Button)wizard.Controls.Find("btPopulate", true).Single()).PerformClick();
					// The output is read after the populate click and before the form is closed.
					output = wizard.Output.Text;
					wizard.Close();
				};
				Application.Idle += answer;
				// Synchronize in the DocumentCompare group opens the populate wizard for the
				// active project.
				ICommand synchronize = ServiceManager.Commands.FindCommand("Synchronize", "DocumentCompare");
				Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(synchronize, null));
				// The Design view still reads the database after the populate step.
				view.Tables.Items[1].Selected = true;
				view.Tables.Items[0].Selected = true;
				Assert.Equal(columns, view.Columns.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text + " " + i.Checked));
				// The key the user ticks shows the generator it now gets.
				view.Columns.Items[0].Checked = true;
				Assert.Equal("MySqlIntegerGenerator", view.Columns.Items[0].SubItems[2].Text);
			}, fileName);
			// The referenced table is filled first; each order's customer is one of them.
			Assert.Equal("Table backend_dgdoc.customers: 12 rows inserted.\r\nTable backend_dgdoc.orders: 25 rows inserted.\r\n", output.Replace(Environment.NewLine, "\r\n"));
			// Counts orders whose customer_id has no match; 0 means every foreign key value came
			// from the customers just inserted.
			Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM backend_dgdoc.orders WHERE customer_id NOT IN (SELECT id FROM backend_dgdoc.customers)")));
			Assert.Equal(25L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM backend_dgdoc.orders")));
			Assert.Equal(12L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM backend_dgdoc.customers")));
		}

		[Fact]
		public void TheDesignViewsRowCountsAndOptionsPagesReachPopulateAndTheFile ()
		{
			string server = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (server == null)
				return;
			Scalar("DROP DATABASE IF EXISTS backend_dgview; CREATE DATABASE backend_dgview; "
				+ "CREATE TABLE backend_dgview.authors (id INT AUTO_INCREMENT PRIMARY KEY, born INT NOT NULL, home POINT NOT NULL, seen DATETIME NOT NULL); "
				+ "CREATE TABLE backend_dgview.books (id INT AUTO_INCREMENT PRIMARY KEY, author_id INT NOT NULL, FOREIGN KEY (author_id) REFERENCES backend_dgview.authors (id))");
			DgDocument project = new DgDocument { Connection = server, Database = "backend_dgview" };
			// Neither table sets RowCount, so the counts that reach Populate and the file below
			// are the ones typed in the view.
			project.Tables.Add(new DgDocumentTable { Name = "authors" });
			project.Tables.Add(new DgDocumentTable { Name = "books" });
			string fileName = Path.Combine(directory, "library.dgen");
			project.Save(fileName);
			StudioHost.Run("Ent", shell =>
			{
				DataGenerationDocument document = (DataGenerationDocument)ServiceManager.Documents.FindDocument(fileName);
				DataGenerationProjectView view = (DataGenerationProjectView)document.Views.Single().Control;
				// A click on a table's row count edits it; what is typed there is kept, also one figure typed over the count entered last.
				Action<int, int> setRows = (index, rows) =>
				{
					// The click goes through the list's protected OnMouseClick, called by
					// reflection at 5 pixels inside the row-count cell, so the row-count editor
					// must then show.
					System.Drawing.Rectangle cell = view.Tables.Items[index].SubItems[1].Bounds;
					typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.Tables, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0) });
					// The following hit test maps the click point from the list to the screen and
					// on to the parent; the child found there must be the editor itself, which
					// puts it over the list.
					Assert.True(view.RowCount.Visible);
					// It stands over the cell, on top of the list, with the count in it.
					Assert.Same(view.RowCount, view.Tables.Parent.GetChildAtPoint(view.Tables.Parent.PointToClient(view.Tables.PointToScreen(new System.Drawing.Point(cell.X + 5, cell.Y + 5)))));
					Assert.Equal(view.Tables.Items[index].SubItems[1].Text, view.RowCount.Text);
					view.RowCount.Text = rows.ToString();
					// EndRowCountEdit commits the typed text to the list and the project.
					view.EndRowCountEdit();
				};
				// Row 0 is edited twice, 7 then 3, and keeps 3; row 1 gets 25; these edits mark
				// the document Modified.
				setRows(0, 7);
				setRows(0, 3);
				setRows(1, 25);
				Assert.Equal(new[] { "3", "25" }, view.Tables.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
				Assert.True(document.Modified);

				// The selected column's generator options page stands beside the columns.
				view.Tables.Items[0].Selected = true;
				// id, the auto-increment key, has no generator; born, home and seen get the
				// integer, point and date-time generators.
				Assert.Equal(new[] { "id ", "born MySqlIntegerGenerator", "home MySqlPointGenerator", "seen MySqlDateTimeGenerator" }, view.Columns.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[2].Text));
				view.Columns.Items[1].Selected = true;
				// Selecting born shows the min/max page; its range of 10 to 20 later bounds every
				// inserted born value.
				Control page = Assert.IsType<MinMaxGeneratorView>(view.OptionsPage);
				Spin(page, "seMinValue").Value = 10;
				Spin(page, "seMaxValue").Value = 20;
				view.Columns.Items[2].Selected = true;
				// Selecting home swaps in the point page, where X is set to 5 to 6.
				page = Assert.IsType<Devart.SytaTor.DataGeneration.MySql.Views.MySqlPointGeneratorView>(view.OptionsPage);
				Spin(page, "seMinX").Value = 5;
				Spin(page, "seMaxX").Value = 6;
				view.Columns.Items[3].Selected = true;
				page = Assert.IsType<DateTimeGeneratorSettingsView>(view.OptionsPage);
				Assert.Equal(new DateTime(2029, 12, 31), ((DateTimePicker)page.Controls.Find("dtMaxDate", true).Single()).Value);
				// A time typed into its box is kept by a Save that leaves the box focused.
				page.Controls.Find("tbMaxTime", true).Single().Text = "10:45:00";
				// Save follows at once with the max time box still focused, and the saved file
				// must hold the typed time; it is saved over the same file that is read back after
				// the studio closes.
				Assert.True(ServiceManager.Documents.SaveDocument(document, SaveOptions.Overrite, fileName));

				EventHandler answer = null;
				answer = (sender, e) =>
				{
					DataPopulationWizard wizard = Application.OpenForms.OfType<DataPopulationWizard>().SingleOrDefault();
					if (wizard == null)
						return;
					Application.Idle -= answer;
					((Button)wizard.Controls.Find("btPopulate", true).Single()).PerformClick();
					wizard.Close();
				};
				Application.Idle += answer;
				// Synchronize opens the populate wizard, which the Idle handler answers with
				// Populate and then Close.
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Synchronize", "DocumentCompare"), null);
			}, fileName);
			// Both counts come back as one string, matching the 3 and 25 rows typed into the view.
			Assert.Equal("3 25", Scalar("SELECT CONCAT((SELECT COUNT(*) FROM backend_dgview.authors), ' ', (SELECT COUNT(*) FROM backend_dgview.books))"));
			// No author lies outside the chosen ranges, so the options pages' edits reached
			// Populate.
			Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM backend_dgview.authors WHERE born NOT BETWEEN 10 AND 20 OR ST_X(home) NOT BETWEEN 5 AND 6")));
			// The file keeps the row counts and the options.
			DgDocument saved = DgDocument.Load(fileName);
			// The file keeps 3 and 25, born's range of 10 to 20, home's MaxX of 6, and seen's
			// typed max time, read through ITimeOptions.
			Assert.Equal(new[] { 3, 25 }, saved.Tables.Select(t => t.RowCount));
			MySqlIntegerGeneratorOptions born = Assert.IsType<MySqlIntegerGeneratorOptions>(saved.Tables[0].Columns.Single(c => c.Name == "born").Options);
			Assert.Equal("10 20", born.MinValue + " " + born.MaxValue);
			Assert.Equal(6, Assert.IsType<MySqlPointGeneratorOptions>(saved.Tables[0].Columns.Single(c => c.Name == "home").Options).MaxX);
			Assert.Equal(new TimeSpan(10, 45, 0), ((ITimeOptions)saved.Tables[0].Columns.Single(c => c.Name == "seen").Options).MaxTime);
		}

		/// <summary>
		/// A DATE column's options page is the date range page, as a DATETIME column's is (it showed none), and Populate
		/// keeps to the range set there.
		/// </summary>
		[Fact]
		public void ADateColumnsRangeIsSetOnItsOptionsPage ()
		{
			string server = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (server == null)
				return;
			Scalar("DROP DATABASE IF EXISTS backend_dgdate; CREATE DATABASE backend_dgdate; CREATE TABLE backend_dgdate.people (id INT AUTO_INCREMENT PRIMARY KEY, born DATE NOT NULL)");
			DgDocument project = new DgDocument { Connection = server, Database = "backend_dgdate" };
			project.Tables.Add(new DgDocumentTable { Name = "people", RowCount = 30 });
			string fileName = Path.Combine(directory, "people.dgen");
			project.Save(fileName);
			StudioHost.Run("Ent", shell =>
			{
				DataGenerationDocument document = (DataGenerationDocument)ServiceManager.Documents.FindDocument(fileName);
				DataGenerationProjectView view = (DataGenerationProjectView)document.Views.Single().Control;
				// people holds id then born, so item 1 is the DATE column, which gets the
				// date-time settings page.
				view.Columns.Items[1].Selected = true;
				DateTimeGeneratorSettingsView page = Assert.IsType<DateTimeGeneratorSettingsView>(view.OptionsPage);
				((DateTimePicker)page.Controls.Find("dtMinDate", true).Single()).Value = new DateTime(2020, 3, 1);
				((DateTimePicker)page.Controls.Find("dtMaxDate", true).Single()).Value = new DateTime(2020, 3, 5);
				EventHandler answer = null;
				answer = (sender, e) =>
				{
					DataPopulationWizard wizard = Application.OpenForms.OfType<DataPopulationWizard>().SingleOrDefault();
					if (wizard == null)
						return;
					Application.Idle -= answer;
					((Button)wizard.Controls.Find("btPopulate", true).Single()).PerformClick();
					wizard.Close();
				};
				Application.Idle += answer;
				ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Synchronize", "DocumentCompare"), null);
			}, fileName);
			// One string holds the row count and the smallest and largest born values, so the
			// assert checks all 30 rows and that both ends of the range set on the page were
			// reached.
			Assert.Equal("30 2020-03-01 2020-03-05", Scalar("SELECT CONCAT(COUNT(*), ' ', MIN(born), ' ', MAX(born)) FROM backend_dgdate.people"));
		}

		[Fact]
		public void TheStudioOpensAProjectOfAnOlderVersionConverted ()
		{
			// Version 5.0 named the table-values options by their general type, which is abstract now.
			string fileName = Path.Combine(directory, "old.dgen");
			// Written by hand: the Generator attribute carries the GUID of
			// MySqlTableValuesGenerator, and the options element is typed through xsi:type as
			// DatabaseTableValuesGeneratorOptions.
			File.WriteAllText(fileName, "<DataGenDocument xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" Version=\"5.0\"><Database>shop</Database>"
				+ "<Tables><Table Name=\"visits\" RowCount=\"10\"><Columns><Column Name=\"city_id\" Generator=\"" + typeof(Devart.SytaTor.DataGeneration.Generators.MySql.MySqlTableValuesGenerator).GUID + "\">"
				+ "<GeneratorOptions xsi:type=\"DatabaseTableValuesGeneratorOptions\"><TableName>cities</TableName><ColumnName>id</ColumnName></GeneratorOptions>"
				+ "</Column></Columns></Table></Tables></DataGenDocument>");
			StudioHost.Run("Ent", shell =>
			{
				// OpenFile loads it, and the options come back as the MySQL table-values options
				// with cities and id kept.
				Assert.True(shell.OpenFile(fileName, null));
				DataGenerationDocument document = Assert.IsType<DataGenerationDocument>(ServiceManager.Documents.ActiveDocument);
				MySqlDatabaseTableValuesGeneratorOptions options = Assert.IsType<MySqlDatabaseTableValuesGeneratorOptions>(document.Project.Tables.Single().Columns.Single().Options);
				Assert.Equal("cities.id", options.TableName + "." + options.ColumnName);
			});
		}

		/// <summary>
		/// A project opened at a later start reads on the connection kept for its string, not a second one of the same login
		/// (New Data Generation listed the connection twice).
		/// </summary>
		[Fact]
		public void AProjectOpenedAtALaterStartTakesTheKeptConnectionOfItsString ()
		{
			string server = Environment.GetEnvironmentVariable("BACKEND_TEST_MYSQL");
			if (server == null)
				return;
			Scalar("DROP DATABASE IF EXISTS backend_dgkept; CREATE DATABASE backend_dgkept; CREATE TABLE backend_dgkept.orders (id INT PRIMARY KEY)");
			DgDocument project = new DgDocument { Connection = server, Database = "backend_dgkept" };
			project.Tables.Add(new DgDocumentTable { Name = "orders", RowCount = 5 });
			string fileName = Path.Combine(directory, "kept.dgen");
			project.Save(fileName);
			string kept = null;
			// The first studio run makes a connection for the server string and keeps the
			// connection string its serializer writes; the second run starts from that kept
			// string.
			StudioHost.Run("Ent", shell => kept = new DataConnectionModelSerializer(ServiceManager.GetService<IDataConnectionService>().CreateConnection(Devart.SytaTor.Constants.MySqlProviderId, server)).ConnectionString);
			StudioHost.Run("Ent", shell =>
			{
				// The connection kept at the earlier start is made again as the studio's start makes it.
				_ = new DataConnectionModelSerializer { Provider = Devart.SytaTor.Constants.MySqlProviderId, ConnectionString = kept }.DataConnectionModel;
				// The discard above reads DataConnectionModel only for its effect of making the
				// kept connection again.
				IDataConnectionService service = ServiceManager.GetService<IDataConnectionService>();
				// The connections are listed before the file is opened and must be unchanged
				// afterwards, so opening the project reused the kept connection instead of adding
				// one with the same login.
				IDataConnection[] before = service.GetConnections().ToArray();
				Assert.True(shell.OpenFile(fileName, null));
				Assert.IsType<DataGenerationDocument>(ServiceManager.Documents.ActiveDocument);
				Assert.Equal(before, service.GetConnections());
			});
		}

		[Fact]
		public void TheModuleStaysOutWithoutTheDataGeneratorFeature ()
		{
			// Under the Std start the New Data Generation command is not registered, so
			// FindCommand returns null.
			ShellHost.Run run = ShellHost.Start("Std");
			using (run.Shell)
				Assert.Null(ServiceManager.Commands.FindCommand(DgModule.NewDataGenerationCommand, DgModule.CommandGroup));
		}
	}
}
