using Devart.Shell;

namespace Devart.SytaTor
{
	/// <summary>
	/// The Options dialog's "GenerateScript" node.
	/// </summary>
	public sealed class GenerateScriptOptionPageCategoryAttribute : OptionPageCategoryAttribute
	{
		public GenerateScriptOptionPageCategoryAttribute()
			: base("GenerateScript")
		{
		}
	}
}
