/*
 * Wraps an array of key entries that only the constructor assigns.
 */
namespace Devart.SytaTor.Documenter.Model
{
    public class KeyModelReference
    {
        public KeyModelReference(KeyModelInfo[] keys)
        {
            this.Keys = keys;
        }


        public KeyModelInfo[] Keys { get; private set; }
    }
}
