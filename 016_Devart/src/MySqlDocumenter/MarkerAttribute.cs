/*
 * Declares a marker attribute that can be placed on types, constructors, methods, properties,
 * fields, events and delegates, and that carries two optional flags.
 */
namespace MySqlDocumenter
{
    using System;
    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Usable on almost any declaration and excluded from coverage measurement.
    /// </summary>
    [global::System.AttributeUsage(global::System.AttributeTargets.Class | global::System.AttributeTargets.Struct | global::System.AttributeTargets.Enum | global::System.AttributeTargets.Constructor | global::System.AttributeTargets.Method | global::System.AttributeTargets.Property | 
      global::System.AttributeTargets.Field | global::System.AttributeTargets.Event | global::System.AttributeTargets.Interface | global::System.AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    sealed class MarkerAttribute : System.Attribute
    {
        /// <summary>
        /// Public fields can be set as named arguments where the attribute is applied; any flag not
        /// set stays false.
        /// </summary>
        public bool FirstOption;
        public bool SecondOption;
    }
}
