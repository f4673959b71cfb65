using System.Diagnostics.CodeAnalysis;

namespace Obfuscation
{
    /// <summary>
    /// Each call to SomeMethod increments Ig by one, with no bound on the count.
    /// </summary>
    public class Mark
    {
        internal int Ig;
        public void SomeMethod()
        {
            Ig++;
        }
    }
}
