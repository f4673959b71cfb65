/*
 * Declares an internal attribute allowed on most kinds of code element, with two public boolean
 * fields that are false unless set as named arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Devart.SytaTor.Compare.UI
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate)]
  [ExcludeFromCodeCoverage]
  internal sealed class MarkerAttribute : Attribute
  {
    public bool FirstOption;
    public bool SecondOption;
  }
}
