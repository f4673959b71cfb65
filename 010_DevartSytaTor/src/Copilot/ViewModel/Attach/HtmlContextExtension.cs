/*
 * Binds properties of HTML elements in a DevExpress ItemsView template to a property of a
 * view-model object. HtmlContextExtension adds two registration methods to MVVMContext, each of
 * which creates an ItemsViewHtmlAdapter and registers it. Each adapter handles the view's
 * CustomizeItem event: it finds the target elements in the item's HTML root, by id or by class,
 * reads the subject's property through valueExpression and writes that value to the element
 * property named by propExpression. Both expressions must be plain property accesses, because they
 * are resolved to PropertyInfo by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using DevExpress.Utils.Html;
using DevExpress.Utils.MVVM;
using DevExpress.XtraGrid.Views.Items;

namespace Devart.SytaTor.Copilot.ViewModel.Attach
{
  internal class HtmlContextExtension : MVVMContext
  {
    public HtmlContextExtension() { }
    public HtmlContextExtension(System.ComponentModel.IContainer container) : base(container) { }

    /// <summary>
    /// Targets the element with the given id in every item; both expressions must share the
    /// property type TProperty.
    /// </summary>
    public void RegisterHtmlById<TSubject, TProperty>(ItemsView view, TSubject subject, string id, 
      Expression<Func<DxHtmlElement, TProperty>> propExpression, Expression<Func<TSubject, TProperty>> valueExpression) where TSubject : class
    {
      var instance = ItemsViewHtmlAdapter<TSubject, TProperty>.ForId(view, subject, id, propExpression, valueExpression);
      base.Register(instance);
    }

    /// <summary>
    /// Targets every element carrying className in each item.
    /// </summary>
    public void RegisterHtmlByClass<TSubject, TProperty>(ItemsView view, TSubject subject, 
      string className, Expression<Func<DxHtmlElement, TProperty>> propExpression, Expression<Func<TSubject, TProperty>> valueExpression) where TSubject : class
    {
      var instance = ItemsViewHtmlAdapter<TSubject, TProperty>.ForClass(view, subject, className, propExpression, valueExpression);
      base.Register(instance);
    }
  }


  internal class ItemsViewHtmlAdapter<TSubject, TElementProperty> : IDisposable where TSubject : class
  {
    private readonly ItemsView m_view;
    private readonly TSubject m_subject;
    private readonly string m_id;
    private readonly string m_className;
    private readonly Expression<Func<DxHtmlElement, TElementProperty>> m_propExpression;
    private readonly Expression<Func<TSubject, TElementProperty>> m_valueExpression;
    private readonly Func<DxHtmlRootElement, IEnumerable<DxHtmlElement>> m_getElements;

    /// <summary>
    /// Subscribes to CustomizeItem and picks the element finder. When both an id and a class name
    /// are given, the id wins; with neither, an ArgumentException is thrown.
    /// </summary>
    private ItemsViewHtmlAdapter(ItemsView view, TSubject subject, 
      string id, string className,
      Expression<Func<DxHtmlElement, TElementProperty>> propExpression,
      Expression<Func<TSubject, TElementProperty>> valueExpression) 
    {
      m_view = view;
      m_subject = subject;
      m_id = id;
      m_className = className;
      m_propExpression = propExpression;
      m_valueExpression = valueExpression;

      m_view.CustomizeItem += OnCustomizeItem;
      if (!string.IsNullOrEmpty(m_id))
      {
        m_getElements = (root) => new[] { root.FindElementById(m_id) };
      }
      else if (!string.IsNullOrEmpty(m_className))
      {
        m_getElements = (root) => root.FindElementsByClass(m_className);
      }
      else 
        throw new ArgumentException("Element Id or class name is not specified");
    }

    /// <summary>
    /// Unsubscribing stops the adapter from writing to items customized afterwards.
    /// </summary>
    public void Dispose()
    {
      m_view.CustomizeItem -= OnCustomizeItem;
    }

    public static ItemsViewHtmlAdapter<TSubject, TElementProperty> ForId(ItemsView view, TSubject subject, 
      string id,
      Expression<Func<DxHtmlElement, TElementProperty>> propExpression,
      Expression<Func<TSubject, TElementProperty>> valueExpression)
    {
      return new ItemsViewHtmlAdapter<TSubject, TElementProperty>(view, subject, id, null, propExpression, valueExpression);
    }

    public static ItemsViewHtmlAdapter<TSubject, TElementProperty> ForClass(ItemsView view, TSubject subject, 
      string className,
      Expression<Func<DxHtmlElement, TElementProperty>> propExpression,
      Expression<Func<TSubject, TElementProperty>> valueExpression)
    {
      return new ItemsViewHtmlAdapter<TSubject, TElementProperty>(view, subject, null, className, propExpression, valueExpression);
    }


    /// <summary>
    /// The subject is read again for each matched element, so each item shows the value current
    /// when it is customized. For example, with three class matches in one item, the same value is
    /// written to all three.
    /// </summary>
    private void OnCustomizeItem(object sender, CustomizeItemArgs e)
    {
      foreach (var element in m_getElements.Invoke(e.Element))
      {
        var propValue = GetPropertyInfo(m_valueExpression).GetValue(m_subject);
        GetPropertyInfo(m_propExpression).SetValue(element, propValue);
      }

    }

    /// <summary>
    /// Accepts only lambdas whose body is a member access, such as s =&gt; s.Name; any other body,
    /// such as a method call or a constant, throws ArgumentException.
    /// </summary>
    private PropertyInfo GetPropertyInfo(LambdaExpression expr)
    {
      if (!(expr.Body is MemberExpression member))
      {
        throw new ArgumentException("The target expression must be a property.");
      }

      return (PropertyInfo)member.Member;
    }
  }
}
