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
			public string Name { get { return Moniker; } set { } }
			public bool Modified { get { return false; } }
			public bool IsNew { get { return false; } }
			public bool ReadOnly { get; set; }
			public object EditorSource { get { return this; } set { } }
			public void Load (string fileName) { }
			public void Reload (string fileName) { }
			public ISqlTokenSource GetTokenSource () { return new MySqlLexer().GetTokens(text); }
			public string Text { get { return text; } set { } }
			bool ITextEditor.Modified { get { return false; } set { } }
			public bool IsEmpty { get { return text.Length == 0; } }
			public event System.EventHandler<TextChangedEventArgs> TextChanged { add { } remove { } }
			public void ReplaceText (System.Drawing.Point start, System.Drawing.Point end, string newText) { }
			public ITextMarkerCollection Markers { get { return null; } }
			public System.Drawing.Point CaretPosition { get; set; }
			public string SelectedText { get { return string.Empty; } }
			public System.Drawing.Point PosToClient (int column, int line) { return System.Drawing.Point.Empty; }
			public void SetProperty (string name, object value) { }
			public CommandStatus InvokeCommand (ICommand command, object instance) { return CommandStatus.NotHandled; }
			public event System.EventHandler<TextMouseEventArgs> MouseAction { add { } remove { } }
			public event System.Windows.Forms.KeyEventHandler KeyUp { add { } remove { } }
			public event System.Windows.Forms.KeyEventHandler KeyDown { add { } remove { } }
			public int LinesCount { get { return text.Split('\n').Length; } }
			public void GetScrollInfo (bool vertical, out int minimum, out int maximum, out int position, out int pageSize) { minimum = maximum = position = pageSize = 0; }
			public void SetScrollPosition (bool vertical, int position) { }
			public bool IsPropertySupported (string name) { return false; }
			public object GetProperty (string name) { return null; }
			public void RegisterCommandHandlers (string commandName, string commandGroup, CommandHandler invoke, CommandHandler update) { }
			public event System.EventHandler<TextPaintEventArgs> TextPainted { add { } remove { } }
		}

		/// <summary>
		/// A rule of the test's own (the project ships none): each * in the script.
		/// </summary>
		public sealed class StarAnalyzer : Devart.SytaTor.CodeAnalysis.ICodeAnalyzer
		{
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
			// The errors are published before the analysis unlocks an editor it locked (a run over 300 ms).
			Assert.True(SpinWait.SpinUntil(() => !document.ReadOnly, 10000));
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
				.BuildTree(new MySqlLexer().GetTokens("SELECT 1; -- one\nSELECT 2;\nDELIMITER $$\nSELECT 3$$\n"), default(Devart.SytaTor.Repository.StartParseRule));
			Assert.Equal(4, tree.ChildCount);
			Assert.Equal("SELECT1;", tree.GetChild(0).GetText());
			Assert.Equal("SELECT3$$", tree.GetChild(3).GetText());
			Assert.Same(tree.GetChild(1), tree.GetChild(1).GetChild(0).Parent);
		}

		[Fact]
		public void TheRulesTheActiveProfileEnablesWalkTheTree ()
		{
			ShellHost.Run run = ShellHost.Start("Ent");
			using (run.Shell)
			{
				var profile = (Devart.SytaTor.CodeAnalysis.CodeAnalysisProfile)((Devart.SytaTor.Utils.Profiles.IProfileOptionGroup)ServiceManager.Options.GetOptionGroup("CodeAnalysisProfiles")).ActiveProfile;
				profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0001", "No star", "Name the columns.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.BestPractice, typeof(StarAnalyzer)) { Enabled = true, Status = ErrorCategory.Warning });
				profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0002", "Off", "Never reported.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.Naming, typeof(StarAnalyzer)) { Enabled = false });

				IError[] errors = Analyze("star.sql", "SELECT a FROM t;\nSELECT * FROM t;");
				IError warning = Assert.Single(errors);
				Assert.Equal(ErrorCategory.Warning, warning.Category);
				Assert.Equal("Name the columns.", warning.Description);
				Assert.Equal(2, warning.Line);
				Assert.Equal(8, warning.Column);
				Assert.Equal("ST0001", ((Devart.SytaTor.CodeAnalysis.ICodeAnalysisError)warning).Rule.Id);
			}
		}

		[Fact]
		public void AProfileFileUnderShellDataSetsTheStateOfItsRules ()
		{
			string folder = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "ShellData", "CodeAnalysisProfiles");
			string fileName = System.IO.Path.Combine(folder, "strict.xml");
			System.IO.Directory.CreateDirectory(folder);
			System.IO.File.WriteAllText(fileName, "<Profile Signature='SqlAnalyzer.AnalyzerProfiles' Name='Strict'><Rule Id='ST0001'><Status>1</Status><Enabled>True</Enabled></Rule><Rule Id='ST0002'><Status>3</Status><Enabled>False</Enabled></Rule></Profile>");
			try
			{
				ShellHost.Run run = ShellHost.Start("Ent");
				using (run.Shell)
				{
					var profile = (Devart.SytaTor.CodeAnalysis.CodeAnalysisProfile)((Devart.SytaTor.Utils.Profiles.IProfileOptionGroup)ServiceManager.Options.GetOptionGroup("CodeAnalysisProfiles")).ActiveProfile;
					Assert.Equal("Strict", profile.Name);
					profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0001", "No star", "Name the columns.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.BestPractice, typeof(StarAnalyzer)) { Status = ErrorCategory.Warning });
					profile.Rules.Add(new Devart.SytaTor.CodeAnalysis.CodeAnalysisRule("ST0002", "Star again", "Never reported.", Devart.SytaTor.CodeAnalysis.CodeAnalysisRuleGroup.Naming, typeof(StarAnalyzer)) { Enabled = true });

					IError error = Assert.Single(Analyze("strict.sql", "SELECT * FROM t;"));
					Assert.Equal(ErrorCategory.Error, error.Category);
					Assert.Equal("Name the columns.", error.Description);
				}
			}
			finally
			{
				System.IO.File.Delete(fileName);
			}
		}
	}
}
