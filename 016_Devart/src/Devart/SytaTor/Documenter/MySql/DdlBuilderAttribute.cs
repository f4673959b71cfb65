/*
 * Defines a sealed attribute, excluded from code coverage, that may be placed on types and most
 * member kinds and carries two public boolean flags, both false unless set by name.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Devart.SytaTor.Documenter.MySql
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate), ExcludeFromCodeCoverage]
	sealed class DdlBuilderAttribute : System.Attribute
	{
		public DdlBuilderAttribute()
		{
		}

		public bool UseDocumentation;

		public bool AddKeywordIndentSpaces;
	}
}
