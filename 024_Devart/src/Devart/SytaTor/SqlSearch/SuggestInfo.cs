/*
 * Suggestion entry serialized as XML attributes, shown by its Value and ordered most used first,
 * then newest first.
 */
using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlSearch
{
  [Serializable]
  public class SuggestInfo : IComparable
  {
    [XmlAttribute]
    public string Value { get; set; }

    [XmlAttribute]
    public uint Count { get; set; }

    [XmlAttribute]
    public DateTime TimeStamp { get; set; }

    public override string ToString()
    {
      return Value;
    }

    #region Implementation of IComparable

    /// <summary>
    /// Counts 5 and 3 give -1, putting 5 first. Equal counts compare timestamps, and equal
    /// timestamps give 1, never 0.
    /// </summary>
    public int CompareTo(object obj)
    {
      SuggestInfo comparedInfo = obj as SuggestInfo;
      if (Count != comparedInfo.Count)
      {
        if (Count > comparedInfo.Count)
          return -1;
        else
          return 1;
      }

      if (TimeStamp > comparedInfo.TimeStamp)
        return -1;
      else
        return 1;
    }

    #endregion
  }
}
