using System;

namespace Devart.Shell
{
	/// <summary>
	/// A category of the New File dialog: texts named Name and Description of the Resource class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class NewFileDialogCategoryAttribute : Attribute
	{
		public NewFileDialogCategoryAttribute (string category)
		{
			Category = category;
		}

		public string Category { get; }

		public string Name { get; set; }

		public string Description { get; set; }

		public Type Resource { get; set; }
	}
}
