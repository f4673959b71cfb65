// Stand-in for DevExpress.Utils.MVVM.MVVMContext (DevExpress WinForms is not served): holds the view model of a
// view (made from ViewModelType on first use, or set) and hands out the fluent API that binds controls to it.
using System;
using System.ComponentModel;

namespace DevExpress.Utils.MVVM
{
	public class MVVMContext : Component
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

		/// <summary>The argument the view model is made with, when it takes one.</summary>
		public object ViewModelConstructorParameter { get; set; }

		/// <summary>The arguments the view model is made with, when it takes several.</summary>
		public object[] ViewModelConstructorParameters { get; set; }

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
				viewModel = ViewModelConstructorParameters != null ? Activator.CreateInstance(ViewModelType, ViewModelConstructorParameters) : ViewModelConstructorParameter == null ? Activator.CreateInstance(ViewModelType, true) : Activator.CreateInstance(ViewModelType, ViewModelConstructorParameter);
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
