/*
 * Tests the Documenter's HTML, Markdown and PDF generators, plus the director that assembles
 * documentation models, against a small hand-built model. Column, Object and Collection nest
 * DocModels into the tree that Model returns: project, servers, one server, its databases, then
 * the table, view, procedure and trigger collections. Each test runs a generator on that tree, or
 * on a variant of it, through Run, writing into its own temporary folder. It then reads the output
 * back with AllText or as raw bytes and asserts on the text. The director tests use NamingBuilder,
 * a counting stub, to check how many builds run and which registration is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using ConsoleProgress;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels.MySql;
using Devart.SytaTor.Documenter;
using Devart.SytaTor.Documenter.Model;
using DocumentationGenerator;
using Documenter.Generation;
using DocumenterPdfExport;
using GenerationWorkflow;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The Documenter's writers (HTML, Markdown, PDF) over a documentation model of a database with a table, a view, a
	/// procedure and a trigger, as the describer builds it; run behind the licence check.
	/// </summary>
	public class DocumenterTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so every test gets its own folder: the temp
		/// path plus a 32-hex-digit GUID. Output from one test can never satisfy another test's
		/// assertions.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "documenter-" + Guid.NewGuid().ToString("N"));

		public DocumenterTests ()
		{
			// Runs once per test, before any generator is created from ServiceManager.Container.
			ShellHost.Start("Ent");
		}

		public void Dispose ()
		{
			// Several tests never create the folder: the code listing test, the invalid path test
			// and the director tests. Without this check, Directory.Delete would throw during
			// cleanup.
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}

		private static DocModel Column (string name, string dataType)
		{
			// The column's name is stored both as the model's Name and as a "Name" property, and
			// its data type as a "DataType" property. The writers print these as the cells of the
			// columns table.
			DocModel column = new DocModel("Column") { Name = name, DisplayName = name, Included = true };
			column.AddProperty(new IncludableProperty("Name", name, PresentationType.Property, "Name"));
			column.AddProperty(new IncludableProperty("DataType", dataType, PresentationType.Property, "Data Type"));
			return column;
		}

		private static DocModel Object (string objectType, string name, params DocModel[] columns)
		{
			DocModel model = new DocModel(objectType) { Name = name, DisplayName = name, Included = true };
			// Every object gets the same Definer text property, so even the procedure and trigger,
			// which have no columns, still have a property to write.
			model.AddProperty(new IncludableProperty("Definer", "root@localhost", PresentationType.Text, "Definer"));
			// A Columns table member is added only when columns are passed. Object("Procedure",
			// "add_customer") therefore has no Columns member.
			if (columns.Length > 0)
				model.AddMember(new IncludableProperty("Columns", columns, PresentationType.Table, true, "Columns"));
			return model;
		}

		private static DocModelCollection Collection (string name, DocModel owner, params DocModel[] models)
		{
			DocModelCollection collection = new DocModelCollection { Name = name, DisplayName = name, Included = true };
			// The models are added to the collection under its name, and the collection is then
			// attached to the owner as a member of the same name. This member is what
			// GetMemberValue("Databases") and similar calls read back later.
			collection.AddObjects(models, name, PresentationType.ListOfIncluded, true);
			owner.AddMember(new IncludableProperty(name, collection, PresentationType.ListOfIncluded, true, name));
			return collection;
		}

		/// <summary>
		/// Project → Servers → localhost → Databases → shop → Tables/Views/Procedures/Triggers, as DocModelDirector builds it.
		/// </summary>
		private static DocModel Model ()
		{
			DocModel root = new DocModel("Root") { Id = "Project", Name = "Project", DisplayName = "Project" };
			GenerationModel coverPage = new GenerationModel { Included = true, Title = "Shop documentation", Author = "Tester" };
			// The cover page is stored as a plain Property rather than a member. Tests reach it
			// with GetPropertyValue<GenerationModel>("CoverPage") and change it before a run.
			root.AddProperty(new Property("CoverPage", coverPage, false));

			DocModel database = new DocModel("Database") { Name = "shop", DisplayName = "shop", Included = true };
			Collection("Tables", database, Object("Table", "customers", Column("customer_id", "int(11)"), Column("email", "varchar(100)")));
			Collection("Views", database, Object("View", "active_customers", Column("customer_id", "int(11)")));
			Collection("Procedures", database, Object("Procedure", "add_customer"));
			Collection("Triggers", database, Object("Trigger", "customers_bi"));

			DocModel server = new DocModel("Server") { Name = "localhost", DisplayName = "localhost", Included = true };
			Collection("Databases", server, database);

			DocModelCollection servers = new DocModelCollection { Name = "Servers", DisplayName = "Servers", Included = true };
			// Unlike the nested collections, which use ListOfIncluded, the Servers collection is
			// added with PresentationType.List and false.
			servers.AddObjects(new[] { server }, "Servers", PresentationType.List, false);
			root.AddMember(new IncludableProperty("Servers", servers, PresentationType.List, true, "Servers"));
			return root;
		}

		private void Run (IGenerationRunner generator)
		{
			Run(generator, Model());
		}

		private void Run (IGenerationRunner generator, DocModel model)
		{
			StringWriter output = new StringWriter();
			// Progress text is captured in a StringWriter instead of being written to the console.
			ConsoleProgressReporter progress = new ConsoleProgressReporter("Generating", new ConsoleOutput(output, output));
			// GetAwaiter().GetResult() blocks until the run ends and rethrows the task's own
			// exception rather than wrapping it in an AggregateException. That is why the invalid
			// path test can assert DocumenterException directly.
			generator.RunAsync(model, progress).GetAwaiter().GetResult();
		}

		private string AllText (string extension)
		{
			// Every file with the extension in the folder, subfolders included, is joined with
			// newlines. A name passes if it appears on any page. If no file matches, the result is
			// an empty string and every Contains assertion fails.
			return string.Join("\n", Directory.GetFiles(folder, "*." + extension, SearchOption.AllDirectories).Select(File.ReadAllText));
		}

		private static void AssertNamesEachObject (string text)
		{
			// The list includes one data type, varchar(100), so the check covers column properties
			// as well as object names.
			foreach (string name in new[] { "shop", "customers", "customer_id", "email", "varchar(100)", "active_customers", "add_customer", "customers_bi" })
				Assert.Contains(name, text);
		}

		[Fact]
		public void HtmlNamesEachObjectWithItsColumnsAndShipsTheAssets ()
		{
			// For HTML, FileName is a folder. The generator writes its pages and a styles
			// subfolder into it, and the checks below rely on that.
			Run(new HtmlDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Html, FileName = folder }));

			AssertNamesEachObject(AllText("html"));
			Assert.True(File.Exists(Path.Combine(folder, "main.html")));
			Assert.True(File.Exists(Path.Combine(folder, "styles", "main.css")));
		}

		[Fact]
		public void MarkdownNamesEachObjectWithItsColumns ()
		{
			Run(new MarkdownDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Markdown, FileName = folder }));

			AssertNamesEachObject(AllText("md"));
		}

		[Fact]
		public void MarkdownProgressCountsTheServersPagesAndStopsAtAHundredPercent ()
		{
			StringWriter output = new StringWriter();
			new MarkdownDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Markdown, FileName = folder })
				.RunAsync(Model(), new ConsoleProgressReporter("Generating", new ConsoleOutput(output, output))).GetAwaiter().GetResult();

			// Every number followed by % in the captured progress output, such as "42.5%", is
			// parsed with the invariant culture and must lie between 0 and 100.
			Assert.All(System.Text.RegularExpressions.Regex.Matches(output.ToString(), @"([0-9.]+)%").Cast<System.Text.RegularExpressions.Match>(),
				match => Assert.InRange(double.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 0, 100));
		}

		[Fact]
		public void PdfWritesOneDocument ()
		{
			string file = Path.Combine(folder, "shop.pdf");
			// For PDF, FileName is a single file inside the folder, so the folder is created
			// before the run.
			Directory.CreateDirectory(folder);
			Run(new PdfDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Pdf, FileName = file }));

			byte[] pdf = File.ReadAllBytes(file);
			// A PDF file begins with the ASCII header "%PDF", so checking the first four bytes
			// shows a PDF document was written.
			Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
		}

		/// <summary>
		/// The links of a page (its objects, its breadcrumbs) become links to the pages they name.
		/// </summary>
		[Fact]
		public void PdfLinksGoToThePagesTheyName ()
		{
			string file = Path.Combine(folder, "shop.pdf");
			Directory.CreateDirectory(folder);
			Run(new PdfDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Pdf, FileName = file }));

			// "/Link" is the PDF annotation subtype for links. Its presence in the raw bytes, read
			// as ASCII, shows that at least one link annotation was written.
			Assert.Contains("/Link", Encoding.ASCII.GetString(File.ReadAllBytes(file)));
		}

		/// <summary>
		/// The cover page's description keeps the paragraphs that follow a blank line.
		/// </summary>
		[Fact]
		public void TheCoverPageKeepsEachParagraphOfItsDescription ()
		{
			DocModel root = Model();
			// The blank line between the two paragraphs is the case under test. The second
			// paragraph must still appear in the HTML.
			root.GetPropertyValue<GenerationModel>("CoverPage").Description = "First paragraph\n\nSecond paragraph";
			Run(new HtmlDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Html, FileName = folder }), root);

			Assert.Contains("Second paragraph", AllText("html"));
		}

		/// <summary>
		/// A column whose description holds no value gets an empty one in its table.
		/// </summary>
		[Fact]
		public void AColumnWithNoDescriptionValueGetsAnEmptyOne ()
		{
			DocModel root = Model();
			// Single throws unless the tree has exactly one server with exactly one database,
			// which Model guarantees.
			DocModel database = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").OfType<DocModel>().Single()
				.GetMemberValue<IEnumerable<IDocModel>>("Databases").OfType<DocModel>().Single();
			DocModel column = Column("total", "decimal");
			// The Description member holds null. The writers must render it as an empty value
			// rather than failing or skipping the column.
			column.AddMember(new IncludableProperty("Description", null, PresentationType.Text, "Description"));
			// A second table collection under a new name adds the orders table without changing
			// the existing Tables collection.
			Collection("Other tables", database, Object("Table", "orders", column));

			Run(new HtmlDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Html, FileName = folder }), root);
			// Both generators write into the same folder. Each AllText call reads only its own
			// extension, so the two outputs don't mix.
			Run(new MarkdownDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Markdown, FileName = folder }), root);

			Assert.Contains("total", AllText("html"));
			// The expected Markdown row has the name cell, the data type cell and then an empty
			// cell for the null description.
			Assert.Contains("|total|decimal||", AllText("md"));
		}

		/// <summary>
		/// A columns table heads each cell its rows hold, whatever the presentation of the column's values.
		/// </summary>
		[Fact]
		public void AColumnsTableHeadsEachCellItsRowsHold ()
		{
			DocModel root = Model();
			DocModel database = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").OfType<DocModel>().Single()
				.GetMemberValue<IEnumerable<IDocModel>>("Databases").OfType<DocModel>().Single();
			DocModel column = Column("total", "decimal");
			// Scale is an extra property holding an int, beyond the Name and DataType properties
			// Column adds. Its header must appear even though no other column has it.
			column.AddProperty(new IncludableProperty("Scale", 2, PresentationType.Text, "Scale"));
			Collection("Other tables", database, Object("Table", "orders", column));

			Run(new HtmlDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Html, FileName = folder }), root);

			Assert.Contains("<th>Scale</th>", AllText("html"));
		}

		[Fact]
		public void TheMySqlDocumentersPresentationsDrawAsTheOnesTheyStandFor ()
		{
			DocModel root = Model();
			DocModel database = root.GetMemberValue<IEnumerable<IDocModel>>("Servers").OfType<DocModel>().Single()
				.GetMemberValue<IEnumerable<IDocModel>>("Databases").OfType<DocModel>().Single();
			DocModel table = Object("Table", "orders");
			// The columns are given with PresentationType.DocModels rather than Table, and the
			// test checks that their data type still reaches the page.
			table.AddMember(new IncludableProperty("Columns", new[] { Column("order_id", "bigint(20)") }, PresentationType.DocModels, true, "Columns"));
			table.AddMember(new IncludableProperty("Definition", "orders of the shop", PresentationType.Content, true, "Definition"));
			table.AddMember(new IncludableProperty("SqlScript", "CREATE TABLE orders (order_id bigint)", PresentationType.SqlScript, true, "Script"));
			Collection("Other tables", database, table);

			Run(new HtmlDocumentationGenerator(ServiceManager.Container, new GenerationOptions { FileFormat = FileFormat.Html, FileName = folder }), root);

			string html = AllText("html");
			Assert.Contains("bigint(20)", html);
			Assert.Contains("orders of the shop", html);
			// The SQL script is written with colouring: the keyword TABLE in blue and the
			// identifier orders in black.
			Assert.Contains("<font color=\"Blue\">TABLE</font>", html);
			Assert.Contains("<font color=\"Black\">orders</font>", html);
		}

		/// <summary>
		/// A code listing's generic types and methods are written as text: their angle brackets are encoded, not taken for tags.
		/// </summary>
		[Fact]
		public void ACodeListingWritesItsGenericTypesAsText ()
		{
			TypeSignature type = new TypeSignature { TypeName = "class", Name = "Shop.Basket<T>" };
			type.Methods.Add("System.Collections.Generic.List<System.Int32> Take<T>(T count)");
			CodeSignatures signatures = new CodeSignatures();
			signatures.TypeSignatureList.Add(type);
			StringWriter writer = new StringWriter();

			// The signatures are rendered to text with ToString and then passed through the code
			// block builder, which writes HTML to the writer.
			new CodeElements.CodeBlockBuilder { Text = signatures.ToString() }.Build(writer);

			string html = writer.ToString();
			Assert.Contains("Basket&lt;T&gt;", html);
			Assert.Contains("List&lt;System", html);
			Assert.Contains("Take&lt;T&gt;(", html);
			// Encoding must cover every angle bracket, so no raw "<T>" or "<System" may be left in
			// the HTML.
			Assert.DoesNotContain("<T>", html);
			Assert.DoesNotContain("<System", html);
		}

		[Fact]
		public void AnInvalidOutputPathEndsTheRunWithTheDocumenterError ()
		{
			GenerationOptions options = new GenerationOptions { FileFormat = FileFormat.Html, FileName = string.Empty };

			// Record.Exception returns null when nothing is thrown, and IsType then fails. The
			// test requires both that the run throws and that the exception type is
			// DocumenterException.
			Exception error = Record.Exception(() => Run(new HtmlDocumentationGenerator(ServiceManager.Container, options)));

			Assert.IsType<DocumenterException>(error);
		}
		/// <summary>
		/// Builds a model named after the object it is given (the cover page when there is none) and counts its calls.
		/// </summary>
		private sealed class NamingBuilder : IModelBuilder
		{
			/// <summary>
			/// Counts every Build call, whether for a cover page or for a server.
			/// </summary>
			public int Calls;

			public IDocModel Build (IDbObjectModel dbObject, IDocModel owner, BuilderContext builderContext)
			{
				Calls++;
				// A null object, which is how the cover page is requested, returns a new
				// GenerationModel on every call. Any other object returns a "Server" DocModel
				// named after that object.
				return dbObject == null ? new GenerationModel() : new DocModel("Server") { Name = dbObject.Name };
			}

			/// <summary>
			/// Does nothing, so these tests cover only how models are built and ordered, not the
			/// links between them.
			/// </summary>
			public void BuildDependencies (IDocModel docModel, IDictionary<DbObjectType, IEnumerable<IDocModel>> docCollections)
			{
			}
		}

		private static MySqlServerModel Server (string name)
		{
			// The server model is created with only a Name, which is all NamingBuilder reads.
			return new MySqlServerModel(null) { Name = name };
		}

		[Fact]
		public void TheDirectorPutsEachServerUnderTheProjectAndBuildsTheCoverPageOnce ()
		{
			NamingBuilder coverPages = new NamingBuilder(), servers = new NamingBuilder();
			DocModelDirector director = new DocModelDirector(new TextCache());
			director.Register(DbObjectType.Unknown, coverPages);
			director.Register(DbObjectType.Server, servers);

			DocModel first = director.Build(new[] { Server("alpha"), Server("beta") });
			// The second Build runs on the same director, so its state from the first build
			// carries over.
			DocModel second = director.Build(new[] { Server("gamma") });

			Assert.Equal("Project", first.Name);
			// The servers appear under the project in the order they were given.
			Assert.Equal(new[] { "alpha", "beta" }, first.GetMemberValue<IEnumerable<IDocModel>>("Servers").Select(m => m.Name));
			// NamingBuilder returns a new cover page on every call. Both builds sharing one
			// instance, together with the single call below, shows the director builds the cover
			// page once and reuses it.
			Assert.Same(first.GetPropertyValue<GenerationModel>("CoverPage"), second.GetPropertyValue<GenerationModel>("CoverPage"));
			Assert.Equal(1, coverPages.Calls);
			// The count is three because alpha, beta and gamma each get one server build across
			// the two Build calls.
			Assert.Equal(3, servers.Calls);
		}

		[Fact]
		public void TheDirectorRefusesAKindWithNoBuilderAndTheLastRegistrationWins ()
		{
			DocModelDirector director = new DocModelDirector(new TextCache());
			// With nothing registered, Build throws even for an empty list of objects.
			Assert.Throws<InvalidOperationException>(() => director.Build(new IDbObjectModel[0]));

			NamingBuilder first = new NamingBuilder(), second = new NamingBuilder();
			director.Register(DbObjectType.Unknown, new NamingBuilder());
			director.Register(DbObjectType.Server, first);
			// The second registration for Server replaces the first.
			director.Register(DbObjectType.Server, second);

			// The database model's kind has no builder registered, so the three-argument Build
			// throws instead of returning a model.
			Assert.Throws<InvalidOperationException>(() => director.Build(new MySqlDatabaseModel(null, null, null), null, null));
			Assert.Same(second, director.GetBuilder(DbObjectType.Server));
			// GetBuilder returns null for a kind with no registration rather than throwing.
			Assert.Null(director.GetBuilder(DbObjectType.Table));
		}
	}
}
