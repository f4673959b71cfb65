/*
 * Holds string keys used by the invalid object search: a reader provider name and two name-part
 * keys.
 */
namespace Devart.SytaTor.FindInvalidObjects
{
    public static class FindInvalidObjectsConstants
    {
        public const string ReaderProvider = "FindInvalidObjectsReaderProvider";
        public const string NamePartDatabase = "database";
        public const string NamePartObject = "object";
    }
}
