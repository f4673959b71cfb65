using System.Diagnostics.CodeAnalysis;

namespace Obfuscation
{
    /// <summary>
    /// Each call to SomeMethod increments count by one, with no bound on the count.
    /// </summary>
    public class Mark
    {
        internal int count;
        public void SomeMethod()
        {
            count++;
        }
    }
}
