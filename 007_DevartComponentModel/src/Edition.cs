/*
 * Product editions in increasing order, with Free at zero.
 */
namespace Devart.ComponentModel
{
  public enum Edition
  {
    Free,
    Express,
    Standard,
    Professional,
    Enterprise
  }
}
