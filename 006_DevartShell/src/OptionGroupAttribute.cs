using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks an option group the shell registers with the option service under Name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class OptionGroupAttribute : Attribute
	{
		public string Name { get; set; }

		public string Feature { get; set; }
	}
}
