using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// A script about to run in a document: a listener sets CancelExecution to stop it.
	/// </summary>
	public class BeforeScriptExecuteEventArgs : EventArgs
	{
		public BeforeScriptExecuteEventArgs(string text, Guid providerId, Guid categoryId)
		{
			Text = text;
			ProviderId = providerId;
			CategoryId = categoryId;
		}

		public string Text { get; }

		public Guid ProviderId { get; }

		/// <summary>
		/// The category of the document's connection; Guid.Empty for none.
		/// </summary>
		public Guid CategoryId { get; }

		public bool CancelExecution { get; set; }
	}
}
