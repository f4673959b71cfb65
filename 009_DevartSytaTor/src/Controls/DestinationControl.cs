/*
 * Base for the panels that edit one comparison side. It exposes the side's settings by
 * DestinationProperty key through GetProperty and SetProperty, and reports edits through
 * BindablePropertyChanged.
 */
using System;
using Devart.Shell.Controls;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// The panel that edits one kind of destination; DestinationChooseControl shows the one of the chosen storage type.
	/// </summary>
	public abstract class DestinationControl : ScalableControl, IDestination
	{
		public event EventHandler<PropertyChangedEventArgs<DestinationProperty>> BindablePropertyChanged;

		public abstract StorageTypes Type { get; }

		public abstract bool IsBusy { get; }

		public abstract bool IsValid { get; }

		public abstract bool CanCopy { get; }

		public abstract bool IsPropertySupported(DestinationProperty property);

		public abstract object GetProperty(DestinationProperty property);

		public virtual void SetProperty(DestinationProperty property, object value)
		{
			// Writes are refused unless a subclass overrides this, so a panel with read-only
			// settings needs no code here.
			throw new NotSupportedException();
		}

		public abstract void UpdateProperty(DestinationProperty property);

		public abstract bool NeedChangeProvider(IMetadataProvider provider);

		public abstract void CopyFrom(IDestination source);

		public abstract bool Equals(IDestination target);

		protected void RaiseBindablePropertyChanged(DestinationProperty property)
		{
			// The null-conditional call means a raise with no subscribers does nothing.
			BindablePropertyChanged?.Invoke(this, new PropertyChangedEventArgs<DestinationProperty>(property));
		}
	}
}
