using System;
using System.ComponentModel;

namespace Devart.SytaTor
{
	/// <summary>
	/// The converter from one column type to another, or null when none converts it.
	/// </summary>
	public static class TypeConvertersTable
	{
		public static TypeConverter GetConverter(Type sourceType, Type targetType)
		{
			if (sourceType == null || targetType == null)
				return null;
			TypeConverter converter = TypeDescriptor.GetConverter(sourceType);
			return converter.GetType() != typeof(TypeConverter) && converter.CanConvertTo(targetType) ? converter : null;
		}
	}
}
