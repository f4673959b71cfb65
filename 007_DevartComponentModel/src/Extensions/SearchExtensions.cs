using System;
using System.Collections.Generic;

namespace Devart.ComponentModel
{
  /// <summary>
  /// Searches of a list or sequence by a condition or a key.
  /// </summary>
  public static class SearchExtensions
  {
    /// <summary>
    /// Returns the index of the last item that meets the condition, or -1 when none does.
    /// </summary>
    public static int FindLastIndex<T>(this IList<T> list, Predicate<T> match)
    {
      for (int i = list.Count - 1; i >= 0; i--)
      {
        if (match(list[i]))
          return i;
      }

      return -1;
    }

    /// <summary>
    /// Returns the item with the greatest key (the first of equal ones), or the default when the
    /// sequence is empty.
    /// </summary>
    public static T FindMax<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
    {
      Comparer<TKey> comparer = Comparer<TKey>.Default;
      T result = default(T);
      TKey max = default(TKey);
      bool found = false;
      foreach (T item in source)
      {
        TKey value = key(item);
        if (!found || comparer.Compare(value, max) > 0)
        {
          result = item;
          max = value;
          found = true;
        }
      }

      return result;
    }
  }
}
