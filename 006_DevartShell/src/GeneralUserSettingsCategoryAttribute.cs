using System;

namespace Devart.Shell
{
	/// <summary>
	/// Puts a user-settings provider under the general settings in the import and export wizard.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class GeneralUserSettingsCategoryAttribute : Attribute
	{
	}
}
