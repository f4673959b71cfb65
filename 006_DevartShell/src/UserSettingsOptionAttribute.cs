using System;

namespace Devart.Shell
{
	/// <summary>
	/// An option group a user settings provider carries, shown under Category with the texts Resource's properties
	/// Name and Description give.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class UserSettingsOptionAttribute : Attribute
	{
		public UserSettingsOptionAttribute(string optionGroup)
		{
			OptionGroup = optionGroup;
		}

		public string OptionGroup { get; }

		public string Category { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public int Order { get; set; }

		public Type Resource { get; set; }
	}
}
