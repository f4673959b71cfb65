/*
 * A delegate that returns the name of an item; it is contravariant in T.
 */
namespace Devart.ComponentModel
{
  public delegate string GetNameDelegate<in T>(T item);
}
