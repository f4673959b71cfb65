/*
 * Guard methods that check an argument and hand it back unchanged, so a caller can validate and
 * assign in one expression. A failed check throws ArgumentNullException or ArgumentException
 * carrying the given parameter name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.ComponentModel.Properties;

namespace Devart.ComponentModel
{
  /// <summary>
  /// CheckType argument helper class.
  /// </summary>
  public static class Argument
  {
    /// <summary>
    ///  Checks that the value is not null.
    /// </summary>
    /// <param name="value">
    /// Value.
    /// </param>
    /// <param name="name">
    /// Name.
    /// </param>
    public static T VerifyNotNull<T>(T value, string name) where T : class
    {
      // Only reference types reach this overload; nullable value types go through the Nullable
      // overload below.
      if (value == null)
        throw new ArgumentNullException(name);
      return value;
    }

    /// <summary>
    ///  Checks that the value is not null.
    /// </summary>
    /// <param name="value">
    /// Value.
    /// </param>
    /// <param name="name">
    /// Name.
    /// </param>
    public static T VerifyNotNull<T>(Nullable<T> value, string name) where T : struct
    {
      if (value == null)
        throw new ArgumentNullException(name);
      // Null was ruled out above, so this yields the held value and never falls back to the
      // default.
      return value.GetValueOrDefault();
    }

    /// <summary>
    /// Checks that the string is not null or empty.
    /// </summary>
    /// <param name="value">
    /// String.
    /// </param>
    /// <param name="name">
    /// Name.
    /// </param>
    public static string VerifyNotNullOrEmpty(string value, string name)
    {
      if (value == null)
        throw new ArgumentNullException(name);

      // Null and empty are kept apart: null throws ArgumentNullException, while an empty string
      // throws ArgumentException with the empty-string message.
      if (value.Length == 0)
        throw new ArgumentException(Resources.ArgumentEmptyStringError, name);

      return value;
    }

    /// <summary>
    /// Checks that the string is not null, empty or whitespace-only.
    /// </summary>
    /// <param name="value">
    /// String.
    /// </param>
    /// <param name="name">
    /// Name.
    /// </param>
    public static string VerifyNotNullOrWhiteSpace(string value, string name)
    {
      // The null-or-empty check runs first, so those cases keep their own exceptions. The string
      // then fails when no character is non-whitespace, so spaces and tabs alone throw the
      // whitespace error, while " a " passes and is returned with its spaces.
      if (!VerifyNotNullOrEmpty(value, name).Any(ch => !Char.IsWhiteSpace(ch)))
        throw new ArgumentException(Resources.ArgumentWhitespaceStringError, name);
      return value;
    }
  }
}
