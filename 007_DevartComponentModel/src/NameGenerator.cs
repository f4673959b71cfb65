/*
 * Produces a new name that does not clash, ignoring case, with the names of existing objects. Each
 * public method first collects the existing names related to a base name, in upper case and
 * matched by prefix or by substring. It then tries numbered candidates until one is absent from
 * that set. Names come from the optional delegate, or from ToString when the delegate is null.
 */
using System.Collections.Generic;
using System.Linq;
using Devart.ComponentModel.Properties;

namespace Devart.ComponentModel
{
  public static class NameGenerator
  {
    public static string GenerateName<T>(string baseName, IEnumerable<T> existingObjects, GetNameDelegate<T> nameGetter = null, string format = null)
    {
      // With a custom format the base may sit anywhere in a name, so names containing it anywhere
      // are kept; otherwise only names starting with it are kept.
      var nameHashSet = format != null ?
        GetRelatedNamesBeteenMarkers(baseName, existingObjects, nameGetter) :
        GetRelatedNamesWithTrimEnd(baseName, existingObjects, nameGetter);

      format = format ?? "{0} {1}";

      var objNumber = 1;
      var name = string.Format(format, baseName, objNumber);
      // Example: base "Table" with "Table 1" and "table 2" present yields "Table 3".
      while (nameHashSet.Contains(name.ToUpperInvariant()))
      {
        objNumber++;
        name = string.Format(format, baseName, objNumber);
      }
      return name;
    }

    public static string CreateCopyOf<T>(string baseName, IEnumerable<T> existingObjects, GetNameDelegate<T> nameGetter = null)
    {
      var nameHashSet = GetRelatedNamesWithTrimEnd(baseName, existingObjects, nameGetter);
      if (!nameHashSet.Contains(baseName.ToUpperInvariant()))
        return baseName;
      
      var number = 1;
      var name = string.Format(Resources.CopyNameFormat, baseName);
      // Only names beginning with baseName were collected, so a copy counts as taken only if its
      // formatted name starts with baseName.
      while (nameHashSet.Contains(name.ToUpperInvariant()))
      {
        number++;
        name = string.Format(Resources.CopyNameNumberedFormat, baseName, number);
      }
      return name;
    }

    public static string CreateNextName<T>(string baseName, IEnumerable<T> existingObjects, GetNameDelegate<T> nameGetter = null, string format = null)
    {
      var nameHashSet = GetRelatedNamesWithTrimEnd(baseName, existingObjects, nameGetter);

      var number = 1;
      var name = baseName;
      format = format ?? "{0} ({1})";
      // Tries the bare base name first, then numbers from 2, so with "Query" taken this returns
      // "Query (2)".
      while (nameHashSet.Contains(name.ToUpper()))
      {
        number++;
        name = string.Format(format, baseName, number);
      }
      return name;
    }

    private static HashSet<string> GetRelatedNamesBeteenMarkers<T>(string name, IEnumerable<T> elements, GetNameDelegate<T> getNameDelegate)
    {
      var relatedNames = new HashSet<string>();

      name = name.ToUpperInvariant();
      foreach (var item in elements)
      {
        var relatedName = ((getNameDelegate == null) ? item.ToString() : getNameDelegate(item)).ToUpperInvariant();
        if (relatedName.Contains(name))
          relatedNames.Add(relatedName);
      }

      return relatedNames;
    }

    private static HashSet<string> GetRelatedNamesWithTrimEnd<T>(string name, IEnumerable<T> elements, GetNameDelegate<T> getNameDelegate)
    {
      var relatedNames = new HashSet<string>();

      foreach (var item in elements)
      {
        var relatedName = (getNameDelegate == null) ? item.ToString() : getNameDelegate(item);
        if (relatedName.StartsWith(name, System.StringComparison.OrdinalIgnoreCase))
          relatedNames.Add(relatedName.ToUpperInvariant());
      }

      return relatedNames;
    }
  }
}
