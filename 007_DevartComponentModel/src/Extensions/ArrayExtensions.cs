namespace Devart.ComponentModel.Extensions
{
  /// <summary>
  /// Provides extension methods for arrays.
  /// </summary>
  public static class ArrayExtensions
  {
    /// <summary>
    /// Searches for the specified subsequence and returns the index of the first occurrence.
    /// </summary>
    /// <typeparam name="T">Type of elements in array.</typeparam>
    /// <param name="array">Array for searching subsequence.</param>
    /// <param name="sequence">Subsequence for searching.</param>
    /// <param name="startIndex">The zero-based starting index of the search.</param>
    /// <returns>Returns zero-based index of the first occurrence, or -1 if not found.</returns>
    public static int IndexOfSequence<T>(this T[] array, T[] sequence, int startIndex = 0)
    {
      var seqLength = array.Length;
      var patternLength = sequence.Length;

      // An empty pattern matches at 0 even when startIndex is greater.
      if (patternLength == 0)
        return 0;

      if (seqLength == 0 || patternLength > seqLength)
        return -1;

      // Knuth-Morris-Pratt algorithm
      var originalPrefixes = CalculateOriginalPrefixes(sequence);
      // Negative start indexes are treated as 0.
      var j = startIndex < 0 ? 0 : startIndex;
      var patIndex = 0;
      while (j < seqLength)
      {
        if (sequence[patIndex].Equals(array[j]))
        {
          patIndex++;
          j++;
        }

        // Match start is the current position minus matched length; e.g. pattern length 3
        // completing at j = 7 returns 4.
        if (patIndex == patternLength)
          return j - patIndex;

        if (j < seqLength)
          if (!sequence[patIndex].Equals(array[j]))
          {
            if(patIndex != 0)
            {
              //go to the position of the copy part
              patIndex = originalPrefixes[patIndex - 1];
            }
            else
            {
              j++;
            }
          }
      }

      //seq array end reached -> sequence is not found
      return -1;
    }

    /// <summary>
    /// Determines whether an array starts with a specified subsequence.
    /// </summary>
    /// <typeparam name="T">Type of elements in array.</typeparam>
    /// <param name="array">Array for checking.</param>
    /// <param name="sequence">Subsequence to compare.</param>
    /// <param name="startIndex">The zero-based index in the array to compare from.</param>
    /// <returns>Returns <see langword="true"/> if subsequence match the beginning part of array, <see langword="false"/> otherwise.</returns>
    public static bool StartsWith<T>(this T[] array, T[] sequence, int startIndex = 0)
    {
      // Any null, negative start or sequence running past the end yields false instead of
      // throwing; an empty sequence within bounds yields true.
      if (array == null || sequence == null || startIndex < 0 || startIndex + sequence.Length > array.Length)
        return false;
      for (int j = 0, i = startIndex; j < sequence.Length; j++, i++)
        if (!sequence[j].Equals(array[i]))
          return false;
      return true;
    }

    /// <summary>
    /// For each pattern position, stores the length of the longest proper prefix that is also a
    /// suffix ending there; e.g. "abab" gives 0,0,1,2.
    /// </summary>
    private static int[] CalculateOriginalPrefixes<T>(T[] sequence)
    {
      var patternLength = sequence.Length;

      //create the new array with the default values 0
      //creating the original prefixes via copying logic on the pattern itself
      var originalPrefixes = new int[patternLength];
      int prefixCounter = 0, sequenceIndex = 1;
      originalPrefixes[0] = 0;
      while (sequenceIndex < patternLength)
      {
        if (sequence[sequenceIndex].Equals(sequence[prefixCounter]))
        {
          prefixCounter++;
          originalPrefixes[sequenceIndex] = prefixCounter;
          sequenceIndex++;
        }
        else
        {
          if (prefixCounter != 0)
          {
            // On mismatch, retry with the next shorter prefix-suffix without advancing
            // sequenceIndex.
            prefixCounter = originalPrefixes[prefixCounter - 1];
          }
          else
          {
            originalPrefixes[sequenceIndex] = 0;
            sequenceIndex++;
          }
        }
      }

      return originalPrefixes;
    }
  }
}
