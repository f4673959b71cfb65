/*
 * Declares a marker attribute with two boolean flags, PreserveMembers and IsConditional, allowed
 * on types, constructors, methods, properties, fields, events and delegates; it is excluded from
 * code coverage and has no behaviour of its own.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace CopilotViews
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    internal sealed class GeneratedMarkerAttribute : Attribute
    {
        public bool PreserveMembers;

        public bool IsConditional;

        public GeneratedMarkerAttribute()
        {
        }
    }
}
