/*
 * Declares an internal, sealed attribute that can mark classes, structs, enums, constructors,
 * methods, properties, fields, events, interfaces and delegates, carrying two public flags and
 * excluded from code coverage.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace SourceControlActions
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    internal sealed class EditSourceControlSettingsOnceAttribute : Attribute
    {
        public bool Exclude;

        public bool ApplyToMembers;
    }
}
