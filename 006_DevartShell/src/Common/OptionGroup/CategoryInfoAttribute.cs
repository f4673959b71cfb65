using System;

namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// Names a category of an option group's options: its caption is the static property resourceName of resource; order
	/// places it among the categories.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class CategoryInfoAttribute : Attribute
	{
		public CategoryInfoAttribute (string name, Type resource, string resourceName, int order)
		{
			Name = name;
			Resource = resource;
			ResourceName = resourceName;
			Order = order;
		}

		public string Name { get; }

		public Type Resource { get; }

		public string ResourceName { get; }

		public int Order { get; }
	}
}
