// Stand-in for DevExpress.Utils.MVVM.MVVMContextFluentAPI<TViewModel> (DevExpress WinForms is not served): SetBinding
// binds a control's property to a view model's property both ways: the control takes the view model's value at once and
// on its PropertyChanged; the view model takes the control's value on the control's <Property>Changed event (or
// EditValueChanged).
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace DevExpress.Utils.MVVM
{
	public partial class MVVMContextFluentAPI<TViewModel> where TViewModel : class
	{
		private readonly MVVMContext context;

		public MVVMContextFluentAPI(MVVMContext context)
		{
			this.context = context;
		}

		public TViewModel ViewModel => context.GetViewModel<TViewModel>();

		public MVVMContextFluentAPI<TViewModel> SetBinding<TTarget, TValue>(TTarget target, Expression<Func<TTarget, TValue>> targetProperty, Expression<Func<TViewModel, TValue>> viewModelProperty)
		{
			PropertyInfo targetInfo = Property(targetProperty.Body);
			PropertyInfo sourceInfo = Property(viewModelProperty.Body);
			Func<TViewModel, object> owner = Owner(viewModelProperty);
			TViewModel viewModel = ViewModel;
			bool updating = false;
			Action toTarget = () =>
			{
				if (updating)
					return;
				updating = true;
				try { targetInfo.SetValue(target, sourceInfo.GetValue(owner(viewModel))); }
				finally { updating = false; }
			};
			EventHandler toSource = (sender, e) =>
			{
				if (updating || !sourceInfo.CanWrite)
					return;
				updating = true;
				try { sourceInfo.SetValue(owner(viewModel), targetInfo.GetValue(target)); }
				finally { updating = false; }
			};
			toTarget();
			if (viewModel is INotifyPropertyChanged notifying)
				notifying.PropertyChanged += (sender, e) =>
				{
					if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == sourceInfo.Name)
						toTarget();
				};
			EventInfo changed = typeof(TTarget).GetEvent(targetInfo.Name + "Changed") ?? typeof(TTarget).GetEvent("EditValueChanged");
			if (changed != null && changed.EventHandlerType == typeof(EventHandler))
				changed.AddEventHandler(target, toSource);
			return this;
		}

		/// <summary>The object whose property the path names last: the view model itself, or (vm => vm.Data.IsLoading) vm.Data.</summary>
		private static Func<TViewModel, object> Owner<TValue>(Expression<Func<TViewModel, TValue>> path)
		{
			Expression body = path.Body is UnaryExpression unary ? unary.Operand : path.Body;
			Expression inner = (body as MemberExpression)?.Expression;
			if (inner == null || inner is ParameterExpression)
				return viewModel => viewModel;
			return Expression.Lambda<Func<TViewModel, object>>(Expression.Convert(inner, typeof(object)), path.Parameters).Compile();
		}

		internal static PropertyInfo Property(Expression body)
		{
			if (body is UnaryExpression unary)
				body = unary.Operand;
			if (body is MemberExpression member && member.Member is PropertyInfo property)
				return property;
			throw new ArgumentException("The expression names no property.");
		}
	}
}
