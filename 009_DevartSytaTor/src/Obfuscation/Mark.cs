/*
 * Counts calls to SomeMethod in the internal Count field.
 */
using System.Runtime.CompilerServices;

namespace Obfuscation {
    public class Mark {
        internal int Count;

        public void SomeMethod() {
            Count++;
        }
    }
}
