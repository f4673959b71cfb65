using System;

namespace Devart.Shell
{
	/// <summary>
	/// The file filter of a document factory: the text named Name of the Resource class, offered where Usage says.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class DocumentFactoryFilterAttribute : Attribute
	{
		public Type Resource { get; set; }

		public string Name { get; set; }

		public FilterUsages Usage { get; set; }

		public int Order { get; set; }
	}
}
