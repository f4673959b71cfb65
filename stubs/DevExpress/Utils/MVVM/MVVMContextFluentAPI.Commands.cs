// Stand-in for the command, trigger and event bindings of DevExpress.Utils.MVVM.MVVMContextFluentAPI<TViewModel>
// (DevExpress WinForms is not served): a button (Click) or bar item (ItemClick) runs a view-model method; a trigger
// runs an action with a view-model property's value at once (unless it is null) and on each change; an event of any control runs a
// view-model method, with a value taken from the event's arguments or only when a condition on them holds, or sets a
// view-model property to a value taken from them.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace DevExpress.Utils.MVVM
{
	public partial class MVVMContextFluentAPI<TViewModel> where TViewModel : class
	{
		public MVVMContextFluentAPI<TViewModel> BindCommand (object target, Expression<Action<TViewModel>> command)
		{
			Action<TViewModel> action = command.Compile();
			return BindClick(target, () => action(ViewModel));
		}

		public MVVMContextFluentAPI<TViewModel> BindCommand (object target, Expression<Func<TViewModel, Action>> command)
		{
			Func<TViewModel, Action> select = command.Compile();
			return BindClick(target, () => select(ViewModel)());
		}

		public MVVMContextFluentAPI<TViewModel> BindCommand (object target, Expression<Func<TViewModel, Func<Task>>> command)
		{
			Func<TViewModel, Func<Task>> select = command.Compile();
			return BindClick(target, () => select(ViewModel)());
		}

		public MVVMContextFluentAPI<TViewModel> SetTrigger<TValue> (Expression<Func<TViewModel, TValue>> property, Action<TValue> trigger)
		{
			Func<TViewModel, TValue> getter = property.Compile();
			string name = ((MemberExpression)(property.Body is UnaryExpression unary ? unary.Operand : property.Body)).Member.Name;
			TViewModel viewModel = ViewModel;
			TValue current = getter(viewModel);
			if (current != null)
				trigger(current);
			if (viewModel is INotifyPropertyChanged notifying)
				notifying.PropertyChanged += (sender, e) =>
				{
					if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
						trigger(getter(viewModel));
				};
			return this;
		}

		public EventBinding<EventArgs> WithEvent (object source, string eventName)
		{
			return new EventBinding<EventArgs>(this, source, eventName);
		}

		public EventBinding<TEventArgs> WithEvent<TEventArgs> (object source, string eventName) where TEventArgs : EventArgs
		{
			return new EventBinding<TEventArgs>(this, source, eventName);
		}

		private MVVMContextFluentAPI<TViewModel> BindClick (object target, Action action)
		{
			if (target != null)
				Subscribe(target, target.GetType().GetEvent("ItemClick") != null ? "ItemClick" : "Click", args => action());
			return this;
		}

		/// <summary>Hands the arguments of the named event of the source, whatever its delegate type, to the handler.</summary>
		internal static void Subscribe (object source, string eventName, Action<object> handler)
		{
			EventInfo info = source.GetType().GetEvent(eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null)
				throw new ArgumentException($"{source.GetType().Name} has no event {eventName}.");
			ParameterExpression[] parameters = Array.ConvertAll(info.EventHandlerType.GetMethod("Invoke").GetParameters(), p => Expression.Parameter(p.ParameterType, p.Name));
			Expression args = parameters.Length > 1 ? (Expression)Expression.Convert(parameters[1], typeof(object)) : Expression.Constant(null);
			Delegate body = Expression.Lambda(info.EventHandlerType, Expression.Invoke(Expression.Constant(handler), args), parameters).Compile();
			info.AddEventHandler(source, body);
		}

		public class EventBinding<TEventArgs>
		{
			private readonly MVVMContextFluentAPI<TViewModel> owner;
			private readonly object source;
			private readonly string eventName;

			internal EventBinding (MVVMContextFluentAPI<TViewModel> owner, object source, string eventName)
			{
				this.owner = owner;
				this.source = source;
				this.eventName = eventName;
			}

			public MVVMContextFluentAPI<TViewModel> EventToCommand (Expression<Func<TViewModel, Action>> command)
			{
				Func<TViewModel, Action> select = command.Compile();
				return On(args => select(owner.ViewModel)());
			}

			public MVVMContextFluentAPI<TViewModel> EventToCommand (Expression<Func<TViewModel, Func<Task>>> command)
			{
				Func<TViewModel, Func<Task>> select = command.Compile();
				return On(args => select(owner.ViewModel)());
			}

			public MVVMContextFluentAPI<TViewModel> EventToCommand (Expression<Func<TViewModel, Action<TEventArgs>>> command)
			{
				Func<TViewModel, Action<TEventArgs>> select = command.Compile();
				return On(args => select(owner.ViewModel)(args));
			}

			/// <summary>The command runs only when the condition on the event's arguments holds.</summary>
			public MVVMContextFluentAPI<TViewModel> EventToCommand (Expression<Func<TViewModel, Action>> command, Func<TEventArgs, bool> condition)
			{
				Func<TViewModel, Action> select = command.Compile();
				return On(args =>
				{
					if (condition(args))
						select(owner.ViewModel)();
				});
			}

			/// <summary>The command takes the value the selector reads from the event's arguments.</summary>
			public MVVMContextFluentAPI<TViewModel> EventToCommand<TParameter> (Expression<Func<TViewModel, Action<TParameter>>> command, Func<TEventArgs, TParameter> parameter)
			{
				Func<TViewModel, Action<TParameter>> select = command.Compile();
				return On(args => select(owner.ViewModel)(parameter(args)));
			}

			public MVVMContextFluentAPI<TViewModel> EventToCommand<TParameter> (Expression<Func<TViewModel, Func<TParameter, Task>>> command, Func<TEventArgs, TParameter> parameter)
			{
				Func<TViewModel, Func<TParameter, Task>> select = command.Compile();
				return On(args => select(owner.ViewModel)(parameter(args)));
			}

			/// <summary>On the event the view model's property takes the value converter makes of its arguments.</summary>
			public void SetBinding<TValue> (Expression<Func<TViewModel, TValue>> viewModelProperty, Func<TEventArgs, TValue> converter)
			{
				PropertyInfo sourceInfo = Property(viewModelProperty.Body);
				On(args => sourceInfo.SetValue(owner.ViewModel, converter(args)));
			}

			private MVVMContextFluentAPI<TViewModel> On (Action<TEventArgs> handler)
			{
				Subscribe(source, eventName, args => handler(args is TEventArgs typed ? typed : default(TEventArgs)));
				return owner;
			}
		}
	}
}
