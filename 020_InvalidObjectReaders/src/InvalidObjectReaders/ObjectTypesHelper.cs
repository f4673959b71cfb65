/*
 * Holds the six object type names the search and grid offer; callers get the shared list itself,
 * not a copy.
 */
using System.Collections.Generic;

namespace InvalidObjectReaders
{
  internal static class ObjectTypesHelper
  {
    private static List<string> objectTypesList = new List<string> {"Procedure", "Function", "Trigger", "View", "Table", "Event"};

    public static IEnumerable<string> GetObjectTypes()
    {
      return objectTypesList;
    }
  }
}
