// Stand-in for the HTML-element, key, object-data-source and converting bindings of
// DevExpress.Utils.MVVM.MVVMContextFluentAPI<TViewModel> (DevExpress WinForms is not served): a click on the HTML
// element of an id (the control's ElementMouseClick with that ElementId) runs a view-model method; a key on a control
// (its KeyDown with that KeyData) runs one; a binding source takes the view model and runs a method after each value
// it pushes; SetBinding with converters (or by Convert.ChangeType) binds a control's property to a view-model property
// of another type; a command may take its parameter from a selector.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DevExpress.Utils.MVVM
{
	public partial class MVVMContextFluentAPI<TViewModel> where TViewModel : class
	{
		public MVVMContextFluentAPI<TViewModel> BindCommandToElement (object control, string elementId, Expression<Func<TViewModel, Action>> command)
		{
			Func<TViewModel, Action> select = command.Compile();
			return OnElementClick(control, elementId, () => select(ViewModel)());
		}

		public MVVMContextFluentAPI<TViewModel> BindCommandToElement (object control, string elementId, Expression<Func<TViewModel, Func<Task>>> command)
		{
			Func<TViewModel, Func<Task>> select = command.Compile();
			return OnElementClick(control, elementId, () => select(ViewModel)());
		}

		public MVVMContextFluentAPI<TViewModel> BindCommandToElement (object control, string elementId, Expression<Action<TViewModel>> command)
		{
			Action<TViewModel> action = command.Compile();
			return OnElementClick(control, elementId, () => action(ViewModel));
		}

		public MVVMContextFluentAPI<TViewModel> KeyToCommand (object control, Keys keys, Expression<Func<TViewModel, Action>> command)
		{
			return WithKey(control, keys, null).KeyToCommand(command);
		}

		public KeyBinding WithKey (object control, Keys keys, Func<Keys, bool> condition)
		{
			return new KeyBinding(this, control, keys, condition);
		}

		public void SetObjectDataSourceBinding (BindingSource bindingSource, Expression<Func<TViewModel, Action>> updateCommand)
		{
			Func<TViewModel, Action> select = updateCommand.Compile();
			bindingSource.DataSource = ViewModel;
			bindingSource.BindingComplete += (sender, e) =>
			{
				if (e.BindingCompleteContext == BindingCompleteContext.DataSourceUpdate)
					select(ViewModel)();
			};
		}

		/// <summary>
		/// With no converter at all the values are converted both ways by Convert.ChangeType; with one, the binding goes
		/// only the way it converts. A view-model property without a public setter is only read.
		/// </summary>
		public void SetBinding<TTarget, TTargetValue, TValue> (TTarget target, Expression<Func<TTarget, TTargetValue>> targetProperty, Expression<Func<TViewModel, TValue>> viewModelProperty, Func<TValue, TTargetValue> toTarget = null, Func<TTargetValue, TValue> fromTarget = null)
		{
			if (toTarget == null && fromTarget == null)
			{
				toTarget = v => (TTargetValue)ChangeType(v, typeof(TTargetValue));
				fromTarget = v => (TValue)ChangeType(v, typeof(TValue));
			}
			PropertyInfo targetInfo = Property(targetProperty.Body);
			PropertyInfo sourceInfo = Property(viewModelProperty.Body);
			TViewModel viewModel = ViewModel;
			if (toTarget != null)
			{
				Action update = () => targetInfo.SetValue(target, toTarget((TValue)sourceInfo.GetValue(viewModel)));
				update();
				if (viewModel is INotifyPropertyChanged notifying)
					notifying.PropertyChanged += (sender, e) =>
					{
						if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == sourceInfo.Name)
							update();
					};
			}
			EventInfo changed = typeof(TTarget).GetEvent(targetInfo.Name + "Changed");
			if (fromTarget != null && changed != null && sourceInfo.GetSetMethod() != null)
				Subscribe(target, changed.Name, args => sourceInfo.SetValue(viewModel, fromTarget((TTargetValue)targetInfo.GetValue(target))));
		}

		/// <summary>A click on the control runs the view model's method with the parameter the selector gives.</summary>
		public MVVMContextFluentAPI<TViewModel> BindCommand (object target, Expression<Action<TViewModel>> command, Func<object, object> commandParameter)
		{
			MethodInfo method = ((MethodCallExpression)command.Body).Method;
			Subscribe(target, target.GetType().GetEvent("ItemClick") != null ? "ItemClick" : "Click", args => method.Invoke(ViewModel, new[] { commandParameter(null) }));
			return this;
		}

		private static object ChangeType (object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
			return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		private MVVMContextFluentAPI<TViewModel> OnElementClick (object control, string elementId, Action action)
		{
			Subscribe(control, "ElementMouseClick", args =>
			{
				if (args?.GetType().GetProperty("ElementId")?.GetValue(args) as string == elementId)
					action();
			});
			return this;
		}

		public class KeyBinding
		{
			private readonly MVVMContextFluentAPI<TViewModel> owner;
			private readonly object control;
			private readonly Keys keys;
			private readonly Func<Keys, bool> condition;

			internal KeyBinding (MVVMContextFluentAPI<TViewModel> owner, object control, Keys keys, Func<Keys, bool> condition)
			{
				this.owner = owner;
				this.control = control;
				this.keys = keys;
				this.condition = condition;
			}

			public MVVMContextFluentAPI<TViewModel> KeyToCommand (Expression<Func<TViewModel, Action>> command)
			{
				Func<TViewModel, Action> select = command.Compile();
				return On(() => select(owner.ViewModel)());
			}

			public MVVMContextFluentAPI<TViewModel> KeyToCommand (Expression<Func<TViewModel, Func<Task>>> command)
			{
				Func<TViewModel, Func<Task>> select = command.Compile();
				return On(() => select(owner.ViewModel)());
			}

			private MVVMContextFluentAPI<TViewModel> On (Action action)
			{
				Subscribe(control, "KeyDown", args =>
				{
					if (args is KeyEventArgs e && e.KeyData == keys && (condition == null || condition(e.KeyData)))
						action();
				});
				return owner;
			}
		}
	}
}
