namespace Devart.SytaTor.DbObjectModels.Controllers.Crud.MySql
{
	using System;

	/// <summary>
	/// ExcludeFromCodeCoverage Attribute implementation
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Class
		| AttributeTargets.Struct
		| AttributeTargets.Enum
		| AttributeTargets.Constructor
		| AttributeTargets.Method
		| AttributeTargets.Property
		| AttributeTargets.Field
		| AttributeTargets.Event
		| AttributeTargets.Interface
		| AttributeTargets.Delegate,
		AllowMultiple = false)]
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	internal sealed class CodeCoverageExclusionAttribute : Attribute
	{
		/// <summary>
		/// Attribute Marker
		/// </summary>
		public bool FirstMarker;
		/// <summary>
		/// Attribute Marker
		/// </summary>
		public bool SecondMarker;
	}
}
