using System;

namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// Marks an option that is saved with its option group.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class PersistentAttribute : Attribute
	{
	}
}
