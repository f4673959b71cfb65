/*
 * Runs the code analysis through the studio's AnalyzeCode command on SQL files and checks what
 * reaches the error list. Analyze writes the text into a fresh temp folder, opens it and invokes
 * the command. It pumps messages until the errors are published and the editor is writable, then
 * reads the errors and closes the document. One test builds the parse tree directly; the others
 * add StarAnalyzer rules to the active profile, one of them with a profile file the shell loads
 * from ShellData.
 */
using System;
using System.IO;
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
	/// The AnalyzeCode command of the code analysis (part 008) as the shell loads its module, on the program's SQL document.
	/// </summary>
	public class CodeAnalysisTests
	{
		/// <summary>
		/// A rule of the test's own (the project ships none): each * in the script.
		/// </summary>
		public sealed class StarAnalyzer : Devart.SytaTor.CodeAnalysis.ICodeAnalyzer
		{
			/// <summary>
			/// Both are set by Initialize, which must come before any visit or exception.
			/// </summary>
			private Devart.SytaTor.CodeAnalysis.CodeAnalysisRule rule;
			private Devart.SytaTor.CodeAnalysis.ICodeAnalysisContext context;

			public StarAnalyzer (IIocContainer container) { }
			public void Initialize (Devart.SytaTor.CodeAnalysis.CodeAnalysisRule rule, Devart.SytaTor.CodeAnalysis.ICodeAnalysisContext context) { this.rule = rule; this.context = context; }
			public void EnterEveryRule (Antlr4.Runtime.ParserRuleContext ctx) { }
			public void ExitEveryRule (Antlr4.Runtime.ParserRuleContext ctx) { }
			public void VisitErrorNode (Antlr4.Runtime.Tree.IErrorNode node) { }
			public void HandleException (System.Exception exception) { context.AddException(exception); }

			public void VisitTerminal (Antlr4.Runtime.Tree.ITerminalNode node)
			{
				if (node.Symbol.Text == "*")
				{
					System.Drawing.Point start = new System.Drawing.Point(node.Symbol.Column, node.Symbol.Line - 1);
					context.AddAnalysisUnit(rule, new TextSpan(start, new System.Drawing.Point(start.X + 1, start.Y)));
				}
			}
		}

		/// <summary>
		/// Opens the text as a .sql file of that name in the studio (its SQL document) and runs AnalyzeCode on it; returns
		/// the errors the error list got for it. The analysis ends on the main thread, whose messages the test pumps.
		/// </summary>
		private static IError[] Analyze (string name, string text)
		{
			// A new folder for each call, so calls with the same name (broken.sql twice) get
			// different paths; the finally below deletes it even when an assert fails.
			string fileName = Path.Combine(Path.GetTempPath(), "backend_analysis_" + Guid.NewGuid().ToString("N"), name);
			Directory.CreateDirectory(Path.GetDirectoryName(fileName));
			File.WriteAllText(fileName, text);
			try
			{
				Assert.True(((Devart.Shell.Studio.StudioShell)ServiceManager.Shell).OpenFile(fileName, null));
				IDocument document = ServiceManager.Documents.FindDocument(fileName);
				bool published = false;
				// Set by the first ErrorsAdded. The clean scripts below expect this event even
				// when nothing is found, or else the ten-second wait fails.
				EventHandler<ErrorListEventArgs> handler = (sender, e) => published = true;
				ServiceManager.ErrorList.ErrorsAdded += handler;
				try
				{
					ICommand command = ServiceManager.Commands.FindCommand("AnalyzeCode", "CodeAnalysis");
					Assert.False(command.Enabled);
					// As the menu runs it: on the active document.
					Assert.Equal(CommandStatus.Handled, ServiceManager.Commands.InvokeCommand(command, null));
					// The errors are published before the analysis unlocks an editor it locked (a run over 300 ms).
					Assert.True(SpinWait.SpinUntil(() => { System.Windows.Forms.Application.DoEvents(); return published && !document.GetTextEditor().ReadOnly; }, 10000));
				}
				finally
				{
					ServiceManager.ErrorList.ErrorsAdded -= handler;
				}
				// Read by path once the wait is over; the document is then closed without saving.
				IError[] errors = ServiceManager.ErrorList.GetErrors(fileName);
				ServiceManager.Documents.CloseDocument(document, SaveOptions.DontSave);
				return errors;
			}
			finally
			{
				Directory.Delete(Path.GetDirectoryName(fileName), true);
			}
		}

		[Fact]
		public void AnalyzeCodeReportsAnUnclosedStringAndNothingForACleanScript ()
		{
			StudioHost.Run("Pro", shell =>
			{
				IError error = Analyze("broken.sql", "SELECT 1;\nSELECT 'abc FROM t;").Single();
				Assert.Equal(ErrorCategory.SyntaxError, error.Category);
				Assert.Equal("Unclosed string literal.", error.Description);
				Assert.Equal(2, error.Line);
				Assert.Equal(8, error.Column);

				// Neither a quoted string beside a block comment nor a DELIMITER change with a
				// procedure body may report anything.
				Assert.Empty(Analyze("clean.sql", "SELECT 'a' /* note */ FROM t;\nDELIMITER $$\nCREATE PROCEDURE p() BEGIN SELECT 1; END$$"));
				// Same name, but a new folder and so a new path; one plain statement gives an
				// empty list.
				Assert.Empty(Analyze("broken.sql", "SELECT 1;"));
			});
		}

		[Fact]
		public void AnUnclosedCommentIsASyntaxErrorAndADisabledCommandDoesNotRun ()
		{
			StudioHost.Run("Ent", shell =>
			{
				Assert.Equal("Unclosed comment.", Analyze("comment.sql", "SELECT 1; /* open").Single().Description);
				ICommand command = ServiceManager.Commands.FindCommand("AnalyzeCode", "CodeAnalysis");
				// Analyze closed the only document, so the command now reports NotHandled.
				Assert.Equal(CommandStatus.NotHandled, ServiceManager.Commands.InvokeCommand(command, null));
			});
		}

		[Fact]
		public void TheTreeHoldsOneNodeAStatement ()
		{
			// Built without the studio, from the lexer's tokens and the default start rule.
			Antlr4.Runtime.Tree.IParseTree tree = new Devart.SytaTor.CodeAnalysis.MySql.MySqlSyntaxTreeBuilder()
				.BuildTree(new MySqlLexer().GetTokens("SELECT 1; -- one\nSELECT 2;\nDELIMITER $$\nSELECT 3$$\n"), default(Devart.SytaTor.Repository.StartParseRule));
			// There is one node per statement, and the DELIMITER line counts as one (child 2).
			// GetText joins the tree's tokens without the spaces and the comment, hence SELECT1;
			// and SELECT3$$.
			Assert.Equal(4, tree.ChildCount);
			Assert.Equal("SELECT1;", tree.GetChild(0).GetText());
			Assert.Equal("SELECT3$$", tree.GetChild(3).GetText());
			// A statement's children point back to it as their parent.
			Assert.Same(tree.GetChild(1), tree.GetChild(1).GetChild(0).Parent);
		}

		[Fact]
		public void TheRulesTheActiveProfileEnablesWalkTheTree ()
		{
			StudioHost.Run("Ent", shell =>
			{
				var profile = (Devart.SytaTor.CodeAnalysis.CodeAnalysisProfile)((Devart.SytaTor.Utils.Profiles.IProfileOptionGroup)ServiceManager.Options.GetOptionGroup("CodeAnalysisProfiles")).ActiveProfile;
				profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0001", "No star", "Name the columns.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.BestPractice, typeof(StarAnalyzer)) { Enabled = true, Status = ErrorCategory.Warning });
				// Same analyzer, but disabled: the single warning shows that only enabled rules
				// report.
				profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0002", "Off", "Never reported.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.Naming, typeof(StarAnalyzer)) { Enabled = false });

				// Only the second line has a star, at column 8 counted from 1.
				IError[] errors = Analyze("star.sql", "SELECT a FROM t;\nSELECT * FROM t;");
				IError warning = Assert.Single(errors);
				Assert.Equal(ErrorCategory.Warning, warning.Category);
				Assert.Equal("Name the columns.", warning.Description);
				Assert.Equal(2, warning.Line);
				Assert.Equal(8, warning.Column);
				Assert.Equal("ST0001", ((Devart.SytaTor.CodeAnalysis.ICodeAnalysisError)warning).Rule.Id);
			});
		}

		[Fact]
		public void AProfileFileUnderShellDataSetsTheStateOfItsRules ()
		{
			// Written under the base directory before the session starts, so the shell loads
			// Strict as the active profile.
			string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ShellData", "CodeAnalysisProfiles");
			string fileName = System.IO.Path.Combine(folder, "strict.xml");
			System.IO.Directory.CreateDirectory(folder);
			System.IO.File.WriteAllText(fileName, "<Profile Signature='SqlAnalyzer.AnalyzerProfiles' Name='Strict'><Rule Id='ST0001'><Status>1</Status><Enabled>True</Enabled></Rule><Rule Id='ST0002'><Status>3</Status><Enabled>False</Enabled></Rule></Profile>");
			try
			{
				StudioHost.Run("Ent", shell =>
				{
					var profile = (Devart.SytaTor.CodeAnalysis.CodeAnalysisProfile)((Devart.SytaTor.Utils.Profiles.IProfileOptionGroup)ServiceManager.Options.GetOptionGroup("CodeAnalysisProfiles")).ActiveProfile;
					Assert.Equal("Strict", profile.Name);
					profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0001", "No star", "Name the columns.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.BestPractice, typeof(StarAnalyzer)) { Status = ErrorCategory.Warning });
					// Both rules are added with their own settings, but the file's are expected to
					// win. ST0001 comes out as an Error, not the Warning it is given here, and
					// ST0002 reports nothing: it is enabled here but False in the file.
					profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0002", "Star again", "Never reported.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.Naming, typeof(StarAnalyzer)) { Enabled = true });

					IError error = Assert.Single(Analyze("strict.sql", "SELECT * FROM t;"));
					Assert.Equal(ErrorCategory.Error, error.Category);
					Assert.Equal("Name the columns.", error.Description);
				});
			}
			finally
			{
				// Deleted even when the run fails, so later sessions don't load the Strict
				// profile.
				System.IO.File.Delete(fileName);
			}
		}
	}
}
