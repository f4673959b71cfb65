using System;

namespace Devart.Shell
{
	/// <summary>
	/// The Text Editor node of the Options dialog.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class TextEditorOptionPageCategoryAttribute : OptionPageCategoryAttribute
	{
		public TextEditorOptionPageCategoryAttribute ()
			: base("TextEditor")
		{
		}
	}
}
