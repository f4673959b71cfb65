/*
 * Declares an internal attribute, excluded from code coverage, that can mark types, constructors,
 * methods, properties, fields, events and delegates, and carries two boolean flags that are false
 * unless set.
 */
using System;

namespace CodeMarkers
{
	[AttributeUsage(System.AttributeTargets.Class | 
		System.AttributeTargets.Struct | 
		System.AttributeTargets.Enum | 
		System.AttributeTargets.Constructor | 
		System.AttributeTargets.Method | 
		System.AttributeTargets.Property | 
		System.AttributeTargets.Field | 
		System.AttributeTargets.Event | 
		System.AttributeTargets.Interface | 
		System.AttributeTargets.Delegate)]
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	sealed internal class MarkerAttribute : Attribute
	{
		public bool First = false;
		public bool Second = false;
	}
}
