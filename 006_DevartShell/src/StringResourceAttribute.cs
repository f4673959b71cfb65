using System;
using System.Reflection;

namespace Devart.Shell
{
	/// <summary>
	/// Names an option's caption (or any text): the public static property Name of the resource class Resource.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
	public class StringResourceAttribute : Attribute
	{
		public StringResourceAttribute (Type resource, string name)
		{
			Resource = resource;
			Name = name;
		}

		public Type Resource { get; }

		public string Name { get; }

		/// <summary>
		/// The text, or the name itself when the resource class has no such property.
		/// </summary>
		public string GetValue ()
		{
			PropertyInfo property = Resource?.GetProperty(Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			return property == null ? Name : Convert.ToString(property.GetValue(null));
		}
	}
}
