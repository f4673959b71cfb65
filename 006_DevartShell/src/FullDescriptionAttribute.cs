using System;

namespace Devart.Shell
{
	/// <summary>
	/// Names an option's long description: the public static property Name of the resource class Resource.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class FullDescriptionAttribute : StringResourceAttribute
	{
		public FullDescriptionAttribute (Type resource, string name)
			: base(resource, name)
		{
		}
	}
}
