/*
 * Counts SomeMethod calls: each call raises count by one.
 */
namespace Obfuscation
{
    public class Mark
    {
        internal int count;

        public void SomeMethod()
        {
            count++;
        }
    }
}
