using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// The options class a generator is configured with.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DgOptionsTypeAttribute : Attribute
	{
		public DgOptionsTypeAttribute(Type optionsType)
		{
			OptionsType = optionsType;
		}

		public Type OptionsType { get; }
	}
}
