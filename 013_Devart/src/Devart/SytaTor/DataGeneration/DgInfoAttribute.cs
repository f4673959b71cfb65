using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// The generator's display name and description (resource names in ResourceSource) and whether it is the base generator of its types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DgInfoAttribute : Attribute
	{
		public string Name { get; set; }

		public string Description { get; set; }

		public Type ResourceSource { get; set; }

		public bool IsBaseGenerator { get; set; }

		public string Category { get; set; }
	}
}
