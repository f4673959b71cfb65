using System;
using Devart.Shell;
using ShellErrors;

namespace DocumenterErrorProcessing
{
	/// <summary>
	/// Reports errors in the error list under the document.
	/// </summary>
	internal class DocumentErrorProcessor : ErrorProcessor
	{
		private readonly IDocument document;

		public DocumentErrorProcessor(IDocument document)
		{
			this.document = document;
		}

		protected override void Report(Exception ex, ErrorCategory category)
		{
			ServiceManager.ErrorList.Add(new ShellError(category, ex)
			{
				ErrorProvider = document as IErrorProvider,
				Moniker = document.Moniker
			});
		}
	}
}
