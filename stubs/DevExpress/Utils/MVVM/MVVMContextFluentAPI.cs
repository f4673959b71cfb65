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
	public class MVVMContextFluentAPI<TViewModel> where TViewModel : class
	{
		private readonly MVVMContext context;

		public MVVMContextFluentAPI(MVVMContext context)
		{
			this.context = context;
		}

		public TViewModel ViewModel => context.GetViewModel<TViewModel>();

		public void SetBinding<TTarget, TValue>(TTarget target, Expression<Func<TTarget, TValue>> targetProperty, Expression<Func<TViewModel, TValue>> viewModelProperty)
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
		}

		/// <summary>Calls trigger with the view model's value now and each time the property changes.</summary>
		public void SetTrigger<TValue>(Expression<Func<TViewModel, TValue>> viewModelProperty, Action<TValue> trigger)
		{
			PropertyInfo sourceInfo = Property(viewModelProperty.Body);
			TViewModel viewModel = ViewModel;
			trigger((TValue)sourceInfo.GetValue(viewModel));
			if (viewModel is INotifyPropertyChanged notifying)
				notifying.PropertyChanged += (sender, e) =>
				{
					if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == sourceInfo.Name)
						trigger((TValue)sourceInfo.GetValue(viewModel));
				};
		}

		/// <summary>The source's event, for binding a view model property to a value taken from its arguments.</summary>
		public EventBinding<TEventArgs> WithEvent<TEventArgs>(object source, string eventName) where TEventArgs : EventArgs
		{
			return new EventBinding<TEventArgs>(this, source, eventName);
		}

		/// <summary>A click on the control runs the view model's method.</summary>
		public void BindCommand(object control, Expression<Action<TViewModel>> command)
		{
			Action<TViewModel> run = command.Compile();
			EventInfo click = control.GetType().GetEvent("Click");
			click?.AddEventHandler(control, new EventHandler((sender, e) => run(ViewModel)));
		}

		public class EventBinding<TEventArgs> where TEventArgs : EventArgs
		{
			private readonly MVVMContextFluentAPI<TViewModel> fluent;
			private readonly object source;
			private readonly EventInfo eventInfo;

			internal EventBinding(MVVMContextFluentAPI<TViewModel> fluent, object source, string eventName)
			{
				this.fluent = fluent;
				this.source = source;
				eventInfo = source.GetType().GetEvent(eventName) ?? throw new ArgumentException("No event " + eventName, nameof(eventName));
			}

			/// <summary>On the event the view model's property takes the value converter makes of its arguments.</summary>
			public void SetBinding<TValue>(Expression<Func<TViewModel, TValue>> viewModelProperty, Func<TEventArgs, TValue> converter)
			{
				PropertyInfo sourceInfo = Property(viewModelProperty.Body);
				EventHandler handler = (sender, e) => sourceInfo.SetValue(fluent.ViewModel, converter(e as TEventArgs));
				eventInfo.AddEventHandler(source, Delegate.CreateDelegate(eventInfo.EventHandlerType, handler.Target, handler.Method));
			}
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

		private static PropertyInfo Property(Expression body)
		{
			if (body is UnaryExpression unary)
				body = unary.Operand;
			if (body is MemberExpression member && member.Member is PropertyInfo property)
				return property;
			throw new ArgumentException("The expression names no property.");
		}
	}
}
