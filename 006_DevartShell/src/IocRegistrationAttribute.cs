using System;

namespace Devart.Shell
{
	/// <summary>
	/// Marks an IIocModuleRegistration the shell runs against its container when the Feature is on.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class IocRegistrationAttribute : Attribute
	{
		public string Feature { get; set; }
	}
}
