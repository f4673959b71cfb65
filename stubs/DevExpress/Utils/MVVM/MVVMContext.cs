// Stand-in for DevExpress.Utils.MVVM.MVVMContext (DevExpress WinForms is not served): holds the view model of a
// view (made from ViewModelType on first use, or set) and hands out the fluent API that binds controls to it.
using System;
using System.ComponentModel;

namespace DevExpress.Utils.MVVM
{
	public partial class MVVMContext : Component
	{
		private object viewModel;

		public MVVMContext()
		{
		}

		public MVVMContext(IContainer container)
		{
			container?.Add(this);
		}

		public System.Windows.Forms.ContainerControl ContainerControl { get; set; }

		public Type ViewModelType { get; set; }

		public void SetViewModel(Type viewModelType, object viewModel)
		{
			ViewModelType = viewModelType;
			this.viewModel = viewModel;
		}

		public object GetViewModel(Type viewModelType)
		{
			if (viewModel == null)
			{
				ViewModelType = ViewModelType ?? viewModelType;
				viewModel = CreateViewModel(ViewModelType);
			}
			return viewModel;
		}

		public TViewModel GetViewModel<TViewModel>()
		{
			return (TViewModel)GetViewModel(typeof(TViewModel));
		}

		public MVVMContextFluentAPI<TViewModel> OfType<TViewModel>() where TViewModel : class
		{
			return new MVVMContextFluentAPI<TViewModel>(this);
		}
	}
}
