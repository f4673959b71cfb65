using System;

namespace Devart.Shell
{
	/// <summary>
	/// What of a member the dynamic property access by name (a wizard's GetProperty and SetProperty) leaves out.
	/// </summary>
	public enum ExcludeMode
	{
		ExcludeNone,
		ExcludeAll
	}

	/// <summary>
	/// Keeps a member from the dynamic property access by name: with ExcludeAll, it is neither read nor written that
	/// way.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
	public sealed class DynamicPropertyExcludesAttribute : Attribute
	{
		public DynamicPropertyExcludesAttribute(ExcludeMode mode)
		{
			Mode = mode;
		}

		public ExcludeMode Mode { get; }
	}
}
