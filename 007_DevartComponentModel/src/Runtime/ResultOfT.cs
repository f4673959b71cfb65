using System;


namespace Devart.ComponentModel.Runtime
{
  /// <summary>
  /// Represents the result of a function call.
  /// </summary>
  /// <typeparam name="T">Type of return value.</typeparam>
  public class Result<T> : Result
  {
    private readonly T value;

    /// <summary>
    /// The value accompanies the result regardless of severity; this overload passes no exception
    /// and always requests detailed error text.
    /// </summary>
    public Result(Severity severity, string description, T value)
      : base(severity, description, null, true)
    {
      this.value = value;
    }

    /// <summary>
    /// Value is optional here, so failed calls can carry an exception and leave Value at its
    /// default.
    /// </summary>
    public Result(Severity severity, string description, Exception ex, bool detailedError = true, T value = default(T))
      : base(severity, description, ex, detailedError)
    {
      this.value = value;
    }

    public T Value
    {
      get { return value; }
    }
  }
}
