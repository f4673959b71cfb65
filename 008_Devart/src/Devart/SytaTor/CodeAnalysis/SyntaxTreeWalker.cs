using System;
using Antlr4.Runtime.Tree;
using Devart.SytaTor.Parser;
using Devart.SytaTor.Progress;

namespace Devart.SytaTor.CodeAnalysis
{
	/// <summary>
	/// Walks the tree once for each analyzer until the progress is cancelled; an analyzer's exception goes to the analyzer
	/// and the walk goes on with the next one.
	/// </summary>
	public class SyntaxTreeWalker : ISyntaxTreeWalker, IProgressNotifier
	{
		private readonly IParseTree tree;
		private readonly ICodeAnalyzer[] analyzers;

		public SyntaxTreeWalker(IParseTree tree, ICodeAnalyzer[] analyzers)
		{
			this.tree = tree;
			this.analyzers = analyzers;
		}

		public IProgress Progress { get; set; }

		public void Walk()
		{
			foreach (ICodeAnalyzer analyzer in analyzers)
			{
				if (Progress != null && Progress.CancellationToken.IsCancellationRequested)
					break;
				try
				{
					ParseTreeWalker.Default.Walk(analyzer, tree);
				}
				catch (Exception exception)
				{
					analyzer.HandleException(exception);
				}
			}
		}
	}
}
