using DevExpress.XtraEditors;

namespace SourceControlOperations
{
	/// <summary>
	/// The source-control document's button that associates a commit with work items of the link's repository (a DBVC
	/// repository's; the document shows it only for one).
	/// </summary>
	internal class AssociateTaskButton : DropDownButton
	{
		/// <summary>
		/// The document the next commit's work items are chosen for; null before one is bound.
		/// </summary>
		public LinkWizardModel Model { get; private set; }

		public void Bind(LinkWizardModel model)
		{
			Model = model;
		}
	}
}
