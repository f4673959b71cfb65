using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks a user settings provider; it is offered only when Feature is available.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class UserSettingsProviderAttribute : Attribute
	{
		public string Feature { get; set; }
	}
}
