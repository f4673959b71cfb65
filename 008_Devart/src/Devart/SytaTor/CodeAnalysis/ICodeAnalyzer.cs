/*
 * Contract for a parse-tree listener that is configured with a rule and context.
 */
using Antlr4.Runtime.Tree;
using Devart.SytaTor.Parser;

namespace Devart.SytaTor.CodeAnalysis {
    public interface ICodeAnalyzer : IParseTreeListener, IParseTreeListenerErrorHandler {
        void Initialize(CodeAnalysisRule rule, ICodeAnalysisContext context);
    }
}
