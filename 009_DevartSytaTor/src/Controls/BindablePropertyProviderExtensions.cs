using System;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Binds a property of a destination (or selector) to a model: the model's value is shown at once, and each change
	/// the destination tells is written back to the model.
	/// </summary>
	public static class BindablePropertyProviderExtensions
	{
		public static void Bind<TModel, TValue>(this IBindablePropertyProvider provider, DestinationProperty property, TModel model, Func<TModel, TValue> getter, Action<TModel, TValue> setter)
		{
			provider.SetProperty(property, getter(model));
			provider.BindablePropertyChanged += (sender, e) =>
			{
				object value = provider.GetProperty(property);
				if (!Equals(value, getter(model)))
					setter(model, (TValue)value);
			};
		}
	}
}
