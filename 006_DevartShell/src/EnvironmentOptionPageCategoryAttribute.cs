using System;

namespace Devart.Shell
{
	/// <summary>
	/// The Environment node of the Options dialog.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class EnvironmentOptionPageCategoryAttribute : OptionPageCategoryAttribute
	{
		public EnvironmentOptionPageCategoryAttribute ()
			: base("Environment")
		{
		}
	}
}
