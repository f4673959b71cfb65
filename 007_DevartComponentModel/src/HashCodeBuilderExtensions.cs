using System.Collections.Generic;

namespace Devart.ComponentModel
{
  public static class HashCodeBuilderExtensions
  {
    /// <summary>
    /// One hash of the items, in their order.
    /// </summary>
    public static int BuildHashCode<T>(this IEnumerable<T> collection)
    {
      return HashCodeBuilder.BuildHashCode(collection);
    }
  }
}
