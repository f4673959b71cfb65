/*
 * Declares a marker attribute, excluded from code coverage, that can be placed on classes,
 * structs, enums, interfaces, delegates, constructors, methods, properties, fields and events.
 */
namespace MySqlExecutionWarnings
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [AttributeUsage(
    AttributeTargets.Class |
    AttributeTargets.Struct |
    AttributeTargets.Enum |
    AttributeTargets.Constructor |
    AttributeTargets.Method |
    AttributeTargets.Property |
    AttributeTargets.Field |
    AttributeTargets.Event |
    AttributeTargets.Interface |
    AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    sealed class KeepAttribute : Attribute
    {
        /// <summary>
        /// Public fields so they can be set as named arguments, e.g. [Keep(ApplyToMembers = true)];
        /// both default to false.
        /// </summary>
        public bool Exclude;
        public bool ApplyToMembers;

        public KeepAttribute()
        {
        }
    }
}
