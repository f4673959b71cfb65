using System;

namespace Devart.Shell
{
	/// <summary>
	/// Files a user settings provider under the "Options" category of the settings' export and import.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class OptionsUserSettingsCategoryAttribute : Attribute
	{
		public string Id
		{
			get { return "Options"; }
		}
	}
}
