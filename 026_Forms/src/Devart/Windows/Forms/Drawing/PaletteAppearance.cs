/*
 * Binds a color property of a component to a skin palette color. The extension method compiles a
 * setter from the property lambda, sets the color at once, and sets it again whenever the default
 * look and feel's style changes. The binding unsubscribes when the component is disposed. Until
 * then, the static StyleChanged event keeps the binder and the component reachable.
 */
using System;
using System.Drawing;
using System.Linq.Expressions;
using DevExpress.LookAndFeel;
using Devart.Windows.Forms.Extensions;

namespace Devart.Windows.Forms.Drawing
{

  public static class PaletteAppearance
  {

    private class PaletteColorBinder<T> where T : System.ComponentModel.Component
    {
      private readonly PaletteColor _paletteColor;
      private readonly Action<T, Color> _setter;
      private readonly T _component;

      public PaletteColorBinder(T component, Expression<Func<T, Color>> property, PaletteColor paletteColor)
      {
        _component = component;
        _paletteColor = paletteColor;
        var valueParam = Expression.Parameter(typeof(Color), "value");
        // Turns x => x.Prop into (x, value) => x.Prop = value, so the lambda body must be an
        // assignable member; building the assignment throws otherwise.
        _setter = Expression.Lambda<Action<T, Color>>(
          Expression.Assign(property.Body, valueParam),
          property.Parameters[0],
          valueParam).Compile();

        UserLookAndFeel.Default.StyleChanged += OnStyleChanged;
        component.Disposed += OnDisposed;

        Update();
      }

      public T GetComponent() => _component;

      private void Update()
      {
        _setter(_component, UserLookAndFeel.Default.GetPaletteColor(_paletteColor));
      }

      private void OnDisposed(object sender, EventArgs e)
      {
        ((System.ComponentModel.Component)sender).Disposed -= OnDisposed;
        UserLookAndFeel.Default.StyleChanged -= OnStyleChanged;
      }

      private void OnStyleChanged(object sender, EventArgs e)
      {
        Update();
      }

    }

    /// <summary>
    /// Returns the component so that calls can be chained.
    /// </summary>
    public static T SetPaletteColor<T>(this T component, Expression<Func<T, Color>> property, PaletteColor paletteColor) where T: System.ComponentModel.Component
      => new PaletteColorBinder<T>(component, property, paletteColor).GetComponent();

  }

}
