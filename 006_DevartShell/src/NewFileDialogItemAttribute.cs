using System;

namespace Devart.Shell
{
	/// <summary>
	/// An entry of the New File dialog: texts named Name and Description of the Resource class, icons by image name, the
	/// file name pattern of a new file.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class NewFileDialogItemAttribute : Attribute
	{
		public string Category { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public Type Resource { get; set; }

		public string IconLarge { get; set; }

		public string IconSmall { get; set; }

		public string NamePattern { get; set; }

		public int Order { get; set; }
	}
}
