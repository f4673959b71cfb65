using System.Data;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.Shell.Core.CommandLine;
using Devart.SytaTor.Utils.ConsoleMode;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The command-line base the server verbs share (ConnectableCommandLineProvider) and its text tables.
	/// </summary>
	public class FindInvalidObjectsTests
	{
		/// <summary>
		/// A verb on the base that opens its connection and reports what it read.
		/// </summary>
		private sealed class ServerVerb : ConnectableCommandLineProvider
		{
			public ServerVerb ()
				: base(Devart.SytaTor.Constants.MySqlProviderId, true)
			{
				RegShortOptionName("a", "alldatabases");
			}

			public bool AllDatabases;

			public override void ReadOption (string argument, ICommandLineOption option)
			{
				if (GetFullOptionName(option.Name) == "alldatabases")
					AllDatabases = true;
				else
					base.ReadOption(argument, option);
			}

			protected override int DoWorkInternal (ICommandLine commandLine)
			{
				CheckConnection();
				return 0;
			}
		}

		private static int Run (ServerVerb verb, out string error, params string[] args)
		{
			StringWriter output = new StringWriter(), errors = new StringWriter();
			verb.Output = new ConsoleOutput(output, errors);
			int code = verb.DoWork(CommandLine.Parse(new[] { "/verb" }.Concat(args).ToArray()));
			error = errors.ToString();
			return code;
		}

		[Fact]
		public void MissingConnectionIsAUsageError ()
		{
			Assert.Equal(10, Run(new ServerVerb(), out string error, "/a"));
			Assert.Contains("/connection", error);
		}

		[Fact]
		public void OptionUnderItsShortAndLongNameIsADuplication ()
		{
			Assert.Equal(11, Run(new ServerVerb(), out string error, "/connection:Server=127.0.0.1", "/a", "/alldatabases"));
		}

		[Theory]
		[InlineData("/erroraction:sometimes")]
		[InlineData("/abortonwarnings:maybe")]
		[InlineData("/nosuchoption")]
		public void BadSwitchIsAUsageError (string option)
		{
			Assert.Equal(10, Run(new ServerVerb(), out string error, "/connection:Server=127.0.0.1", option));
		}

		[Fact]
		public void ServerThatCannotBeReachedEndsWithConnectionFailure ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				ServerVerb verb = new ServerVerb();
				Assert.Equal(40, Run(verb, out string error, "/connection:Server=127.0.0.1;Port=1;User Id=root;Connection Timeout=2", "/password:secret"));
				Assert.Contains("Password=secret", verb.ConnectionSupport.ConnectionString);
			}
		}

		[Fact]
		public void TableWrapsItsWordWrapColumnsToTheWidth ()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Type");
			table.Columns.Add("Reason");
			table.Rows.Add("View", "The object 'gone' does not exist.");
			StringWriter text = new StringWriter();
			new ASCIITable(table) { Width = 30, Columns = new System.Collections.Generic.List<ASCIIColumn> { new ASCIIColumn("db1"), new ASCIIColumn(" ") { TextWrap = ASCIIColumnTextWrap.WordWrap } } }.Draw(text);
			string[] lines = text.ToString().TrimEnd().Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
			Assert.All(lines, l => Assert.True(l.Length <= 30, l));
			Assert.Equal("| db1  |" + new string(' ', 21) + "|", lines[1]);
			Assert.StartsWith("| View | The object 'gone' ", lines[3]);
			Assert.StartsWith("|      | does not exist.", lines[4]);
			Assert.Equal(6, lines.Length);
		}
	}
}
