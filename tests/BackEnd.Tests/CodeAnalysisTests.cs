using System.Linq;
using System.Threading;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.LanguageService.MySql;
using Xunit;

namespace BackEnd.Tests
{
	/// <summary>
	/// The AnalyzeCode command of the code analysis (part 008) as the shell loads its module.
	/// </summary>
	public class CodeAnalysisTests
	{
		private sealed class ScriptDocument : IDocument, ICodeEditor, IDbEditorSource
		{
			private readonly string text;

			public ScriptDocument (string moniker, string text)
			{
				Moniker = moniker;
				this.text = text;
			}

			public IDocumentWindow Window { get { return null; } }
			public string Moniker { get; }
			public string Name { get { return Moniker; } }
			public bool Modified { get { return false; } }
			public bool IsNew { get { return false; } }
			public bool ReadOnly { get; set; }
			public object EditorSource { get { return this; } }
			public void Load (string fileName) { }
			public ISqlTokenSource GetTokenSource () { return new MySqlLexer().GetTokens(text); }
		}

		private static IError[] Analyze (string moniker, string text)
		{
			ScriptDocument document = new ScriptDocument(moniker, text);
			using (ManualResetEventSlim published = new ManualResetEventSlim())
			{
				System.EventHandler<ErrorListEventArgs> handler = (sender, e) => published.Set();
				ServiceManager.ErrorList.ErrorsAdded += handler;
				try
				{
					ICommand command = ServiceManager.Commands.FindCommand("AnalyzeCode", "CodeAnalysis");
					Assert.False(command.Enabled);
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, document));
					Assert.True(published.Wait(10000));
				}
				finally
				{
					ServiceManager.ErrorList.ErrorsAdded -= handler;
				}
			}
			Assert.False(document.ReadOnly);
			return ServiceManager.ErrorList.GetErrors(moniker);
		}

		[Fact]
		public void AnalyzeCodeReportsAnUnclosedStringAndNothingForACleanScript ()
		{
			ShellHost.Run run = ShellHost.Start("Pro");
			using (run.Shell)
			{
				IError error = Analyze("broken.sql", "SELECT 1;\nSELECT 'abc FROM t;").Single();
				Assert.Equal(ErrorCategory.SyntaxError, error.Category);
				Assert.Equal("Unclosed string literal.", error.Description);
				Assert.Equal(2, error.Line);
				Assert.Equal(8, error.Column);

				Assert.Empty(Analyze("clean.sql", "SELECT 'a' /* note */ FROM t;\nDELIMITER $$\nCREATE PROCEDURE p() BEGIN SELECT 1; END$$"));
				Assert.Empty(Analyze("broken.sql", "SELECT 1;"));
			}
		}

		[Fact]
		public void AnUnclosedCommentIsASyntaxErrorAndADisabledCommandDoesNotRun ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				Assert.Equal("Unclosed comment.", Analyze("comment.sql", "SELECT 1; /* open").Single().Description);
				ICommand command = ServiceManager.Commands.FindCommand("AnalyzeCode", "CodeAnalysis");
				Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(command, null));
			}
		}

		[Fact]
		public void TheTreeHoldsOneNodeAStatement ()
		{
			Antlr4.Runtime.Tree.IParseTree tree = new Devart.SytaTor.CodeAnalysis.MySql.MySqlSyntaxTreeBuilder()
				.BuildTree(new MySqlLexer().GetTokens("SELECT 1; -- one\nSELECT 2;\nDELIMITER $$\nSELECT 3$$\n"), default(Devart.SytaTor.Parser.StartParseRule));
			Assert.Equal(4, tree.ChildCount);
			Assert.Equal("SELECT1;", tree.GetChild(0).GetText());
			Assert.Equal("SELECT3$$", tree.GetChild(3).GetText());
			Assert.Same(tree.GetChild(1), tree.GetChild(1).GetChild(0).Parent);
		}
	}
}
