// Stand-in for DevExpress.Mvvm.POCO.POCOViewModelExtensions (DevExpress MVVM framework, not served): raises the change
// of a view model's property named by an expression, through the view model's own RaisePropertyChanged(string); gives a
// view (or view model) that supports one its parent view model.
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Mvvm.POCO
{
	public static class POCOViewModelExtensions
	{
		public static void RaisePropertyChanged<T, TProperty> (this T viewModel, Expression<Func<T, TProperty>> propertyExpression)
		{
			Raise(viewModel, "RaisePropertyChanged", ((MemberExpression)propertyExpression.Body).Member.Name);
		}

		public static void RaiseCanExecuteChanged<T> (this T viewModel, Expression<Action<T>> methodExpression)
		{
			Raise(viewModel, "RaiseCanExecuteChanged", ((MethodCallExpression)methodExpression.Body).Method.Name);
		}

		public static void SetParentViewModel (this object viewModel, object parentViewModel)
		{
			ISupportParentViewModel child = viewModel as ISupportParentViewModel;
			if (child != null)
				child.ParentViewModel = parentViewModel;
		}

		private static void Raise (object viewModel, string methodName, string memberName)
		{
			MethodInfo method = viewModel.GetType()
				.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
			method?.Invoke(viewModel, new object[] { memberName });
		}
	}
}
