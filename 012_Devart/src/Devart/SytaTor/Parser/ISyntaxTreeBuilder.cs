using System;
using Antlr4.Runtime.Tree;
using Devart.SytaTor.LanguageService;
using StartParseRule = Devart.SytaTor.Repository.StartParseRule;

namespace Devart.SytaTor.Parser
{
	/// <summary>
	/// Builds the parse tree of a token source; what it cannot read it reports through Error and goes on.
	/// </summary>
	public interface ISyntaxTreeBuilder
	{
		event EventHandler<SyntaxErrorEventArgs> Error;

		IParseTree BuildTree(ISqlTokenSource tokenSource, StartParseRule startRule);
	}
}
