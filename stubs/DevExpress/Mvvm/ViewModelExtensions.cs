// Stand-in for DevExpress.Mvvm.ViewModelExtensions (DevExpress MVVM framework, not served): hands a parent view model to
// an ISupportParentViewModel.
namespace DevExpress.Mvvm
{
	public static class ViewModelExtensions
	{
		public static void SetParentViewModel (this object viewModel, object parentViewModel)
		{
			if (viewModel is ISupportParentViewModel child)
				child.ParentViewModel = parentViewModel;
		}
	}
}
