using System;

namespace Devart.Shell
{
	/// <summary>
	/// The Documents node of the Options dialog.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class DocumentsOptionPageCategoryAttribute : OptionPageCategoryAttribute
	{
		public DocumentsOptionPageCategoryAttribute ()
			: base("Documents")
		{
		}
	}
}
