using System;

namespace Devart.Shell
{
	/// <summary>
	/// Names the command-line verb an ICommandLineProvider serves.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class CommandLineProviderAttribute : Attribute
	{
		public CommandLineProviderAttribute (string name)
		{
			Name = name;
		}

		public string Name { get; }

		public string Feature { get; set; }
	}
}
