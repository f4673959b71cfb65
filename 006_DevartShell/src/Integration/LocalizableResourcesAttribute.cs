/*
 * Assembly attribute, usable more than once, that localizes a type by setting its static Culture
 * property.
 */
using System;
using System.Globalization;
using System.Reflection;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell.Integration
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class LocalizableResourcesAttribute : Attribute, ILocalizable
	{
		private readonly Lazy<PropertyInfo> cultureInfoProperty;

		public LocalizableResourcesAttribute(Type localizableType)
		{
			// The reflection lookup runs once, on the first Localize call, and is then reused.
			cultureInfoProperty = new Lazy<PropertyInfo>(() =>
			{
				return localizableType.GetProperty("Culture");
			});
		}

		public void Localize(CultureInfo lang)
		{
			// A null target means Culture must be a static property.
			cultureInfoProperty.Value.SetValue(null, lang);
		}
	}
}
