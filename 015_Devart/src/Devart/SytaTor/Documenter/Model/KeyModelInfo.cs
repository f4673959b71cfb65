/*
 * Holds one key entry: its object type, description, member and count, which starts at one.
 */
namespace Devart.SytaTor.Documenter.Model
{
    public class KeyModelInfo
    {
        public KeyModelInfo()
        {
            KeyCount = 1;
        }

        public string ObjectType { get; set; }
        public string Description { get; set; }
        public string KeyMember { get; set; }
        public int KeyCount { get; set; }
    }
}
