// Stand-in for the view-model construction and registrations of DevExpress.Utils.MVVM.MVVMContext (DevExpress
// WinForms is not served): the view model is made (a POCO view model, ViewModelSource) with ViewModelConstructorParameter
// or ViewModelConstructorParameters when set; objects
// registered are kept and disposed with the context.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils.MVVM
{
	public partial class MVVMContext
	{
		private readonly List<object> registered = new List<object>();

		public object ViewModelConstructorParameter { get; set; }

		/// <summary>The arguments the view model is made with, when it takes several.</summary>
		public object[] ViewModelConstructorParameters { get; set; }

		private object parentViewModel;

		/// <summary>The view model of the view this one is part of; handed to the view model when it takes one.</summary>
		public object ParentViewModel
		{
			get { return parentViewModel; }
			set
			{
				parentViewModel = value;
				if (ViewModelType != null && GetViewModel(ViewModelType) is DevExpress.Mvvm.ISupportParentViewModel child)
					child.ParentViewModel = value;
			}
		}

		public void Register (object instance)
		{
			registered.Add(instance);
		}

		private object CreateViewModel (Type type)
		{
			object[] arguments = ViewModelConstructorParameters ?? (ViewModelConstructorParameter == null ? null : new[] { ViewModelConstructorParameter });
			return DevExpress.Mvvm.POCO.ViewModelSource.Create(type, arguments);
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
				foreach (IDisposable disposable in registered.ConvertAll(r => r as IDisposable))
					disposable?.Dispose();
			base.Dispose(disposing);
		}
	}
}
