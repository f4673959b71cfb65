using System;
using Devart.Shell;
using Devart.Shell.Core.Interfaces.Services.Command;
using Devart.Shell.Integration.Interfaces;
using Devart.SytaTor.Parser;

namespace Devart.SytaTor.CodeAnalysis.MySql
{
	/// <summary>
	/// The MySQL code analysis: its services in the module's container (the service, the tree builder over the MySQL lexer,
	/// the walker) and the AnalyzeCode handlers. The command analyzes the document it is run on (from the menu, which gives
	/// none, the active document); it is enabled for a document with a code editor.
	/// </summary>
	[Module(ModuleId, false)]
	internal class MySqlCodeAnalysisModule : CodeAnalysisModule, IModuleServices
	{
		public const string ModuleId = "6D0E5C3B-9A41-4F7E-8C2D-3B51E0A4C9F8";

		public MySqlCodeAnalysisModule()
			: base(new Guid(ModuleId))
		{
		}

		public void RegisterServices(IServicesIntegration services)
		{
			Container.RegisterSingletone<CodeAnalysisService, ICodeAnalysisService>();
			Container.Register<MySqlSyntaxTreeBuilder, ISyntaxTreeBuilder>();
			Container.Register<SyntaxTreeWalker, ISyntaxTreeWalker>();
			RegisterCommandHandlers("AnalyzeCode", "CodeAnalysis", AnalyzeCode_Invoke, AnalyzeCode_Update);
		}

		private void AnalyzeCode_Update(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = GetDocument(instance).GetTextEditor() != null;
		}

		private void AnalyzeCode_Invoke(ICommand command, ref CommandStatus status, object instance)
		{
			Container.Resolve<ICodeAnalysisService>().AnalyzeDocument(GetDocument(instance));
		}

		private static IDocument GetDocument(object instance)
		{
			return instance as IDocument ?? ServiceManager.Documents?.ActiveDocument;
		}
	}
}
