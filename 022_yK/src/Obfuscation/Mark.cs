/*
 * Holds a counter that SomeMethod raises by one on each call.
 */
namespace Obfuscation
{
    public class Mark
    {
        #region Fields (1) 

        internal int counter;

        #endregion Fields 

        #region Methods (1) 

        public void SomeMethod()
        {
            counter++;
        }

        #endregion Methods 
    }
}
