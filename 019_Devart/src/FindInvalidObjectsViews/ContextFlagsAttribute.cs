/*
 * Declares a sealed attribute with two public flags, IsEnabled and IsVisible, that can be applied
 * to the types, members and delegates its usage lists.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace FindInvalidObjectsViews;

[AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Class)]
[ExcludeFromCodeCoverage]
internal sealed class ContextFlagsAttribute : Attribute
{
    public bool IsEnabled;

    public bool IsVisible;
}
