using System;

namespace Devart.Shell
{
	/// <summary>
	/// Puts a user-settings provider under the environment in the import and export wizard.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class EnvironmentUserSettingsCategoryAttribute : Attribute
	{
	}
}
