/*
 * Tells apart no destination, the source side and the target side.
 */
namespace Devart.SytaTor.Controls
{
  public enum DestinationType
  {
    None,
    Source,
    Target
  }
}
