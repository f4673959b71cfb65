using System;

namespace Devart.Shell
{
	/// <summary>
	/// Names the class that presents an option group's options on its option page.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public sealed class OptionGroupControllerAttribute : Attribute
	{
		public OptionGroupControllerAttribute (Type controllerType)
		{
			ControllerType = controllerType;
		}

		public Type ControllerType { get; }
	}
}
