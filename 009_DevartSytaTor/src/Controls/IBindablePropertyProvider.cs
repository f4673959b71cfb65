using System;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Exposes its settings by DestinationProperty and tells when one changes: a destination, or a selector a destination
	/// is made of.
	/// </summary>
	public interface IBindablePropertyProvider
	{
		event EventHandler<PropertyChangedEventArgs<DestinationProperty>> BindablePropertyChanged;

		bool IsPropertySupported(DestinationProperty property);

		object GetProperty(DestinationProperty property);

		void SetProperty(DestinationProperty property, object value);
	}
}
