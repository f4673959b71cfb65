using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks a page of the Options dialog: its Id, its Category (the node it stands under), its order there, and the
	/// name Resource's static property Name gives; the page shows only when Feature is available.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class OptionPageAttribute : Attribute
	{
		public string Id { get; set; }

		public string Name { get; set; }

		public Type Resource { get; set; }

		public string Category { get; set; }

		public int Order { get; set; }

		public string Feature { get; set; }

		/// <summary>
		/// The page's name: the Resource property called Name, or Name itself.
		/// </summary>
		public string GetDisplayName ()
		{
			object text = Resource?.GetProperty(Name ?? string.Empty, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.GetValue(null);
			return text as string ?? Name;
		}
	}
}
