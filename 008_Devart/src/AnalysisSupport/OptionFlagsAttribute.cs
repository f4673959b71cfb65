/*
 * Attribute for types, members, interfaces and delegates that carries two public flags, IsEnabled
 * and IsHidden, both false unless set where applied.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace AnalysisSupport
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
    [ExcludeFromCodeCoverage]
    internal sealed class OptionFlagsAttribute : Attribute
    {
        public bool IsEnabled;
        public bool IsHidden;
    }
}
