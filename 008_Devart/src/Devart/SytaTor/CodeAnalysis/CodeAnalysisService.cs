/*
 * Runs code analysis on a document's SQL token source on a worker task, showing progress in the
 * editor when the run is slow. The public AnalyzeDocument checks that the editor, its database
 * source and the token text exist, then the private overload starts RunAnalysis. RunAnalysis
 * builds a syntax tree, recording syntax errors in the shared CodeAnalysisContext. It then creates
 * an analyzer for each enabled rule of the active profile and walks the tree with them. Its three
 * steps match the three progress tasks from BuildTasks, and a cancellation checked between steps
 * skips the rest. BeforeAnalysis and AfterAnalysis on the context bracket the whole run.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AnalysisSupport;
using Antlr4.Runtime.Tree;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Interfaces;
using Devart.SytaTor.LanguageService;
using Devart.SytaTor.Parser;
using Devart.SytaTor.Progress;
using Devart.SytaTor.UI.ProgressControl;
using Devart.SytaTor.Utils.Profiles;
using Devart.Shell;
using StartParseRule = Devart.SytaTor.Repository.StartParseRule;

namespace Devart.SytaTor.CodeAnalysis
{
    public class CodeAnalysisService : ICodeAnalysisService
    {
        /// <summary>
        /// Passed to every analyzer constructor and used to resolve the tree builder and walker.
        /// </summary>
        private readonly IIocContainer container;
        public CodeAnalysisService(IIocContainer container)
        {
            this.container = container;
        }
        /// <summary>
        /// Does nothing unless the editor, its database editor source, the token source and its
        /// text are all present. Otherwise it returns once the private overload reaches its await,
        /// without waiting for the run to finish.
        /// </summary>
        public void AnalyzeDocument(IDocument document)
        {
            ICodeEditor textEditor = document.GetTextEditor();
            if (textEditor != null)
            {
                IDbEditorSource obj = textEditor.EditorSource as IDbEditorSource;
                if (obj != null)
                {
                    ISqlTokenSource tokenSource = obj.GetTokenSource();
                    if (tokenSource != null && tokenSource.TextSource != null)
                    {
                        AnalyzeDocument(tokenSource, document, textEditor);
                    }
                }
            }
        }
        private async void AnalyzeDocument(ISqlTokenSource tokenSource, IDocument document, ICodeEditor codeEditor)
        {
            using (ProgressViewModel viewModel = new ProgressViewModel(CodeAnalysisSR.UserSettings_CodeAnalysisCaption, BuildTasks()))
            {
                // True when the editor was editable before analysis. Only then is it locked and
                // later unlocked, so an editor that was already read-only stays that way.
                bool wasReadOnly = !codeEditor.ReadOnly;
                CodeAnalysisContext ctx = new CodeAnalysisContext(document);
                ctx.BeforeAnalysis();
                try
                {
                    Task task = Task.Run(delegate
                    {
                        RunAnalysis(tokenSource, ctx, viewModel);
                    });
                    IProgressContainer s = GetProgressContainer(codeEditor);
                    // Blocks the calling thread for up to 300 ms. The editor is locked and the
                    // progress view shown only when the run takes longer and a progress container
                    // exists.
                    if (s != null && !task.Wait(300))
                    {
                        if (wasReadOnly)
                        {
                            codeEditor.ReadOnly = true;
                        }
                        viewModel.Show(s);
                    }
                    // Awaiting rethrows any exception from the worker, and the finally block still
                    // ends the context and unlocks the editor.
                    await task;
                }
                finally
                {
                    ctx.AfterAnalysis();
                    if (wasReadOnly)
                    {
                        codeEditor.ReadOnly = false;
                    }
                }
            }
        }
        private IParseTree BuildSyntaxTree(ISqlTokenSource tokenSource, CodeAnalysisContext context, IProgress progress)
        {
            ISyntaxTreeBuilder obj = container.Resolve<ISyntaxTreeBuilder>(new object[0]);
            // Errors raised after cancellation is requested are dropped, so a cancelled build adds
            // no further syntax errors to the context.
            EventHandler<SyntaxErrorEventArgs> errorHandler = delegate (object sender, SyntaxErrorEventArgs args)
            {
                if (!progress.CancellationToken.IsCancellationRequested)
                {
                    context.AddSyntaxError(args.Exception.Message, args.Exception.TextSpan);
                }
            };
            obj.Error += errorHandler;
            IProgressNotifier progressNotifier = obj as IProgressNotifier;
            if (progressNotifier != null)
            {
                progressNotifier.Progress = progress;
            }
            try
            {
                return obj.BuildTree(tokenSource, default(StartParseRule));
            }
            finally
            {
                // Unsubscribing in finally stops the resolved builder from calling into this
                // context after the build, even when BuildTree throws.
                obj.Error -= errorHandler;
            }
        }
        /// <summary>
        /// Advances the progress view only while not cancelled; a false result makes RunAnalysis
        /// skip the remaining steps.
        /// </summary>
        private bool TryMoveToNextTask(IProgress progress)
        {
            if (!progress.CancellationToken.IsCancellationRequested)
            {
                progress.MoveToNextTask();
                return true;
            }
            return false;
        }
        private void RunAnalysis(ISqlTokenSource tokenSource, CodeAnalysisContext context, IProgress progress)
        {
            IParseTree tree = BuildSyntaxTree(tokenSource, context, progress);
            // A null tree or a cancellation ends the run after the first task.
            if (tree != null && TryMoveToNextTask(progress))
            {
                // ToArray runs the lazy rule loop here on the worker thread; if no rule is
                // enabled, the walk is skipped.
                ICodeAnalyzer[] array = GetEnabledAnalyzers(context, progress.CancellationToken).ToArray();
                if (array.Length != 0 && TryMoveToNextTask(progress))
                {
                    // The walker is resolved with the tree and analyzers as arguments and must
                    // implement IProgressNotifier, because the cast below is unchecked.
                    ISyntaxTreeWalker syntaxTreeWalker = container.Resolve<ISyntaxTreeWalker>(tree, array);
                    ((IProgressNotifier)syntaxTreeWalker).Progress = progress;
                    syntaxTreeWalker.Walk();
                }
            }
        }
        /// <summary>
        /// Three tasks, one per step of RunAnalysis and in the same order; TryMoveToNextTask
        /// advances between them.
        /// </summary>
        private System.Collections.Generic.IEnumerable<TaskViewModel> BuildTasks()
        {
            yield return new TaskViewModel
            {
                Description = CodeAnalysisSR.BuildSyntaxTree
            };
            yield return new TaskViewModel
            {
                Description = CodeAnalysisSR.PreparingAnalysis
            };
            yield return new TaskViewModel
            {
                Description = CodeAnalysisSR.AnalyzeTextMessage
            };
        }
        private System.Collections.Generic.IEnumerable<ICodeAnalyzer> GetEnabledAnalyzers(CodeAnalysisContext context, CancellationToken token)
        {
            // Rules come from the active profile of the named option group. A cancellation ends
            // the loop early, yielding only the analyzers built so far.
            foreach (CodeAnalysisRule item in ((CodeAnalysisProfile)((IProfileOptionGroup)ServiceManager.Options.GetOptionGroup("CodeAnalysisProfiles")).ActiveProfile).GetRules(null))
            {
                if (token.IsCancellationRequested)
                {
                    break;
                }
                if (item.Enabled)
                {
                    ICodeAnalyzer analyzer = GetAnalyzer(item, context);
                    yield return analyzer;
                }
            }
        }
        /// <summary>
        /// The rule's AnalyzerType needs a public constructor taking only an IIocContainer, or an
        /// ArgumentException naming the rule id is thrown. Each call builds a new analyzer
        /// initialized with the rule and the shared context.
        /// </summary>
        private ICodeAnalyzer GetAnalyzer(CodeAnalysisRule rule, CodeAnalysisContext context)
        {
            System.Reflection.ConstructorInfo constructor = rule.AnalyzerType.GetConstructor(new Type[]
            {
                typeof(IIocContainer)
            });
            if (constructor == null)
            {
                throw new ArgumentException("Cannot create analyzer for rule " + rule.Id + "!");
            }
            ICodeAnalyzer codeAnalyzer = constructor.Invoke(new object[]
            {
                container
            }) as ICodeAnalyzer;
            codeAnalyzer.Initialize(rule, context);
            return codeAnalyzer;
        }
        /// <summary>
        /// Uses the editor itself when it can host progress, otherwise wraps it when it is a
        /// WinForms control. A null result means progress is never shown.
        /// </summary>
        private IProgressContainer GetProgressContainer(ICodeEditor editor)
        {
            IProgressContainer result = editor as IProgressContainer;
            if (result == null)
            {
                Control control = editor as Control;
                return (control != null) ? new WinFormsProgressContainer(control) : null;
            }
            return result;
        }
    }
}
