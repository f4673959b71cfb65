using System;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// Names a column type (case-insensitive) the generator produces values for.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
	public sealed class DgGeneratedTypeAttribute : Attribute
	{
		public DgGeneratedTypeAttribute(string typeName)
		{
			TypeName = typeName;
		}

		public string TypeName { get; }
	}
}
