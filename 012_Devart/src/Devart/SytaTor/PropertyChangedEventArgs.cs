using System;

namespace Devart.SytaTor
{
	/// <summary>
	/// Names the property that changed by a value of the property set T (a destination's DestinationProperty...).
	/// </summary>
	public class PropertyChangedEventArgs<T> : EventArgs
	{
		public PropertyChangedEventArgs(T propertyId)
		{
			PropertyId = propertyId;
		}

		public T PropertyId { get; }
	}
}
