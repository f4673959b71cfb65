using System;

namespace Devart.Shell.Common.OptionGroup
{
	/// <summary>
	/// Marks an option kept only to read settings an older version wrote.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class DeserializeOnlyAttribute : Attribute
	{
	}
}
