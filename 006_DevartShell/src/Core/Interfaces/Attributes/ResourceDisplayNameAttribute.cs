using System;
using System.ComponentModel;
using System.Reflection;

namespace Devart.Shell.Core.Interfaces.Attributes
{
	/// <summary>
	/// A display name read from a static string property of a resource class (FooSR.Name).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Event)]
	public class ResourceDisplayNameAttribute : DisplayNameAttribute
	{
		private readonly Type resourceType;
		private readonly string resourceName;

		public ResourceDisplayNameAttribute (Type resourceType, string resourceName)
		{
			this.resourceType = resourceType;
			this.resourceName = resourceName;
		}

		/// <summary>
		/// The property's text; the resource name itself where the class has no such property.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				PropertyInfo property = resourceType.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				return property?.GetValue(null) as string ?? resourceName;
			}
		}

		protected string ResourceName
		{
			get { return resourceName; }
		}
	}
}
