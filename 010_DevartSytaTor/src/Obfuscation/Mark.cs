/*
 * Holds an internal counter that each SomeMethod call increases by one.
 */
namespace Obfuscation
{
    public class Mark
    {
        public void SomeMethod()
        {
            this.count++;
        }

        internal int count = 0;
    }
}
