/*
 * Base for objects that report property changes through INotifyPropertyChanged. Setters call a
 * SetPropertyValue overload, which compares the old and new values, stores the new one, and only
 * then raises PropertyChanged through OnPropertyChanged and RaisePropertyChanged. The property
 * name defaults to the calling member's name, and an equal value leaves both state and subscribers
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Devart.ComponentModel
{
  public class BindableBase : INotifyPropertyChanged
  {
    /// <summary>
    /// True when anyone is subscribed, letting a subclass skip building costly event arguments.
    /// </summary>
    protected bool ShouldRaisePropertyChanged
    {
      get { return PropertyChanged != null; }
    }

    protected bool SetPropertyValue<T>(ref T property, T newValue, Func<T, T, bool> equal = null, [CallerMemberName] string propertyName = null)
    {
      if (equal != null ? equal(property, newValue) : EqualityComparer<T>.Default.Equals(property, newValue))
        return false;

      property = newValue;
      OnPropertyChanged(propertyName);

      return true;
    }

    protected bool SetPropertyValue<T>(Expression<Func<T>> propertyGetter, T newValue, Func<T, T, bool> equal = null, [CallerMemberName] string propertyName = null)
    {
      var compiledPropertyGetter = propertyGetter.Compile();
      var oldValue = compiledPropertyGetter();

      if (equal != null ? equal(oldValue, newValue) : EqualityComparer<T>.Default.Equals(oldValue, newValue))
        return false;

      // The getter's body must be a field or property access such as () => _count; any other
      // lambda body makes this cast throw.
      var member = (MemberExpression)propertyGetter.Body;
      var expression = Expression.Lambda<Action>(Expression.Assign(member, Expression.Constant(newValue, typeof(T))));
      var assigner = expression.Compile();
      assigner();

      OnPropertyChanged(propertyName);
      return true;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged([CallerMemberName] string name = null)
    {
      RaisePropertyChanged(new PropertyChangedEventArgs(name));
    }

    protected virtual void RaisePropertyChanged(PropertyChangedEventArgs args)
    {
      // Copying the delegate to a local keeps an unsubscribe between the null check and the call
      // from causing a null reference.
      var handler = PropertyChanged;
      handler?.Invoke(this, args);
    }
  }
}
