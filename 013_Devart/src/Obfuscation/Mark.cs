/*
 * Counts calls to SomeMethod per instance in the internal counter field.
 */
namespace Obfuscation
{
    public class Mark
    {
        public void SomeMethod()
        {
            this.counter++;
        }

        internal int counter;
    }
}
