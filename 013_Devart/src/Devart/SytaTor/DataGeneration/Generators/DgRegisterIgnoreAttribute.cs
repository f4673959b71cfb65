using System;

namespace Devart.SytaTor.DataGeneration.Generators
{
	/// <summary>
	/// Keeps a class out of the registrator's scan.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = false)]
	public sealed class DgRegisterIgnoreAttribute : Attribute
	{
	}
}
