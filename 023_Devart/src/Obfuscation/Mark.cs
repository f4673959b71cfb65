/*
 * Holds a counter that SomeMethod raises by one on every call.
 */
namespace Obfuscation
{
  public class Mark
  {
    internal int counter;

    public Mark()
    {
    }

    public void SomeMethod() => ++this.counter;
  }
}
