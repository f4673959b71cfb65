using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks a component that adds shortcuts to the scheme named.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class ShortcutSchemeAddonAttribute : Attribute
	{
		public ShortcutSchemeAddonAttribute(string schemeName)
		{
			SchemeName = schemeName;
		}

		public string SchemeName { get; }

		public string Feature { get; set; }
	}
}
