// Stand-in for DevExpress.Mvvm.ISupportParentViewModel (DevExpress MVVM framework, not served): an object that takes the
// view model of its parent.
namespace DevExpress.Mvvm
{
	public interface ISupportParentViewModel
	{
		object ParentViewModel { get; set; }
	}
}
