namespace Devart.SytaTor.Utils
{
	/// <summary>
	/// The help topics of the product's windows and dialogs (partial: each feature adds the topics its screens name).
	/// </summary>
	public static partial class DbHelpKeywords
	{
		public const string GenerateDocumentDocumenterForm = "GenerateDocumentDocumenterForm";

		public const string AddConnectionDocumenterForm = "AddConnectionDocumenterForm";

		public const string IndexManagerCommandLine = "IndexManagerCommandLine";

		public const string DocumntDocumenterView = "DocumntDocumenterView";
	}
}
