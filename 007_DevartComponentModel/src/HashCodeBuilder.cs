/*
 * Combines the hash codes of a sequence of values into one int, using a multiply-by-31 fold seeded
 * with 7. Callers either create a builder, call Add or AddMany in order and read ToHashCode, or
 * use a static BuildHashCode helper that does the same for a collection or for two to eight
 * values. Order matters, so (a, b) and (b, a) usually hash differently.
 */
using System.Collections;
using System.Collections.Generic;


namespace Devart.ComponentModel
{
  /// <summary>
  /// Because this is a mutable struct, a copy holds its own state: Add on a copy, or on a readonly
  /// field, leaves the original unchanged.
  /// </summary>
  public struct HashCodeBuilder
  {
    /// <summary>
    /// Empty until the first Add, with the seed 7 standing in for it until then, so an empty
    /// builder yields 7.
    /// </summary>
    private int? _hashCode;

    public void Add<T>(T value)
    {
      unchecked
      {
        // Folds one value in with wrapping arithmetic. On a fresh builder, Add(3) gives 7 * 31 + 3
        // = 220, and a following Add(null) gives 220 * 31 + 7 = 6827.
        _hashCode = _hashCode.GetValueOrDefault(7) * 31 + (ReferenceEquals(value, null) ? 7 : value.GetHashCode());
      }
    }

    /// <summary>
    /// Items arrive as object, so value types are boxed and hashed through their own GetHashCode.
    /// </summary>
    public void AddMany(IEnumerable collection)
    {
      foreach (var item in collection)
        Add(item);
    }

    public void AddMany<T>(IEnumerable<T> collection)
    {
      foreach (var item in collection)
        Add(item);
    }

    public int ToHashCode()
    {
      return _hashCode.GetValueOrDefault(7);
    }

    public static int BuildHashCode(IEnumerable collection)
    {
      var builder = new HashCodeBuilder();
      builder.AddMany(collection);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T>(IEnumerable<T> collection)
    {
      var builder = new HashCodeBuilder();
      builder.AddMany(collection);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T1, T2>(T1 value1, T2 value2)
    {
      var builder = new HashCodeBuilder();
      builder.Add(value1);
      builder.Add(value2);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T1, T2, T3>(T1 value1, T2 value2, T3 value3)
    {
      var builder = new HashCodeBuilder();
      builder.Add(value1);
      builder.Add(value2);
      builder.Add(value3);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T1, T2, T3, T4>(T1 value1, T2 value2, T3 value3, T4 value4)
    {
      var builder = new HashCodeBuilder();
      builder.Add(value1);
      builder.Add(value2);
      builder.Add(value3);
      builder.Add(value4);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T1, T2, T3, T4, T5>(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5)
    {
      var builder = new HashCodeBuilder();
      builder.Add(value1);
      builder.Add(value2);
      builder.Add(value3);
      builder.Add(value4);
      builder.Add(value5);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T1, T2, T3, T4, T5, T6>(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6)
    {
      var builder = new HashCodeBuilder();
      builder.Add(value1);
      builder.Add(value2);
      builder.Add(value3);
      builder.Add(value4);
      builder.Add(value5);
      builder.Add(value6);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T1, T2, T3, T4, T5, T6, T7>(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6, T7 value7)
    {
      var builder = new HashCodeBuilder();
      builder.Add(value1);
      builder.Add(value2);
      builder.Add(value3);
      builder.Add(value4);
      builder.Add(value5);
      builder.Add(value6);
      builder.Add(value7);
      return builder.ToHashCode();
    }

    public static int BuildHashCode<T1, T2, T3, T4, T5, T6, T7, T8>(T1 value1, T2 value2, T3 value3, T4 value4, T5 value5, T6 value6, T7 value7, T8 value8)
    {
      var builder = new HashCodeBuilder();
      builder.Add(value1);
      builder.Add(value2);
      builder.Add(value3);
      builder.Add(value4);
      builder.Add(value5);
      builder.Add(value6);
      builder.Add(value7);
      builder.Add(value8);
      return builder.ToHashCode();
    }
  }
}
