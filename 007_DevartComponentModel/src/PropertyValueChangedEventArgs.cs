/*
 * PropertyChangedEventArgs that also carries the old and new values of the changed property.
 */
using System.ComponentModel;

namespace Devart.ComponentModel
{
  public class PropertyValueChangedEventArgs<T> : PropertyChangedEventArgs
  {
    private readonly T _oldValue;
    private readonly T _newValue;

    /// <summary>
    /// An omitted value defaults to default(T), so a zero or null cannot be told apart from a value
    /// not supplied.
    /// </summary>
    public PropertyValueChangedEventArgs(string propertyName, T oldValue = default(T), T newValue = default(T))
      : base(propertyName)
    {
      _oldValue = oldValue;
      _newValue = newValue;
    }

    public T OldValue
    {
      get { return _oldValue; }
    }

    public T NewValue
    {
      get { return _newValue; }
    }
  }
}
