// Stand-in for DevExpress.Utils.Win.IFormSubstitute (DevExpress WinForms is not served): a control that stands for its form
// where it may have none.
namespace DevExpress.Utils.Win
{
	public interface IFormSubstitute
	{
		bool FormIsCreated { get; }

		bool FormIsHandleCreated { get; }
	}
}
