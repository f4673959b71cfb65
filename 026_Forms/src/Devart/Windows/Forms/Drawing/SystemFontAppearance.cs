/*
 * Binds a font property of a component to the system message box font. The font is set at once and
 * again on every user preference change, until the component is disposed. A setter compiled from
 * the property lambda does the assignment. Because the preference event is static, it keeps the
 * binder and component reachable until disposal removes the handler.
 */
using System;
using System.Drawing;
using System.Linq.Expressions;
using Microsoft.Win32;

namespace Devart.Windows.Forms.Drawing
{

  public static class SystemFontAppearance
  {

    private class FontBinder<T> where T : System.ComponentModel.Component
    {
      private readonly Action<T, Font> _setter;
      private readonly T _component;

      public FontBinder(T component, Expression<Func<T, Font>> property)
      {
        _component = component;
        var valueParam = Expression.Parameter(typeof(Font), "value");
        // The lambda body must be an assignable member, or building the assignment throws.
        _setter = Expression.Lambda<Action<T, Font>>(
          Expression.Assign(property.Body, valueParam),
          property.Parameters[0],
          valueParam).Compile();

        SystemEvents.UserPreferenceChanged += OnUserPreferenceChanged;
        component.Disposed += OnDisposed;

        Update();
      }

      public T GetComponent() => _component;

      private void Update()
      {
        // Runs on every preference change, whatever category changed.
        _setter(_component, SystemFonts.MessageBoxFont);
      }

      private void OnDisposed(object sender, EventArgs e)
      {
        ((System.ComponentModel.Component)sender).Disposed -= OnDisposed;

        SystemEvents.UserPreferenceChanged -= OnUserPreferenceChanged;
      }

      private void OnUserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
      {
        Update();
      }

    }

    public static T ApplySystemFont<T>(this T component, Expression<Func<T, Font>> property) where T: System.ComponentModel.Component
      => new FontBinder<T>(component, property).GetComponent();

  }

}
